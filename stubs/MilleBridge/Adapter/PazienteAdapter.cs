// Stand-in for the maker's bridge to the medical-record database (not available): patients.
using System.Collections.Generic;
using System.Data;
using Beans;
using Beans.Interface;
using MilleBridge.Adapter.Interface;

namespace MilleBridge.Adapter
{
    public class PazienteAdapter : AdapterBase, IPatientAdapter<IPaziente>
    {
        private const string SELECT = "SELECT codice, pa_medi, cognome, nome, codice_fiscale, data_nascita FROM nos_002 ";

        public PazienteAdapter(Utility.DBConnectionParams backEnd) : base(backEnd) { }

        public IPaziente GetPatientFromCF(string idTitolare, string codiceFiscale)
        {
            return Primo(_db.Select(SELECT + "WHERE upper(codice_fiscale) = upper(@cf) AND (@titolare = '' OR pa_medi = @titolare) ORDER BY codice",
                "cf", codiceFiscale, "titolare", idTitolare ?? string.Empty), Crea);
        }

        public IPaziente GetPatientFromId(string idStr)
        {
            return Primo(_db.Select(SELECT + "WHERE codice = @codice", "codice", idStr), Crea);
        }

        public List<IPaziente> SearchPatient(string nome, string cognome, int maxRows, bool escludiRevocati, bool escludiDeceduti, string titolare)
        {
            string sql = SELECT + "WHERE upper(cognome) LIKE upper(@cognome) || '%' AND upper(coalesce(nome, '')) LIKE upper(@nome) || '%' " +
                "AND NOT (@escludiRevocati AND revocato) AND NOT (@escludiDeceduti AND deceduto) " +
                "AND (@titolare = '' OR pa_medi = @titolare) ORDER BY cognome, nome, codice LIMIT CASE WHEN @maxRows > 0 THEN @maxRows END";
            DataTable dt = _db.Select(sql, "cognome", cognome ?? string.Empty, "nome", nome ?? string.Empty,
                "escludiRevocati", escludiRevocati, "escludiDeceduti", escludiDeceduti, "titolare", titolare ?? string.Empty, "maxRows", maxRows);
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
            p.DataNascita = Database.Data(r, "data_nascita");
            return p;
        }
    }
}
