// Stand-in for the maker's bridge to the medical-record database (not available): patients.
using System.Collections.Generic;
using System.Data;
using Beans;
using Beans.Interface;
using MilleBridge.Adapter.Interface;

namespace MilleBridge.Adapter
{
    public class PazienteAdapter : IPatientAdapter<IPaziente>
    {
        private const string SELECT = "SELECT codice, pa_medi, cognome, nome, codice_fiscale, sesso, data_nascita, revocato, deceduto FROM nos_002 ";

        private readonly Database _db;

        public PazienteAdapter(Utility.DBConnectionParams backEnd)
        {
            _db = new Database(backEnd);
        }

        public IPaziente GetPatientFromCF(string idTitolare, string codiceFiscale)
        {
            DataTable dt = _db.Select(SELECT + "WHERE upper(codice_fiscale) = upper(@cf) AND (@titolare = '' OR pa_medi = @titolare) ORDER BY codice",
                "cf", codiceFiscale, "titolare", idTitolare ?? string.Empty);
            return dt.Rows.Count == 0 ? null : Crea(dt.Rows[0]);
        }

        public IPaziente GetPatientFromId(string idStr)
        {
            DataTable dt = _db.Select(SELECT + "WHERE codice = @codice", "codice", idStr);
            return dt.Rows.Count == 0 ? null : Crea(dt.Rows[0]);
        }

        public List<IPaziente> SearchPatient(string nome, string cognome, int maxRows, bool escludiRevocati, bool escludiDeceduti, string titolare)
        {
            string sql = SELECT + "WHERE upper(cognome) LIKE upper(@cognome) || '%' AND upper(coalesce(nome, '')) LIKE upper(@nome) || '%' " +
                "AND NOT (@escludiRevocati AND revocato) AND NOT (@escludiDeceduti AND deceduto) " +
                "AND (@titolare = '' OR pa_medi = @titolare) ORDER BY cognome, nome, codice";
            if (maxRows > 0)
                sql += " LIMIT " + maxRows;
            DataTable dt = _db.Select(sql, "cognome", cognome ?? string.Empty, "nome", nome ?? string.Empty,
                "escludiRevocati", escludiRevocati, "escludiDeceduti", escludiDeceduti, "titolare", titolare ?? string.Empty);
            return Database.Lista(dt, Crea);
        }

        private static IPaziente Crea(DataRow r)
        {
            Paziente p = new Paziente();
            p.IdMw = new IdMwPatient(Database.Stringa(r, "codice"));
            if (!r.IsNull("pa_medi"))
                p.IDTitolare = new IdMwUser(Database.Stringa(r, "pa_medi"));
            p.Cognome = Database.Stringa(r, "cognome");
            p.Nome = Database.Stringa(r, "nome");
            p.CodiceFiscale = Database.Stringa(r, "codice_fiscale");
            p.Sesso = Database.Stringa(r, "sesso");
            p.DataNascita = Database.Data(r, "data_nascita");
            p.Revocato = Database.Booleano(r, "revocato");
            p.Deceduto = Database.Booleano(r, "deceduto");
            return p;
        }
    }
}
