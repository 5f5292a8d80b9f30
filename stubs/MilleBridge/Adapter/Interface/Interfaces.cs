// Stand-in for the maker's bridge to the medical-record database (not available): the adapters' contracts,
// with the members DAO calls.
using System;
using System.Collections.Generic;
using Beans;
using Beans.Interface;

namespace MilleBridge.Adapter.Interface
{
    public interface IUserAdapter<T>
    {
        T GetUserFromCF(string codiceFiscale);
        T GetUserFromId(string idStr);
        /// <summary>
        /// The users that the given user is associated with.
        /// </summary>
        List<T> GetTitolariACuiSonoAssociato(IdMwUser id);
        List<T> GetList(TipoUtente tipo);
    }

    public interface IComuniAdapter<T>
    {
        /// <summary>
        /// With esatto the municipalities of that very name, otherwise those whose name contains it.
        /// </summary>
        List<T> GetComuniFromDescrizione(string descrizione, bool esatto);
        T GetComuneFromCodiceIstat(string codiceIstat);
        T GetComuneFromCodiceCatastale(string codiceCatastale);
    }

    public interface IFarmacoAdapter<T>
    {
        T GetFarmacoByMinsan(string minsan);
    }

    public interface IPatientAdapter<T>
    {
        /// <summary>
        /// The patient with that tax code among the patients of a holder (of any holder when idTitolare is empty).
        /// </summary>
        T GetPatientFromCF(string idTitolare, string codiceFiscale);
        T GetPatientFromId(string idStr);
        /// <summary>
        /// Patients whose surname and name start with the given ones; maxRows below 1 means no limit.
        /// </summary>
        List<T> SearchPatient(string nome, string cognome, int maxRows, bool escludiRevocati, bool escludiDeceduti, string titolare);
    }

    public interface IProblemaPrescrAdapter<T>
    {
        List<T> GetProblemiByPatient(bool soloCronici, string idPaziente, string idProblema, bool soloEvidenze, bool soloAttivi, bool soloConIcd9, bool ordinaPerData);
    }

    public interface IProblemaAdapter<T>
    {
        List<T> GetProblemByName(string filtro, bool soloConIcd9, bool esclusiDisattivi);
    }

    public interface IAccertamentoPrescrAdapter<T>
    {
        List<T> GetAccertamenti(string idPaziente, DateTime? dallaData, DateTime? dalGiorno, List<string> codici, bool escludiFigli, bool soloStampabili, bool soloConRisultato);
        DateTime? GetDataRichiesta(T accertamento);
        DateTime? GetDataEsecuzione(T accertamento);
        string GetOrigineSpesaIndotto(string origineSpesa);
    }

    public interface IAllergiaAdapter<T>
    {
        List<T> GetAllergieByPatient(string idPaziente, string idAllergia, bool soloRilevanti, bool soloCodificate);
    }

    public interface IIntolleranzaAdapter<T>
    {
        List<T> GetIntolleranzeByPatient(string idPaziente, string idIntolleranza, bool soloRilevanti, bool soloCodificate);
    }

    public interface IEsenzioniPrescrAdapter<T>
    {
        List<T> GetEsenzioniByPatient(string idPaziente, string idEsenzione, bool soloAttive, bool conScadute);
    }

    public interface IPressioneAdapter<T>
    {
        List<T> GetPressioneByPatient(string idPaziente, string idMisura, bool ordinaPerData);
    }

    public interface ITerapiaAdapter<T>
    {
        List<T> GetTerapieByPatient(string idPaziente, DateTime? dallaData, DateTime? allaData, bool soloContinuative, bool ordinaPerData);
    }

    public interface IPpipPrescrAdapter<T>
    {
        T GetPpipByID(IIdMw idPaziente, string idPrestazione);
        void Insert(List<T> prestazioni, bool soloNuove);
        List<T> GetPpip(string idPaziente, string idTitolare, string idEsecutore, DateTime dataDa, DateTime dataA, List<string> codiciPip, string tipoPip);
    }

    public interface IVaccinoAdapter<T>
    {
        List<T> GetVaccinoByPatient(string idPaziente, string idVaccinazione, TipoEstrazioneVaccino tipo);
        string GetAtc(T vaccino);
    }

    public interface IDescrizioniAdapter<T>
    {
        List<T> GetDescrizioniByPatient(string idPaziente, string idDescrizione, string idProblema);
    }

    public interface IVisitaAdapter<T>
    {
        List<T> GetVisiteByPatient(string idPaziente, string idVisita, string tipo, DateTime dataDa, DateTime dataA);
    }
}
