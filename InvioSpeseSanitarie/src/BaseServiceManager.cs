/*
 * Holds the connection settings shared by the web-service managers and turns SOAP faults into
 * messages meant for the user. Subclasses read the protected fields directly when they build their
 * service client, so a value set through a property applies to the next call they make.
 * DecodeSoapException maps a fault to a fixed Italian text by matching substrings.
 */
using System;
using System.Linq;
using System.Web.Services.Protocols;

namespace InvioSpeseSanitarie
{
    public class BaseServiceManager
    {
        /// <summary>
        /// Subclasses copy this into the generated client's Url before each call. Their
        /// constructors never set it, so callers assign Url first.
        /// </summary>
        protected string _url;
        /// <summary>
        /// When this is null or empty, subclasses send without a proxy. Otherwise it must parse as
        /// an absolute Uri.
        /// </summary>
        protected string _proxyServer;
        protected string _proxyUsername;
        protected string _proxyPassword;
        /// <summary>
        /// Subclasses pass this with _pincode to GenericUtils to produce the pinCode value sent to
        /// the service. It is not the TLS client certificate, which callers pass in separately.
        /// </summary>
        protected string _certificate;
        protected string _pincode;

        public string Url
        {
            get {
                return _url;
            }
            set
            {
                _url = value;
            }
        }

        public string ProxyServer
        {
            get
            {
                return _proxyServer;
            }
            set
            {
                _proxyServer = value;
            }
        }

        public string ProxyUsername
        {
            get
            {
                return _proxyUsername;
            }
            set
            {
                _proxyUsername = value;
            }
        }

        public string ProxyPassword
        {
            get
            {
                return _proxyPassword;
            }
            set
            {
                _proxyPassword = value;
            }
        }

        public string Certificate
        {
            get
            {
                return _certificate;
            }
            set
            {
                _certificate = value;
            }
        }

        public string Pincode
        {
            get
            {
                return _pincode;
            }
            set
            {
                _pincode = value;
            }
        }

        /// <summary>
        /// The fault message is lowercased and tested against the substrings in a fixed order, and
        /// the first match wins. A message containing both "rejected by policy" and "password
        /// scaduta" yields the authentication text. A message matching none of the substrings falls
        /// through to the unreachable-service text.
        /// </summary>
        protected string DecodeSoapException(SoapException se)
        {
            // A fault with no message gets the same network text that subclasses use for failures
            // that are not SOAP faults.
            if (se.Message == null)
            {
                return "Problemi di rete nell'invio dati [ISS-01]";
            }
            if (se.Message.ToLower().Contains("rejected by policy"))
            {
                return "Errore nella modalità di autenticazione: Verificare che le credenziali siano correttamente valorizzate";
            }
            else if (se.Message.ToLower().Contains("password scaduta"))
            {
                return "Password scaduta";
            }
            else if (se.Message.ToLower().Contains("utente scaduto"))
            {
                // The "utente scaduto" and "credenziali invalide" cases return this same text, so
                // the returned string cannot tell them apart.
                return "Problemi con il certificato SOGEI o con le credenziali (utente errato, password errata, utente inesistente)";
            }
            else if (se.Message.ToLower().Contains("utente disabilitato"))
            {
                return "Utente disabilitato dal sistema TS.";
            }
            else if (se.Message.ToLower().Contains("credenziali invalide"))
            {
                return "Problemi con il certificato SOGEI o con le credenziali (utente errato, password errata, utente inesistente)";
            }
            return "Servizio Invio MEF non raggiungibile.";

        }
    }
}
