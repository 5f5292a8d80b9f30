using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace InvioSpeseSanitarie.Dati
{
    /// <summary>
    /// One health expense of the work list, as the forms bind it and as it is sent; Protocollo and Invio
    /// are known only for rows read back from the archive.
    /// </summary>
    public class RecordFattura : INotifyPropertyChanged
    {
        /// <summary>
        /// Expense type of the 730 layout for a doctor's fees (SR: health services).
        /// </summary>
        public const string TIPO_SPESA_PRESTAZIONI = "SR";

        private DateTime dataEmissione = DateTime.Today;
        private DateTime dataPagamento = DateTime.Today;
        private DateTime? dataEmissioneRimborso;
        private string numDocumento;
        private string numDocumentoRimborso;
        private string cfCittadino;
        private decimal importo;
        private string operazione = "I";
        private string tipoIVA = "E";
        private string tipoSpesa = TIPO_SPESA_PRESTAZIONI;
        private bool pagamentoTracciato;
        private bool consenso730 = true;
        private bool bollo;

        public event PropertyChangedEventHandler PropertyChanged;

        public DateTime DataEmissione { get { return dataEmissione; } set { Imposta(ref dataEmissione, value); } }
        public DateTime DataPagamento { get { return dataPagamento; } set { Imposta(ref dataPagamento, value); } }
        public DateTime? DataEmissioneRimborso { get { return dataEmissioneRimborso; } set { Imposta(ref dataEmissioneRimborso, value); } }
        public string NumDocumento { get { return numDocumento; } set { Imposta(ref numDocumento, value); } }
        public string NumDocumentoRimborso { get { return numDocumentoRimborso; } set { Imposta(ref numDocumentoRimborso, value); } }
        public string CfCittadino { get { return cfCittadino; } set { Imposta(ref cfCittadino, value); } }
        public decimal Importo { get { return importo; } set { Imposta(ref importo, value); } }
        /// <summary>
        /// I insertion, V change, R refund, C cancellation.
        /// </summary>
        public string Operazione { get { return operazione; } set { Imposta(ref operazione, value); } }
        /// <summary>
        /// I with VAT, E exempt, F flat-rate scheme.
        /// </summary>
        public string TipoIVA { get { return tipoIVA; } set { Imposta(ref tipoIVA, value); } }
        public string TipoSpesa { get { return tipoSpesa; } set { Imposta(ref tipoSpesa, value); } }
        public bool PagamentoTracciato { get { return pagamentoTracciato; } set { Imposta(ref pagamentoTracciato, value); } }
        /// <summary>
        /// The citizen agrees that the expense goes to his 730 return: his tax code is then required.
        /// </summary>
        public bool Consenso730 { get { return consenso730; } set { Imposta(ref consenso730, value); } }
        public bool Bollo { get { return bollo; } set { Imposta(ref bollo, value); } }
        public string Protocollo { get; set; }
        public DateTime? Invio { get; set; }

        private void Imposta<T>(ref T campo, T valore, [CallerMemberName] string proprieta = "")
        {
            if (Equals(campo, valore))
                return;
            campo = valore;
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(proprieta));
        }
    }
}
