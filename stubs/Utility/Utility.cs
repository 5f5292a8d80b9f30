// Stand-in for the maker's shared library Utility (not available): only the members the parts call.
using System;
using System.Text;

namespace Utility
{
    /// <summary>
    /// Where a component finds its database: a connection string and the DBMS behind it.
    /// </summary>
    public class DBConnectionParams
    {
        public string ConnectionString { get; set; }
        public string Dbms { get; set; }

        public DBConnectionParams(string connectionString, string dbms)
        {
            ConnectionString = connectionString;
            Dbms = dbms;
        }
    }

    public static class GenericUtils
    {
        /// <summary>
        /// Digits, then the consonants: the 32 symbols of a drug code's base-32 form.
        /// </summary>
        private const string ALFABETO_BASE32 = "0123456789BCDFGHJKLMNPQRSTUVWXYZ";

        /// <summary>
        /// The 6-character base-32 form of a drug code back to its 9 digits ("0000SC" gives "000000779").
        /// </summary>
        public static string Base32ToMinsan(string value)
        {
            long numero = 0;
            foreach (char c in value.Trim().ToUpperInvariant())
            {
                int cifra = ALFABETO_BASE32.IndexOf(c);
                if (cifra < 0)
                    throw new FormatException("Carattere non valido nel codice base 32: " + c);
                numero = numero * 32 + cifra;
            }
            return numero.ToString("000000000");
        }

        /// <summary>
        /// A 9-digit drug code in its 6-character base-32 form; the inverse of Base32ToMinsan.
        /// </summary>
        public static string MinsanToBase32(int minsan)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < 6; i++)
            {
                sb.Insert(0, ALFABETO_BASE32[minsan % 32]);
                minsan /= 32;
            }
            return sb.ToString();
        }
    }

    public class Tools
    {
        /// <summary>
        /// How serious a debug message is.
        /// </summary>
        public enum ErrorLevelTypes
        {
            Info,
            Warning,
            Error
        }
    }
}
