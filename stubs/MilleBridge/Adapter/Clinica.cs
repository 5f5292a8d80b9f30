// Stand-in for the maker's bridge to the medical-record database (not available): clinical lists.
// PENDING (issue 7): these adapters do not read the database yet.
using System;
using System.Collections.Generic;
using Beans;
using Beans.Interface;
using MilleBridge.Adapter.Interface;

namespace MilleBridge.Adapter
{
    public abstract class AdapterClinico
    {
        protected readonly Database _db;
        protected AdapterClinico(Utility.DBConnectionParams backEnd) { _db = new Database(backEnd); }
        protected static Exception DaFare() { return new NotImplementedException("Adapter clinico non ancora disponibile"); }
    }

    public class ProblemaPrescrAdapter : AdapterClinico, IProblemaPrescrAdapter<Problema>
    {
        public ProblemaPrescrAdapter(Utility.DBConnectionParams backEnd) : base(backEnd) { }
        public List<Problema> GetProblemiByPatient(bool soloCronici, string idPaziente, string idProblema, bool soloEvidenze, bool soloAttivi, bool conIcd9, bool ordinaPerData) { throw DaFare(); }
    }

    public class ProblemaBaseAdapter : AdapterClinico, IProblemaAdapter<ProblemaBase>
    {
        public ProblemaBaseAdapter(Utility.DBConnectionParams backEnd) : base(backEnd) { }
        public List<ProblemaBase> GetProblemByName(string filtro, bool soloIcd9, bool esclusiDisattivi) { throw DaFare(); }
    }

    public class AccertamentoPrescrAdapter : AdapterClinico, IAccertamentoPrescrAdapter<Accertamento>
    {
        public AccertamentoPrescrAdapter(Utility.DBConnectionParams backEnd) : base(backEnd) { }
        public List<Accertamento> GetAccertamenti(string idPaziente, DateTime? dallaData, DateTime? filtroData, List<string> codici, bool escludiFigli, bool soloStampabili, bool soloConRisultato) { throw DaFare(); }
        public DateTime? GetDataRichiesta(Accertamento accertamento) { throw DaFare(); }
        public DateTime? GetDataEsecuzione(Accertamento accertamento) { throw DaFare(); }
        public string GetOrigineSpesaIndotto(string origineSpesa) { throw DaFare(); }
    }

    public class AllergiaAdapter : AdapterClinico, IAllergiaAdapter<Allergia>
    {
        public AllergiaAdapter(Utility.DBConnectionParams backEnd) : base(backEnd) { }
        public List<Allergia> GetAllergieByPatient(string idPaziente, string idAllergia, bool soloEvidenze, bool conCodice) { throw DaFare(); }
    }

    public class IntolleranzeAdapter : AdapterClinico, IIntolleranzaAdapter<Intolleranza>
    {
        public IntolleranzeAdapter(Utility.DBConnectionParams backEnd) : base(backEnd) { }
        public List<Intolleranza> GetIntolleranzeByPatient(string idPaziente, string idIntolleranza, bool soloEvidenze, bool conCodice) { throw DaFare(); }
    }

    public class EsenzioniPrescrAdapter : AdapterClinico, IEsenzioniPrescrAdapter<Esenzione>
    {
        public EsenzioniPrescrAdapter(Utility.DBConnectionParams backEnd) : base(backEnd) { }
        public List<Esenzione> GetEsenzioniByPatient(string idPaziente, string idEsenzione, bool soloAttive, bool conScadute) { throw DaFare(); }
    }

    public class PressioneAdapter : AdapterClinico, IPressioneAdapter<MisurePressione>
    {
        public PressioneAdapter(Utility.DBConnectionParams backEnd) : base(backEnd) { }
        public List<MisurePressione> GetPressioneByPatient(string idPaziente, string idMisura, bool ordinaPerData) { throw DaFare(); }
    }

    public class TerapiaAdapter : AdapterClinico, ITerapiaAdapter<Terapia>
    {
        public TerapiaAdapter(Utility.DBConnectionParams backEnd) : base(backEnd) { }
        public List<Terapia> GetTerapieByPatient(string idPaziente, DateTime? dallaData, DateTime? allaData, bool soloContinuative, bool ordinaPerData) { throw DaFare(); }
    }

    public class PpipPrescrAdapter : AdapterClinico, IPpipPrescrAdapter<PPIP>
    {
        public PpipPrescrAdapter(Utility.DBConnectionParams backEnd) : base(backEnd) { }
        public PPIP GetPpipByID(IIdMw idPaziente, string idPrestazione) { throw DaFare(); }
        public void Insert(List<PPIP> prestazioni, bool aggiorna) { throw DaFare(); }
        public List<PPIP> GetPpip(string idPaziente, string idTitolare, string idEsecutore, DateTime dataDa, DateTime dataA, List<string> codiciPip, string tipoPip) { throw DaFare(); }
    }

    public class VaccinoAdapter : AdapterClinico, IVaccinoAdapter<Vaccino>
    {
        public VaccinoAdapter(Utility.DBConnectionParams backEnd) : base(backEnd) { }
        public List<Vaccino> GetVaccinoByPatient(string idPaziente, string idVaccino, TipoEstrazioneVaccino tipo) { throw DaFare(); }
        public string GetAtc(Vaccino vaccino) { throw DaFare(); }
    }

    public class DescrizioniAdpater : AdapterClinico, IDescrizioniAdapter<SOVP>
    {
        public DescrizioniAdpater(Utility.DBConnectionParams backEnd) : base(backEnd) { }
        public List<SOVP> GetDescrizioniByPatient(string idPaziente, string idDescrizione, string codiceProblema) { throw DaFare(); }
    }

    public class VisitaAdapter : AdapterClinico, IVisitaAdapter<Visita>
    {
        public VisitaAdapter(Utility.DBConnectionParams backEnd) : base(backEnd) { }
        public List<Visita> GetVisiteByPatient(string idPaziente, string idVisita, string tipo, DateTime dataDa, DateTime dataA) { throw DaFare(); }
    }

    public class MisureAdapter : AdapterClinico
    {
        public MisureAdapter(Utility.DBConnectionParams backEnd) : base(backEnd) { }
        public List<Altezza> GetAltezzeByPatient(string idPaziente, string idMisura, bool ordinaPerData) { throw DaFare(); }
        public List<BMI> GetBmiByPatient(string idPaziente, string idMisura, bool ordinaPerData) { throw DaFare(); }
        public List<Glicemia> GetGlicemieByPatient(string idPaziente, string idMisura, bool ordinaPerData) { throw DaFare(); }
        public List<Peso> GetMisurePesoByPatient(string idPaziente, string idMisura, bool ordinaPerData) { throw DaFare(); }
    }
}
