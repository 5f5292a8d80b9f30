namespace InvioSpeseSanitarie
{
    partial class FormEsitoInvioDati
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormEsitoInvioDati));
            this.dpDataDa = new System.Windows.Forms.DateTimePicker();
            this.dpDataA = new System.Windows.Forms.DateTimePicker();
            this.lDataDa = new System.Windows.Forms.Label();
            this.lDataA = new System.Windows.Forms.Label();
            this.btnSearch = new System.Windows.Forms.Button();
            this.dgEsitoInvii = new System.Windows.Forms.DataGridView();
            this.protocolloDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataInvioDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.statoDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.descrizioneDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.inviatiDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.accoltiDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.warningsDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.erroriDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColDett = new System.Windows.Forms.DataGridViewButtonColumn();
            this.ColPdf = new System.Windows.Forms.DataGridViewButtonColumn();
            this.esitoInvioBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.sfd = new System.Windows.Forms.SaveFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.dgEsitoInvii)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.esitoInvioBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // dpDataDa
            // 
            this.dpDataDa.CustomFormat = "dd/MM/yyyy";
            this.dpDataDa.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dpDataDa.Location = new System.Drawing.Point(68, 9);
            this.dpDataDa.Name = "dpDataDa";
            this.dpDataDa.Size = new System.Drawing.Size(111, 20);
            this.dpDataDa.TabIndex = 0;
            // 
            // dpDataA
            // 
            this.dpDataA.CustomFormat = "dd/MM/yyyy";
            this.dpDataA.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dpDataA.Location = new System.Drawing.Point(234, 9);
            this.dpDataA.Name = "dpDataA";
            this.dpDataA.Size = new System.Drawing.Size(112, 20);
            this.dpDataA.TabIndex = 1;
            // 
            // lDataDa
            // 
            this.lDataDa.AutoSize = true;
            this.lDataDa.Location = new System.Drawing.Point(12, 9);
            this.lDataDa.Name = "lDataDa";
            this.lDataDa.Size = new System.Drawing.Size(50, 13);
            this.lDataDa.TabIndex = 2;
            this.lDataDa.Text = "Da Data:";
            // 
            // lDataA
            // 
            this.lDataA.AutoSize = true;
            this.lDataA.Location = new System.Drawing.Point(185, 9);
            this.lDataA.Name = "lDataA";
            this.lDataA.Size = new System.Drawing.Size(43, 13);
            this.lDataA.TabIndex = 3;
            this.lDataA.Text = "A Data:";
            // 
            // btnSearch
            // 
            this.btnSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSearch.Image = global::InvioSpeseSanitarie.Properties.Resources.document_find;
            this.btnSearch.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSearch.Location = new System.Drawing.Point(897, 6);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(75, 23);
            this.btnSearch.TabIndex = 4;
            this.btnSearch.Text = "Cerca";
            this.btnSearch.UseVisualStyleBackColor = true;
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // dgEsitoInvii
            // 
            this.dgEsitoInvii.AllowUserToAddRows = false;
            this.dgEsitoInvii.AllowUserToDeleteRows = false;
            this.dgEsitoInvii.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgEsitoInvii.AutoGenerateColumns = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgEsitoInvii.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgEsitoInvii.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgEsitoInvii.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.protocolloDataGridViewTextBoxColumn,
            this.dataInvioDataGridViewTextBoxColumn,
            this.statoDataGridViewTextBoxColumn,
            this.descrizioneDataGridViewTextBoxColumn,
            this.inviatiDataGridViewTextBoxColumn,
            this.accoltiDataGridViewTextBoxColumn,
            this.warningsDataGridViewTextBoxColumn,
            this.erroriDataGridViewTextBoxColumn,
            this.ColDett,
            this.ColPdf});
            this.dgEsitoInvii.DataSource = this.esitoInvioBindingSource;
            this.dgEsitoInvii.Location = new System.Drawing.Point(12, 56);
            this.dgEsitoInvii.Name = "dgEsitoInvii";
            this.dgEsitoInvii.ReadOnly = true;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgEsitoInvii.RowHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dgEsitoInvii.RowHeadersVisible = false;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dgEsitoInvii.RowsDefaultCellStyle = dataGridViewCellStyle3;
            this.dgEsitoInvii.Size = new System.Drawing.Size(959, 323);
            this.dgEsitoInvii.TabIndex = 5;
            this.dgEsitoInvii.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgEsitoInvii_CellContentClick);
            this.dgEsitoInvii.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.dgEsitoInvii_CellPainting);
            this.dgEsitoInvii.Resize += new System.EventHandler(this.dgEsitoInvii_Resize);
            // 
            // protocolloDataGridViewTextBoxColumn
            // 
            this.protocolloDataGridViewTextBoxColumn.DataPropertyName = "Protocollo";
            this.protocolloDataGridViewTextBoxColumn.HeaderText = "Protocollo";
            this.protocolloDataGridViewTextBoxColumn.MinimumWidth = 150;
            this.protocolloDataGridViewTextBoxColumn.Name = "protocolloDataGridViewTextBoxColumn";
            this.protocolloDataGridViewTextBoxColumn.ReadOnly = true;
            this.protocolloDataGridViewTextBoxColumn.Width = 150;
            // 
            // dataInvioDataGridViewTextBoxColumn
            // 
            this.dataInvioDataGridViewTextBoxColumn.DataPropertyName = "DataInvio";
            this.dataInvioDataGridViewTextBoxColumn.HeaderText = "Data Invio";
            this.dataInvioDataGridViewTextBoxColumn.MinimumWidth = 100;
            this.dataInvioDataGridViewTextBoxColumn.Name = "dataInvioDataGridViewTextBoxColumn";
            this.dataInvioDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // statoDataGridViewTextBoxColumn
            // 
            this.statoDataGridViewTextBoxColumn.DataPropertyName = "Stato";
            this.statoDataGridViewTextBoxColumn.HeaderText = "Stato";
            this.statoDataGridViewTextBoxColumn.MinimumWidth = 50;
            this.statoDataGridViewTextBoxColumn.Name = "statoDataGridViewTextBoxColumn";
            this.statoDataGridViewTextBoxColumn.ReadOnly = true;
            this.statoDataGridViewTextBoxColumn.Width = 50;
            // 
            // descrizioneDataGridViewTextBoxColumn
            // 
            this.descrizioneDataGridViewTextBoxColumn.DataPropertyName = "Descrizione";
            this.descrizioneDataGridViewTextBoxColumn.HeaderText = "Descrizione";
            this.descrizioneDataGridViewTextBoxColumn.MinimumWidth = 150;
            this.descrizioneDataGridViewTextBoxColumn.Name = "descrizioneDataGridViewTextBoxColumn";
            this.descrizioneDataGridViewTextBoxColumn.ReadOnly = true;
            this.descrizioneDataGridViewTextBoxColumn.Width = 150;
            // 
            // inviatiDataGridViewTextBoxColumn
            // 
            this.inviatiDataGridViewTextBoxColumn.DataPropertyName = "Inviati";
            this.inviatiDataGridViewTextBoxColumn.HeaderText = "Inviati";
            this.inviatiDataGridViewTextBoxColumn.MinimumWidth = 50;
            this.inviatiDataGridViewTextBoxColumn.Name = "inviatiDataGridViewTextBoxColumn";
            this.inviatiDataGridViewTextBoxColumn.ReadOnly = true;
            this.inviatiDataGridViewTextBoxColumn.Width = 50;
            // 
            // accoltiDataGridViewTextBoxColumn
            // 
            this.accoltiDataGridViewTextBoxColumn.DataPropertyName = "Accolti";
            this.accoltiDataGridViewTextBoxColumn.HeaderText = "Accolti";
            this.accoltiDataGridViewTextBoxColumn.MinimumWidth = 50;
            this.accoltiDataGridViewTextBoxColumn.Name = "accoltiDataGridViewTextBoxColumn";
            this.accoltiDataGridViewTextBoxColumn.ReadOnly = true;
            this.accoltiDataGridViewTextBoxColumn.Width = 50;
            // 
            // warningsDataGridViewTextBoxColumn
            // 
            this.warningsDataGridViewTextBoxColumn.DataPropertyName = "Warnings";
            this.warningsDataGridViewTextBoxColumn.HeaderText = "Warnings";
            this.warningsDataGridViewTextBoxColumn.MinimumWidth = 50;
            this.warningsDataGridViewTextBoxColumn.Name = "warningsDataGridViewTextBoxColumn";
            this.warningsDataGridViewTextBoxColumn.ReadOnly = true;
            this.warningsDataGridViewTextBoxColumn.Width = 55;
            // 
            // erroriDataGridViewTextBoxColumn
            // 
            this.erroriDataGridViewTextBoxColumn.DataPropertyName = "Errori";
            this.erroriDataGridViewTextBoxColumn.HeaderText = "Errori";
            this.erroriDataGridViewTextBoxColumn.MinimumWidth = 50;
            this.erroriDataGridViewTextBoxColumn.Name = "erroriDataGridViewTextBoxColumn";
            this.erroriDataGridViewTextBoxColumn.ReadOnly = true;
            this.erroriDataGridViewTextBoxColumn.Width = 50;
            // 
            // ColDett
            // 
            this.ColDett.HeaderText = "";
            this.ColDett.MinimumWidth = 30;
            this.ColDett.Name = "ColDett";
            this.ColDett.ReadOnly = true;
            this.ColDett.Width = 30;
            // 
            // ColPdf
            // 
            this.ColPdf.HeaderText = "";
            this.ColPdf.MinimumWidth = 30;
            this.ColPdf.Name = "ColPdf";
            this.ColPdf.ReadOnly = true;
            this.ColPdf.Width = 30;
            // 
            // esitoInvioBindingSource
            // 
            this.esitoInvioBindingSource.DataSource = typeof(InvioSpeseSanitarie.Dati.EsitoInvio);
            // 
            // sfd
            // 
            this.sfd.DefaultExt = "pdf";
            this.sfd.Filter = "File Pdf|*.pdf";
            // 
            // FormEsitoInvioDati
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(984, 387);
            this.Controls.Add(this.dgEsitoInvii);
            this.Controls.Add(this.btnSearch);
            this.Controls.Add(this.lDataA);
            this.Controls.Add(this.lDataDa);
            this.Controls.Add(this.dpDataA);
            this.Controls.Add(this.dpDataDa);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(1000, 425);
            this.Name = "FormEsitoInvioDati";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Riepilogo invii spese sanitarie";
            this.Shown += new System.EventHandler(this.FormEsitoInvioDati_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.dgEsitoInvii)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.esitoInvioBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.DateTimePicker dpDataDa;
        private System.Windows.Forms.DateTimePicker dpDataA;
        private System.Windows.Forms.Label lDataDa;
        private System.Windows.Forms.Label lDataA;
        private System.Windows.Forms.Button btnSearch;
        private System.Windows.Forms.DataGridView dgEsitoInvii;
        private System.Windows.Forms.BindingSource esitoInvioBindingSource;
        private System.Windows.Forms.SaveFileDialog sfd;
        private System.Windows.Forms.DataGridViewTextBoxColumn protocolloDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataInvioDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn statoDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn descrizioneDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn inviatiDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn accoltiDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn warningsDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn erroriDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewButtonColumn ColDett;
        private System.Windows.Forms.DataGridViewButtonColumn ColPdf;
    }
}
