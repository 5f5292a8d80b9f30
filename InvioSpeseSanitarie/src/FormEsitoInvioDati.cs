/*
 * Lets the user search a remote service for the submissions sent in a date range and show them in
 * the grid, then fetch more for one row: its detail archive, whose files are extracted to the temp
 * folder and opened, or its PDF receipt, which is saved where the user picks and opened. The
 * option provider, credentials and certificate passed to the constructor are shared by all three
 * requests. Each request first runs CheckParametriInvio, reads its endpoint from a global option
 * with a built-in default, and throws on failure. The click handlers catch those exceptions and
 * show them in a message box.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using Beans;
using log4net;
using Elvetia.Sylenor.Contract;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;
using System.IO;
using InvioSpeseSanitarie.Dati;
using System.Diagnostics;

namespace InvioSpeseSanitarie
{
    public partial class FormEsitoInvioDati : Form
    {
        private ISylenor _sylenor;
        private static ILog logger = LogManager.GetLogger(typeof(FormEsitoInvioDati));
        private Credenziali _credenziali;
        private X509Certificate2 _authCert;

        /// <summary>
        /// The three dependencies are only stored here and are first used when a handler runs a
        /// request.
        /// </summary>
        public FormEsitoInvioDati(ISylenor sylenor,
                                  Credenziali credenziali,
                                  X509Certificate2 authCert)
        {
            _sylenor = sylenor;
            _credenziali = credenziali;
            _authCert = authCert;

            InitializeComponent();
        }

        /// <summary>
        /// Column indices follow the designer order, with 8 and 9 as the two 30-pixel button
        /// columns; the fixed 150 and the 60 for the button columns are taken off and the rest is
        /// split into tenths. At the designer width of 959: (959 - 150 - 60) / 10 = 74, giving 150,
        /// 148, 74, 222, four columns of 72, then 30 and 30, for a total of 942.
        /// </summary>
        private void RidimensionaColonne()
        {            
            int newSz = (dgEsitoInvii.Size.Width - 150 - 60) / 10;
            dgEsitoInvii.Columns[0].Width = 150;
            dgEsitoInvii.Columns[1].Width = newSz * 2;
            dgEsitoInvii.Columns[2].Width = newSz;
            dgEsitoInvii.Columns[3].Width = newSz * 3;
            dgEsitoInvii.Columns[4].Width = newSz - 2;
            dgEsitoInvii.Columns[5].Width = newSz - 2;
            dgEsitoInvii.Columns[6].Width = newSz - 2;
            dgEsitoInvii.Columns[7].Width = newSz - 2;
            dgEsitoInvii.Columns[8].Width = 30;
            dgEsitoInvii.Columns[9].Width = 30;
        }

        /// <summary>
        /// Collects every missing value into one message, so the user sees all problems at once
        /// rather than one per attempt.
        /// </summary>
        private void CheckParametriInvio()
        {
            string err = "";

            // Username and password are only required when a smart card is not used; the pincode
            // is required in both cases.
            if (!_credenziali.UseSmartCard)
            {
                if (string.IsNullOrEmpty(_credenziali.Username))
                {
                    err += "Nome Utente vuoto!\n";
                }

                if (string.IsNullOrEmpty(_credenziali.Password))
                {
                    err += "Password vuota!\n";
                }
            }
                       
            if (string.IsNullOrEmpty(_credenziali.Pincode))
            {
                err += "Pincode vuoto!\n";
            }


            if (!string.IsNullOrEmpty(err))
            {
                throw new Exception(err);
            }
        }

        private void GetEsitoInvii()
        {
            CheckParametriInvio();

            // Equal dates are allowed, so the default of today to today is a valid one-day search.
            if (dpDataDa.Value > dpDataA.Value)
            {
                throw new Exception("La data di Inizio non può essere successiva alla data di Fine");
            }

            var esitoInvioDatiManager = new EsitoInvioDatiManager(Path.Combine(Application.StartupPath, "SOGEI", "SanitelCF.cer"), _credenziali.Pincode);
            string url = _sylenor.GetOpzione(TipoOpzione.Globale, "mw_acn\\SOGEI_url_esitoinvii");

            // A null or empty option value falls back to the built-in endpoint.
            url = String.IsNullOrEmpty(url) ? "https://invioSS730p.sanita.finanze.it/EsitoStatoInviiWEB/EsitoInvioDatiSpesa730Service" : url;

            esitoInvioDatiManager.Url = url;

            var esiti = esitoInvioDatiManager.GetEsiti(_authCert, _credenziali.Username, _credenziali.Password, dpDataDa.Value, dpDataA.Value);

            // Assigning a new data source replaces all rows in the grid with the new results.
            esitoInvioBindingSource.DataSource = esiti;
        }

        private void GetPdfProtocollo(string protocollo)
        {
            CheckParametriInvio();

            var manager = new PdfProtocolloManager(Path.Combine(Application.StartupPath, "SOGEI", "SanitelCF.cer"), _credenziali.Pincode);
            string url = _sylenor.GetOpzione(TipoOpzione.Globale, "mw_acn\\SOGEI_url_pdfesito");

            url = String.IsNullOrEmpty(url) ? "https://invioSS730p.sanita.finanze.it/Ricevute730ServiceWeb/ricevutePdf" : url;

            manager.Url = url;

            // The PDF is downloaded before the save dialog is shown, so if the user cancels, the
            // downloaded bytes are discarded.
            var pdfBytes = manager.GetPdf(_authCert, _credenziali.Username, _credenziali.Password, protocollo);

            sfd.FileName = protocollo + ".pdf";

            if (sfd.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            var fileName = sfd.FileName;

            // Overwrites any existing file at the chosen path.
            File.WriteAllBytes(fileName, pdfBytes);

            NativeMethods.Apri(fileName);
        }

        private void GetDettaglioProtocollo(string protocollo)
        {
            CheckParametriInvio();

            var manager = new DettaglioErroriManager(Path.Combine(Application.StartupPath, "SOGEI", "SanitelCF.cer"), _credenziali.Pincode);
            string url = _sylenor.GetOpzione(TipoOpzione.Globale, "mw_acn\\SOGEI_url_csverrori");

            url = String.IsNullOrEmpty(url) ? "https://invioSS730p.sanita.finanze.it/EsitoStatoInviiWEB/DettaglioErrori730Service" : url;

            manager.Url = url;
            // The response bytes are read as a zip archive held in memory.
            Stream stream = new MemoryStream(manager.GetCsv(_authCert, _credenziali.Username, _credenziali.Password, protocollo));
            ZipFile z = null;
            try
            {
                
                z = new ZipFile(stream);
                foreach (ZipEntry e in z)
                {
                    if (e.IsFile)
                    {
                        var entryFileName = e.Name;

                        byte[] buffer = new byte[4096];


                        // A trailing separator is added so the prefix check below cannot match a
                        // sibling folder whose name starts the same way as the temp folder.
                        string tempDir = Path.GetFullPath(Path.GetTempPath());
                        if (!tempDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
                            tempDir += Path.DirectorySeparatorChar;
                        string fullZipToPath = Path.GetFullPath(Path.Combine(tempDir, entryFileName));
                        // Entries whose resolved path falls outside the temp folder are skipped.
                        if (!fullZipToPath.StartsWith(tempDir, StringComparison.OrdinalIgnoreCase))
                            continue;

                        Stream zipStream = z.GetInputStream(e);
                        // Any file left from an earlier download of the same entry is replaced.
                        if (File.Exists(fullZipToPath))
                            File.Delete(fullZipToPath);

                        using (FileStream streamWriter = File.Create(fullZipToPath))
                        {
                            StreamUtils.Copy(zipStream, streamWriter, buffer);
                        }

                        // Each extracted file is opened as soon as it is written, so an archive
                        // with several files opens several of them.
                        NativeMethods.Apri(fullZipToPath);
                    }
                }
            }
            finally
            {
                if (z != null)
                {
                    z.IsStreamOwner = true; // Makes close also shut the underlying stream
                    z.Close(); // Ensure we release resources
                }
            }
        }
        /// <summary>
        /// Disabling the button blocks a second search while one is running; the finally block
        /// restores the cursor and re-enables the button even when the search throws.
        /// </summary>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            Cursor oldCursor = null;

            try
            {
                oldCursor = Cursor.Current;
                Cursor.Current = Cursors.WaitCursor;
                btnSearch.Enabled = false;

                GetEsitoInvii();
            }
            catch (Exception err)
            {
                // Validation, date-range and service errors all arrive here as the exception
                // message, which is logged and then shown.
                logger.Error(err.Message);
                Cursor.Current = oldCursor;
                MessageBox.Show(err.Message, "Avviso", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor.Current = oldCursor;
                btnSearch.Enabled = true;
            }
        }


        /// <summary>
        /// These flags make a click on the same button column return at once while the first
        /// request for that column is still being handled; they are reset in finally.
        /// </summary>
        private bool col8Clicked = false;

        private bool col9Clicked = false;

        private void dgEsitoInvii_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex != 8 && e.ColumnIndex != 9)
            {
                return;
            }

            // The row used is the binding source's current item, not e.RowIndex.
            if(esitoInvioBindingSource.Current == null)            
                return;

            Cursor oldCursor = null;

            EsitoInvio esito = (EsitoInvio)esitoInvioBindingSource.Current;

            if (e.ColumnIndex == 8)
            {
                if (col8Clicked)
                    return;

                try
                {
                    oldCursor = Cursor.Current;
                    Cursor.Current = Cursors.WaitCursor;
                    col8Clicked = true;

                    GetDettaglioProtocollo(esito.Protocollo);
                }
                catch (Exception err)
                {
                    Cursor.Current = oldCursor;
                    // Detail errors are shown as information under the title "Dettagli", while PDF
                    // errors below are shown as errors.
                    MessageBox.Show(err.Message, "Dettagli", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                finally
                {
                    col8Clicked = false;
                    Cursor.Current = oldCursor;
                }
            }
            else if (e.ColumnIndex == 9)
            {
                if (col9Clicked)
                    return;

                try
                {
                    oldCursor = Cursor.Current;
                    Cursor.Current = Cursors.WaitCursor;
                    col9Clicked = true;

                    GetPdfProtocollo(esito.Protocollo);
                }
                catch (Exception err)
                {
                    Cursor.Current = oldCursor;
                    MessageBox.Show(err.Message, "Avviso", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    col9Clicked = false;
                    Cursor.Current = oldCursor;
                }
            }
        }

        private void dgEsitoInvii_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {

            if (e.ColumnIndex != 8 && e.ColumnIndex != 9)
            {
                return;
            }

            // Header cells have a row index of -1 and keep their default painting.
            if (e.RowIndex < 0)
                return;

            // The cell and its button are painted first, and then a 10x10 icon is drawn 10 pixels
            // from the left and 5 from the top. Setting Handled stops the default painting from
            // drawing over the icon.
            e.Paint(e.CellBounds, DataGridViewPaintParts.All);

            Image img = null;

            if(e.ColumnIndex == 8)
                img = Properties.Resources.view;                
            else
                img = Properties.Resources.pdficon_small;

            e.Graphics.DrawImage(img, e.CellBounds.Left + 10, e.CellBounds.Top + 5, 10, 10);

            e.Handled = true;
        }



        /// <summary>
        /// Both dates start at today. The columns are sized here, once the form has its shown size,
        /// and again on each resize.
        /// </summary>
        private void FormEsitoInvioDati_Shown(object sender, EventArgs e)
        {
            dpDataDa.Value = DateTime.Today;
            dpDataA.Value = DateTime.Today;

            RidimensionaColonne();

        }

        private void dgEsitoInvii_Resize(object sender, EventArgs e)
        {
            RidimensionaColonne();
        }

       
    }
}
