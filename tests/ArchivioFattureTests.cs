/*
 * Runs the invoice import and the sent-invoice archive through the program's own code and forms,
 * reading seed invoices from a folder beside the build output and writing throw-away archive CSVs
 * into the Storico730 folder under the program's startup path. Archivia writes each archive file
 * under the MEDICO tax code, with the send day and protocol in its name, and Salva drives
 * FormStorico to search and save that archive. Every file or folder a test creates outside its
 * private temp folder is recorded in creati, and Dispose removes it afterwards. The xUnit
 * collection keeps these tests from running in parallel with others in the same collection, since
 * they share the Storico730 folder and the working files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Elvetia.Sylenor.Contract;
using InvioSpeseSanitarie;
using InvioSpeseSanitarie.Dati;
using Xunit;

namespace Tests
{
    /// <summary>
    /// P6 and P10 through the program's code and forms; Storico730 gets only MEDICO's files.
    /// </summary>
    [Collection("Programma")]
    public class ArchivioFattureTests : IDisposable
    {
        /// <summary>
        /// CF owns the seed invoices, MEDICO names the archive files and the logged-in holder, and
        /// PAZ is the patient on every record that Riga builds.
        /// </summary>
        private const string CF = "RSSMRA70A01F205X", MEDICO = "TSTMDC80A01H501Z", PAZ = "SPSGPP60A01F205A";
        /// <summary>
        /// The seed folder sits one level above the test binaries, in a sub-folder named after CF,
        /// so the import only looks at CF's invoices.
        /// </summary>
        private static readonly string seme = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "InvioSpeseSanitarie", "Fatture", CF);
        private static readonly string storico = Path.Combine(Application.StartupPath, "Storico730");
        /// <summary>
        /// Each test gets its own class instance in xUnit, so each test gets a new GUID-named
        /// folder that Dispose deletes recursively.
        /// </summary>
        private readonly string tmp = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
        /// <summary>
        /// These are paths outside tmp, in creation order, so that Dispose can remove them in
        /// reverse.
        /// </summary>
        private readonly List<string> creati = new List<string>();

        /// <summary>
        /// Storico730 is created only when it is missing, and only then is it recorded, so a folder
        /// that already existed is never removed.
        /// </summary>
        public ArchivioFattureTests()
        {
            if (!Directory.Exists(storico))
                creati.Add(Directory.CreateDirectory(storico).FullName);
        }

        /// <summary>
        /// Enumerable.Reverse is called explicitly because creati.Reverse() would bind to
        /// List.Reverse, which reverses in place and returns nothing. Going newest first removes
        /// files before the folder that holds them, and a folder is removed only once it is empty,
        /// so a folder that still holds other files stays.
        /// </summary>
        public void Dispose()
        {
            Directory.Delete(tmp, true);
            foreach (string p in Enumerable.Reverse(creati))
                if (File.Exists(p)) File.Delete(p); else if (Directory.Exists(p) && !Directory.EnumerateFileSystemEntries(p).Any()) Directory.Delete(p);
        }

        /// <summary>
        /// Builds a midnight date in the seed year, so it can be compared directly with the dates
        /// the import returns.
        /// </summary>
        private static DateTime F(int mese, int giorno) => new DateTime(2026, mese, giorno);
        /// <summary>
        /// This is today at midnight shifted by a number of days, so G(-2) is the day before
        /// yesterday.
        /// </summary>
        private static DateTime G(int giorni) => DateTime.Today.AddDays(giorni);
        /// <summary>
        /// This matches the day format of the cells in the exported history CSV.
        /// </summary>
        private static string D(int giorni) => G(giorni).ToString("dd/MM/yyyy");

        /// <summary>
        /// The records passed in are the already-sent list, which the import checks each invoice
        /// against.
        /// </summary>
        private static List<RecordFattura> Fatture(DateTime da, DateTime a, string dir, params RecordFattura[] inviate) =>
            InvioSpeseManager.ImportFattureSylenor(CF, da, a, inviate.ToList(), dir);

        /// <summary>
        /// Emission and payment fall on the same day, and the fixed amount 70.5 is what appears as
        /// 70,50 in the history CSV.
        /// </summary>
        private static RecordFattura Riga(string num, DateTime data, string op = "I") =>
            new RecordFattura { NumDocumento = num, DataEmissione = data, DataPagamento = data, Operazione = op, CfCittadino = PAZ, Importo = 70.5m };

        /// <summary>
        /// The file name is MEDICO_yyyyMMdd_protocol.csv. For example, Archivia(-2, "P10A", …)
        /// gives the day two days back and the protocol P10A, and FormStorico reads both back onto
        /// each row. The path is recorded before it is written, so a failed write still leaves it
        /// for Dispose.
        /// </summary>
        private void Archivia(int invio, string protocollo, params RecordFattura[] righe)
        {
            creati.Add(Path.Combine(storico, MEDICO + "_" + G(invio).ToString("yyyyMMdd") + "_" + protocollo + ".csv"));
            File.WriteAllText(creati.Last(), new string(InvioSpeseManager.ExportFileCsv(righe.ToList())));
        }

        [Fact]
        public void P6_FattureDelPeriodoSenzaQuelleGiaInviate()
        {
            // Both ends included; pickers carry a time.
            var r = Fatture(F(11, 5).AddHours(15.5), F(12, 1), seme, Riga("2/2026", F(11, 20), "C"));
            // 2/2026 is left out because it is in the sent list, even though it was sent with
            // operation C. 1/2026 is kept although its day starts 15.5 hours before the range's
            // start time.
            Assert.Equal(new[] { "1/2026", "3/2026" }, r.Select(x => x.NumDocumento));
            var f = r[0];
            // The first invoice keeps its own amount of 102.00 from the XML, not Riga's 70.5, and
            // has the flags for stamp duty, traced payment and 730 consent all set.
            Assert.Equal(new object[] { F(11, 5), F(11, 5), PAZ, 102.00m, "E", true, true, true },
                new object[] { f.DataEmissione, f.DataPagamento, f.CfCittadino, f.Importo, f.TipoIVA, f.Bollo, f.PagamentoTracciato, f.Consenso730 });
        }

        [Fact]
        public void P6_RegoleEScelta()
        {
            // Same number, another day: not sent. Cash: not traced.
            var tutte = Fatture(F(1, 1), F(12, 31), seme, Riga("4/2026", F(12, 9)));
            // The year yields four invoices, and 4/2026 is still among them because the sent
            // record's day differs.
            Assert.Equal(new object[] { 4, "2/2026", false, false }, new object[] { tutte.Count, tutte[1].NumDocumento, tutte[1].PagamentoTracciato, tutte[1].Bollo });

            // Another supplier's, a broken one; a flat-rate one without total.
            var xml = File.ReadAllText(Path.Combine(seme, "IT01234567890_00004.xml"));
            // These files go into tmp, so the only folder the next import reads is the one holding
            // these three edited copies.
            Action<string, string> w = (n, t) => File.WriteAllText(Path.Combine(tmp, n), t);
            w("a.xml", xml.Replace(CF, "BNCNNA80B41H501Y"));
            // Cutting the XML at 400 characters leaves an unreadable file. The import skips it
            // rather than failing.
            w("x.xml", xml.Remove(400));
            // The upper-case extension shows that the file match ignores case.
            w("f.XML", xml.Replace("RF01", "RF19").Replace("ImportoTotaleDocumento", "Altro"));
            // Only f.XML gives a record, with type F and an amount that prints as 50. The other
            // supplier's file and the cut file give none.
            Assert.Equal("F50", string.Join(",", Fatture(F(1, 1), F(12, 31), tmp).Select(x => x.TipoIVA + x.Importo.ToString("0"))));
            // Assert.Throws checks the exact type, so the missing folder must raise a plain
            // Exception whose message starts with the given text.
            Assert.StartsWith("La cartella delle fatture non esiste", Assert.Throws<Exception>(() => Fatture(G(0), G(0), tmp + "x")).Message);

            using (FormSceltaDate s = new FormSceltaDate(seme))
            {
                var da = (DateTimePicker)s.Controls["dpDataDa"];
                var ok = s.Controls["btnOk"];
                // A picker value of 10 o'clock still gives DataDa as midnight, and DataA and
                // DirSave start as today and the folder passed to the constructor.
                da.Value = G(0).AddHours(10);
                Assert.True(ok.Enabled && s.DataDa == G(0) && s.DataA == G(0) && s.DirSave == seme);
                da.Value = G(1);
                // The ternary puts both checks into one assertion: the button must be disabled and
                // the error label must hold the message.
                Assert.Equal("La data di Inizio non può essere successiva alla data di Fine", ok.Enabled ? "" : s.Controls["lErrore"].Text);
                da.Value = G(0);
                // The valid date comes back first, so the folder alone is what disables OK here.
                s.Controls["tbCartella"].Text = tmp + "x";
                Assert.False(ok.Enabled);
            }
        }

        [Fact]
        public void P10_ArchivioInPdfEInCsvNonAltro()
        {
            // The first file has two rows and was sent two days back. The second has one row and
            // was sent three days back, outside the search.
            Archivia(-2, "P10A", Riga("7", G(-5)), Riga("8", G(-4), "C"));
            Archivia(-3, "P10B", Riga("6", G(-6)));
            var nome = Path.Combine(tmp, "storico.");
            // The search runs from two days back to today, so only P10A's rows come back, each
            // with the protocol and day taken from its file name.
            var righe = Salva(-2, nome + "pdf");
            Assert.Equal(new[] { "7/P10A/" + G(-2), "8/P10A/" + G(-2) }, righe.Select(x => x.NumDocumento + "/" + x.Protocollo + "/" + x.Invio));
            // Two rows fit on a single page of the saved PDF.
            Assert.Equal(1, new iTextSharp.text.pdf.PdfReader(nome + "pdf").NumberOfPages);

            var csv = System.Text.Encoding.UTF8.GetString(PrintManager.CsvStorico(PrintManager.GetDatiFatturaStampa(Medico(), righe), G(-2), G(0))).Split('\n');
            Assert.Equal(new[] { "\uFEFFMedico;Dott. Mario Rossi\r", "Periodo;" + D(-2) + ";" + D(0) + "\r", D(-4) + ";8;" + D(-4) + ";C;SR;" + PAZ + ";70,50;N;;;P10A;" + D(-2) + "\r" },
                new[] { csv[0], csv[3], csv[6] });

            var log = new log4net.Appender.MemoryAppender();
            // Attaches the memory appender, so the message logged for the unknown extension can be
            // read back from its events.
            log4net.Config.BasicConfigurator.Configure(log);
            // With the .txt extension no file is written. The only trace is the logged "Formato
            // sconosciuto".
            Salva(-2, nome + "txt");
            Assert.False(File.Exists(nome + "txt"));
            Assert.Contains(log.GetEvents(), e => e.RenderedMessage == "Formato sconosciuto");
        }

        [Fact]
        public void P10_ArchivioVuoto()
        {
            // No archive file carries the tax code "X", so the search finds nothing.
            using (FormStorico f = new FormStorico(Medico(), "X"))
            using (Moduli m = new Moduli())
            {
                f.Show();
                // Saving stays disabled until a search has run.
                Assert.False(f.Controls["btnSalva"].Enabled);
                Moduli.Chiama(f, "btnSearch_Click", null, EventArgs.Empty);
                // An empty search still binds a list, so the data source is an empty List rather
                // than null.
                Assert.Empty(Moduli.Leggi<BindingSource>(f, "recordFatturaBindingSource").DataSource as List<RecordFattura>);
                Assert.True(f.Controls["btnSalva"].Enabled);
                // Same message, no file dialog.
                Moduli.Chiama(f, "btnSalva_Click", null, EventArgs.Empty);
                // The search and the save each add the message, so Messaggi holds it twice.
                Assert.Equal(new[] { "Nessuna fattura inviata nel periodo indicato", "Nessuna fattura inviata nel periodo indicato" }, m.Messaggi);
            }
        }

        // The archive from the given day to today, saved through the dialog.
        private List<RecordFattura> Salva(int da, string file)
        {
            // btnSalva copies millepat.exe from the parent folder.
            string exe = Path.Combine(Application.StartupPath, "millepat.exe"), host = Path.Combine(Application.StartupPath, "..", "millepat.exe");
            // The executable is copied only when neither copy exists. Both paths are then
            // recorded, so Dispose deletes the startup copy that btnSalva makes before the parent
            // copy.
            if (!File.Exists(exe) && !File.Exists(host))
            {
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "millepat.exe"), host);
                creati.AddRange(new[] { host, exe });
            }
            using (FormStorico f = new FormStorico(Medico(), MEDICO))
            using (Moduli m = new Moduli())
            {
                f.Show();
                // Handles pending window messages, so the newly shown form is settled before its
                // picker is set.
                Application.DoEvents();
                ((DateTimePicker)f.Controls["dpDataDa"]).Value = G(da);
                Moduli.Chiama(f, "btnSearch_Click", null, EventArgs.Empty);
                // SuModulo receives the save dialog. The callback puts the target path into the
                // combo whose default text starts with "storico" and presses the dialog's accept
                // button.
                m.SuModulo = d => { d.Controls.OfType<ComboBox>().First(c => c.Text.StartsWith("storico")).Text = file; d.AcceptButton.PerformClick(); };
                Moduli.Chiama(f, "btnSalva_Click", null, EventArgs.Empty);
                // These are the rows bound by the search, which is what the caller asserts on.
                return (List<RecordFattura>)Moduli.Leggi<BindingSource>(f, "recordFatturaBindingSource").DataSource;
            }
        }

        // The holder, with a tax code only these tests use.
        private static ISylenor Medico()
        {
            // Logs in as the seeded user "rossi", then swaps in the MEDICO tax code so that
            // searches match the file names Archivia writes.
            ISylenor s = new DAO.Sylenor.Sylenor();
            s.Connetti("InvioSpese", "", "rossi", "rossi", null);
            s.User.CodiceFiscale = MEDICO;
            return s;
        }
    }
}
