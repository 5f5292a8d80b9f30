using System.Collections.Generic;

namespace Elvetia.Queue.Consumer
{
    /// <summary>
    /// Callback surface the host exposes to plugins.
    /// </summary>
    public interface IPluginHost
    {
        /// <summary>
        /// Invia un messaggio corrispondente ad un avanzamento dei lavori
        /// </summary>
        void Feedback(string Feedback, IQueuePlugin Plugin);
    }
}
