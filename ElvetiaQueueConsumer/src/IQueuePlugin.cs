using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Beans;
using Utility;

namespace Elvetia.Queue.Consumer
{
    /// <summary>
    /// Contract the host uses to drive a plugin: assign Host, Connection and User, subscribe to
    /// events, then call Start; Stop ends processing.
    /// </summary>
    public interface IQueuePlugin
    {
        IPluginHost Host { get; set; }

        DBConnectionParams Connection { get; set; }
        ACNUser User { get; set; }

        event NotifyEventHandler Notify;
        event SendMessageEventHandler SendMessage;

        string Name { get; }
        string Description { get; }
        string Author { get; }
        string Version { get; }

        UserControl MainInterface { get; }

        void Start();
        void Stop();

        void CheckDataOnDemand();

        void EnableService(bool bEnable);

        /// <summary>
        /// Plugin deve gestire eventi esterni e rispondere di conseguenza
        /// </summary>
        void property_set(string name, string value);
    }

    #region Declarations

    /// <summary>
    /// Rappresenta una notifica
    /// </summary>
    public enum NotifyType
    {
        Info,
        Error
    }

    /// <summary>
    /// Raised by the plugin to show an Info or Error notice with a title and text.
    /// </summary>
    public delegate void NotifyEventHandler(object sender, NotifyArgs na);
    /// <summary>
    /// Classe relativa agli argomenti dell'evento Notify
    /// </summary>
    public class NotifyArgs : EventArgs
    {
        private NotifyType _notifyType;
        private string _title;
        private string _message;

        public NotifyType NotifyType
        {
            get { return _notifyType; }
        }

        public string Title
        {
            get { return _title; }
        }

        public string Message
        {
            get { return _message; }
        }

        /// <summary>
        /// Argomenti evento Notify
        /// </summary>
        /// <param name="NotifyType">Tipologia della notifica</param>
        /// <param name="Title">Titolo della notifica</param>
        /// <param name="Message">Testo della notifica</param>
        public NotifyArgs(NotifyType NotifyType, string Title, string Message)
        {
            _notifyType = NotifyType;
            _title = Title;
            _message = Message;
        }
    }

    /// <summary>
    /// Delegato evento SendMessage
    /// </summary>
    public delegate void SendMessageEventHandler(object sender, SendMessageArgs na);
    /// <summary>
    /// Classe relativa agli argomenti dell'evento SendMessage
    /// </summary>
    public class SendMessageArgs : EventArgs
    {
        private string _message;
        public string Message { get { return _message; } }

        /// <summary>
        /// Argomenti evento SendMessage
        /// </summary>
        /// <param name="Message">nuovo messaggio</param>
        public SendMessageArgs(string Message)
        {
            _message = Message;
        }
    }
    #endregion
}
