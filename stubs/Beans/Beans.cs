// Stand-in for the maker's shared library Beans (not available): the beans and enums the parts
// call, with only the members they use.
using System;

namespace Beans
{
    /// <summary>
    /// Kind of option read or written through get_opzione / ISylenor.GetOpzione.
    /// </summary>
    public enum TipoOpzione
    {
        Assistito,
        Globale,
        MedicoPrescrittore,
        Professionista,
        Sistema,
        Tabellato,
        Utente,
        ValoreDefault
    }

    /// <summary>
    /// The user signed in to the consumer host (queue plug-ins, Globals).
    /// </summary>
    public class ACNUser
    {
    }

    /// <summary>
    /// A user of the medical-record database.
    /// </summary>
    public class User
    {
    }

    /// <summary>
    /// A patient of the medical-record database.
    /// </summary>
    public class Paziente
    {
    }

    /// <summary>
    /// A patient of the 59-bis list sent by I59BisSenderLiguria.
    /// </summary>
    public class Assistito59Bis
    {
    }
}
