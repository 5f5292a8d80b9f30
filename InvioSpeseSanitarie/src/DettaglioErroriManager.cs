/*
 * Fetches the error detail of a submission, identified by its protocol number, as raw CSV bytes.
 * GetCsv prepares the pincode and sets process-wide TLS settings. It then configures a
 * DettaglioErrori730Service client from the inherited settings and the caller's credentials, and
 * sends the request. It either returns the CSV or throws an Exception whose message is meant for
 * the user.
 */
using InvioSpeseSanitarie.DettaglioErroriReference;
using log4net;
using System;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Web.Services.Protocols;
using Utility;

namespace InvioSpeseSanitarie
{
    public class DettaglioErroriManager : BaseServiceManager
    {
        /// <summary>
        /// Only the pincode inputs are set here. Url and the proxy settings come from the inherited
        /// properties and must be assigned before GetCsv.
        /// </summary>
        public DettaglioErroriManager(string certificate, string pincode)
        {
            _certificate = certificate;
            _pincode = pincode;
        }
        private static readonly ILog logger = LogManager.GetLogger(typeof(DettaglioErroriManager));

        public byte[] GetCsv(X509Certificate2 authCertificate, string username, string password, string protocollo)
        {
            // The pincode is passed through GenericUtils.EncryptBase64 with a provider that
            // GetCryptoProvider builds from the Certificate value. The result is sent as pinCode.
            string encryptedPincode = GenericUtils.EncryptBase64(GenericUtils.GetCryptoProvider(_certificate), _pincode);

            // ServicePointManager is static, so this callback and the protocol choice apply to
            // every HTTPS request in the process, not only this client. The callback accepts a
            // server certificate only when it reports no policy errors.
            ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None;
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            DettaglioErrori730Service ws = new DettaglioErrori730Service();
            ws.Url = _url;
            // A client certificate takes precedence: when one is given, username and password are
            // ignored.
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

            // The SoapException handler comes first, so faults get a decoded message. Any other
            // failure is replaced by a fixed network message, and its original text survives only
            // in the log.
            try
            {
                res = ws.DettaglioErrori(input);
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

            // An esitoChiamata other than "0" means failure. Only the first negative outcome's
            // description is logged and used as the exception message.
            if (res.esitoChiamata != "0")
            {
                logger.Error(string.Format("Chiamata con errori. Esito: {0} - Descrizione: {1}", res.esitoChiamata, res.esitiNegativi[0].descrizione));
                throw new Exception(res.esitiNegativi[0].descrizione);
            }

            return res.esitiPositivi.dettagliEsito.csv;
        }


    }
}
