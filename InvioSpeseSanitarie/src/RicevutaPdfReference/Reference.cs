// Client of the Sistema TS service of the PDF receipts, in the form of a generated web-reference proxy; only
// the members the program calls. Username and Password come from BaseServiceClient.
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace InvioSpeseSanitarie.RicevutaPdfReference
{
    [WebServiceBinding(Name = "RicevutaPdf730Binding", Namespace = RicevutaPdf730Service.NS)]
    public class RicevutaPdf730Service : BaseServiceClient
    {
        public const string NS = "urn:sistemats:730:ricevutapdf";

        [SoapDocumentMethod(NS + "/RicevutaPdf", RequestNamespace = NS, ResponseNamespace = NS, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("output")]
        public datiOutput RicevutaPdf(datiInput input)
        {
            object[] results = Invoke("RicevutaPdf", new object[] { input });
            return (datiOutput)results[0];
        }
    }

    [XmlType(Namespace = RicevutaPdf730Service.NS)]
    public class datiInput { public string pinCode; public string protocollo; }

    /// <summary>
    /// esitoChiamata "0" with the receipt, otherwise the reason in descrizioneEsito.
    /// </summary>
    [XmlType(Namespace = RicevutaPdf730Service.NS)]
    public class datiOutput { public string esitoChiamata; public string descrizioneEsito; [XmlElement(DataType = "base64Binary")] public byte[] pdf; }
}
