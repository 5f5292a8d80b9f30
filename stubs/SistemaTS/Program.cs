// Stand-in for the Sistema TS SOAP services that take a doctor's health expenses (730 layout) and say what became
// of them: the project's own small server, not the real service, listening on 127.0.0.1 (App.config, Indirizzo).
// It answers the four services the program calls (send, outcomes, error details, PDF receipt) whatever the path,
// by the name of the operation in the SOAP body, and keeps each submission in its data folder so that it survives
// a restart. Every state file is written aside and then moved, so killing the server at any time loses nothing
// but the request in progress.
// Authentication, against the accounts of App.config: HTTP basic credentials of an unknown user or a wrong
// password give the fault "rejected by policy"; an account's state gives "password scaduta", "utente scaduto" or
// "utente disabilitato"; a PIN that does not decrypt (private key of SOGEI/SanitelCF.cer, SanitelCF.pfx) to the
// account's gives "credenziali invalide". A request without basic credentials stands for the smart-card (CNS)
// case, whose certificate the real service checks in TLS, which plain http does not carry: the account is then
// the one whose PIN the request carries.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml.Linq;

namespace SistemaTS
{
    public class Program
    {
        private static readonly XNamespace SOAP = "http://schemas.xmlsoap.org/soap/envelope/";

        public static void Main(string[] args)
        {
            string cartella = AppDomain.CurrentDomain.BaseDirectory;
            string dati = Path.GetFullPath(args.Length > 0 ? args[0] : Path.Combine(cartella, ConfigurationManager.AppSettings["CartellaDati"]));
            X509Certificate2 certificato = new X509Certificate2(Path.Combine(cartella, ConfigurationManager.AppSettings["Certificato"]),
                ConfigurationManager.AppSettings["PasswordCertificato"], X509KeyStorageFlags.Exportable);
            List<Utenza> utenze = ConfigurationManager.AppSettings["Utenze"].Split(';').Select(u => u.Split('|'))
                .Select(c => new Utenza { Utente = c[0], Password = c[1], Pin = c[2], Stato = c[3] }).ToList();
            Servizi servizi = new Servizi(new Archivio(dati), certificato.GetRSAPrivateKey(), utenze);

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(ConfigurationManager.AppSettings["Indirizzo"]);
            listener.Start();
            Console.CancelKeyPress += (s, e) => listener.Stop();
            Console.WriteLine("Sistema TS stand-in su {0}, dati in {1}", ConfigurationManager.AppSettings["Indirizzo"], dati);
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = listener.GetContext();
                }
                catch (HttpListenerException)
                {
                    break;
                }
                Gestisci(servizi, ctx);
            }
        }

        private static void Gestisci(Servizi servizi, HttpListenerContext ctx)
        {
            XElement risposta;
            string errore = "";
            try
            {
                if (ctx.Request.HttpMethod != "POST")
                {
                    throw new SoapFault("Client", "Servizio SOAP: usare POST");
                }
                XElement body = XDocument.Load(ctx.Request.InputStream).Root.Elements().First(e => e.Name.LocalName == "Body");
                XElement operazione = body.Elements().First();
                risposta = new XElement(operazione.Name.LocalName + "Response", servizi.Esegui(operazione, ctx.Request.Headers["Authorization"]));
                foreach (XElement e in risposta.DescendantsAndSelf())
                {
                    e.Name = operazione.Name.Namespace + e.Name.LocalName;
                }
            }
            catch (Exception ex)
            {
                SoapFault fault = ex as SoapFault ?? new SoapFault("Server", ex.Message);
                risposta = new XElement(SOAP + "Fault", new XElement("faultcode", "soap:" + fault.Codice), new XElement("faultstring", fault.Message));
                errore = fault.Codice + ": " + fault.Message;
            }
            Console.WriteLine("{0:yyyy-MM-dd HH:mm:ss} {1} {2}", DateTime.Now, ctx.Request.Url.AbsolutePath, errore);
            XElement envelope = new XElement(SOAP + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", SOAP), new XElement(SOAP + "Body", risposta));
            byte[] bytes = Encoding.UTF8.GetBytes(envelope.ToString(SaveOptions.DisableFormatting));
            try
            {
                ctx.Response.StatusCode = errore == "" ? 200 : 500;
                ctx.Response.ContentType = "text/xml; charset=utf-8";
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
            catch (Exception ex)
            {
                Console.WriteLine("Risposta non inviata: " + ex.Message);
            }
        }
    }

    public class Utenza
    {
        public string Utente;
        public string Password;
        public string Pin;
        public string Stato;
    }

    /// <summary>
    /// A SOAP fault: code Client or Server, and the text the client shows.
    /// </summary>
    public class SoapFault : Exception
    {
        public string Codice { get; private set; }

        public SoapFault(string codice, string testo) : base(testo)
        {
            Codice = codice;
        }
    }
}
