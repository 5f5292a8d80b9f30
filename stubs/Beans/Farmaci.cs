// Stand-in for the maker's shared library Beans (not available): drugs and the details asked of
// them, with only the members the parts use.
namespace Beans
{
    /// <summary>
    /// The detail of a drug asked of get_dettaglio_farmaco. The names (typos included) and numbers
    /// are those of the callers.
    /// </summary>
    public enum DettaglioFarmaco
    {
        GDF_ATC_DESCRIZIONE = 1,
        GDF_TIPO_PRODOTTO = 2,
        GDF_CONTENITORE = 3,
        GDF_FORMA_FARMA = 4,
        GDF_NOME_COMPLETO_DITTA = 5,
        GDF_NOME_RIDOTTO_DITTA = 6,
        GDF_TEMPERATURE = 7,
        GDF_EURO_FARMACO_GENERICO = 8,
        GDF_EURO_PRODOTTI_HCITY_NO_B = 9,
        GDF_EURO_DA_TABELLA = 10,
        GDF_FORMA_FARM_DESC = 11,
        GDF_PRINCIPIO_ATTIVO = 12,
        GDF_REG_ASL_COD = 13,
        GDF_REG_ASL_DIARIO_COD = 14,
        GDF_SIS_SOCIO_SAN = 15,
        GDF_NOME_FARMACO = 16,
        GDF_TIPO_RICETTA = 17,
        GDF_NOTA_VALIDA = 18,
        GDF_ONKOLOGICO = 19,
        GDF_PREZZO_ORIGINARIO = 20,
        GDF_ANTIBIOTICO = 21,
        GDF_ANNO_PREZZO = 22,
        GDF_SIGLA_NOTA_PRESCR_TURNI = 23,
        GDF_PRESCRIVIBILITA_DIARIO_COD = 24,
        GDF_FLAG_REGIONALE = 25,
        GDF_D1_DESCRIZIONE_OCCASIONALE = 26,
        GDF_CODICE_REGIME_DIARIO = 27,
        GDF_ID = 28,
        GDF_TIPO_FAR = 29,
        GDF_CODICE_BARRE = 30,
        GDF_COMPOSIZIONE_DIARIO = 31,
        GDF_PARTICOLARITA = 32,
        GDF_REG_ASL_COD_DIARIO = 33,
        GDF_EURO_HOSP_DIARIO = 34,
        GDF_NOTA_CONFERMA_SPECIALE_STR = 35,
        GDF_CODICE_PARTICOLARITA = 36,
        GDF_TESTO_MONOGRAFIA = 37,
        GDF_N_MAX = 38,
        GDF_FORMA_FARMA_RIDOTTA = 39,
        GDF_FASCIA = 40,
        GDF_DESCRIZIONE_ALTERNATIVA = 41,
        GDF_D2_DESCRIZIONE = 42,
        GDF_DESCRIZIONE_FARMACO = 43,
        GDF_VIA_SOMM_RID = 44,
        GDF_PRODOTTO_SSN_REPETITIVO = 45,
        GDF_PRODOTTO_INTEGRATORE = 46,
        GDF_DPC_COD = 47,
        GDF_D1_KEY = 48,
        P_PRECRIZIONE_FARMACO = 1500,
        P_DESC_PRESCRIVIBILITA = 1501,
        P_DESCR_REGIME_DIARIO = 1502,
        P_TEST_MON_DIARIO = 1503,
        P_COMPOSIZIONE = 1504,
        P_COD_PART = 1505,
        P_PART = 1506,
        P_PRESCRIV_ID_F = 1507,
        P_DESCR_NOTA_CONFERMA_SPECIALE_STR = 1508,
        P_DESCR_PART_DIARIO = 1509,
        P_OUTPUT_CODA = 1510
    }

    /// <summary>
    /// A drug of the drug database. The sub-objects may be null.
    /// </summary>
    public class Farmaco
    {
        public string CodiceMinsan { get; set; }
        public string Nome { get; set; }
        public string Ditta { get; set; }
        public string TipoProdotto { get; set; }
        public string Contenitore { get; set; }
        public string FormaFarmaceutica { get; set; }
        public string CodiceFormaFarmaceutica { get; set; }
        public string CodiceFormaFarmaceuticaRidotta { get; set; }
        public string Temperatura { get; set; }

        /// <summary>
        /// The price, as text with a decimal point or comma.
        /// </summary>
        public string Prezzo { get; set; }

        public string EuroFarmacoGenerico { get; set; }
        public string Classe { get; set; }
        public string CodiceTipoRicetta { get; set; }
        public string TipoRicetta { get; set; }
        public string Commercio { get; set; }
        public string Descrizione_Alternativa { get; set; }
        public string Composizione { get; set; }
        public string CodiceParticolarita { get; set; }
        public string Particolarita { get; set; }
        public string DettaglioParticolarita { get; set; }
        public Atc ATC { get; set; }
        public PrincipioAttivo Principio_Attivo { get; set; }
        public NotaSsn NotaSsn { get; set; }
        public Prescrivibilita Prescrivibile { get; set; }
        public RegimeSsn RegimeSsn { get; set; }
        public TestoMonografia TestoMonografia { get; set; }
    }

    /// <summary>
    /// The ATC (anatomical therapeutic chemical) class of a drug.
    /// </summary>
    public class Atc
    {
        public string CodiceAtc { get; set; }
        public string Descrizione { get; set; }
    }

    public class PrincipioAttivo
    {
        public string CodicePrincipioAttivo { get; set; }
        public string Descrizione { get; set; }
    }

    /// <summary>
    /// The SSN note (nota AIFA) that limits the prescription of a drug.
    /// </summary>
    public class NotaSsn
    {
        public string Id { get; set; }
        public string Legge { get; set; }
        public bool OnRegistroUsl { get; set; }
        public string DettaglioConferma { get; set; }
    }

    public class Prescrivibilita
    {
        public string Id { get; set; }
        public string Dettaglio { get; set; }
    }

    public class RegimeSsn
    {
        public string Id { get; set; }
        public string Descrizione { get; set; }
    }

    public class TestoMonografia
    {
        public string Id { get; set; }
    }
}
