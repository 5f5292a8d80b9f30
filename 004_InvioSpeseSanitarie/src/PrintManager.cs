using System;
using System.Collections.Generic;
using Elvetia.Sylenor.Contract;

namespace InvioSpeseSanitarie
{
    /// <summary>
    /// The archive as CSV or PDF. PENDING (issue 6).
    /// </summary>
    public static class PrintManager
    {
        public static List<Dati.RecordFattura> GetDatiFatturaStampa(ISylenor sylenor, List<Dati.RecordFattura> storico) { throw new NotImplementedException(); }
        public static byte[] CsvStorico(List<Dati.RecordFattura> dati, DateTime dataDa, DateTime dataA) { throw new NotImplementedException(); }
        public static byte[] PdfStorico(List<Dati.RecordFattura> dati, DateTime dataDa, DateTime dataA) { throw new NotImplementedException(); }
    }
}
