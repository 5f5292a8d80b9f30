/*
 * Patient search dialog: CercaPazienti queries the ISylenor service with the surname and name
 * boxes and binds the result to pazienteBindingSource, which feeds the grid. A search runs from
 * the button, from Enter in the name box, or from timerBattitura after typing pauses. Confirming a
 * row closes the dialog with OK, and the caller then reads CodiceFiscale.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Elvetia.Sylenor.Contract;
using Beans;

namespace InvioSpeseSanitarie
{
    public class FormRicercaPaziente : Form
    {
        /// <summary>
        /// Search service supplied by the caller; every patient query goes through it.
        /// </summary>
        private ISylenor sylenor;
        private System.ComponentModel.IContainer components;
        private Button btnSeleziona;
        private Button btnAnnulla;
        private TextBox tbCognome;
        private TextBox tbNome;
        private Label lCognome;
        private Label lNome;
        private Button btnCerca;
        private DataGridView dgPaziente;
        private BindingSource pazienteBindingSource;
        private DataGridViewTextBoxColumn cognomeDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn nomeDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn codiceFiscaleDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn dataNascitaDataGridViewTextBoxColumn;
        /// <summary>
        /// Typing debounce: it fires CercaPazienti once its Interval of 3000 ms passes with no
        /// further edits.
        /// </summary>
        private Timer timerBattitura;
        
        /// <summary>
        /// Null when the grid has no current row, for example before any search.
        /// </summary>
        public string CodiceFiscale
        {
            get 
            {
                if (pazienteBindingSource.Current == null)
                    return null;

                return (pazienteBindingSource.Current as Paziente).CodiceFiscale;
            }
        }
        
        public FormRicercaPaziente(ISylenor sylenor)
        {
            InitializeComponent();

            this.sylenor = sylenor;
        }

        private void btnCerca_Click(object sender, EventArgs e)
        {
            CercaPazienti();
        }
        /// <summary>
        /// Returns before querying when both boxes are empty, so clearing the fields never calls
        /// the service.
        /// </summary>
        private void CercaPazienti()
        {
            string cognome = tbCognome.Text;
            string nome = tbNome.Text;
            if (string.IsNullOrEmpty(cognome) && string.IsNullOrEmpty(nome))
                return;

            // A Windows Forms timer keeps ticking until stopped, so stopping it here keeps a
            // finished search from repeating every three seconds.
            timerBattitura.Stop();
            
            this.Cursor = Cursors.WaitCursor;
            try
            {
                List<Paziente> pazienti = sylenor.GetListaPazienti(cognome, nome, true, true, 25);
                if (0 == pazienti.Count)
                    MessageBox.Show("Nessun paziente individuato.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);

                // An empty list is still bound, which clears the previous results from the grid.
                pazienteBindingSource.DataSource = pazienti;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Avviso", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                tbCognome.Focus();
            }
            finally
            {
                // Restores the cursor whether the query succeeded or threw.
                this.Cursor = Cursors.Default;
            }
        }

        private void dgPaziente_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            btnSeleziona_Click(sender, EventArgs.Empty);
        }

        /// <summary>
        /// Rows with an empty CodiceFiscale are refused, so an OK result means the CodiceFiscale
        /// property is non-empty.
        /// </summary>
        private void btnSeleziona_Click(object sender, EventArgs e)
        {
            if (pazienteBindingSource.Current == null)
                return;

            if (string.IsNullOrEmpty((pazienteBindingSource.Current as Paziente).CodiceFiscale))
            {
                MessageBox.Show("Codice Fiscale Paziente vuoto", "Avviso", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }

            this.DialogResult = DialogResult.OK;
        }

        private void FormRicercaPaziente_Shown(object sender, EventArgs e)
        {
            tbCognome.Focus();
        }

        /// <summary>
        /// Enter in the surname box moves to the name box; Enter there runs the search.
        /// </summary>
        private void tbCognome_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return)
                return;

            tbNome.Focus();
        }

        private void tbNome_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return)
                return;

            btnCerca_Click(sender, EventArgs.Empty);
        }

        private void btnAnnulla_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void tbCognome_TextChanged(object sender, EventArgs e)
        {
            avviaTimer();
        }

        private void tbNome_TextChanged(object sender, EventArgs e)
        {
            avviaTimer();
        }
        /// <summary>
        /// Stop then Start resets the countdown, so each keystroke pushes the search another three
        /// seconds away.
        /// </summary>
        private void avviaTimer()
        {
            timerBattitura.Stop();
            timerBattitura.Start();
        }

        private void timerBattitura_Tick(object sender, EventArgs e)
        {
            CercaPazienti();
        }

        /// <summary>
        /// components owns the binding source and timer, so disposing it releases both.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// AutoGenerateColumns is false, so the grid shows only the four columns bound by
        /// DataPropertyName to Paziente properties.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnSeleziona = new Button();
            this.btnAnnulla = new Button();
            this.tbCognome = new TextBox();
            this.tbNome = new TextBox();
            this.lCognome = new Label();
            this.lNome = new Label();
            this.btnCerca = new Button();
            this.dgPaziente = new DataGridView();
            this.cognomeDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.nomeDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.codiceFiscaleDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.dataNascitaDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.pazienteBindingSource = new BindingSource(this.components);
            this.timerBattitura = new Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.dgPaziente)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pazienteBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // btnSeleziona
            // 
            this.btnSeleziona.Image = InvioSpeseSanitarie.Properties.Resources.check2;
            this.btnSeleziona.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSeleziona.Location = new System.Drawing.Point(492, 366);
            this.btnSeleziona.Name = "btnSeleziona";
            this.btnSeleziona.Size = new System.Drawing.Size(75, 23);
            this.btnSeleziona.TabIndex = 0;
            this.btnSeleziona.Text = "Seleziona";
            this.btnSeleziona.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnSeleziona.UseVisualStyleBackColor = true;
            this.btnSeleziona.Click += new EventHandler(this.btnSeleziona_Click);
            // 
            // btnAnnulla
            // 
            this.btnAnnulla.Image = InvioSpeseSanitarie.Properties.Resources.undo;
            this.btnAnnulla.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnAnnulla.Location = new System.Drawing.Point(587, 366);
            this.btnAnnulla.Name = "btnAnnulla";
            this.btnAnnulla.Size = new System.Drawing.Size(75, 23);
            this.btnAnnulla.TabIndex = 1;
            this.btnAnnulla.Text = "Chiudi";
            this.btnAnnulla.UseVisualStyleBackColor = true;
            this.btnAnnulla.Click += new EventHandler(this.btnAnnulla_Click);
            // 
            // tbCognome
            // 
            this.tbCognome.Location = new System.Drawing.Point(70, 15);
            this.tbCognome.Name = "tbCognome";
            this.tbCognome.Size = new System.Drawing.Size(180, 20);
            this.tbCognome.TabIndex = 2;
            this.tbCognome.TextChanged += new EventHandler(this.tbCognome_TextChanged);
            this.tbCognome.KeyUp += new KeyEventHandler(this.tbCognome_KeyUp);
            // 
            // tbNome
            // 
            this.tbNome.Location = new System.Drawing.Point(305, 15);
            this.tbNome.Name = "tbNome";
            this.tbNome.Size = new System.Drawing.Size(180, 20);
            this.tbNome.TabIndex = 3;
            this.tbNome.TextChanged += new EventHandler(this.tbNome_TextChanged);
            this.tbNome.KeyUp += new KeyEventHandler(this.tbNome_KeyUp);
            // 
            // lCognome
            // 
            this.lCognome.AutoSize = true;
            this.lCognome.Location = new System.Drawing.Point(12, 18);
            this.lCognome.Name = "lCognome";
            this.lCognome.Size = new System.Drawing.Size(52, 13);
            this.lCognome.TabIndex = 4;
            this.lCognome.Text = "Cognome";
            // 
            // lNome
            // 
            this.lNome.AutoSize = true;
            this.lNome.Location = new System.Drawing.Point(264, 18);
            this.lNome.Name = "lNome";
            this.lNome.Size = new System.Drawing.Size(35, 13);
            this.lNome.TabIndex = 5;
            this.lNome.Text = "Nome";
            // 
            // btnCerca
            // 
            this.btnCerca.Image = InvioSpeseSanitarie.Properties.Resources.view;
            this.btnCerca.Location = new System.Drawing.Point(492, 13);
            this.btnCerca.Name = "btnCerca";
            this.btnCerca.Size = new System.Drawing.Size(25, 25);
            this.btnCerca.TabIndex = 6;
            this.btnCerca.UseVisualStyleBackColor = true;
            this.btnCerca.Click += new EventHandler(this.btnCerca_Click);
            // 
            // dgPaziente
            // 
            this.dgPaziente.AllowUserToAddRows = false;
            this.dgPaziente.AllowUserToDeleteRows = false;
            this.dgPaziente.AutoGenerateColumns = false;
            this.dgPaziente.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgPaziente.Columns.AddRange(new DataGridViewColumn[] {
                this.cognomeDataGridViewTextBoxColumn,
                this.nomeDataGridViewTextBoxColumn,
                this.codiceFiscaleDataGridViewTextBoxColumn,
                this.dataNascitaDataGridViewTextBoxColumn});
            this.dgPaziente.DataSource = this.pazienteBindingSource;
            this.dgPaziente.Location = new System.Drawing.Point(15, 50);
            this.dgPaziente.Name = "dgPaziente";
            this.dgPaziente.ReadOnly = true;
            this.dgPaziente.RowHeadersVisible = false;
            this.dgPaziente.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgPaziente.Size = new System.Drawing.Size(647, 310);
            this.dgPaziente.TabIndex = 7;
            this.dgPaziente.CellDoubleClick += new DataGridViewCellEventHandler(this.dgPaziente_CellDoubleClick);
            // 
            // cognomeDataGridViewTextBoxColumn
            // 
            this.cognomeDataGridViewTextBoxColumn.DataPropertyName = "Cognome";
            this.cognomeDataGridViewTextBoxColumn.HeaderText = "Cognome";
            this.cognomeDataGridViewTextBoxColumn.Name = "cognomeDataGridViewTextBoxColumn";
            this.cognomeDataGridViewTextBoxColumn.ReadOnly = true;
            this.cognomeDataGridViewTextBoxColumn.Width = 175;
            // 
            // nomeDataGridViewTextBoxColumn
            // 
            this.nomeDataGridViewTextBoxColumn.DataPropertyName = "Nome";
            this.nomeDataGridViewTextBoxColumn.HeaderText = "Nome";
            this.nomeDataGridViewTextBoxColumn.Name = "nomeDataGridViewTextBoxColumn";
            this.nomeDataGridViewTextBoxColumn.ReadOnly = true;
            this.nomeDataGridViewTextBoxColumn.Width = 175;
            // 
            // codiceFiscaleDataGridViewTextBoxColumn
            // 
            this.codiceFiscaleDataGridViewTextBoxColumn.DataPropertyName = "CodiceFiscale";
            this.codiceFiscaleDataGridViewTextBoxColumn.HeaderText = "Codice Fiscale";
            this.codiceFiscaleDataGridViewTextBoxColumn.Name = "codiceFiscaleDataGridViewTextBoxColumn";
            this.codiceFiscaleDataGridViewTextBoxColumn.ReadOnly = true;
            this.codiceFiscaleDataGridViewTextBoxColumn.Width = 120;
            // 
            // dataNascitaDataGridViewTextBoxColumn
            // 
            this.dataNascitaDataGridViewTextBoxColumn.DataPropertyName = "DataNascita";
            this.dataNascitaDataGridViewTextBoxColumn.HeaderText = "Data Nascita";
            this.dataNascitaDataGridViewTextBoxColumn.Name = "dataNascitaDataGridViewTextBoxColumn";
            this.dataNascitaDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // pazienteBindingSource
            // 
            this.pazienteBindingSource.DataSource = typeof(Paziente);
            // 
            // timerBattitura
            // 
            this.timerBattitura.Interval = 3000;
            this.timerBattitura.Tick += new EventHandler(this.timerBattitura_Tick);
            // 
            // FormRicercaPaziente
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(674, 401);
            this.Controls.Add(this.dgPaziente);
            this.Controls.Add(this.btnCerca);
            this.Controls.Add(this.lNome);
            this.Controls.Add(this.lCognome);
            this.Controls.Add(this.tbNome);
            this.Controls.Add(this.tbCognome);
            this.Controls.Add(this.btnAnnulla);
            this.Controls.Add(this.btnSeleziona);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormRicercaPaziente";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Ricerca Paziente";
            this.Shown += new EventHandler(this.FormRicercaPaziente_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.dgPaziente)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pazienteBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
