/*
 * Queries the outcomes of submissions made within a date range and returns them as EsitoInvio
 * objects. GetEsiti prepares the pincode and sets process-wide TLS settings. It then builds the
 * EsitoInvioDatiSpesa730Service client with a certificate or username/password and an optional
 * proxy, and calls it. Faults and negative results become Exceptions with messages for the user.
 * Successful results are copied field by field into a new list.
 */
using InvioSpeseSanitarie.Dati;
using log4net;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Web.Services.Protocols;
using Utility;

namespace InvioSpeseSanitarie
{
    public class EsitoInvioDatiManager : BaseServiceManager
    {
        public EsitoInvioDatiManager(string certificate, string pincode)
        {
            _certificate = certificate;
            _pincode = pincode;
        }

        private static readonly ILog logger = LogManager.GetLogger(typeof(EsitoInvioDatiManager));

        /// <summary>
        /// Returns one EsitoInvio per positive outcome, in the order the service returned them.
        /// datada is sent as the range start and dataa as the range end.
        /// </summary>
        public List<EsitoInvio> GetEsiti(X509Certificate2 authCertificate, string username, string password, DateTime datada, DateTime dataa)
        {
            string encryptedPincode = GenericUtils.EncryptBase64(GenericUtils.GetCryptoProvider(_certificate), _pincode);

            // This replaces the process-wide callback and protocols set by any other manager. The
            // last call to run determines the settings for every later HTTPS request.
            ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None;
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            EsitoInvioDatiReference.EsitoInvioDatiSpesa730Service ws = new EsitoInvioDatiReference.EsitoInvioDatiSpesa730Service();
            ws.Url = _url;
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
                // new Uri runs outside the try block. A malformed ProxyServer therefore surfaces
                // as a UriFormatException rather than the network message.
                proxy.Address = new Uri(_proxyServer);
                proxy.Credentials = new NetworkCredential(_proxyUsername, _proxyPassword);
                ws.Proxy = proxy;
            }
            EsitoInvioDatiReference.datiInput input = new EsitoInvioDatiReference.datiInput();
            input.pinCode = encryptedPincode;
            // Dates are sent as a two-digit day, a two-digit month and a four-digit year joined by
            // dashes, so day 5 of month 3 becomes "05-03-" followed by the year. Only the date
            // part is sent, so the time of day is dropped.
            input.dataInizio = datada.ToString("dd-MM-yyyy");
            input.dataFine = dataa.ToString("dd-MM-yyyy");
            EsitoInvioDatiReference.datiOutput res = null;

            try
            {
                // A SOAP fault, an HTTP failure or a timeout during this call lands in one of the
                // two handlers below. As a result, callers only ever see a plain Exception with a
                // user-facing message.
                res = ws.EsitoInvii(input);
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

            // Every negative description is collected, each followed by a newline. Descriptions
            // "A" and "B" give the message "A\nB\n", which is both logged and thrown.
            string error = "";

            if (res.esitoChiamata != "0")
            {
                foreach (EsitoInvioDatiReference.dettaglioEsitoNegativo esitoNegativo in res.esitiNegativi)
                {
                    error += esitoNegativo.descrizione + "\n";
                }
                logger.Error(string.Format("Chiamata con errori. Esito: {0} - Descrizione: {1}", res.esitoChiamata, error));
                throw new Exception(error);
            }

            List<EsitoInvio> list = new List<EsitoInvio>();

            // Each positive outcome maps to a new EsitoInvio. The protocol, send date, state,
            // description and the sent, accepted, warning and error counts are copied unchanged.
            foreach (EsitoInvioDatiReference.dettaglioEsitoPositivo esito in res.esitiPositivi)
            {
                EsitoInvio esitoInvio = new EsitoInvio();
                esitoInvio.Protocollo = esito.protocollo;
                esitoInvio.DataInvio = esito.dataInvio;
                esitoInvio.Stato = esito.stato;
                esitoInvio.Descrizione = esito.descrizione;
                esitoInvio.Inviati = esito.nInviati;
                esitoInvio.Accolti = esito.nAccolti;
                esitoInvio.Warnings = esito.nWarnings;
                esitoInvio.Errori = esito.nErrori;
                list.Add(esitoInvio);
            }

            return list;
        }
    }
}
