using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace InvioSpeseSanitarie
{
    /// <summary>
    /// The invoices the host program saves for a doctor, one electronic invoice (FatturaPA XML, with or
    /// without a namespace prefix) per file. Of each invoice only the fields of an expense row are read:
    /// number, date, customer's tax code, total, VAT nature, stamp duty and payment method.
    /// </summary>
    public partial class InvioSpeseManager
    {
        /// <summary>
        /// Flat-rate scheme (regime forfettario) of the supplier.
        /// </summary>
        private const string REGIME_FORFETTARIO = "RF19";
        /// <summary>
        /// Cash: the only payment method that is not traced.
        /// </summary>
        private const string PAGAMENTO_CONTANTI = "MP01";

        /// <summary>
        /// The folder where the host program saves the doctor's invoices: Fatture\&lt;tax code&gt; beside
        /// the program.
        /// </summary>
        public static string GetDirFatture(string codiceFiscale)
        {
            return Path.Combine(Application.StartupPath, "Fatture", codiceFiscale);
        }

        /// <summary>
        /// The rows of the doctor's invoices in dirFatture emitted from dataDa to dataA (days, both included),
        /// less those already sent: an invoice is sent when recordStorici holds a row, of any operation, with
        /// its number and emission day. Invoices of another supplier and files that are not invoices are left
        /// out, those that can't be read with a warning in the log. Throws when the folder does not exist.
        /// </summary>
        public static List<Dati.RecordFattura> ImportFattureSylenor(string codiceFiscale, DateTime dataDa, DateTime dataA, List<Dati.RecordFattura> recordStorici, string dirFatture)
        {
            if (!Directory.Exists(dirFatture))
                throw new Exception("La cartella delle fatture non esiste: " + dirFatture);

            List<Dati.RecordFattura> dati = new List<Dati.RecordFattura>();
            foreach (string file in Directory.GetFiles(dirFatture))
            {
                if (!string.Equals(Path.GetExtension(file), ".xml", StringComparison.OrdinalIgnoreCase))
                    continue;
                try
                {
                    foreach (Dati.RecordFattura r in LeggiFattura(file, codiceFiscale))
                    {
                        if (r.DataEmissione < dataDa.Date || r.DataEmissione > dataA.Date)
                            continue;
                        if (recordStorici.Exists(s => s.NumDocumento == r.NumDocumento && s.DataEmissione.Date == r.DataEmissione))
                            continue;
                        dati.Add(r);
                    }
                }
                catch (Exception ex) when (ex is XmlException || ex is FormatException || ex is OverflowException)
                {
                    logger.Warn(Path.GetFileName(file) + " non è una fattura leggibile: " + ex.Message);
                }
            }
            dati.Sort((a, b) => a.DataEmissione.CompareTo(b.DataEmissione));
            return dati;
        }

        /// <summary>
        /// One row per invoice body of the file; none when it is not an invoice of this supplier.
        /// </summary>
        private static List<Dati.RecordFattura> LeggiFattura(string file, string codiceFiscale)
        {
            List<Dati.RecordFattura> dati = new List<Dati.RecordFattura>();
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            XmlElement fattura = doc.DocumentElement;
            if (fattura.LocalName != "FatturaElettronica")
                return dati;

            XmlNode cedente = Nodo(fattura, "FatturaElettronicaHeader/CedentePrestatore/DatiAnagrafici");
            string cfCedente = Testo(cedente, "CodiceFiscale");
            if (cfCedente != null && !string.Equals(cfCedente, codiceFiscale, StringComparison.OrdinalIgnoreCase))
                return dati;
            bool forfettario = Testo(cedente, "RegimeFiscale") == REGIME_FORFETTARIO;
            string cfCittadino = Testo(Nodo(fattura, "FatturaElettronicaHeader/CessionarioCommittente/DatiAnagrafici"), "CodiceFiscale");

            foreach (XmlNode corpo in Nodi(fattura, "FatturaElettronicaBody"))
            {
                XmlNode documento = Nodo(corpo, "DatiGenerali/DatiGeneraliDocumento");
                Dati.RecordFattura r = new Dati.RecordFattura();
                r.NumDocumento = Testo(documento, "Numero");
                if (r.NumDocumento == null)
                    throw new FormatException("numero mancante");
                r.DataEmissione = DateTime.ParseExact(Testo(documento, "Data") ?? "", "yyyy-MM-dd", CultureInfo.InvariantCulture);
                r.DataPagamento = r.DataEmissione;
                r.CfCittadino = cfCittadino == null ? null : cfCittadino.ToUpperInvariant();
                // Without the customer's tax code the expense can't go to his 730 return.
                r.Consenso730 = cfCittadino != null;
                r.Bollo = Nodo(documento, "DatiBollo") != null;

                // The total is optional in the layout: else the sum of the summary lines.
                string totale = Testo(documento, "ImportoTotaleDocumento");
                bool esente = true;
                decimal somma = 0;
                foreach (XmlNode riepilogo in Nodi(corpo, "DatiBeniServizi/DatiRiepilogo"))
                {
                    esente &= Testo(riepilogo, "Natura") != null;
                    somma += Numero(Testo(riepilogo, "ImponibileImporto")) + Numero(Testo(riepilogo, "Imposta"));
                }
                r.Importo = totale != null ? Numero(totale) : somma;
                r.TipoIVA = forfettario ? "F" : (esente ? "E" : "I");

                r.PagamentoTracciato = false;
                foreach (XmlNode modalita in Nodi(corpo, "DatiPagamento/DettaglioPagamento/ModalitaPagamento"))
                    r.PagamentoTracciato |= modalita.InnerText.Trim() != PAGAMENTO_CONTANTI;
                dati.Add(r);
            }
            return dati;
        }

        /// <summary>
        /// The child elements along a path of local names, whatever their namespace.
        /// </summary>
        private static List<XmlNode> Nodi(XmlNode padre, string percorso)
        {
            List<XmlNode> nodi = new List<XmlNode>();
            if (padre == null)
                return nodi;
            nodi.Add(padre);
            foreach (string nome in percorso.Split('/'))
            {
                List<XmlNode> figli = new List<XmlNode>();
                foreach (XmlNode nodo in nodi)
                    foreach (XmlNode figlio in nodo.ChildNodes)
                        if (figlio.NodeType == XmlNodeType.Element && figlio.LocalName == nome)
                            figli.Add(figlio);
                nodi = figli;
            }
            return nodi;
        }

        private static XmlNode Nodo(XmlNode padre, string percorso)
        {
            List<XmlNode> nodi = Nodi(padre, percorso);
            return nodi.Count == 0 ? null : nodi[0];
        }

        /// <summary>
        /// The trimmed text of a child element, null when it is missing or empty.
        /// </summary>
        private static string Testo(XmlNode padre, string percorso)
        {
            XmlNode nodo = Nodo(padre, percorso);
            return nodo == null || nodo.InnerText.Trim().Length == 0 ? null : nodo.InnerText.Trim();
        }

        /// <summary>
        /// An amount of the layout ('.' before the cents); a missing one is zero.
        /// </summary>
        private static decimal Numero(string valore)
        {
            return valore == null ? 0 : decimal.Parse(valore, NumberStyles.Number, CultureInfo.InvariantCulture);
        }
    }
}
