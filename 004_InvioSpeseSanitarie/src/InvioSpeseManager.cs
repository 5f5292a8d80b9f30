using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;

namespace InvioSpeseSanitarie
{
    /// <summary>
    /// Sends a doctor's expenses to Sistema TS. PENDING (issue 5): the zip and the send.
    /// </summary>
    public partial class InvioSpeseManager : BaseServiceManager
    {
        public InvioSpeseManager(string certificate, string pincode)
        {
            _certificate = certificate;
            _pincode = pincode;
        }

        public byte[] CreaFileSpese(string codiceFiscale, string partitaIva, List<Dati.RecordFattura> dati)
        {
            throw new NotImplementedException();
        }

        public string InviaFileSpese(X509Certificate2 authCertificate, string username, string password, string codiceFiscale, string fileName, byte[] zipFile)
        {
            throw new NotImplementedException();
        }
    }
}
