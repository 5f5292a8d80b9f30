/*
 * Checks MillepatPorting's login, its option lookups from the database and the registry, drug
 * details, municipality decoding, patient searches and the user list against the seeded host
 * database. The xUnit collection keeps these tests from running in parallel with others in the
 * same collection. D2_OpzioniDelPcEPrescrittore deletes and rewrites keys under
 * HKEY_LOCAL_MACHINE, which needs write access there. Each assertion pairs one call with the
 * seeded value it must return.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Beans;
using DAO;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    /// <summary>
    /// D1-D6 of DAO.MillepatPorting on the seeded host database.
    /// </summary>
    [Collection("Registro")]
    public class DaoTests
    {
        private static readonly Utility.DBConnectionParams db = Database.BackEnd;
        /// <summary>
        /// The subkey that holds the PC's own options, including the machine identifier.
        /// </summary>
        private const string PC = @"SOFTWARE\Elvetia-Teltaza\opzioni";

        [Fact]
        public void D1_AccessoDelTitolare()
        {
            // The user name is matched regardless of case.
            User u = MillepatPorting.Connetti("ROSSI", "Rossi", db);
            Assert.Equal("U0001", u.IdMw.IdStr);
            Assert.Equal(TipoUtente.Titolare, u.Tipo);
            Assert.Equal("Mario", u.Nome);
            // The returned user carries an empty password.
            Assert.Equal("", u.Password);
            Assert.Equal("Dott. Mario Rossi", u.TimbroRicetta.Riga1);
            Assert.Equal("", u.TimbroRicetta.Riga4);
            // The holder's associated holders come back as a list of tax codes.
            Assert.Equal(new List<string> { "NREPLA75D50F205W" }, u.TitolariAssociati);
            Assert.Equal("", u.CodiceStrutturaSanitaria);
            Assert.True(u.IsSostitutoCensitoAsl);
        }

        [Fact]
        public void D1_PasswordCriptateProvvisorieEErrate()
        {
            // This user's stored password is hashed, so the plain text logs in.
            Assert.Equal(TipoUtente.Sostituto, MillepatPorting.Connetti("bianchi", "segreta", db).Tipo);
            // Sending the hex string as the password fails with "Login Fallito".
            Assert.Equal("Login Fallito", Assert.Throws<Exception>(() => MillepatPorting.Connetti("bianchi", "69078AA7FF6AE35F1B847256CC4030B9", db)).Message);
            // The provisional password logs in, and the user comes with a health-facility code.
            Assert.Equal("030-123-456789", MillepatPorting.Connetti("neri", "temp1", db).CodiceStrutturaSanitaria);
            Assert.Throws<Exception>(() => MillepatPorting.Connetti("neri", "temp2", db));
            // A provisional password is kept plain, even for a user whose passwords are hashed.
            Assert.True(MillepatPorting.ControllaPassword(new User { Password = "temp3", PasswordCriptata = true, PasswordProvvisoria = true }, "temp3"));
            // A wrong password and an unknown user both throw.
            Assert.Throws<Exception>(() => MillepatPorting.Connetti("rossi", "sbagliata", db));
            Assert.Throws<Exception>(() => MillepatPorting.Connetti("nessuno", "rossi", db));
            // verdi logs in but is not flagged as a substitute registered with the ASL.
            Assert.False(MillepatPorting.Connetti("verdi", "verdi", db).IsSostitutoCensitoAsl);
        }

        [Fact]
        public void D2_OpzioniPerUtenteTabellateEData()
        {
            // An empty key gives an empty string.
            Assert.Equal("", MillepatPorting.get_opzione(TipoOpzione.Assistito, "U0001", "", db));
            Assert.Equal("Medico di medicina generale", MillepatPorting.get_opzione(TipoOpzione.Professionista, "U0001", "timbro_riga2", db));
            // The "data:" prefix returns the stored time as a DateTime formatted with the current
            // culture.
            Assert.Equal(new DateTime(2026, 1, 15, 10, 30, 0).ToString(), MillepatPorting.get_opzione(TipoOpzione.Assistito, "U0001", "data:timbro_riga1", db));
            // The long key still finds its stored value.
            Assert.Equal("troncata a 30", MillepatPorting.get_opzione(TipoOpzione.Assistito, "U0001", "chiave_molto_lunga_di_trenta_caratteri", db));
            // U0002 has no value for this key, so the result is empty.
            Assert.Equal("", MillepatPorting.get_opzione(TipoOpzione.Assistito, "U0002", "timbro_riga2", db));
            // A user id containing quotes matches no user and gives an empty string.
            Assert.Equal("", MillepatPorting.get_opzione(TipoOpzione.Assistito, "x' OR '1'='1", "timbro_riga2", db));
            // The associating holder is found from a lower-case tax code.
            Assert.Equal("Via Roma 1, Milano", MillepatPorting.GetOpzionePerAssociante("rssmra70a01f205x", "timbro_riga3", db));
            // The key is passed with doubled backslashes, and its value points at a local port.
            Assert.StartsWith("http://127.0.0.1:", MillepatPorting.get_opzione(TipoOpzione.Tabellato, null, @"mw_acn\\SOGEI_url_inviospese", db));
            Assert.Equal("", MillepatPorting.get_opzione(TipoOpzione.Tabellato, null, "doppia", db));
            // A Globale lookup gives an empty string here, even with a user id.
            Assert.Equal("", MillepatPorting.get_opzione(TipoOpzione.Globale, "U0001", "timbro_riga1", db));
        }

        [Fact]
        public void D2_OpzioniDelPcEPrescrittore()
        {
            // Passing false makes the delete quiet when the key is absent. The finally block
            // deletes the subtree again, so the next run starts with no PC options.
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Elvetia-Teltaza", false);
            try
            {
                // Without the PC's options a legacy option of a user who lacks it stays empty.
                Assert.Equal("", MillepatPorting.get_opzione(TipoOpzione.Assistito, "U0002", @"opzioni\regione", db));
                // The table-driven region is also kept on the PC, and then stands in for the users who lack it.
                Assert.Equal("030", MillepatPorting.get_opzione(TipoOpzione.Tabellato, null, @"opzioni\regione", db));
                // U0002 lacks the region, so the PC's copy that the tabled lookup left is
                // returned.
                Assert.Equal("030", MillepatPorting.get_opzione(TipoOpzione.Assistito, "U0002", @"opzioni\regione", db));

                using (RegistryKey k = Registry.LocalMachine.CreateSubKey(PC))
                    k.SetValue("mcchn_idntfctr", "PC-STUDIO-01");
                using (RegistryKey k = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Elvetia-Teltaza"))
                    k.SetValue("stampante", "Laser");
                using (RegistryKey k = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Elvetia-Teltaza\DEFAULT\opzioni"))
                    k.SetValue("stampante", "Predefinita");
                // The key is upper-case, yet it reads the value stored under the root key.
                Assert.Equal("Laser", MillepatPorting.get_opzione(TipoOpzione.MedicoPrescrittore, null, "STAMPANTE", db));
                // The default value comes from the DEFAULT\opzioni subkey.
                Assert.Equal("Predefinita", MillepatPorting.get_opzione(TipoOpzione.ValoreDefault, null, @"opzioni\stampante", db));
                // An option of the registry era is read from the user whom the PC's identifier names.
                Assert.Equal("PC-STUDIO-01", MillepatPorting.get_opzione(TipoOpzione.MedicoPrescrittore, null, @"opzioni\mcchn_idntfctr", db));
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Elvetia-Teltaza", false);
            }
        }

        [Fact]
        public void D3_DettagliDelFarmaco()
        {
            // An eight-digit code without its leading zero finds the same drug.
            Assert.Equal("TACHIPIRINA 500MG 20 CPR", MillepatPorting.get_dettaglio_farmaco(DettaglioFarmaco.GDF_NOME_FARMACO, "12745093", null, db));
            // The expected text is computed the same way, so it follows the current culture's
            // decimal separator.
            Assert.Equal((5.50 - 1.20).ToString("F2"), MillepatPorting.get_dettaglio_farmaco(DettaglioFarmaco.GDF_EURO_PRODOTTI_HCITY_NO_B, "012745093", null, db));
            // The regional flag is empty for one drug and "1" for the other.
            Assert.Equal("", MillepatPorting.get_dettaglio_farmaco(DettaglioFarmaco.GDF_FLAG_REGIONALE, "012745093", null, db));
            Assert.Equal("1", MillepatPorting.get_dettaglio_farmaco(DettaglioFarmaco.GDF_FLAG_REGIONALE, "025300045", null, db));
            // This drug's DPC code is built from another number, while the other drug's code is
            // built from its own Minsan code.
            Assert.Equal(Utility.GenericUtils.MinsanToBase32(279900), MillepatPorting.get_dettaglio_farmaco(DettaglioFarmaco.GDF_DPC_COD, "025300045", null, db));
            Assert.Equal(Utility.GenericUtils.MinsanToBase32(12745093), MillepatPorting.get_dettaglio_farmaco(DettaglioFarmaco.GDF_DPC_COD, "012745093", null, db));
            Assert.Equal("ASSOCIAZIONI CON amoxicillina", MillepatPorting.get_dettaglio_farmaco(DettaglioFarmaco.GDF_D2_DESCRIZIONE, "025300045", null, db));
            // The regime description depends on the drug and is asked for with the user id.
            Assert.Equal("Esente - distribuzione per conto", MillepatPorting.get_dettaglio_farmaco(DettaglioFarmaco.P_DESCR_REGIME_DIARIO, "025300045", "U0001", db));
            Assert.Equal("Regime ordinario", MillepatPorting.get_dettaglio_farmaco(DettaglioFarmaco.P_DESCR_REGIME_DIARIO, "012745093", "U0001", db));
            Assert.Equal("", MillepatPorting.get_dettaglio_farmaco(DettaglioFarmaco.GDF_NOTA_VALIDA, "012745093", null, db));
            // An unknown code gives an empty string, not null.
            Assert.Equal("", MillepatPorting.get_dettaglio_farmaco(DettaglioFarmaco.GDF_NOME_FARMACO, "999999999", null, db));
        }

        [Fact]
        public void D4_Comuni()
        {
            // Only the full name matches, and a prefix gives null.
            Assert.Equal("F205", MillepatPorting.DecodificaCatastaleDaComune("Milano", db));
            Assert.Null(MillepatPorting.DecodificaCatastaleDaComune("Mila", db));
            Assert.Equal("H501", MillepatPorting.DecodificaCatastaleDaIstat("058091", db));
            Assert.Null(MillepatPorting.DecodificaCatastaleDaIstat("999999", db));
            // A lower-case cadastral code is accepted, and the name comes back in upper case.
            Assert.Equal("TORINO", MillepatPorting.DecodificaComuneDaCatastale("l219", db));
            Assert.Null(MillepatPorting.DecodificaComuneDaCatastale("Z999", db));
            Assert.Equal("058091", MillepatPorting.GetIstatFromDenominazione("roma", db));
            // GetComuni matches by prefix and returns names in alphabetical order.
            Assert.Equal(new[] { "MILANO", "MILAZZO" }, MillepatPorting.GetComuni("mil", db).Select(c => c.Nome));
            // Text in the middle of a name matches nothing.
            Assert.Empty(MillepatPorting.GetComuni("lano", db));
        }

        [Fact]
        public void D5_Pazienti()
        {
            Assert.Equal("GIUSEPPE", MillepatPorting.GetPaziente(new IdMwPatient("P0001"), db).Nome);
            // The order of the results is not checked, so both sides are sorted.
            Assert.Equal(new[] { "MARIA", "GIUSEPPE" }.OrderBy(n => n), MillepatPorting.GetListaPazienti("esp", "", false, false, 0, null, false, db).Select(p => p.Nome).OrderBy(n => n));
            // Surname and name fragments with a user filter narrow the list to one patient.
            Assert.Single(MillepatPorting.GetListaPazienti("ricci", "el", false, true, 0, "U0001", false, db));
            // U0006 has no patients under these filters.
            Assert.Empty(MillepatPorting.GetListaPazienti("", "", true, true, 0, "U0006", false, db));

            IdMwUser rossi = new IdMwUser("U0001");
            // Surname and name are joined with a pipe, and a tax code not among rossi's patients
            // gives an empty string.
            Assert.Equal("ESPOSITO|GIUSEPPE", MillepatPorting.GetNominativoPazienteByCodiceFiscale(rossi, "SPSGPP60A01F205A", db));
            Assert.Equal("", MillepatPorting.GetNominativoPazienteByCodiceFiscale(rossi, "MRNPLA70E01H501E", db));
            // A lower-case tax code still finds P0002, whose id comes back in hex form.
            Assert.Equal(new IdMwPatient("P0002").IdEsa, MillepatPorting.GetIdPazienteByCodiceFiscale(rossi, "spsmra65b41f205b", db));
            Assert.Equal("", MillepatPorting.GetIdPazienteByCodiceFiscale(rossi, "XXXXXX00X00X000X", db));
            // P0005's holder is U0002, returned in hex form.
            Assert.Equal(new IdMwUser("U0002").IdEsa, MillepatPorting.GetIdTitolareFromIdPaziente(new IdMwPatient("P0005"), db));
        }

        [Fact]
        public void D6_ListaUtenti()
        {
            // Users come back in this fixed order, which is not id order.
            Assert.Equal(new[] { "U0001", "U0006", "U0002", "U0003", "U0004", "U0005" }, MillepatPorting.GetListaUtenti(db).Select(u => u.IdMw.IdStr));
        }
    }
}
