// Plain stand-in for the host medical-record program's automation object (the program itself is not
// rebuilt): it keeps nothing it is given and finds nothing of its own, so the callers run.
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Windows.Forms;

namespace MillePat
{
    public class Automazione
    {
        private int _nuovi;
        private Dictionary<string, string> _corrente = new Dictionary<string, string>();

        /// <summary>
        /// The version of the host program.
        /// </summary>
        public string Versione
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }

        /// <summary>
        /// A new object of a class of the host program; the handle names it in the calls that follow.
        /// </summary>
        public string NewObject(string classe, string oggetto)
        {
            return classe + "." + oggetto + "." + (++_nuovi);
        }

        /// <summary>
        /// Prepares a new record of the object for the filters given; returns its id.
        /// </summary>
        public string CaricaNuovo(string handle, string filtri)
        {
            return handle;
        }

        public void ScriviAttributo(string handle, string attributo, string valore)
        {
        }

        public void Aggiorna(string handle)
        {
        }

        /// <summary>
        /// Loads the current record that matches the filter; the stand-in holds none.
        /// </summary>
        public void Carica(string filtro, string ordinamento)
        {
            _corrente = new Dictionary<string, string>();
        }

        public string LeggiAttributo(string attributo)
        {
            string valore;
            return _corrente.TryGetValue(attributo, out valore) ? valore : string.Empty;
        }

        public DataTable TabelleGetResultsetPerRicerca(string tabella, string elencoAttributi, string filtro)
        {
            return new DataTable(tabella);
        }

        public DataTable LeggiDataTable(string oggetto, string filtro, string[] colonne)
        {
            DataTable dt = new DataTable(oggetto);
            foreach (string colonna in colonne)
                dt.Columns.Add(colonna, typeof(string));
            return dt;
        }

        public DataTable LeggiDataTable(string oggetto, string filtro, string[] colonne, string[] attributiFiltro, string[] valoriFiltro)
        {
            return LeggiDataTable(oggetto, filtro, colonne);
        }
    }

    static class Program
    {
        [STAThread]
        static void Main()
        {
            MessageBox.Show("Programma di cartella clinica sostitutivo: non ha interfaccia propria.", "millepat");
        }
    }
}
