// Client of the Sistema TS error-details service, in the form of a generated web-reference proxy; only the
// members the program calls. Username and Password come from BaseServiceClient.
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace InvioSpeseSanitarie.DettaglioErroriReference
{
    [WebServiceBinding(Name = "DettaglioErrori730Binding", Namespace = DettaglioErrori730Service.NS)]
    public class DettaglioErrori730Service : BaseServiceClient
    {
        /// <summary>
        /// One namespace serves the binding, the SOAP action, the request and response wrappers and
        /// each data type below.
        /// </summary>
        public const string NS = "urn:sistemats:730:dettaglioerrori";

        /// <summary>
        /// The SOAP action is NS + "/DettaglioErrori"; Literal with Wrapped puts the argument, as
        /// element input, inside a DettaglioErrori element in NS.
        /// </summary>
        [SoapDocumentMethod(NS + "/DettaglioErrori", RequestNamespace = NS, ResponseNamespace = NS, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("output")]
        public datiOutput DettaglioErrori(datiInput input)
        {
            // Invoke serializes the argument, sends it over the request that
            // BaseServiceClient.GetWebRequest builds, and returns the response's parts; the first
            // is the output element.
            object[] results = Invoke("DettaglioErrori", new object[] { input });
            return (datiOutput)results[0];
        }
    }

    [XmlType(Namespace = DettaglioErrori730Service.NS)]
    public class datiInput { public string pinCode; public string protocollo; }

    [XmlType(Namespace = DettaglioErrori730Service.NS)]
    public class datiOutput { public string esitoChiamata; public esitoNegativo[] esitiNegativi; public esitoPositivo esitiPositivi; }

    [XmlType(Namespace = DettaglioErrori730Service.NS)]
    public class esitoNegativo { public string descrizione; }

    [XmlType(Namespace = DettaglioErrori730Service.NS)]
    public class esitoPositivo { public dettagliEsito dettagliEsito; }

    /// <summary>
    /// With base64Binary the serializer decodes the element's text into the bytes of the CSV file.
    /// </summary>
    [XmlType(Namespace = DettaglioErrori730Service.NS)]
    public class dettagliEsito { [XmlElement(DataType = "base64Binary")] public byte[] csv; }
}
