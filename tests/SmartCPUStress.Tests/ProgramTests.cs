using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SmartCPUStress;
using Xunit;

namespace SmartCPUStress.Tests
{
    // Runs Program.Main as the program runs it, on an STA thread, and works the window it opens.
    public class ProgramTests : IDisposable
    {
        public ProgramTests()
        {
            Program.ThreadCount = 1;
            Program.ProcessPriority = ProcessPriorityClass.Normal;
            Program.bTerminate = false;
            Program.bMinimized = false;
        }

        public void Dispose()
        {
            Process.GetCurrentProcess().PriorityClass = ProcessPriorityClass.Normal;
        }

        // Starts Main, hands the first window it shows to p_Check, closes that window and waits
        // for Main to return.
        private static void RunMain(Action<Form> p_Check, params string[] p_Args)
        {
            MethodInfo l_Main = typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            Thread l_Thread = new Thread(() => l_Main.Invoke(null, new object[] { p_Args }));
            l_Thread.SetApartmentState(ApartmentState.STA);
            l_Thread.Start();

            Form l_Form = null;
            Until(() => (l_Form = FirstOpenForm()) != null && l_Form.IsHandleCreated);
            // Runs after the window's Load, since the message loop starts only once it shows.
            l_Form.Invoke(new Action(() => { }));
            try
            {
                p_Check(l_Form);
            }
            finally
            {
                l_Form.Invoke(new Action(l_Form.Close));
            }
            Assert.True(l_Thread.Join(10000), "Main did not return");
        }

        private static Form FirstOpenForm()
        {
            return Application.OpenForms.Count > 0 ? Application.OpenForms[0] : null;
        }

        private static void Until(Func<bool> p_Condition)
        {
            Stopwatch l_Watch = Stopwatch.StartNew();
            while(!p_Condition())
            {
                Assert.True(l_Watch.ElapsedMilliseconds < 15000, "timed out");
                Thread.Sleep(50);
            }
        }

        private static T OnForm<T>(Form p_Form, Func<T> p_Read)
        {
            return (T)p_Form.Invoke(p_Read);
        }

        private static Thread[] Workers(Form p_Form)
        {
            return (Thread[])typeof(MainForm).GetField("_Threads", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(p_Form);
        }

        private static int ShownLoad(Form p_Form)
        {
            string l_Text = OnForm(p_Form, () => p_Form.Controls["lblLoad"].Text);
            return int.Parse(l_Text.Replace("CPU load:", "").Replace("%", "").Trim());
        }

        [Fact]
        public void StressesTwoThreadsAtBelowNormalUntilTheWindowCloses()
        {
            Thread[] l_Workers = null;
            RunMain(p_Form =>
            {
                Assert.IsType<MainForm>(p_Form);
                Assert.Equal(ProcessPriorityClass.BelowNormal, Process.GetCurrentProcess().PriorityClass);
                l_Workers = Workers(p_Form);
                Assert.Equal(2, l_Workers.Length);
                Assert.All(l_Workers, p_Worker => Assert.True(p_Worker.IsAlive));
                Assert.Equal(ThreadPriority.Lowest, l_Workers[0].Priority);
                Until(() => ShownLoad(p_Form) > 50);

                // The track bar sets every worker's load; at 0 the shown load falls.
                OnForm(p_Form, () => ((TrackBar)p_Form.Controls["trkLoad"]).Value = 0);
                Until(() => ShownLoad(p_Form) < 20);
            }, "/threads=2", "/pprio=-");

            Assert.True(Program.bTerminate);
            Assert.All(l_Workers, p_Worker => Assert.True(p_Worker.Join(5000)));
        }

        [Fact]
        public void HelpEndsTheProgramWithoutTheWindowEvenAfterOtherOptions()
        {
            RunMain(p_Form => Assert.IsNotType<MainForm>(p_Form), "/threads=2", "/?");
            Assert.Empty(Application.OpenForms);
        }

        [Fact]
        public void OptionsMinimizeAndFallBackOnValuesTheyDoNotKnow()
        {
            RunMain(p_Form =>
            {
                Until(() => OnForm(p_Form, () => p_Form.WindowState) == FormWindowState.Minimized);
                Assert.Empty(Workers(p_Form));
            }, "/MIN", "/threads=-1", "/threads=x", "/pprio=+", "/pprio=x");

            Assert.Equal(-1, Program.ThreadCount);
            Assert.Equal(ProcessPriorityClass.Normal, Program.ProcessPriority);
        }
    }
}
