/*
 * Keeps a list of expense records (RecordFattura) in recordFatturaBindingSource, which feeds both
 * the grid and the bound detail fields, and sends that list. FormMain_Load sets an empty list.
 * FormMain_Shown logs in, reads the stored credentials, optionally loads a smart-card certificate,
 * and reloads the user's temporary CSV. Edits to the current row pass through SalvaRiga, which is
 * called by Salva, Add, Invia, row validation and closing. The flags insert, stoAnnullando and
 * stoEliminando keep those callers from validating a row that is being added, discarded or
 * removed. Sending builds a zip, archives it with its protocol in Storico730 and empties the list,
 * and FormClosed saves whatever is left for the next start.
 */
using Elvetia.Sylenor.Contract;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace InvioSpeseSanitarie {
    public partial class FormMain : Form {

        /// <summary>
        /// Shared by every instance; it writes somewhere only if the constructor found and loaded
        /// the XML logging configuration.
        /// </summary>
        private static log4net.ILog logger = log4net.LogManager.GetLogger(typeof(FormMain));

        /// <summary>
        /// Created in FormMain_Load but connected only in FormMain_Shown, so anything that reads
        /// sylenor.User must run after a successful login.
        /// </summary>
        private ISylenor sylenor;
        /// <summary>
        /// Loaded in FormMain_Shown and changed only by btnEditCredenziali_Click.
        /// CheckParametriInvio and InviaSpese read these values, not the text boxes.
        /// </summary>
        private Beans.Credenziali credenziali;

        /// <summary>
        /// Stays null unless LoadCertificate completes every step. It is passed as is to InviaSpese
        /// and to the outcome form.
        /// </summary>
        private System.Security.Cryptography.X509Certificates.X509Certificate2 authCert;

        /// <summary>
        /// True from btnAdd_Click until the new row is saved by SalvaRiga or dropped by
        /// btnAnnulla_Click. While it is set, AbilitaPulsanti locks the list actions,
        /// dgDati_RowValidating does nothing, and SalvaRiga skips the change confirmation.
        /// </summary>
        private bool insert = false;
        /// <summary>
        /// Set by Annulla and by a declined edit so that the next SalvaRiga call, fired when
        /// CancelEdit moves the grid and raises RowValidating, returns at once instead of
        /// validating the row being discarded. It is cleared once CancelEdit returns, as CancelEdit
        /// may raise no RowValidating at all (Mono).
        /// </summary>
        private bool stoAnnullando = false;
        /// <summary>
        /// Set only around RemoveCurrent, so that a RowValidating raised while the grid moves off
        /// the deleted row does not validate that row.
        /// </summary>
        private bool stoEliminando = false;

        /// <summary>
        /// Shown once after login when the user has no partita IVA. Sending is still blocked later
        /// by CheckParametriInvio.
        /// </summary>
        private const string MSG_NOPIVA = "Non è stata inserita la partita IVA per l'utente corrente.\nATTENZIONE: Per un corretto utilizzo del programma inserire / correggere questo dato da Sylenor -> Medico -> Dati personali";
        /// <summary>
        /// Opened by both the help button and the example button.
        /// </summary>
        private const string HELP_PAGE = "http://www.support-portal.example/index.php/aggiornamenti/progetti/invio-spese-sanitarie/";

        /// <summary>
        /// The credential text boxes are not data-bound, so this method is also how
        /// btnAnnullaCredenziali_Click discards values typed but not saved. The cast requires the
        /// logged-in user object to implement IPdsUser.
        /// </summary>
        private void DisplayCredenziali() {
            tbUsername.Text = credenziali.Username;
            tbPassword.Text = credenziali.Password;
            tbPinCode.Text = credenziali.Pincode;
            tbCodiceFiscale.Text = ((Beans.IPdsUser)sylenor.User).CodiceFiscale;
            tbPiva.Text = sylenor.User.PartitaIva;
            cbSmartcard.Checked = credenziali.UseSmartCard;
        }

        /// <summary>
        /// The parameter shadows the field. While a new row is being entered, the import, send and
        /// history actions and the whole grid group are disabled, so the row can only be saved or
        /// cancelled from the detail group.
        /// </summary>
        private void AbilitaPulsanti(bool insert) {
            btnInvia.Enabled = !insert;
            btnCarica.Enabled = !insert;
            btnCaricaFatture.Enabled = !insert;
            btnStorico.Enabled = !insert;
            btnLocalStory.Enabled = !insert;
            gbDati.Enabled = !insert;
        }

        /// <summary>
        /// The codes, not the descriptions, are what the combos write into RecordFattura.Operazione
        /// and TipoIVA through ValueMember "Codice". CheckDatiRiga and
        /// cbOperazione_SelectedValueChanged test for the code "R".
        /// </summary>
        private void LoadDatiOpzionali() {
            List<Dati.TipoOperazione> ops = new List<Dati.TipoOperazione>();

            ops.Add(new Dati.TipoOperazione("I", "Inserimento"));
            ops.Add(new Dati.TipoOperazione("V", "Variazione"));
            ops.Add(new Dati.TipoOperazione("R", "Rimborso/Nota di credito"));
            ops.Add(new Dati.TipoOperazione("C", "Cancellazione"));

            this.tipoOperazioneBindingSource.DataSource = ops;

            List<Dati.TipoIVA> iva = new List<Dati.TipoIVA>();
            iva.Add(new Dati.TipoIVA("I", "Con IVA"));
            iva.Add(new Dati.TipoIVA("E", "Esente IVA"));
            iva.Add(new Dati.TipoIVA("F", "Regime Forfettario"));

            this.tipoIVABindingSource.DataSource = iva;
        }

        /// <summary>
        /// Splits the grid width into 26ths. Example, width 492: unit 18, so the widths are 90, 54,
        /// 36, 36 and 144, plus the fixed 40 of P.T. That leaves 492-400-5 = 87 for Importo, which
        /// is never less than its minimum of 70.
        /// </summary>
        private void RidimensionaColonne() {

            int w = this.dgDati.Size.Width;

            int unita = w / 26;
            int wEmissione = unita * 5;
            int wDocumento = unita * 3;
            int wOperazione = unita * 2;
            int wTipo = unita * 2;
            int wCittadino = unita * 8;
            int wPagamentoTracciato = pagamentoTracciatoDataGridViewCheckBoxColumn.MinimumWidth;
            int wImporto = w - (wEmissione + wDocumento + wOperazione + wTipo + wCittadino + wPagamentoTracciato) - 5;

            // On a narrow grid, for example width 300: the unit is 11, the fixed columns take
            // 55+33+22+22+88+40 = 260, and Importo would get 300-260-5 = 35. It is raised to 70,
            // so the columns are then wider than the grid.
            if (wImporto < importoDataGridViewTextBoxColumn.MinimumWidth) {
                wImporto = importoDataGridViewTextBoxColumn.MinimumWidth;
            }

            // These indexes follow the column order given to Columns.AddRange in
            // InitializeComponent; reordering the columns there changes which width each column
            // gets.
            this.dgDati.Columns[0].Width = wEmissione;
            this.dgDati.Columns[1].Width = wDocumento;
            this.dgDati.Columns[2].Width = wOperazione;
            this.dgDati.Columns[3].Width = wTipo;
            this.dgDati.Columns[4].Width = wCittadino;
            this.dgDati.Columns[5].Width = wImporto;
            this.dgDati.Columns[6].Width = wPagamentoTracciato;
        }

        /// <summary>
        /// ConfigureAndWatch also reloads the logging setup whenever the XML file changes. Without
        /// the file, logging stays unconfigured.
        /// </summary>
        public FormMain() {
            InitializeComponent();
            string logcfg = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "InvioSpeseSanitarie.log.xml");
            if (File.Exists(logcfg)) {
                log4net.Config.XmlConfigurator.ConfigureAndWatch(new System.IO.FileInfo(logcfg));
            }
        }

        /// <summary>
        /// NativeMethods.WM_SHOWME only brings this window forward. The message is still passed to
        /// base.WndProc like any other.
        /// </summary>
        protected override void WndProc(ref Message m) {

            if (m.Msg == NativeMethods.WM_SHOWME) {
                ShowMe();
            }

            base.WndProc(ref m);
        }

        /// <summary>
        /// A minimized window is restored first, because raising it alone would leave it minimized.
        /// </summary>
        private void ShowMe() {
            if (WindowState == FormWindowState.Minimized) {
                WindowState = FormWindowState.Normal;
            }

            // get our current "TopMost" value (ours will always be false though)
            bool top = TopMost;
            // make our form jump to the top of everything
            TopMost = true;
            // set it back to whatever it was
            TopMost = top;
        }

        /// <summary>
        /// Runs before FormMain_Shown. Setting a List here keeps every later cast of DataSource to
        /// List&lt;RecordFattura&gt; valid. The connection object is created but not yet connected.
        /// </summary>
        private void FormMain_Load(object sender, EventArgs e) {
            this.SetTitle();

            this.recordFatturaBindingSource.DataSource = new List<Dati.RecordFattura>();
            this.sylenor = new DAO.Sylenor.Sylenor();
            this.LoadDatiOpzionali();
        }

        private void SetTitle() {
            System.Version ver = GetVersion();
            string version = String.Format("{0}.{1}.{2}.{3}", ver.Major, ver.Minor, ver.Build, ver.Revision);
            this.Text = String.Format("Invio Spese Sanitarie al MEF [{0}]", version);
        }

        /// <summary>
        /// The exe's FileVersion must be a dotted numeric string with two to four parts, or the
        /// Version constructor throws. For example, "1.2" gives Build and Revision of -1, and
        /// SetTitle then shows "1.2.-1.-1".
        /// </summary>
        private System.Version GetVersion() {
            var fileVersionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "InvioSpeseSanitarie.exe"));
            return new System.Version(fileVersionInfo.FileVersion);
        }

        private void DisplayPanelModificaCredenziali() {
            // The credential editing panel is shown only for these two region codes; for every
            // other user the credentials here stay read-only.
            panelModifica.Visible = (((Beans.IPdsUser)sylenor.User).CodiceRegione == "030" ||
                                      ((Beans.IPdsUser)sylenor.User).CodiceRegione == "060");

            // Tag holds the panel mode: "R" for reading and "E" for editing.
            panelModifica.Tag = "R";
            DisplayBottoniModificaCredenziali();
        }

        private void DisplayBottoniModificaCredenziali() {

            // Tag is an object, so == compares references. The literals assigned and compared in
            // this class are the same interned string, so a Tag set from a string built at run
            // time would match neither branch.
            if (panelModifica.Tag == "R") {
                btnEditCredenziali.Image = InvioSpeseSanitarie.Properties.Resources.edit;
                btnEditCredenziali.Text = "  Modifica";
                btnAnnullaCredenziali.Enabled = false;

                tbUsername.ReadOnly = true;
                tbPassword.ReadOnly = true;
                tbPinCode.ReadOnly = true;
                cbSmartcard.Enabled = false;
            } else if (panelModifica.Tag == "E") {
                btnEditCredenziali.Image = InvioSpeseSanitarie.Properties.Resources.check2;
                btnEditCredenziali.Text = "  Salva";
                btnAnnullaCredenziali.Enabled = true;

                tbUsername.ReadOnly = false;
                tbPassword.ReadOnly = false;
                tbPinCode.ReadOnly = false;
                cbSmartcard.Enabled = true;
            }
        }

        /// <summary>
        /// The order matters. Credentials must be read before LoadCertificate, which checks
        /// UseSmartCard. The temporary file can be loaded only once the user's codice fiscale is
        /// known.
        /// </summary>
        private void FormMain_Shown(object sender, EventArgs e) {

            this.RidimensionaColonne();

            this.AbilitaPulsanti(this.insert);

            this.gbDetail.Enabled = false;

            this.VisualizzaRimborso(false);

            bool alwaysShowConnectionDialog = true;

            string[] args = Environment.GetCommandLineArgs();

            // args[0] is the program path, so two further arguments are taken as username and
            // password for a login without the dialog.
            if (args.Length == 3) {
                string username = args[1];
                string pwd = args[2];

                try {
                    sylenor.Connetti("InvioSpese", "", username, pwd, null);
                    // The thrown exception lands in the catch below, so a user of another type
                    // gets the login dialog rather than an error.
                    if (sylenor.User.Tipo != Beans.TipoUtente.Titolare &&
                            sylenor.User.Tipo != Beans.TipoUtente.Sostituto) {
                        throw new Exception("Accesso consentito solo a titolari e sostituti");
                    }
                    alwaysShowConnectionDialog = false;
                } catch (Exception ex) {
                    logger.Warn(ex.Message);
                }
            }

            if (alwaysShowConnectionDialog) {

                // Cancelling the dialog closes the form. The return skips every step that needs a
                // logged-in user; FormClosed checks sylenor.User before it saves.
                if (new FormLogin(sylenor).ShowDialog() != DialogResult.OK) {
                    this.Close();
                    return;
                }
            }

            DAO.CredenzialiManager mgrCredenziali = new DAO.CredenzialiManager(sylenor);
            this.credenziali = mgrCredenziali.GetCredenzialiLight(sylenor);
            DisplayPanelModificaCredenziali();

            // A certificate failure is only a warning. The form keeps running with authCert left
            // null.
            try {
                this.LoadCertificate();
            } catch (Exception ex) {
                MessageBox.Show(ex.Message, "Invio Spese Sanitarie", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            this.DisplayCredenziali();

            if (string.IsNullOrEmpty(sylenor.User.PartitaIva)) {
                MessageBox.Show(MSG_NOPIVA, "Invio Spese Sanitarie", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            // On failure the grid keeps the empty list set in FormMain_Load.
            try {
                this.LoadTempFile(((Beans.IPdsUser)sylenor.User).CodiceFiscale);
            } catch (Exception ex) {
                MessageBox.Show(ex.Message, "Invio Spese Sanitarie", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Returns at once without a smart card. Otherwise it checks that a reader is present and a
        /// card is inserted, lets the user pick a certificate, and asks for its PIN; each failure
        /// throws a message that FormMain_Shown displays. The field is assigned only at the very
        /// end, so any failure leaves it null.
        /// </summary>
        private void LoadCertificate() {

            if (!credenziali.UseSmartCard) {
                return;
            }

            Elvetia.Security.SmartcardLibrary.SmartcardManager mgrSmartcard =
                Elvetia.Security.SmartcardLibrary.SmartcardManager.GetManager();

            if (mgrSmartcard.ListReaders().Count == 0) {
                throw new Exception("Lettore di Smart Card assente. Riconnetterlo e riavviare l'applicazione.");
            }

            if (!mgrSmartcard.isAnySmartCardInserted()) {
                throw new Exception("CNS assente o non inserita correttamente.");
            }

            System.Security.Cryptography.X509Certificates.X509Certificate2 authCert =
                Elvetia.Security.CertificateManager.GetCertificateWithGui();

            if (authCert == null) {
                throw new Exception("Nessun Certificato Scelto");
            }

            Elvetia.Security.frmPIN frm = new Elvetia.Security.frmPIN();
            if (frm.ShowDialog() != DialogResult.OK) {
                throw new Exception("Nessun Pin inserito");
            }

            // The PIN typed in the dialog is handed to SetPinForPrivateKey for the chosen
            // certificate before that certificate is stored in the field.
            Elvetia.Security.X509Certificate2Extension.SetPinForPrivateKey(authCert, frm.PIN);

            this.authCert = authCert;
        }

        /// <summary>
        /// Saving the list here is what lets LoadTempFile restore it on the next start. It is
        /// skipped when nobody logged in, and Disconnetti runs in every case.
        /// </summary>
        private void FormMain_FormClosed(object sender, FormClosedEventArgs e) {
            if (this.sylenor.User != null &&
                    this.recordFatturaBindingSource.DataSource != null) {
                List<Dati.RecordFattura> dati = (List<Dati.RecordFattura>)this.recordFatturaBindingSource.DataSource;
                this.SalvaTempFile(((Beans.IPdsUser)sylenor.User).CodiceFiscale, dati);
            }
            this.sylenor.Disconnetti();
        }

        /// <summary>
        /// The current row is validated first; if that fails, no row is added. insert is set before
        /// AddNew because moving to the new row makes the grid raise RowValidating for the old one,
        /// and the flag makes that handler return.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e) {

            if (this.recordFatturaBindingSource.Current != null) {
                try {
                    this.SalvaRiga();
                } catch (Exception ex) {
                    MessageBox.Show(ex.Message, "Avviso", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }

            this.insert = true;
            this.recordFatturaBindingSource.AddNew();
            // Mono's AddNew leaves the position where it was: the new row, the last, becomes current.
            this.recordFatturaBindingSource.Position = this.recordFatturaBindingSource.Count - 1;
            this.AbilitaPulsanti(this.insert);
            this.gbDetail.Enabled = true;
        }

        /// <summary>
        /// Also called after an import and after a successful send to reset the editing state. With
        /// insert false, it only cancels any pending edit of the current row.
        /// </summary>
        private void btnAnnulla_Click(object sender, EventArgs e) {
            // Set before CancelEdit so that the RowValidating raised by the grid move turns the
            // next SalvaRiga into a no-op.
            this.stoAnnullando = true;
            this.recordFatturaBindingSource.CancelEdit();
            this.RileggiCampi();
            if (this.insert) {
                // The new row is the last one: Mono's CancelEdit may keep it; elsewhere it is gone and this does nothing.
                ((ICancelAddNew)this.recordFatturaBindingSource).CancelNew(this.recordFatturaBindingSource.Count - 1);
                this.insert = false;
            }
            this.stoAnnullando = false;
            // The detail group stays usable only if a row remains after the cancel.
            this.gbDetail.Enabled = (this.recordFatturaBindingSource.Current != null);
            this.AbilitaPulsanti(this.insert);
        }

        /// <summary>
        /// Shows the current row's values again in the fields: under Mono CancelEdit does not read them back.
        /// </summary>
        private void RileggiCampi() {
            foreach (Control campo in this.gbDetail.Controls) {
                foreach (Binding binding in campo.DataBindings) {
                    binding.ReadValue();
                }
            }
        }

        /// <summary>
        /// Takes the values from the controls rather than from the record, compares them with the
        /// record, validates them, and only then writes them into the row. It returns normally both
        /// after a save and after a declined change, so callers carry on in both cases; only a
        /// validation error reaches them, as an exception.
        /// </summary>
        private void SalvaRiga() {
            if (this.stoAnnullando) {
                this.stoAnnullando = false;
                return;
            }
            // An empty field gives 0, which CheckDatiRiga rejects. Convert.ToDecimal uses the
            // current culture; under an Italian culture "12,50" reads as 12.50, which is why
            // tbImporto_KeyUp turns dots into commas. Non-numeric text throws, and the caller
            // shows the message.
            decimal importo = 0;
            if (!string.IsNullOrEmpty(tbImporto.Text)) {
                importo = Convert.ToDecimal(tbImporto.Text);
            }
            string numDocumento = this.tbNumDocumento.Text;
            // An empty codice fiscale becomes null, and oldCf is normalized the same way below, so
            // "" and null count as equal in the comparison.
            string cfCittadino = string.IsNullOrEmpty(this.tbCfCittadino.Text) ? null : this.tbCfCittadino.Text;
            DateTime dataEmissione = this.dpEmissione.Value;
            DateTime dataPagamento = this.dpPagamento.Value;
            string operazione = Convert.ToString(this.cbOperazione.SelectedValue);
            // The refund fields are read only while they are visible, that is for operation "R";
            // otherwise they stay null for both the comparison and the check.
            string numDocumentoRimborso = null;
            if (this.tbNumDocRimborso.Visible) {
                numDocumentoRimborso = string.IsNullOrEmpty(this.tbNumDocRimborso.Text) ? null : this.tbNumDocRimborso.Text;
            }

            DateTime? dataEmissioneRimborso = null;
            if (this.dpRimborso.Visible) {
                dataEmissioneRimborso = this.dpRimborso.Value;
            }

            bool pagTracciato = (cbPagamentoTracciato.CheckState == CheckState.Checked);
            bool consenso730 = (cbConsenso730.CheckState == CheckState.Checked);
            string tipoIVA = Convert.ToString(this.cbTipoIVA.SelectedValue);
            bool bollo = (this.cbBollo.CheckState == CheckState.Checked);

            Dati.RecordFattura recordFattura = (Dati.RecordFattura)this.recordFatturaBindingSource.Current;

            // A new row needs no confirmation; an existing one asks only if some value actually
            // differs.
            if (recordFattura != null && !insert) {

                string oldCf = string.IsNullOrEmpty(recordFattura.CfCittadino) ? null : recordFattura.CfCittadino;

                // Dates are compared by day only, because the pickers also carry a time of day.
                if (recordFattura.Importo == importo &&
                        recordFattura.NumDocumento == numDocumento &&
                        oldCf == cfCittadino &&
                        recordFattura.DataEmissione.Date == dataEmissione.Date &&
                        recordFattura.DataPagamento.Date == dataPagamento.Date &&
                        recordFattura.Operazione == operazione &&
                        recordFattura.NumDocumentoRimborso == numDocumentoRimborso &&
                        recordFattura.DataEmissioneRimborso == dataEmissioneRimborso &&
                        recordFattura.PagamentoTracciato == pagTracciato &&
                        recordFattura.Consenso730 == consenso730 &&
                        recordFattura.TipoIVA == tipoIVA &&
                        recordFattura.Bollo == bollo) {
                    // non ci sono modifiche
                } else {
                    // On No, the edit is undone and the method returns without an error. A caller
                    // such as btnAdd_Click or btnInvia_Click then goes on as if the row had been
                    // saved.
                    if (MessageBox.Show("Confermi la modifica dei dati?", "Modifica", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) {
                        this.stoAnnullando = true;
                        this.recordFatturaBindingSource.CancelEdit();
                        this.RileggiCampi();
                        this.stoAnnullando = false;
                        this.gbDetail.Enabled = (this.recordFatturaBindingSource.Current != null);
                        this.AbilitaPulsanti(this.insert);
                        return;
                    }
                }
            }



            // Throws before anything is written, so a row that fails the check keeps its previous
            // values in the record.
            this.CheckDatiRiga(importo, numDocumento, cfCittadino, dataEmissione, dataPagamento, operazione, numDocumentoRimborso, dataEmissioneRimborso, consenso730);
            // Under Mono the bindings don't push on validation, nor does the grid hear of a row's changes: the
            // visible fields are written to the row here, and the row is shown again.
            foreach (Control campo in this.gbDetail.Controls) {
                // Only visible controls are written, so the hidden refund fields of a non-refund
                // row never overwrite the record's refund values.
                if (campo.Visible) {
                    foreach (Binding binding in campo.DataBindings) {
                        binding.WriteValue();
                    }
                }
            }
            // Refreshes the grid row, commits the edit, and ends insert mode, so from now on the
            // row is treated as an existing one.
            this.recordFatturaBindingSource.ResetCurrentItem();
            this.recordFatturaBindingSource.EndEdit();
            if (insert) {
                this.insert = false;
            }
        }

        /// <summary>
        /// On a validation error, nothing changes in the buttons and the user stays on the row to
        /// correct it.
        /// </summary>
        private void btnSalva_Click(object sender, EventArgs e) {

            try {
                this.SalvaRiga();
            } catch (Exception ex) {
                MessageBox.Show(ex.Message, "Avviso", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            this.AbilitaPulsanti(this.insert);
            this.gbDetail.Enabled = true;
        }

        /// <summary>
        /// Collects every failed rule, one per line, and throws them as a single Exception for the
        /// caller to show. For example, amount 0 and an empty document number give two lines.
        /// </summary>
        private void CheckDatiRiga(decimal importo, string numDocumento, string cfCittadino, DateTime dataEmissione, DateTime dataPagamento, string operazione, string numDocumentoRimborso, DateTime? dataEmissioneRimborso, bool consenso730) {

            string errori = "";

            if (importo <= 0) {
                errori = errori + "L' importo non può essere zero o negativo" + "\n";
            }

            if (string.IsNullOrEmpty(numDocumento)) {
                errori += "Il numero documento non può essere vuoto\n";
            } else {
                // Allows 1 to 20 characters from letters, digits, underscore, dot, slash,
                // backslash and hyphen, matching the text box MaxLength of 20. "FT-12/15" passes,
                // while "FT 12" fails because of the space.
                System.Text.RegularExpressions.Regex regNumDoc = new System.Text.RegularExpressions.Regex(@"^[A-Za-z0-9_./\\\-]{1,20}$");
                if (!regNumDoc.Match(numDocumento).Success) {
                    errori += "Numero documento non valido\n";
                }
            }

            // The citizen's codice fiscale is required and checked only with 730 consent. The
            // pattern is 16 upper-case characters: 6 letters, 2 digits, a letter, 2 digits, a
            // letter, 3 letters or digits, and a final letter. tbCfCittadino forces upper case as
            // the user types.
            if (consenso730) {
                if (string.IsNullOrEmpty(cfCittadino)) {
                    errori += "Codice Fiscale del cittadino non può essere vuoto\n";
                } else {
                    System.Text.RegularExpressions.Regex regCF = new System.Text.RegularExpressions.Regex(@"^[A-Z]{6}[0-9]{2}[A-Z][0-9]{2}[A-Z][A-Z0-9]{3}[A-Z]$");
                    if (!regCF.Match(cfCittadino).Success) {
                        errori += "Codice Fiscale del cittadino non valido\n";
                    }
                }
            }

            if (dataEmissione.Date > DateTime.Today) {
                errori = errori + "La data emissione non può essere successiva alla data odierna" + "\n";
            }

            if (dataPagamento.Date > DateTime.Today) {
                errori = errori + "La data pagamento non può essere successiva alla data odierna" + "\n";
            }

            // Payment dates before this fixed date are rejected; emission dates are checked only
            // against today.
            DateTime data2015 = new DateTime(2015, 1, 1);

            if (dataPagamento.Date < data2015) {
                errori = errori + "La data pagamento non può essere inferiore al 01/01/2015" + "\n";
            }

            // Only refund rows ("R") need a refund document number, in the same format as the main
            // one, and a refund date that is not in the future.
            if (operazione == "R") {
                if (string.IsNullOrEmpty(numDocumentoRimborso)) {
                    errori += "Il numero documento di rimborso non è valorizzato\n";
                } else {
                    System.Text.RegularExpressions.Regex regDocRimborso = new System.Text.RegularExpressions.Regex(@"^[A-Za-z0-9_./\\\-]{1,20}$");
                    if (!regDocRimborso.Match(numDocumentoRimborso).Success) {
                        errori += "Numero documento rimborso non valido\n";
                    }
                }

                if (!dataEmissioneRimborso.HasValue) {
                    errori += "La data emissione rimborso non è valorizzata\n";
                } else {
                    if (dataEmissioneRimborso.Value.Date > DateTime.Today) {
                        errori = errori + "La data emissione rimborso non può essere successiva alla data odierna" + "\n";
                    }
                }
            }

            if (!string.IsNullOrEmpty(errori)) {
                throw new Exception(errori);
            }
        }

        private void btnDel_Click(object sender, EventArgs e) {

            if (MessageBox.Show("Vuoi eliminare la riga?", "Elimina", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) {
                return;
            }

            // Set only around the removal; see the field.
            this.stoEliminando = true;
            this.recordFatturaBindingSource.RemoveCurrent();
            this.stoEliminando = false;
            // Removing the last remaining row leaves Current null and disables the detail group.
            this.gbDetail.Enabled = (this.recordFatturaBindingSource.Current != null);
            this.AbilitaPulsanti(this.insert);
        }

        /// <summary>
        /// The order is: an empty list is refused, the current row is saved, the send parameters
        /// are checked, and then the list is sent. On success the list is replaced by an empty one,
        /// the empty list is written to the temporary file so the sent rows are not reloaded, and
        /// btnAnnulla_Click resets the editing state.
        /// </summary>
        private void btnInvia_Click(object sender, EventArgs e) {

            List<Dati.RecordFattura> dati = (List<Dati.RecordFattura>)this.recordFatturaBindingSource.DataSource;

            if (dati.Count == 0) {
                MessageBox.Show("Nessun dato da inviare", "Avviso", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            try {
                this.SalvaRiga();
            } catch (Exception ex) {
                MessageBox.Show(ex.Message, "Avviso", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            try {
                this.CheckParametriInvio();
            } catch (Exception ex) {
                MessageBox.Show(ex.Message, "Avviso", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            this.btnInvia.Enabled = false;
            // The send button is disabled only for the duration of the call; InviaSpese catches
            // its own errors and returns false.
            bool ris = this.InviaSpese(dati);
            this.btnInvia.Enabled = true;

            if (ris) {
                dati = new List<Dati.RecordFattura>();
                this.SalvaTempFile(((Beans.IPdsUser)sylenor.User).CodiceFiscale, dati);
                this.recordFatturaBindingSource.DataSource = dati;
                this.btnAnnulla_Click(sender, e);
            }

        }

        /// <summary>
        /// Keeps one file per user, named after the codice fiscale with the suffix "_tmp.csv".
        /// CreateText overwrites it on each save, so an empty list replaces whatever was saved
        /// before.
        /// </summary>
        private void SalvaTempFile(string codiceFiscale, List<Dati.RecordFattura> dati) {

            string path = Path.Combine(System.Windows.Forms.Application.StartupPath, "Storico730");
            if (!Directory.Exists(path)) {
                Directory.CreateDirectory(path);
            }

            string fileName = Path.Combine(path, codiceFiscale + "_tmp.csv");

            char[] csv = InvioSpeseManager.ExportFileCsv(dati);

            using (TextWriter tw = File.CreateText(fileName)) {
                tw.Write(csv);
            }
        }

        private void LoadTempFile(string codiceFiscale) {

            string path = Path.Combine(System.Windows.Forms.Application.StartupPath, "Storico730");
            // A missing folder is created, and there is nothing to load.
            if (!Directory.Exists(path)) {
                Directory.CreateDirectory(path);
                return;
            }

            string fileName = Path.Combine(path, codiceFiscale + "_tmp.csv");
            if (!File.Exists(fileName)) {
                return;
            }

            string[] lines = File.ReadAllLines(fileName);

            string errori = null;

            // The rows that could be read are loaded even when errors are reported; the errors are
            // only shown as information.
            List<Dati.RecordFattura> dati = InvioSpeseManager.ImportFileCsvSilent(lines, out errori);

            if (!string.IsNullOrEmpty(errori)) {
                MessageBox.Show("Rilevati i seguenti errori ricaricando i dati:\n" + errori, "Invio spese sanitarie", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            this.recordFatturaBindingSource.DataSource = dati;

            this.gbDetail.Enabled = (dati.Count != 0);
        }

        /// <summary>
        /// Username and password are required only without a smart card. The pincode and the user's
        /// codice fiscale and partita IVA are always required. All the messages are gathered into
        /// one exception.
        /// </summary>
        private void CheckParametriInvio() {
            string errori = "";

            if (!credenziali.UseSmartCard) {
                if (string.IsNullOrEmpty(credenziali.Username)) {
                    errori += "Nome Utente vuoto!\n";
                }

                if (string.IsNullOrEmpty(credenziali.Password)) {
                    errori += "Password vuota!\n";
                }
            }

            if (string.IsNullOrEmpty(credenziali.Pincode)) {
                errori += "Pincode vuoto!\n";
            }

            if (string.IsNullOrEmpty(((Beans.IPdsUser)sylenor.User).CodiceFiscale)) {
                errori += "Codice Fiscale Utente vuoto!\n";
            }

            if (string.IsNullOrEmpty(sylenor.User.PartitaIva)) {
                errori += "Partita I.V.A. Utente vuoto!\n";
            }

            if (!string.IsNullOrEmpty(errori)) {
                throw new Exception(errori);
            }
        }

        private bool InviaSpese(List<Dati.RecordFattura> dati) {
            // The certificate file is read from the SOGEI folder under the program folder.
            InvioSpeseManager mgr = new InvioSpeseManager(Path.Combine(System.Windows.Forms.Application.StartupPath, @"SOGEI\SanitelCF.cer"), credenziali.Pincode);

            // A system option can replace the service address; when it is empty, the built-in
            // address is used.
            string url = sylenor.GetOpzione(Beans.TipoOpzione.Sistema, @"mw_acn\SOGEI_url_inviospese");
            mgr.Url = string.IsNullOrEmpty(url) ? "https://invioSS730p.sanita.finanze.it/InvioTelematicoSS730pMtomWeb/InvioTelematicoSS730pMtomPort" : url;

            // The zip and the CSV are both built from the same list, so the archived CSV matches
            // what was sent.
            byte[] zipFile = mgr.CreaFileSpese(((Beans.IPdsUser)sylenor.User).CodiceFiscale, sylenor.User.PartitaIva, dati);

            char[] csvFile = InvioSpeseManager.ExportFileCsv(dati);

            string fileName = sylenor.User.PartitaIva + ".zip";

            Cursor oldCursor = Cursor.Current;

            // If archiving throws after a successful send, this still returns false, and the list
            // stays in place.
            try {
                Cursor.Current = Cursors.WaitCursor;
                string protocollo = mgr.InviaFileSpese(this.authCert, credenziali.Username, credenziali.Password, ((Beans.IPdsUser)sylenor.User).CodiceFiscale, fileName, zipFile);
                this.SaveToStorico(((Beans.IPdsUser)sylenor.User).CodiceFiscale, protocollo, zipFile, csvFile);
                Cursor.Current = oldCursor;

                MessageBox.Show("Elenco spese sanitarie inviate e in attesa di elaborazione: Protocollo " + protocollo, "Invio spese sanitarie", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return true;
            } catch (Exception ex) {
                Cursor.Current = oldCursor;
                MessageBox.Show(ex.Message, "Avviso", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Both files are named "&lt;cf&gt;_&lt;yyyyMMdd&gt;_&lt;protocollo&gt;" with .zip and
        /// .csv. CaricaStorico takes the protocol from the third underscore-separated part of that
        /// name, so the name must keep this shape.
        /// </summary>
        private void SaveToStorico(string codiceFiscale, string protocollo, byte[] zipFile, char[] csvFile) {
            string path = Path.Combine(System.Windows.Forms.Application.StartupPath, "Storico730");
            if (!Directory.Exists(path)) {
                Directory.CreateDirectory(path);
            }

            string fileZip = codiceFiscale + "_" + DateTime.Now.ToString("yyyyMMdd") + "_" + protocollo + ".zip";
            string zipPath = Path.Combine(path, fileZip);
            File.WriteAllBytes(zipPath, zipFile);

            string fileCsv = codiceFiscale + "_" + DateTime.Now.ToString("yyyyMMdd") + "_" + protocollo + ".csv";
            string csvPath = Path.Combine(path, fileCsv);

            using (TextWriter tw = File.CreateText(csvPath)) {
                tw.Write(csvFile);
            }
        }

        /// <summary>
        /// Only the emission column (index 0) is reformatted. The value is turned into text and
        /// parsed back with DateTime.Parse under the current culture, then shown as dd/MM/yyyy.
        /// Null cells are left to the grid.
        /// </summary>
        private void dgDati_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e) {

            if (e.ColumnIndex != 0) {
                return;
            }

            if (e.Value == null) {
                return;
            }

            DateTime dataEmissione = DateTime.Parse(e.Value.ToString());
            e.Value = dataEmissione.ToString("dd/MM/yyyy");
            e.FormattingApplied = true;
        }

        private void btnCarica_Click(object sender, EventArgs e) {

            this.ofd.Filter = "Excel 97-2003 Files|*.xls|Excel 2007 Files|*.xlsx|CSV Files|*.csv";
            this.ofd.InitialDirectory = null;
            this.ofd.FileName = null;
            if (this.ofd.ShowDialog() != DialogResult.OK) {
                return;
            }

            string fileName = this.ofd.FileName;

            List<Dati.RecordFattura> datiNew = null;

            Cursor oldCursor = null;

            // Only the exact lower-case ".csv" extension goes to the CSV importer; any other file
            // goes to the spreadsheet importer, with the xlsx flag true only for ".xlsx".
            if (Path.GetExtension(fileName) == ".csv") {
                try {
                    oldCursor = Cursor.Current;
                    Cursor.Current = Cursors.WaitCursor;

                    this.btnCarica.Enabled = false;

                    datiNew = InvioSpeseManager.ImportFileCsv(File.ReadAllLines(fileName), true);

                } catch (Exception ex) {
                    Cursor.Current = oldCursor;
                    MessageBox.Show(ex.Message, "Avviso", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                } finally {
                    // The finally block restores the cursor and re-enables the button on both
                    // paths, including the early return from the catch.
                    Cursor.Current = oldCursor;
                    this.btnCarica.Enabled = true;
                }
            } else {
                try {
                    oldCursor = Cursor.Current;
                    Cursor.Current = Cursors.WaitCursor;

                    this.btnCarica.Enabled = false;

                    bool xlsx = Path.GetExtension(fileName).Equals(".xlsx");
                    datiNew = InvioSpeseManager.ImportFileXls(File.Open(fileName, FileMode.Open, FileAccess.Read), xlsx);

                } catch (Exception ex) {
                    Cursor.Current = oldCursor;
                    MessageBox.Show(ex.Message, "Avviso", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                } finally {
                    Cursor.Current = oldCursor;
                    this.btnCarica.Enabled = true;
                }
            }

            List<Dati.RecordFattura> dati = (List<Dati.RecordFattura>)this.recordFatturaBindingSource.DataSource;

            try {
                // The merge may ask the user about similar rows. btnAnnulla_Click then resets any
                // pending edit on the new list.
                List<Dati.RecordFattura> mergedDati = this.MergeDati(dati, datiNew);
                this.recordFatturaBindingSource.DataSource = mergedDati;

                this.btnAnnulla_Click(sender, e);
            } catch (Exception ex) {
                MessageBox.Show(ex.Message, "Avviso", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Starts from all existing rows in their order. A new row is appended when no existing row
        /// shares its emission day, citizen codice fiscale, operation and document number. When
        /// matches exist and all have the same amount, the row is dropped silently; when any has a
        /// different amount, the row is held back and appended only if the user agrees. New rows
        /// are compared only with the existing list, never with each other.
        /// </summary>
        private List<Dati.RecordFattura> MergeDati(List<Dati.RecordFattura> dati, List<Dati.RecordFattura> datiNew) {

            List<Dati.RecordFattura> mergedDati = new List<Dati.RecordFattura>();
            List<Dati.RecordFattura> recordFattureSimili = new List<Dati.RecordFattura>();

            foreach (Dati.RecordFattura dato in dati) {
                mergedDati.Add(dato);
            }

            foreach (Dati.RecordFattura datoNew in datiNew) {
                List<Dati.RecordFattura> recordUguali = dati.FindAll(delegate (Dati.RecordFattura value) {
                    // Comparing year, month and day separately ignores the time of day of the
                    // emission date.
                    if (value.DataEmissione.Year != datoNew.DataEmissione.Year) {
                        return false;
                    }

                    if (value.DataEmissione.Month != datoNew.DataEmissione.Month) {
                        return false;
                    }

                    if (value.DataEmissione.Day != datoNew.DataEmissione.Day) {
                        return false;
                    }

                    if (value.CfCittadino != datoNew.CfCittadino) {
                        return false;
                    }

                    if (value.Operazione != datoNew.Operazione) {
                        return false;
                    }

                    if (value.NumDocumento != datoNew.NumDocumento) {
                        return false;
                    }

                    return true;
                });

                if (recordUguali.Count == 0) {
                    // caso non ci siano entry uguali alla riga corrente ==> la aggiungo
                    mergedDati.Add(datoNew);
                } else {

                    // caso in cui ci siano entry simili ==> verifico l'importo
                    List<Dati.RecordFattura> recordSimile = recordUguali.FindAll(delegate (Dati.RecordFattura value) {
                        if (value.Importo == datoNew.Importo) {
                            return false;
                        }

                        return true;
                    });

                    // Example: existing document "12" with amount 50, and a new row for the same
                    // day, citizen and operation. An amount of 50 drops it; an amount of 60 holds
                    // it back for the question below.
                    if (recordSimile.Count != 0) {
                        recordFattureSimili.Add(datoNew);
                    }

                    continue;
                }
            }

            if (recordFattureSimili.Count != 0) {
                DialogResult ris = MessageBox.Show("Ci sono dati simili a quelli da importare. Vuoi importarli comunque?",
                                                    "Question",
                                                    MessageBoxButtons.YesNo,
                                                    MessageBoxIcon.Question
                                                  );

                if (ris == DialogResult.Yes) {
                    mergedDati.AddRange(recordFattureSimili);
                }
            }

            return mergedDati;
        }

        /// <summary>
        /// Visibility also decides whether SalvaRiga reads and writes the refund fields.
        /// </summary>
        private void VisualizzaRimborso(bool abilita) {
            this.lDataRimborso.Visible = abilita;
            this.dpRimborso.Visible = abilita;
            this.lNumDocRimborso.Visible = abilita;
            this.tbNumDocRimborso.Visible = abilita;
        }

        /// <summary>
        /// Also fires when the binding shows another row's operation, so the refund fields follow
        /// the current row. For a refund without a refund date, the emission date is copied in so
        /// the picker has a value.
        /// </summary>
        private void cbOperazione_SelectedValueChanged(object sender, EventArgs e) {
            if (this.cbOperazione.SelectedValue == null) {
                return;
            }

            string tipo = (string)this.cbOperazione.SelectedValue;

            Dati.RecordFattura recordFattura = (Dati.RecordFattura)this.recordFatturaBindingSource.Current;
            if (recordFattura != null && tipo == "R") {
                if (!recordFattura.DataEmissioneRimborso.HasValue) {
                    recordFattura.DataEmissioneRimborso = recordFattura.DataEmissione;
                }
            }

            this.VisualizzaRimborso(tipo == "R");
        }

        /// <summary>
        /// The emptied list is written to the temporary file at once, so the deletion holds even if
        /// the program is not closed normally.
        /// </summary>
        private void btnDelAll_Click(object sender, EventArgs e) {
            if (MessageBox.Show("Vuoi eliminare tutte le righe?", "Elimina spese sanitarie", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) {
                return;
            }

            List<Dati.RecordFattura> dati = new List<Dati.RecordFattura>();
            this.recordFatturaBindingSource.DataSource = dati;

            this.SalvaTempFile(((Beans.IPdsUser)sylenor.User).CodiceFiscale, dati);

            this.gbDetail.Enabled = false;
        }

        private void btnStorico_Click(object sender, EventArgs e) {
            // authCert may be null here when no smart card certificate was loaded.
            FormEsitoInvioDati frmEsito = new FormEsitoInvioDati(this.sylenor, this.credenziali, this.authCert);
            frmEsito.ShowDialog();
        }

        /// <summary>
        /// Builds a cancellation row ("C") for a record picked in the archive form. For a refund,
        /// the refund date and number identify the document to cancel; the cast requires the
        /// archived refund to have a refund date. TipoIVA and Bollo keep the new record's defaults.
        /// </summary>
        private void storico_OnRecordDaCancellare(object sender, RecordFatturaEventArgs e) {

            if (this.recordFatturaBindingSource.DataSource == null) {
                return;
            }

            Dati.RecordFattura record = new Dati.RecordFattura();
            record.CfCittadino = e.Dato.CfCittadino;
            record.DataPagamento = e.Dato.DataPagamento;
            if (e.Dato.Operazione == "R") {
                record.DataEmissione = (DateTime)e.Dato.DataEmissioneRimborso;
                record.NumDocumento = e.Dato.NumDocumentoRimborso;

            } else {
                record.DataEmissione = e.Dato.DataEmissione;
                record.NumDocumento = e.Dato.NumDocumento;
            }
            record.Importo = e.Dato.Importo;
            record.Consenso730 = e.Dato.Consenso730;
            record.Operazione = "C";

            this.recordFatturaBindingSource.Add(record);
        }

        /// <summary>
        /// Refreshes the buttons whenever the current row changes; an empty list leaves them as
        /// they are.
        /// </summary>
        private void recordFatturaBindingSource_CurrentChanged(object sender, EventArgs e) {
            if (this.recordFatturaBindingSource.Current == null) {
                return;
            }

            this.AbilitaPulsanti(this.insert);
        }

        /// <summary>
        /// If there is no current row, btnAdd_Click creates one first. The chosen codice fiscale
        /// only goes into the text box and reaches the record when the row is saved.
        /// </summary>
        private void btnSearch_Click(object sender, EventArgs e) {

            FormRicercaPaziente cercaPaziente = new FormRicercaPaziente(sylenor);
            if (cercaPaziente.ShowDialog() != DialogResult.OK) {
                return;
            }

            string codiceFiscale = cercaPaziente.CodiceFiscale;

            if (this.recordFatturaBindingSource.Current == null) {
                this.btnAdd_Click(sender, e);
            }

            this.tbCfCittadino.Text = codiceFiscale;
        }

        /// <summary>
        /// Validates the row the grid is leaving through SalvaRiga. On an error, cancelling keeps
        /// the selection on that row so the user can correct it.
        /// </summary>
        private void dgDati_RowValidating(object sender, DataGridViewCellCancelEventArgs e) {
            if (this.insert || stoEliminando) {
                return;
            }

            if (this.recordFatturaBindingSource.Current == null) {
                return;
            }

            try {
                this.SalvaRiga();
            } catch (Exception ex) {
                MessageBox.Show(ex.Message, "Avviso", MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.Cancel = true;
                return;
            }

            e.Cancel = false;
        }

        private void btnHelp_Click(object sender, EventArgs e) {
            NativeMethods.Apri(HELP_PAGE);
        }

        /// <summary>
        /// Opens the same page as the help button.
        /// </summary>
        private void BtnExcel_Click(object sender, EventArgs e) {
            NativeMethods.Apri(HELP_PAGE);
        }

        private void dgDati_Resize(object sender, EventArgs e) {
            this.RidimensionaColonne();
        }

        /// <summary>
        /// An invalid current row cancels closing, so the user can fix the row before FormClosed
        /// saves the list. With an empty list there is nothing to check.
        /// </summary>
        private void FormMain_FormClosing(object sender, FormClosingEventArgs e) {

            if (this.recordFatturaBindingSource.Current == null) {
                return;
            }

            try {
                this.SalvaRiga();
                e.Cancel = false;

            } catch (Exception ex) {
                MessageBox.Show(ex.Message, "Avviso", MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Grid formatting and parsing errors are suppressed, so no error dialog is shown for them.
        /// </summary>
        private void dgDati_DataError(object sender, DataGridViewDataErrorEventArgs e) {
            // salto gli errori di input
            e.ThrowException = false;
        }

        /// <summary>
        /// Restores the stored values and goes back to read mode without saving anything.
        /// </summary>
        private void btnAnnullaCredenziali_Click(object sender, EventArgs e) {
            this.DisplayCredenziali();
            panelModifica.Tag = "R";
            this.DisplayBottoniModificaCredenziali();
        }

        /// <summary>
        /// In read mode, the click only switches to edit mode. In edit mode, it asks for
        /// confirmation, checks the fields with the same rules as CheckParametriInvio, stores the
        /// values as user options, copies them into credenziali, and returns to read mode.
        /// </summary>
        private void btnEditCredenziali_Click(object sender, EventArgs e) {
            if (panelModifica.Tag == "R") {
                panelModifica.Tag = "E";
                this.DisplayBottoniModificaCredenziali();
                return;
            }

            if (panelModifica.Tag == "E") {

                if (MessageBox.Show("Confermi la modifica dei dati?", "Modifica", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) {
                    return;
                }

                string errori = "";

                if (!cbSmartcard.Checked) {
                    if (string.IsNullOrEmpty(tbUsername.Text)) {
                        errori += "Nome Utente Vuoto" + "\n";
                    }

                    if (string.IsNullOrEmpty(tbPassword.Text)) {
                        errori += "Password Vuoto" + "\n";
                    }
                }

                if (string.IsNullOrEmpty(tbPinCode.Text)) {
                    errori += "Pincode Vuoto" + "\n";
                }

                if (!string.IsNullOrEmpty(errori)) {
                    MessageBox.Show(errori, "Avviso", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // The options are saved before the in-memory copy is updated, so if saving throws,
                // credenziali keeps the old values.
                SetCredenzialiTS(this.tbUsername.Text, this.tbPassword.Text, this.tbPinCode.Text, this.cbSmartcard.Checked);

                credenziali.Username = this.tbUsername.Text;
                credenziali.Password = this.tbPassword.Text;
                credenziali.Pincode = this.tbPinCode.Text;
                credenziali.UseSmartCard = this.cbSmartcard.Checked;

                this.DisplayCredenziali();
                panelModifica.Tag = "R";
                this.DisplayBottoniModificaCredenziali();
                return;
            }
        }

        /// <summary>
        /// Stores the four values as user options; the smart card flag goes through YesNoToStr.
        /// </summary>
        private void SetCredenzialiTS(string username, string password, string pincode, bool smartCard) {
            //Salvo le credenziali
            sylenor.SetOpzione(Beans.TipoOpzione.Utente, "sogei_uid", username);
            sylenor.SetOpzione(Beans.TipoOpzione.Utente, "sogei_pwd", password);
            sylenor.SetOpzione(Beans.TipoOpzione.Utente, "sogei_pin", pincode);
            sylenor.SetOpzione(Beans.TipoOpzione.Utente, "sogei_usesmartcard", Elvetia.Sylenor.Contract.Utils.YesNoToStr(smartCard));
        }

        /// <summary>
        /// Reads every archived CSV of the user and tags each record with the protocol taken from
        /// its file name.
        /// </summary>
        private List<Dati.RecordFattura> CaricaStorico(string codiceFiscale) {

            List<Dati.RecordFattura> dati = new List<Dati.RecordFattura>();

            string path = Path.Combine(System.Windows.Forms.Application.StartupPath, "Storico730");
            if (!Directory.Exists(path)) {
                Directory.CreateDirectory(path);
                return dati;
            }

            string filter = codiceFiscale + "_*.csv";
            string[] files = Directory.GetFiles(path, filter);
            foreach (string file in files) {

                // The filter "<cf>_*.csv" also matches the temporary file, which holds unsent rows
                // and has no protocol.
                if (file.EndsWith("_tmp.csv")) {
                    continue;
                }

                // For "<cf>_<yyyyMMdd>_<protocollo>.csv", split[2] is "<protocollo>.csv", and
                // removing ".csv" leaves the protocol.
                string[] split = Path.GetFileName(file).Split('_');
                string protocollo = split[2].Replace(".csv", "");

                List<Dati.RecordFattura> datiFile = InvioSpeseManager.ImportFileCsv(File.ReadAllLines(file), false);
                foreach (Dati.RecordFattura recordFile in datiFile) {
                    recordFile.Protocollo = protocollo;
                }

                dati.AddRange(datiFile);
            }

            return dati;

        }

        /// <summary>
        /// Asks for a date range and a folder, then imports invoices for that range. The archived
        /// records are passed along with them to ImportFattureSylenor. The result is merged into
        /// the list as in btnCarica_Click.
        /// </summary>
        private void btnCaricaFatture_Click(object sender, EventArgs e) {
            List<Dati.RecordFattura> datiNew = null;

            Cursor oldCursor = Cursor.Current;

            try {
                this.btnCarica.Enabled = false;

                string dirSave = InvioSpeseManager.GetDirFatture(((Beans.IPdsUser)sylenor.User).CodiceFiscale);

                FormSceltaDate frmDate = new FormSceltaDate(dirSave);
                if (frmDate.ShowDialog() != DialogResult.OK) {
                    // This return inside the try still runs the finally block, which restores the
                    // cursor and the import button.
                    return;
                }

                DateTime dateFrom = frmDate.DataDa;
                DateTime dateTo = frmDate.DataA;
                dirSave = frmDate.DirSave;

                Cursor.Current = Cursors.WaitCursor;

                List<Dati.RecordFattura> recordStorici = this.CaricaStorico(((Beans.IPdsUser)sylenor.User).CodiceFiscale);
                datiNew = InvioSpeseManager.ImportFattureSylenor(((Beans.IPdsUser)sylenor.User).CodiceFiscale, dateFrom, dateTo, recordStorici, dirSave);

            } catch (Exception ex) {
                Cursor.Current = oldCursor;
                MessageBox.Show(ex.Message, "Avviso", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            } finally {
                Cursor.Current = oldCursor;
                this.btnCarica.Enabled = true;
            }

            List<Dati.RecordFattura> dati = (List<Dati.RecordFattura>)this.recordFatturaBindingSource.DataSource;

            try {
                List<Dati.RecordFattura> mergedDati = this.MergeDati(dati, datiNew);
                this.recordFatturaBindingSource.DataSource = mergedDati;

                this.gbDetail.Enabled = true;
            } catch (Exception ex) {
                MessageBox.Show(ex.Message, "Avviso", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Runs after a dot from the main keyboard or the keypad has been typed. Every dot in the
        /// amount becomes a comma and the caret moves to the end; for example "12." becomes "12,",
        /// which Convert.ToDecimal in SalvaRiga reads under an Italian culture.
        /// </summary>
        private void tbImporto_KeyUp(object sender, KeyEventArgs e) {
            if (e.KeyCode != Keys.OemPeriod && e.KeyCode != Keys.Decimal) {
                return;
            }

            tbImporto.Text = tbImporto.Text.Replace('.', ',');
            tbImporto.Select(tbImporto.Text.Length, 0);

            e.SuppressKeyPress = true;
        }

        /// <summary>
        /// Subscribes before opening the form, so each cancellation chosen there is added to this
        /// list while the modal form is open.
        /// </summary>
        private void btnLocalStory_Click(object sender, EventArgs e) {
            FormStorico frmStorico = new FormStorico(this.sylenor, ((Beans.IPdsUser)sylenor.User).CodiceFiscale);
            frmStorico.OnRecordDaCancellare += storico_OnRecordDaCancellare;
            frmStorico.ShowDialog();
        }


        private void cbConsenso730_CheckStateChanged(object sender, EventArgs e) {
            this.AbilitaCF(this.cbConsenso730.CheckState == CheckState.Checked);
        }

        /// <summary>
        /// Without 730 consent, the citizen's codice fiscale is cleared and cannot be entered or
        /// searched; CheckDatiRiga requires it only with consent.
        /// </summary>
        private void AbilitaCF(bool consenso) {
            this.tbCfCittadino.Enabled = consenso;
            this.btnSearch.Enabled = consenso;

            if (!consenso) {
                this.tbCfCittadino.Text = null;
            }
        }

    }
}
