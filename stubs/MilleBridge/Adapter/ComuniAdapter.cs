// Stand-in for the maker's bridge to the medical-record database (not available): municipalities.
using System.Collections.Generic;
using System.Data;
using Beans;
using Beans.Interface;
using MilleBridge.Adapter.Interface;

namespace MilleBridge.Adapter
{
    public class ComuniAdapter : AdapterBase, IComuniAdapter<IComune>
    {
        private const string SELECT = "SELECT codice_istat, codice_catastale, nome, cap, provincia FROM comuni ";

        public ComuniAdapter(Utility.DBConnectionParams backEnd) : base(backEnd) { }

        public List<IComune> GetComuniFromDescrizione(string descrizione, bool esatto)
        {
            string where = esatto ? "WHERE upper(nome) = upper(@nome)" : "WHERE strpos(upper(nome), upper(@nome)) > 0";
            return Database.Lista(_db.Select(SELECT + where + " ORDER BY nome", "nome", descrizione ?? string.Empty), Crea);
        }

        public IComune GetComuneFromCodiceIstat(string codiceIstat)
        {
            return Primo(_db.Select(SELECT + "WHERE codice_istat = @codice", "codice", codiceIstat), Crea);
        }

        public IComune GetComuneFromCodiceCatastale(string codiceCatastale)
        {
            return Primo(_db.Select(SELECT + "WHERE upper(codice_catastale) = upper(@codice) ORDER BY codice_istat", "codice", codiceCatastale), Crea);
        }

        private static IComune Crea(DataRow r)
        {
            Comune c = new Comune();
            c.CodiceIstat = Database.Stringa(r, "codice_istat");
            c.CodiceCatastale = Database.Stringa(r, "codice_catastale");
            c.Nome = Database.Stringa(r, "nome");
            c.Cap = Database.Stringa(r, "cap");
            c.Provincia = Database.Stringa(r, "provincia");
            return c;
        }
    }
}
