using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using Beans;
using Beans.Commons;
using MilleBridge;
using Utility;

namespace DAO.Sylenor
{
    /// <summary>
    /// The ISylenor side of Sylenor: sign-in, the signed-in user, options and patients, on the database that
    /// the program's configuration names (connection string "Sylenor").
    /// </summary>
    public partial class Sylenor
    {
        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(typeof(Sylenor));

        private Dictionary<string, QueueParameter> _Dparameters = new Dictionary<string, QueueParameter>();
        private readonly global::MillePat.Automazione millepat = new global::MillePat.Automazione();
        private DBConnectionParams backEnd;
        private User user;

        public User User
        {
            get { return user; }
        }

        /// <summary>
        /// Signs the user in; throws "Login Fallito" when the name or the password is wrong.
        /// </summary>
        public void Connetti(string swChiamante, string idApplicazione, string username, string password, string url)
        {
            this.mwSwChiamante = swChiamante;
            this.mwIdApplicazione = idApplicazione;
            this.mwUsername = username;
            this.mwPassword = password;
            this.url = url;

            ConnectionStringSettings impostazioni = ConfigurationManager.ConnectionStrings["Sylenor"];
            if (impostazioni == null)
                throw new Exception("Connessione al database non configurata (connectionStrings/Sylenor)");
            this.backEnd = new DBConnectionParams(impostazioni.ConnectionString, impostazioni.ProviderName);

            this.user = MillepatPorting.Connetti(username, password, this.backEnd);
            this.connectedMode = this.user != null;
            logger.Info("Connesso " + username + " da " + swChiamante);
        }

        public void Disconnetti()
        {
            this.user = null;
            this.connectedMode = false;
        }

        /// <summary>
        /// Utente: an option of the signed-in user; Sistema and Globale: a system-wide value; the other kinds
        /// as get_opzione reads them for the signed-in user.
        /// </summary>
        public string GetOpzione(TipoOpzione tipo, string chiave)
        {
            switch (tipo)
            {
                case TipoOpzione.Utente:
                    return MillepatPorting.get_opzione(TipoOpzione.Professionista, this.user.IdMw.IdStr, chiave, this.backEnd);
                case TipoOpzione.Sistema:
                case TipoOpzione.Globale:
                    return MillepatPorting.get_opzione(TipoOpzione.Tabellato, null, chiave, this.backEnd);
                default:
                    return MillepatPorting.get_opzione(tipo, this.user == null ? null : this.user.IdMw.IdStr, chiave, this.backEnd);
            }
        }

        /// <summary>
        /// Stores an option of the signed-in user (Utente), the only kind the programs write.
        /// </summary>
        public void SetOpzione(TipoOpzione tipo, string chiave, string valore)
        {
            if (tipo != TipoOpzione.Utente)
                throw new NotSupportedException("Opzione di tipo " + tipo + " non modificabile");
            using (MilleDbStorage milleDB = new MilleDbStorage(this.backEnd))
            {
                milleDB.SetUserOpzione(this.user.IdMw.IdStr, chiave, valore);
            }
        }

        public List<Paziente> GetListaPazienti(string cognome, string nome, bool includiRevocati, bool includiDeceduti, int maxRows)
        {
            return MillepatPorting.GetListaPazienti(cognome, nome, includiRevocati, includiDeceduti, maxRows, null, false, this.backEnd);
        }

        private DataTable LeggiDataTable(string oggetto, string filtri, string[] colonne)
        {
            return this.millepat.LeggiDataTable(oggetto, filtri, colonne);
        }

        /// <summary>
        /// The rows of a select on the database, with the columns asked for, as text.
        /// </summary>
        private DataTable ExecuteSelect(string query, string[] colonne)
        {
            DataTable risultato = new DataTable();
            foreach (string colonna in colonne)
                risultato.Columns.Add(colonna, typeof(string));
            using (MilleDbStorage milleDB = new MilleDbStorage(this.backEnd))
            {
                foreach (DataRow r in milleDB.ExecuteSelect(query).Rows)
                {
                    DataRow nuova = risultato.NewRow();
                    foreach (string colonna in colonne)
                        nuova[colonna] = r.IsNull(colonna) ? (object)DBNull.Value : Convert.ToString(r[colonna]);
                    risultato.Rows.Add(nuova);
                }
            }
            return risultato;
        }

        private Version GetMillePatVersion()
        {
            return new Version(this.millepat.Versione);
        }

        private string DecodificaCatastaleDaIstat(string codiceIstat)
        {
            return MillepatPorting.DecodificaCatastaleDaIstat(codiceIstat, this.backEnd);
        }

        /// <summary>
        /// The regional code of an exemption: the row of the transcoding table (TRANSCOD.dbf when none is
        /// given) with TIPO_COD "ESE" + region and CODICE_MW the exemption; the code itself when there is none.
        /// </summary>
        public static string codice_esenzione_sylenor_to_regionale(string codiceEsenzione, string regione, DataTable transcode)
        {
            if (transcode == null)
                transcode = MillepatPorting.GetTranscode("");
            if (transcode == null || string.IsNullOrEmpty(codiceEsenzione))
                return codiceEsenzione;
            DataRow[] righe = transcode.Select("TIPO_COD = '" + ("ESE" + regione).Replace("'", "''") + "' AND CODICE_MW = '" + codiceEsenzione.Replace("'", "''") + "'");
            return righe.Length > 0 ? righe[0]["CODICE_ES"].ToString() : codiceEsenzione;
        }
    }
}
