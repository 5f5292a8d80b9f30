// Stand-in for the maker's bridge to the medical-record database (not available): the incentive services
// (PPIP) and the visits. An id or code argument that is null or empty means any; the tables are in
// stubs/db/03_clinica.sql.
using System;
using System.Collections.Generic;
using System.Data;
using Beans;
using Beans.Interface;
using MilleBridge.Adapter.Interface;

namespace MilleBridge.Adapter
{
    public class PpipPrescrAdapter : AdapterBase, IPpipPrescrAdapter<PPIP>
    {
        private const string SELECT = "SELECT p.id, p.id_paziente, p.codice_pip, p.nome_prestazione, p.data_esecuzione, p.id_esecutore, p.stato, p.nota " +
            "FROM prestazioni_incentivanti p ";

        public PpipPrescrAdapter(Utility.DBConnectionParams backEnd) : base(backEnd) { }

        /// <summary>
        /// The service with that id if it is of that patient, otherwise null.
        /// </summary>
        public PPIP GetPpipByID(IIdMw idPaziente, string idPrestazione)
        {
            return Primo(_db.Select(SELECT + "WHERE p.id = @id AND p.id_paziente = @paziente", "id", idPrestazione, "paziente", idPaziente.IdStr), Crea);
        }

        /// <summary>
        /// Stores the services: new ones are added, existing ones (by Id) take the given values unless soloNuove.
        /// </summary>
        public void Insert(List<PPIP> prestazioni, bool soloNuove)
        {
            string sql = "INSERT INTO prestazioni_incentivanti (id, id_paziente, codice_pip, nome_prestazione, data_esecuzione, id_esecutore, stato, nota) " +
                "VALUES (@id, @paziente, @codice, @nome, @data, @esecutore, @stato, @nota) ON CONFLICT (id) DO " +
                (soloNuove ? "NOTHING" : "UPDATE SET id_paziente = EXCLUDED.id_paziente, codice_pip = EXCLUDED.codice_pip, " +
                "nome_prestazione = EXCLUDED.nome_prestazione, data_esecuzione = EXCLUDED.data_esecuzione, id_esecutore = EXCLUDED.id_esecutore, " +
                "stato = EXCLUDED.stato, nota = EXCLUDED.nota");
            foreach (PPIP p in prestazioni)
            {
                _db.Execute(sql, "id", p.Id, "paziente", p.IdPaziente.IdStr, "codice", p.Codice, "nome", p.NomePrestazione,
                    "data", p.DataEffettuazione, "esecutore", p.Esecutore, "stato", p.Stato, "nota", p.Nota);
            }
        }

        /// <summary>
        /// The services performed between the two instants, of a patient, of the patients of a holder, by a
        /// performer, with the given PIP codes and of the given kind ("P"); null filters mean any.
        /// </summary>
        public List<PPIP> GetPpip(string idPaziente, string idTitolare, string idEsecutore, DateTime dataDa, DateTime dataA, List<string> codiciPip, string tipoPip)
        {
            DataTable dt = _db.Select(SELECT + "JOIN nos_002 n ON n.codice = p.id_paziente WHERE (@paziente = '' OR p.id_paziente = @paziente) " +
                "AND (@titolare = '' OR n.pa_medi = @titolare) AND (@esecutore = '' OR p.id_esecutore = @esecutore) " +
                "AND p.data_esecuzione BETWEEN @da AND @a AND (@codici::text[] IS NULL OR p.codice_pip = ANY(@codici::text[])) " +
                "AND (@tipo = '' OR p.tipo_pip = @tipo) ORDER BY p.data_esecuzione, p.id",
                "paziente", Qualsiasi(idPaziente), "titolare", Qualsiasi(idTitolare), "esecutore", Qualsiasi(idEsecutore), "da", dataDa, "a", dataA,
                "codici", codiciPip == null ? null : codiciPip.ToArray(), "tipo", Qualsiasi(tipoPip));
            return Database.Lista(dt, Crea);
        }

        private static PPIP Crea(DataRow r)
        {
            PPIP p = new PPIP();
            p.Id = Database.Stringa(r, "id");
            p.IdPaziente = new IdMwPatient(Database.Stringa(r, "id_paziente"));
            p.IdPrestazioneOvisita = Database.Stringa(r, "codice_pip");
            p.Codice = p.IdPrestazioneOvisita;
            p.NomePrestazione = Database.Stringa(r, "nome_prestazione");
            p.Descrizione = p.NomePrestazione;
            p.DataEffettuazione = (DateTime)r["data_esecuzione"];
            p.Esecutore = Database.Stringa(r, "id_esecutore");
            p.Stato = Database.Stringa(r, "stato");
            p.Nota = Database.Stringa(r, "nota");
            return p;
        }
    }

    public class VisitaAdapter : AdapterBase, IVisitaAdapter<Visita>
    {
        public VisitaAdapter(Utility.DBConnectionParams backEnd) : base(backEnd) { }

        /// <summary>
        /// The visits of a patient between the two instants; IdPrestazioneOvisita is the kind of visit.
        /// </summary>
        public List<Visita> GetVisiteByPatient(string idPaziente, string idVisita, string tipo, DateTime dataDa, DateTime dataA)
        {
            DataTable dt = _db.Select("SELECT id_paziente, tipo, nome_prestazione, data_visita, nota FROM visite WHERE id_paziente = @paziente " +
                "AND (@id = '' OR id = @id) AND (@tipo = '' OR tipo = @tipo) AND data_visita BETWEEN @da AND @a ORDER BY data_visita, id",
                "paziente", idPaziente, "id", Qualsiasi(idVisita), "tipo", Qualsiasi(tipo), "da", dataDa, "a", dataA);
            return Database.Lista(dt, r => new Visita
            {
                IdPaziente = new IdMwPatient(Database.Stringa(r, "id_paziente")),
                IdPrestazioneOvisita = Database.Stringa(r, "tipo"),
                DataEffettuazione = (DateTime)r["data_visita"],
                NomePrestazione = Database.Stringa(r, "nome_prestazione"),
                Nota = Database.Stringa(r, "nota")
            });
        }
    }
}
