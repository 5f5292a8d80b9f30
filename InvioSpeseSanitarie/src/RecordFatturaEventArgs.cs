using System;

namespace InvioSpeseSanitarie
{
    /// <summary>
    /// Carries the expense row an event is about.
    /// </summary>
    public class RecordFatturaEventArgs : EventArgs
    {
        public Dati.RecordFattura Dato { get; private set; }

        public RecordFatturaEventArgs(Dati.RecordFattura dato)
        {
            Dato = dato;
        }
    }
}
