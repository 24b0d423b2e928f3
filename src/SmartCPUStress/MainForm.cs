using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using Welmeren;

namespace SmartCPUStress
{
    public partial class MainForm : Form
    {
        private SThread[] _Workers = new SThread[0];
        private Thread[] _Threads = new Thread[0];
        private CLoadCalculator _LoadCalculator = new CLoadCalculator(Environment.ProcessorCount);
        private Stopwatch _Clock = new Stopwatch();

        public MainForm()
        {
            InitializeComponent();
        }

        //*****************************************************************

        /// <summary>
        /// Program.Main parses the options after the form is created, so they are read here.
        /// A thread count of 0 or less starts no worker.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            Process.GetCurrentProcess().PriorityClass = Program.ProcessPriority;

            // Mono minimizes only a window that is already shown, so the state is set after Load.
            if(Program.bMinimized)
                BeginInvoke(new Action(() => WindowState = FormWindowState.Minimized));

            int l_Count = Math.Max(Program.ThreadCount, 0);
            _Workers = new SThread[l_Count];
            _Threads = new Thread[l_Count];
            for(int i_Index = 0; i_Index < l_Count; i_Index++)
            {
                _Workers[i_Index].Priority = Program.ThreadPriority;
                _Workers[i_Index].Load = trkLoad.Value;
                _Threads[i_Index] = new Thread(Work);
                _Threads[i_Index].Priority = _Workers[i_Index].Priority;
                _Threads[i_Index].Start(i_Index);
            }

            _Clock.Start();
            tmrLoad.Start();
        }

        //*****************************************************************

        /// <summary>
        /// Keeps the core busy for Load percent of each 100 ms slice and sleeps the rest, until
        /// Program.bTerminate is set.
        /// </summary>
        private void Work(object p_Index)
        {
            int l_Index = (int)p_Index;
            Stopwatch l_Slice = new Stopwatch();

            while(!Program.bTerminate)
            {
                int l_Load = _Workers[l_Index].Load;
                l_Slice.Restart();
                while(l_Slice.ElapsedMilliseconds < l_Load)
                {
                }

                Thread.Sleep(100 - l_Load);
            }
        }

        //*****************************************************************

        private void trkLoad_ValueChanged(object sender, EventArgs e)
        {
            for(int i_Index = 0; i_Index < _Workers.Length; i_Index++)
                _Workers[i_Index].Load = trkLoad.Value;
        }

        //*****************************************************************

        private void tmrLoad_Tick(object sender, EventArgs e)
        {
            _LoadCalculator.TimeSample(_Clock.Elapsed.TotalMilliseconds, Process.GetCurrentProcess().TotalProcessorTime.TotalMilliseconds);
            lblLoad.Text = "CPU load: " + _LoadCalculator.LoadPercentage + " %";
        }

        //*****************************************************************

        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            tmrLoad.Stop();
            Program.bTerminate = true;
        }
    }
}
