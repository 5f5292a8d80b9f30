using System;
using Beans;
using log4net;
using Microsoft.Win32;

namespace DAO.utility
{
    /// <summary>
    /// Option and drug helpers of the logic ported from the host program.
    /// </summary>
    public static class MillepatPortingFunctionUtils
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(MillepatPortingFunctionUtils));

        /// <summary>
        /// The options of this PC live in the registry under this key; default values under its DEFAULT subkey.
        /// </summary>
        private const string PREFISSO = @"SOFTWARE\Elvetia-Teltaza\";

        /// <summary>
        /// An option of this PC: key "opzioni\regione" is the value "regione" of the registry key
        /// PREFISSO + "opzioni". Empty when it is not set.
        /// </summary>
        public static string get_opzione_no_hldc(TipoOpzione tipo, string chiave)
        {
            string cartella, nome;
            Dividi(tipo, chiave, out cartella, out nome);
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(cartella))
            {
                object valore = key == null ? null : key.GetValue(nome);
                return valore == null ? string.Empty : valore.ToString();
            }
        }

        /// <summary>
        /// Writes an option of this PC where get_opzione_no_hldc reads it.
        /// </summary>
        public static void set_opzione_no_hldc(TipoOpzione tipo, string chiave, string valore)
        {
            string cartella, nome;
            Dividi(tipo, chiave, out cartella, out nome);
            try
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(cartella))
                {
                    key.SetValue(nome, valore ?? string.Empty);
                }
            }
            catch (Exception ex)
            {
                // A PC whose registry can't be written keeps reading the database.
                logger.Warn("Opzione " + chiave + " non salvata sul PC: " + ex.Message);
            }
        }

        private static void Dividi(TipoOpzione tipo, string chiave, out string cartella, out string nome)
        {
            int i = chiave.LastIndexOf('\\');
            cartella = PREFISSO + (tipo == TipoOpzione.ValoreDefault ? @"DEFAULT\" : string.Empty) + (i < 0 ? string.Empty : chiave.Substring(0, i));
            nome = chiave.Substring(i + 1);
        }

        /// <summary>
        /// The regional-register flag of a drug as the user sees it: the stand-in keeps no register beyond the
        /// drug's note, so the flag stands as computed.
        /// </summary>
        public static string getDescrizioneEstesaRegistroUsl(Farmaco f, string userid, string result, Utility.DBConnectionParams backEnd)
        {
            return result;
        }

        /// <summary>
        /// What follows the regime's description of a drug that is distributed on behalf of the ASL (DPC):
        /// the table-driven option "dpc\" + minsan, after a dash; empty for other drugs.
        /// </summary>
        public static string getDescrizioneEstesaDpc(string minsan, string userid, Utility.DBConnectionParams backEnd)
        {
            string dpc = MillepatPorting.get_opzione(TipoOpzione.Tabellato, userid, @"dpc\" + minsan, backEnd);
            return string.IsNullOrEmpty(dpc) ? string.Empty : " - " + dpc;
        }
    }
}
