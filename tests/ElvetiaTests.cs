/*
 * Checks the string and number conversions of Utils, including how they handle empty, null and
 * malformed input, and how Utils.Init fills the static Globals from the machine registry. The
 * registry test deletes its key before and after it runs and resets Globals in a finally block,
 * because the key and the globals are state that every test sees.
 */
using System;
using System.Collections.Generic;
using Elvetia.Sylenor.Contract;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Tests in the same xUnit collection never run in parallel, so no other test in this
    /// collection changes the registry or Globals while these tests run.
    /// </summary>
    [Collection("Registro")]
    public class ElvetiaTests
    {
        [Fact]
        public void C1_Conversioni()
        {
            Assert.Equal(new List<string> { "a", "b" }, Utils.StringToList(new[] { "a", "b" }));
            Assert.Equal("4142C8", Utils.ConvertToHex("AB\u00c8"));
            // esa2string reverses ConvertToHex: each pair of hex digits becomes one character.
            Assert.Equal("AB\u00c8", Utils.esa2string("4142C8"));
            Assert.Equal("yes", Utils.YesNoToStr(true));
            Assert.Equal("no", Utils.YesNoToStr(false));
            // The default, 5, is not used because the text parses.
            Assert.Equal(12, Utils.StrToInt("12", 5));
            Assert.Equal("000000779", Utils.Base32ToMinsan("0000SC"));
        }

        [Theory]
        [InlineData(".T.", true)]
        [InlineData("true", true)]
        [InlineData("Si", true)]
        [InlineData("yes", true)]
        [InlineData("1", true)]
        [InlineData("false", false)]
        [InlineData("", false)]
        public void C1_String2Logic_DecideIlPrimoCarattere(string valore, bool atteso)
        {
            // The values that give true are ".T.", "true", "Si", "yes" and "1"; "false" and the
            // empty string give false.
            Assert.Equal(atteso, Utils.String2Logic(valore));
        }

        [Fact]
        public void C1_StrToYesNo_SoloYesONoCambianoIlDefault()
        {
            // The match ignores case and surrounding spaces, so " YES " counts as yes.
            Assert.True(Utils.StrToYesNo(" YES ", false));
            Assert.False(Utils.StrToYesNo("no", true));
            // Any text other than yes or no, such as "forse", keeps the default; null keeps it
            // too.
            Assert.True(Utils.StrToYesNo("forse", true));
            Assert.False(Utils.StrToYesNo(null, false));
        }

        [Fact]
        public void C1_ErroriDiConversione()
        {
            // An empty string gives the default, but text that is not a number throws instead of
            // falling back to it.
            Assert.Equal(7, Utils.StrToInt("", 7));
            Assert.Throws<FormatException>(() => Utils.StrToInt("x", 7));
            // A null input gives an empty string, not an exception.
            Assert.Equal(string.Empty, Utils.ConvertToHex(null));
            // The final odd digit, "F", has no partner, so only the pair "41" becomes a character.
            Assert.Equal("A", Utils.esa2string("41F"));
            Assert.Throws<FormatException>(() => Utils.Base32ToMinsan("0000AC"));
        }

        [Fact]
        public void C2_InstallazioneEInit()
        {
            const string chiave = "SOFTWARE\\Elvetia-Teltaza";
            // The false argument stops DeleteSubKeyTree from throwing when the key does not exist,
            // so the test starts from a machine with no key.
            Registry.LocalMachine.DeleteSubKeyTree(chiave, false);
            try
            {
                ISylenor mw = new SylenorFinto();

                // With no key in the registry, Init leaves Sylenor unset even though an instance
                // is passed to it.
                Utils.Init(mw);
                Assert.False(Globals.SylenorInstalled);
                Assert.Null(Globals.Sylenor);

                // The parent key alone is not enough: detection needs the Sylenor subkey beneath
                // it.
                Registry.LocalMachine.CreateSubKey(chiave).Close();
                Assert.False(Utils.IsSylenorInstalled());

                Registry.LocalMachine.CreateSubKey(chiave + "\\Sylenor").Close();
                Utils.Init(mw);
                Assert.True(Globals.SylenorInstalled);
                // Once the subkey exists, Init stores the same instance it was given.
                Assert.Same(mw, Globals.Sylenor);
            }
            finally
            {
                // The key and both globals are restored even if an assert fails, so later tests
                // start from the same state.
                Registry.LocalMachine.DeleteSubKeyTree(chiave, false);
                Globals.Sylenor = null;
                Globals.SylenorInstalled = false;
            }
        }

        /// <summary>
        /// Implements ISylenor with members that do nothing or return null; the test only checks
        /// that this instance is stored.
        /// </summary>
        private class SylenorFinto : ISylenor
        {
            public Beans.User User { get { return null; } }
            public void Connetti(string swChiamante, string idApplicazione, string username, string password, string url) { }
            public void Disconnetti() { }
            public string GetOpzione(Beans.TipoOpzione tipo, string chiave) { return null; }
            public void SetOpzione(Beans.TipoOpzione tipo, string chiave, string valore) { }
            public List<Beans.Paziente> GetListaPazienti(string cognome, string nome, bool includiRevocati, bool includiDeceduti, int maxRows) { return null; }
        }
    }
}
