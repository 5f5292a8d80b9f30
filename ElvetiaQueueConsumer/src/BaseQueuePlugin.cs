/*
 * Supplies the shared base for queue plugins: every member of the plugin contract stays abstract
 * except the Notify and SendMessage events, which derived classes fire through the protected
 * OnNotify and OnSendMessage helpers with the plugin itself as sender.
 */
using System;
using Beans;
using System.Windows.Forms;
using System.Collections.Generic;
using Utility;

namespace Elvetia.Queue.Consumer
{
    public abstract class BaseQueuePlugin : IQueuePlugin
    {
        #region IQueuePlugin

        public abstract IPluginHost Host { get; set; }
        public abstract DBConnectionParams Connection { get; set; }
        public abstract ACNUser User { get; set; }

        public event NotifyEventHandler Notify;
        public event SendMessageEventHandler SendMessage;

        public abstract string Name { get; }
        public abstract string Description { get; }
        public abstract string Author { get; }
        public abstract string Version { get; }
        public abstract UserControl MainInterface { get; }

        public abstract void Start();
        public abstract void Stop();

        public abstract void CheckDataOnDemand();

        public abstract void EnableService(bool bEnable);

        /// <summary>
        /// Plugin deve gestire eventi esterni e rispondere di conseguenza
        /// </summary>
        public abstract void property_set(string name, string value);

        #endregion IQueuePlugin

        /// <summary>
        /// Intercattazione dell'evento Notify e relativo raise
        /// </summary>
        protected virtual void OnNotify(NotifyArgs na)
        {
            // With no subscriber the event field is null, and invoking it would throw
            // NullReferenceException, so the raise is skipped.
            if (this.Notify != null)
            {
                this.Notify(this, na);
            }
        }

        /// <summary>
        /// Intercattazione dell'evento SendMessage e relativo raise
        /// </summary>
        protected virtual void OnSendMessage(SendMessageArgs sma)
        {
            if (this.SendMessage != null)
            {
                // Subscribers run synchronously on the caller's thread, in the order they were
                // added, before OnSendMessage returns.
                this.SendMessage(this, sma);
            }
        }
    }
}
