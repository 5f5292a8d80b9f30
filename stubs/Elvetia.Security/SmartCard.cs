// Plain stand-in for the smart-card (CNS) reader library (the device is not rebuilt): one simulated
// reader, whose card is inserted while the files Carta/CNS.cer (the certificate) and Carta/CNS.pfx (its
// private key, opened with the card's PIN) stand beside the program.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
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
            return File.Exists(Carta(".cer")) && File.Exists(Carta(".pfx"));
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
            string cer = SmartcardLibrary.SmartcardManager.Carta(".cer");
            return File.Exists(cer) ? new X509Certificate2(cer) : null;
        }
    }

    public static class X509Certificate2Extension
    {
        /// <summary>
        /// Unlocks the card's private key with the PIN and joins it to the certificate; a wrong PIN throws.
        /// </summary>
        public static void SetPinForPrivateKey(X509Certificate2 certificate, string pin)
        {
            X509Certificate2 conChiave;
            try
            {
                conChiave = new X509Certificate2(SmartcardLibrary.SmartcardManager.Carta(".pfx"), pin, X509KeyStorageFlags.Exportable);
            }
            catch (CryptographicException)
            {
                throw new CryptographicException("PIN della CNS errato");
            }
            if (conChiave.Thumbprint != certificate.Thumbprint)
                throw new CryptographicException("Il certificato non appartiene alla CNS inserita");
            certificate.PrivateKey = conChiave.PrivateKey;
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
