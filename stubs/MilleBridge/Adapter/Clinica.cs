// Stand-in for the maker's bridge to the medical-record database (not available): the clinical lists of a
// patient (problems, allergies, measurements, exemptions, therapies, tests, vaccinations). An id or code
// argument that is null or empty means any; the tables are in stubs/db/03_clinica.sql.
using System;
using System.Collections.Generic;
using System.Data;
using Beans;
using MilleBridge.Adapter.Interface;

namespace MilleBridge.Adapter
{
    public class ProblemaPrescrAdapter : AdapterBase, IProblemaPrescrAdapter<Problema>
    {
        public ProblemaPrescrAdapter(Utility.DBConnectionParams backEnd) : base(backEnd) { }

        public List<Problema> GetProblemiByPatient(bool soloCronici, string idPaziente, string idProblema, bool soloEvidenze, bool soloAttivi, bool soloConIcd9, bool ordinaPerData)
        {
            DataTable dt = _db.Select("SELECT id_problema_mw, codice_icd9_cm, nome_problema FROM problemi WHERE id_paziente = @paziente " +
                "AND (@problema = '' OR id_problema_mw = @problema) AND (cronico OR NOT @soloCronici) AND (evidenza OR NOT @soloEvidenze) " +
                "AND (attivo OR NOT @soloAttivi) AND (coalesce(codice_icd9_cm, '') <> '' OR NOT @soloIcd9)" + OrdinePerData("data_inizio", "id_problema_mw"),
                "paziente", idPaziente, "problema", Qualsiasi(idProblema), "soloCronici", soloCronici, "soloEvidenze", soloEvidenze,
                "soloAttivi", soloAttivi, "soloIcd9", soloConIcd9, "perData", ordinaPerData);
            return Database.Lista(dt, r => new Problema
            {
                IdProblemaMw = Database.Stringa(r, "id_problema_mw"),
                Icd9 = Database.Stringa(r, "codice_icd9_cm"),
                Descrizione = Database.Stringa(r, "nome_problema")
            });
        }
    }

    public class ProblemaBaseAdapter : AdapterBase, IProblemaAdapter<ProblemaBase>
    {
        public ProblemaBaseAdapter(Utility.DBConnectionParams backEnd) : base(backEnd) { }

        /// <summary>
        /// The catalogue's problems whose name contains filtro, in any case.
        /// </summary>
        public List<ProblemaBase> GetProblemByName(string filtro, bool soloConIcd9, bool esclusiDisattivi)
        {
            DataTable dt = _db.Select("SELECT codice_icd9_cm, descrizione FROM catalogo_problemi WHERE strpos(upper(descrizione), upper(@filtro)) > 0 " +
                "AND (coalesce(codice_icd9_cm, '') <> '' OR NOT @soloIcd9) AND NOT (disattivo AND @esclusiDisattivi) ORDER BY descrizione, id",
                "filtro", Qualsiasi(filtro), "soloIcd9", soloConIcd9, "esclusiDisattivi", esclusiDisattivi);
            return Database.Lista(dt, r => new ProblemaBase { Icd9 = Database.Stringa(r, "codice_icd9_cm"), Descrizione = Database.Stringa(r, "descrizione") });
        }
    }

    public class DescrizioniAdpater : AdapterBase, IDescrizioniAdapter<SOVP>
    {
        public DescrizioniAdpater(Utility.DBConnectionParams backEnd) : base(backEnd) { }

        /// <summary>
        /// The descriptions of a patient's problems, of the problem with that id when given.
        /// </summary>
        public List<SOVP> GetDescrizioniByPatient(string idPaziente, string idDescrizione, string idProblema)
        {
            DataTable dt = _db.Select("SELECT id FROM descrizioni_problema WHERE id_paziente = @paziente AND (@id = '' OR id = @id) " +
                "AND (@problema = '' OR id_problema_mw = @problema) ORDER BY id",
                "paziente", idPaziente, "id", Qualsiasi(idDescrizione), "problema", Qualsiasi(idProblema));
            return Database.Lista(dt, r => new SOVP());
        }
    }

    /// <summary>
    /// Allergies and intolerances share a table; soloRilevanti keeps those in evidence, soloCodificate
    /// those that carry a code.
    /// </summary>
    public abstract class AdapterReazioni : AdapterBase
    {
        protected AdapterReazioni(Utility.DBConnectionParams backEnd) : base(backEnd) { }

        protected List<T> Reazioni<T>(bool allergie, string idPaziente, string id, bool soloRilevanti, bool soloCodificate, Func<TipoCodice, T> crea)
            where T : ReazioneAvversa
        {
            DataTable dt = _db.Select("SELECT id, id_paziente, codice_tipo, codice, descrizione, codice_atc, codice_pa, reazione, rilevante, " +
                "data_inizio, data_aggiornamento, id_medico FROM reazioni_avverse WHERE allergia = @allergie AND id_paziente = @paziente " +
                "AND (@id = '' OR id = @id) AND (rilevante OR NOT @soloRilevanti) AND (coalesce(codice, '') <> '' OR NOT @soloCodificate) ORDER BY id",
                "allergie", allergie, "paziente", idPaziente, "id", Qualsiasi(id), "soloRilevanti", soloRilevanti, "soloCodificate", soloCodificate);
            return Database.Lista(dt, r =>
            {
                T a = crea((TipoCodice)Enum.Parse(typeof(TipoCodice), Database.Stringa(r, "codice_tipo")));
                a.Id = Database.Stringa(r, "id");
                a.IdPazienteMw = new IdMwPatient(Database.Stringa(r, "id_paziente"));
                a.Codice = Database.Stringa(r, "codice");
                a.Descrizione = Database.Stringa(r, "descrizione");
                a.CodiceAtc = Database.Stringa(r, "codice_atc");
                a.CodicePa = Database.Stringa(r, "codice_pa");
                a.Reazione = Database.Stringa(r, "reazione");
                a.Rilevante = Database.Booleano(r, "rilevante");
                a.DataInizio = Database.Data(r, "data_inizio");
                a.DataAggiornamento = Database.Data(r, "data_aggiornamento");
                a.IdMedico = Database.Stringa(r, "id_medico");
                return a;
            });
        }
    }

    public class AllergiaAdapter : AdapterReazioni, IAllergiaAdapter<Allergia>
    {
        public AllergiaAdapter(Utility.DBConnectionParams backEnd) : base(backEnd) { }

        public List<Allergia> GetAllergieByPatient(string idPaziente, string idAllergia, bool soloRilevanti, bool soloCodificate)
        {
            List<Allergia> allergie = Reazioni(true, idPaziente, idAllergia, soloRilevanti, soloCodificate, t => new Allergia(t));
            foreach (Allergia a in allergie)
            {
                a.Tipo = TipoAllergia.Allergy;
                a.Nome = a.Descrizione;
                a.DataRilievo = a.DataInizio;
            }
            return allergie;
        }
    }

    public class IntolleranzeAdapter : AdapterReazioni, IIntolleranzaAdapter<Intolleranza>
    {
        public IntolleranzeAdapter(Utility.DBConnectionParams backEnd) : base(backEnd) { }

        public List<Intolleranza> GetIntolleranzeByPatient(string idPaziente, string idIntolleranza, bool soloRilevanti, bool soloCodificate)
        {
            return Reazioni(false, idPaziente, idIntolleranza, soloRilevanti, soloCodificate, t => new Intolleranza { CodiceTipo = t });
        }
    }

    public class MisureAdapter : AdapterBase
    {
        public MisureAdapter(Utility.DBConnectionParams backEnd) : base(backEnd) { }

        public List<Altezza> GetAltezzeByPatient(string idPaziente, string idMisura, bool ordinaPerData)
        {
            return Misure("altezza", idPaziente, idMisura, ordinaPerData, r => new Altezza { DataEsecuzione = Database.Data(r, "data_esecuzione") });
        }

        public List<BMI> GetBmiByPatient(string idPaziente, string idMisura, bool ordinaPerData)
        {
            return Misure("bmi", idPaziente, idMisura, ordinaPerData, r => new BMI
            {
                Id = Database.Stringa(r, "id"),
                DataEsecuzione = Database.Data(r, "data_esecuzione"),
                Valore = Database.Stringa(r, "valore")
            });
        }

        public List<Glicemia> GetGlicemieByPatient(string idPaziente, string idMisura, bool ordinaPerData)
        {
            return Misure("glicemia", idPaziente, idMisura, ordinaPerData, r => new Glicemia { DataEsecuzione = Database.Data(r, "data_esecuzione") });
        }

        public List<Peso> GetMisurePesoByPatient(string idPaziente, string idMisura, bool ordinaPerData)
        {
            return Misure("peso", idPaziente, idMisura, ordinaPerData, r => new Peso { DataEsecuzione = Database.Data(r, "data_esecuzione") });
        }

        private List<T> Misure<T>(string tipo, string idPaziente, string idMisura, bool ordinaPerData, Func<DataRow, T> crea)
        {
            DataTable dt = _db.Select("SELECT id, data_esecuzione, valore FROM misure WHERE tipo = @tipo AND id_paziente = @paziente " +
                "AND (@id = '' OR id = @id)" + OrdinePerData("data_esecuzione", "id"),
                "tipo", tipo, "paziente", idPaziente, "id", Qualsiasi(idMisura), "perData", ordinaPerData);
            return Database.Lista(dt, crea);
        }
    }

    public class PressioneAdapter : AdapterBase, IPressioneAdapter<MisurePressione>
    {
        public PressioneAdapter(Utility.DBConnectionParams backEnd) : base(backEnd) { }

        public List<MisurePressione> GetPressioneByPatient(string idPaziente, string idMisura, bool ordinaPerData)
        {
            DataTable dt = _db.Select("SELECT data_esecuzione, massima, minima, frequenza_cardiaca, nota FROM misure_pressione " +
                "WHERE id_paziente = @paziente AND (@id = '' OR id = @id)" + OrdinePerData("data_esecuzione", "id"),
                "paziente", idPaziente, "id", Qualsiasi(idMisura), "perData", ordinaPerData);
            return Database.Lista(dt, r => new MisurePressione
            {
                DataEsecuzione = Database.Data(r, "data_esecuzione"),
                Massima = Database.Stringa(r, "massima"),
                Minima = Database.Stringa(r, "minima"),
                FrequenzaCardiaca = Database.Stringa(r, "frequenza_cardiaca"),
                Nota = Database.Stringa(r, "nota")
            });
        }
    }

    public class EsenzioniPrescrAdapter : AdapterBase, IEsenzioniPrescrAdapter<Esenzione>
    {
        public EsenzioniPrescrAdapter(Utility.DBConnectionParams backEnd) : base(backEnd) { }

        /// <summary>
        /// soloAttive leaves out the revoked exemptions, conScadute keeps those past their expiry date.
        /// </summary>
        public List<Esenzione> GetEsenzioniByPatient(string idPaziente, string idEsenzione, bool soloAttive, bool conScadute)
        {
            DataTable dt = _db.Select("SELECT codice_esenzione FROM esenzioni WHERE id_paziente = @paziente AND (@id = '' OR id = @id) " +
                "AND (attiva OR NOT @soloAttive) AND (@conScadute OR data_scadenza IS NULL OR data_scadenza >= current_date) ORDER BY codice_esenzione, id",
                "paziente", idPaziente, "id", Qualsiasi(idEsenzione), "soloAttive", soloAttive, "conScadute", conScadute);
            return Database.Lista(dt, r => new Esenzione { Codice = Database.Stringa(r, "codice_esenzione") });
        }
    }

    public class TerapiaAdapter : AdapterBase, ITerapiaAdapter<Terapia>
    {
        public TerapiaAdapter(Utility.DBConnectionParams backEnd) : base(backEnd) { }

        /// <summary>
        /// The drugs prescribed between the two dates (either may be null).
        /// </summary>
        public List<Terapia> GetTerapieByPatient(string idPaziente, DateTime? dallaData, DateTime? allaData, bool soloContinuative, bool ordinaPerData)
        {
            DataTable dt = _db.Select("SELECT codice_minsan, prezzo, data_prescrizione FROM terapie WHERE id_paziente = @paziente " +
                "AND (@dal::timestamp IS NULL OR data_prescrizione >= @dal::timestamp) AND (@al::timestamp IS NULL OR data_prescrizione <= @al::timestamp) " +
                "AND (continuativa OR NOT @soloContinuative)" + OrdinePerData("data_prescrizione", "id"),
                "paziente", idPaziente, "dal", dallaData, "al", allaData, "soloContinuative", soloContinuative, "perData", ordinaPerData);
            return Database.Lista(dt, r => new Terapia
            {
                CodiceMinsan = Database.Stringa(r, "codice_minsan"),
                Prezzo = Database.Stringa(r, "prezzo"),
                DataPrecrizione = Database.Data(r, "data_prescrizione")
            });
        }
    }

    public class AccertamentoPrescrAdapter : AdapterBase, IAccertamentoPrescrAdapter<Accertamento>
    {
        public AccertamentoPrescrAdapter(Utility.DBConnectionParams backEnd) : base(backEnd) { }

        /// <summary>
        /// The tests requested since dallaData and since the day of dalGiorno (either may be null), of the
        /// given codes (null for any); escludiFigli leaves out the tests of a panel.
        /// </summary>
        public List<Accertamento> GetAccertamenti(string idPaziente, DateTime? dallaData, DateTime? dalGiorno, List<string> codici, bool escludiFigli, bool soloStampabili, bool soloConRisultato)
        {
            DataTable dt = _db.Select("SELECT id, codice_accertamento, nome, data_richiesta, data_esecuzione, origine_spesa, risultato FROM accertamenti " +
                "WHERE id_paziente = @paziente AND (@dal::timestamp IS NULL OR data_richiesta >= @dal::timestamp) " +
                "AND (@giorno::timestamp IS NULL OR data_richiesta >= date_trunc('day', @giorno::timestamp)) " +
                "AND (@codici::text[] IS NULL OR codice_accertamento = ANY(@codici::text[])) " +
                "AND (id_padre IS NULL OR NOT @escludiFigli) AND (stampabile OR NOT @soloStampabili) AND (risultato IS NOT NULL OR NOT @soloConRisultato) ORDER BY id",
                "paziente", idPaziente, "dal", dallaData, "giorno", dalGiorno, "codici", codici == null ? null : codici.ToArray(),
                "escludiFigli", escludiFigli, "soloStampabili", soloStampabili, "soloConRisultato", soloConRisultato);
            return Database.Lista(dt, r => new Accertamento
            {
                Id = Database.Stringa(r, "id"),
                CodiceAccertamento = Database.Stringa(r, "codice_accertamento"),
                Nome = Database.Stringa(r, "nome"),
                DataRichiesta = Database.Data(r, "data_richiesta"),
                DataEsecuzione = Database.Data(r, "data_esecuzione"),
                OrigineSpesa = Database.Stringa(r, "origine_spesa"),
                Risultato = Database.Stringa(r, "risultato")
            });
        }

        public DateTime? GetDataRichiesta(Accertamento accertamento)
        {
            return accertamento.DataRichiesta;
        }

        public DateTime? GetDataEsecuzione(Accertamento accertamento)
        {
            return accertamento.DataEsecuzione;
        }

        /// <summary>
        /// The name of an origin code of the expense; "" for none, the code itself when unknown.
        /// </summary>
        public string GetOrigineSpesaIndotto(string origineSpesa)
        {
            if (string.IsNullOrEmpty(origineSpesa))
                return string.Empty;
            DataTable dt = _db.Select("SELECT descrizione FROM origini_spesa WHERE codice = @codice", "codice", origineSpesa);
            return dt.Rows.Count == 0 ? origineSpesa : Database.Stringa(dt.Rows[0], "descrizione");
        }
    }

    public class VaccinoAdapter : AdapterBase, IVaccinoAdapter<Vaccino>
    {
        public VaccinoAdapter(Utility.DBConnectionParams backEnd) : base(backEnd) { }

        /// <summary>
        /// The vaccinations of a patient: executed, only prescribed, or all. CodiceVaccino is the vaccine's code.
        /// </summary>
        public List<Vaccino> GetVaccinoByPatient(string idPaziente, string idVaccinazione, TipoEstrazioneVaccino tipo)
        {
            DataTable dt = _db.Select("SELECT codice_vaccino, categoria_rischio FROM vaccinazioni WHERE id_paziente = @paziente AND (@id = '' OR id = @id) " +
                "AND (@tipo = 'Tutte' OR (data_esecuzione IS NOT NULL) = (@tipo = 'Eseguite')) ORDER BY id",
                "paziente", idPaziente, "id", Qualsiasi(idVaccinazione), "tipo", tipo.ToString());
            return Database.Lista(dt, r => new Vaccino { CodiceVaccino = Database.Stringa(r, "codice_vaccino"), CodiceCatRischio = Database.Stringa(r, "categoria_rischio") });
        }

        /// <summary>
        /// The ATC code of the vaccine; null when the vaccine is unknown.
        /// </summary>
        public string GetAtc(Vaccino vaccino)
        {
            DataTable dt = _db.Select("SELECT codice_atc FROM vaccini WHERE codice = @codice", "codice", vaccino.CodiceVaccino);
            return dt.Rows.Count == 0 ? null : Database.Stringa(dt.Rows[0], "codice_atc");
        }
    }
}
