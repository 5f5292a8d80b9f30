// Stand-in for the maker's shared library Utility (not available): reading a dBase III table.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;

namespace Utility
{
    public static class ParseDBF
    {
        /// <summary>
        /// Reads a dBase III (.dbf) file into a table named after the file: one string column per
        /// field, in file order, each value the field's text (ISO-8859-1) without surrounding
        /// blanks or NULs. Records marked deleted ('*') are skipped unless includiCancellati is true.
        /// </summary>
        public static DataTable ReadDBF(string filePath, bool includiCancellati)
        {
            byte[] dati = File.ReadAllBytes(filePath);
            if (dati.Length < 32)
                throw new InvalidDataException("File DBF troppo corto: " + filePath);

            Encoding codifica = Encoding.GetEncoding(28591);
            int numeroRecord = BitConverter.ToInt32(dati, 4);
            int lunghezzaHeader = BitConverter.ToUInt16(dati, 8);
            int lunghezzaRecord = BitConverter.ToUInt16(dati, 10);

            DataTable tabella = new DataTable(Path.GetFileNameWithoutExtension(filePath));
            // Field descriptors: 32 bytes each from offset 32, up to the 0x0D terminator.
            List<int> lunghezze = new List<int>();
            int posizione = 32;
            while (posizione < dati.Length && posizione < lunghezzaHeader && dati[posizione] != 0x0D)
            {
                if (posizione + 32 > dati.Length)
                    throw new InvalidDataException("Descrittore di campo troncato: " + filePath);
                int fineNome = 0;
                while (fineNome < 11 && dati[posizione + fineNome] != 0)
                    fineNome++;
                string nome = codifica.GetString(dati, posizione, fineNome).Trim();
                tabella.Columns.Add(nome, typeof(string));
                lunghezze.Add(dati[posizione + 16]);
                posizione += 32;
            }

            for (int r = 0; r < numeroRecord; r++)
            {
                int inizio = lunghezzaHeader + r * lunghezzaRecord;
                if (inizio + lunghezzaRecord > dati.Length || dati[inizio] == 0x1A)
                    break;
                if (dati[inizio] == (byte)'*' && !includiCancellati)
                    continue;
                DataRow riga = tabella.NewRow();
                int campo = inizio + 1;
                for (int c = 0; c < lunghezze.Count; c++)
                {
                    riga[c] = codifica.GetString(dati, campo, lunghezze[c]).Trim().Trim('\0').Trim();
                    campo += lunghezze[c];
                }
                tabella.Rows.Add(riga);
            }
            return tabella;
        }
    }
}
