// Client of the Sistema TS outcomes service, in the form of a generated web-reference proxy; only the members
// the program calls. Username and Password come from BaseServiceClient.
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace InvioSpeseSanitarie.EsitoInvioDatiReference
{
    [WebServiceBinding(Name = "EsitoInvioDatiSpesa730Binding", Namespace = EsitoInvioDatiSpesa730Service.NS)]
    public class EsitoInvioDatiSpesa730Service : BaseServiceClient
    {
        /// <summary>
        /// As in the error-details client, one namespace serves the binding, the action, the
        /// wrappers and each type below.
        /// </summary>
        public const string NS = "urn:sistemats:730:esitoinvii";

        /// <summary>
        /// The SOAP action is NS + "/EsitoInvii"; the argument goes as element input inside an
        /// EsitoInvii wrapper.
        /// </summary>
        [SoapDocumentMethod(NS + "/EsitoInvii", RequestNamespace = NS, ResponseNamespace = NS, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("output")]
        public datiOutput EsitoInvii(datiInput input)
        {
            // The request carries the basic-auth header that BaseServiceClient.GetWebRequest adds
            // when Username is set; the first result part is the output element.
            object[] results = Invoke("EsitoInvii", new object[] { input });
            return (datiOutput)results[0];
        }
    }

    /// <summary>
    /// Dates as dd-MM-yyyy.
    /// </summary>
    [XmlType(Namespace = EsitoInvioDatiSpesa730Service.NS)]
    public class datiInput { public string pinCode; public string dataInizio; public string dataFine; }

    /// <summary>
    /// Negative and positive outcomes are both arrays here, unlike the error-details output, whose
    /// positive outcome is a single element.
    /// </summary>
    [XmlType(Namespace = EsitoInvioDatiSpesa730Service.NS)]
    public class datiOutput { public string esitoChiamata; public dettaglioEsitoNegativo[] esitiNegativi; public dettaglioEsitoPositivo[] esitiPositivi; }

    [XmlType(Namespace = EsitoInvioDatiSpesa730Service.NS)]
    public class dettaglioEsitoNegativo { public string descrizione; }

    /// <summary>
    /// The counts arrive as text, so no number is parsed while the response is read.
    /// </summary>
    [XmlType(Namespace = EsitoInvioDatiSpesa730Service.NS)]
    public class dettaglioEsitoPositivo { public string protocollo, dataInvio, stato, descrizione, nInviati, nAccolti, nWarnings, nErrori; }
}
