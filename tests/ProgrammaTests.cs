/*
 * Drives FormMain, FormLogin and their dialogs the way a user would, through the Moduli helper,
 * and checks the message-box texts it collects and the forms' private fields. Apri opens FormMain
 * and answers its login dialog from the SuModulo callback. TempFile writes the per-user rows file
 * under Storico, which FormMain loads when it signs in and writes back when it changes, so most
 * tests call it first to start from a known list. A few tests go past the forms: they call the
 * import methods directly, run the executable twice, or put an xdg-open script first on the PATH
 * to record which pages are opened.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Beans;
using InvioSpeseSanitarie;
using InvioSpeseSanitarie.Dati;
using Xunit;

namespace Tests
{
    /// <summary>
    /// P1-P5, P7, P12-P14: the program's forms driven as a user drives them, on the seeded host database.
    /// </summary>
    [Collection("Programma")]
    public class ProgrammaTests
    {
        /// <summary>
        /// This fiscal code names the rows file, as in code + "_tmp.csv", and is expected in the
        /// subject of the card certificate.
        /// </summary>
        private const string CF_ROSSI = "RSSMRA70A01F205X";
        /// <summary>
        /// This folder sits next to the running executable; TempFile writes the rows file into it.
        /// </summary>
        private static readonly string Storico = Path.Combine(Application.StartupPath, "Storico730");

        /// <summary>
        /// FormMain shown and signed in through its login dialog.
        /// </summary>
        internal static FormMain Apri(Moduli m, string utente, string password)
        {
            // As Program.Main sets it.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("it-IT");
            // FormMain opens its login dialog modally; the Moduli timer hands that dialog to this
            // callback, which fills it in and presses the sign-in button.
            m.SuModulo = f => Accedi(f, utente, password);
            FormMain main = new FormMain();
            main.Show();
            // Once "credenziali" is set, the sign-in has finished; a failed sign-in disposes the
            // form instead. Attendi gives up after 5 s.
            Moduli.Attendi(() => Moduli.Leggi(main, "credenziali") != null || main.IsDisposed);
            return main;
        }

        private static void Accedi(Form f, string utente, string password)
        {
            Moduli.Leggi<TextBox>(f, "tbUtente").Text = utente;
            Moduli.Leggi<TextBox>(f, "tbPassword").Text = password;
            Moduli.Premi(f, "btnAccedi");
        }

        internal static List<RecordFattura> Righe(FormMain f)
        {
            // The binding source holds the form's own list of rows, so the asserts see exactly
            // what the grid shows.
            return (List<RecordFattura>)Moduli.Leggi<BindingSource>(f, "recordFatturaBindingSource").DataSource;
        }

        internal static void Scrivi(FormMain f, string campo, string testo)
        {
            Moduli.Leggi<TextBox>(f, campo).Text = testo;
        }

        internal static void TempFile(params string[] righe)
        {
            // The folder is created first because WriteAllLines does not create missing folders.
            Directory.CreateDirectory(Storico);
            // With no arguments the file is left empty, so the form starts with no rows.
            File.WriteAllLines(Path.Combine(Storico, CF_ROSSI + "_tmp.csv"), righe);
        }

        [Fact]
        public void P1_AccessoSoloDiTitolariESostituti()
        {
            using (Moduli m = new Moduli())
            {
                DAO.Sylenor.Sylenor sylenor = new DAO.Sylenor.Sylenor();
                FormLogin login = new FormLogin(sylenor);
                // The three attempts all run against the same open dialog: a wrong password, then
                // a user of a type that may not sign in, whose attempt leaves User null, and then
                // a substitute who gets in.
                m.SuModulo = f =>
                {
                    Accedi(f, "rossi", "sbagliata");
                    Accedi(f, "verdi", "verdi");
                    Assert.Null(sylenor.User);
                    Accedi(f, "bianchi", "segreta");
                };
                Assert.Equal(DialogResult.OK, login.ShowDialog());
                // Each refused attempt adds one message, in the order the attempts were made.
                Assert.Equal(new[] { "Nome utente o password errati", "Accesso consentito solo a titolari e sostituti" }, m.Messaggi);
                Assert.Equal(TipoUtente.Sostituto, sylenor.User.Tipo);

                // Without a sign-in the program closes.
                m.SuModulo = f => f.DialogResult = DialogResult.Cancel;
                // The callback now cancels the login dialog, so FormMain closes and disposes
                // itself without a sign-in.
                FormMain main = new FormMain();
                main.Show();
                Moduli.Attendi(() => main.IsDisposed);
                Assert.True(main.IsDisposed);
            }
        }

        [Fact]
        public void P2_CredenzialiSistemaTsModificabiliPerLeRegioni030e060()
        {
            using (Moduli m = new Moduli())
            {
                // A user with no VAT number gets a warning, and the panel for editing credentials
                // stays hidden.
                FormMain main = Apri(m, "gialli", "gialli");
                Assert.False(Moduli.Leggi<Panel>(main, "panelModifica").Visible);
                Assert.StartsWith("Non è stata inserita la partita IVA", m.Messaggi.Last());
                main.Close();

                main = Apri(m, "bianchi", "segreta");
                Assert.True(Moduli.Leggi<Panel>(main, "panelModifica").Visible);
                Assert.Equal("BNCNNA80B41H501Y", Moduli.Leggi<TextBox>(main, "tbCodiceFiscale").Text);
                // The first press puts the fields into edit mode; the next presses try to save
                // them.
                Moduli.Premi(main, "btnEditCredenziali");
                Scrivi(main, "tbUsername", "BNCNNA80B41H501Y");
                Scrivi(main, "tbPassword", "Segreta1");
                // An empty PIN blocks the save, and the message lists the error followed by a
                // newline.
                Scrivi(main, "tbPinCode", "");
                Moduli.Premi(main, "btnEditCredenziali");
                Assert.Equal("Pincode Vuoto\n", m.Messaggi.Last());
                Scrivi(main, "tbPinCode", "5555");
                Moduli.Premi(main, "btnEditCredenziali");
                // After a valid save the fields go back to read-only, so the edit is over.
                Assert.True(Moduli.Leggi<TextBox>(main, "tbPinCode").ReadOnly);
                main.Close();

                // The values read back by a new FormMain show that the save was kept beyond the
                // first form.
                main = Apri(m, "bianchi", "segreta");
                Assert.Equal("5555", Moduli.Leggi<TextBox>(main, "tbPinCode").Text);
                Assert.Equal("Segreta1", Moduli.Leggi<Credenziali>(main, "credenziali").Password);
                main.Close();
            }
        }

        [Fact]
        public void P3_RigheAggiunteValidateModificateAnnullateEliminate()
        {
            TempFile();
            using (Moduli m = new Moduli())
            {
                FormMain main = Apri(m, "rossi", "rossi");
                Moduli.Premi(main, "btnAdd");
                Moduli.Premi(main, "btnSalva");
                // All failed checks are reported in one message, one per line, each ending with a
                // newline.
                Assert.Equal("L' importo non può essere zero o negativo\nIl numero documento non può essere vuoto\nCodice Fiscale del cittadino non può essere vuoto\n", m.Messaggi.Last());
                Scrivi(main, "tbNumDocumento", "F1/2026");
                Scrivi(main, "tbCfCittadino", "SPSGPP60A01F205A");
                // The comma is the decimal separator because Apri sets the it-IT culture.
                Scrivi(main, "tbImporto", "80,50");
                Moduli.Premi(main, "btnSalva");
                Assert.Equal(80.50m, Righe(main).Single().Importo);
                Assert.Equal("SPSGPP60A01F205A", Righe(main)[0].CfCittadino);

                // A declined change shows the row again.
                Scrivi(main, "tbImporto", "85");
                // Answering No to the confirmation puts back the saved amount, 80.50, instead of
                // the 85 typed.
                m.Risposta = DialogResult.No;
                Moduli.Premi(main, "btnSalva");
                m.Risposta = DialogResult.Yes;
                Assert.Equal(80.50m, decimal.Parse(Moduli.Leggi<TextBox>(main, "tbImporto").Text));

                // A change is confirmed; a refund needs its document.
                Scrivi(main, "tbImporto", "90");
                // Choosing operation "R" makes the refund document number required.
                Moduli.Leggi<ComboBox>(main, "cbOperazione").SelectedValue = "R";
                Moduli.Premi(main, "btnSalva");
                Assert.Equal("Il numero documento di rimborso non è valorizzato\n", m.Messaggi.Last());
                Scrivi(main, "tbNumDocRimborso", "F0/2026");
                Moduli.Premi(main, "btnSalva");
                // The confirmation question comes only after validation passes.
                Assert.Equal("Confermi la modifica dei dati?", m.Messaggi.Last());
                Assert.Equal(new object[] { 90m, "R", "F0/2026" }, new object[] { Righe(main)[0].Importo, Righe(main)[0].Operazione, Righe(main)[0].NumDocumentoRimborso });
                // The refund date is filled in although no date was typed in the test.
                Assert.NotNull(Righe(main)[0].DataEmissioneRimborso);

                // The delete buttons ask first; a new row given up goes away.
                m.Risposta = DialogResult.No;
                Moduli.Premi(main, "btnDel");
                Assert.Single(Righe(main));
                m.Risposta = DialogResult.Yes;
                Moduli.Premi(main, "btnDel");
                Assert.Empty(Righe(main));
                // The row F2 is saved; a second Add is then abandoned with Annulla, and only F2
                // remains.
                Moduli.Premi(main, "btnAdd");
                Scrivi(main, "tbNumDocumento", "F2/2026");
                Scrivi(main, "tbCfCittadino", "SPSGPP60A01F205A");
                Scrivi(main, "tbImporto", "10");
                Moduli.Premi(main, "btnSalva");
                Moduli.Premi(main, "btnAdd");
                Moduli.Premi(main, "btnAnnulla");
                Assert.Equal("F2/2026", Righe(main).Single().NumDocumento);
                // The first Salva after Annulla checks the row.
                Scrivi(main, "tbImporto", "0");
                Moduli.Premi(main, "btnSalva");
                Assert.Equal("L' importo non può essere zero o negativo\n", m.Messaggi.Last());
                // Annulla shows the row again, and closing asks nothing and keeps it.
                Moduli.Premi(main, "btnAnnulla");
                Assert.Equal(10m, decimal.Parse(Moduli.Leggi<TextBox>(main, "tbImporto").Text));
                // Closing adds no message, so nothing is asked; the row count seen after reopening
                // shows the row was kept.
                int messaggi = m.Messaggi.Count;
                main.Close();
                Assert.Equal(messaggi, m.Messaggi.Count);
                // Signing in again reloads the rows from the rows file.
                main = Apri(m, "rossi", "rossi");
                Assert.Equal(10m, Righe(main).Single().Importo);
                Moduli.Premi(main, "btnDelAll");
                Assert.Empty(Righe(main));
                main.Close();
            }
            // After delete-all and closing, the rows file is written back empty.
            Assert.Equal("", File.ReadAllText(Path.Combine(Storico, CF_ROSSI + "_tmp.csv")));
        }

        [Fact]
        public void P4_RicercaPazienteRiempieIlCodiceFiscale()
        {
            TempFile();
            using (Moduli m = new Moduli())
            {
                FormMain main = Apri(m, "rossi", "rossi");
                // The search dialog is driven in two steps: a surname with no match, which shows a
                // message, and then one that matches, whose patient is selected.
                m.SuModulo = f =>
                {
                    Moduli.Leggi<TextBox>(f, "tbCognome").Text = "nessuno";
                    Moduli.Premi(f, "btnCerca");
                    Moduli.Leggi<TextBox>(f, "tbCognome").Text = "ricci";
                    Moduli.Premi(f, "btnCerca");
                    Moduli.Premi(f, "btnSeleziona");
                };
                // The click handler is called by reflection with a null sender, as the form's own
                // button would call it.
                Moduli.Chiama(main, "btnSearch_Click", null, EventArgs.Empty);
                Assert.Equal("Nessun paziente individuato.", m.Messaggi.Last());
                // Selecting a patient copies their fiscal code into the citizen field of the main
                // form.
                Assert.Equal("RCCLNE40D41F205D", Moduli.Leggi<TextBox>(main, "tbCfCittadino").Text);
                Moduli.Premi(main, "btnAnnulla");
                main.Close();
            }
        }

        [Fact]
        public void P5_ImportDaCsvXlsXlsxConRigheSimili()
        {
            string dati = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
            // The three files hold the same rows in different formats.
            List<RecordFattura> csv = InvioSpeseManager.ImportFileCsv(File.ReadAllLines(Path.Combine(dati, "spese.csv")), true);
            List<RecordFattura> xls = InvioSpeseManager.ImportFileXls(File.OpenRead(Path.Combine(dati, "spese.xls")), false);
            List<RecordFattura> xlsx = InvioSpeseManager.ImportFileXls(File.OpenRead(Path.Combine(dati, "spese.xlsx")), true);
            // Exporting each list to CSV text and comparing the texts shows that the three imports
            // give equal rows.
            Func<List<RecordFattura>, string> testo = l => new string(InvioSpeseManager.ExportFileCsv(l));
            Assert.Equal(testo(csv), testo(xls));
            Assert.Equal(testo(csv), testo(xlsx));
            Assert.Equal(new[] { 80m, 45.50m }, csv.Select(r => r.Importo));
            Assert.True(csv[0].Bollo && csv[0].Consenso730 && !csv[1].Consenso730);
            // An empty citizen field is read as null, not as an empty string.
            Assert.Null(csv[1].CfCittadino);

            TempFile();
            using (Moduli m = new Moduli())
            {
                FormMain main = Apri(m, "rossi", "rossi");
                List<RecordFattura> simili = InvioSpeseManager.ImportFileCsv(File.ReadAllLines(Path.Combine(dati, "spese.csv")), true);
                simili[0].Importo = 85m;
                m.Risposta = DialogResult.No;
                // Merging the rows with a second import whose first amount is 85 finds similar
                // rows; answering No keeps only the original 2.
                List<RecordFattura> unite = (List<RecordFattura>)Moduli.Chiama(main, "MergeDati", csv, simili);
                Assert.Equal(2, unite.Count);
                m.Risposta = DialogResult.Yes;
                unite = (List<RecordFattura>)Moduli.Chiama(main, "MergeDati", csv, simili);
                // With Yes, the changed row is appended (80, 45.50, 85), but the second row, which
                // is identical, is not added again.
                Assert.Equal(new[] { 80m, 45.50m, 85m }, unite.Select(r => r.Importo));
                Assert.Equal("Ci sono dati simili a quelli da importare. Vuoi importarli comunque?", m.Messaggi.Last());
                main.Close();
            }
        }

        [Fact]
        public void CsvErratoSegnalatoRigaPerRiga()
        {
            // Errors are gathered across all lines and thrown together as a plain Exception, not
            // as a specific subtype.
            Exception ex = Assert.Throws<Exception>(() => InvioSpeseManager.ImportFileCsv(new[] {
                "intestazione",
                "10/11/2026;F1;I;SR;;80;S;N;E;N;10/11/2026",
                "31/02/2026;F2;Z;SR;;8x;S;N;E;N",
                "10/11/2026;;I;SR;;80;S;N;Q;N;10/11/2026" }, true));
            Assert.Equal("Il file contiene righe non valide:\nRiga 3: attesi almeno 11 campi, trovati 10\nRiga 4: numero documento mancante\n", ex.Message);
            // With false, the single line is read as a row, and its amount "8x" makes the import
            // fail.
            Assert.Throws<Exception>(() => InvioSpeseManager.ImportFileCsv(new[] { "10/11/2026;F1;I;SR;;8x;S;N;E;N;10/11/2026" }, false));
        }

        [Fact]
        public void P7_ListaRicaricataAlRiavvioConRigheErrateSegnalate()
        {
            // The second line has operation "X", which loading rejects; the first line is valid
            // and includes refund fields.
            TempFile("01/12/2026;F5/2026;I;SR;SPSGPP60A01F205A;50.00;S;S;E;N;01/12/2026;F4/2026;30/11/2026", "02/12/2026;F6/2026;X;SR;;70.00;N;N;E;N;02/12/2026;;");
            using (Moduli m = new Moduli())
            {
                FormMain main = Apri(m, "rossi", "rossi");
                // The rejected line is reported with its 1-based number in the file.
                Assert.Equal("Rilevati i seguenti errori ricaricando i dati:\nRiga 2: operazione: valore non ammesso X\n", m.Messaggi.Last());
                RecordFattura r = Righe(main).Single();
                Assert.Equal(new object[] { new DateTime(2026, 12, 1), "F5/2026", 50m, true, new DateTime(2026, 11, 30) },
                    new object[] { r.DataEmissione, r.NumDocumento, r.Importo, r.PagamentoTracciato, r.DataEmissioneRimborso });
                main.Close();
            }
            // The file is written back with only the valid line, so the rejected one is gone after
            // the form closes.
            Assert.Equal("01/12/2026;F5/2026;I;SR;SPSGPP60A01F205A;50.00;S;S;E;N;01/12/2026;F4/2026;30/11/2026", File.ReadAllText(Path.Combine(Storico, CF_ROSSI + "_tmp.csv")).Trim());
        }

        [Fact]
        public void P12_AutenticazioneConCnsEPin()
        {
            TempFile();
            // Turns on the smart-card option for the user directly, before FormMain signs in, so
            // the sign-in goes on to ask for the card PIN.
            DAO.Sylenor.Sylenor sylenor = new DAO.Sylenor.Sylenor();
            sylenor.Connetti("InvioSpese", "", "rossi", "rossi", null);
            sylenor.SetOpzione(TipoOpzione.Utente, "sogei_usesmartcard", "yes");
            // The program reads the card from this folder next to the test binaries; moving the
            // folder away makes the card absent.
            string carta = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Carta");
            try
            {
                using (Moduli m = new Moduli())
                {
                    m.SuModulo = f =>
                    {
                        if (f is FormLogin)
                            Accedi(f, "rossi", "rossi");
                        else
                        {
                            // The first PIN dialog, seen while no message has been shown yet, gets
                            // the wrong PIN; later ones get the right one.
                            Moduli.Leggi<TextBox>(f, "tbPin").Text = m.Messaggi.Count == 0 ? "0000" : "12345678";
                            f.DialogResult = DialogResult.OK;
                        }
                    };
                    FormMain sbagliato = new FormMain();
                    sbagliato.Show();
                    Moduli.Attendi(() => m.Messaggi.Count > 0);
                    Assert.Equal("PIN della CNS errato", m.Messaggi.Last());
                    // A wrong PIN leaves no certificate on the form.
                    Assert.Null(Moduli.Leggi(sbagliato, "authCert"));
                    sbagliato.Close();

                    FormMain giusto = new FormMain();
                    giusto.Show();
                    // With the right PIN the form holds the card's certificate, and no further
                    // message is added.
                    Moduli.Attendi(() => Moduli.Leggi(giusto, "authCert") != null);
                    Assert.Single(m.Messaggi);
                    Assert.Contains(CF_ROSSI, Moduli.Leggi<System.Security.Cryptography.X509Certificates.X509Certificate2>(giusto, "authCert").Subject);
                    giusto.Close();

                    // With the card folder moved away, the next sign-in reports that the card is
                    // absent.
                    Directory.Move(carta, carta + ".tolta");
                    FormMain senzaCarta = new FormMain();
                    senzaCarta.Show();
                    Moduli.Attendi(() => m.Messaggi.Count > 1);
                    Assert.Equal("CNS assente o non inserita correttamente.", m.Messaggi.Last());
                    senzaCarta.Close();
                }
            }
            finally
            {
                // The folder and the option are restored even if an assert failed, because both
                // would change how later sign-ins behave.
                if (Directory.Exists(carta + ".tolta"))
                    Directory.Move(carta + ".tolta", carta);
                sylenor.SetOpzione(TipoOpzione.Utente, "sogei_usesmartcard", "no");
            }
        }

        [Fact]
        public void P13_SecondoAvvioPortaInPrimoPianoIlPrimo()
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "InvioSpeseSanitarie.exe");
            // Starts the executable under mono with the user name and password as arguments.
            Func<Process> avvia = () => Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" rossi rossi") { UseShellExecute = false });
            using (Process primo = avvia())
            {
                try
                {
                    // The running program listens on 127.0.0.1:58731 once it has started.
                    Stopwatch attesa = Stopwatch.StartNew();
                    // Polls every 200 ms; if no listener appears within 60 s, the second start
                    // goes ahead anyway and the asserts decide.
                    while (attesa.ElapsedMilliseconds < 60000 && !System.Net.NetworkInformation.IPGlobalProperties.GetIPGlobalProperties()
                        .GetActiveTcpListeners().Any(p => p.Port == 58731))
                        System.Threading.Thread.Sleep(200);
                    using (Process secondo = avvia())
                    {
                        // The second instance must exit on its own within 30 s with code 0; it is
                        // killed if not, so no process is left running.
                        bool finito = secondo.WaitForExit(30000);
                        if (!finito)
                            secondo.Kill();
                        Assert.True(finito);
                        Assert.Equal(0, secondo.ExitCode);
                    }
                    // The first instance is still running after the second one has signed in and
                    // exited.
                    Assert.False(primo.HasExited);
                }
                finally
                {
                    // The first instance never exits on its own, so it is always killed here.
                    primo.Kill();
                }
            }

            // The signal the running program posts to itself reaches its window's message handler.
            TempFile();
            using (Moduli m = new Moduli())
            {
                m.SuModulo = f => Accedi(f, "rossi", "rossi");
                FinestraSpiata main = new FinestraSpiata();
                main.Show();
                Moduli.Attendi(() => Moduli.Leggi(main, "credenziali") != null);
                // The message is posted once sign-in has finished, so FormMain's own handler is
                // ready for it.
                NativeMethods.PostMessage(main.Handle, NativeMethods.WM_SHOWME);
                Moduli.Attendi(() => main.Mostrata);
                Assert.True(main.Mostrata);
                main.Close();
            }
        }

        /// <summary>
        /// Records whether the window received the show-me message, then passes every message on to
        /// FormMain.
        /// </summary>
        private class FinestraSpiata : FormMain
        {
            public bool Mostrata;

            protected override void WndProc(ref Message m)
            {
                Mostrata |= m.Msg == NativeMethods.WM_SHOWME;
                // The base call keeps FormMain's own handling, so the recording does not change
                // how the form behaves.
                base.WndProc(ref m);
            }
        }

        [Fact]
        public void P14_AiutoEdEsempioApronoLaPaginaDiSupporto()
        {
            TempFile();
            using (Moduli m = new Moduli())
            {
                FormMain main = Apri(m, "rossi", "rossi");
                // Two openings are expected, one for each button, and Aperti waits for up to 5 s
                // for both.
                string[] aperti = Moduli.Aperti(2, () =>
                {
                    Moduli.Premi(main, "btnHelp");
                    Moduli.Premi(main, "BtnExcel");
                });
                main.Close();
                // Both requests must point under the support page's path.
                Assert.Equal(2, aperti.Count(l => l.StartsWith("http://www.support-portal.example/index.php/aggiornamenti/progetti/invio-spese-sanitarie/")));
            }
        }
    }
}
