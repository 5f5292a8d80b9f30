/*
 * Asks for a range of emission days and a folder, with the start set to the first day of the
 * previous month and the end to today. Every change of either picker or of the folder text runs
 * Controlla, which shows one error and enables OK only when both checks pass. The constructor also
 * runs it once, so the starting values are checked too. The caller reads DataDa, DataA and DirSave
 * after the dialog closes with OK.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace InvioSpeseSanitarie
{
    /// <summary>
    /// Modal choice of the invoices to import: the emission dates from and to (days) and the folder, by
    /// default the one given. OK stays disabled, with the reason shown, while the start is after the end
    /// or the folder does not exist.
    /// </summary>
    public class FormSceltaDate : Form
    {
        private static log4net.ILog logger = log4net.LogManager.GetLogger(typeof(FormSceltaDate));

        private Label lDataDa;
        private Label lDataA;
        private Label lCartella;
        private Label lErrore;
        private DateTimePicker dpDataDa;
        private DateTimePicker dpDataA;
        private TextBox tbCartella;
        private Button btnSfoglia;
        private Button btnOk;
        private Button btnAnnulla;
        private FolderBrowserDialog fbd;

        /// <summary>
        /// .Date drops the picker's time of day, so Controlla compares whole days and the caller
        /// gets midnight values.
        /// </summary>
        public DateTime DataDa { get { return dpDataDa.Value.Date; } }
        public DateTime DataA { get { return dpDataA.Value.Date; } }
        public string DirSave { get { return tbCartella.Text; } }

        public FormSceltaDate(string dirSave)
        {
            InitializeComponent();

            // From the first day of the previous month to today.
            dpDataA.Value = DateTime.Today;
            // In January this gives the first of December of the year before, because AddMonths
            // rolls the year back.
            dpDataDa.Value = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(-1);
            tbCartella.Text = dirSave;
            // Setting a value equal to the current one raises no change event, so this call makes
            // sure the label and OK match the starting values.
            Controlla(this, EventArgs.Empty);
        }

        private void Controlla(object sender, EventArgs e)
        {
            string errore = null;
            // The date check comes first, so only one message shows even when both checks fail.
            if (DataDa > DataA)
                errore = "La data di Inizio non può essere successiva alla data di Fine";
            else if (!Directory.Exists(DirSave))
                errore = "La cartella delle fatture non esiste";
            lErrore.Text = errore;
            // A null message clears the label and is the only case that enables OK.
            btnOk.Enabled = errore == null;
        }

        private void btnSfoglia_Click(object sender, EventArgs e)
        {
            // Browsing starts from the folder currently typed.
            fbd.SelectedPath = DirSave;
            if (fbd.ShowDialog() == DialogResult.OK)
                tbCartella.Text = fbd.SelectedPath;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            logger.Info("Fatture dal " + DataDa.ToShortDateString() + " al " + DataA.ToShortDateString() + " in " + DirSave);
            // Setting DialogResult closes the modal form; Annulla closes it with Cancel through
            // its own DialogResult, with no handler.
            this.DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.lDataDa = new Label();
            this.lDataA = new Label();
            this.lCartella = new Label();
            this.lErrore = new Label();
            this.dpDataDa = new DateTimePicker();
            this.dpDataA = new DateTimePicker();
            this.tbCartella = new TextBox();
            this.btnSfoglia = new Button();
            this.btnOk = new Button();
            this.btnAnnulla = new Button();
            this.fbd = new FolderBrowserDialog();
            this.SuspendLayout();
            // 
            // lDataDa
            // 
            this.lDataDa.AutoSize = true;
            this.lDataDa.Location = new Point(12, 15);
            this.lDataDa.Name = "lDataDa";
            this.lDataDa.Text = "Da Data:";
            // 
            // dpDataDa
            // 
            this.dpDataDa.CustomFormat = "dd/MM/yyyy";
            this.dpDataDa.Format = DateTimePickerFormat.Custom;
            this.dpDataDa.Location = new Point(80, 12);
            this.dpDataDa.Name = "dpDataDa";
            this.dpDataDa.Size = new Size(111, 20);
            this.dpDataDa.TabIndex = 0;
            this.dpDataDa.ValueChanged += new EventHandler(this.Controlla);
            // 
            // lDataA
            // 
            this.lDataA.AutoSize = true;
            this.lDataA.Location = new Point(210, 15);
            this.lDataA.Name = "lDataA";
            this.lDataA.Text = "A Data:";
            // 
            // dpDataA
            // 
            this.dpDataA.CustomFormat = "dd/MM/yyyy";
            this.dpDataA.Format = DateTimePickerFormat.Custom;
            this.dpDataA.Location = new Point(270, 12);
            this.dpDataA.Name = "dpDataA";
            this.dpDataA.Size = new Size(111, 20);
            this.dpDataA.TabIndex = 1;
            this.dpDataA.ValueChanged += new EventHandler(this.Controlla);
            // 
            // lCartella
            // 
            this.lCartella.AutoSize = true;
            this.lCartella.Location = new Point(12, 48);
            this.lCartella.Name = "lCartella";
            this.lCartella.Text = "Cartella:";
            // 
            // tbCartella
            // 
            this.tbCartella.Location = new Point(80, 45);
            this.tbCartella.Name = "tbCartella";
            this.tbCartella.Size = new Size(270, 20);
            this.tbCartella.TabIndex = 2;
            this.tbCartella.TextChanged += new EventHandler(this.Controlla);
            // 
            // btnSfoglia
            // 
            this.btnSfoglia.Location = new Point(356, 43);
            this.btnSfoglia.Name = "btnSfoglia";
            this.btnSfoglia.Size = new Size(25, 23);
            this.btnSfoglia.TabIndex = 3;
            this.btnSfoglia.Text = "...";
            this.btnSfoglia.Click += new EventHandler(this.btnSfoglia_Click);
            // 
            // lErrore
            // 
            this.lErrore.ForeColor = Color.Red;
            this.lErrore.Location = new Point(12, 75);
            this.lErrore.Name = "lErrore";
            this.lErrore.Size = new Size(369, 30);
            // 
            // btnOk
            // 
            this.btnOk.Location = new Point(225, 110);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(75, 23);
            this.btnOk.TabIndex = 4;
            this.btnOk.Text = "OK";
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // btnAnnulla
            // 
            this.btnAnnulla.DialogResult = DialogResult.Cancel;
            this.btnAnnulla.Location = new Point(306, 110);
            this.btnAnnulla.Name = "btnAnnulla";
            this.btnAnnulla.Size = new Size(75, 23);
            this.btnAnnulla.TabIndex = 5;
            this.btnAnnulla.Text = "Annulla";
            // 
            // fbd
            // 
            this.fbd.Description = "Cartella delle fatture";
            this.fbd.ShowNewFolderButton = false;
            // 
            // FormSceltaDate
            // 
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnAnnulla;
            this.ClientSize = new Size(393, 145);
            this.Controls.Add(this.lDataDa);
            this.Controls.Add(this.dpDataDa);
            this.Controls.Add(this.lDataA);
            this.Controls.Add(this.dpDataA);
            this.Controls.Add(this.lCartella);
            this.Controls.Add(this.tbCartella);
            this.Controls.Add(this.btnSfoglia);
            this.Controls.Add(this.lErrore);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnAnnulla);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSceltaDate";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Importa fatture";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
