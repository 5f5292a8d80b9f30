// Stand-in for the maker's shared library Beans (not available): the users of the medical-record
// database, with only the members the parts use.
using System.Collections.Generic;

namespace Beans
{
    /// <summary>
    /// The role of a user. Titolare and Sostituto are other names of PLSTitolare and
    /// ProfessionistaSostituto (same values), so ToString() of those two values may give either name.
    /// </summary>
    public enum TipoUtente
    {
        PLSTitolare,
        ProfessionistaSostituto,
        Operatore,
        ProfessionistaAssociato,
        Amministratore,
        Titolare = PLSTitolare,
        Sostituto = ProfessionistaSostituto
    }

    public enum TipoContratto
    {
        Convenzionato,
        StrutturaSanitaria
    }

    public interface IUser
    {
        IdMwUser IdMw { get; }
        bool PasswordCriptata { get; }
        bool PasswordProvvisoria { get; }
        TipoUtente Tipo { get; }
    }

    public interface IPdsUser
    {
        string Password { get; }
        string CodiceFiscale { get; }
        string CodiceRegione { get; }
    }

    /// <summary>
    /// A user of the medical-record database.
    /// </summary>
    public class User : IUser, IPdsUser
    {
        public IdMwUser IdMw { get; set; }
        public string Username { get; set; }

        /// <summary>
        /// The plain password, or its MD5 as uppercase hex when PasswordCriptata is set and PasswordProvvisoria is not.
        /// </summary>
        public string Password { get; set; }

        public string Nome { get; set; }
        public string Cognome { get; set; }
        public string CodiceFiscale { get; set; }
        public string CodiceRegione { get; set; }
        public string PartitaIva { get; set; }
        public TipoUtente Tipo { get; set; }
        public TipoContratto Contratto { get; set; }
        public bool PasswordCriptata { get; set; }
        public bool PasswordProvvisoria { get; set; }

        /// <summary>
        /// The tax codes of the holders the user is associated with.
        /// </summary>
        public List<string> TitolariAssociati { get; set; }

        public string CodiceStrutturaSanitaria { get; set; }
        public Timbro TimbroRicetta { get; set; }
        public bool IsSostitutoCensitoAsl { get; set; }
    }

    /// <summary>
    /// The six lines of the stamp printed on prescriptions.
    /// </summary>
    public class Timbro
    {
        public string Riga1 { get; set; }
        public string Riga2 { get; set; }
        public string Riga3 { get; set; }
        public string Riga4 { get; set; }
        public string Riga5 { get; set; }
        public string Riga6 { get; set; }
    }

    /// <summary>
    /// The credentials for the Sistema TS services.
    /// </summary>
    public class Credenziali
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public string Pincode { get; set; }
        public bool UseSmartCard { get; set; }
    }
}
