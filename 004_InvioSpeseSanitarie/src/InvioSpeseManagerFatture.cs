using System;
using System.Collections.Generic;

namespace InvioSpeseSanitarie
{
    /// <summary>
    /// The invoices of the host program. PENDING (issue 6).
    /// </summary>
    public partial class InvioSpeseManager
    {
        public static string GetDirFatture(string codiceFiscale)
        {
            throw new NotImplementedException();
        }

        public static List<Dati.RecordFattura> ImportFattureSylenor(string codiceFiscale, DateTime dataDa, DateTime dataA, List<Dati.RecordFattura> recordStorici, string dirFatture)
        {
            throw new NotImplementedException();
        }
    }
}
