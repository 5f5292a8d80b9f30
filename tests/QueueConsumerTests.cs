/*
 * Checks that QueueUtils encodes a parameter list to XML, decodes it back into a dictionary keyed
 * by name, looks values up and updates them. Also runs a MainQueuePlugin subclass that records
 * each overridden call, so the tests can assert the order in which Start, the timer, property_set
 * and Stop reach them. Several overrides throw, to show that the base class keeps going when a
 * cycle, a schedule request or the cleanup on stop fails.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Beans.Commons;
using Elvetia.Queue.Consumer;
using Xunit;

namespace Tests
{
    public class QueueConsumerTests
    {
        [Fact]
        public void Q1_CodificaDecodificaLeggiAggiungi()
        {
            string xml = QueueUtils.EncodeParameters(new List<QueueParameter> { new QueueParameter("a", "1 < 2"), new QueueParameter("b", "") });
            // The '<' in a value is escaped as &lt;, and an empty value gives an empty element.
            Assert.Equal("<parameters><parameter name=\"a\">1 &lt; 2</parameter><parameter name=\"b\"></parameter></parameters>", xml);

            Dictionary<string, QueueParameter> parametri = QueueUtils.DecodeParameters(xml);
            // The dictionary encodes back to the same text, so the round trip keeps both order and
            // escaping.
            Assert.Equal(xml, QueueUtils.EncodeParameters(parametri));
            Assert.Equal("1 < 2", QueueUtils.GetParametro(parametri, "a"));
            // A name that is not present gives an empty string, not an exception or null.
            Assert.Equal("", QueueUtils.GetParametro(parametri, "assente"));

            QueueParameter a = parametri["a"];
            QueueUtils.AddParameter(parametri, "a", "3");
            QueueUtils.AddParameter(parametri, "c", "4");
            // Adding an existing name changes the value of the object already stored, so the
            // reference taken earlier sees "3"; a new name adds an entry.
            Assert.Equal("3", a.Value);
            Assert.Equal("4", QueueUtils.GetParametro(parametri, "c"));
        }

        [Fact]
        public void Q1_DecodificaDiTestiVuotiErratiEDuplicati()
        {
            // Null and truncated XML both give an empty dictionary instead of throwing.
            Assert.Empty(QueueUtils.DecodeParameters(null));
            Assert.Empty(QueueUtils.DecodeParameters("<parameters><parameter"));
            // Parameters are found even when nested under another root, and for a repeated name
            // the first value is kept.
            Dictionary<string, QueueParameter> parametri = QueueUtils.DecodeParameters(
                "<root><parameters><parameter name=\"x\">primo</parameter><parameter name=\"x\">secondo</parameter></parameters></root>");
            Assert.Single(parametri);
            Assert.Equal("primo", parametri["x"].Value);
            // A parameter without a name attribute makes decoding throw a NullReferenceException.
            Assert.Throws<NullReferenceException>(() => QueueUtils.DecodeParameters("<parameters><parameter>senza nome</parameter></parameters>"));
        }

        private class PluginDiProva : MainQueuePlugin
        {
            /// <summary>
            /// Licenza and AmbientePronto are what CheckLicense and InitializeEnviroment return, so
            /// a test can stop Start at either step.
            /// </summary>
            public bool Licenza;
            public bool AmbientePronto = true;
            public List<string> Chiamate = new List<string>();

            protected override void Init() { _name = "Prova"; }
            public override void CheckDataOnDemand() { }
            public override void EnableService(bool bEnable) { }
            protected override bool CheckLicense() { Chiamate.Add("CheckLicense"); return Licenza; }
            protected override void CleanupData() { Chiamate.Add("CleanupData"); }
            protected override bool InitializeEnviroment()
            {
                Chiamate.Add("InitializeEnviroment");
                // A 20 ms interval makes DoWork run within the short waits of the tests.
                SetTimerInterval(20);
                return AmbientePronto;
            }
            /// <summary>
            /// Throws on purpose; Stop still completes, and this call stays the last one recorded.
            /// </summary>
            protected override void UnInitializeEnviroment() { Chiamate.Add("UnInitializeEnviroment"); throw new InvalidOperationException(); }
            protected override void DoWork()
            {
                Chiamate.Add("DoWork");
                OnNotify(new NotifyArgs(NotifyType.Info, "DoWork", "fatto"));
                // The exception does not stop the timer: DoWork keeps being called.
                throw new InvalidOperationException("un ciclo fallito non ferma il timer");
            }
            /// <summary>
            /// Throws on purpose; the exception does not reach the code that calls property_set.
            /// </summary>
            protected override void ScheduleNow(string value) { Chiamate.Add("ScheduleNow " + value); throw new InvalidOperationException(); }
            /// <summary>
            /// Echoes each property that reaches PropertySet as "name=value", so the test can tell
            /// which names are sent there.
            /// </summary>
            protected override void PropertySet(string name, string value) { OnSendMessage(new SendMessageArgs(name + "=" + value)); }
        }

        [Fact]
        public void Q2_CicloDiVitaDelPlugin()
        {
            PluginDiProva plugin = new PluginDiProva { Licenza = true };
            List<string> notifiche = new List<string>();
            plugin.Notify += (s, na) => notifiche.Add(na.Title + ":" + na.Message);
            plugin.SendMessage += (s, sma) => notifiche.Add(sma.Message);

            plugin.Start();
            // Start calls the license check, the cleanup and the setup, in this order, before any
            // DoWork.
            Assert.Equal(new[] { "CheckLicense", "CleanupData", "InitializeEnviroment" }, plugin.Chiamate);

            // Two DoWork calls show that the cycle goes on after the first one throws.
            Moduli.Attendi(() => plugin.Chiamate.FindAll(c => c == "DoWork").Count >= 2);
            Assert.True(plugin.Chiamate.FindAll(c => c == "DoWork").Count >= 2);
            Assert.Contains("DoWork:fatto", notifiche);

            // "Schedule_Now" goes to ScheduleNow, not to PropertySet; other names such as
            // "Intervallo" go to PropertySet.
            plugin.property_set("Schedule_Now", "subito");
            plugin.property_set("Intervallo", "60");
            Assert.Contains("ScheduleNow subito", plugin.Chiamate);
            Assert.Contains("Intervallo=60", notifiche);
            Assert.DoesNotContain("Schedule_Now=subito", notifiche);

            plugin.Stop();
            // Stop ends with UnInitializeEnviroment even though it throws.
            Assert.Equal("UnInitializeEnviroment", plugin.Chiamate[plugin.Chiamate.Count - 1]);
            int cicli = plugin.Chiamate.Count;
            // No call is recorded in the 200 ms after Stop, so the timer has stopped.
            Moduli.Attendi(() => plugin.Chiamate.Count > cicli, 200);
            Assert.Equal(cicli, plugin.Chiamate.Count);
        }

        [Fact]
        public void Q2_SenzaLicenzaOAmbienteIlPluginRestaFermo()
        {
            PluginDiProva senzaLicenza = new PluginDiProva { Licenza = false };
            senzaLicenza.Start();
            // Without a license, Start stops after the check, with no cleanup and no setup.
            Assert.Equal(new[] { "CheckLicense" }, senzaLicenza.Chiamate);

            PluginDiProva senzaAmbiente = new PluginDiProva { Licenza = true, AmbientePronto = false };
            senzaAmbiente.Start();
            // When setup fails, no DoWork runs within 200 ms.
            Moduli.Attendi(() => senzaAmbiente.Chiamate.Contains("DoWork"), 200);
            Assert.DoesNotContain("DoWork", senzaAmbiente.Chiamate);
            senzaAmbiente.Stop();
        }
    }
}
