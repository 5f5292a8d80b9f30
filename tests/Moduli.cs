using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// The forms of Mono share one display connection: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Drives the program's forms in a test: reads and sets their private members, and answers the dialogs
    /// they open (message boxes and modal forms) from a timer of the UI thread, so no test waits on a person.
    /// </summary>
    public sealed class Moduli : IDisposable
    {
        private const BindingFlags PRIVATI = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        private readonly Timer timer = new Timer { Interval = 30 };
        private readonly HashSet<Form> visti = new HashSet<Form>();

        /// <summary>
        /// The texts of the message boxes shown, in order.
        /// </summary>
        public readonly List<string> Messaggi = new List<string>();

        /// <summary>
        /// How a message box is answered (Yes/OK by default).
        /// </summary>
        public DialogResult Risposta = DialogResult.Yes;

        /// <summary>
        /// What is done with a modal form that opens (the form is then expected to close itself).
        /// </summary>
        public Action<Form> SuModulo = f => f.DialogResult = DialogResult.Cancel;

        public Moduli()
        {
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (!f.Visible || !f.Modal || visti.Contains(f))
                        continue;
                    visti.Add(f);
                    if (f.GetType().Name == "MessageBoxForm")
                    {
                        Messaggi.Add((string)Leggi(f, "msgbox_text"));
                        MessageBoxButtons pulsanti = (MessageBoxButtons)Leggi(f, "msgbox_buttons");
                        f.DialogResult = pulsanti == MessageBoxButtons.YesNo ? Risposta : DialogResult.OK;
                    }
                    else
                    {
                        // Run from the message loop, not from this tick: the dialogs it opens must be answered too.
                        Form modulo = f;
                        f.BeginInvoke(new Action(() => SuModulo(modulo)));
                    }
                }
            };
            timer.Start();
        }

        public static object Leggi(object o, string nome)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(nome, PRIVATI);
                if (f != null)
                    return f.GetValue(o);
            }
            throw new MissingFieldException(o.GetType().Name, nome);
        }

        public static T Leggi<T>(object o, string nome)
        {
            return (T)Leggi(o, nome);
        }

        public static object Chiama(object o, string metodo, params object[] argomenti)
        {
            try
            {
                return o.GetType().GetMethod(metodo, PRIVATI).Invoke(o, argomenti);
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
        }

        /// <summary>
        /// Clicks a button of the form the way a user does: its Click handler runs.
        /// </summary>
        public static void Premi(object o, string bottone)
        {
            Leggi<Button>(o, bottone).PerformClick();
            Application.DoEvents();
        }

        /// <summary>
        /// Lets the message loop run until the condition holds (5 s at most, or the time given).
        /// </summary>
        public static void Attendi(Func<bool> condizione, int millisecondi = 5000)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!condizione() && sw.ElapsedMilliseconds < millisecondi)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Runs the action with a stand-in xdg-open first in the PATH, and returns what the program asked it to
        /// open, once the given number of requests has come (5 s at most).
        /// </summary>
        public static string[] Aperti(int attesi, Action azione)
        {
            string cartella = System.IO.Directory.CreateDirectory(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "apri" + Guid.NewGuid().ToString("N"))).FullName;
            string traccia = System.IO.Path.Combine(cartella, "aperti.txt"), path = Environment.GetEnvironmentVariable("PATH");
            System.IO.File.WriteAllText(System.IO.Path.Combine(cartella, "xdg-open"), "#!/bin/sh\necho \"$1\" >> " + traccia + "\n");
            Process.Start("chmod", "+x " + System.IO.Path.Combine(cartella, "xdg-open")).WaitForExit();
            Environment.SetEnvironmentVariable("PATH", cartella + ":" + path);
            try
            {
                azione();
                Func<string[]> aperti = () => System.IO.File.Exists(traccia) ? System.IO.File.ReadAllLines(traccia) : new string[0];
                Attendi(() => aperti().Length >= attesi);
                return aperti();
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
                System.IO.Directory.Delete(cartella, true);
            }
        }

        public void Dispose()
        {
            timer.Stop();
            timer.Dispose();
        }
    }
}
