// Stand-in for the maker's bridge to the medical-record database (not available): drugs.
using System.Data;
using Beans;
using MilleBridge.Adapter.Interface;

namespace MilleBridge.Adapter
{
    public class FarmacoAdapter : AdapterBase, IFarmacoAdapter<Farmaco>
    {
        public FarmacoAdapter(Utility.DBConnectionParams backEnd) : base(backEnd) { }

        /// <summary>
        /// The drug with that Minsan code (leading zeros may be left out); null when there is none.
        /// </summary>
        public Farmaco GetFarmacoByMinsan(string minsan)
        {
            DataTable dt = _db.Select("SELECT * FROM farmaci WHERE minsan = lpad(@minsan, 9, '0')", "minsan", (minsan ?? string.Empty).Trim());
            if (dt.Rows.Count == 0)
                return null;
            DataRow r = dt.Rows[0];
            Farmaco f = new Farmaco();
            f.CodiceMinsan = Database.Stringa(r, "minsan");
            f.Nome = Database.Stringa(r, "nome");
            f.Ditta = Database.Stringa(r, "ditta");
            f.TipoProdotto = Database.Stringa(r, "tipo_prodotto");
            f.Contenitore = Database.Stringa(r, "contenitore");
            f.FormaFarmaceutica = Database.Stringa(r, "forma_farmaceutica");
            f.CodiceFormaFarmaceutica = Database.Stringa(r, "codice_forma_farmaceutica");
            f.CodiceFormaFarmaceuticaRidotta = Database.Stringa(r, "codice_forma_farmaceutica_rid");
            f.Temperatura = Database.Stringa(r, "temperatura");
            f.Prezzo = Database.Stringa(r, "prezzo");
            f.EuroFarmacoGenerico = Database.Stringa(r, "euro_farmaco_generico");
            f.Classe = Database.Stringa(r, "classe");
            f.CodiceTipoRicetta = Database.Stringa(r, "codice_tipo_ricetta");
            f.TipoRicetta = Database.Stringa(r, "tipo_ricetta");
            f.Commercio = Database.Stringa(r, "commercio");
            f.Descrizione_Alternativa = Database.Stringa(r, "descrizione_alternativa");
            f.Composizione = Database.Stringa(r, "composizione");
            f.CodiceParticolarita = Database.Stringa(r, "codice_particolarita");
            f.Particolarita = Database.Stringa(r, "particolarita");
            f.DettaglioParticolarita = Database.Stringa(r, "dettaglio_particolarita");
            if (!r.IsNull("atc_codice"))
                f.ATC = new Atc { CodiceAtc = Database.Stringa(r, "atc_codice"), Descrizione = Database.Stringa(r, "atc_descrizione") };
            if (!r.IsNull("principio_attivo_codice"))
                f.Principio_Attivo = new PrincipioAttivo { CodicePrincipioAttivo = Database.Stringa(r, "principio_attivo_codice"), Descrizione = Database.Stringa(r, "principio_attivo_descrizione") };
            if (!r.IsNull("nota_id"))
                f.NotaSsn = new NotaSsn { Id = Database.Stringa(r, "nota_id"), Legge = Database.Stringa(r, "nota_legge"), OnRegistroUsl = Database.Booleano(r, "nota_registro_usl"), DettaglioConferma = Database.Stringa(r, "nota_dettaglio_conferma") };
            if (!r.IsNull("prescrivibile_id"))
                f.Prescrivibile = new Prescrivibilita { Id = Database.Stringa(r, "prescrivibile_id"), Dettaglio = Database.Stringa(r, "prescrivibile_dettaglio") };
            if (!r.IsNull("regime_id"))
                f.RegimeSsn = new RegimeSsn { Id = Database.Stringa(r, "regime_id"), Descrizione = Database.Stringa(r, "regime_descrizione") };
            if (!r.IsNull("monografia_id"))
                f.TestoMonografia = new TestoMonografia { Id = Database.Stringa(r, "monografia_id") };
            return f;
        }
    }
}
