// What the Sistema TS clients (the *Reference folders) share: Username and Password, sent with each request as
// HTTP basic authentication.
using System;
using System.Net;
using System.Text;
using System.Web.Services.Protocols;

namespace InvioSpeseSanitarie
{
    public abstract class BaseServiceClient : SoapHttpClientProtocol
    {
        public string Username { get; set; }
        public string Password { get; set; }

        protected override WebRequest GetWebRequest(Uri uri)
        {
            WebRequest request = base.GetWebRequest(uri);
            if (Username != null)
            {
                request.Headers[HttpRequestHeader.Authorization] = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(Username + ":" + Password));
            }
            return request;
        }
    }
}
