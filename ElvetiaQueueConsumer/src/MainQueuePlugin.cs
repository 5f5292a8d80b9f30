using System;
using Beans;
using System.Windows.Forms;
using System.Collections.Generic;
using Utility;

namespace Elvetia.Queue.Consumer
{
    /// <summary>
    /// Base for concrete plugins: Start runs licence check, cleanup, environment setup and then a
    /// Windows Forms timer that calls DoWork every DEFAULT_INTERVAL milliseconds.
    /// </summary>
    public abstract class MainQueuePlugin : BaseQueuePlugin
    {
        /// <summary>
        /// Milliseconds: 30000 means DoWork runs at most about every 30 seconds.
        /// </summary>
        public const int DEFAULT_INTERVAL = 30000;

        private static log4net.ILog Logger = log4net.LogManager.GetLogger(typeof(MainQueuePlugin));

        protected IPluginHost _host;
        protected DBConnectionParams _connection;
        protected ACNUser _user;

        protected string _name;
        protected string _description;
        protected string _author;
        protected string _version;
        protected UserControl _mainInterface;

        protected bool _envReady;

        /// <summary>
        /// Classe base principale per tutti i Plugin: deve essere usata come classe base affinchè
        /// tutti i plugin derivino automaticamente le funzionalità principali: temporizzazione, check licenza,
        /// enviroment e altro
        /// </summary>
        public MainQueuePlugin()
        {
            // Init is virtual and runs before the derived constructor body, so derived fields set
            // in that constructor are not yet assigned when Init executes.
            this.Init(); // per allocare tutte le risorse necessarie
        }

        /// <summary>
        /// Esegue l'inizializzazione del plugin: va intercettata nella derivazione della classe
        /// in quanto dipendente dal particolare plugin
        /// </summary>
        protected abstract void Init();

        public override IPluginHost Host
        {
            get { return this._host; }
            set { this._host = value; }
        }
        public override DBConnectionParams Connection
        {
            get { return this._connection; }
            set { this._connection = value; }
        }
        public override ACNUser User
        {
            get { return this._user; }
            set { this._user = value; }
        }

        public override string Name
        {
            get { return _name; }
        }
        public override string Description
        {
            get { return _description; }
        }
        public override string Author
        {
            get { return _author; }
        }
        public override string Version
        {
            get { return _version; }
        }

        public override UserControl MainInterface
        {
            get { return _mainInterface; }
        }

        public override void Start()
        {
            try
            {
                // Cleared first so timer ticks are ignored unless this run reaches a ready
                // environment.
                this._envReady = false;
                if (!this.CheckLicense())
                {
                    // A failed licence check leaves the timer stopped and the plugin idle; no
                    // error is logged.
                    return;
                }

                // Cleanup precedes any processing so no message stays stuck in PROCESSING from a
                // previous run.
                this.CleanupData();

                SetTimerInterval(DEFAULT_INTERVAL);

                // The handler is removed first, so calling Start twice still runs DoWork once a tick.
                this._timer.Tick -= new EventHandler(OnTimerEvent);
                this._timer.Tick += new EventHandler(OnTimerEvent);
                this._envReady = this.InitializeEnviroment();
                if (this._envReady)
                {
                    // The timer only starts when the environment is ready; otherwise the plugin
                    // stays idle with no retry.
                    this._timer.Start();
                }
            }
            catch (Exception ex)
            {
                // All startup failures are only logged, so the host cannot see from Start whether
                // the plugin is running.
                Logger.Error(ex.Message, ex);
            }
        }

        #region Timer

        /// <summary>
        /// Gestisce lo scatto del timer
        /// </summary>
        private void OnTimerEvent(object sender, EventArgs e)
        {
            Logger.Debug("OnTimerEvent");

            // Guards against ticks queued after Stop or a failed initialisation.
            if (!this._envReady)
            {
                Logger.Debug("_envReady = false");
                return;
            }

            // Disabling the timer while DoWork runs keeps a long cycle from overlapping the next
            // tick.
            this._timer.Enabled = false;
            try
            {
                this.DoWork();
            }
            catch (Exception EX)
            {
                Logger.Error(EX.Message, EX);
            }
            finally
            {
                // Re-enabled even after an exception, so a failing DoWork is retried on the next
                // interval.
                this._timer.Enabled = true;
            }
        }

        #endregion Timer

        protected abstract bool CheckLicense();
        protected abstract bool InitializeEnviroment();
        /// <summary>
        /// Esegue le operazioni relative al piano
        /// </summary>
        protected abstract void DoWork();

        /// <summary>
        /// Imposta l'intervallo del timer
        /// </summary>
        protected void SetTimerInterval(int interval)
        {
            // Interval is in milliseconds and must be positive.
            this._timer.Interval = interval;
        }

        /// <summary>
        /// A Windows Forms timer ticks on the thread that owns the message loop, so Start and Stop
        /// must be called from that UI thread.
        /// </summary>
        private Timer _timer = new Timer();

        /// <summary>
        /// Operazioni di cleanup per tutti i plugin, in questo caso fondamentale è l'assenza di messaggi
        /// in stato PROCESSING all'avvio: ogni messaggio deve essere presente o in stato PENDING (ovvero
        /// pronto per essere elaborato) o in stato TERMINATED (ovvero sono stati elaborati tutti i dati);
        /// questo perchè altrimenti alcuni messaggi non verrebbero elaborati e resterebbero "impigliati"
        /// </summary>
        protected abstract void CleanupData();
        protected abstract void UnInitializeEnviroment();

        public override void Stop()
        {
            // The timer is disposed and replaced by a new one, which a later Start sets going.
            this._timer.Enabled = false;
            this._timer.Dispose();
            this._timer = new Timer();
            this._envReady = false;
            try
            {
                // Errors during teardown are swallowed so Stop always completes.
                this.UnInitializeEnviroment();
            }
            catch
            { }
        }

        /// <summary>
        /// Plugin deve gestire eventi esterni e rispondere di conseguenza
        /// </summary>
        public override void property_set(string name, string value)
        {
            // The "Schedule_Now" key is handled here and never reaches PropertySet.
            if (name == "Schedule_Now")
            {
                // ferma il timer dopo questo ciclo:
                this._timer.Enabled = false;

                try
                {
                    // Runs synchronously on the caller's thread; the timer is off meanwhile, so no
                    // tick overlaps it.
                    ScheduleNow(value);
                }
                catch (Exception ex)
                {
                    Logger.Error(ex.Message, ex);
                }
                // Always re-enables the timer, including after Stop or before Start, so calling
                // this outside a running plugin can start ticking.
                this._timer.Enabled = true; // riavvia il timer
            }
            else
            {
                try
                {
                    // Exceptions from a derived handler are logged, and the caller gets no sign
                    // of failure.
                    this.PropertySet(name, value);
                }
                catch (Exception ex)
                {
                    Logger.Error(ex.Message, ex);
                }
            }
        }

        protected abstract void ScheduleNow(String value);
        protected virtual void PropertySet(string name, string value)
        { }
    }

}
