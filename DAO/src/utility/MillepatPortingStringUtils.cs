using System;

namespace DAO.utility
{
    /// <summary>
    /// String helpers of the option logic ported from the host program.
    /// </summary>
    public static class MillepatPortingStringUtils
    {
        /// <summary>
        /// Option keys of the registry era live under this folder, both in the registry and in the user options.
        /// </summary>
        private const string CARTELLA_OPZIONI_REGISTRO = @"opzioni\";

        /// <summary>
        /// The text from the 1-based position start to the end, as Basic's Mid; empty past the end.
        /// </summary>
        public static string mid(string s, int start)
        {
            if (string.IsNullOrEmpty(s) || start > s.Length)
                return string.Empty;
            return s.Substring(Math.Max(start, 1) - 1);
        }

        /// <summary>
        /// True when the key is one of the options that the registry held before they moved to the database;
        /// mwKey is the key under which the database keeps it (the key itself when it is not such an option).
        /// </summary>
        public static bool opzione_ex_registro(string chiave, out string mwKey)
        {
            mwKey = chiave;
            return chiave.StartsWith(CARTELLA_OPZIONI_REGISTRO, StringComparison.OrdinalIgnoreCase) && chiave.Length > CARTELLA_OPZIONI_REGISTRO.Length;
        }
    }
}
