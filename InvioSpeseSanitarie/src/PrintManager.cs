/*
 * Turns the sent expense rows into an archive report. GetDatiFatturaStampa gathers the doctor's
 * heading data and sorts the rows, then CsvStorico or PdfStorico render them for a given period.
 * Both formats take column titles from colonne and each row's cells from Campi, so the two must
 * keep the same twelve columns in the same order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Elvetia.Sylenor.Contract;
using iTextSharp.text;
using iTextSharp.text.pdf;
using log4net;

namespace InvioSpeseSanitarie
{
    /// <summary>
    /// What the archive prints: the signed-in doctor for the heading and the rows sent.
    /// </summary>
    public class DatiFatturaStampa
    {
        public string Medico { get; set; }
        public string CodiceFiscale { get; set; }
        public string PartitaIva { get; set; }
        public List<Dati.RecordFattura> Righe { get; set; }
    }

    /// <summary>
    /// The archive window's rows saved as CSV (';', Italian amounts, UTF-8) or as a PDF table, both under
    /// a heading with the doctor and the period; the columns are those of the window.
    /// </summary>
    public static class PrintManager
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(PrintManager));
        /// <summary>
        /// Amounts use Italian grouping and decimals, so 1234.5 prints as 1.234,50.
        /// </summary>
        private static readonly CultureInfo italiano = new CultureInfo("it-IT");
        /// <summary>
        /// Twelve titles whose order must match Campi; their count also sets the PDF table's
        /// columns.
        /// </summary>
        private static readonly string[] colonne = { "Emissione", "Documento", "Pagamento", "Op.", "Tipo", "Cittadino", "Importo", "P.T.", "Doc.Rimborso", "Rimborso", "Protocollo", "Invio" };

        /// <summary>
        /// The rows in order of sending and emission, with the doctor's name (the stamp's first line, else
        /// name and surname), tax code and VAT number.
        /// </summary>
        public static DatiFatturaStampa GetDatiFatturaStampa(ISylenor sylenor, List<Dati.RecordFattura> storico)
        {
            Beans.User user = sylenor.User;
            DatiFatturaStampa dati = new DatiFatturaStampa();
            // The stamp's first line wins when present and non-empty; otherwise name and surname
            // are joined and trimmed, so an empty name leaves just the surname without a leading
            // space.
            dati.Medico = user.TimbroRicetta != null && !string.IsNullOrEmpty(user.TimbroRicetta.Riga1) ? user.TimbroRicetta.Riga1 : (user.Nome + " " + user.Cognome).Trim();
            // The cast throws InvalidCastException if the signed-in user does not implement
            // Beans.IPdsUser.
            dati.CodiceFiscale = ((Beans.IPdsUser)user).CodiceFiscale;
            dati.PartitaIva = user.PartitaIva;
            // OrderBy is stable and builds a new list, so the caller's storico keeps its order.
            dati.Righe = storico.OrderBy(r => r.Invio).ThenBy(r => r.DataEmissione).ToList();
            return dati;
        }

        public static byte[] CsvStorico(DatiFatturaStampa dati, DateTime dataDa, DateTime dataA)
        {
            logger.Debug("Archivio in CSV: " + dati.Righe.Count + " righe");
            StringBuilder sb = new StringBuilder();
            // Four heading lines come first (the period line holds two values), then the column
            // titles and one CRLF-ended line per row.
            sb.Append("Medico;" + dati.Medico + "\r\n");
            sb.Append("Codice fiscale;" + dati.CodiceFiscale + "\r\n");
            sb.Append("Partita IVA;" + dati.PartitaIva + "\r\n");
            sb.Append("Periodo;" + Data(dataDa) + ";" + Data(dataA) + "\r\n");
            sb.Append(string.Join(";", colonne) + "\r\n");
            foreach (Dati.RecordFattura r in dati.Righe)
                sb.Append(string.Join(";", Campi(r)) + "\r\n");
            // With the byte order mark a spreadsheet reads the accents right.
            return Encoding.UTF8.GetPreamble().Concat(Encoding.UTF8.GetBytes(sb.ToString())).ToArray();
        }

        public static byte[] PdfStorico(DatiFatturaStampa dati, DateTime dataDa, DateTime dataA)
        {
            logger.Debug("Archivio in PDF: " + dati.Righe.Count + " righe");
            Font titolo = FontFactory.GetFont(FontFactory.HELVETICA_BOLD, 14);
            Font testo = FontFactory.GetFont(FontFactory.HELVETICA, 10);
            Font cella = FontFactory.GetFont(FontFactory.HELVETICA, 8);
            Font intestazione = FontFactory.GetFont(FontFactory.HELVETICA_BOLD, 8);
            using (MemoryStream ms = new MemoryStream())
            {
                // A4 turned to landscape with 30-point margins on every side, to fit twelve
                // columns.
                Document doc = new Document(PageSize.A4.Rotate(), 30, 30, 30, 30);
                PdfWriter.GetInstance(doc, ms);
                doc.Open();
                doc.Add(new Paragraph("Archivio invii spese sanitarie", titolo));
                doc.Add(new Paragraph(dati.Medico + " - C.F. " + dati.CodiceFiscale + " - P.IVA " + dati.PartitaIva, testo));
                doc.Add(new Paragraph("Periodo dal " + Data(dataDa) + " al " + Data(dataA), testo));

                PdfPTable tabella = new PdfPTable(colonne.Length);
                tabella.WidthPercentage = 100;
                tabella.SpacingBefore = 10;
                // Relative widths, one per column: they sum to 25, so Cittadino and Protocollo
                // each get 4/25 = 16% of the table width and Op. 4%.
                tabella.SetWidths(new float[] { 2, 2, 2, 1, 1, 4, 2, 1, 2, 2, 4, 2 });
                // The heading row comes back on every page.
                tabella.HeaderRows = 1;
                foreach (string colonna in colonne)
                    tabella.AddCell(new PdfPCell(new Phrase(colonna, intestazione)) { BackgroundColor = BaseColor.LightGray });
                // Cells fill the table left to right, so each record's twelve fields from Campi
                // make exactly one row.
                foreach (Dati.RecordFattura r in dati.Righe)
                    foreach (string campo in Campi(r))
                        tabella.AddCell(new Phrase(campo, cella));
                doc.Add(tabella);
                // Close finishes the PDF; ToArray still works afterwards even if the writer has
                // closed ms.
                doc.Close();
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Importo 80 gives "80,00", a traced payment gives "S", and missing dates give empty
        /// cells.
        /// </summary>
        private static string[] Campi(Dati.RecordFattura r)
        {
            return new string[] {
                Data(r.DataEmissione), r.NumDocumento, Data(r.DataPagamento), r.Operazione, r.TipoSpesa, r.CfCittadino,
                r.Importo.ToString("N2", italiano), r.PagamentoTracciato ? "S" : "N", r.NumDocumentoRimborso,
                Data(r.DataEmissioneRimborso), r.Protocollo, Data(r.Invio) };
        }

        private static string Data(DateTime? data)
        {
            // Null becomes an empty string; the invariant culture keeps the slash separator
            // whatever the thread's culture, with two-digit day and month and a four-digit year.
            return data.HasValue ? data.Value.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) : "";
        }
    }
}
