/*
 * Holds setting names paired with defaults for cloud and sync, static string conversion helpers,
 * and the process-wide Globals state. Utils parses loose boolean spellings, encodes and decodes
 * hex, maps yes/no text and parses integers with a fallback. Init must run before Globals is read:
 * it records whether the registry installation key has subkeys and only then stores the ISylenor
 * instance. Code reading Globals.Sylenor therefore has to cope with null when the check fails.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Beans;
using Microsoft.Win32;

namespace Elvetia.Sylenor.Contract
{
    /// <summary>
    /// Each *_Name constant is the setting name, and the constant sharing its prefix is the value
    /// used as its default.
    /// </summary>
    public class CloudConstants
    {
        public const string CLOUD_Enabled_Name = "CLOUD_Enabled";
        public const string CLOUD_UseHttps_Name = "CLOUD_UseHttps";
        public const string CLOUD_Endpoint_Name = "CLOUD_Endpoint";
        public const string CLOUD_Port_Name = "CLOUD_Port";

        public const bool CLOUD_Enabled = false;
        public const bool CLOUD_UseHttps = true;
        public const string CLOUD_Endpoint = "api.cloudservice.example";
        public const string CLOUD_Port = "";
    }

    public class SyncConstants
    {
        public const string SYNC_Enabled_Name = "SYNC_Enabled";
        public const bool SYNC_Enabled = false;
    }

    public class Utils
    {
        /// <summary>
        /// Copies the array into a new list in the same order; a null array throws.
        /// </summary>
        public static List<string> StringToList(string[] attributi)
        {
            List<string> lista;
            lista = new List<string>();
            foreach (string att in attributi)
            {
                lista.Add(att);
            }
            return lista;
        }
        
        public static string Base32ToMinsan(string value)
        {
            return Utility.GenericUtils.Base32ToMinsan(value);
        }

        /// <summary>
        /// Null or empty gives false. Otherwise the text is lowercased and is true when it equals
        /// ".t." or starts with t, s, y or 1. For example, "Si" becomes "si" and gives true, while
        /// "no" gives false.
        /// </summary>
        public static bool String2Logic(string Valore)
        {
            bool risultato = false;
            if (String.IsNullOrEmpty(Valore))
            {
                return risultato;
            }

            Valore = Valore.ToLower();

            // ".t." starts with a dot, so the first-character tests below would not catch it
            // without this check.
            if (Valore.Equals(".t."))
            {
                risultato = true;
            }
            else
            {
                if (Valore.Substring(0, 1).Equals("t"))
                {
                    risultato = true;
                }
                else
                {
                    if (Valore.Substring(0, 1).Equals("s"))
                    {
                        risultato = true;
                    }
                    else
                    {
                        if (Valore.Substring(0, 1).Equals("y"))
                        {
                            risultato = true;
                        }
                        else
                        {
                            if (Valore.Substring(0, 1).Equals("1"))
                            {
                                risultato = true;
                            }
                        }
                    }
                }
            }
            return risultato;
        }

        /// <summary>
        /// Each character becomes at least two hex digits of its code, uppercased at the end. For
        /// example, 'A' (65) gives "41". A null string throws inside the try and returns an empty
        /// string.
        /// </summary>
        public static string ConvertToHex(string asciiString)
        {
            string hex = "";
            try
            {
                for (int z = 0; z < asciiString.Length; z++)
                {
                    hex += String.Format("{0:x2}", (int)asciiString[z]);
                }
            }
            catch
            {
                return String.Empty;
            }
            return hex.ToUpper();
        }

        /// <summary>
        /// Reads pairs of uppercase hex digits into bytes and decodes them as ISO-8859-1. For
        /// example, "4F" gives 4*16+15 = 79. With an odd length, the last character is ignored
        /// because the array holds Length/2 bytes and the loop stops before it.
        /// </summary>
        public static string esa2string(string stringaesa)
        {
            string accettati = "0123456789ABCDEF";
            System.Text.Encoding caratt = System.Text.Encoding.GetEncoding("ISO-8859-1");
            byte[] risultato = new byte[stringaesa.Length / 2];
            char c1, c2;
            for (int i = 0; i < stringaesa.Length - 1; i += 2)
            {
                c1 = stringaesa[i];
                c2 = stringaesa[i + 1];
                byte n = (byte)(accettati.IndexOf(c1) * 16 + accettati.IndexOf(c2));
                risultato[i / 2] = n;
            }
            return caratt.GetString(risultato);
        }

        public static string YesNoToStr(bool valore)
        {
            if (valore)
            {
                return "yes";
            }
            return "no";
        }

        /// <summary>
        /// Only an exact "yes" or "no", after trimming and lowercasing, overrides defValue. For
        /// example, " YES " gives true, while "y" or null return defValue.
        /// </summary>
        public static bool StrToYesNo(string valore, bool defValue)
        {
            bool Risultato = defValue;
            string myValore = null;
            if (valore != null)
            {
                myValore = valore.Trim().ToLower();
            }
            if ("yes".Equals(myValore))
            {
                Risultato = true;
            }
            if ("no".Equals(myValore))
            {
                Risultato = false;
            }
            return Risultato;
        }

        /// <summary>
        /// Only null or empty fall back to Default. Other text goes to Convert.ToInt32, which
        /// throws on non-numeric or out-of-range input.
        /// </summary>
        public static int StrToInt(string Value, int Default)
        {
            if (String.IsNullOrEmpty(Value))
            {
                return Default;
            }
            return Convert.ToInt32(Value);
        }

		
	/// <summary>
	/// True only when the HKLM key exists and has at least one subkey. The key is closed before the
	/// count is tested.
	/// </summary>
	public static bool IsSylenorInstalled()
        {
            RegistryKey app;
            app = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Elvetia-Teltaza");
            if (app == null)
            {
                return false;
            }
            int cos = app.SubKeyCount;
            app.Close();
            if (cos == 0)
            {
                return false;
            }
            return true;
        }

        
	/// <summary>
	/// Globals.Sylenor is assigned only when the installation check passes, so it stays null on
	/// machines without the application.
	/// </summary>
	public static void Init(ISylenor mw)
        {
            Globals.SylenorInstalled = IsSylenorInstalled();
            if (Globals.SylenorInstalled)
            {
                Globals.Sylenor = mw;
            }
        }
		
    }

    /// <summary>
    /// Static state shared across the process. Init sets SylenorInstalled and, when the check
    /// passes, Sylenor.
    /// </summary>
    public class Globals
    {
        public static bool SylenorInstalled;
        public static ISylenor Sylenor;
        public static ACNUser User;
    }
}
