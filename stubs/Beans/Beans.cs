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
    /// A patient of the 59-bis list sent by I59BisSenderLiguria.
    /// </summary>
    public class Assistito59Bis
    {
    }

    /// <summary>
    /// Conversions shared by the beans.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// The "stampabile" flag of a prescribed test as an Associabilita: "S", "1" or "true" give
        /// Associabile, "N", "0" or "false" give NonAssociabile (any case); null, empty or anything
        /// else gives NonDefinita.
        /// </summary>
        public static Associabilita ConvertAssociabilita(string stampabile)
        {
            if (string.IsNullOrEmpty(stampabile))
                return Associabilita.NonDefinita;
            switch (stampabile.Trim().ToUpperInvariant())
            {
                case "S":
                case "1":
                case "TRUE":
                    return Associabilita.Associabile;
                case "N":
                case "0":
                case "FALSE":
                    return Associabilita.NonAssociabile;
                default:
                    return Associabilita.NonDefinita;
            }
        }
    }
}
