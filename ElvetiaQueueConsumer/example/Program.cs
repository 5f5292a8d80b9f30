/*
 * Drives an ExamplePlugin through one Start and one Stop and prints each step. Main gives the
 * plug-in an ExampleHost as its Host, then lets a WinForms Timer tick on the message loop that
 * Application.Run keeps going; the tick handler calls Start, then Stop, then ends the loop. Every
 * overridden hook only writes its name to the console, so the output shows which hooks the base
 * class calls, and in what order, between the Start and Stop lines.
 */
using System;
using System.Windows.Forms;

namespace Elvetia.Queue.Consumer.Example
{
    /// <summary>
    /// The host's part and no more: it receives the plug-in's feedback.
    /// </summary>
    class ExampleHost : IPluginHost
    {
        public void Feedback(string Feedback, IQueuePlugin Plugin)
        {
            Console.WriteLine("Feedback da {0}: {1}", Plugin.Name, Feedback);
        }
    }

    /// <summary>
    /// A plug-in with no licence: CheckLicense refuses Start, and the plug-in stays idle.
    /// </summary>
    class ExamplePlugin : MainQueuePlugin
    {
        protected override void Init()
        {
            _name = "ExamplePlugin";
            _description = "Plug-in di esempio";
            _author = "Elvetia";
            _version = "1.0";
        }

        public override void CheckDataOnDemand()
        {
        }

        public override void EnableService(bool bEnable)
        {
        }

        protected override bool CheckLicense()
        {
            Console.WriteLine("CheckLicense: nessuna licenza, il plug-in resta fermo");
            return false;
        }

        protected override void CleanupData()
        {
            Console.WriteLine("CleanupData");
        }

        protected override bool InitializeEnviroment()
        {
            Console.WriteLine("InitializeEnviroment");
            return true;
        }

        protected override void UnInitializeEnviroment()
        {
            Console.WriteLine("UnInitializeEnviroment");
        }

        protected override void DoWork()
        {
            Console.WriteLine("DoWork");
        }

        protected override void ScheduleNow(string value)
        {
        }
    }

    static class Program
    {
        [STAThread]
        static void Main()
        {
            ExamplePlugin plugin = new ExamplePlugin();
            plugin.Host = new ExampleHost();

            // The plug-in's timer ticks on this thread's message loop, so the plug-in is driven from it.
            Timer passi = new Timer();
            passi.Interval = 100;
            passi.Tick += (s, e) =>
            {
                // Stopping the 100 ms timer first keeps a later tick from running the whole
                // sequence again.
                passi.Stop();
                Console.WriteLine("Start");
                plugin.Start();
                Console.WriteLine("Stop");
                plugin.Stop();
                // No form is open, so ExitThread is what ends Application.Run; without it "Fine"
                // is never reached.
                Application.ExitThread();
            };
            passi.Start();
            Application.Run();
            Console.WriteLine("Fine");
        }
    }
}
