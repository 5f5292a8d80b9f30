/*
 * Reads data through the MilleBridge adapters and the MilleDbStorage tables and returns it as
 * Beans objects: login checks, municipality code lookups, option values, drug details, and
 * per-patient clinical lists such as problems, allergies, measurements, therapies, vaccinations,
 * PPIP services and visits. Each method builds its own adapter or storage from the
 * DBConnectionParams it is given, so no connection or query state is shared between calls. The
 * logger and the constant option list and registry prefix are the only shared state. get_opzione
 * is the hub for settings: GetProfessionista and GetOpzionePerAssociante call it, and it can call
 * itself. The PPIP listings all funnel into the seven-argument GetListaPPIPbyEsecutore.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Linq;
using System.Data;
using Beans;
using Beans.Interface;
using log4net;
using Elvetia;
using Elvetia.Sylenor.Contract;
using Utils = Elvetia.Sylenor.Contract.Utils;
using MilleBridge;
using MilleBridge.DBModel;
using DAO.Sylenor;
using  DAO.utility;

namespace DAO
{
    /// <summary>
    /// Holds only static state; the one instance method, GetTerapiePaziente(string, ...), is the
    /// only member that needs an object. Failures are handled in three ways, depending on the
    /// method: some log and return null, some log and rethrow, and some let adapter exceptions
    /// propagate unchanged.
    /// </summary>
    public class MillepatPorting
    {
        /// <summary>
        /// A space-separated list of option keys, with a leading and trailing space. In a regular
        /// C# string each "\\" is a single backslash, so an entry reads like opzioni\regione.
        /// get_opzione wraps the key in spaces before searching, so only whole entries match. When
        /// the database has no value for one of these keys, get_opzione falls back to the local
        /// store. When it does have a value, it copies that value into the local store.
        /// </summary>
        private static string lista_opzioni_mai_vuote_trasferite_da_registri = " opzioni\\regione opzioni\\automatismo_esenzioni opzioni\\conferma_sempre_esenzioni opzioni\\marcatore_like_dos opzioni\\fasciac_numvoci opzioni\\riabil_numvoci ";
        /// <summary>
        /// Shared by every method here for warnings on ambiguous lookups and for error logging in
        /// the catch blocks.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(MillepatPorting));
        /// <summary>
        /// Registry path prefix under HKEY_LOCAL_MACHINE. get_opzione appends the OPZIONI subkey to
        /// it to find the machine identifier value.
        /// </summary>
        private const string prefix = @"SOFTWARE\Elvetia-Teltaza\";


        /// <summary>
        /// Authenticates by username and, on success, returns the fully loaded professional.
        /// ControllaPassword throws a logged "Login Fallito" exception for an unknown user or a
        /// wrong password. That exception reaches the caller of this method instead of producing a
        /// null result.
        /// </summary>
        public static Beans.User Connetti(string username, string password, Utility.DBConnectionParams backEnd)
        {
            MilleBridge.Adapter.UserAdapter userAdapter = new MilleBridge.Adapter.UserAdapter(backEnd);
            // The cast with "as" gives null when the adapter finds no user or returns a different
            // type; ControllaPassword then treats it as an unknown user.
            Beans.User user = userAdapter.GetUserFromUsername(username) as User;
            if (ControllaPassword(user, password))
            {
                // Reloads by IdMw through GetProfessionista. The returned object therefore has
                // Username and Password blanked and carries the stamp lines, associated holders
                // and facility code, not the raw login record.
                user = GetProfessionista(user.IdMw, backEnd);
            }
            else
                user = null;
            return user;
        }

        /// <summary>
        /// Checks the typed password against the stored one in one of two modes. If the stored
        /// password is not flagged as encrypted, or is flagged as provisional, it is compared as
        /// plain text ignoring case. Otherwise the upper-cased input is MD5-hashed and its hex form
        /// is compared with the stored value. Every failure throws, so a successful call returns
        /// true.
        /// </summary>
        public static bool ControllaPassword(Beans.IUser user, string password)
        {
            bool ret = false;
            try
            {
                // A null user, for example an unknown username passed in from Connetti, is
                // reported the same way as a wrong password.
                if (user == null)
                {
                    throw new Exception("Login Fallito");
                }
                else
                {
                    // Plain-text mode: both sides are upper-cased with the invariant culture, so
                    // "secret" matches a stored "SECRET". This test is skipped when the password
                    // is encrypted and not provisional, because the second part of the condition
                    // is then false.
                    if ((!((IPdsUser)user).Password.ToUpperInvariant().Equals(password.ToUpperInvariant()))
                        && (!user.PasswordCriptata || user.PasswordProvvisoria)
                        )
                    {
                        throw new Exception("Login Fallito");
                    }
                    // Hashed mode applies only to an encrypted, non-provisional password. A
                    // provisional password is always checked in plain text, even if it is flagged
                    // as encrypted.
                    if (user.PasswordCriptata && !user.PasswordProvvisoria)
                    {
                        using (MD5 md5Hash = MD5.Create())
                        {
                            // Convert the input string to a byte array and compute the hash.
                            byte[] data = md5Hash.ComputeHash(Encoding.Default.GetBytes(password.ToUpperInvariant()));

                            // Create a new Stringbuilder to collect the bytes
                            // and create a string.
                            StringBuilder sBuilder = new StringBuilder();

                            // Loop through each byte of the hashed data 
                            // and format each one as a hexadecimal string.
                            for (int i = 0; i < data.Length; i++)
                            {
                                // "X2" writes each byte as two uppercase hex digits, for example
                                // 10 becomes "0A". The 16-byte MD5 digest therefore becomes a
                                // 32-character string.
                                sBuilder.Append(data[i].ToString("X2"));
                            }
                            // Both sides are upper-cased, so a stored hash written in lowercase
                            // hex still matches.
                            if (sBuilder.ToString().ToUpperInvariant() != ((IPdsUser)user).Password.ToUpperInvariant())
                            {
                                throw new Exception("Login Fallito");
                            }
                        }
                    }
                }
                // Reached only when none of the checks above has thrown.
                ret = true;
            }
            catch (Exception ex)
            {
                // The error is logged here and then thrown on to the caller, so failed logins
                // appear both in the log and as an exception. "throw ex" restarts the stack trace
                // at this method.
                logger.Error(ex);
                throw ex;
            }
            return ret;
        }

        /// <summary>
        /// Returns the cadastral code of the first municipality whose description matches the name,
        /// or null when none match. The true flag is the same one GetIstatFromDenominazione passes;
        /// GetComuni passes false for its broader search.
        /// </summary>
        public static string DecodificaCatastaleDaComune(string nome, Utility.DBConnectionParams backEnd)
        {
            MilleBridge.Adapter.Interface.IComuniAdapter<IComune> comuniAdapter = new MilleBridge.Adapter.ComuniAdapter(backEnd);
            // When several municipalities match, the choice depends on the order the adapter
            // returns them in, because only the first is used.
            List<IComune> comuni = comuniAdapter.GetComuniFromDescrizione(nome, true);
            if (comuni.Count == 0)
            {
                return null;
            }
            else
            {
                return comuni[0].CodiceCatastale;
            }
        }
        /// <summary>
        /// Looks up a single municipality by ISTAT code and returns its cadastral code, or null
        /// when the adapter finds none.
        /// </summary>
        public static string DecodificaCatastaleDaIstat(string codiceIstat, Utility.DBConnectionParams backEnd)
        {
            MilleBridge.Adapter.Interface.IComuniAdapter<IComune> comuniAdapter = new MilleBridge.Adapter.ComuniAdapter(backEnd);
            IComune comune = comuniAdapter.GetComuneFromCodiceIstat(codiceIstat);
            if (comune == null)
            {
                return null;
            }
            else
            {
                return comune.CodiceCatastale;
            }
        }
        /// <summary>
        /// Reverse lookup: cadastral code to municipality name, with null for an unknown code.
        /// </summary>
        public static string DecodificaComuneDaCatastale(string codiceCatastale, Utility.DBConnectionParams backEnd)
        {
            MilleBridge.Adapter.Interface.IComuniAdapter<IComune> comuniAdapter = new MilleBridge.Adapter.ComuniAdapter(backEnd);
            IComune comune = comuniAdapter.GetComuneFromCodiceCatastale(codiceCatastale);
            if (comune == null)
            {
                return null;
            }
            else
            {
                return comune.Nome;
            }
        }
        /// <summary>
        /// Same search as DecodificaCatastaleDaComune with the same true flag, but returns the
        /// ISTAT code of the first match; null when the list is empty.
        /// </summary>
        public static string GetIstatFromDenominazione(string denominazione, Utility.DBConnectionParams backEnd)
        {
            MilleBridge.Adapter.Interface.IComuniAdapter<IComune> comuniAdapter = new MilleBridge.Adapter.ComuniAdapter(backEnd);
            List<IComune> comuni = comuniAdapter.GetComuniFromDescrizione(denominazione, true);
            if (comuni.Count == 0)
            {
                return null;
            }
            else
            {
                return comuni[0].CodiceIstat;
            }
        }
        /// <summary>
        /// Reads an option stored for the user whose fiscal code is given, as an Assistito lookup
        /// keyed on that user's IdMw string.
        /// </summary>
        public static string GetOpzionePerAssociante(string codiceFiscaleUtente, string nomeOpzione, Utility.DBConnectionParams backEnd)
        {
            MilleBridge.Adapter.Interface.IUserAdapter<IUser> userAdapter = new MilleBridge.Adapter.UserAdapter(backEnd);
            // The user fetched by fiscal code is dereferenced directly, so an unknown fiscal code
            // fails here before any option is read.
            string idTitolare = userAdapter.GetUserFromCF(codiceFiscaleUtente).IdMw.IdStr;
            return get_opzione(TipoOpzione.Assistito, idTitolare, nomeOpzione, backEnd);
        }

        /// <summary>
        /// Returns an option value as a string, with string.Empty when nothing is found. The source
        /// depends on tipo_opzione. MedicoPrescrittore resolves a machine identifier and then
        /// either recurses as Assistito or reads the local store. ValoreDefault reads the local
        /// store directly. Professionista and Assistito read user_opzioni for the given userid.
        /// Tabellato reads elenco_tabelle. Keys in the legacy list are then synchronised with, or
        /// backfilled from, the local store.
        /// </summary>
        public static string get_opzione(TipoOpzione tipo_opzione, string codice_userid, string chiave, Utility.DBConnectionParams _backEnd)
        {
            string result = string.Empty;
            string specificMasterKey = string.Empty;
            bool legacy_opt = false;
            bool date_flag = false;
            // A null or empty key returns string.Empty at once, before any registry or database
            // access.
            if (string.IsNullOrEmpty(chiave))
                return result;

            // A "DATA:" prefix, in any letter case, asks for the row's data_upd timestamp instead
            // of its value. The key passed on is the result of mid(chiave, 6).
            if (chiave.ToUpper().StartsWith("DATA:"))
            {
                date_flag = true;
                chiave = MillepatPortingStringUtils.mid(chiave, 6);
            }

            // Collapses each pair of backslashes into one, so a key written as opzioni\\regione
            // becomes opzioni\regione. Only then can it match the table rows and the entries of
            // the legacy list.
            chiave = chiave.Replace(@"\\", @"\");

            // Prescriber options are resolved through a machine identifier. That identifier is
            // read from the registry and then mapped to the userid of the user_opzioni row that
            // stores it.
            if (tipo_opzione == TipoOpzione.MedicoPrescrittore)
            {
                //W10: se trovo MasterKey, leggo la forced key
                using (Microsoft.Win32.RegistryKey GenMasterKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(prefix + @"\OPZIONI"))
                {
                    if (GenMasterKey != null)
                    {
                        // The value is read with "as string", so a missing value or a non-string
                        // value leaves specificMasterKey null. The query below turns that null
                        // into an empty string.
                        specificMasterKey = GenMasterKey.GetValue("mcchn_idntfctr") as string;
                    }
                    else
                    {
                        logger.Warn("MasterKey not found for subKey mcchn_idntfctr");
                    }
                }
                List<user_opzioni> opzioniMasterKey;
                using (MilleDbStorage milleDB = new MilleDbStorage(_backEnd))
                {
                    // Finds which user owns this machine identifier. Single quotes are doubled to
                    // keep the value a single SQL string literal.
                    opzioniMasterKey = milleDB.GetGenericUserOpzioni(" opzione = 'opzioni\\mcchn_idntfctr' and valore = '" + (specificMasterKey ?? string.Empty).Replace("'", "''") + "'");
                    // Only a single matching row replaces specificMasterKey with its userid. With
                    // zero or several rows, it keeps the registry value (or null), and that value
                    // is what the recursive lookup below receives as userid.
                    if (opzioniMasterKey.Count == 1)
                        specificMasterKey = opzioniMasterKey[0].userid;
                    else
                        logger.Warn("Trovati più risultati per opzione = 'opzioni\\mcchn_idntfctr' and valore = " + specificMasterKey);
                }




                // Key emulation e forcedKey mapping

                chiave = chiave.ToLower();
                // The ToLower just before this makes the prescriber key matching case-insensitive;
                // the other branches keep the key's case.
                string mwKey = string.Empty;
                // opzione_ex_registro tells whether this key maps to a database option and
                // supplies the mapped key through mwKey.
                if (MillepatPortingStringUtils.opzione_ex_registro(chiave, out mwKey))
                {
                    // Recursive call as Assistito, so the value comes from user_opzioni for the
                    // resolved machine user. It also goes through the 30-character truncation and
                    // the legacy synchronisation of the general branch.
                    result = get_opzione(TipoOpzione.Assistito, specificMasterKey, mwKey, _backEnd);
                }
                else
                /**
                 * Massima priorità valore da opzioni per PC
                 * */
                {
                    // Unmapped keys are read from the local store, passing whatever mwKey
                    // opzione_ex_registro left.
                    result = MillepatPortingFunctionUtils.get_opzione_no_hldc(tipo_opzione, mwKey);
                }



            }
            else if (tipo_opzione == TipoOpzione.ValoreDefault)
            {
                // Default values skip the database and come straight from the local store, using
                // the key as normalised above.
                result = MillepatPortingFunctionUtils.get_opzione_no_hldc(tipo_opzione, chiave);
            }
            else
            {
                /*
                 * leggi e controlla 4 casi speciali in get_opzione()
                 * non sono mai fallbackati su professionista .. richiesta
                 * 
                 * Consistono di una parte dinamica e una parte di vaore locale Elvetia
                 * se su db MMG il valore è assente .. prendo quello su locale Elvetia
                 */
                legacy_opt = lista_opzioni_mai_vuote_trasferite_da_registri.Contains(" " + chiave + " ");

                // legacy_opt, set just above, is true when the key is an entry of the
                // space-delimited list. Because the key is wrapped in spaces, "regione" alone does
                // not match "opzioni\regione". The test is case-sensitive, since this branch does
                // not lower-case the key.
                if ((tipo_opzione == TipoOpzione.Professionista) || (tipo_opzione == TipoOpzione.Assistito))
                {
                    // For per-user options the legacy fallback applies only when a userid is
                    // given, so an anonymous lookup never reads or writes the local store.
                    legacy_opt = legacy_opt && !string.IsNullOrEmpty(codice_userid);

                    // Keys longer than 30 characters are cut to their first 30, for example a
                    // 35-character key keeps characters 1 to 30. Two long keys sharing those 30
                    // characters therefore read the same row. The legacy test has already run on
                    // the full key.
                    if (chiave.Length > 30)
                    {
                        // MW only supports 30, why all existing opts are longer?
                        chiave = chiave.Substring(0, 30);
                    }


                    using (MilleDbStorage milleDB = new MilleDbStorage(_backEnd))
                    {
                        // Filters on both userid and option name. A null userid is sent as an
                        // empty string, and quotes in either value are doubled for the SQL
                        // literal.
                        List<user_opzioni> userOptions = milleDB.GetGenericUserOpzioni(" userid = '" + (codice_userid ?? string.Empty).Replace("'", "''") + "' AND opzione = '" + chiave.Replace("'", "''") + "'");
                        //Logica Mw
                        if (userOptions.Count == 1)
                        {
                            // With the "DATA:" prefix the result is data_upd.ToString(), formatted
                            // with the current culture, not the stored value.
                            if (date_flag)
                            {
                                result = userOptions[0].data_upd.ToString();
                            }
                            else
                            {
                                result = userOptions[0].valore;
                            }
                        }
                        else if (userOptions.Count == 0)
                            logger.Warn("Non Trovato nessun risultato per la chiave = " + chiave + " userid = " + codice_userid);
                        else
                            logger.Warn("Trovati più risultati per la chiave = " + chiave + " userid = " + codice_userid);
                    }
                }
                else if (tipo_opzione == TipoOpzione.Tabellato)
                {
                    // Table options look for an elenco_tabelle row whose tabella column equals the
                    // key. Only a unique match yields its chiave1; zero or several matches log a
                    // warning and leave the result empty.
                    using (MilleDbStorage milleDB = new MilleDbStorage(_backEnd))
                    {
                        string tabellaQuotata = "'" + chiave.Replace("'", "''") + "'";
                        List<elenco_tabelle> tabellati = milleDB.GetGenericElencoTabelle("tabella = " + tabellaQuotata);
                        if (tabellati.Count == 1)
                            result = tabellati[0].chiave1;
                        else
                            logger.Warn("Trovati più risultati per elenco_tabelle con filtro tabella = " + chiave);
                    }
                    // A non-empty region value read from the table is also written to the local
                    // store under the prescriber type.
                    if (chiave == @"opzioni\regione" && !string.IsNullOrEmpty(result))
                    {
                        MillepatPortingFunctionUtils.set_opzione_no_hldc(TipoOpzione.MedicoPrescrittore, chiave, result);
                    }
                }
                else
                {
                    // Any other option type is only logged, and the result stays empty apart from
                    // the legacy fallback below.
                    logger.Info("get_opzione sconosciuto: " + tipo_opzione.GetType()?.ToString() + "  chiave: " + chiave);
                }

                // For legacy keys, an empty database result is replaced by the local value. A
                // non-empty one is copied into the local store, so the local value follows the
                // database whenever the database has one.
                if (legacy_opt)
                {
                    if (string.IsNullOrEmpty(result))
                    {
                        result = MillepatPortingFunctionUtils.get_opzione_no_hldc(TipoOpzione.MedicoPrescrittore, chiave);
                    }
                    else
                    {
                        MillepatPortingFunctionUtils.set_opzione_no_hldc(TipoOpzione.MedicoPrescrittore, chiave, result);
                    }
                }


            }
            // string.Empty signals "not found". No exception is raised for missing or ambiguous
            // rows, which are only logged.
            return result;
        }
        //Dettaglio del farmaco
        /// <summary>
        ///  
        /// </summary>
        /// <param name="tipo_dettaglio">
        /// GDF_ATC_DESCRIZIONE = 1  'Descrizione del codice ATC del farmaco
        /// GDF_TIPO_PRODOTTO = 2    'Tipo di prodotto del farmaco
        /// GDF_CONTENITORE = 3      'Contenitore del farmaco
        /// GDF_FORMA_FARMA = 4      'Forma farmaceutica del farmaco
        /// GDF_NOME_COMPLETO_DITTA = 5 ' Nome completo della ditta
        /// GDF_NOME_RIDOTTO_DITTA = 6  'Nome ridotto della ditta
        /// GDF_TEMPERATURE = 7      'Temperatura di conservazione del farmaco
        /// GDF_EURO_FARMACO_GENERICO = 8 'Prezzo del prodotto senza il B
        /// GDF_EURO_PRODOTTI_HCITY_NO_B = 9 'Prezzo d'acquisto del prodotto [DA TABELLA] senza il B
        /// GDF_EURO_DA_TABELLA = 10 'Prezzo d'acquisto del prodotto [DA TABELLA]
        /// GDF_FORMA_FARM_DESC = 11 'Codice NON PIU' UTILIZZATO
        ///GDF_PRINCIPIO_ATTIVO = 12'Codice del principio attivo (in Inglese) del farmaco
        /// GDF_REG_ASL_COD = 13 'Codice Regime a carico del SSN
        /// GDF_REG_ASL_DIARIO_COD = 14 'NON PIU' UTILIZZATO
        /// GDF_SIS_SOCIO_SAN = 15 'flag prodotto S.S.N.
        /// GDF_NOME_FARMACO = 16  'NOME COMMERCIALE DEL FARMACO
        /// GDF_TIPO_RICETTA = 17 'Tipo di ricetta per il Farmaco
        /// GDF_NOTA_VALIDA = 18 'Sigla Complessiva Nota/Tipo SSN
        /// GDF_ONKOLOGICO = 19 'Flag di farmaco Oncologico
        /// GDF_PREZZO_ORIGINARIO = 20 'Prezzo del farmaco [DA TABELLA]
        /// GDF_ANTIBIOTICO = 21'Flag di Antibiotico (Divieto)
        /// GDF_ANNO_PREZZO = 22 'NON PIU' UTILIZZATO
        /// GDF_SIGLA_NOTA_PRESCR_TURNI = 23 'Sigla della nota per il turno nella prescrizione del farmaco
        /// GDF_PRESCRIVIBILITA_DIARIO_COD = 24 'codice della prescrivibilità divieto/obbligo/opzionale/evento
        /// GDF_FLAG_REGIONALE = 25 'Flag per Prodotti di Registro
        /// GDF_D1_DESCRIZIONE_OCCASIONALE = 26 'NON PIU' UTILIZZATO
        /// GDF_CODICE_REGIME_DIARIO = 27 'quota di compartecipazione specificare importo nominale euro
        /// GDF_ID = 28 'Codice numerico del Farmaco
        /// GDF_TIPO_FAR  = 29 'Codice del tipo di farmaco
        /// GDF_CODICE_BARRE = 30 'Codice a barre del farmaco
        /// GDF_COMPOSIZIONE_DIARIO = 31 'Composizione del farmaco popolato dalla concatenazione del principio attivo e della concentrazione
        /// GDF_PARTICOLARITA = 32 'Valore da tabella reale GdF_Particolarita
        /// GDF_REG_ASL_COD_DIARIO = 33 'NON PIU' UTILIZZATO
        /// GDF_EURO_HOSP_DIARIO = 34 'NON PIU' UTILIZZATO
        /// GDF_NOTA_CONFERMA_SPECIALE_STR = 35 'NON PIU' UTILIZZATO
        /// GDF_CODICE_PARTICOLARITA = 36 'NON PIU' UTILIZZATO
        /// GDF_TESTO_MONOGRAFIA = 37 'NON PIU' UTILIZZATO
        /// GDF_N_MAX = 38 'NON PIU' UTILIZZATO
        /// GDF_FORMA_FARMA_RIDOTTA = 39 'Codice della forma farmaceutica rdotta
        /// GDF_FASCIA = 40 'NON PIU' UTILIZZATO
        /// GDF_DESCRIZIONE_ALTERNATIVA = 41 'NON PIU' UTILIZZATO
        /// GDF_D2_DESCRIZIONE = 42 'descrizione alternativa farmaco per la stampa della ricetta
        /// GDF_DESCRIZIONE_FARMACO = 43 'descrizione del farmaco
        /// GDF_VIA_SOMM_RID = 44 'NON PIU' UTILIZZATO
        /// GDF_PRODOTTO_SSN_REPETITIVO = 45 'NON PIU' UTILIZZATO
        /// GDF_PRODOTTO_INTEGRATORE = 46 'NON PIU' UTILIZZATO
        /// GDF_DPC_COD = 47 'codice Dpc su tabelle PRICL
        /// GDF_D1_KEY = 48 'codifica del farmaco il codice del principe attivo mltiplicato per il codice minsan
        /// P_PRECRIZIONE_FARMACO = 1500 'Precrizione del Farmaco
        //// P_DESC_PRESCRIVIBILITA = 1501 'Descrizione Prescrivibilita
        /// P_DESCR_REGIME_DIARIO = 1502 'NON PIU' UTILIZZATO
        /// P_TEST_MON_DIARIO = 1503 'servono per verificare le limitazioni prescrittive 
        /// P_COMPOSIZIONE = 1504 'Composizione del farmaco popolato dalla concatenazione del principio attivo e della concentrazione
        /// P_COD_PART = 1505 'codice della particolarità
        /// P_PART = 1506'Valore da tabella reale GdF_Particolarita
        /// P_PRESCRIV_ID_F = 1507 'NON PIU' UTILIZZATO
        /// P_DESCR_NOTA_CONFERMA_SPECIALE_STR = 1508 'Nota di conferma speciale struttura
        /// P_DESCR_PART_DIARIO = 1509 'NON PIU' UTILIZZATO
        /// P_OUTPUT_CODA = 1510 'per aggiungere una stringa finale sulla stampa della ricetta
        /// </param>
        /// <param name="minsan"></param>
        /// <param name="backEnd"></param>
        /// <returns></returns>
        public static string get_dettaglio_farmaco(DettaglioFarmaco tipo_dettaglio, string minsan, string userid, Utility.DBConnectionParams _backEnd)
        {
            // Loads the drug by its MINSAN code and picks one field according to tipo_dettaglio.
            // Several selectors reach a bare break and so return string.Empty. Some fields are
            // computed or enriched with the userid: the price difference, the first character of
            // Commercio, the regional-register flag, the label with an active ingredient, the DPC
            // code and the regime description.
            MilleBridge.Adapter.Interface.IFarmacoAdapter<Farmaco> adapter = new MilleBridge.Adapter.FarmacoAdapter(_backEnd);
            Farmaco f = adapter.GetFarmacoByMinsan(minsan);
            string result = string.Empty;
            // An unknown MINSAN code gives string.Empty for every selector.
            if (f != null)
            {
                switch (tipo_dettaglio)
                {
                    case DettaglioFarmaco.GDF_ATC_DESCRIZIONE:
                        if (null != f.ATC)
                            result = f.ATC.Descrizione;
                        break;
                    case DettaglioFarmaco.GDF_TIPO_PRODOTTO:
                        result = f.TipoProdotto;
                        break;
                    case DettaglioFarmaco.GDF_CONTENITORE:
                        result = f.Contenitore;
                        break;
                    case DettaglioFarmaco.GDF_FORMA_FARMA:
                        result = f.FormaFarmaceutica;
                        break;
                    case DettaglioFarmaco.GDF_NOME_COMPLETO_DITTA:
                        result = f.Ditta;
                        break;
                    case DettaglioFarmaco.GDF_NOME_RIDOTTO_DITTA:
                        break;
                    case DettaglioFarmaco.GDF_TEMPERATURE:
                        result = f.Temperatura;
                        break;
                    case DettaglioFarmaco.GDF_EURO_FARMACO_GENERICO:
                        result = f.EuroFarmacoGenerico;
                        break;
                    case DettaglioFarmaco.GDF_EURO_PRODOTTI_HCITY_NO_B:
                        // Empty prices are written back into the loaded object as "0" before
                        // conversion, so a missing generic price counts as zero.
                        if (String.IsNullOrEmpty(f.Prezzo))
                            f.Prezzo = "0";
                        if (string.IsNullOrEmpty(f.EuroFarmacoGenerico))
                            f.EuroFarmacoGenerico = "0";
                        double dm = Convert.ToDouble(f.Prezzo) - Convert.ToDouble(f.EuroFarmacoGenerico);
                        result = dm.ToString("F2");
                        break;
                    case DettaglioFarmaco.GDF_EURO_DA_TABELLA:
                        break;
                    case DettaglioFarmaco.GDF_FORMA_FARM_DESC:
                        result = f.CodiceFormaFarmaceutica;
                        break;
                    case DettaglioFarmaco.GDF_PRINCIPIO_ATTIVO:
                        if (null != f.Principio_Attivo)
                            result = f.Principio_Attivo.CodicePrincipioAttivo;
                        break;
                    case DettaglioFarmaco.GDF_REG_ASL_COD:
                        if (null != f.ATC)
                            result = f.ATC.CodiceAtc;
                        break;
                    case DettaglioFarmaco.GDF_REG_ASL_DIARIO_COD:
                        break;
                    case DettaglioFarmaco.GDF_SIS_SOCIO_SAN:
                        result = f.Classe;
                        break;
                    case DettaglioFarmaco.GDF_NOME_FARMACO:
                        result = f.Nome;
                        break;
                    case DettaglioFarmaco.GDF_TIPO_RICETTA:
                        result = f.CodiceTipoRicetta;
                        break;
                    case DettaglioFarmaco.GDF_NOTA_VALIDA:
                        if (null != f.NotaSsn)
                            result = f.NotaSsn.Id;
                        break;
                    case DettaglioFarmaco.GDF_ONKOLOGICO:
                        // Returns only the first character of Commercio; the inner length test is
                        // already guaranteed by the IsNullOrEmpty check.
                        if (!String.IsNullOrEmpty(f.Commercio))
                            if (f.Commercio.Length > 0)
                                result = f.Commercio.Substring(0, 1);
                        break;
                    case DettaglioFarmaco.GDF_PREZZO_ORIGINARIO:
                        if (String.IsNullOrEmpty(f.Prezzo))
                            f.Prezzo = "0";
                        result = f.Prezzo;
                        break;
                    case DettaglioFarmaco.GDF_ANTIBIOTICO:
                        break;
                    case DettaglioFarmaco.GDF_ANNO_PREZZO:
                        break;
                    case DettaglioFarmaco.GDF_SIGLA_NOTA_PRESCR_TURNI:
                        if (null != f.NotaSsn)
                            result = f.NotaSsn.Legge;
                        break;
                    case DettaglioFarmaco.GDF_PRESCRIVIBILITA_DIARIO_COD:
                        if (null != f.Prescrivibile)
                            result = f.Prescrivibile.Id;
                        break;
                    // The boolean OnRegistroUsl becomes "1" or "0" by comparing its lower-cased
                    // text with "true". With no NotaSsn the result stays empty.
                    case DettaglioFarmaco.GDF_FLAG_REGIONALE:
                        if (null != f.NotaSsn)
                            result = f.NotaSsn.OnRegistroUsl.ToString().ToLower() == "true" ? "1" : "0";
                        // getDescrizioneEstesaRegistroUsl gets the flag just computed and returns
                        // the final value, so it can replace "1"/"0". GetTerapiePaziente then
                        // compares this value with "1".
                        result = MillepatPortingFunctionUtils.getDescrizioneEstesaRegistroUsl(f, userid, result, _backEnd);
                        break;
                    case DettaglioFarmaco.GDF_D1_DESCRIZIONE_OCCASIONALE:
                        break;
                    case DettaglioFarmaco.GDF_CODICE_REGIME_DIARIO:
                        if (null != f.RegimeSsn)
                            result = f.RegimeSsn.Id;
                        break;
                    case DettaglioFarmaco.GDF_ID:
                    case DettaglioFarmaco.GDF_TIPO_FAR:
                    case DettaglioFarmaco.GDF_CODICE_BARRE:
                        break;
                    case DettaglioFarmaco.GDF_COMPOSIZIONE_DIARIO:
                    case DettaglioFarmaco.GDF_PARTICOLARITA:
                    case DettaglioFarmaco.GDF_REG_ASL_COD_DIARIO:
                    case DettaglioFarmaco.GDF_EURO_HOSP_DIARIO:
                    case DettaglioFarmaco.GDF_NOTA_CONFERMA_SPECIALE_STR:
                    case DettaglioFarmaco.GDF_CODICE_PARTICOLARITA:
                        break;
                    case DettaglioFarmaco.GDF_TESTO_MONOGRAFIA:
                    case DettaglioFarmaco.GDF_N_MAX:
                        break;
                    case DettaglioFarmaco.GDF_FORMA_FARMA_RIDOTTA:
                        result = f.CodiceFormaFarmaceuticaRidotta;
                        break;
                    case DettaglioFarmaco.GDF_FASCIA:
                        break;
                    case DettaglioFarmaco.GDF_DESCRIZIONE_ALTERNATIVA:
                        result = f.Descrizione_Alternativa;
                        break;
                    // Builds the alternative print label from the active ingredient's description.
                    case DettaglioFarmaco.GDF_D2_DESCRIZIONE:
                        if (null != f.Principio_Attivo)
                        {
                            string descrizionePrincipio = f.Principio_Attivo.Descrizione;
                            if (!String.IsNullOrEmpty(descrizionePrincipio))
                            {
                                // When the description contains a slash, only the part before the
                                // first slash is used, in lowercase. For "AAA/BBB" the result is
                                // "ASSOCIAZIONI CON aaa". A description without a slash is
                                // returned with one leading space.
                                int indiceBarra = descrizionePrincipio.IndexOf('/');
                                if (indiceBarra >= 0)
                                {
                                    result = @"ASSOCIAZIONI CON " + descrizionePrincipio.Substring(0, indiceBarra).ToLower();
                                }
                                else
                                    result = @" " + descrizionePrincipio;
                            }
                        }
                        break;
                    case DettaglioFarmaco.GDF_DESCRIZIONE_FARMACO:
                        break;
                    case DettaglioFarmaco.GDF_VIA_SOMM_RID:
                    case DettaglioFarmaco.GDF_PRODOTTO_SSN_REPETITIVO:
                    case DettaglioFarmaco.GDF_PRODOTTO_INTEGRATORE:
                        break;
                    // The DPC code is the MINSAN converted by MinsanToBase32. For the
                    // active-ingredient code "279900" the number 279900 is converted instead of
                    // the MINSAN.
                    case DettaglioFarmaco.GDF_DPC_COD:
                        if (null != f.Principio_Attivo)
                        {
                            if (f.Principio_Attivo.CodicePrincipioAttivo == "279900")
                                result = Utility.GenericUtils.MinsanToBase32(279900);
                            else
                            {
                                int minsanNumerico;
                                // A MINSAN that is not a valid int, such as an empty or
                                // non-numeric code, leaves the result empty and does not throw.
                                if (int.TryParse(f.CodiceMinsan, out minsanNumerico))
                                    result = Utility.GenericUtils.MinsanToBase32(minsanNumerico);
                            }
                        }
                        else
                        {
                            int minsanNumerico;
                            if (int.TryParse(f.CodiceMinsan, out minsanNumerico))
                                result = Utility.GenericUtils.MinsanToBase32(minsanNumerico);
                        }

                        break;
                    case DettaglioFarmaco.GDF_D1_KEY:
                        break;
                    case DettaglioFarmaco.P_PRECRIZIONE_FARMACO:
                        result = f.TipoRicetta;
                        break;
                    case DettaglioFarmaco.P_DESC_PRESCRIVIBILITA:
                        //Visualizza le particolarità relative al farmaco
                        if (null != f.Prescrivibile)
                            result = f.Prescrivibile.Dettaglio;
                        break;
                    case DettaglioFarmaco.P_DESCR_REGIME_DIARIO:
                        if (null != f.RegimeSsn)
                        {
                            result = f.RegimeSsn.Descrizione;
                            // With a userid, the regime description has the text from
                            // getDescrizioneEstesaDpc for this MINSAN appended directly, with no
                            // separator added.
                            if (!string.IsNullOrEmpty(userid))
                                result = result + MillepatPortingFunctionUtils.getDescrizioneEstesaDpc(minsan, userid, _backEnd);
                        }
                        break;
                    case DettaglioFarmaco.P_TEST_MON_DIARIO:
                        if (null != f.TestoMonografia)
                            result = f.TestoMonografia.Id;
                        break;
                    case DettaglioFarmaco.P_COMPOSIZIONE:
                        result = f.Composizione;
                        break;
                    case DettaglioFarmaco.P_COD_PART:
                        result = f.CodiceParticolarita;
                        break;
                    case DettaglioFarmaco.P_PART:
                        result = f.Particolarita;
                        break;
                    case DettaglioFarmaco.P_PRESCRIV_ID_F:
                        if (null != f.Prescrivibile)
                            result = f.Prescrivibile.Id;
                        break;
                    case DettaglioFarmaco.P_DESCR_NOTA_CONFERMA_SPECIALE_STR:
                        if (null != f.NotaSsn)
                            result = f.NotaSsn.DettaglioConferma;
                        break;
                    case DettaglioFarmaco.P_DESCR_PART_DIARIO:
                        result = f.DettaglioParticolarita;
                        break;
                    case DettaglioFarmaco.P_OUTPUT_CODA:
                    default:
                        break;
                }
            }
            // Cases with only a break, and the default, fall through to here with string.Empty.
            return result;
        }

        #region cncpf

        /// <summary>
        /// Finds the patient by fiscal code among the patients of the user idUtente and returns
        /// "surname|name", for example "A|B".
        /// </summary>
        public static string GetNominativoPazienteByCodiceFiscale(Beans.Interface.IIdMw idUtente, string codiceFiscale, Utility.DBConnectionParams backEnd)
        {
            MilleBridge.Adapter.Interface.IPatientAdapter<IPaziente> pazienteAdapter = new MilleBridge.Adapter.PazienteAdapter(backEnd);
            IPaziente paz = pazienteAdapter.GetPatientFromCF(idUtente.IdStr, codiceFiscale);
            string result = string.Empty;
            if (paz != null)
            {
                if (!String.IsNullOrEmpty(paz.Cognome))
                    result += paz.Cognome;
                // The name is appended only after a non-empty surname. A patient with only a name
                // therefore returns string.Empty, and one with only a surname returns the surname
                // without a pipe.
                if (!String.IsNullOrEmpty(result))
                    if (!String.IsNullOrEmpty(paz.Nome))
                        result = result + "|" + paz.Nome;
            }
            return result;
        }

        /// <summary>
        /// Same fiscal-code lookup, but returns the patient's hexadecimal IdMw (IdEsa);
        /// string.Empty when not found.
        /// </summary>
        public static string GetIdPazienteByCodiceFiscale(Beans.Interface.IIdMw idUtente, string codiceFiscale, Utility.DBConnectionParams backEnd)
        {
            MilleBridge.Adapter.Interface.IPatientAdapter<IPaziente> pazienteAdapter = new MilleBridge.Adapter.PazienteAdapter(backEnd);
            IPaziente paz = pazienteAdapter.GetPatientFromCF(idUtente.IdStr, codiceFiscale);
            string result = string.Empty;
            if (paz != null)
            {
                result = paz.IdMw.IdEsa;
            }
            return result;
        }

        /// <summary>
        /// Fetches by IdMw string and casts to the concrete Paziente. A null from the adapter is
        /// returned as null, and GetIdTitolareFromIdPaziente dereferences that result.
        /// </summary>
        public static Beans.Paziente GetPaziente(Beans.Interface.IIdMw idPaziente, Utility.DBConnectionParams _backEnd)
        {
            MilleBridge.Adapter.Interface.IPatientAdapter<IPaziente> pazienteAdapter = new MilleBridge.Adapter.PazienteAdapter(_backEnd);
            IPaziente paz = pazienteAdapter.GetPatientFromId(idPaziente.IdStr);
            return (Paziente)paz;
        }

        /// <summary>
        /// Projects each patient problem to a Nosologico that keeps only the ICD-9 code and the
        /// description. Any exception is logged and turned into a null result, not an empty list.
        /// </summary>
        public static List<Beans.Nosologico> GetProblemiPaziente(Beans.Interface.IIdMw codicePaziente, Utility.DBConnectionParams _backEnd)
        {
            try
            {
                MilleBridge.Adapter.Interface.IProblemaPrescrAdapter<Problema> problemaPrescrAdapter = new MilleBridge.Adapter.ProblemaPrescrAdapter(_backEnd);

                List<Problema> problems = problemaPrescrAdapter.GetProblemiByPatient(false, codicePaziente.IdStr, null, false, true, false, true);

                List<Beans.Nosologico> problemsToReturn = new List<Nosologico>();
                foreach (Problema p in problems)
                {
                    Nosologico ns = new Nosologico();
                    ns.Codice = p.Icd9;
                    ns.Descrizione = p.Descrizione;
                    problemsToReturn.Add(ns);
                }
                return problemsToReturn;
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
                return null;
            }
        }

        /// <summary>
        /// Ritorna il professionista con timbro, titolari associati e struttura sanitaria
        /// </summary>
        /// <param name="id">IdMw del professionista</param>
        /// <param name="backEnd">DBConnectionParams con ConnectionString e DBMS</param>
        /// <returns></returns>
        public static Beans.User GetProfessionista(Beans.IdMwUser id, Utility.DBConnectionParams backEnd)
        {
            try
            {
                // Loads the professional by id and adds derived data: the associated holders'
                // fiscal codes, the health-facility code, six prescription-stamp lines and the
                // substitute flag. Errors are logged and rethrown with "throw;", which keeps the
                // original stack trace.
                MilleBridge.Adapter.Interface.IUserAdapter<IUser> userAdapter = new MilleBridge.Adapter.UserAdapter(backEnd);
                IUser found = userAdapter.GetUserFromId(id.IdStr);
                Beans.User user = (User)found;
                // Credentials are blanked on the returned object, so callers such as Connetti
                // never hand the stored password onward.
                user.Username = string.Empty;
                user.Password = string.Empty;
                // ToTitleCase leaves all-uppercase words unchanged, so the name is lower-cased
                // first: "DE ROSSI" becomes "De Rossi" under the current culture.
                if (!string.IsNullOrEmpty(user.Nome))
                    user.Nome = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(user.Nome.ToLower());
                // Only holders other than the user and of type ProfessionistaAssociato contribute
                // their fiscal code to TitolariAssociati.
                List<IUser> titolari = userAdapter.GetTitolariACuiSonoAssociato(id);
                List<string> codiciFiscaliTitolari = new List<string>();
                foreach (IUser titolare in titolari)
                {
                    if (titolare.IdMw.IdStr == id.IdStr)
                        continue;
                    if (titolare.Tipo != TipoUtente.ProfessionistaAssociato)
                        continue;
                    codiciFiscaliTitolari.Add(((IPdsUser)titolare).CodiceFiscale);
                }
                user.TitolariAssociati = codiciFiscaliTitolari;
                // Only users with a StrutturaSanitaria contract get a facility code, read from
                // their own options. Everyone else gets string.Empty, not null.
                if (user.Contratto.Equals(TipoContratto.StrutturaSanitaria))
                {
                    string codiceStruttura = get_opzione(TipoOpzione.Assistito, id.IdStr, "cod_struttura_sanitaria", backEnd);
                    user.CodiceStrutturaSanitaria = codiceStruttura;
                }
                else
                {
                    user.CodiceStrutturaSanitaria = string.Empty;
                }
                // Each stamp line is a separate get_opzione call, so loading a professional runs
                // six option queries here. A missing line becomes string.Empty.
                Timbro timbro = new Timbro();
                timbro.Riga1 = get_opzione(TipoOpzione.Assistito, id.IdStr, "timbro_riga1", backEnd);
                timbro.Riga2 = get_opzione(TipoOpzione.Assistito, id.IdStr, "timbro_riga2", backEnd);
                timbro.Riga3 = get_opzione(TipoOpzione.Assistito, id.IdStr, "timbro_riga3", backEnd);
                timbro.Riga4 = get_opzione(TipoOpzione.Assistito, id.IdStr, "timbro_riga4", backEnd);
                timbro.Riga5 = get_opzione(TipoOpzione.Assistito, id.IdStr, "timbro_riga5", backEnd);
                timbro.Riga6 = get_opzione(TipoOpzione.Assistito, id.IdStr, "timbro_riga6", backEnd);
                user.TimbroRicetta = timbro;
                // Defaults to true. Only an Operatore whose no_credenziali option is exactly "1"
                // is marked as not registered.
                user.IsSostitutoCensitoAsl = true;
                if (user.Tipo == TipoUtente.Operatore)
                {
                    user.IsSostitutoCensitoAsl = !(get_opzione(TipoOpzione.Assistito, id.IdStr, "no_credenziali", backEnd) == "1");
                }
                return user;
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
                throw;
            }
        }

        #endregion cncpf


        #region MilleDB

        /// <summary>
        /// Returns the patient's tests with their request and execution dates normalised, the
        /// expense origin resolved and the quantity set to 1. On any exception it logs and returns
        /// null.
        /// </summary>
        public static List<Beans.Accertamento> GetAccertamentiPaziente(Beans.Interface.IIdMw codicePaziente, bool SoloOdierni, bool escludi_acc_figli, string stampabili, string codice_accertamento, DateTime? filtro_data, Utility.DBConnectionParams _backEnd)
        {
            if (logger.IsDebugEnabled)
                logger.Debug("DAO.MillepatPorting.GetAccertamentiPaziente(string codicePaziente, bool SoloOdierni, bool escludi_acc_figli, string codice_accertamento, DBConnectionParams _backEnd)");
            try
            {
                MilleBridge.Adapter.Interface.IAccertamentoPrescrAdapter<Accertamento> adapter = new MilleBridge.Adapter.AccertamentoPrescrAdapter(_backEnd);
                DateTime? dateOdierne = null;
                // "Only today" is expressed as the current moment minus one day, time included,
                // not yesterday's midnight. The static GetTerapiePaziente truncates its date; this
                // method does not.
                if (SoloOdierni)
                    dateOdierne = DateTime.Now.AddDays(-1);
                List<string> codice_acc = null;
                if (!String.IsNullOrEmpty(codice_accertamento))
                {
                    codice_acc = new List<string>();
                    codice_acc.Add(codice_accertamento);
                }
                // Any non-empty stampabili value simply switches the printable filter on; its
                // content is not used.
                bool use_stampabili = !String.IsNullOrEmpty(stampabili);

                List<Accertamento> accertamenti = adapter.GetAccertamenti(codicePaziente.IdStr, dateOdierne, filtro_data, codice_acc, escludi_acc_figli, use_stampabili, false);
                List<Accertamento> accertamenti_to_return = new List<Accertamento>();

                // A null list from the adapter gives an empty result, not null.
                if (accertamenti != null)
                {
                    foreach (Accertamento a in accertamenti)
                    {
                        // The dates come from separate adapter calls per test and are cut to
                        // midnight. Dates in year 1900 or earlier are kept exactly as returned.
                        a.DataRichiesta = adapter.GetDataRichiesta(a);
                        if (a.DataRichiesta != null)
                            if (a.DataRichiesta.Value.Year > 1900)
                                a.DataRichiesta = new DateTime(a.DataRichiesta.Value.Year, a.DataRichiesta.Value.Month, a.DataRichiesta.Value.Day);
                        a.DataEsecuzione = adapter.GetDataEsecuzione(a);
                        if (a.DataEsecuzione != null)
                            if (a.DataEsecuzione.Value.Year > 1900)
                                a.DataEsecuzione = new DateTime(a.DataEsecuzione.Value.Year, a.DataEsecuzione.Value.Month, a.DataEsecuzione.Value.Day);
                        // OrigineSpesa is replaced by its resolved form, converted with ToString
                        // and lower-cased.
                        a.OrigineSpesa = adapter.GetOrigineSpesaIndotto(a.OrigineSpesa).ToString();
                        if (!string.IsNullOrEmpty(a.OrigineSpesa))
                            a.OrigineSpesa = a.OrigineSpesa.ToLower();
                        // Quantity is forced to 1 for every returned test, whatever the adapter
                        // loaded.
                        a.Quantita = 1;
                        accertamenti_to_return.Add(a);
                    }
                }
                return accertamenti_to_return;
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
                // Returning null here differs from the empty list returned when nothing is found,
                // so callers must check both.
                return null;
            }
        }

        /// <summary>
        /// Ritorna la lista delle allergie di un paziente
        /// </summary>
        /// <param name="codicePaziente">IdMw del Paziente</param>
        /// <param name="soloEvidenze">Filtra o no in base alle evidenze</param>
        /// <param name="_backEnd">DBConnectionParams con ConnectionString e DBMS</param>
        /// <returns></returns>
        public static List<Beans.Allergia> GetListaAllergie(Beans.Interface.IIdMw codicePaziente, bool soloEvidenze, Utility.DBConnectionParams _backEnd)
        {
            // Merges allergies and intolerances into one Allergia list. Allergies come first; each
            // intolerance is then copied field by field into a new Allergia built from its
            // CodiceTipo. Errors give null.
            if (logger.IsDebugEnabled)
                logger.Debug("DAO.MillepatPorting.GetListaAllergie(string codicePaziente, bool soloEvidenze, DBConnectionParams _backEnd)");
            try
            {
                MilleBridge.Adapter.Interface.IAllergiaAdapter<Allergia> allergiaAdapter = new MilleBridge.Adapter.AllergiaAdapter(_backEnd);
                MilleBridge.Adapter.Interface.IIntolleranzaAdapter<Intolleranza> intolleranzaAdapter = new MilleBridge.Adapter.IntolleranzeAdapter(_backEnd);

                // The last argument is true for allergies and false for intolerances; both honour
                // soloEvidenze.
                List<Allergia> allergie_to_return = allergiaAdapter.GetAllergieByPatient(codicePaziente.IdStr, null, soloEvidenze, true);
                List<Intolleranza> intolleranze_to_return = intolleranzaAdapter.GetIntolleranzeByPatient(codicePaziente.IdStr, null, soloEvidenze, false);

                foreach (Intolleranza i in intolleranze_to_return)
                {
                    Allergia a = new Allergia(i.CodiceTipo);
                    a.Id = i.Id;
                    a.DataInizio = i.DataInizio;
                    a.DataAggiornamento = i.DataAggiornamento;
                    a.IdPazienteMw = i.IdPazienteMw;
                    a.IdMedico = i.IdMedico;
                    a.Codice = i.Codice;
                    a.Descrizione = i.Descrizione;
                    a.CodiceAtc = i.CodiceAtc;
                    a.CodicePa = i.CodicePa;
                    a.Reazione = i.Reazione;
                    a.Rilevante = i.Rilevante;
                    allergie_to_return.Add(a);
                }

                return allergie_to_return;
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
                return null;
            }
        }

        /// <summary>
        /// Ritorna la lista delle rilevazioni di altezza di un paziente
        /// </summary>
        /// <param name="codicePaziente">IdMw del Paziente</param>
        /// <param name="_backEnd">DBConnectionParams con ConnectionString e DBMS</param>
        /// <returns></returns>
        public static List<Altezza> GetListaRilevazioniAltezza(Beans.Interface.IIdMw codicePaziente, Utility.DBConnectionParams _backEnd)
        {
            // Height readings with their execution dates truncated to midnight when the year is
            // after 1900. An adapter or loop failure returns null.
            if (logger.IsDebugEnabled)
                logger.Debug("DAO.MillepatPorting.GetListaRilevazioniAltezza(string codicePaziente, DBConnectionParams _backEnd)");
            try
            {
                MilleBridge.Adapter.MisureAdapter misuraAdapter = new MilleBridge.Adapter.MisureAdapter(_backEnd);
                List<Altezza> entityForReturn = misuraAdapter.GetAltezzeByPatient(codicePaziente.IdStr, null, true);
                foreach (Altezza al in entityForReturn)
                {
                    if (al.DataEsecuzione != null)
                        if (al.DataEsecuzione.Value.Year > 1900)
                            al.DataEsecuzione = new DateTime(al.DataEsecuzione.Value.Year, al.DataEsecuzione.Value.Month, al.DataEsecuzione.Value.Day);

                }
                return entityForReturn;
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
                return null;
            }
        }

        /// <summary>
        /// Ritorna la lista delle Esenzioni di un paziente
        /// </summary>
        /// <param name="codicePaziente">IdMw del paziente</param>
        /// <param name="regione">Codice della regione</param>
        /// <param name="_backEnd">DBConnectionParams con ConnectionString e DBMS</param>
        /// <returns></returns>
        public static List<Esenzione> GetListaEsenzioni(Beans.Interface.IIdMw codicePaziente, string regione, Utility.DBConnectionParams _backEnd)
        {
            // Exemptions for the patient. When a region is given, each one gets a CodiceEsterno
            // converted from the internal code by codice_esenzione_sylenor_to_regionale.
            if (logger.IsDebugEnabled)
                logger.Debug("DAO.MillepatPorting.GetListaEsenzioni(string codicePaziente, string regione, DBConnectionParams _backEnd)");
            try
            {
                MilleBridge.Adapter.Interface.IEsenzioniPrescrAdapter<Esenzione> esenzioneAdapter = new MilleBridge.Adapter.EsenzioniPrescrAdapter(_backEnd);
                List<Esenzione> entityForReturn = esenzioneAdapter.GetEsenzioniByPatient(codicePaziente.IdStr, null, true, false);
                foreach (Esenzione es in entityForReturn)
                {
                    // Without a region the CodiceEsterno values are left exactly as the adapter
                    // filled them.
                    if (!string.IsNullOrEmpty(regione))
                    {
                        es.CodiceEsterno = Sylenor.Sylenor.codice_esenzione_sylenor_to_regionale(es.Codice, regione, null);
                    }
                }
                return entityForReturn;
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
                return null;
            }
        }

        /// <summary>
        /// Ritorna la lista delle prescrizioni di BMI di un paziente
        /// </summary>
        /// <param name="codicePaziente">IdMw Paziente</param>
        /// <param name="_backEnd">DBConnectionParams con ConnectionString e DBMS</param>
        /// <returns></returns>
        public static List<Beans.BMI> GetListaBMI(Beans.Interface.IIdMw codicePaziente, Utility.DBConnectionParams _backEnd)
        {
            // BMI readings, with the same truncation to midnight for dates after 1900 and null on
            // error.
            if (logger.IsDebugEnabled)
                logger.Debug("DAO.MillepatPorting.GetListaBMI(string codicePaziente, DBConnectionParams _backEnd)");
            try
            {
                MilleBridge.Adapter.MisureAdapter misuraAdapter = new MilleBridge.Adapter.MisureAdapter(_backEnd);
                List<Beans.BMI> entityForReturn = misuraAdapter.GetBmiByPatient(codicePaziente.IdStr, null, true);
                foreach (Beans.BMI bmi in entityForReturn)
                {
                    if (bmi.DataEsecuzione != null)
                        if (bmi.DataEsecuzione.Value.Year > 1900)
                            bmi.DataEsecuzione = new DateTime(bmi.DataEsecuzione.Value.Year, bmi.DataEsecuzione.Value.Month, bmi.DataEsecuzione.Value.Day);

                }
                return entityForReturn;
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
                return null;
            }
        }

        /// <summary>
        /// Ritorna la lista delle prescrizioni di Glicemia di un paziente
        /// </summary>
        /// <param name="codicePaziente">IdMw del Paziente</param>
        /// <param name="_backEnd">DBConnectionParams con ConnectionString e DBMS</param>
        /// <returns></returns>
        public static List<Beans.Glicemia> GetListaRilevamentiGlicemia(Beans.Interface.IIdMw codicePaziente, Utility.DBConnectionParams _backEnd)
        {
            // Blood-glucose readings, normalised like the other measurement lists.
            if (logger.IsDebugEnabled)
                logger.Debug("DAO.MillepatPorting.GetListaRilevamentiGlicemia(string codicePaziente, DBConnectionParams _backEnd)");
            try
            {
                MilleBridge.Adapter.MisureAdapter misuraAdapter = new MilleBridge.Adapter.MisureAdapter(_backEnd);
                List<Beans.Glicemia> entityForReturn = misuraAdapter.GetGlicemieByPatient(codicePaziente.IdStr, null, true);
                foreach (Beans.Glicemia glicemia in entityForReturn)
                {
                    if (glicemia.DataEsecuzione != null)
                        if (glicemia.DataEsecuzione.Value.Year > 1900)
                            glicemia.DataEsecuzione = new DateTime(glicemia.DataEsecuzione.Value.Year, glicemia.DataEsecuzione.Value.Month, glicemia.DataEsecuzione.Value.Day);

                }
                return entityForReturn;
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
                return null;
            }
        }

        /// <summary>
        /// Ritorna la lista dei pazienti a seconda dei 4 parametri passati
        /// </summary>
        /// <param name="cognome">Cognome Paziente</param>
        /// <param name="nome">Nome Paziente</param>
        /// <param name="includiRevocati">Parametro booleano per includere o meno i pazienti revocati</param>
        /// <param name="includiDeceduti">Parametro booleano per includere i pazienti deceduti</param>
        /// <param name="maxRows">Massimo numero di elementi ritornati</param>
        /// <param name="titolare">Titolare</param>
        /// <param name="leggiContatti">Parametro per determinare se siamo nella ricerca dei contatti o no</param>
        /// <param name="_backEnd">DBConnectionParams con ConnectionString e DBMS</param>
        /// <returns></returns>
        public static List<Beans.Paziente> GetListaPazienti(string cognome, string nome, bool includiRevocati, bool includiDeceduti, int maxRows, string titolare, bool leggiContatti, Utility.DBConnectionParams _backEnd)
        {
            // Searches patients by name and surname for the given holder and returns them cast to
            // Paziente. Adapter exceptions propagate, since there is no try block.
            MilleBridge.Adapter.Interface.IPatientAdapter<IPaziente> pazienteAdapter = new MilleBridge.Adapter.PazienteAdapter(_backEnd);
            // A maxRows of 0 is passed to the adapter as -1.
            if (maxRows == 0)
                maxRows = -1;
            // The adapter takes exclusion flags, so the include flags are inverted. For example,
            // includiRevocati false asks it to leave revoked patients out.
            List<IPaziente> pazienti = pazienteAdapter.SearchPatient(nome, cognome, maxRows, !includiRevocati, !includiDeceduti, titolare);
            List<Beans.Paziente> pazientiForReturn = new List<Paziente>();
            foreach (IPaziente p in pazienti)
            {
                pazientiForReturn.Add((Paziente)p);
            }
            return pazientiForReturn;
        }

        /// <summary>
        /// Ritorna la lista dei nosologici che corrispondono al filtro
        /// </summary>
        /// <param name="filtro">Filtro per la ricerca</param>
        /// <param name="backend">DBConnectionParams con ConnectionString e DBMS</param>
        /// <returns></returns>
        public static List<Beans.Nosologico> GetNosologici(string filtro, Utility.DBConnectionParams backend)
        {
            // Searches the problem catalogue by name and projects each entry to a code and
            // description pair. There is no error handling here.
            MilleBridge.Adapter.Interface.IProblemaAdapter<ProblemaBase> problemaAdapter = new MilleBridge.Adapter.ProblemaBaseAdapter(backend);
            List<ProblemaBase> problemi = problemaAdapter.GetProblemByName(filtro, false, true);
            List<Beans.Nosologico> problemiReturn = new List<Nosologico>();
            foreach (ProblemaBase p in problemi)
            {
                Nosologico n = new Nosologico()
                {
                    Codice = p.Icd9,
                    Descrizione = p.Descrizione
                };
                problemiReturn.Add(n);
            }
            return problemiReturn;
        }

        /// <summary>
        /// Ritorna la lista dei problemi di un paziente
        /// </summary>
        /// <param name="codicePaziente">IdMw del Paziente</param>
        /// <param name="soloEvidenze">Filtra i soli problemi in evidenza</param>
        /// <param name="soloAttivi">Filtra i soli problemi attivi</param>
        /// <param name="_backEnd">DBConnectionParams con ConnectionString e DBMS</param>
        /// <returns></returns>
        public static List<Beans.Problema> GetListaProblemi(Beans.Interface.IIdMw codicePaziente, bool soloEvidenze, bool soloAttivi, Utility.DBConnectionParams _backEnd)
        {
            if (logger.IsDebugEnabled)
                logger.Debug("DAO.MillepatPorting.GetListaProblemiAperti(string codicePaziente, DBConnectionParams _backEnd)");
            try
            {
                MilleBridge.Adapter.Interface.IProblemaPrescrAdapter<Problema> problemaPrescrAdapter = new MilleBridge.Adapter.ProblemaPrescrAdapter(_backEnd);
                // Unlike GetProblemiPaziente, this passes the caller's evidence and active filters
                // and returns the full Problema objects.
                List<Problema> problemi = problemaPrescrAdapter.GetProblemiByPatient(false, codicePaziente.IdStr, null, soloEvidenze, soloAttivi, true, true);
                foreach (Problema p in problemi)
                {
                    // Id is overwritten with IdProblemaMw, so callers see the middleware problem
                    // id in Id.
                    p.Id = p.IdProblemaMw;
                }
                return problemi;
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
                return null;
            }
        }

        /// <summary>
        /// Ritorna la lista delle prescrizioni di Pressione di un paziente
        /// </summary>
        /// <param name="codicePaziente">IdMw Paziente</param>
        /// <param name="_backEnd">DBConnectionParams con ConnectionString e DBMS</param>
        /// <returns></returns>
        public static List<Beans.MisurePressione> GetListaRilevamentiPressione(Beans.Interface.IIdMw codicePaziente, Utility.DBConnectionParams _backEnd)
        {
            if (logger.IsDebugEnabled)
                logger.Debug("DAO.MillepatPorting.GetListaRilevamentiPressione(string codicePaziente, DBConnectionParams _backEnd)");
            try
            {
                // Blood-pressure readings, with dates after 1900 cut to midnight; null on error.
                MilleBridge.Adapter.Interface.IPressioneAdapter<MisurePressione> pressioneAdapter = new MilleBridge.Adapter.PressioneAdapter(_backEnd);
                List<Beans.MisurePressione> entityForReturn = pressioneAdapter.GetPressioneByPatient(codicePaziente.IdStr, null, true);
                foreach (Beans.MisurePressione pressione in entityForReturn)
                {
                    if (pressione.DataEsecuzione != null)
                        if (pressione.DataEsecuzione.Value.Year > 1900)
                            pressione.DataEsecuzione = new DateTime(pressione.DataEsecuzione.Value.Year, pressione.DataEsecuzione.Value.Month, pressione.DataEsecuzione.Value.Day);

                }
                return entityForReturn;
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
                return null;
            }
        }

        /// <summary>
        /// Ritorna la lista delle prescrizioni di peso di un paziente
        /// </summary>
        /// <param name="codicePaziente">IdMw del Paziente</param>
        /// <param name="_backEnd">DBConnectionParams con ConnectionString e DBMS</param>
        /// <returns></returns>
        public static List<Beans.Peso> GetListaRilevazioniPeso(Beans.Interface.IIdMw codicePaziente, Utility.DBConnectionParams _backEnd)
        {
            if (logger.IsDebugEnabled)
                logger.Debug("DAO.MillepatPorting.GetListaRilevazioniPeso(string codicePaziente, DBConnectionParams _backEnd)");
            try
            {
                // Weight readings, normalised in the same way; null on error.
                MilleBridge.Adapter.MisureAdapter misuraAdapter = new MilleBridge.Adapter.MisureAdapter(_backEnd);
                List<Beans.Peso> entityForReturn = misuraAdapter.GetMisurePesoByPatient(codicePaziente.IdStr, null, true);
                foreach (Beans.Peso p in entityForReturn)
                {
                    if (p.DataEsecuzione != null)
                        if (p.DataEsecuzione.Value.Year > 1900)
                            p.DataEsecuzione = new DateTime(p.DataEsecuzione.Value.Year, p.DataEsecuzione.Value.Month, p.DataEsecuzione.Value.Day);

                }
                return entityForReturn;
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
                return null;
            }
        }

        /// <summary>
        /// Instance variant that takes the patient id as a plain string and returns therapies for
        /// both date arguments null. Each therapy is enriched with the regional-register flag, a
        /// dot-decimal price and a midnight prescription date.
        /// </summary>
        public List<Terapia> GetTerapiePaziente(string codicePaziente, bool SoloContinuativi, Utility.DBConnectionParams _backEnd, IIdMw user)
        {
            if (logger.IsDebugEnabled)
                logger.Debug("DAO.MillepatPorting.GetListaRilevamentiPressione(string codicePaziente, DBConnectionParams _backEnd)");
            try
            {
                MilleBridge.Adapter.Interface.ITerapiaAdapter<Terapia> terapiaAdapter = new MilleBridge.Adapter.TerapiaAdapter(_backEnd);
                DateTime? dateOdierne = null;
                List<Terapia> entityForReturn = terapiaAdapter.GetTerapieByPatient(codicePaziente, dateOdierne, dateOdierne, SoloContinuativi, true);
                List<Terapia> tListOutput = new List<Terapia>();
                foreach (Terapia tr in entityForReturn)
                {
                    // One get_dettaglio_farmaco call per therapy, each loading the drug again. The
                    // flag is true only when the result is exactly "1". The user's IdStr is what
                    // the register description receives.
                    tr.RegistroAsl = get_dettaglio_farmaco(DettaglioFarmaco.GDF_FLAG_REGIONALE, tr.CodiceMinsan, user.IdStr, _backEnd) == "1";
                    // Decimal commas become dots, for example "12,50" becomes "12.50".
                    if (!string.IsNullOrEmpty(tr.Prezzo))
                        tr.Prezzo = tr.Prezzo.Replace(",", ".");
                    // Here the prescription date is truncated whatever its year, unlike the
                    // measurement lists, which check for years after 1900.
                    if (tr.DataPrecrizione != null)
                        tr.DataPrecrizione = new DateTime(tr.DataPrecrizione.Value.Year, tr.DataPrecrizione.Value.Month, tr.DataPrecrizione.Value.Day);

                    tListOutput.Add(tr);
                }
                return tListOutput;
            }
            catch (Exception ex)
            {
                // Errors are logged with this instance as the message and the method returns null.
                logger.Error(this, ex);
                return null;
            }
        }

        /// <summary>
        /// Ritorna la lista delle terapie di un paziente
        /// </summary>
        /// <param name="codicePaziente">IdMw del Paziente</param>
        /// <param name="SoloContinuativi">Filtro per ritornare solo le continuative</param>
        /// <param name="SoloOdierni">Filtro per il giorno</param>
        /// <param name="_backEnd">DBConnectionParams con ConnectionString e DBMS</param>
        /// <returns></returns>
        public static List<Beans.Terapia> GetTerapiePaziente(Beans.Interface.IIdMw codicePaziente, bool SoloContinuativi, bool SoloOdierni, Utility.DBConnectionParams _backEnd)
        {
            // Static variant keyed by IdMw. SoloOdierni turns into yesterday's date at midnight as
            // the first date argument; adapter results are returned unchanged.
            if (logger.IsDebugEnabled)
                logger.Debug("DAO.MillepatPorting.GetTerapiePaziente(string codicePaziente, bool SoloContinuativi, bool SoloOdierni, DBConnectionParams _backEnd)");
            try
            {
                MilleBridge.Adapter.Interface.ITerapiaAdapter<Terapia> terapiaAdapter = new MilleBridge.Adapter.TerapiaAdapter(_backEnd);
                DateTime? dateOdierne = null;
                if (SoloOdierni)
                {
                    dateOdierne = DateTime.Now.AddDays(-1);
                    // Truncation drops the time, so a call at 15:30 passes midnight of the
                    // previous day.
                    dateOdierne = new DateTime(dateOdierne.Value.Year, dateOdierne.Value.Month, dateOdierne.Value.Day);
                }
                List<Terapia> entityForReturn = terapiaAdapter.GetTerapieByPatient(codicePaziente.IdStr, dateOdierne, null, SoloContinuativi, true);
                return entityForReturn;
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
                return null;
            }
        }

        /// <summary>
        /// Ritorna la lista dei PPIP eseguiti dall'utente, domiciliari o no
        /// </summary>
        /// <param name="DataDa">Data da cui prendere data di esecuzione prestazioni PPIP</param>
        /// <param name="DataA">Data a cui prendere data di esecuzione prestazioni PPIP</param>
        /// <param name="UserIdMw">User Id Mw dell'esecutore</param>
        /// <param name="extract_opt">Stato ricerca PPIP</param>
        /// <param name="domiciliari">Se true ritorna solo le prestazioni domiciliari, altrimenti le esclude</param>
        /// <param name="_backEnd">DBConnectionParams con ConnectionString e DBMS</param>
        /// <returns></returns>
        public static List<Beans.PPIP> GetListaPPIP(DateTime DataDa, DateTime DataA, Beans.Interface.IIdMw UserIdMw, int extract_opt, bool domiciliari, Utility.DBConnectionParams _backEnd)
        {
            // Builds PPIP rows for the user over the date range. In home mode only the nine listed
            // service codes are fetched, as kind "P", and each gets a Tipologia. Otherwise every
            // code except those nine is returned with Tipologia Riabilitazione.
            List<Beans.PPIP> entityForReturn = new List<Beans.PPIP>();
            if (domiciliari)
            {
                // These nine codes define the home services. The same set appears in the switch
                // below and in the exclusion list of the other branch, so the three must change
                // together.
                List<string> filtro = new List<String>();
                filtro.Add("0000024");
                filtro.Add("0000197");
                filtro.Add("0000198");
                filtro.Add("0000199");
                filtro.Add("0000201");
                filtro.Add("0000195");
                filtro.Add("0000196");
                filtro.Add("0000023");
                filtro.Add("0000200");
                // The range is widened by one minute before DataDa and one day after DataA. A
                // DataA at midnight therefore also covers that whole day.
                List<Beans.PPIP> appoggio = GetListaPPIPbyEsecutore(DataDa.AddMinutes(-1), DataA.AddDays(1), UserIdMw, extract_opt, filtro, "P", _backEnd);
                foreach (Beans.PPIP p in appoggio)
                {
                    Beans.PPIP entity = new Beans.PPIP();
                    entity.IdPaziente = p.IdPaziente;
                    // The returned IdPrestazioneOvisita is the record id in hex form, while Codice
                    // keeps the service code. DisattivaPPIP expects that hex id back.
                    entity.IdPrestazioneOvisita = Utils.ConvertToHex(p.Id);
                    entity.DataEffettuazione = p.DataEffettuazione;
                    entity.Nota = p.Nota;
                    entity.Tipologia = Tipologia.Riabilitazione;

                    // Riabilitazione is set just above as the default, so a code outside the
                    // switch keeps it.
                    switch (p.IdPrestazioneOvisita)
                    {
                        case "0000024":
                        case "0000197":
                        case "0000198":
                        case "0000199":
                        case "0000201":
                            entity.Tipologia = Tipologia.Riabilitazione;
                            break;
                        case "0000195":
                            entity.Tipologia = Tipologia.Prevenzione;
                            break;
                        case "0000196":
                            entity.Tipologia = Tipologia.TestDiagnostici;
                            break;
                        case "0000023":
                        case "0000200":
                            entity.Tipologia = Tipologia.Assistenza;
                            break;
                    }

                    entity.Stato = p.Stato;
                    entity.NomePrestazione = p.Descrizione;
                    entity.Codice = p.IdPrestazioneOvisita;
                    entityForReturn.Add(entity);
                }
            }
            else
            {
                // Without a code filter or kind, every PPIP executed by the user in the window
                // comes back. The home codes are dropped in the loop.
                List<Beans.PPIP> appoggio = GetListaPPIPbyEsecutore(DataDa.AddMinutes(-1), DataA.AddDays(1), UserIdMw, extract_opt, null, null, _backEnd);
                foreach (Beans.PPIP p in appoggio)
                {
                    // "continue" inside the switch skips to the next PPIP, leaving the home
                    // services out of this list.
                    switch (p.IdPrestazioneOvisita)
                    {
                        case "0000024":
                        case "0000197":
                        case "0000198":
                        case "0000199":
                        case "0000201":
                        case "0000195":
                        case "0000196":
                        case "0000023":
                        case "0000200":
                            continue;
                    }

                    Beans.PPIP entity = new Beans.PPIP();

                    {
                        entity.IdPaziente = p.IdPaziente;
                        entity.IdPrestazioneOvisita = Utils.ConvertToHex(p.Id);
                        entity.DataEffettuazione = p.DataEffettuazione;
                        entity.Nota = p.Nota;
                        // Non-home rows are always tagged Riabilitazione; no mapping by code is
                        // done here.
                        entity.Tipologia = Tipologia.Riabilitazione;
                        entity.Stato = p.Stato;
                        entity.NomePrestazione = p.Descrizione;
                        entity.Codice = p.IdPrestazioneOvisita;
                        entityForReturn.Add(entity);
                    }
                }

            }
            return entityForReturn;
        }

        /// <summary>
        /// Records a status text on one PPIP: the hex id from GetListaPPIP is converted back with
        /// esa2string, the record is loaded for the patient, Stato is set to the comment and the
        /// record is saved through Insert. Errors are logged and rethrown.
        /// </summary>
        public static void DisattivaPPIP(Beans.Interface.IIdMw idPaziente, string IdIprestazione, string commento, Utility.DBConnectionParams _backEnd)
        {
            if (logger.IsDebugEnabled)
                logger.Debug("DAO.MillepatPorting.DisattivaPPIP");
            try
            {
                MilleBridge.Adapter.Interface.IPpipPrescrAdapter<PPIP> ppipAdapter = new MilleBridge.Adapter.PpipPrescrAdapter(_backEnd);
                string idPpip = Utility.GenericUtils.esa2string(IdIprestazione);
                PPIP p = ppipAdapter.GetPpipByID(idPaziente, idPpip);
                // After this, Stato is non-empty, so the PPIP drops out of extract_opt 0 listings
                // and appears in extract_opt 1 listings.
                p.Stato = commento;
                List<PPIP> PpipList = new List<PPIP>() { p };
                ppipAdapter.Insert(PpipList, false);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                throw;
            }
        }

        public static List<Beans.Visita> GetListaPPIPAdiADpAttive(DateTime DataDa, DateTime DataA, Beans.Interface.IIdMw UserIdMw, int extract_opt, Utility.DBConnectionParams _backEnd, List<string> filtro)
        {
            if (logger.IsDebugEnabled)
                logger.Debug("DAO.MillepatPorting.GetListaPPIPAdiADpAttive");
            List<Beans.Visita> entityForReturn = new List<Beans.Visita>();
            try
            {
                // Same widened window and kind "P" as GetListaPPIP, but the caller chooses the
                // code filter. Rows are returned as Visita objects, with the status copied into
                // Nota.
                List<Beans.PPIP> appoggio = GetListaPPIPbyEsecutore(DataDa.AddMinutes(-1), DataA.AddDays(1), UserIdMw, extract_opt, filtro, "P", _backEnd);
                foreach (Beans.PPIP p in appoggio)
                {
                    Beans.Visita entity = new Beans.Visita();
                    entity.IdPaziente = p.IdPaziente;
                    entity.IdPrestazioneOvisita = Utils.ConvertToHex(p.Id);
                    entity.DataEffettuazione = p.DataEffettuazione;
                    entity.Tipologia = Tipologia.Riabilitazione;
                    // Same code-to-Tipologia mapping as GetListaPPIP, with Riabilitazione for
                    // codes outside it.
                    switch (p.IdPrestazioneOvisita)
                    {
                        case "0000024":
                        case "0000197":
                        case "0000198":
                        case "0000199":
                        case "0000201":
                            entity.Tipologia = Tipologia.Riabilitazione;
                            break;
                        case "0000195":
                            entity.Tipologia = Tipologia.Prevenzione;
                            break;
                        case "0000196":
                            entity.Tipologia = Tipologia.TestDiagnostici;
                            break;
                        case "0000023":
                        case "0000200":
                            entity.Tipologia = Tipologia.Assistenza;
                            break;
                    }
                    entity.Nota = p.Stato;
                    entity.NomePrestazione = p.Descrizione;
                    entityForReturn.Add(entity);
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged. Rows added before the failure are still returned, so an
                // exception can yield a partial list.
                logger.Error(ex);
            }
            return entityForReturn;
        }

        /// <summary>
        /// Ritorna la lista delle vaccinazioni di un paziente
        /// </summary>
        /// <param name="codicePaziente">IdMw del Paziente</param>
        /// <param name="Eseguite">Filtro che s epassato a true ritorna le sole eseguite</param>
        /// <param name="_backEnd">DBConnectionParams con ConnectionString e DBMS</param>
        /// <param name="codiceRegione">Codice della regione per la categoria rischio</param>
        /// <returns></returns>
        public static List<Beans.Vaccino> GetListaVaccinazioni(Beans.Interface.IIdMw codicePaziente, bool Eseguite, Utility.DBConnectionParams _backEnd, string codiceRegione)
        {
            if (logger.IsDebugEnabled)
                logger.Debug("DAO.MillepatPorting.GetListaVaccinazioni(String codicePaziente, bool Eseguite, DBConnectionParams _backEnd, string codiceRegione)");
            try
            {
                MilleBridge.Adapter.Interface.IVaccinoAdapter<Vaccino> vaccinoAdapter = new MilleBridge.Adapter.VaccinoAdapter(_backEnd);
                // The flag selects Eseguite when true and Prescritte when false.
                TipoEstrazioneVaccino tipoEstrazione = TipoEstrazioneVaccino.Tutte;
                if (Eseguite)
                    tipoEstrazione = TipoEstrazioneVaccino.Eseguite;
                else
                    tipoEstrazione = TipoEstrazioneVaccino.Prescritte;
                List<Vaccino> entityForReturn = vaccinoAdapter.GetVaccinoByPatient(codicePaziente.IdStr, null, tipoEstrazione);
                foreach (Vaccino v in entityForReturn)
                {
                    // Each vaccine's code is replaced by its ATC code from the adapter.
                    v.CodiceVaccino = vaccinoAdapter.GetAtc(v);
                    // The internal risk-category code is replaced by its regional code. When no
                    // mapping is found it becomes "", so the original code is lost.
                    // GetCodiceRegionaleCategoriaRischio reads TRANSCOD.dbf again for every
                    // vaccine.
                    v.CodiceCatRischio = GetCodiceRegionaleCategoriaRischio(v, codiceRegione);
                }
                return entityForReturn;
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
                return null;
            }
        }

        /// <summary>
        /// Ritorna la tabella di transcodifica letta da TRANSCOD.dbf
        /// </summary>
        /// <param name="mwPath">Cartella del file, se vuota quella dell'applicazione</param>
        /// <returns></returns>
        public static DataTable GetTranscode(string mwPath)
        {
            // Reads TRANSCOD.dbf from mwPath, or from the application base directory when mwPath
            // is empty, into a DataTable. A missing file or a read error gives null.
            DataTable transcode = null;
            try
            {
                if (string.IsNullOrEmpty(mwPath))
                    mwPath = AppDomain.CurrentDomain.BaseDirectory;
                string filePath = System.IO.Path.Combine(mwPath, "TRANSCOD.dbf");
                // A missing file is logged and yields null, and so does a parse exception caught
                // below.
                if (System.IO.File.Exists(filePath))
                    transcode = Utility.ParseDBF.ReadDBF(filePath, false);
                else
                {
                    logger.Error("Transcode.dbf non trovato");
                    transcode = null;
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
            return transcode;
        }

        /// <summary>
        /// Maps a vaccine's internal risk category to the regional code through TRANSCOD. The
        /// result is "" when the table is missing, the region or category is empty, no row matches,
        /// or an error occurs.
        /// </summary>
        public static string GetCodiceRegionaleCategoriaRischio(Vaccino v, string codiceRegione)
        {
            if (logger.IsDebugEnabled)
                logger.Debug("DAO.MillepatPorting.GetCodiceRegionaleCategoriaRischio(Vaccino v, string codiceRegione)");
            String categoriaRischioRegione = "";
            try
            {
                DataTable transcode = GetTranscode("");
                if (transcode != null && !string.IsNullOrEmpty(codiceRegione) && !string.IsNullOrEmpty(v.CodiceCatRischio))
                {
                    // The table type is "RIS_VAC" followed by the region code, for example region
                    // "X1" gives "RIS_VAC X1" without the space, i.e. "RIS_VACX1".
                    string strTipoCod = "RIS_VAC" + codiceRegione;
                    string codiceMW = v.CodiceCatRischio;
                    // Single quotes are doubled so both values stay single literals in the
                    // DataTable.Select expression.
                    DataRow[] dataRows = transcode.Select("TIPO_COD = '" + strTipoCod.Replace("'", "''") + "' AND CODICE_MW = '" + codiceMW.Replace("'", "''") + "'");

                    if (dataRows != null)
                    {
                        // When several rows match, the first row's CODICE_ES wins.
                        if (dataRows.Length > 0)
                            categoriaRischioRegione = dataRows[0]["CODICE_ES"].ToString();
                    }
                    // The table is cleared after each lookup, since it is loaded anew on every
                    // call.
                    transcode.Clear();
                    transcode = null;
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
            return categoriaRischioRegione;
        }

        /// <summary>
        /// Ritorna la lista dei PPIP dell'esecutore visitante
        /// </summary>
        /// <param name="DataDa">Data da cui prendere data di esecuzione prestazioni PPIP</param>
        /// <param name="DataA">Data a cui prendere data di esecuzione prestazioni PPIP</param>
        /// <param name="UserIdMw">User Id Mw dell'esecutore</param>
        /// <param name="extract_opt">Stato ricerca PPIP</param>
        /// <param name="tipoPPIP">Tipo dei PPIP</param>
        /// <param name="_backEnd">DBConnectionParams con ConnectionString e DBMS</param>
        /// <returns></returns>
        public static List<Beans.PPIP> GetListaPPIPbyEsecutore(DateTime DataDa, DateTime DataA, Beans.Interface.IIdMw UserIdMw, int extract_opt, string tipoPPIP, Utility.DBConnectionParams _backEnd)
        {
            // This overload takes the kind as a string, passes null for the code filter to the
            // seven-argument overload, and keeps only rows whose Esecutore equals the user's
            // IdStr. Null on error.
            if (logger.IsDebugEnabled)
                logger.Debug("DAO.MillepatPorting.GetListaPPIPbyEsecutore(DateTime DataDa, DateTime DataA, IdMwUser UserIdMw, int extract_opt, bool domiciliari)");
            try
            {
                List<Beans.PPIP> tutti = GetListaPPIPbyEsecutore(DataDa, DataA, UserIdMw, extract_opt, null, tipoPPIP, _backEnd);
                List<Beans.PPIP> lResult = new List<Beans.PPIP>();
                foreach (Beans.PPIP p in tutti)
                {
                    // The seven-argument overload has already filtered by executor, so this check
                    // keeps the same rows.
                    if (p.Esecutore != UserIdMw.IdStr)
                        continue;
                    lResult.Add(p);
                }
                return lResult;
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// Ritorna la lista dei PPIP del Titolare, è la copia della GetListaPPIPbyEsecutore ma cambia la richiesta al DB
        /// </summary>
        /// <param name="DataDa">Data da cui prendere data di esecuzione prestazioni PPIP</param>
        /// <param name="DataA">Data a cui prendere data di esecuzione prestazioni PPIP</param>
        /// <param name="UserIdMw">User Id mw del Titolare</param>
        /// <param name="extract_opt">Stato ricerca PPIP</param>
        /// <param name="filtro">Codici delle prestazioni da estrarre</param>
        /// <param name="tipoPPIP">Tipo dei PPIP</param>
        /// <param name="_backEnd">DBConnectionParams con ConnectionString e DBMS</param>
        /// <returns></returns>
        public static List<Beans.PPIP> GetListaPPIPbyTitolare(DateTime DataDa, DateTime DataA, Beans.Interface.IIdMw UserIdMw, int extract_opt, List<string> filtro, string tipoPPIP, Utility.DBConnectionParams _backEnd)
        {
            if (logger.IsDebugEnabled)
                logger.Debug("DAO.MillepatPorting.GetListaPPIPbyTitolare(DateTime DataDa, DateTime DataA, IdMwUser UserIdMw, int extract_opt, bool domiciliari)");
            try
            {
                MilleBridge.Adapter.Interface.IPpipPrescrAdapter<PPIP> ppipAdapter = new MilleBridge.Adapter.PpipPrescrAdapter(_backEnd);
                List<Beans.PPIP> lResult = new List<Beans.PPIP>();
                // The user id goes in the adapter's second position, which is how this query
                // differs from the executor listing.
                List<Beans.PPIP> tutti = ppipAdapter.GetPpip(null, UserIdMw.IdStr, null, DataDa, DataA, filtro,tipoPPIP);
                foreach (Beans.PPIP p in tutti)
                {
                    // Status filter: 0 keeps only empty Stato, 1 keeps any non-empty Stato, 2
                    // keeps non-empty Stato without "KO", 3 keeps non-empty Stato without "OK". A
                    // Stato of "OK 12" passes 1 and 2 but not 3. Any other value applies no status
                    // filter.
                    if (extract_opt == 0)
                    {
                        if (!string.IsNullOrEmpty(p.Stato))
                            continue;
                    }
                    else if (extract_opt == 1)
                    {
                        if (string.IsNullOrEmpty(p.Stato))
                            continue;
                    }
                    else if (extract_opt == 2)
                    {
                        if (string.IsNullOrEmpty(p.Stato) || p.Stato.Contains("KO"))
                            continue;
                    }
                    else if (extract_opt == 3)
                    {
                        if (string.IsNullOrEmpty(p.Stato) || p.Stato.Contains("OK"))
                            continue;
                    }
                    lResult.Add(p);
                }
                return lResult;
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// Ritorna lista dei PPIP tramite MilleBridge
        /// </summary>
        /// <param name="DataDa">Data da cui prendere data di esecuzione prestazioni PPIP</param>
        /// <param name="DataA">Data a cui prendere data di esecuzione prestazioni PPIP</param>
        /// <param name="UserIdMw">User Id Mw che compie l richiesta</param>
        /// <param name="extract_opt">Stato ricerca PPIP</param>
        /// <param name="filtro"></param>
        /// <param name="_backEnd">DBConnectionParams con ConnectionString e DBMS</param>
        /// <returns></returns>
        public static List<Beans.PPIP> GetListaPPIPbyEsecutore(DateTime DataDa, DateTime DataA, Beans.Interface.IIdMw UserIdMw, int extract_opt, List<string> filtro, string tipoPPIP, Utility.DBConnectionParams _backEnd)
        {
            // Fetches every PPIP in the range, with the optional code list and kind, then applies
            // the extract_opt status filter and keeps those whose Esecutore equals the user's
            // IdStr. Errors give null, which callers such as GetListaPPIP iterate directly.
            if (logger.IsDebugEnabled)
                logger.Debug("DAO.MillepatPorting.GetListaPPIPbyEsecutore(DateTime DataDa, DateTime DataA, IdMwUser UserIdMw, int extract_opt, bool domiciliari)");
            try
            {
                MilleBridge.Adapter.Interface.IPpipPrescrAdapter<PPIP> ppipAdapter = new MilleBridge.Adapter.PpipPrescrAdapter(_backEnd);
                List<Beans.PPIP> lResult = new List<Beans.PPIP>();
                // No user is passed to the adapter here, so the executor filter happens in memory
                // after loading all rows in the window.
                List<Beans.PPIP> visitante = ppipAdapter.GetPpip(null, null, null, DataDa, DataA, filtro, tipoPPIP);
                foreach (Beans.PPIP v in visitante)
                {
                    if (extract_opt == 0)
                    {
                        if (!string.IsNullOrEmpty(v.Stato))
                            continue;
                    }
                    else if (extract_opt == 1)
                    {
                        if (string.IsNullOrEmpty(v.Stato))
                            continue;
                    }
                    else if (extract_opt == 2)
                    {
                        if (string.IsNullOrEmpty(v.Stato) || v.Stato.Contains("KO"))
                            continue;
                    }
                    else if (extract_opt == 3)
                    {
                        if (string.IsNullOrEmpty(v.Stato) || v.Stato.Contains("OK"))
                            continue;
                    }
                    // The IdStr comparison is an exact string match, so a differently formatted id
                    // matches nothing.
                    if (v.Esecutore != UserIdMw.IdStr)
                        continue;
                    lResult.Add(v);
                }
                return lResult;
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// Ritorna la lista dei SOVP
        /// </summary>
        /// <param name="codicePaziente">Codice del paziente</param>
        /// <param name="codiceProblema">Codice del problema</param>
        /// <param name="_backEnd">DBConnectionParams con ConnectionString e DBMS</param>
        /// <returns></returns>
        public static List<Beans.SOVP> GetSOVP(Beans.Interface.IIdMw codicePaziente, string codiceProblema, Utility.DBConnectionParams _backEnd)
        {
            // Returns the patient's SOVP descriptions for the given problem code from the
            // descriptions adapter; null on error.
            try
            {
                MilleBridge.Adapter.Interface.IDescrizioniAdapter<SOVP> descrizioniAdapter = new MilleBridge.Adapter.DescrizioniAdpater(_backEnd);
                List<SOVP> sovp = descrizioniAdapter.GetDescrizioniByPatient(codicePaziente.IdStr, null, codiceProblema);
                return sovp;
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
                return null;
            }
        }

        #endregion MilleDB

        /// <summary>
        /// Ritorna la lista dei comuni
        /// </summary>
        /// <param name="nome">Nome del comune</param>
        /// <param name="_backEnd">DBConnectionParams con ConnectionString e DBMS</param>
        /// <returns></returns>
        public static List<Beans.Comune> GetComuni(string nome, Utility.DBConnectionParams backEnd)
        {
            // Lists municipalities whose name starts with the typed text, ignoring case. Entries
            // whose ISTAT code begins with a dot are dropped. Throws if nome is null, since it is
            // upper-cased in the loop.
            MilleBridge.Adapter.Interface.IComuniAdapter<IComune> comuniAdapter = new MilleBridge.Adapter.ComuniAdapter(backEnd);
            // The false flag gives a broader search, which the loop then narrows to prefix
            // matches.
            List<IComune> comuni = comuniAdapter.GetComuniFromDescrizione(nome, false);
            List<Comune> comuniToReturn = new List<Comune>();

            foreach (IComune c in comuni)
            {
                string nomeComune = c.Nome.ToUpperInvariant();
                string nomeUtente = nome.ToUpperInvariant();
                // Prefix match on invariant-uppercased names: "san" keeps names beginning with
                // "SAN" and drops names that only contain it.
                if (!nomeComune.StartsWith(nomeUtente))
                    continue;
                if (c.CodiceIstat.StartsWith("."))
                    continue;
                comuniToReturn.Add(c as Comune);
            }
            return comuniToReturn;
        }

        /// <summary>
        /// Ritorna tutti i profesisonisti
        /// </summary>
        /// <param name="backEnd">DBConnectionParams con ConnectionString e DBMS</param>
        /// <returns></returns>
        public static List<User> GetListaUtenti(Utility.DBConnectionParams backEnd)
        {
            // Concatenates the users of five types, in this order: PLSTitolare,
            // ProfessionistaSostituto, Operatore, ProfessionistaAssociato, Amministratore. A null
            // list for a type is skipped. Duplicates are not removed, and a user not of class User
            // makes the cast throw.
            MilleBridge.Adapter.Interface.IUserAdapter<IUser> userAdapter = new MilleBridge.Adapter.UserAdapter(backEnd);
            List<IUser> titolari = userAdapter.GetList(TipoUtente.PLSTitolare);
            List<IUser> sostituti = userAdapter.GetList(TipoUtente.ProfessionistaSostituto);
            List<IUser> operatori = userAdapter.GetList(TipoUtente.Operatore);
            List<IUser> farmacisti = userAdapter.GetList(TipoUtente.ProfessionistaAssociato);
            List<IUser> amministratori = userAdapter.GetList(TipoUtente.Amministratore);
            List<User> all = new List<User>();
            if (titolari != null)
                foreach (IUser u in titolari)
                    all.Add((User)u);
            if (sostituti != null)
                foreach (IUser u in sostituti)
                    all.Add((User)u);
            if (operatori != null)
                foreach (IUser u in operatori)
                    all.Add((User)u);
            if (farmacisti != null)
                foreach (IUser u in farmacisti)
                    all.Add((User)u);
            if (amministratori != null)
                foreach (IUser u in amministratori)
                    all.Add((User)u);
            return all;
        }

        /// <summary>
        /// Ritorna la lista delle visite di un paziente
        /// </summary>
        /// <param name="userIdMw">Id Mw del paziente</param>
        /// <param name="dataDa">Start date</param>
        /// <param name="dataA">Max date</param>
        /// <param name="backEnd">DBConnectionParams con ConnectionString e DBMS</param>
        /// <returns></returns>
        public static List<Beans.Visita> GetListaVisite(IdMwUser userIdMw, DateTime dataDa, DateTime dataA, Utility.DBConnectionParams backEnd)
        {

            // Loads visits in the date range for the given IdMw, drops code "av" and assigns
            // Tipologia from the code: "ad" Dietetica, "dd" Cardiologica, "td", "ai" or empty
            // Oncologica.
            MilleBridge.Adapter.Interface.IVisitaAdapter<Visita> visitaAdapter = new MilleBridge.Adapter.VisitaAdapter(backEnd);
            List<Visita> entityForReturn = visitaAdapter.GetVisiteByPatient(userIdMw.IdStr, null, null, dataDa, dataA);
            // Removal happens before the mapping, so "av" visits never reach the caller.
            entityForReturn.RemoveAll(x => x.IdPrestazioneOvisita == "av");
            foreach (Visita v in entityForReturn)
            {
                String idPrestazione = v.IdPrestazioneOvisita;
                if ("ad".Equals(idPrestazione))
                    v.Tipologia = Tipologia.Dietetica;
                if ("dd".Equals(idPrestazione))
                    v.Tipologia = Tipologia.Cardiologica;
                if ("td".Equals(idPrestazione))
                    v.Tipologia = Tipologia.Oncologica;
                if ("ai".Equals(idPrestazione))
                    v.Tipologia = Tipologia.Oncologica;
                // Other codes keep whatever Tipologia the adapter set; an empty or null code is
                // treated as Oncologica.
                if (string.IsNullOrEmpty(idPrestazione))
                    v.Tipologia = Tipologia.Oncologica;
            }
            return entityForReturn;


        }

        #region Metodi Ereditati PDSConnect

        /// <summary>
        /// Ritorna l'id esadecimale del titolare del paziente
        /// </summary>
        /// <param name="id"></param>
        /// <param name="backEnd"></param>
        /// <returns></returns>
        public static string GetIdTitolareFromIdPaziente(Beans.Interface.IIdMw id, Utility.DBConnectionParams backEnd)
        {
            // Loads the patient and returns the holder's hexadecimal id. An unknown patient makes
            // p null and the call throws.
            Paziente p = GetPaziente(id, backEnd);
            return p.IDTitolare.IdEsa;
        }
        #endregion

    }
}
