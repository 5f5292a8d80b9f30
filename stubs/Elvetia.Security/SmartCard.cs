// Plain stand-in for the smart-card (CNS) reader library (the device is not rebuilt): one simulated
// reader, whose card is inserted while the files Carta/CNS.pfx (the certificate with its private key) and
// Carta/CNS.pin (the SHA-256 of the card's PIN, 12345678) stand beside the program.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

namespace Elvetia.Security.SmartcardLibrary
{
    public class SmartcardManager
    {
        internal static string Carta(string estensione)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Carta", "CNS" + estensione);
        }

        public static SmartcardManager GetManager()
        {
            return new SmartcardManager();
        }

        public List<string> ListReaders()
        {
            return new List<string> { "Lettore CNS simulato" };
        }

        public bool isAnySmartCardInserted()
        {
            return File.Exists(Carta(".pfx")) && File.Exists(Carta(".pin"));
        }
    }
}

namespace Elvetia.Security
{
    public static class CertificateManager
    {
        /// <summary>
        /// The authentication certificate of the inserted card (the only one it holds); null without a card.
        /// </summary>
        public static X509Certificate2 GetCertificateWithGui()
        {
            string pfx = SmartcardLibrary.SmartcardManager.Carta(".pfx");
            return File.Exists(pfx) ? new X509Certificate2(pfx, "") : null;
        }
    }

    public static class X509Certificate2Extension
    {
        /// <summary>
        /// Unlocks the card's private key with the PIN; a wrong PIN throws.
        /// </summary>
        public static void SetPinForPrivateKey(X509Certificate2 certificate, string pin)
        {
            string atteso = File.ReadAllText(SmartcardLibrary.SmartcardManager.Carta(".pin")).Trim();
            using (SHA256 sha = SHA256.Create())
            {
                string dato = BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(pin ?? ""))).Replace("-", "");
                if (!string.Equals(dato, atteso, StringComparison.OrdinalIgnoreCase))
                    throw new CryptographicException("PIN della CNS errato");
            }
            if (!certificate.HasPrivateKey)
                throw new CryptographicException("Il certificato non appartiene alla CNS inserita");
        }
    }

    /// <summary>
    /// Asks the card's PIN.
    /// </summary>
    public class frmPIN : Form
    {
        private readonly TextBox tbPin = new TextBox();

        public string PIN
        {
            get { return tbPin.Text; }
        }

        public frmPIN()
        {
            Text = "PIN della CNS";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(260, 90);
            MaximizeBox = false;
            MinimizeBox = false;
            Label lPin = new Label { Text = "PIN:", Location = new Point(12, 15), AutoSize = true };
            tbPin.Name = "tbPin";
            tbPin.Location = new Point(60, 12);
            tbPin.Width = 185;
            tbPin.UseSystemPasswordChar = true;
            Button ok = new Button { Name = "btnOk", Text = "OK", DialogResult = DialogResult.OK, Location = new Point(89, 50) };
            Button annulla = new Button { Name = "btnAnnulla", Text = "Annulla", DialogResult = DialogResult.Cancel, Location = new Point(170, 50) };
            Controls.AddRange(new Control[] { lPin, tbPin, ok, annulla });
            AcceptButton = ok;
            CancelButton = annulla;
        }
    }
}
