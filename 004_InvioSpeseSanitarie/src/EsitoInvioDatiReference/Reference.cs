// PENDING (issue 5): the generated client of the outcomes service.
using System;
using System.Web.Services.Protocols;

namespace InvioSpeseSanitarie.EsitoInvioDatiReference
{
    public class EsitoInvioDatiSpesa730Service : SoapHttpClientProtocol
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public datiOutput EsitoInvii(datiInput input) { throw new NotImplementedException(); }
    }
    public class datiInput { public string pinCode; public string dataInizio; public string dataFine; }
    public class datiOutput { public string esitoChiamata; public dettaglioEsitoNegativo[] esitiNegativi; public dettaglioEsitoPositivo[] esitiPositivi; }
    public class dettaglioEsitoNegativo { public string descrizione; }
    public class dettaglioEsitoPositivo { public string protocollo, dataInvio, stato, descrizione, nInviati, nAccolti, nWarnings, nErrori; }
}
