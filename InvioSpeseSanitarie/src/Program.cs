using System;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;

namespace InvioSpeseSanitarie
{
    static class Program
    {
        private static log4net.ILog logger = log4net.LogManager.GetLogger(typeof(Program));

        /// <summary>
        /// The running program listens on this port of 127.0.0.1; a second start that finds it taken asks
        /// that program to come to the front (WM_SHOWME) and ends.
        /// </summary>
        private const int PORTA_ISTANZA = 58731;

        [STAThread]
        static void Main()
        {
            // The program's amounts and dates are Italian (decimal comma), whatever the machine's language.
            CultureInfo italiano = new CultureInfo("it-IT");
            CultureInfo.DefaultThreadCurrentCulture = italiano;
            CultureInfo.DefaultThreadCurrentUICulture = italiano;
            Thread.CurrentThread.CurrentCulture = italiano;
            Thread.CurrentThread.CurrentUICulture = italiano;

            TcpListener istanza = new TcpListener(IPAddress.Loopback, PORTA_ISTANZA);
            try
            {
                istanza.Start();
            }
            catch (SocketException)
            {
                logger.Info("Programma già avviato: viene portato in primo piano");
                using (TcpClient client = new TcpClient())
                {
                    client.Connect(IPAddress.Loopback, PORTA_ISTANZA);
                }
                return;
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            FormMain form = new FormMain();
            Attendi(istanza, form);
            Application.Run(form);
            istanza.Stop();
        }

        private static void Attendi(TcpListener istanza, FormMain form)
        {
            istanza.BeginAcceptTcpClient(risultato =>
            {
                try
                {
                    istanza.EndAcceptTcpClient(risultato).Close();
                }
                catch (ObjectDisposedException)
                {
                    // The program is closing.
                    return;
                }
                form.BeginInvoke(new MethodInvoker(() => NativeMethods.PostMessage(form.Handle, NativeMethods.WM_SHOWME)));
                Attendi(istanza, form);
            }, null);
        }
    }
}
