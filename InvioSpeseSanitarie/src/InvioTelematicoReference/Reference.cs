// Client of the Sistema TS service that receives the expense files, in the form of a generated web-reference
// proxy; only the members the program calls. Username and Password come from BaseServiceClient.
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace InvioSpeseSanitarie.InvioTelematicoReference
{
    [WebServiceBinding(Name = "InvioTelematicoSS730pBinding", Namespace = InvioTelematicoSS730pService.NS)]
    public class InvioTelematicoSS730pService : BaseServiceClient
    {
        public const string NS = "urn:sistemats:730:invio";

        [SoapDocumentMethod(NS + "/inviaFile", RequestNamespace = NS, ResponseNamespace = NS, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("output")]
        public ricevutaInvio inviaFile(datiInput input)
        {
            object[] results = Invoke("inviaFile", new object[] { input });
            return (ricevutaInvio)results[0];
        }
    }

    /// <summary>
    /// The zip of the expense file with its name, the sender's encrypted PIN and the owner's tax code.
    /// </summary>
    [XmlType(Namespace = InvioTelematicoSS730pService.NS)]
    public class datiInput
    {
        public string nomeFileAllegato;
        public string pincodeInvianteCifrato;
        public string cfProprietario;
        [XmlElement(DataType = "base64Binary")] public byte[] documento;
    }

    /// <summary>
    /// codiceEsito "000" when the file was accepted for processing, with its protocol.
    /// </summary>
    [XmlType(Namespace = InvioTelematicoSS730pService.NS)]
    public class ricevutaInvio { public string codiceEsito; public string descrizioneEsito; public string protocollo; }
}
