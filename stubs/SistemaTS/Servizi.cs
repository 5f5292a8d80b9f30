// Part of the Sistema TS stand-in: the four operations, the authentication and the checks of each expense document.
// Outputs are built without namespace; the server puts them in the namespace of the request's operation.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using ICSharpCode.SharpZipLib.Zip;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace SistemaTS
{
    public class Servizi
    {
        private static readonly Regex CODICE_FISCALE = new Regex("^[A-Z]{6}[0-9LMNPQRSTUV]{2}[A-Z][0-9LMNPQRSTUV]{2}[A-Z][0-9LMNPQRSTUV]{3}[A-Z]$");
        private static readonly Regex PARTITA_IVA = new Regex("^[0-9]{11}$");
        private static readonly string[] TIPI_SPESA = { "TK", "FC", "FV", "AD", "AS", "SR", "CT", "PI", "IC", "SP", "AA", "SV", "SD" };
        private static readonly string[] NATURE_IVA = { "N1", "N2.1", "N2.2", "N3", "N4", "N5", "N6" };
        private static readonly DateTime INIZIO = new DateTime(2015, 1, 1);

        private readonly Archivio archivio;
        private readonly RSA chiave;
        private readonly List<Utenza> utenze;

        public Servizi(Archivio archivio, RSA chiave, List<Utenza> utenze)
        {
            this.archivio = archivio;
            this.chiave = chiave;
            this.utenze = utenze;
        }

        public XElement Esegui(XElement operazione, string authorization)
        {
            string pin = Valore(operazione, operazione.Name.LocalName == "inviaFile" ? "pincodeInvianteCifrato" : "pinCode");
            Utenza utenza = Autentica(authorization, pin);
            switch (operazione.Name.LocalName)
            {
                case "inviaFile": return Invia(utenza, operazione);
                case "EsitoInvii": return Esiti(utenza, operazione);
                case "DettaglioErrori": return DettaglioErrori(utenza, Valore(operazione, "protocollo"));
                case "RicevutaPdf": return RicevutaPdf(utenza, Valore(operazione, "protocollo"));
            }
            throw new SoapFault("Client", "Operazione sconosciuta: " + operazione.Name.LocalName);
        }

        private Utenza Autentica(string authorization, string pinCifrato)
        {
            string pin = Decifra(pinCifrato);
            Utenza utenza;
            if (authorization == null)
            {
                utenza = utenze.FirstOrDefault(u => u.Pin == pin);
            }
            else
            {
                string[] credenziali = { "", "" };
                if (authorization.StartsWith("Basic "))
                {
                    try
                    {
                        credenziali = Encoding.UTF8.GetString(Convert.FromBase64String(authorization.Substring(6))).Split(new[] { ':' }, 2);
                    }
                    catch (FormatException)
                    {
                    }
                }
                utenza = utenze.FirstOrDefault(u => u.Utente == credenziali[0] && credenziali.Length == 2 && u.Password == credenziali[1]);
                if (utenza == null)
                {
                    throw new SoapFault("Client", "Request rejected by policy: credenziali HTTP errate");
                }
                if (utenza.Stato == "attivo" && utenza.Pin != pin)
                {
                    utenza = null;
                }
            }
            if (utenza == null)
            {
                throw new SoapFault("Client", "Autenticazione fallita: credenziali invalide");
            }
            if (utenza.Stato != "attivo")
            {
                throw new SoapFault("Client", "Autenticazione fallita: " + utenza.Stato);
            }
            return utenza;
        }

        /// <summary>
        /// Takes the zip, checks every document and keeps the submission: codiceEsito 000 with its protocol, or
        /// the reason why the file was refused as a whole.
        /// </summary>
        private XElement Invia(Utenza utenza, XElement operazione)
        {
            string cfProprietario = Valore(operazione, "cfProprietario");
            byte[] zip = Convert.FromBase64String(Valore(operazione, "documento") ?? "");
            XDocument file = null;
            try
            {
                using (ZipFile z = new ZipFile(new MemoryStream(zip)))
                {
                    ZipEntry voce = z.Cast<ZipEntry>().First(e => e.IsFile && e.Name.EndsWith(".xml", StringComparison.OrdinalIgnoreCase));
                    file = XDocument.Load(z.GetInputStream(voce));
                }
            }
            catch (Exception)
            {
                return Ricevuta("001", "Il file allegato non è uno zip con il file XML delle spese", null);
            }
            List<XElement> documenti = file.Root.Elements("documentoSpesa").ToList();
            if (cfProprietario == null || !CODICE_FISCALE.IsMatch(cfProprietario) || Valore(file.Root, "cfProprietario") != cfProprietario)
            {
                return Ricevuta("002", "Codice fiscale del proprietario assente, non valido o diverso da quello del file", null);
            }
            if (documenti.Count == 0)
            {
                return Ricevuta("003", "Il file non contiene documenti di spesa", null);
            }

            Invio invio = new Invio { Protocollo = archivio.NuovoProtocollo(), Utente = utenza.Utente, CfProprietario = cfProprietario,
                NomeFile = Valore(operazione, "nomeFileAllegato"), DataInvio = DateTime.Now, Inviati = documenti.Count };
            for (int i = 0; i < documenti.Count; i++)
            {
                bool warning;
                string errore = Controlla(documenti[i], out warning);
                if (errore != null)
                {
                    XElement id = documenti[i].Element("idSpesa");
                    invio.Scarti.Add(new Scarto { Posizione = i + 1, NumDocumento = Valore(id, "numDocumento"), DataEmissione = Valore(id, "dataEmissione"),
                        Operazione = Valore(documenti[i], "flagOperazione"), Errore = errore });
                }
                else if (warning)
                {
                    invio.Warnings++;
                }
            }
            invio.Errori = invio.Scarti.Count;
            invio.Accolti = invio.Inviati - invio.Errori;
            archivio.Salva(invio, zip);
            return Ricevuta("000", "File accolto e in attesa di elaborazione", invio.Protocollo);
        }

        /// <summary>
        /// The rules of one documentoSpesa: null when it is accepted, otherwise every fault found; warning for an
        /// accepted expense paid without a traced payment.
        /// </summary>
        private string Controlla(XElement documento, out bool warning)
        {
            List<string> errori = new List<string>();
            string operazione = Valore(documento, "flagOperazione");
            ControllaId(documento.Element("idSpesa"), "del documento", errori);
            warning = false;
            if (!new[] { "I", "V", "R", "C" }.Contains(operazione))
            {
                errori.Add("Tipo operazione non valido");
            }
            else if (operazione != "C")
            {
                DateTime? pagamento = Data(Valore(documento, "dataPagamento"));
                if (!pagamento.HasValue || pagamento.Value > DateTime.Today || pagamento.Value < INIZIO)
                {
                    errori.Add("Data pagamento assente, futura o anteriore al 01/01/2015");
                }
                string cfCifrato = Valore(documento, "cfCittadino");
                bool opposizione = Valore(documento, "flagOpposizione") == "1";
                if (cfCifrato == null && !opposizione)
                {
                    errori.Add("Codice fiscale del cittadino assente senza opposizione");
                }
                else if (cfCifrato != null && (opposizione || !CODICE_FISCALE.IsMatch(Decifra(cfCifrato) ?? "")))
                {
                    errori.Add(opposizione ? "Codice fiscale del cittadino presente con opposizione" : "Codice fiscale del cittadino non valido");
                }
                List<XElement> voci = documento.Elements("voceSpesa").ToList();
                if (voci.Count == 0)
                {
                    errori.Add("Nessuna voce di spesa");
                }
                foreach (XElement voce in voci)
                {
                    decimal importo;
                    if (!TIPI_SPESA.Contains(Valore(voce, "tipoSpesa")))
                    {
                        errori.Add("Tipo spesa non valido");
                    }
                    if (!decimal.TryParse(Valore(voce, "importo"), NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out importo) || importo <= 0)
                    {
                        errori.Add("Importo non valido o non positivo");
                    }
                    if (Valore(voce, "aliquotaIVA") == null && !NATURE_IVA.Contains(Valore(voce, "naturaIVA")))
                    {
                        errori.Add("Aliquota o natura IVA non valida");
                    }
                }
                if (operazione == "R")
                {
                    ControllaId(documento.Element("idRimborso"), "rimborsato", errori);
                }
                string tracciato = Valore(documento, "pagamentoTracciato");
                if (tracciato != "SI" && tracciato != "NO")
                {
                    errori.Add("Indicazione del pagamento tracciato non valida");
                }
                warning = tracciato == "NO";
            }
            return errori.Count == 0 ? null : string.Join("; ", errori);
        }

        private static void ControllaId(XElement id, string quale, List<string> errori)
        {
            DateTime? emissione = id == null ? null : Data(Valore(id, "dataEmissione"));
            string numero = id == null ? null : Valore(id, "numDocumento");
            if (id == null || !PARTITA_IVA.IsMatch(Valore(id, "pIva") ?? ""))
            {
                errori.Add("Partita IVA " + quale + " assente o non valida");
            }
            if (!emissione.HasValue || emissione.Value > DateTime.Today)
            {
                errori.Add("Data emissione " + quale + " assente o futura");
            }
            if (string.IsNullOrEmpty(numero) || numero.Length > 20)
            {
                errori.Add("Numero " + quale + " assente o più lungo di 20 caratteri");
            }
        }

        private XElement Esiti(Utenza utenza, XElement operazione)
        {
            DateTime? inizio = Data(Valore(operazione, "dataInizio"), "dd-MM-yyyy");
            DateTime? fine = Data(Valore(operazione, "dataFine"), "dd-MM-yyyy");
            if (!inizio.HasValue || !fine.HasValue || inizio > fine)
            {
                return new XElement("output", new XElement("esitoChiamata", "1"),
                    new XElement("esitiNegativi", new XElement("dettaglioEsitoNegativo", new XElement("descrizione", "Intervallo di date non valido"))),
                    new XElement("esitiPositivi"));
            }
            // Each stored submission in the date range is reported as Elaborato, with counts fixed
            // when Invia checked its documents, as soon as it is kept. The real service works
            // through a file after taking it, so until then it reports the submission as still
            // being processed.
            return new XElement("output", new XElement("esitoChiamata", "0"), new XElement("esitiNegativi"), new XElement("esitiPositivi",
                archivio.Invii(utenza.Utente).Where(i => i.DataInvio.Date >= inizio && i.DataInvio.Date <= fine).Select(i => new XElement("dettaglioEsitoPositivo",
                    new XElement("protocollo", i.Protocollo), new XElement("dataInvio", i.DataInvio.ToString("dd/MM/yyyy HH:mm:ss")),
                    new XElement("stato", "Elaborato"), new XElement("descrizione", Descrizione(i)), new XElement("nInviati", i.Inviati),
                    new XElement("nAccolti", i.Accolti), new XElement("nWarnings", i.Warnings), new XElement("nErrori", i.Errori)))));
        }

        /// <summary>
        /// The rejected documents of a submission as a zip holding <protocollo>.csv.
        /// </summary>
        private XElement DettaglioErrori(Utenza utenza, string protocollo)
        {
            Invio invio = archivio.Invii(utenza.Utente).FirstOrDefault(i => i.Protocollo == protocollo);
            string negativo = invio == null ? "Protocollo " + protocollo + " non presente tra gli invii dell'utente"
                : invio.Scarti.Count == 0 ? "Nessun documento scartato per il protocollo " + protocollo : null;
            if (negativo != null)
            {
                return new XElement("output", new XElement("esitoChiamata", "1"), new XElement("esitiNegativi", new XElement("esitoNegativo", new XElement("descrizione", negativo))));
            }
            StringBuilder csv = new StringBuilder("Protocollo;Posizione;NumDocumento;DataEmissione;Operazione;Errore\r\n");
            foreach (Scarto s in invio.Scarti)
            {
                csv.AppendFormat("{0};{1};{2};{3};{4};{5}\r\n", protocollo, s.Posizione, s.NumDocumento, s.DataEmissione, s.Operazione, s.Errore);
            }
            MemoryStream zip = new MemoryStream();
            using (ZipOutputStream zos = new ZipOutputStream(zip))
            {
                byte[] bytes = Encoding.UTF8.GetPreamble().Concat(Encoding.UTF8.GetBytes(csv.ToString())).ToArray();
                zos.PutNextEntry(new ZipEntry(protocollo + ".csv"));
                zos.Write(bytes, 0, bytes.Length);
            }
            return new XElement("output", new XElement("esitoChiamata", "0"), new XElement("esitiNegativi"),
                new XElement("esitiPositivi", new XElement("dettagliEsito", new XElement("csv", Convert.ToBase64String(zip.ToArray())))));
        }

        private XElement RicevutaPdf(Utenza utenza, string protocollo)
        {
            Invio invio = archivio.Invii(utenza.Utente).FirstOrDefault(i => i.Protocollo == protocollo);
            if (invio == null)
            {
                return new XElement("output", new XElement("esitoChiamata", "1"), new XElement("descrizioneEsito", "Protocollo " + protocollo + " non presente tra gli invii dell'utente"));
            }
            MemoryStream pdf = new MemoryStream();
            Document documento = new Document(PageSize.A4);
            PdfWriter.GetInstance(documento, pdf);
            documento.Open();
            documento.Add(new Paragraph("Sistema TS - Ricevuta di invio dei dati delle spese sanitarie (730)", FontFactory.GetFont(FontFactory.HELVETICA_BOLD, 14)));
            Font testo = FontFactory.GetFont(FontFactory.HELVETICA, 11);
            foreach (string riga in new[] { "Protocollo: " + invio.Protocollo, "Data di invio: " + invio.DataInvio.ToString("dd/MM/yyyy HH:mm:ss"),
                "Codice fiscale del proprietario: " + invio.CfProprietario, "Utente inviante: " + invio.Utente, "File: " + invio.NomeFile,
                "Esito: " + Descrizione(invio), "Documenti inviati: " + invio.Inviati, "Documenti accolti: " + invio.Accolti,
                "Documenti accolti con segnalazioni: " + invio.Warnings, "Documenti scartati: " + invio.Errori })
            {
                documento.Add(new Paragraph(riga, testo));
            }
            foreach (Scarto s in invio.Scarti)
            {
                documento.Add(new Paragraph(string.Format("Scartato il documento {0} n. {1} del {2}: {3}", s.Posizione, s.NumDocumento, s.DataEmissione, s.Errore), testo));
            }
            documento.Close();
            return new XElement("output", new XElement("esitoChiamata", "0"), new XElement("descrizioneEsito", "Ricevuta del protocollo " + protocollo),
                new XElement("pdf", Convert.ToBase64String(pdf.ToArray())));
        }

        private static XElement Ricevuta(string codice, string descrizione, string protocollo)
        {
            return new XElement("output", new XElement("codiceEsito", codice), new XElement("descrizioneEsito", descrizione), new XElement("protocollo", protocollo ?? ""));
        }

        private static string Descrizione(Invio invio)
        {
            return invio.Errori == 0 ? "Tutti i documenti accolti" : invio.Accolti == 0 ? "Nessun documento accolto" : "Documenti accolti in parte";
        }

        private string Decifra(string cifrato)
        {
            try
            {
                return Encoding.UTF8.GetString(chiave.Decrypt(Convert.FromBase64String(cifrato), RSAEncryptionPadding.Pkcs1));
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static string Valore(XElement elemento, string nome)
        {
            XElement trovato = elemento.Descendants().FirstOrDefault(e => e.Name.LocalName == nome);
            return trovato == null ? null : trovato.Value;
        }

        private static DateTime? Data(string testo, string formato = "yyyy-MM-dd")
        {
            DateTime data;
            return DateTime.TryParseExact(testo, formato, CultureInfo.InvariantCulture, DateTimeStyles.None, out data) ? data : (DateTime?)null;
        }
    }
}
