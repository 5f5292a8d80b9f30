// Stand-in for the maker's bridge to the medical-record database (not available): generic table access.
using System;
using System.Collections.Generic;
using System.Data;
using MilleBridge.DBModel;

namespace MilleBridge
{
    /// <summary>
    /// Reads whole rows of a few tables with a where clause that the caller builds.
    /// </summary>
    public class MilleDbStorage : IDisposable
    {
        private readonly Database _db;

        public MilleDbStorage(Utility.DBConnectionParams backEnd)
        {
            _db = new Database(backEnd);
        }

        /// <summary>
        /// The user options that match a where clause (without WHERE), as the caller wrote it.
        /// </summary>
        public List<user_opzioni> GetGenericUserOpzioni(string whereClause)
        {
            DataTable dt = _db.Select("SELECT userid, opzione, valore, data_upd FROM user_opzioni WHERE " + whereClause);
            return Database.Lista(dt, r => new user_opzioni
            {
                userid = Database.Stringa(r, "userid"),
                opzione = Database.Stringa(r, "opzione"),
                valore = Database.Stringa(r, "valore"),
                data_upd = (DateTime)r["data_upd"]
            });
        }

        /// <summary>
        /// The rows of elenco_tabelle that match a where clause (without WHERE), as the caller wrote it.
        /// </summary>
        public List<elenco_tabelle> GetGenericElencoTabelle(string whereClause)
        {
            DataTable dt = _db.Select("SELECT tabella, chiave1 FROM elenco_tabelle WHERE " + whereClause);
            return Database.Lista(dt, r => new elenco_tabelle
            {
                tabella = Database.Stringa(r, "tabella"),
                chiave1 = Database.Stringa(r, "chiave1")
            });
        }

        /// <summary>
        /// Writes a user's option, replacing the value it had.
        /// </summary>
        public void SetUserOpzione(string userid, string opzione, string valore)
        {
            _db.Execute("INSERT INTO user_opzioni (userid, opzione, valore, data_upd) VALUES (@userid, @opzione, @valore, now()) " +
                "ON CONFLICT (userid, opzione) DO UPDATE SET valore = EXCLUDED.valore, data_upd = EXCLUDED.data_upd",
                "userid", userid, "opzione", opzione, "valore", valore);
        }

        /// <summary>
        /// The rows of a select that the caller wrote whole.
        /// </summary>
        public DataTable ExecuteSelect(string sql)
        {
            return _db.Select(sql);
        }

        public void Dispose()
        {
        }
    }
}
