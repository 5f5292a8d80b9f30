// Stand-in for the maker's shared library Utility (not available): only the members the parts call.
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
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

        /// <summary>
        /// Each character as its code in uppercase hex, two digits (more for codes above 0xFF), so
        /// "U0001" gives "5530303031"; null gives "".
        /// </summary>
        public static string ConvertToHex(string testo)
        {
            if (testo == null)
                return string.Empty;
            StringBuilder sb = new StringBuilder(testo.Length * 2);
            foreach (char c in testo)
                sb.Append(((int)c).ToString("X2"));
            return sb.ToString();
        }

        /// <summary>
        /// Pairs of hex digits (either case) decoded as ISO-8859-1 text, so "4142" gives "AB"; the
        /// inverse of ConvertToHex. Null gives "", a trailing odd digit is ignored, a non-hex digit
        /// throws FormatException.
        /// </summary>
        public static string esa2string(string esa)
        {
            if (esa == null)
                return string.Empty;
            const string cifre = "0123456789ABCDEF";
            byte[] risultato = new byte[esa.Length / 2];
            for (int i = 0; i + 1 < esa.Length; i += 2)
            {
                int alto = cifre.IndexOf(char.ToUpperInvariant(esa[i]));
                int basso = cifre.IndexOf(char.ToUpperInvariant(esa[i + 1]));
                if (alto < 0 || basso < 0)
                    throw new FormatException("Stringa esadecimale non valida: " + esa);
                risultato[i / 2] = (byte)(alto * 16 + basso);
            }
            return Encoding.GetEncoding(28591).GetString(risultato);
        }

        /// <summary>
        /// The RSA public key of the certificate in the given file (DER or Base64 .cer).
        /// </summary>
        public static RSACryptoServiceProvider GetCryptoProvider(string certificatePath)
        {
            return GetCryptoProvider(new X509Certificate2(certificatePath));
        }

        /// <summary>
        /// The RSA public key of the certificate.
        /// </summary>
        public static RSACryptoServiceProvider GetCryptoProvider(X509Certificate2 cert)
        {
            AsymmetricAlgorithm chiave = cert.PublicKey.Key;
            RSACryptoServiceProvider provider = chiave as RSACryptoServiceProvider;
            if (provider != null)
                return provider;
            RSA rsa = chiave as RSA;
            if (rsa == null)
                throw new CryptographicException("Il certificato non ha una chiave RSA");
            provider = new RSACryptoServiceProvider();
            provider.ImportParameters(rsa.ExportParameters(false));
            return provider;
        }

        /// <summary>
        /// The UTF-8 bytes of the text, encrypted with the key (RSA PKCS#1 v1.5), in Base64.
        /// </summary>
        public static string EncryptBase64(RSACryptoServiceProvider provider, string testo)
        {
            byte[] cifrato = provider.Encrypt(Encoding.UTF8.GetBytes(testo), false);
            return Convert.ToBase64String(cifrato);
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
