using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using ExcelDataReader;

namespace InvioSpeseSanitarie
{
    /// <summary>
    /// The program's own CSV layout of the expense rows (work list, archive, files people make) and the
    /// import of the same layout from Excel sheets. One row per expense, fields separated by ';':
    /// DataEmissione;NumDocumento;Operazione;TipoSpesa;CfCittadino;Importo;PagamentoTracciato;Consenso730;
    /// TipoIVA;Bollo;DataPagamento;NumDocumentoRimborso;DataEmissioneRimborso. Dates are dd/MM/yyyy, the
    /// amount has '.' or ',' before the cents, flags are S or N; the refund fields may be left empty.
    /// </summary>
    public partial class InvioSpeseManager
    {
        private const string FORMATO_DATA = "dd/MM/yyyy";
        private const int CAMPI_OBBLIGATORI = 11;

        /// <summary>
        /// The rows in the program's layout, without heading.
        /// </summary>
        public static char[] ExportFileCsv(List<Dati.RecordFattura> dati)
        {
            StringBuilder sb = new StringBuilder();
            foreach (Dati.RecordFattura r in dati)
            {
                sb.Append(string.Join(";", new string[] {
                    r.DataEmissione.ToString(FORMATO_DATA, CultureInfo.InvariantCulture), r.NumDocumento, r.Operazione, r.TipoSpesa,
                    r.CfCittadino, r.Importo.ToString("0.00", CultureInfo.InvariantCulture), SiNo(r.PagamentoTracciato), SiNo(r.Consenso730),
                    r.TipoIVA, SiNo(r.Bollo), r.DataPagamento.ToString(FORMATO_DATA, CultureInfo.InvariantCulture), r.NumDocumentoRimborso,
                    r.DataEmissioneRimborso.HasValue ? r.DataEmissioneRimborso.Value.ToString(FORMATO_DATA, CultureInfo.InvariantCulture) : "" }));
                sb.Append("\r\n");
            }
            return sb.ToString().ToCharArray();
        }

        /// <summary>
        /// The rows of a CSV file; with intestazione the first line is a heading. Throws one message that
        /// lists every row that can't be read, and then no row is taken.
        /// </summary>
        public static List<Dati.RecordFattura> ImportFileCsv(string[] lines, bool intestazione)
        {
            string errori;
            List<Dati.RecordFattura> dati = Leggi(Righe(lines, intestazione), intestazione ? 2 : 1, out errori);
            if (!string.IsNullOrEmpty(errori))
                throw new Exception("Il file contiene righe non valide:\n" + errori);
            return dati;
        }

        /// <summary>
        /// The rows of a CSV file written by the program that can be read; errori lists the others.
        /// </summary>
        public static List<Dati.RecordFattura> ImportFileCsvSilent(string[] lines, out string errori)
        {
            return Leggi(Righe(lines, false), 1, out errori);
        }

        /// <summary>
        /// The rows of the first sheet of an Excel file (xlsx, else xls) in the program's layout, under a
        /// heading row. Throws as ImportFileCsv does.
        /// </summary>
        public static List<Dati.RecordFattura> ImportFileXls(Stream stream, bool xlsx)
        {
            List<string[]> righe = new List<string[]>();
            using (stream)
            using (IExcelDataReader reader = xlsx ? ExcelReaderFactory.CreateOpenXmlReader(stream) : ExcelReaderFactory.CreateBinaryReader(stream))
            {
                bool intestazione = true;
                while (reader.Read())
                {
                    if (intestazione)
                    {
                        intestazione = false;
                        continue;
                    }
                    string[] campi = new string[reader.FieldCount];
                    for (int i = 0; i < campi.Length; i++)
                        campi[i] = Testo(reader.GetValue(i));
                    righe.Add(campi);
                }
            }
            string errori;
            List<Dati.RecordFattura> dati = Leggi(righe, 2, out errori);
            if (!string.IsNullOrEmpty(errori))
                throw new Exception("Il file contiene righe non valide:\n" + errori);
            return dati;
        }

        private static List<string[]> Righe(string[] lines, bool intestazione)
        {
            List<string[]> righe = new List<string[]>();
            for (int i = intestazione ? 1 : 0; i < lines.Length; i++)
                righe.Add(lines[i].Split(';'));
            return righe;
        }

        /// <summary>
        /// The rows that can be read; errori gets one line per other row ("Riga N: ...", N counted in the file
        /// from primaRiga for the first row), null when none. Empty rows are left out.
        /// </summary>
        private static List<Dati.RecordFattura> Leggi(List<string[]> righe, int primaRiga, out string errori)
        {
            List<Dati.RecordFattura> dati = new List<Dati.RecordFattura>();
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < righe.Count; i++)
            {
                if (string.Join("", righe[i]).Trim().Length == 0)
                    continue;
                try
                {
                    dati.Add(Riga(righe[i]));
                }
                catch (FormatException ex)
                {
                    sb.AppendFormat("Riga {0}: {1}\n", i + primaRiga, ex.Message);
                }
            }
            errori = sb.Length == 0 ? null : sb.ToString();
            return dati;
        }

        private static Dati.RecordFattura Riga(string[] campi)
        {
            if (campi.Length < CAMPI_OBBLIGATORI)
                throw new FormatException("attesi almeno " + CAMPI_OBBLIGATORI + " campi, trovati " + campi.Length);
            Dati.RecordFattura r = new Dati.RecordFattura();
            r.DataEmissione = Data(campi[0], "data emissione").Value;
            r.NumDocumento = Obbligatorio(campi[1], "numero documento");
            r.Operazione = Codice(campi[2], "operazione", "I", "V", "R", "C");
            r.TipoSpesa = Obbligatorio(campi[3], "tipo spesa").ToUpperInvariant();
            r.CfCittadino = Facoltativo(campi[4]) == null ? null : campi[4].Trim().ToUpperInvariant();
            r.Importo = Importo(campi[5]);
            r.PagamentoTracciato = Elvetia.Sylenor.Contract.Utils.String2Logic(campi[6].Trim());
            r.Consenso730 = Elvetia.Sylenor.Contract.Utils.String2Logic(campi[7].Trim());
            r.TipoIVA = Codice(campi[8], "tipo IVA", "I", "E", "F");
            r.Bollo = Elvetia.Sylenor.Contract.Utils.String2Logic(campi[9].Trim());
            r.DataPagamento = Data(campi[10], "data pagamento").Value;
            r.NumDocumentoRimborso = campi.Length > 11 ? Facoltativo(campi[11]) : null;
            r.DataEmissioneRimborso = campi.Length > 12 && Facoltativo(campi[12]) != null ? Data(campi[12], "data emissione rimborso") : null;
            return r;
        }

        private static string Facoltativo(string valore)
        {
            return string.IsNullOrWhiteSpace(valore) ? null : valore.Trim();
        }

        private static string Obbligatorio(string valore, string nome)
        {
            if (string.IsNullOrWhiteSpace(valore))
                throw new FormatException(nome + " mancante");
            return valore.Trim();
        }

        private static string Codice(string valore, string nome, params string[] ammessi)
        {
            string codice = Obbligatorio(valore, nome).ToUpperInvariant();
            if (Array.IndexOf(ammessi, codice) < 0)
                throw new FormatException(nome + ": valore non ammesso " + valore);
            return codice;
        }

        private static DateTime? Data(string valore, string nome)
        {
            DateTime data;
            if (!DateTime.TryParseExact(Obbligatorio(valore, nome), FORMATO_DATA, CultureInfo.InvariantCulture, DateTimeStyles.None, out data))
                throw new FormatException(nome + ": data non valida " + valore);
            return data;
        }

        private static decimal Importo(string valore)
        {
            string testo = Obbligatorio(valore, "importo");
            decimal importo;
            CultureInfo cultura = testo.Contains(",") ? new CultureInfo("it-IT") : CultureInfo.InvariantCulture;
            if (!decimal.TryParse(testo, NumberStyles.Number, cultura, out importo))
                throw new FormatException("importo: numero non valido " + valore);
            return importo;
        }

        private static string SiNo(bool valore)
        {
            return valore ? "S" : "N";
        }

        /// <summary>
        /// A cell of a sheet as the CSV would hold it.
        /// </summary>
        private static string Testo(object cella)
        {
            if (cella == null)
                return "";
            if (cella is DateTime)
                return ((DateTime)cella).ToString(FORMATO_DATA, CultureInfo.InvariantCulture);
            if (cella is double)
                return ((double)cella).ToString(CultureInfo.InvariantCulture);
            if (cella is bool)
                return SiNo((bool)cella);
            return Convert.ToString(cella, CultureInfo.InvariantCulture);
        }
    }
}
