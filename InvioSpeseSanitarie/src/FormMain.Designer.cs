namespace InvioSpeseSanitarie {
    partial class FormMain {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
            this.btnCarica = new System.Windows.Forms.Button();
            this.btnInvia = new System.Windows.Forms.Button();
            this.gbDatiMedico = new System.Windows.Forms.GroupBox();
            this.panelModifica = new System.Windows.Forms.Panel();
            this.btnAnnullaCredenziali = new System.Windows.Forms.Button();
            this.btnEditCredenziali = new System.Windows.Forms.Button();
            this.lblSmartcard = new System.Windows.Forms.Label();
            this.cbSmartcard = new System.Windows.Forms.CheckBox();
            this.tbCodiceFiscale = new System.Windows.Forms.TextBox();
            this.lCodiceFiscale = new System.Windows.Forms.Label();
            this.tbPiva = new System.Windows.Forms.TextBox();
            this.tbPinCode = new System.Windows.Forms.TextBox();
            this.tbPassword = new System.Windows.Forms.TextBox();
            this.tbUsername = new System.Windows.Forms.TextBox();
            this.lPiva = new System.Windows.Forms.Label();
            this.lPinCode = new System.Windows.Forms.Label();
            this.lPassword = new System.Windows.Forms.Label();
            this.lUsername = new System.Windows.Forms.Label();
            this.dgDati = new System.Windows.Forms.DataGridView();
            this.dataEmissioneDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.numDocumentoDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.operazioneDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TipoSpesa = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cfCittadinoDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.importoDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.pagamentoTracciatoDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.recordFatturaBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnDel = new System.Windows.Forms.Button();
            this.gbDati = new System.Windows.Forms.GroupBox();
            this.btnDelAll = new System.Windows.Forms.Button();
            this.gbDetail = new System.Windows.Forms.GroupBox();
            this.cbBollo = new System.Windows.Forms.CheckBox();
            this.cbTipoIVA = new System.Windows.Forms.ComboBox();
            this.tipoIVABindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.lTipoIva = new System.Windows.Forms.Label();
            this.cbConsenso730 = new System.Windows.Forms.CheckBox();
            this.cbPagamentoTracciato = new System.Windows.Forms.CheckBox();
            this.tbTipoSpesa = new System.Windows.Forms.TextBox();
            this.tbNumDocRimborso = new System.Windows.Forms.TextBox();
            this.tbNumDocumento = new System.Windows.Forms.TextBox();
            this.btnSearch = new System.Windows.Forms.Button();
            this.lNumDocRimborso = new System.Windows.Forms.Label();
            this.dpRimborso = new System.Windows.Forms.DateTimePicker();
            this.lDataRimborso = new System.Windows.Forms.Label();
            this.dpPagamento = new System.Windows.Forms.DateTimePicker();
            this.dpEmissione = new System.Windows.Forms.DateTimePicker();
            this.lDataPagamento = new System.Windows.Forms.Label();
            this.tbImporto = new System.Windows.Forms.TextBox();
            this.lImporto = new System.Windows.Forms.Label();
            this.lTipoSpesa = new System.Windows.Forms.Label();
            this.tbCfCittadino = new System.Windows.Forms.TextBox();
            this.lCfCittadino = new System.Windows.Forms.Label();
            this.lOperazione = new System.Windows.Forms.Label();
            this.cbOperazione = new System.Windows.Forms.ComboBox();
            this.tipoOperazioneBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.lNumDocumento = new System.Windows.Forms.Label();
            this.btnAnnulla = new System.Windows.Forms.Button();
            this.btnSalva = new System.Windows.Forms.Button();
            this.lDataEmissione = new System.Windows.Forms.Label();
            this.ofd = new System.Windows.Forms.OpenFileDialog();
            this.btnStorico = new System.Windows.Forms.Button();
            this.btnHelp = new System.Windows.Forms.Button();
            this.BtnExcel = new System.Windows.Forms.Button();
            this.myTt = new System.Windows.Forms.ToolTip(this.components);
            this.btnCaricaFatture = new System.Windows.Forms.Button();
            this.btnLocalStory = new System.Windows.Forms.Button();
            this.gbDatiMedico.SuspendLayout();
            this.panelModifica.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgDati)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.recordFatturaBindingSource)).BeginInit();
            this.gbDati.SuspendLayout();
            this.gbDetail.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tipoIVABindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tipoOperazioneBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCarica
            // 
            this.btnCarica.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCarica.Image = global::InvioSpeseSanitarie.Properties.Resources.import1;
            this.btnCarica.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnCarica.Location = new System.Drawing.Point(470, 478);
            this.btnCarica.Name = "btnCarica";
            this.btnCarica.Size = new System.Drawing.Size(75, 23);
            this.btnCarica.TabIndex = 0;
            this.btnCarica.Text = "Import";
            this.myTt.SetToolTip(this.btnCarica, " Importa file spese sanitarie da inviare");
            this.btnCarica.UseVisualStyleBackColor = true;
            this.btnCarica.Click += new System.EventHandler(this.btnCarica_Click);
            // 
            // btnInvia
            // 
            this.btnInvia.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnInvia.Image = global::InvioSpeseSanitarie.Properties.Resources.export2;
            this.btnInvia.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnInvia.Location = new System.Drawing.Point(550, 479);
            this.btnInvia.Name = "btnInvia";
            this.btnInvia.Size = new System.Drawing.Size(75, 23);
            this.btnInvia.TabIndex = 1;
            this.btnInvia.Text = "Invia";
            this.myTt.SetToolTip(this.btnInvia, "Invia elenco spese sanitarie");
            this.btnInvia.UseVisualStyleBackColor = true;
            this.btnInvia.Click += new System.EventHandler(this.btnInvia_Click);
            // 
            // gbDatiMedico
            // 
            this.gbDatiMedico.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.gbDatiMedico.Controls.Add(this.panelModifica);
            this.gbDatiMedico.Controls.Add(this.lblSmartcard);
            this.gbDatiMedico.Controls.Add(this.cbSmartcard);
            this.gbDatiMedico.Controls.Add(this.tbCodiceFiscale);
            this.gbDatiMedico.Controls.Add(this.lCodiceFiscale);
            this.gbDatiMedico.Controls.Add(this.tbPiva);
            this.gbDatiMedico.Controls.Add(this.tbPinCode);
            this.gbDatiMedico.Controls.Add(this.tbPassword);
            this.gbDatiMedico.Controls.Add(this.tbUsername);
            this.gbDatiMedico.Controls.Add(this.lPiva);
            this.gbDatiMedico.Controls.Add(this.lPinCode);
            this.gbDatiMedico.Controls.Add(this.lPassword);
            this.gbDatiMedico.Controls.Add(this.lUsername);
            this.gbDatiMedico.Location = new System.Drawing.Point(552, 5);
            this.gbDatiMedico.Name = "gbDatiMedico";
            this.gbDatiMedico.Size = new System.Drawing.Size(266, 290);
            this.gbDatiMedico.TabIndex = 2;
            this.gbDatiMedico.TabStop = false;
            this.gbDatiMedico.Text = "Dati Medico";
            // 
            // panelModifica
            // 
            this.panelModifica.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.panelModifica.Controls.Add(this.btnAnnullaCredenziali);
            this.panelModifica.Controls.Add(this.btnEditCredenziali);
            this.panelModifica.Location = new System.Drawing.Point(6, 227);
            this.panelModifica.Name = "panelModifica";
            this.panelModifica.Size = new System.Drawing.Size(255, 60);
            this.panelModifica.TabIndex = 14;
            this.panelModifica.Visible = false;
            // 
            // btnAnnullaCredenziali
            // 
            this.btnAnnullaCredenziali.Image = global::InvioSpeseSanitarie.Properties.Resources.undo;
            this.btnAnnullaCredenziali.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnAnnullaCredenziali.Location = new System.Drawing.Point(178, 15);
            this.btnAnnullaCredenziali.Name = "btnAnnullaCredenziali";
            this.btnAnnullaCredenziali.Size = new System.Drawing.Size(75, 23);
            this.btnAnnullaCredenziali.TabIndex = 14;
            this.btnAnnullaCredenziali.Text = "  Annulla";
            this.btnAnnullaCredenziali.UseVisualStyleBackColor = true;
            this.btnAnnullaCredenziali.Click += new System.EventHandler(this.btnAnnullaCredenziali_Click);
            // 
            // btnEditCredenziali
            // 
            this.btnEditCredenziali.Image = global::InvioSpeseSanitarie.Properties.Resources.edit;
            this.btnEditCredenziali.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnEditCredenziali.Location = new System.Drawing.Point(100, 15);
            this.btnEditCredenziali.Name = "btnEditCredenziali";
            this.btnEditCredenziali.Size = new System.Drawing.Size(75, 23);
            this.btnEditCredenziali.TabIndex = 13;
            this.btnEditCredenziali.Text = "  Modifica";
            this.btnEditCredenziali.UseVisualStyleBackColor = true;
            this.btnEditCredenziali.Click += new System.EventHandler(this.btnEditCredenziali_Click);
            // 
            // lblSmartcard
            // 
            this.lblSmartcard.AutoSize = true;
            this.lblSmartcard.Location = new System.Drawing.Point(15, 175);
            this.lblSmartcard.Name = "lblSmartcard";
            this.lblSmartcard.Size = new System.Drawing.Size(59, 13);
            this.lblSmartcard.TabIndex = 11;
            this.lblSmartcard.Text = "Smart Card";
            // 
            // cbSmartcard
            // 
            this.cbSmartcard.AutoSize = true;
            this.cbSmartcard.Location = new System.Drawing.Point(80, 175);
            this.cbSmartcard.Name = "cbSmartcard";
            this.cbSmartcard.Size = new System.Drawing.Size(15, 14);
            this.cbSmartcard.TabIndex = 10;
            this.cbSmartcard.UseVisualStyleBackColor = true;
            // 
            // tbCodiceFiscale
            // 
            this.tbCodiceFiscale.Location = new System.Drawing.Point(80, 112);
            this.tbCodiceFiscale.Name = "tbCodiceFiscale";
            this.tbCodiceFiscale.ReadOnly = true;
            this.tbCodiceFiscale.Size = new System.Drawing.Size(175, 20);
            this.tbCodiceFiscale.TabIndex = 9;
            // 
            // lCodiceFiscale
            // 
            this.lCodiceFiscale.AutoSize = true;
            this.lCodiceFiscale.Location = new System.Drawing.Point(15, 115);
            this.lCodiceFiscale.Name = "lCodiceFiscale";
            this.lCodiceFiscale.Size = new System.Drawing.Size(54, 13);
            this.lCodiceFiscale.TabIndex = 8;
            this.lCodiceFiscale.Text = "Cod. Fisc.";
            // 
            // tbPiva
            // 
            this.tbPiva.Location = new System.Drawing.Point(80, 138);
            this.tbPiva.Name = "tbPiva";
            this.tbPiva.ReadOnly = true;
            this.tbPiva.Size = new System.Drawing.Size(175, 20);
            this.tbPiva.TabIndex = 7;
            // 
            // tbPinCode
            // 
            this.tbPinCode.Location = new System.Drawing.Point(80, 82);
            this.tbPinCode.Name = "tbPinCode";
            this.tbPinCode.ReadOnly = true;
            this.tbPinCode.Size = new System.Drawing.Size(175, 20);
            this.tbPinCode.TabIndex = 6;
            // 
            // tbPassword
            // 
            this.tbPassword.Location = new System.Drawing.Point(80, 52);
            this.tbPassword.Name = "tbPassword";
            this.tbPassword.PasswordChar = '*';
            this.tbPassword.ReadOnly = true;
            this.tbPassword.Size = new System.Drawing.Size(175, 20);
            this.tbPassword.TabIndex = 5;
            // 
            // tbUsername
            // 
            this.tbUsername.Location = new System.Drawing.Point(80, 22);
            this.tbUsername.Name = "tbUsername";
            this.tbUsername.ReadOnly = true;
            this.tbUsername.Size = new System.Drawing.Size(175, 20);
            this.tbUsername.TabIndex = 4;
            // 
            // lPiva
            // 
            this.lPiva.AutoSize = true;
            this.lPiva.Location = new System.Drawing.Point(15, 145);
            this.lPiva.Name = "lPiva";
            this.lPiva.Size = new System.Drawing.Size(43, 13);
            this.lPiva.TabIndex = 3;
            this.lPiva.Text = "P.I.V.A.";
            // 
            // lPinCode
            // 
            this.lPinCode.AutoSize = true;
            this.lPinCode.Location = new System.Drawing.Point(15, 85);
            this.lPinCode.Name = "lPinCode";
            this.lPinCode.Size = new System.Drawing.Size(47, 13);
            this.lPinCode.TabIndex = 2;
            this.lPinCode.Text = "PinCode";
            // 
            // lPassword
            // 
            this.lPassword.AutoSize = true;
            this.lPassword.Location = new System.Drawing.Point(15, 55);
            this.lPassword.Name = "lPassword";
            this.lPassword.Size = new System.Drawing.Size(53, 13);
            this.lPassword.TabIndex = 1;
            this.lPassword.Text = "Password";
            // 
            // lUsername
            // 
            this.lUsername.AutoSize = true;
            this.lUsername.Location = new System.Drawing.Point(15, 25);
            this.lUsername.Name = "lUsername";
            this.lUsername.Size = new System.Drawing.Size(55, 13);
            this.lUsername.TabIndex = 0;
            this.lUsername.Text = "Username";
            // 
            // dgDati
            // 
            this.dgDati.AllowUserToAddRows = false;
            this.dgDati.AllowUserToDeleteRows = false;
            this.dgDati.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.dgDati.AutoGenerateColumns = false;
            this.dgDati.CausesValidation = false;
            this.dgDati.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgDati.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataEmissioneDataGridViewTextBoxColumn,
            this.numDocumentoDataGridViewTextBoxColumn,
            this.operazioneDataGridViewTextBoxColumn,
            this.TipoSpesa,
            this.cfCittadinoDataGridViewTextBoxColumn,
            this.importoDataGridViewTextBoxColumn,
            this.pagamentoTracciatoDataGridViewCheckBoxColumn});
            this.dgDati.DataSource = this.recordFatturaBindingSource;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgDati.DefaultCellStyle = dataGridViewCellStyle1;
            this.dgDati.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dgDati.Location = new System.Drawing.Point(5, 19);
            this.dgDati.Name = "dgDati";
            this.dgDati.RowHeadersVisible = false;
            this.dgDati.RowTemplate.Height = 24;
            this.dgDati.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgDati.ShowEditingIcon = false;
            this.dgDati.Size = new System.Drawing.Size(492, 264);
            this.dgDati.TabIndex = 3;
            this.dgDati.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dgDati_CellFormatting);
            this.dgDati.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgDati_DataError);
            this.dgDati.RowValidating += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dgDati_RowValidating);
            this.dgDati.Resize += new System.EventHandler(this.dgDati_Resize);
            // 
            // dataEmissioneDataGridViewTextBoxColumn
            // 
            this.dataEmissioneDataGridViewTextBoxColumn.DataPropertyName = "DataEmissione";
            this.dataEmissioneDataGridViewTextBoxColumn.HeaderText = "Emissione";
            this.dataEmissioneDataGridViewTextBoxColumn.MinimumWidth = 70;
            this.dataEmissioneDataGridViewTextBoxColumn.Name = "dataEmissioneDataGridViewTextBoxColumn";
            this.dataEmissioneDataGridViewTextBoxColumn.Width = 70;
            // 
            // numDocumentoDataGridViewTextBoxColumn
            // 
            this.numDocumentoDataGridViewTextBoxColumn.DataPropertyName = "NumDocumento";
            this.numDocumentoDataGridViewTextBoxColumn.HeaderText = "Documento";
            this.numDocumentoDataGridViewTextBoxColumn.MinimumWidth = 65;
            this.numDocumentoDataGridViewTextBoxColumn.Name = "numDocumentoDataGridViewTextBoxColumn";
            this.numDocumentoDataGridViewTextBoxColumn.Width = 65;
            // 
            // operazioneDataGridViewTextBoxColumn
            // 
            this.operazioneDataGridViewTextBoxColumn.DataPropertyName = "Operazione";
            this.operazioneDataGridViewTextBoxColumn.HeaderText = "Op.";
            this.operazioneDataGridViewTextBoxColumn.MinimumWidth = 35;
            this.operazioneDataGridViewTextBoxColumn.Name = "operazioneDataGridViewTextBoxColumn";
            this.operazioneDataGridViewTextBoxColumn.Width = 35;
            // 
            // TipoSpesa
            // 
            this.TipoSpesa.DataPropertyName = "TipoSpesa";
            this.TipoSpesa.HeaderText = "Tipo";
            this.TipoSpesa.MinimumWidth = 35;
            this.TipoSpesa.Name = "TipoSpesa";
            this.TipoSpesa.Width = 35;
            // 
            // cfCittadinoDataGridViewTextBoxColumn
            // 
            this.cfCittadinoDataGridViewTextBoxColumn.DataPropertyName = "CfCittadino";
            this.cfCittadinoDataGridViewTextBoxColumn.HeaderText = "Cittadino";
            this.cfCittadinoDataGridViewTextBoxColumn.MinimumWidth = 140;
            this.cfCittadinoDataGridViewTextBoxColumn.Name = "cfCittadinoDataGridViewTextBoxColumn";
            this.cfCittadinoDataGridViewTextBoxColumn.Width = 140;
            // 
            // importoDataGridViewTextBoxColumn
            // 
            this.importoDataGridViewTextBoxColumn.DataPropertyName = "Importo";
            dataGridViewCellStyle2.Format = "N2";
            dataGridViewCellStyle2.NullValue = null;
            this.importoDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle2;
            this.importoDataGridViewTextBoxColumn.HeaderText = "Importo";
            this.importoDataGridViewTextBoxColumn.MinimumWidth = 70;
            this.importoDataGridViewTextBoxColumn.Name = "importoDataGridViewTextBoxColumn";
            this.importoDataGridViewTextBoxColumn.Width = 70;
            // 
            // pagamentoTracciatoDataGridViewCheckBoxColumn
            // 
            this.pagamentoTracciatoDataGridViewCheckBoxColumn.DataPropertyName = "PagamentoTracciato";
            this.pagamentoTracciatoDataGridViewCheckBoxColumn.HeaderText = "P.T.";
            this.pagamentoTracciatoDataGridViewCheckBoxColumn.MinimumWidth = 40;
            this.pagamentoTracciatoDataGridViewCheckBoxColumn.Name = "pagamentoTracciatoDataGridViewCheckBoxColumn";
            this.pagamentoTracciatoDataGridViewCheckBoxColumn.Width = 40;
            // 
            // recordFatturaBindingSource
            // 
            this.recordFatturaBindingSource.DataSource = typeof(InvioSpeseSanitarie.Dati.RecordFattura);
            this.recordFatturaBindingSource.CurrentChanged += new System.EventHandler(this.recordFatturaBindingSource_CurrentChanged);
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAdd.Image = global::InvioSpeseSanitarie.Properties.Resources.add2;
            this.btnAdd.Location = new System.Drawing.Point(500, 90);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(28, 23);
            this.btnAdd.TabIndex = 4;
            this.myTt.SetToolTip(this.btnAdd, "Inserisce spesa sanitaria");
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnDel
            // 
            this.btnDel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDel.Image = global::InvioSpeseSanitarie.Properties.Resources.delete2;
            this.btnDel.Location = new System.Drawing.Point(500, 119);
            this.btnDel.Name = "btnDel";
            this.btnDel.Size = new System.Drawing.Size(28, 23);
            this.btnDel.TabIndex = 5;
            this.myTt.SetToolTip(this.btnDel, "Cancella spesa sanitaria");
            this.btnDel.UseVisualStyleBackColor = true;
            this.btnDel.Click += new System.EventHandler(this.btnDel_Click);
            // 
            // gbDati
            // 
            this.gbDati.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.gbDati.Controls.Add(this.btnDelAll);
            this.gbDati.Controls.Add(this.dgDati);
            this.gbDati.Controls.Add(this.btnAdd);
            this.gbDati.Controls.Add(this.btnDel);
            this.gbDati.Location = new System.Drawing.Point(12, 5);
            this.gbDati.Name = "gbDati";
            this.gbDati.Size = new System.Drawing.Size(534, 290);
            this.gbDati.TabIndex = 6;
            this.gbDati.TabStop = false;
            this.gbDati.Text = "Dati";
            // 
            // btnDelAll
            // 
            this.btnDelAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDelAll.Image = global::InvioSpeseSanitarie.Properties.Resources.selection_delete;
            this.btnDelAll.Location = new System.Drawing.Point(500, 204);
            this.btnDelAll.Name = "btnDelAll";
            this.btnDelAll.Size = new System.Drawing.Size(28, 23);
            this.btnDelAll.TabIndex = 6;
            this.myTt.SetToolTip(this.btnDelAll, "Elimina elenco spese sanitarie");
            this.btnDelAll.UseVisualStyleBackColor = true;
            this.btnDelAll.Click += new System.EventHandler(this.btnDelAll_Click);
            // 
            // gbDetail
            // 
            this.gbDetail.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.gbDetail.Controls.Add(this.cbBollo);
            this.gbDetail.Controls.Add(this.cbTipoIVA);
            this.gbDetail.Controls.Add(this.lTipoIva);
            this.gbDetail.Controls.Add(this.cbConsenso730);
            this.gbDetail.Controls.Add(this.cbPagamentoTracciato);
            this.gbDetail.Controls.Add(this.tbTipoSpesa);
            this.gbDetail.Controls.Add(this.tbNumDocRimborso);
            this.gbDetail.Controls.Add(this.tbNumDocumento);
            this.gbDetail.Controls.Add(this.btnSearch);
            this.gbDetail.Controls.Add(this.lNumDocRimborso);
            this.gbDetail.Controls.Add(this.dpRimborso);
            this.gbDetail.Controls.Add(this.lDataRimborso);
            this.gbDetail.Controls.Add(this.dpPagamento);
            this.gbDetail.Controls.Add(this.dpEmissione);
            this.gbDetail.Controls.Add(this.lDataPagamento);
            this.gbDetail.Controls.Add(this.tbImporto);
            this.gbDetail.Controls.Add(this.lImporto);
            this.gbDetail.Controls.Add(this.lTipoSpesa);
            this.gbDetail.Controls.Add(this.tbCfCittadino);
            this.gbDetail.Controls.Add(this.lCfCittadino);
            this.gbDetail.Controls.Add(this.lOperazione);
            this.gbDetail.Controls.Add(this.cbOperazione);
            this.gbDetail.Controls.Add(this.lNumDocumento);
            this.gbDetail.Controls.Add(this.btnAnnulla);
            this.gbDetail.Controls.Add(this.btnSalva);
            this.gbDetail.Controls.Add(this.lDataEmissione);
            this.gbDetail.Location = new System.Drawing.Point(13, 294);
            this.gbDetail.Name = "gbDetail";
            this.gbDetail.Size = new System.Drawing.Size(805, 178);
            this.gbDetail.TabIndex = 7;
            this.gbDetail.TabStop = false;
            this.gbDetail.Text = "Gestione spese sanitarie";
            // 
            // cbBollo
            // 
            this.cbBollo.AutoSize = true;
            this.cbBollo.CausesValidation = false;
            this.cbBollo.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cbBollo.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.recordFatturaBindingSource, "Bollo", true));
            this.cbBollo.Location = new System.Drawing.Point(293, 124);
            this.cbBollo.Name = "cbBollo";
            this.cbBollo.Size = new System.Drawing.Size(49, 17);
            this.cbBollo.TabIndex = 30;
            this.cbBollo.Text = "Bollo";
            this.cbBollo.UseVisualStyleBackColor = true;
            // 
            // cbTipoIVA
            // 
            this.cbTipoIVA.CausesValidation = false;
            this.cbTipoIVA.DataBindings.Add(new System.Windows.Forms.Binding("SelectedValue", this.recordFatturaBindingSource, "TipoIVA", true));
            this.cbTipoIVA.DataSource = this.tipoIVABindingSource;
            this.cbTipoIVA.DisplayMember = "Descrizione";
            this.cbTipoIVA.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTipoIVA.FormattingEnabled = true;
            this.cbTipoIVA.Location = new System.Drawing.Point(133, 121);
            this.cbTipoIVA.Name = "cbTipoIVA";
            this.cbTipoIVA.Size = new System.Drawing.Size(151, 21);
            this.cbTipoIVA.TabIndex = 29;
            this.cbTipoIVA.ValueMember = "Codice";
            // 
            // tipoIVABindingSource
            // 
            this.tipoIVABindingSource.DataSource = typeof(InvioSpeseSanitarie.Dati.TipoIVA);
            // 
            // lTipoIva
            // 
            this.lTipoIva.AutoSize = true;
            this.lTipoIva.Location = new System.Drawing.Point(99, 125);
            this.lTipoIva.Name = "lTipoIva";
            this.lTipoIva.Size = new System.Drawing.Size(24, 13);
            this.lTipoIva.TabIndex = 28;
            this.lTipoIva.Text = "IVA";
            // 
            // cbConsenso730
            // 
            this.cbConsenso730.AutoSize = true;
            this.cbConsenso730.CausesValidation = false;
            this.cbConsenso730.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cbConsenso730.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.recordFatturaBindingSource, "Consenso730", true));
            this.cbConsenso730.Location = new System.Drawing.Point(42, 68);
            this.cbConsenso730.Name = "cbConsenso730";
            this.cbConsenso730.Size = new System.Drawing.Size(94, 17);
            this.cbConsenso730.TabIndex = 27;
            this.cbConsenso730.Text = "Consenso 730";
            this.cbConsenso730.UseVisualStyleBackColor = true;
            this.cbConsenso730.CheckStateChanged += new System.EventHandler(this.cbConsenso730_CheckStateChanged);
            // 
            // cbPagamentoTracciato
            // 
            this.cbPagamentoTracciato.AutoSize = true;
            this.cbPagamentoTracciato.CausesValidation = false;
            this.cbPagamentoTracciato.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cbPagamentoTracciato.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.recordFatturaBindingSource, "PagamentoTracciato", true));
            this.cbPagamentoTracciato.Location = new System.Drawing.Point(464, 96);
            this.cbPagamentoTracciato.Name = "cbPagamentoTracciato";
            this.cbPagamentoTracciato.Size = new System.Drawing.Size(128, 17);
            this.cbPagamentoTracciato.TabIndex = 26;
            this.cbPagamentoTracciato.Text = "Pagamento Tracciato";
            this.cbPagamentoTracciato.UseVisualStyleBackColor = true;
            // 
            // tbTipoSpesa
            // 
            this.tbTipoSpesa.CausesValidation = false;
            this.tbTipoSpesa.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.recordFatturaBindingSource, "TipoSpesa", true));
            this.tbTipoSpesa.Location = new System.Drawing.Point(320, 15);
            this.tbTipoSpesa.MaxLength = 2;
            this.tbTipoSpesa.Name = "tbTipoSpesa";
            this.tbTipoSpesa.ReadOnly = true;
            this.tbTipoSpesa.Size = new System.Drawing.Size(69, 20);
            this.tbTipoSpesa.TabIndex = 25;
            // 
            // tbNumDocRimborso
            // 
            this.tbNumDocRimborso.CausesValidation = false;
            this.tbNumDocRimborso.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.recordFatturaBindingSource, "NumDocumentoRimborso", true));
            this.tbNumDocRimborso.Location = new System.Drawing.Point(328, 149);
            this.tbNumDocRimborso.MaxLength = 20;
            this.tbNumDocRimborso.Name = "tbNumDocRimborso";
            this.tbNumDocRimborso.Size = new System.Drawing.Size(175, 20);
            this.tbNumDocRimborso.TabIndex = 8;
            // 
            // tbNumDocumento
            // 
            this.tbNumDocumento.CausesValidation = false;
            this.tbNumDocumento.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.recordFatturaBindingSource, "NumDocumento", true));
            this.tbNumDocumento.Location = new System.Drawing.Point(312, 40);
            this.tbNumDocumento.MaxLength = 20;
            this.tbNumDocumento.Name = "tbNumDocumento";
            this.tbNumDocumento.Size = new System.Drawing.Size(154, 20);
            this.tbNumDocumento.TabIndex = 2;
            // 
            // btnSearch
            // 
            this.btnSearch.Image = global::InvioSpeseSanitarie.Properties.Resources.view;
            this.btnSearch.Location = new System.Drawing.Point(409, 65);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(28, 23);
            this.btnSearch.TabIndex = 24;
            this.btnSearch.UseVisualStyleBackColor = true;
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // lNumDocRimborso
            // 
            this.lNumDocRimborso.AutoSize = true;
            this.lNumDocRimborso.Location = new System.Drawing.Point(230, 152);
            this.lNumDocRimborso.Name = "lNumDocRimborso";
            this.lNumDocRimborso.Size = new System.Drawing.Size(91, 13);
            this.lNumDocRimborso.TabIndex = 22;
            this.lNumDocRimborso.Text = "N. Doc. Rimborso";
            // 
            // dpRimborso
            // 
            this.dpRimborso.CausesValidation = false;
            this.dpRimborso.CustomFormat = "dd/MM/yyyy";
            this.dpRimborso.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.recordFatturaBindingSource, "DataEmissioneRimborso", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, System.DateTime.Today));
            this.dpRimborso.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dpRimborso.Location = new System.Drawing.Point(96, 149);
            this.dpRimborso.Name = "dpRimborso";
            this.dpRimborso.Size = new System.Drawing.Size(122, 20);
            this.dpRimborso.TabIndex = 7;
            // 
            // lDataRimborso
            // 
            this.lDataRimborso.AutoSize = true;
            this.lDataRimborso.Location = new System.Drawing.Point(10, 152);
            this.lDataRimborso.Name = "lDataRimborso";
            this.lDataRimborso.Size = new System.Drawing.Size(77, 13);
            this.lDataRimborso.TabIndex = 20;
            this.lDataRimborso.Text = "Data Rimborso";
            // 
            // dpPagamento
            // 
            this.dpPagamento.CausesValidation = false;
            this.dpPagamento.CustomFormat = "dd/MM/yyyy";
            this.dpPagamento.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.recordFatturaBindingSource, "DataPagamento", true));
            this.dpPagamento.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dpPagamento.Location = new System.Drawing.Point(329, 93);
            this.dpPagamento.Name = "dpPagamento";
            this.dpPagamento.Size = new System.Drawing.Size(125, 20);
            this.dpPagamento.TabIndex = 6;
            // 
            // dpEmissione
            // 
            this.dpEmissione.CausesValidation = false;
            this.dpEmissione.CustomFormat = "dd/MM/yyyy";
            this.dpEmissione.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.recordFatturaBindingSource, "DataEmissione", true));
            this.dpEmissione.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dpEmissione.Location = new System.Drawing.Point(96, 40);
            this.dpEmissione.Name = "dpEmissione";
            this.dpEmissione.Size = new System.Drawing.Size(122, 20);
            this.dpEmissione.TabIndex = 1;
            // 
            // lDataPagamento
            // 
            this.lDataPagamento.AutoSize = true;
            this.lDataPagamento.Location = new System.Drawing.Point(235, 96);
            this.lDataPagamento.Name = "lDataPagamento";
            this.lDataPagamento.Size = new System.Drawing.Size(87, 13);
            this.lDataPagamento.TabIndex = 16;
            this.lDataPagamento.Text = "Data Pagamento";
            // 
            // tbImporto
            // 
            this.tbImporto.CausesValidation = false;
            this.tbImporto.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.recordFatturaBindingSource, "Importo", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "N2"));
            this.tbImporto.Location = new System.Drawing.Point(133, 93);
            this.tbImporto.Name = "tbImporto";
            this.tbImporto.Size = new System.Drawing.Size(100, 20);
            this.tbImporto.TabIndex = 5;
            this.tbImporto.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tbImporto_KeyUp);
            // 
            // lImporto
            // 
            this.lImporto.AutoSize = true;
            this.lImporto.Location = new System.Drawing.Point(7, 91);
            this.lImporto.Name = "lImporto";
            this.lImporto.Size = new System.Drawing.Size(125, 26);
            this.lImporto.TabIndex = 13;
            this.lImporto.Text = "Importo Totale\r\n(con IVA ed event. Bollo)";
            // 
            // lTipoSpesa
            // 
            this.lTipoSpesa.AutoSize = true;
            this.lTipoSpesa.Location = new System.Drawing.Point(255, 17);
            this.lTipoSpesa.Name = "lTipoSpesa";
            this.lTipoSpesa.Size = new System.Drawing.Size(61, 13);
            this.lTipoSpesa.TabIndex = 11;
            this.lTipoSpesa.Text = "Tipo Spesa";
            // 
            // tbCfCittadino
            // 
            this.tbCfCittadino.CausesValidation = false;
            this.tbCfCittadino.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.tbCfCittadino.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.recordFatturaBindingSource, "CfCittadino", true));
            this.tbCfCittadino.Location = new System.Drawing.Point(248, 65);
            this.tbCfCittadino.Name = "tbCfCittadino";
            this.tbCfCittadino.Size = new System.Drawing.Size(153, 20);
            this.tbCfCittadino.TabIndex = 3;
            // 
            // lCfCittadino
            // 
            this.lCfCittadino.AutoSize = true;
            this.lCfCittadino.Location = new System.Drawing.Point(141, 68);
            this.lCfCittadino.Name = "lCfCittadino";
            this.lCfCittadino.Size = new System.Drawing.Size(95, 13);
            this.lCfCittadino.TabIndex = 9;
            this.lCfCittadino.Text = "Cod.Fisc. Cittadino";
            // 
            // lOperazione
            // 
            this.lOperazione.AutoSize = true;
            this.lOperazione.Location = new System.Drawing.Point(10, 17);
            this.lOperazione.Name = "lOperazione";
            this.lOperazione.Size = new System.Drawing.Size(61, 13);
            this.lOperazione.TabIndex = 8;
            this.lOperazione.Text = "Operazione";
            // 
            // cbOperazione
            // 
            this.cbOperazione.CausesValidation = false;
            this.cbOperazione.DataBindings.Add(new System.Windows.Forms.Binding("SelectedValue", this.recordFatturaBindingSource, "Operazione", true));
            this.cbOperazione.DataSource = this.tipoOperazioneBindingSource;
            this.cbOperazione.DisplayMember = "Descrizione";
            this.cbOperazione.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbOperazione.FormattingEnabled = true;
            this.cbOperazione.Location = new System.Drawing.Point(96, 15);
            this.cbOperazione.Name = "cbOperazione";
            this.cbOperazione.Size = new System.Drawing.Size(151, 21);
            this.cbOperazione.TabIndex = 0;
            this.cbOperazione.ValueMember = "Codice";
            this.cbOperazione.SelectedValueChanged += new System.EventHandler(this.cbOperazione_SelectedValueChanged);
            // 
            // tipoOperazioneBindingSource
            // 
            this.tipoOperazioneBindingSource.DataSource = typeof(InvioSpeseSanitarie.Dati.TipoOperazione);
            // 
            // lNumDocumento
            // 
            this.lNumDocumento.AutoSize = true;
            this.lNumDocumento.Location = new System.Drawing.Point(230, 45);
            this.lNumDocumento.Name = "lNumDocumento";
            this.lNumDocumento.Size = new System.Drawing.Size(76, 13);
            this.lNumDocumento.TabIndex = 5;
            this.lNumDocumento.Text = "N. Documento";
            // 
            // btnAnnulla
            // 
            this.btnAnnulla.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAnnulla.CausesValidation = false;
            this.btnAnnulla.Image = global::InvioSpeseSanitarie.Properties.Resources.undo;
            this.btnAnnulla.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnAnnulla.Location = new System.Drawing.Point(719, 66);
            this.btnAnnulla.Name = "btnAnnulla";
            this.btnAnnulla.Size = new System.Drawing.Size(75, 23);
            this.btnAnnulla.TabIndex = 10;
            this.btnAnnulla.Text = "  Annulla";
            this.btnAnnulla.UseVisualStyleBackColor = true;
            this.btnAnnulla.Click += new System.EventHandler(this.btnAnnulla_Click);
            // 
            // btnSalva
            // 
            this.btnSalva.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSalva.Image = global::InvioSpeseSanitarie.Properties.Resources.check2;
            this.btnSalva.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSalva.Location = new System.Drawing.Point(719, 37);
            this.btnSalva.Name = "btnSalva";
            this.btnSalva.Size = new System.Drawing.Size(75, 23);
            this.btnSalva.TabIndex = 9;
            this.btnSalva.Text = "Salva";
            this.btnSalva.UseVisualStyleBackColor = true;
            this.btnSalva.Click += new System.EventHandler(this.btnSalva_Click);
            // 
            // lDataEmissione
            // 
            this.lDataEmissione.AutoSize = true;
            this.lDataEmissione.Location = new System.Drawing.Point(10, 45);
            this.lDataEmissione.Name = "lDataEmissione";
            this.lDataEmissione.Size = new System.Drawing.Size(80, 13);
            this.lDataEmissione.TabIndex = 1;
            this.lDataEmissione.Text = "Data Emissione";
            // 
            // ofd
            // 
            this.ofd.Filter = "Excel 97-2003 Files|*.xls|Excel 2007 Files|*.xlsx|CSV Files|*.csv";
            // 
            // btnStorico
            // 
            this.btnStorico.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnStorico.Image = global::InvioSpeseSanitarie.Properties.Resources.document_find;
            this.btnStorico.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnStorico.Location = new System.Drawing.Point(740, 479);
            this.btnStorico.Name = "btnStorico";
            this.btnStorico.Size = new System.Drawing.Size(80, 23);
            this.btnStorico.TabIndex = 8;
            this.btnStorico.Text = "Storico";
            this.myTt.SetToolTip(this.btnStorico, "Esito delle spese sanitarie inviate");
            this.btnStorico.UseVisualStyleBackColor = true;
            this.btnStorico.Click += new System.EventHandler(this.btnStorico_Click);
            // 
            // btnHelp
            // 
            this.btnHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnHelp.FlatAppearance.BorderSize = 0;
            this.btnHelp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnHelp.Image = global::InvioSpeseSanitarie.Properties.Resources.help2;
            this.btnHelp.Location = new System.Drawing.Point(18, 479);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(20, 20);
            this.btnHelp.TabIndex = 9;
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // BtnExcel
            // 
            this.BtnExcel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnExcel.Image = global::InvioSpeseSanitarie.Properties.Resources.excel;
            this.BtnExcel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.BtnExcel.Location = new System.Drawing.Point(280, 479);
            this.BtnExcel.Name = "BtnExcel";
            this.BtnExcel.Size = new System.Drawing.Size(75, 23);
            this.BtnExcel.TabIndex = 10;
            this.BtnExcel.Text = "Esempio";
            this.BtnExcel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.myTt.SetToolTip(this.BtnExcel, "Download tracciato record: file da importare");
            this.BtnExcel.UseVisualStyleBackColor = true;
            this.BtnExcel.Click += new System.EventHandler(this.BtnExcel_Click);
            // 
            // btnCaricaFatture
            // 
            this.btnCaricaFatture.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCaricaFatture.Image = global::InvioSpeseSanitarie.Properties.Resources.index;
            this.btnCaricaFatture.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnCaricaFatture.Location = new System.Drawing.Point(390, 479);
            this.btnCaricaFatture.Name = "btnCaricaFatture";
            this.btnCaricaFatture.Size = new System.Drawing.Size(75, 23);
            this.btnCaricaFatture.TabIndex = 11;
            this.btnCaricaFatture.Text = "  Fatture";
            this.myTt.SetToolTip(this.btnCaricaFatture, "Importa fatture da SyleNor");
            this.btnCaricaFatture.UseVisualStyleBackColor = true;
            this.btnCaricaFatture.Click += new System.EventHandler(this.btnCaricaFatture_Click);
            // 
            // btnLocalStory
            // 
            this.btnLocalStory.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnLocalStory.Image = global::InvioSpeseSanitarie.Properties.Resources.folder2_blue;
            this.btnLocalStory.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnLocalStory.Location = new System.Drawing.Point(660, 479);
            this.btnLocalStory.Name = "btnLocalStory";
            this.btnLocalStory.Size = new System.Drawing.Size(75, 23);
            this.btnLocalStory.TabIndex = 12;
            this.btnLocalStory.Text = "  Archivio";
            this.myTt.SetToolTip(this.btnLocalStory, "Mostra spese sanitarie inviate");
            this.btnLocalStory.UseVisualStyleBackColor = true;
            this.btnLocalStory.Click += new System.EventHandler(this.btnLocalStory_Click);
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(830, 512);
            this.Controls.Add(this.btnLocalStory);
            this.Controls.Add(this.btnCaricaFatture);
            this.Controls.Add(this.BtnExcel);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.btnStorico);
            this.Controls.Add(this.gbDetail);
            this.Controls.Add(this.gbDati);
            this.Controls.Add(this.gbDatiMedico);
            this.Controls.Add(this.btnInvia);
            this.Controls.Add(this.btnCarica);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(846, 550);
            this.Name = "FormMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Invio Spese Sanitarie al MEF";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMain_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormMain_FormClosed);
            this.Load += new System.EventHandler(this.FormMain_Load);
            this.Shown += new System.EventHandler(this.FormMain_Shown);
            this.gbDatiMedico.ResumeLayout(false);
            this.gbDatiMedico.PerformLayout();
            this.panelModifica.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgDati)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.recordFatturaBindingSource)).EndInit();
            this.gbDati.ResumeLayout(false);
            this.gbDetail.ResumeLayout(false);
            this.gbDetail.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tipoIVABindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tipoOperazioneBindingSource)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Button btnCarica;
        private System.Windows.Forms.Button btnInvia;
        private System.Windows.Forms.GroupBox gbDatiMedico;
        private System.Windows.Forms.Label lPiva;
        private System.Windows.Forms.Label lPinCode;
        private System.Windows.Forms.Label lPassword;
        private System.Windows.Forms.Label lUsername;
        private System.Windows.Forms.TextBox tbPiva;
        private System.Windows.Forms.TextBox tbPinCode;
        private System.Windows.Forms.TextBox tbPassword;
        private System.Windows.Forms.TextBox tbUsername;
        private System.Windows.Forms.DataGridView dgDati;
        private System.Windows.Forms.BindingSource recordFatturaBindingSource;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnDel;
        private System.Windows.Forms.GroupBox gbDati;
        private System.Windows.Forms.GroupBox gbDetail;
        private System.Windows.Forms.Label lDataEmissione;
        private System.Windows.Forms.Button btnAnnulla;
        private System.Windows.Forms.Button btnSalva;
        private System.Windows.Forms.Label lNumDocumento;
        private System.Windows.Forms.Label lOperazione;
        private System.Windows.Forms.ComboBox cbOperazione;
        private System.Windows.Forms.BindingSource tipoOperazioneBindingSource;
        private System.Windows.Forms.TextBox tbCfCittadino;
        private System.Windows.Forms.Label lCfCittadino;
        private System.Windows.Forms.Label lTipoSpesa;
        private System.Windows.Forms.TextBox tbImporto;
        private System.Windows.Forms.Label lImporto;
        private System.Windows.Forms.Label lDataPagamento;
        private System.Windows.Forms.TextBox tbCodiceFiscale;
        private System.Windows.Forms.Label lCodiceFiscale;
        private System.Windows.Forms.DateTimePicker dpEmissione;
        private System.Windows.Forms.DateTimePicker dpPagamento;
        private System.Windows.Forms.OpenFileDialog ofd;
        private System.Windows.Forms.DateTimePicker dpRimborso;
        private System.Windows.Forms.Label lDataRimborso;
        private System.Windows.Forms.Label lNumDocRimborso;
        private System.Windows.Forms.Button btnDelAll;
        private System.Windows.Forms.Button btnStorico;
        private System.Windows.Forms.Button btnSearch;
        private System.Windows.Forms.Button btnHelp;
        private System.Windows.Forms.TextBox tbNumDocumento;
        private System.Windows.Forms.TextBox tbNumDocRimborso;
        private System.Windows.Forms.Button BtnExcel;
        private System.Windows.Forms.ToolTip myTt;
        private System.Windows.Forms.Label lblSmartcard;
        private System.Windows.Forms.CheckBox cbSmartcard;
        private System.Windows.Forms.Panel panelModifica;
        private System.Windows.Forms.Button btnAnnullaCredenziali;
        private System.Windows.Forms.Button btnEditCredenziali;
        private System.Windows.Forms.Button btnCaricaFatture;
        private System.Windows.Forms.TextBox tbTipoSpesa;
        private System.Windows.Forms.Button btnLocalStory;
        private System.Windows.Forms.CheckBox cbPagamentoTracciato;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataEmissioneDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn numDocumentoDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn operazioneDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn TipoSpesa;
        private System.Windows.Forms.DataGridViewTextBoxColumn cfCittadinoDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn importoDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn pagamentoTracciatoDataGridViewCheckBoxColumn;
        private System.Windows.Forms.CheckBox cbConsenso730;
        private System.Windows.Forms.CheckBox cbBollo;
        private System.Windows.Forms.ComboBox cbTipoIVA;
        private System.Windows.Forms.Label lTipoIva;
        private System.Windows.Forms.BindingSource tipoIVABindingSource;
    }
}
