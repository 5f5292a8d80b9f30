/*
 * Builds and sends the expense file. CreaFileSpese writes the XML into memory, using
 * ScriviIdDocumento for each document identity and DataXml for every date. It then wraps the XML
 * in a zip whose single entry is named after the VAT number. InviaFileSpese takes such a zip,
 * encrypts the pincode, sets up the web service client and returns the protocol or throws. Both
 * methods use the certificate and pincode given to the constructor.
 */
using ICSharpCode.SharpZipLib.Zip;
using InvioSpeseSanitarie.InvioTelematicoReference;
using log4net;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Web.Services.Protocols;
using System.Xml;
using Utility;

namespace InvioSpeseSanitarie
{
    /// <summary>
    /// Sends a doctor's expenses to Sistema TS: the zip of the expense file in the 730 layout, then the send
    /// that returns its protocol.
    /// </summary>
    public partial class InvioSpeseManager : BaseServiceManager
    {
        /// <summary>
        /// The certificate value goes to GenericUtils.GetCryptoProvider both for the citizens' tax
        /// codes and for the pincode.
        /// </summary>
        public InvioSpeseManager(string certificate, string pincode)
        {
            _certificate = certificate;
            _pincode = pincode;
        }

        private static readonly ILog logger = LogManager.GetLogger(typeof(InvioSpeseManager));

        /// <summary>
        /// The zip holding one file, partitaIva.xml, with the expenses in the 730 layout: the owner's tax code,
        /// then one documentoSpesa per row. The citizen's tax code is encrypted with the certificate; with the
        /// citizen's opposition (no 730 consent) it is left out and flagOpposizione is set. A cancellation
        /// carries only the document's identity. For a refund the document is the refund's (number and date
        /// of the refund) and idRimborso names the refunded one.
        /// </summary>
        public byte[] CreaFileSpese(string codiceFiscale, string partitaIva, List<Dati.RecordFattura> dati)
        {
            // The provider is made on demand, at the first row with consent and a tax code, so a
            // file without such rows never loads the certificate.
            RSACryptoServiceProvider rsa = null;
            MemoryStream xml = new MemoryStream();
            XmlWriterSettings settings = new XmlWriterSettings();
            // UTF-8 without a byte order mark.
            settings.Encoding = new UTF8Encoding(false);
            settings.Indent = true;
            // Disposing the writer flushes its buffered output into xml; reading xml before the
            // using block ends would give incomplete XML.
            using (XmlWriter w = XmlWriter.Create(xml, settings))
            {
                w.WriteStartElement("precompilata");
                w.WriteAttributeString("xsi", "noNamespaceSchemaLocation", "http://www.w3.org/2001/XMLSchema-instance", "730_precompilata.xsd");
                w.WriteStartElement("proprietario");
                w.WriteElementString("cfProprietario", codiceFiscale);
                w.WriteEndElement();
                foreach (Dati.RecordFattura r in dati)
                {
                    // For a refund row with NumDocumentoRimborso 5 and NumDocumento 3, idSpesa
                    // carries 5 and idRimborso carries 3.
                    bool rimborso = r.Operazione == "R";
                    w.WriteStartElement("documentoSpesa");
                    if (rimborso)
                    {
                        ScriviIdDocumento(w, "idSpesa", partitaIva, r.DataEmissioneRimborso, r.NumDocumentoRimborso);
                    }
                    else
                    {
                        ScriviIdDocumento(w, "idSpesa", partitaIva, r.DataEmissione, r.NumDocumento);
                    }
                    // A cancellation ("C") gets only idSpesa and flagOperazione; every other
                    // element below is skipped.
                    if (r.Operazione != "C")
                    {
                        w.WriteElementString("dataPagamento", DataXml(r.DataPagamento));
                    }
                    w.WriteElementString("flagOperazione", r.Operazione);
                    if (r.Operazione != "C")
                    {
                        // A row with consent but an empty tax code gets neither cfCittadino nor
                        // flagOpposizione.
                        if (r.Consenso730 && !string.IsNullOrEmpty(r.CfCittadino))
                        {
                            if (rsa == null)
                            {
                                rsa = GenericUtils.GetCryptoProvider(_certificate);
                            }
                            w.WriteElementString("cfCittadino", GenericUtils.EncryptBase64(rsa, r.CfCittadino));
                        }
                        w.WriteStartElement("voceSpesa");
                        w.WriteElementString("tipoSpesa", r.TipoSpesa);
                        // Always two decimals with a dot, whatever the machine's culture: 12.5
                        // becomes "12.50".
                        w.WriteElementString("importo", r.Importo.ToString("0.00", CultureInfo.InvariantCulture));
                        // With VAT the ordinary rate; exempt health services (N4) and the flat-rate scheme (N2.2) give the nature instead.
                        if (r.TipoIVA == "I")
                        {
                            w.WriteElementString("aliquotaIVA", "22.00");
                        }
                        else
                        {
                            // "F" gives N2.2; any other value but "I", such as "E", gives N4.
                            w.WriteElementString("naturaIVA", r.TipoIVA == "F" ? "N2.2" : "N4");
                        }
                        w.WriteEndElement();
                        if (rimborso)
                        {
                            // Written after voceSpesa; the elements follow the order of these
                            // writes, so moving a write changes the file's layout.
                            ScriviIdDocumento(w, "idRimborso", partitaIva, r.DataEmissione, r.NumDocumento);
                        }
                        w.WriteElementString("pagamentoTracciato", r.PagamentoTracciato ? "SI" : "NO");
                        w.WriteElementString("tipoDocumento", "F");
                        if (!r.Consenso730)
                        {
                            w.WriteElementString("flagOpposizione", "1");
                        }
                    }
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            }

            MemoryStream zip = new MemoryStream();
            // Disposing ZipOutputStream finishes the archive, so ToArray after the block returns
            // the whole zip; MemoryStream.ToArray still works once the stream is closed.
            using (ZipOutputStream zos = new ZipOutputStream(zip))
            {
                zos.PutNextEntry(new ZipEntry(partitaIva + ".xml"));
                byte[] bytes = xml.ToArray();
                zos.Write(bytes, 0, bytes.Length);
                zos.CloseEntry();
            }
            return zip.ToArray();
        }

        /// <summary>
        /// Sends the zip and returns the protocol Sistema TS gives it. Authentication is the client certificate
        /// when there is one, otherwise username and password.
        /// </summary>
        public string InviaFileSpese(X509Certificate2 authCertificate, string username, string password, string codiceFiscale, string fileName, byte[] zipFile)
        {
            // The pincode is encrypted with the same certificate provider as the tax codes and
            // sent as Base64.
            string encryptedPincode = GenericUtils.EncryptBase64(GenericUtils.GetCryptoProvider(_certificate), _pincode);

            // These settings are process-wide on ServicePointManager and affect every later
            // connection, not only this client.
            ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None;
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            InvioTelematicoSS730pService ws = new InvioTelematicoSS730pService();
            ws.Url = _url;
            // A certificate takes precedence, and username and password are then ignored.
            if (authCertificate != null)
            {
                ws.ClientCertificates.Add(authCertificate);
            }
            else
            {
                ws.Username = username;
                ws.Password = password;
            }
            // A proxy is used only when _proxyServer is not empty; its credentials come from
            // _proxyUsername and _proxyPassword.
            if (!string.IsNullOrEmpty(_proxyServer))
            {
                WebProxy proxy = new WebProxy();
                proxy.Address = new Uri(_proxyServer);
                proxy.Credentials = new NetworkCredential(_proxyUsername, _proxyPassword);
                ws.Proxy = proxy;
            }
            datiInput input = new datiInput();
            input.nomeFileAllegato = fileName;
            input.pincodeInvianteCifrato = encryptedPincode;
            input.cfProprietario = codiceFiscale;
            input.documento = zipFile;
            ricevutaInvio res = null;

            try
            {
                res = ws.inviaFile(input);
            }
            catch (SoapException se)
            {
                logger.Error(se.Message);
                throw new Exception(DecodeSoapException(se));
            }
            catch (Exception e)
            {
                // Any other failure is logged, then replaced by a fixed network message, and the
                // original exception is not passed on.
                logger.Error(e.Message);
                throw new Exception("Problemi di rete nell'invio dati [ISS-01]");
            }

            // "000" is the only code of a file accepted for processing.
            if (res.codiceEsito != "000")
            {
                // A rejected send throws the service's own description, so the caller shows that
                // text.
                logger.Error(string.Format("Invio rifiutato. Esito: {0} - Descrizione: {1}", res.codiceEsito, res.descrizioneEsito));
                throw new Exception(res.descrizioneEsito);
            }

            return res.protocollo;
        }

        private static void ScriviIdDocumento(XmlWriter w, string elemento, string partitaIva, DateTime? dataEmissione, string numDocumento)
        {
            w.WriteStartElement(elemento);
            w.WriteElementString("pIva", partitaIva);
            // A missing date, as for a refund row without DataEmissioneRimborso, still writes an
            // empty dataEmissione element.
            w.WriteElementString("dataEmissione", dataEmissione.HasValue ? DataXml(dataEmissione.Value) : "");
            w.WriteStartElement("numDocumentoFiscale");
            // The device number is always "1".
            w.WriteElementString("dispositivo", "1");
            w.WriteElementString("numDocumento", numDocumento);
            w.WriteEndElement();
            w.WriteEndElement();
        }

        private static string DataXml(DateTime data)
        {
            // Year, month and day with fixed digits and dashes, independent of the current
            // culture.
            return data.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }
    }
}
