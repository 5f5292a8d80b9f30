// Part of the Sistema TS stand-in: the submissions it keeps, one <protocollo>.xml (the outcome) and one
// <protocollo>.zip (the file as sent) each in the data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace SistemaTS
{
    public class Invio
    {
        public string Protocollo;
        public string Utente;
        public string CfProprietario;
        public string NomeFile;
        public DateTime DataInvio;
        public int Inviati;
        public int Accolti;
        public int Warnings;
        public int Errori;
        public List<Scarto> Scarti = new List<Scarto>();
    }

    /// <summary>
    /// A rejected document: its place in the file, its identity and why.
    /// </summary>
    public class Scarto
    {
        public int Posizione;
        public string NumDocumento;
        public string DataEmissione;
        public string Operazione;
        public string Errore;
    }

    public class Archivio
    {
        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(Invio));
        private readonly string cartella;

        public Archivio(string cartella)
        {
            this.cartella = cartella;
            Directory.CreateDirectory(cartella);
        }

        /// <summary>
        /// A new protocol: digits of the time (yyMMddHHmmssfff), the next free one.
        /// </summary>
        public string NuovoProtocollo()
        {
            long numero = long.Parse(DateTime.Now.ToString("yyMMddHHmmssfff"));
            while (File.Exists(Path.Combine(cartella, numero + ".xml")))
            {
                numero++;
            }
            return numero.ToString();
        }

        public void Salva(Invio invio, byte[] zip)
        {
            Scrivi(invio.Protocollo + ".zip", s => s.Write(zip, 0, zip.Length));
            Scrivi(invio.Protocollo + ".xml", s => serializer.Serialize(s, invio));
        }

        public List<Invio> Invii(string utente)
        {
            List<Invio> invii = new List<Invio>();
            foreach (string f in Directory.GetFiles(cartella, "*.xml"))
            {
                using (FileStream s = File.OpenRead(f))
                {
                    invii.Add((Invio)serializer.Deserialize(s));
                }
            }
            return invii.Where(i => i.Utente == utente).OrderBy(i => i.DataInvio).ToList();
        }

        private void Scrivi(string nome, Action<Stream> scrittura)
        {
            string temporaneo = Path.Combine(cartella, nome + ".tmp");
            using (FileStream s = File.Create(temporaneo))
            {
                scrittura(s);
            }
            File.Move(temporaneo, Path.Combine(cartella, nome));
        }
    }
}
