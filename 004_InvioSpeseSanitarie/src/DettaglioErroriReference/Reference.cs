// PENDING (issue 5): the generated client of the error-details service.
using System;
using System.Web.Services.Protocols;

namespace InvioSpeseSanitarie.DettaglioErroriReference
{
    public class DettaglioErrori730Service : SoapHttpClientProtocol
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public datiOutput DettaglioErrori(datiInput input) { throw new NotImplementedException(); }
    }
    public class datiInput { public string pinCode; public string protocollo; }
    public class datiOutput { public string esitoChiamata; public esitoNegativo[] esitiNegativi; public esitoPositivo esitiPositivi; }
    public class esitoNegativo { public string descrizione; }
    public class esitoPositivo { public dettagliEsito dettagliEsito; }
    public class dettagliEsito { public byte[] csv; }
}
