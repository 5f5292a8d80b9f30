// Stand-in for the maker's shared library Beans (not available): the clinical beans of a patient's
// record (tests, allergies, measurements, therapies, incentive services, visits, vaccines,
// problems, referrals), with only the members the parts use.
using System;
using Beans.Interface;

namespace Beans
{
    /// <summary>
    /// The coding system of an allergy or intolerance code.
    /// </summary>
    public enum TipoCodice
    {
        Minsan,
        ICD9_CM
    }

    public enum TipoAllergia
    {
        Unknown,
        Allergy
    }

    /// <summary>
    /// The kind of an incentive service or visit: the first four are the host program's codes,
    /// the others the database's.
    /// </summary>
    public enum Tipologia
    {
        RIC,
        VAC,
        VES,
        VIS,
        Riabilitazione,
        Prevenzione,
        TestDiagnostici,
        Assistenza,
        Dietetica,
        Cardiologica,
        Oncologica
    }

    public enum TipoEstrazioneVaccino
    {
        Tutte,
        Eseguite,
        Prescritte
    }

    /// <summary>
    /// Whether a prescribed test may be printed together with others; see Utils.ConvertAssociabilita.
    /// </summary>
    public enum Associabilita
    {
        NonDefinita,
        Associabile,
        NonAssociabile
    }

    /// <summary>
    /// A prescribed test (accertamento).
    /// </summary>
    public class Accertamento
    {
        public Associabilita Associabilita { get; set; }
        public string Id { get; set; }
        public string BrancaIniziale { get; set; }
        public string CodiceAccertamento { get; set; }
        public string CodiceAccertamentoNomenclatore { get; set; }
        public string CodiceEsenzione { get; set; }
        public string IdProblema { get; set; }
        public string Nome { get; set; }
        public DateTime? DataRichiesta { get; set; }
        public DateTime? DataEsecuzione { get; set; }
        public int Quantita { get; set; }
        public string RigaId { get; set; }
        public string SiglaEsenzione { get; set; }
        public string OrigineSpesa { get; set; }
        public string Risultato { get; set; }
        public string ValoreBreve { get; set; }
    }

    /// <summary>
    /// What allergies and intolerances have in common.
    /// </summary>
    public abstract class ReazioneAvversa
    {
        public TipoCodice CodiceTipo { get; set; }
        public string Id { get; set; }
        public DateTime? DataInizio { get; set; }
        public DateTime? DataAggiornamento { get; set; }
        public IIdMw IdPazienteMw { get; set; }
        public string IdMedico { get; set; }
        public string Codice { get; set; }
        public string Descrizione { get; set; }
        public string CodiceAtc { get; set; }
        public string CodicePa { get; set; }
        public string Reazione { get; set; }
        public bool Rilevante { get; set; }
    }

    public class Allergia : ReazioneAvversa
    {
        public Allergia(TipoCodice codTipo)
        {
            CodiceTipo = codTipo;
        }

        public DateTime? DataRilievo { get; set; }
        public DateTime? DataRegistrazione { get; set; }
        public TipoAllergia Tipo { get; set; }
        public string Nome { get; set; }
    }

    public class Intolleranza : ReazioneAvversa
    {
    }

    public class Altezza
    {
        public DateTime? DataEsecuzione { get; set; }
    }

    public class Esenzione
    {
        public string Codice { get; set; }

        /// <summary>
        /// The region's own code of the exemption.
        /// </summary>
        public string CodiceEsterno { get; set; }
    }

    public class BMI
    {
        public string Id { get; set; }
        public DateTime? DataEsecuzione { get; set; }
        public string Valore { get; set; }
    }

    public class Glicemia
    {
        public DateTime? DataEsecuzione { get; set; }
    }

    public class Peso
    {
        public DateTime? DataEsecuzione { get; set; }
    }

    public class MisurePressione
    {
        public DateTime? DataEsecuzione { get; set; }
        public string Massima { get; set; }
        public string Minima { get; set; }
        public string FrequenzaCardiaca { get; set; }
        public string Nota { get; set; }
    }

    public class Terapia
    {
        public bool RegistroAsl { get; set; }
        public string CodiceMinsan { get; set; }
        public string Prezzo { get; set; }

        /// <summary>
        /// The prescription date (the name is spelled so).
        /// </summary>
        public DateTime? DataPrecrizione { get; set; }
    }

    /// <summary>
    /// An incentive service (prestazione incentivante, PPIP).
    /// </summary>
    public class PPIP
    {
        public IIdMw IdPaziente { get; set; }

        /// <summary>
        /// The PIP code ("0000024" ...) as read from the database, or the service id in hex form
        /// once converted.
        /// </summary>
        public string IdPrestazioneOvisita { get; set; }

        /// <summary>
        /// The service id.
        /// </summary>
        public string Id { get; set; }

        public DateTime DataEffettuazione { get; set; }
        public string Nota { get; set; }
        public Tipologia Tipologia { get; set; }

        /// <summary>
        /// The outcome of the sending to the local health authority ("OK ...", "KO ...", or empty).
        /// </summary>
        public string Stato { get; set; }

        public string NomePrestazione { get; set; }
        public string Codice { get; set; }
        public string Descrizione { get; set; }

        /// <summary>
        /// The raw id of the user who performed the service.
        /// </summary>
        public string Esecutore { get; set; }
    }

    public class Visita
    {
        public IIdMw IdPaziente { get; set; }
        public string IdPrestazioneOvisita { get; set; }
        public DateTime DataEffettuazione { get; set; }
        public Tipologia Tipologia { get; set; }
        public string Nota { get; set; }
        public string NomePrestazione { get; set; }
    }

    public class Vaccino
    {
        public string CodiceVaccino { get; set; }

        /// <summary>
        /// The risk category: the database's code, replaced by the region's code once transcoded.
        /// </summary>
        public string CodiceCatRischio { get; set; }
    }

    /// <summary>
    /// A description attached to a patient's problem; no member is used.
    /// </summary>
    public class SOVP
    {
    }

    /// <summary>
    /// A diagnosis code and its description.
    /// </summary>
    public class Nosologico
    {
        public string Codice { get; set; }
        public string Descrizione { get; set; }
    }

    /// <summary>
    /// A problem of the coding catalogue.
    /// </summary>
    public class ProblemaBase
    {
        public string Icd9 { get; set; }
        public string Descrizione { get; set; }
    }

    /// <summary>
    /// A problem of a patient.
    /// </summary>
    public class Problema : ProblemaBase
    {
        public string Id { get; set; }
        public string IdProblemaMw { get; set; }
    }

    /// <summary>
    /// A referral (impegnativa).
    /// </summary>
    public class Impegnativa
    {
        /// <param name="daProgrammaOspite">True when read from the host program; nothing reads it back.</param>
        public Impegnativa(bool daProgrammaOspite)
        {
        }

        public string Id { get; set; }
        public string BAR1BAR2 { get; set; }
        public IIdMw IdPazienteMw { get; set; }
        public DateTime? Data { get; set; }
        public string Commento { get; set; }
    }
}
