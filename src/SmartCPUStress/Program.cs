/*
 * Runs a Windows Forms app whose command line is read into public static fields that other code
 * can read. The main form is created before the switches are parsed, so its constructor sees only
 * the defaults. The /? switch shows a help box and exits without running the form. Process
 * priority switches go through a symbol table, and an unparsable thread count is ignored.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;

namespace SmartCPUStress
{
    static class Program
    {
        /// <summary>
        /// Set by /threads=; keeps 1 when the switch is absent or its value does not parse.
        /// </summary>
        public static int ThreadCount = 1;
        public static ProcessPriorityClass ProcessPriority = ProcessPriorityClass.Normal;
        /// <summary>
        /// No switch in Main assigns this, so it stays at Lowest unless other code changes it.
        /// </summary>
        public static ThreadPriority ThreadPriority = ThreadPriority.Lowest;
        public static bool bTerminate = false;
        /// <summary>
        /// Set to true by an exact /min switch, compared without regard to case.
        /// </summary>
        public static bool bMinimized = false;

        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Built before the arguments loop, so anything the form's constructor reads from the
            // static fields is still at its default.
            MainForm f = new MainForm();

            // Switches are applied in order, so a repeated switch wins with its last value, and
            // unknown switches are skipped.
            foreach(var p_arg in args)
            {
                // A /? anywhere stops parsing at once, and the form is never shown even if other
                // switches came first.
                if(p_arg.ToLower().StartsWith("/?"))
                {
                    DisplayHelp();
                    return;
                }

                if(p_arg.ToLower() == "/min")
                {
                    bMinimized = true;
                }

                if(p_arg.ToLower().StartsWith("/pprio="))
                {
                    // Split('=')[1] takes the text after the first '='; "/pprio=" gives an empty
                    // string, which maps to Normal.
                    ProcessPriority = TranslateProcessParam(p_arg.Split('=')[1]);
                }
		
                if(p_arg.ToLower().StartsWith("/threads="))
                {
                    // Any parse failure, such as "/threads=abc", is swallowed and the previous
                    // value stays; zero or negative numbers are accepted as parsed.
                    try
                    {
                        ThreadCount = Int32.Parse(p_arg.Split('=')[1]);
                    }
                    catch
                    {
                    }
                }
            }

            Application.Run( f );
        }

        private static void DisplayHelp()
        {
            // Tab stops keep the option names aligned in the message box text.
            System.Windows.Forms.MessageBox.Show(
                              "Available Options are:\n" +
                             "\n" +
                             "/?\t\tDisplay this help.\n" +
                             "\n" +
                             "/threads=\tSet the number of threads [1]\n" +
                             "\n" +
                             "/pprio=\t\tSet the process priority [Normal]\n" +
                             "\t\t++ (High)\n" +
                             "\t\t+ (Above Normal)\n" +
                             "\t\t- (Below Normal)\n" +
                             "\t\t-- (Idle)\n" +
                             "\n" +
                             "/min\t\tStart the main window minimized\n" +
                             "\n" +
                             "Example:\n" +
                             "SmartCPUStress.exe /threads=2 /pprio=-\n", "SmartCPUStress - Help", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
        }

        /// <summary>
        /// Maps the /pprio= symbols; "++" gives High, and any unrecognised text, including an empty
        /// string, falls back to Normal.
        /// </summary>
        private static ProcessPriorityClass TranslateProcessParam( string p_Param )
        {
            switch( p_Param )
            {
                case "++":  return ProcessPriorityClass.High;
                case "+":   return ProcessPriorityClass.AboveNormal;
                case "-":   return ProcessPriorityClass.BelowNormal;
                case "--":  return ProcessPriorityClass.Idle;
                default: return ProcessPriorityClass.Normal;
            }
        }

        /// <summary>
        /// Maps symbols to a thread priority; "." gives Normal, and unmatched text gives Lowest
        /// rather than Normal.
        /// </summary>
        private static ThreadPriority TranslateThreadParam(string p_Param)
        {
            switch(p_Param)
            {
                case "++": return ThreadPriority.Highest;
                case "+": return ThreadPriority.AboveNormal;
                case ".": return ThreadPriority.Normal;
                case "-": return ThreadPriority.BelowNormal;
                default: return ThreadPriority.Lowest;
            }
        }
    }

    /// <summary>
    /// Pairs a thread priority with an integer load value.
    /// </summary>
    public struct SThread
    {
        public ThreadPriority Priority;
        public int Load;
    }
}
