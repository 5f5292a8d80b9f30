using System;
using System.Security.Cryptography.X509Certificates;

namespace InvioSpeseSanitarie
{
    /// <summary>
    /// Fetches the PDF receipt of a submission. PENDING (issue 5).
    /// </summary>
    public class PdfProtocolloManager : BaseServiceManager
    {
        public PdfProtocolloManager(string certificate, string pincode)
        {
            _certificate = certificate;
            _pincode = pincode;
        }

        public byte[] GetPdf(X509Certificate2 authCertificate, string username, string password, string protocollo)
        {
            throw new NotImplementedException();
        }
    }
}
