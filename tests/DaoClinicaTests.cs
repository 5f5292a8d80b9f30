/*
 * Checks the clinical read and update queries of MillepatPorting against the seeded database that
 * Database.BackEnd reaches through the test configuration. The fixed patient and user ids match
 * seeded rows, and each test compares ids or fields in the order the query returns them, so a
 * change to a query's ordering or filters shows up as a sequence mismatch. Most calls are static
 * and take the connection parameters last. One test writes a state, and the last test checks what
 * the queries return without a connection string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Beans;
using DAO;
using Xunit;

namespace Tests
{
    /// <summary>
    /// D7-D15 of DAO.MillepatPorting: the clinical lists of the seeded patients (stubs/db/03_clinica.sql).
    /// </summary>
    public class DaoClinicaTests
    {
        /// <summary>
        /// Read once for the class from the "Sylenor" connection string.
        /// </summary>
        private static readonly Utility.DBConnectionParams db = Database.BackEnd;
        private static readonly IdMwPatient esposito = new IdMwPatient("P0001");
        private static readonly IdMwUser rossi = new IdMwUser("U0001");
        private static readonly IdMwUser bianchi = new IdMwUser("U0002");
        /// <summary>
        /// The March range that the incentive-service and visit queries are run over.
        /// </summary>
        private static readonly DateTime marzo = new DateTime(2025, 3, 1), fineMarzo = new DateTime(2025, 3, 31);

        /// <summary>
        /// This overload and the next turn a result list into its ids in the order returned, so an
        /// assertion can compare both membership and order.
        /// </summary>
        private static IEnumerable<string> Ids(List<PPIP> lista)
        {
            return lista.Select(p => p.Id);
        }

        private static IEnumerable<string> Ids(List<Accertamento> lista)
        {
            return lista.Select(a => a.Id);
        }

        [Fact]
        public void D7_Problemi()
        {
            // The active problems, newest first, those without a code too.
            Assert.Equal(new[] { null, "250.00", "401.9" }, MillepatPorting.GetProblemiPaziente(esposito, db).Select(n => n.Codice));
            // The full list holds three problems, newest first.
            Assert.Equal(new[] { "PB03", "PB02", "PB01" }, MillepatPorting.GetListaProblemi(esposito, false, false, db).Select(p => p.Id));
            // Setting the second flag drops PB02.
            Assert.Equal(new[] { "PB03", "PB01" }, MillepatPorting.GetListaProblemi(esposito, true, false, db).Select(p => p.Id));
            // Setting the third flag drops PB03. With both flags set, only PB01 is left.
            Assert.Equal(new[] { "PB02", "PB01" }, MillepatPorting.GetListaProblemi(esposito, false, true, db).Select(p => p.Id));
            Assert.Equal("IPERTENSIONE ESSENZIALE", MillepatPorting.GetListaProblemi(esposito, true, true, db).Single().Descrizione);
            // Retired catalogue entries are left out.
            Assert.Equal(new[] { null, "401.9", "401.0" }, MillepatPorting.GetNosologici("iperTENS", db).Select(n => n.Codice));
            // With a problem id the list is narrowed to that problem's two entries, and with null
            // all three come back.
            Assert.Equal(2, MillepatPorting.GetSOVP(esposito, "PB01", db).Count);
            Assert.Equal(3, MillepatPorting.GetSOVP(esposito, null, db).Count);
            // An id with no entries gives an empty list, not null.
            Assert.Empty(MillepatPorting.GetSOVP(esposito, "PB05", db));
        }

        [Fact]
        public void D8_AllergieEIntolleranze()
        {
            // Allergies without a code are left out, intolerances without one are kept.
            List<Allergia> tutte = MillepatPorting.GetListaAllergie(esposito, false, db);
            // Allergies come before intolerances. RA02 is missing because it has no code.
            Assert.Equal(new[] { "RA01", "RA03", "RI01", "RI02" }, tutte.Select(a => a.Id));
            // Allergies carry ICD9-CM codes and intolerances carry Minsan codes.
            Assert.Equal(new List<TipoCodice> { TipoCodice.ICD9_CM, TipoCodice.ICD9_CM, TipoCodice.Minsan, TipoCodice.Minsan }, tutte.Select(a => a.CodiceTipo));
            Assert.Equal("012745093 ORTICARIA", tutte[2].Codice + " " + tutte[2].Reazione);
            // The flag keeps one of each kind.
            Assert.Equal(new[] { "RA01", "RI01" }, MillepatPorting.GetListaAllergie(esposito, true, db).Select(a => a.Id));
        }

        [Fact]
        public void D9_MisureDallaPiuRecenteAlGiorno()
        {
            // Heights come newest first, with dates and no time.
            Assert.Equal(new DateTime?[] { new DateTime(2025, 2, 3), new DateTime(2024, 1, 10) },
                MillepatPorting.GetListaRilevazioniAltezza(esposito, db).Select(a => a.DataEsecuzione));
            Assert.Equal(new DateTime(2025, 2, 3), MillepatPorting.GetListaRilevazioniPeso(esposito, db).Single().DataEsecuzione);
            BMI bmi = MillepatPorting.GetListaBMI(esposito, db).Single();
            // The value and the date are joined as strings, so the expected text depends on how
            // Valore turns into text.
            Assert.Equal("27,1 " + new DateTime(2025, 2, 3), bmi.Valore + " " + bmi.DataEsecuzione);
            Assert.Equal(new DateTime(2025, 3, 1), MillepatPorting.GetListaRilevamentiGlicemia(esposito, db).Single().DataEsecuzione);
            List<MisurePressione> pressioni = MillepatPorting.GetListaRilevamentiPressione(esposito, db);
            // The second reading has an empty note, which leaves a trailing space in its text.
            Assert.Equal(new[] { "140/90 72 a riposo", "130/85 70 " }, pressioni.Select(p => p.Massima + "/" + p.Minima + " " + p.FrequenzaCardiaca + " " + p.Nota));
            Assert.Equal(new DateTime(2025, 3, 1), pressioni[0].DataEsecuzione);
        }

        [Fact]
        public void D10_EsenzioniAttiveNonScaduteConCodiceRegionale()
        {
            // With region 030 each exemption is paired with its regional external code.
            Assert.Equal(new[] { "013:013.250", "E02:E02" }, MillepatPorting.GetListaEsenzioni(esposito, "030", db).Select(e => e.Codice + ":" + e.CodiceEsterno));
            // Region 080 maps the same exemption to a different external code.
            Assert.Equal(new[] { "0013", "E02" }, MillepatPorting.GetListaEsenzioni(esposito, "080", db).Select(e => e.CodiceEsterno));
            // Without a region, the external code stays null for both rows.
            Assert.Equal(new string[] { null, null }, MillepatPorting.GetListaEsenzioni(esposito, "", db).Select(e => e.CodiceEsterno));
        }

        [Fact]
        public void D11_Terapie()
        {
            // Newest first; the instance call adds the register flag, a decimal point and the day.
            List<Terapia> tutte = new MillepatPorting().GetTerapiePaziente("P0001", false, db, rossi);
            Assert.Equal(new[] { "012745093", "025300045" }, tutte.Select(t => t.CodiceMinsan));
            Assert.Equal(new[] { false, true }, tutte.Select(t => t.RegistroAsl));
            // The second therapy's price prints with a point, whatever the culture, and comes with
            // its prescription date.
            Assert.Equal("10.40 " + new DateTime(2025, 1, 15), tutte[1].Prezzo + " " + tutte[1].DataPrecrizione);
            // The first flag keeps only 025300045 and the second keeps only 012745093, so the two
            // flags split the list between them.
            Assert.Equal(new[] { "025300045" }, MillepatPorting.GetTerapiePaziente(esposito, true, false, db).Select(t => t.CodiceMinsan));
            Assert.Equal(new[] { "012745093" }, MillepatPorting.GetTerapiePaziente(esposito, false, true, db).Select(t => t.CodiceMinsan));
        }

        [Fact]
        public void D12_Accertamenti()
        {
            // With no filters all four come back, in id order.
            List<Accertamento> tutti = MillepatPorting.GetAccertamentiPaziente(esposito, false, false, null, null, null, db);
            Assert.Equal(new[] { "AC01", "AC02", "AC03", "AC04" }, Ids(tutti));
            // The first test was requested on one day and performed on another.
            Assert.Equal(new DateTime?[] { new DateTime(2025, 2, 20), new DateTime(2025, 3, 1) }, new[] { tutti[0].DataRichiesta, tutti[0].DataEsecuzione });
            Assert.Equal(new[] { "specialista", "", "", "ospedale" }, tutti.Select(a => a.OrigineSpesa));
            // Every test has a quantity of 1.
            Assert.All(tutti, a => Assert.Equal(1, a.Quantita));
            // Each filter narrows the list: the first flag keeps only AC04, the second drops AC03,
            // "S" keeps AC01 and AC02, and the code keeps AC01.
            Assert.Equal(new[] { "AC04" }, Ids(MillepatPorting.GetAccertamentiPaziente(esposito, true, false, null, null, null, db)));
            Assert.Equal(new[] { "AC01", "AC02", "AC04" }, Ids(MillepatPorting.GetAccertamentiPaziente(esposito, false, true, null, null, null, db)));
            Assert.Equal(new[] { "AC01", "AC02" }, Ids(MillepatPorting.GetAccertamentiPaziente(esposito, false, false, "S", null, null, db)));
            Assert.Equal(new[] { "AC01" }, Ids(MillepatPorting.GetAccertamentiPaziente(esposito, false, false, null, "90.27.1", null, db)));
            // From the day of the date given, whatever its time.
            Assert.Equal(new[] { "AC03", "AC04" }, Ids(MillepatPorting.GetAccertamentiPaziente(esposito, false, false, null, null, new DateTime(2025, 2, 21, 10, 0, 0), db)));
        }

        [Fact]
        public void D13_PrestazioniIncentivanti()
        {
            // With option 4 and the flag set, the home services come back in the order shown, not
            // in code order.
            List<PPIP> domiciliari = MillepatPorting.GetListaPPIP(marzo, fineMarzo, rossi, 4, true, db);
            Assert.Equal(new[] { "0000024", "0000195", "0000196", "0000023" }, domiciliari.Select(p => p.Codice));
            Assert.Equal(new List<Tipologia> { Tipologia.Riabilitazione, Tipologia.Prevenzione, Tipologia.TestDiagnostici, Tipologia.Assistenza }, domiciliari.Select(p => p.Tipologia));
            // The service id is the hex form of the row id PP01, as Utils.ConvertToHex renders it.
            Assert.Equal(Elvetia.Sylenor.Contract.Utils.ConvertToHex("PP01"), domiciliari[0].IdPrestazioneOvisita);
            Assert.Equal("RIABILITAZIONE DOMICILIARE primo accesso", domiciliari[0].NomePrestazione + " " + domiciliari[0].Nota);
            // With the flag off, the other services of the month come back.
            Assert.Equal(new[] { "0000100", "0000150" }, MillepatPorting.GetListaPPIP(marzo, fineMarzo, rossi, 4, false, db).Select(p => p.Codice));
            // The holder gets what was performed on his patients, by him or by another doctor (PP06).
            Assert.Equal(new[] { "PP01", "PP02", "PP03", "PP04", "PP05", "PP06", "PP10" }, Ids(MillepatPorting.GetListaPPIPbyTitolare(marzo, fineMarzo, rossi, 4, null, null, db)));
            // The other user holds only PP07.
            Assert.Equal(new[] { "PP07" }, Ids(MillepatPorting.GetListaPPIPbyTitolare(marzo, fineMarzo, bianchi, 4, null, null, db)));
            // PP06 belongs to rossi's patient but was performed by bianchi, so it shows up in
            // bianchi's list by performer.
            Assert.Equal(new[] { "PP06", "PP07" }, Ids(MillepatPorting.GetListaPPIPbyEsecutore(marzo, fineMarzo, bianchi, 4, null, db)));
            // Only codes in the list count. 0000200 matches nothing, so two visits come back.
            List<Visita> adi = MillepatPorting.GetListaPPIPAdiADpAttive(marzo, fineMarzo, rossi, 0, db, new List<string> { "0000024", "0000023", "0000200" });
            Assert.Equal(new List<Tipologia> { Tipologia.Riabilitazione, Tipologia.Assistenza }, adi.Select(v => v.Tipologia));
        }

        [Fact]
        public void D13_StatiDiEstrazione()
        {
            // The option picks the services by state. As traced below, 2 and 3 each keep one part
            // of 1, and 4 is the union of 0 and 1.
            Func<int, IEnumerable<string>> estrai = opt => Ids(MillepatPorting.GetListaPPIPbyEsecutore(marzo, fineMarzo, rossi, opt, "P", db));
            Assert.Equal(new[] { "PP01", "PP04", "PP05" }, estrai(0));
            Assert.Equal(new[] { "PP02", "PP03" }, estrai(1));
            Assert.Equal(new[] { "PP02" }, estrai(2));
            Assert.Equal(new[] { "PP03" }, estrai(3));
            Assert.Equal(new[] { "PP01", "PP02", "PP03", "PP04", "PP05" }, estrai(4));
        }

        [Fact]
        public void D13_DisattivaPPIP()
        {
            DateTime giugno = new DateTime(2025, 6, 20);
            // The single service in June is looked up by its hex id.
            string id = MillepatPorting.GetListaPPIP(giugno, giugno, rossi, 4, true, db).Single().IdPrestazioneOvisita;
            // The GUID makes the state unique to this run, so the check below can only pass if
            // this run's write took effect.
            string stato = "KO annullata " + Guid.NewGuid().ToString("N");
            // The id is deactivated for P0002, which owns it.
            MillepatPorting.DisattivaPPIP(new IdMwPatient("P0002"), id, stato, db);
            // The id of another patient's service changes nothing, and the caller is told.
            Assert.ThrowsAny<Exception>(() => MillepatPorting.DisattivaPPIP(esposito, id, "OK", db));
            // Option 3 returns the deactivated service, with its own code and its performance time
            // of 10:00.
            PPIP p = MillepatPorting.GetListaPPIP(giugno, giugno, rossi, 3, true, db).Single();
            Assert.Equal(stato, p.Stato);
            Assert.Equal("0000197 " + giugno.AddHours(10), p.Codice + " " + p.DataEffettuazione);
        }

        [Fact]
        public void D14_VaccinazioniCategoriaRegionale()
        {
            // For region 030 the risk category is given as its regional code, and a vaccination
            // without a category gets an empty one.
            List<Vaccino> eseguite = MillepatPorting.GetListaVaccinazioni(esposito, true, db, "030");
            Assert.Equal(new[] { "J07BB02:CR03", "J07AL02:" }, eseguite.Select(v => v.CodiceVaccino + ":" + v.CodiceCatRischio));
            // Region 080 leaves the plain category code.
            Assert.Equal("J07BK03:12", MillepatPorting.GetListaVaccinazioni(esposito, false, db, "080").Select(v => v.CodiceVaccino + ":" + v.CodiceCatRischio).Single());
            // Without a region the category is an empty string, not null.
            Assert.Equal("", MillepatPorting.GetListaVaccinazioni(esposito, false, db, "").Single().CodiceCatRischio);
            // The empty folder argument loads a transcoding table of five rows.
            Assert.Equal(5, MillepatPorting.GetTranscode("").Rows.Count);
            // Category 07 in region 030 maps to CR07.
            Assert.Equal("CR07", MillepatPorting.GetCodiceRegionaleCategoriaRischio(new Vaccino { CodiceCatRischio = "07" }, "030"));
            // Without TRANSCOD.dbf there is no table, and no regional code.
            Assert.Null(MillepatPorting.GetTranscode("/nessuna/cartella"));
        }

        [Fact]
        public void D15_Visite()
        {
            // "av" visits are left out, as are those out of the dates (VI07) and other patients' (VI08).
            List<Visita> visite = MillepatPorting.GetListaVisite(new IdMwUser("P0001"), marzo, fineMarzo, db);
            // Five visits come back in the order shown, and the last one has a null id.
            Assert.Equal(new[] { "ad", "dd", "td", "ai", null }, visite.Select(v => v.IdPrestazioneOvisita));
            Assert.Equal(new List<Tipologia> { Tipologia.Dietetica, Tipologia.Cardiologica, Tipologia.Oncologica, Tipologia.Oncologica, Tipologia.Oncologica }, visite.Select(v => v.Tipologia));
            // The first visit's name, note and time come from the seeded row.
            Assert.Equal("ACCESSO ADI dieta " + new DateTime(2025, 3, 5, 10, 0, 0), visite[0].NomePrestazione + " " + visite[0].Nota + " " + visite[0].DataEffettuazione);
        }

        [Fact]
        public void SenzaDatabaseListeNulleOVuote()
        {
            // An empty connection string with the Npgsql provider reaches no database.
            Utility.DBConnectionParams nessuno = new Utility.DBConnectionParams("", "Npgsql");
            // These two list queries return null.
            Assert.Null(MillepatPorting.GetListaProblemi(esposito, false, false, nessuno));
            Assert.Null(MillepatPorting.GetListaPPIPbyTitolare(marzo, fineMarzo, rossi, 4, null, null, nessuno));
            // The ADI query returns an empty list instead, even when given a null code list.
            Assert.Empty(MillepatPorting.GetListaPPIPAdiADpAttive(marzo, fineMarzo, rossi, 4, nessuno, null));
        }
    }
}
