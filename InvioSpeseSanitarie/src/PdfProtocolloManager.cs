/*
 * Asks the receipt service for the PDF of one submission. Each call encrypts the PIN given to the
 * constructor, sets up the proxy client with either a client certificate or username and password
 * and an optional proxy, and turns any failure or non-zero outcome into an Exception whose message
 * is meant for the user, logging the detail.
 */
using InvioSpeseSanitarie.RicevutaPdfReference;
using log4net;
using System;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Web.Services.Protocols;
using Utility;

namespace InvioSpeseSanitarie
{
    /// <summary>
    /// Fetches the PDF receipt of one submission, identified by its protocol number.
    /// </summary>
    public class PdfProtocolloManager : BaseServiceManager
    {
        /// <summary>
        /// GetPdf builds the crypto provider from the certificate to encrypt the PIN; both values
        /// go into fields declared by BaseServiceManager.
        /// </summary>
        public PdfProtocolloManager(string certificate, string pincode)
        {
            _certificate = certificate;
            _pincode = pincode;
        }

        private static readonly ILog logger = LogManager.GetLogger(typeof(PdfProtocolloManager));

        public byte[] GetPdf(X509Certificate2 authCertificate, string username, string password, string protocollo)
        {
            string encryptedPincode = GenericUtils.EncryptBase64(GenericUtils.GetCryptoProvider(_certificate), _pincode);

            // Both settings are static on ServicePointManager, so they hold for every later HTTPS
            // call of the process, not only this one; the callback accepts a server certificate
            // only when there are no policy errors.
            ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None;
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            RicevutaPdf730Service ws = new RicevutaPdf730Service();
            ws.Url = _url;
            // A client certificate replaces the credentials; with one, username and password are
            // not set.
            if (authCertificate != null)
            {
                ws.ClientCertificates.Add(authCertificate);
            }
            else
            {
                ws.Username = username;
                ws.Password = password;
            }
            if (!string.IsNullOrEmpty(_proxyServer))
            {
                WebProxy proxy = new WebProxy();
                proxy.Address = new Uri(_proxyServer);
                proxy.Credentials = new NetworkCredential(_proxyUsername, _proxyPassword);
                ws.Proxy = proxy;
            }
            datiInput input = new datiInput();
            input.pinCode = encryptedPincode;
            input.protocollo = protocollo;
            datiOutput res = null;

            try
            {
                // SoapException derives from Exception, so its catch must stay first: service
                // faults keep a decoded message, while any other failure is reported as a network
                // problem and its detail is only logged.
                res = ws.RicevutaPdf(input);
            }
            catch (SoapException se)
            {
                logger.Error(se.Message);
                throw new Exception(DecodeSoapException(se));
            }
            catch (Exception e)
            {
                logger.Error(e.Message);
                throw new Exception("Problemi di rete nell'invio dati [ISS-01]");
            }

            // Only "0" counts as success; the receipt bytes are then returned as decoded from
            // base64.
            if (res.esitoChiamata != "0")
            {
                logger.Error(string.Format("Chiamata con errori. Esito: {0} - Descrizione: {1}", res.esitoChiamata, res.descrizioneEsito));
                throw new Exception(res.descrizioneEsito);
            }

            return res.pdf;
        }
    }
}
