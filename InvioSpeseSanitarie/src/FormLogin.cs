/*
 * Asks for a name and a password and signs the user in through the ISylenor given to the
 * constructor. Accedi, or Enter, calls Connetti; any exception is logged, shown as wrong
 * credentials, and the password is selected for retyping. A user who signs in but is neither
 * Titolare nor Sostituto is signed out again with Disconnetti, so the rejected session does not
 * stay open. Escape or Annulla sets Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Elvetia.Sylenor.Contract;

namespace InvioSpeseSanitarie
{
    /// <summary>
    /// Modal sign-in: closes with OK once the user is signed in through sylenor.Connetti and is a
    /// holder or a substitute; otherwise it says why and stays open.
    /// </summary>
    public class FormLogin : Form
    {
        private static log4net.ILog logger = log4net.LogManager.GetLogger(typeof(FormLogin));

        private ISylenor sylenor;
        private Label lUtente;
        private Label lPassword;
        private TextBox tbUtente;
        private TextBox tbPassword;
        private Button btnAccedi;
        private Button btnAnnulla;

        public FormLogin(ISylenor sylenor)
        {
            InitializeComponent();

            this.sylenor = sylenor;
        }

        private void btnAccedi_Click(object sender, EventArgs e)
        {
            try
            {
                sylenor.Connetti("InvioSpese", "", tbUtente.Text, tbPassword.Text, null);
            }
            catch (Exception ex)
            {
                logger.Warn(ex.Message);
                // Every failure, a missing database configuration included, reads as wrong
                // credentials here; only the log has the real message.
                MessageBox.Show("Nome utente o password errati", "Accesso", MessageBoxButtons.OK, MessageBoxIcon.Error);
                tbPassword.Focus();
                tbPassword.SelectAll();
                return;
            }

            // Same rule as the sign-in from the command line.
            if (sylenor.User.Tipo != Beans.TipoUtente.Titolare &&
                    sylenor.User.Tipo != Beans.TipoUtente.Sostituto)
            {
                sylenor.Disconnetti();
                MessageBox.Show("Accesso consentito solo a titolari e sostituti", "Accesso", MessageBoxButtons.OK, MessageBoxIcon.Error);
                tbUtente.Focus();
                return;
            }

            // Setting DialogResult is what closes the form and hands OK to the caller of
            // ShowDialog.
            this.DialogResult = DialogResult.OK;
        }

        private void btnAnnulla_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void InitializeComponent()
        {
            this.lUtente = new Label();
            this.lPassword = new Label();
            this.tbUtente = new TextBox();
            this.tbPassword = new TextBox();
            this.btnAccedi = new Button();
            this.btnAnnulla = new Button();
            this.SuspendLayout();
            // 
            // lUtente
            // 
            this.lUtente.AutoSize = true;
            this.lUtente.Location = new Point(12, 15);
            this.lUtente.Name = "lUtente";
            this.lUtente.Text = "Utente";
            // 
            // lPassword
            // 
            this.lPassword.AutoSize = true;
            this.lPassword.Location = new Point(12, 45);
            this.lPassword.Name = "lPassword";
            this.lPassword.Text = "Password";
            // 
            // tbUtente
            // 
            this.tbUtente.Location = new Point(90, 12);
            this.tbUtente.Name = "tbUtente";
            this.tbUtente.Size = new Size(180, 20);
            this.tbUtente.TabIndex = 0;
            // 
            // tbPassword
            // 
            this.tbPassword.Location = new Point(90, 42);
            this.tbPassword.Name = "tbPassword";
            this.tbPassword.Size = new Size(180, 20);
            this.tbPassword.TabIndex = 1;
            this.tbPassword.UseSystemPasswordChar = true;
            // 
            // btnAccedi
            // 
            this.btnAccedi.Location = new Point(114, 78);
            this.btnAccedi.Name = "btnAccedi";
            this.btnAccedi.Size = new Size(75, 23);
            this.btnAccedi.TabIndex = 2;
            this.btnAccedi.Text = "Accedi";
            this.btnAccedi.Click += new EventHandler(this.btnAccedi_Click);
            // 
            // btnAnnulla
            // 
            this.btnAnnulla.Location = new Point(195, 78);
            this.btnAnnulla.Name = "btnAnnulla";
            this.btnAnnulla.Size = new Size(75, 23);
            this.btnAnnulla.TabIndex = 3;
            this.btnAnnulla.Text = "Annulla";
            this.btnAnnulla.Click += new EventHandler(this.btnAnnulla_Click);
            // 
            // FormLogin
            // 
            this.AcceptButton = this.btnAccedi;
            this.CancelButton = this.btnAnnulla;
            this.ClientSize = new Size(284, 113);
            this.Controls.Add(this.lUtente);
            this.Controls.Add(this.lPassword);
            this.Controls.Add(this.tbUtente);
            this.Controls.Add(this.tbPassword);
            this.Controls.Add(this.btnAccedi);
            this.Controls.Add(this.btnAnnulla);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormLogin";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Invio Spese Sanitarie - Accesso";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
