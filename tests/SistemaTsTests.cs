/*
 * The tests drive the program's main form and its history windows through the Moduli and
 * ProgrammaTests helpers, and also call the managers directly. Each manager gets its service
 * address from options read through one shared Sylenor connection. A send builds a zip with
 * CreaFileSpese and submits it with InviaFileSpese. The protocol it returns is then used to ask
 * for outcomes, the rejected-row CSV and the PDF receipt. Archivio records the files a send leaves
 * in Storico730, and Dispose deletes them and restores the configuration system captured when the
 * type was initialized.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;
using Beans;
using ICSharpCode.SharpZipLib.Zip;
using InvioSpeseSanitarie;
using InvioSpeseSanitarie.Dati;
using Xunit;

namespace Tests
{
    /// <summary>
    /// P8, P9 and P11's send through the program's forms against the Sistema TS stand-in that scripts/test.sh starts
    /// (stubs/SistemaTS, reached through the seeded URL options), and the rules and error paths of the managers.
    /// </summary>
    [Collection("SistemaTS")]
    public class SistemaTsTests : IDisposable
    {
        // Under Mono the first SOAP client puts System.Web's configuration system in place of ConfigurationManager's,
        // which in the test runner's AppDomain no longer reads Tests.dll.config: these tests run alone and then put
        // the original back.
        private static readonly FieldInfo SISTEMA = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.Static | BindingFlags.NonPublic);
        /// <summary>
        /// Read during type initialization, before any test of this class builds a SOAP client; if
        /// the field is not found both values are null and Dispose restores nothing.
        /// </summary>
        private static readonly object CONFIGURAZIONE = SISTEMA?.GetValue(null);
        /// <summary>
        /// Certificate file next to the test binaries, passed as the first constructor argument to
        /// every manager built here.
        /// </summary>
        private static readonly string CER = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SOGEI", "SanitelCF.cer");
        /// <summary>
        /// CF is both the user and the owner in Invia, and PIVA names the zip and the XML entry
        /// inside it.
        /// </summary>
        private const string CF = "RSUOWA95N62T718X", PIVA = "01234567890", PWD = "Password1", PIN = "1234567890";
        /// <summary>
        /// Expected both for a wrong PIN and for the UTENTESCADUTO user, with password or
        /// certificate authentication alike.
        /// </summary>
        private const string CREDENZIALI = "Problemi con il certificato SOGEI o con le credenziali (utente errato, password errata, utente inesistente)";
        /// <summary>
        /// Opened once during type initialization and shared by every test; Servizio reads the
        /// service addresses through it.
        /// </summary>
        private static readonly Elvetia.Sylenor.Contract.ISylenor sylenor = Connesso();
        private static readonly string STORICO = Path.Combine(Application.StartupPath, "Storico730");
        /// <summary>
        /// xUnit makes a new instance for each test, so each Dispose deletes only the archive files
        /// its own test registered.
        /// </summary>
        private readonly List<string> archiviati = new List<string>();

        private static Elvetia.Sylenor.Contract.ISylenor Connesso()
        {
            Elvetia.Sylenor.Contract.ISylenor s = new DAO.Sylenor.Sylenor();
            // Same user and password that the form tests later type into the login through
            // ProgrammaTests.Apri.
            s.Connetti("InvioSpese", "", "rossi", "rossi", null);
            return s;
        }

        public void Dispose()
        {
            archiviati.ForEach(File.Delete);
            SISTEMA?.SetValue(null, CONFIGURAZIONE);
        }

        private static T Servizio<T>(T manager, string servizio) where T : BaseServiceManager
        {
            // Only "inviospese" is read as a Sistema option, while csverrori, pdfesito and
            // esitoinvii are Globale; "pdfesito", for example, reads mw_acn\SOGEI_url_pdfesito.
            // The manager is returned so it can be chained inside an expression.
            manager.Url = sylenor.GetOpzione(servizio == "inviospese" ? TipoOpzione.Sistema : TipoOpzione.Globale, @"mw_acn\SOGEI_url_" + servizio);
            return manager;
        }

        /// <summary>
        /// A valid expense, one with the citizen's opposition paid untraced (a warning), one with a bad tax code.
        /// </summary>
        private static List<RecordFattura> Righe()
        {
            // Time down to milliseconds keeps document numbers apart from one call to the next; at
            // 14:03:07.125 the rows get A140307125, B140307125 and C140307125.
            string n = DateTime.Now.ToString("HHmmssfff");
            DateTime ieri = DateTime.Today.AddDays(-1);
            // Order matters: P9 expects the third row in the error CSV and not the first, and the
            // XML test indexes documentoSpesa elements in this order.
            return new List<RecordFattura> {
                new RecordFattura { NumDocumento = "A" + n, DataEmissione = ieri, DataPagamento = ieri, CfCittadino = "SPSGPP60A01F205A", Importo = 120.50m, PagamentoTracciato = true },
                new RecordFattura { NumDocumento = "B" + n, DataEmissione = ieri, DataPagamento = ieri, Consenso730 = false, Importo = 80m, TipoIVA = "F" },
                new RecordFattura { NumDocumento = "C" + n, DataEmissione = ieri, DataPagamento = ieri, CfCittadino = "SPSGPP60A01F20", Importo = 50m, PagamentoTracciato = true } };
        }

        private static string Invia(List<RecordFattura> righe, string password = PWD, string pin = PIN)
        {
            InvioSpeseManager mgr = Servizio(new InvioSpeseManager(CER, pin), "inviospese");
            // The first argument is null, the slot where the certificate test passes an
            // X509Certificate2 with null user and password; the result is the protocol string used
            // by the outcome queries.
            return mgr.InviaFileSpese(null, CF, password, CF, PIVA + ".zip", mgr.CreaFileSpese(CF, PIVA, righe));
        }

        private static string Decifra(string base64)
        {
            // The pfx sits two levels above the test binaries in the stub's folder and holds the
            // private key for SanitelCF.cer, so encrypted fields can be read back.
            string pfx = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "stubs", "SistemaTS", "SanitelCF.pfx");
            RSA chiave = new X509Certificate2(pfx, "sistemats", X509KeyStorageFlags.Exportable).GetRSAPrivateKey();
            // Base64 is decoded first, then the bytes are decrypted with PKCS#1 v1.5 padding and
            // read as UTF-8.
            return Encoding.UTF8.GetString(chiave.Decrypt(Convert.FromBase64String(base64), RSAEncryptionPadding.Pkcs1));
        }

        private static string PrimoFile(byte[] zip, out string nome)
        {
            // Only the first entry is read; its name comes back through the out parameter.
            using (ZipFile z = new ZipFile(new MemoryStream(zip)))
            {
                nome = z[0].Name;
                return new StreamReader(z.GetInputStream(z[0])).ReadToEnd();
            }
        }

        private static string Protocollo(Moduli m)
        {
            Assert.StartsWith("Elenco spese sanitarie inviate e in attesa di elaborazione: Protocollo ", m.Messaggi.Last());
            // The protocol is the last space-separated word of the last message, after the prefix
            // is checked.
            return m.Messaggi.Last().Split(' ').Last();
        }

        // The files of a send in Storico730, removed at the end of the test.
        private string Archivio(string protocollo)
        {
            // Name is Storico730\CF_today-as-yyyyMMdd_protocol. Both .csv and .zip are registered
            // before the test reads them, so Dispose removes them even when an assertion fails.
            string nome = Path.Combine(STORICO, CF + "_" + DateTime.Today.ToString("yyyyMMdd") + "_" + protocollo);
            archiviati.AddRange(new[] { nome + ".csv", nome + ".zip" });
            return nome;
        }

        [Fact]
        public void P8_InviaDallaListaArchiviaESvuota()
        {
            string num = "P8" + DateTime.Now.ToString("HHmmssfff"), oggi = DateTime.Today.ToString("dd/MM/yyyy"), nome;
            ProgrammaTests.TempFile();
            using (Moduli m = new Moduli())
            {
                FormMain main = ProgrammaTests.Apri(m, "rossi", "rossi");
                Moduli.Premi(main, "btnAdd");
                ProgrammaTests.Scrivi(main, "tbNumDocumento", num);
                ProgrammaTests.Scrivi(main, "tbCfCittadino", "SPSGPP60A01F205A");
                // Typed with a decimal comma; the archive CSV asserted below holds it as 45.50.
                ProgrammaTests.Scrivi(main, "tbImporto", "45,50");
                Moduli.Premi(main, "btnSalva");
                Moduli.Premi(main, "btnInvia");
                string archivio = Archivio(Protocollo(m));
                // After a successful send the list on the main form is left empty.
                Assert.Empty(ProgrammaTests.Righe(main));
                main.Close();
                Assert.Equal(oggi + ";" + num + ";I;SR;SPSGPP60A01F205A;45.50;N;S;E;N;" + oggi + ";;", File.ReadAllText(archivio + ".csv").Trim());
                // The archived zip holds PIVA.xml, carrying the document number just typed.
                Assert.Contains("<numDocumento>" + num + "</numDocumento>", PrimoFile(File.ReadAllBytes(archivio + ".zip"), out nome));
                Assert.Equal(PIVA + ".xml", nome);
            }
        }

        [Fact]
        public void P9_EsitiDettaglioErroriERicevutaPdfDallaFinestra()
        {
            List<RecordFattura> righe = Righe();
            // The send happens before any form opens, so the history window can already find the
            // protocol; the CSV and PDF are expected in the temp folder under the protocol's name.
            string protocollo = Invia(righe), csv = Path.Combine(Path.GetTempPath(), protocollo + ".csv"), pdf = Path.Combine(Path.GetTempPath(), protocollo + ".pdf");
            EsitoInvio esito = null;
            string[] aperti = null;
            Form finestra = null;
            ProgrammaTests.TempFile();
            using (Moduli m = new Moduli())
            {
                FormMain main = ProgrammaTests.Apri(m, "rossi", "rossi");
                // The handler serves two windows: the save dialog, where the combo box prefilled
                // with the protocol is redirected to the pdf path, and the outcomes window.
                m.SuModulo = f =>
                {
                    if (f.Text == "Save As")
                    {
                        f.Controls.OfType<ComboBox>().First(c => c.Text.StartsWith(protocollo)).Text = pdf;
                        f.AcceptButton.PerformClick();
                        return;
                    }
                    Moduli.Premi(f, "btnSearch");
                    BindingSource esiti = Moduli.Leggi<BindingSource>(f, "esitoInvioBindingSource");
                    // Selecting the row of this test's protocol makes the cell clicks below act on
                    // it.
                    esiti.Position = ((List<EsitoInvio>)esiti.DataSource).FindIndex(e => e.Protocollo == protocollo);
                    esito = (EsitoInvio)esiti.Current;
                    // The assertion further down expects the CSV and then the PDF, so column 8
                    // gives the rejected-row CSV and column 9 the receipt.
                    aperti = Moduli.Aperti(2, () =>
                    {
                        foreach (int colonna in new[] { 8, 9 })
                            Moduli.Chiama(f, "dgEsitoInvii_CellContentClick", null, new DataGridViewCellEventArgs(colonna, esiti.Position));
                    });
                    (finestra = f).DialogResult = DialogResult.Cancel;
                };
                // Calling the click handler shows the outcomes window, and SuModulo runs inside
                // it; finestra is kept so the test can dispose it.
                Moduli.Chiama(main, "btnStorico_Click", null, EventArgs.Empty);
                // FormMain leaves its dialogs to the finalizer, where Mono's Dispose fails.
                finestra.Dispose();
                main.Close();
            }
            // Three rows were sent: the valid row and the warning row count as accepted, and the
            // bad tax code is the one error.
            Assert.Equal(new[] { protocollo, "3", "2", "1", "1", "Elaborato" }, new[] { esito.Protocollo, esito.Inviati, esito.Accolti, esito.Warnings, esito.Errori, esito.Stato });
            Assert.Equal(new[] { csv, pdf }, aperti);
            string errori = File.ReadAllText(csv);
            Assert.Contains(protocollo + ";3;" + righe[2].NumDocumento + ";" + righe[2].DataEmissione.ToString("yyyy-MM-dd") + ";I;Codice fiscale del cittadino non valido", errori);
            Assert.DoesNotContain(righe[0].NumDocumento, errori);
            // Every PDF starts with these four bytes.
            Assert.Equal("%PDF", Encoding.ASCII.GetString(File.ReadAllBytes(pdf), 0, 4));
            File.Delete(csv);
            File.Delete(pdf);
        }

        [Fact]
        public void P11_CancellazioneDallArchivioDiUnaSpesaSenzaConsenso()
        {
            string num = "P11" + DateTime.Now.ToString("HHmmssfff"), ieri = DateTime.Today.AddDays(-1).ToString("dd/MM/yyyy");
            // Sent yesterday without the citizen's consent, so without a tax code.
            File.WriteAllText(Archivio(num) + ".csv", new string(InvioSpeseManager.ExportFileCsv(new List<RecordFattura> {
                new RecordFattura { NumDocumento = num, DataEmissione = DateTime.Today.AddDays(-1), DataPagamento = DateTime.Today.AddDays(-1), Consenso730 = false, Importo = 30m } })));
            // Captured inside the handler and checked only after the windows are closed.
            int larghezza = 0, spazio = 0;
            Form finestra = null;
            ProgrammaTests.TempFile();
            using (Moduli m = new Moduli())
            {
                FormMain main = ProgrammaTests.Apri(m, "rossi", "rossi");
                m.SuModulo = f =>
                {
                    Moduli.Premi(f, "btnSearch");
                    DataGridView griglia = Moduli.Leggi<DataGridView>(f, "dgStoria");
                    // The whole row, the cancel button included, fits the grid beside its scroll bar.
                    larghezza = griglia.Columns.Cast<DataGridViewColumn>().Sum(c => c.Width);
                    spazio = griglia.ClientSize.Width - SystemInformation.VerticalScrollBarWidth;
                    // Finds the row archived above among those the local history window lists
                    // after the search.
                    int riga = ((List<RecordFattura>)Moduli.Leggi<BindingSource>(f, "recordFatturaBindingSource").DataSource).FindIndex(r => r.NumDocumento == num);
                    // Clicking column 12 of that row sets up the cancellation that the send below
                    // carries; the new archive line then has operation C, yesterday's dates and no
                    // tax code.
                    Moduli.Chiama(f, "dgStoria_CellContentClick", griglia, new DataGridViewCellEventArgs(12, riga));
                    (finestra = f).DialogResult = DialogResult.Cancel;
                };
                Moduli.Chiama(main, "btnLocalStory_Click", null, EventArgs.Empty);
                finestra.Dispose();
                Moduli.Premi(main, "btnInvia");
                string archivio = Archivio(Protocollo(m));
                main.Close();
                Assert.Equal(ieri + ";" + num + ";C;SR;;30.00;N;N;E;N;" + ieri + ";;", File.ReadAllText(archivio + ".csv").Trim());
            }
            // The lower bound of 1 also fails if the grid has no columns or all of them have zero
            // width.
            Assert.InRange(larghezza, 1, spazio);
        }

        [Fact]
        public void FileSpese_TracciatoXml730ConCodiciCifrati()
        {
            List<RecordFattura> righe = Righe();
            // A refund (R) of A1 through credit note NC1, with its own issue and payment dates.
            righe.Add(new RecordFattura { Operazione = "R", NumDocumento = "A1", DataEmissione = new DateTime(2026, 1, 2), NumDocumentoRimborso = "NC1",
                DataEmissioneRimborso = new DateTime(2026, 2, 3), DataPagamento = new DateTime(2026, 2, 4), CfCittadino = "SPSGPP60A01F205A", Importo = 10m, TipoIVA = "I" });
            // A cancellation (C) of A2, which carries no payment date.
            righe.Add(new RecordFattura { Operazione = "C", NumDocumento = "A2", DataEmissione = new DateTime(2026, 1, 5), CfCittadino = "SPSGPP60A01F205A", Importo = 10m });
            string nome;
            // Only builds the zip, so this manager needs no service address.
            XElement xml = XElement.Parse(PrimoFile(new InvioSpeseManager(CER, PIN).CreaFileSpese(CF, PIVA, righe), out nome));
            Assert.Equal(PIVA + ".xml", nome);
            Assert.Equal(CF, xml.Element("proprietario").Element("cfProprietario").Value);
            XElement[] doc = xml.Elements("documentoSpesa").ToArray();
            // Flattens leaf elements in document order into name=value pairs joined by "|", so a
            // nested reference to the original document shows as a second run of pIva,
            // dataEmissione and so on.
            Func<XElement, string> testo = e => string.Join("|", e.Descendants().Where(d => !d.HasElements).Select(d => d.Name.LocalName + "=" + d.Value));
            string ieri = DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd");

            // The citizen's tax code is encrypted; after checking it, the element is removed so
            // the remaining text can be compared exactly.
            Assert.Equal("SPSGPP60A01F205A", Decifra(doc[0].Element("cfCittadino").Value));
            doc[0].Element("cfCittadino").Remove();
            Assert.Equal("pIva=" + PIVA + "|dataEmissione=" + ieri + "|dispositivo=1|numDocumento=" + righe[0].NumDocumento + "|dataPagamento=" + ieri
                + "|flagOperazione=I|tipoSpesa=SR|importo=120.50|naturaIVA=N4|pagamentoTracciato=SI|tipoDocumento=F", testo(doc[0]));
            // Without consent there is no citizen code and flagOpposizione is 1; TipoIVA "F" comes
            // out as naturaIVA N2.2, and an untraced payment as NO.
            Assert.EndsWith("|flagOperazione=I|tipoSpesa=SR|importo=80.00|naturaIVA=N2.2|pagamentoTracciato=NO|tipoDocumento=F|flagOpposizione=1", testo(doc[1]));
            Assert.Null(doc[1].Element("cfCittadino"));
            // doc[2], the row with a bad tax code, is not checked. In doc[3] the credit note's
            // data comes first, then the refunded document; TipoIVA "I" gives aliquotaIVA 22.00.
            doc[3].Element("cfCittadino").Remove();
            Assert.Equal("pIva=" + PIVA + "|dataEmissione=2026-02-03|dispositivo=1|numDocumento=NC1|dataPagamento=2026-02-04|flagOperazione=R|tipoSpesa=SR"
                + "|importo=10.00|aliquotaIVA=22.00|pIva=" + PIVA + "|dataEmissione=2026-01-02|dispositivo=1|numDocumento=A1|pagamentoTracciato=NO|tipoDocumento=F", testo(doc[3]));
            // A cancellation carries only the document's identifiers and the operation flag.
            Assert.Equal("pIva=" + PIVA + "|dataEmissione=2026-01-05|dispositivo=1|numDocumento=A2|flagOperazione=C", testo(doc[4]));
        }

        [Fact]
        public void ErroriSoap_MessaggiPerLUtente()
        {
            Assert.Equal("Errore nella modalità di autenticazione: Verificare che le credenziali siano correttamente valorizzate",
                Assert.Throws<Exception>(() => Invia(Righe(), "Sbagliata")).Message);
            // Right password, wrong PIN given to the manager's constructor.
            Assert.Equal(CREDENZIALI, Assert.Throws<Exception>(() => Invia(Righe(), PWD, "0000000000")).Message);
            // The stub reacts to these user names with set errors, each turned into its own
            // message.
            Assert.Equal("Password scaduta", Assert.Throws<Exception>(() => Servizio(new DettaglioErroriManager(CER, PIN), "csverrori").GetCsv(null, "PWDSCADUTA", PWD, "1")).Message);
            Assert.Equal(CREDENZIALI, Assert.Throws<Exception>(() => Servizio(new PdfProtocolloManager(CER, PIN), "pdfesito").GetPdf(null, "UTENTESCADUTO", PWD, "1")).Message);
            Assert.Equal("Utente disabilitato dal sistema TS.", Assert.Throws<Exception>(() =>
                Servizio(new EsitoInvioDatiManager(CER, PIN), "esitoinvii").GetEsiti(null, "UTENTEDISABILITATO", PWD, DateTime.Today, DateTime.Today)).Message);
            // A local address on port 9 instead of the stub's; the failed connection surfaces as
            // the network message.
            Assert.Equal("Problemi di rete nell'invio dati [ISS-01]", Assert.Throws<Exception>(() =>
                new EsitoInvioDatiManager(CER, PIN) { Url = "http://127.0.0.1:9/" }.GetEsiti(null, CF, PWD, DateTime.Today, DateTime.Today)).Message);
        }

        [Fact]
        public void ElencoVuotoPeriodoSenzaInviiEProtocolloSenzaScarti()
        {
            // An empty list is rejected on send with its own message.
            Assert.Equal("Il file non contiene documenti di spesa", Assert.Throws<Exception>(() => Invia(new List<RecordFattura>())).Message);
            // A period with no sends returns an empty list and does not throw.
            Assert.Empty(Servizio(new EsitoInvioDatiManager(CER, PIN), "esitoinvii").GetEsiti(null, CF, PWD, new DateTime(2016, 1, 1), new DateTime(2016, 12, 31)));
            // Only the valid row is sent, so this protocol has no rejected rows.
            string protocollo = Invia(Righe().Take(1).ToList());
            Assert.Equal("Nessun documento scartato per il protocollo " + protocollo,
                Assert.Throws<Exception>(() => Servizio(new DettaglioErroriManager(CER, PIN), "csverrori").GetCsv(null, CF, PWD, protocollo)).Message);
            // Protocol 0 is not among this user's sends.
            Assert.Equal("Protocollo 0 non presente tra gli invii dell'utente",
                Assert.Throws<Exception>(() => Servizio(new PdfProtocolloManager(CER, PIN), "pdfesito").GetPdf(null, CF, PWD, "0")).Message);
        }

        [Fact]
        public void CertificatoDiAutenticazioneAlPostoDelleCredenziali()
        {
            X509Certificate2 certificato = new X509Certificate2(CER);
            // Authenticates with the certificate from the same .cer file, passing null user and
            // password.
            Assert.NotNull(Servizio(new EsitoInvioDatiManager(CER, PIN), "esitoinvii").GetEsiti(certificato, null, null, DateTime.Today, DateTime.Today));
            Assert.Equal(CREDENZIALI, Assert.Throws<Exception>(() =>
                Servizio(new EsitoInvioDatiManager(CER, "0000000000"), "esitoinvii").GetEsiti(certificato, null, null, DateTime.Today, DateTime.Today)).Message);
        }
    }

    /// <summary>
    /// DisableParallelization also keeps this collection from running alongside any other
    /// collection.
    /// </summary>
    [CollectionDefinition("SistemaTS", DisableParallelization = true)]
    public class SistemaTsCollezione
    {
    }
}
