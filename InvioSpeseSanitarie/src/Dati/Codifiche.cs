namespace InvioSpeseSanitarie.Dati
{
    /// <summary>
    /// An operation on an expense, as the operation list shows it.
    /// </summary>
    public class TipoOperazione
    {
        public string Codice { get; private set; }
        public string Descrizione { get; private set; }

        public TipoOperazione(string codice, string descrizione)
        {
            Codice = codice;
            Descrizione = descrizione;
        }
    }

    /// <summary>
    /// A VAT treatment of an expense, as the VAT list shows it.
    /// </summary>
    public class TipoIVA
    {
        public string Codice { get; private set; }
        public string Descrizione { get; private set; }

        public TipoIVA(string codice, string descrizione)
        {
            Codice = codice;
            Descrizione = descrizione;
        }
    }

    /// <summary>
    /// What became of one submission to Sistema TS.
    /// </summary>
    public class EsitoInvio
    {
        public string Protocollo { get; set; }
        public string DataInvio { get; set; }
        public string Stato { get; set; }
        public string Descrizione { get; set; }
        public string Inviati { get; set; }
        public string Accolti { get; set; }
        public string Warnings { get; set; }
        public string Errori { get; set; }
    }
}
