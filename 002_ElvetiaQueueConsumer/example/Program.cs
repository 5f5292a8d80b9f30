using System;
using System.Windows.Forms;

namespace Elvetia.Queue.Consumer.Example
{
    /// <summary>
    /// The host's part and no more: it receives the plug-in's feedback, notices and messages.
    /// </summary>
    class ExampleHost : IPluginHost
    {
        public void Feedback(string Feedback, IQueuePlugin Plugin)
        {
            Console.WriteLine("Feedback da {0}: {1}", Plugin.Name, Feedback);
        }
    }

    /// <summary>
    /// A plug-in with no licence: Start leaves it idle, while property_set still reaches it.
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
            Host.Feedback("elaborazione immediata richiesta", this);
            OnNotify(new NotifyArgs(NotifyType.Info, "Schedule_Now", value));
        }

        protected override void PropertySet(string name, string value)
        {
            OnSendMessage(new SendMessageArgs(name + "=" + value));
        }
    }

    static class Program
    {
        [STAThread]
        static void Main()
        {
            ExamplePlugin plugin = new ExamplePlugin();
            plugin.Host = new ExampleHost();
            plugin.Notify += (s, na) => Console.WriteLine("Notify {0}: {1} - {2}", na.NotifyType, na.Title, na.Message);
            plugin.SendMessage += (s, sma) => Console.WriteLine("SendMessage: {0}", sma.Message);

            // The plug-in's timer ticks on this thread's message loop, so the plug-in is driven from it.
            Timer passi = new Timer();
            passi.Interval = 100;
            passi.Tick += (s, e) =>
            {
                passi.Stop();
                Console.WriteLine("Start");
                plugin.Start();
                Console.WriteLine("property_set Schedule_Now");
                plugin.property_set("Schedule_Now", "adesso");
                Console.WriteLine("property_set Intervallo");
                plugin.property_set("Intervallo", "60");
                Console.WriteLine("Stop");
                plugin.Stop();
                Application.ExitThread();
            };
            passi.Start();
            Application.Run();
            Console.WriteLine("Fine");
        }
    }
}
