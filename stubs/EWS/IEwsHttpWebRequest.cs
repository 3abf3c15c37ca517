// Stand-in for the EWS Managed API (Microsoft.Exchange.WebServices.Data), which no package registry serves here:
// the HTTP request/response/factory interfaces through which the library sends its requests, in the form the
// project's own ExchangeHttpWebRequest, ExchangeHttpWebResponse and ExchangeHttpWebRequestFactory implement.
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;

namespace Microsoft.Exchange.WebServices.Data
{
    public interface IEwsHttpWebRequest
    {
        string Accept { get; set; }
        bool AllowAutoRedirect { get; set; }
        X509CertificateCollection ClientCertificates { get; set; }
        string ContentType { get; set; }
        CookieContainer CookieContainer { get; set; }
        ICredentials Credentials { get; set; }
        WebHeaderCollection Headers { get; set; }
        string Method { get; set; }
        IWebProxy Proxy { get; set; }
        bool PreAuthenticate { get; set; }
        Uri RequestUri { get; }
        int Timeout { get; set; }
        bool UseDefaultCredentials { get; set; }
        string UserAgent { get; set; }
        bool KeepAlive { get; set; }
        string ConnectionGroupName { get; set; }
        void Abort();
        IAsyncResult BeginGetRequestStream(AsyncCallback callback, object state);
        IAsyncResult BeginGetResponse(AsyncCallback callback, object state);
        Stream EndGetRequestStream(IAsyncResult asyncResult);
        IEwsHttpWebResponse EndGetResponse(IAsyncResult asyncResult);
        Stream GetRequestStream();
        IEwsHttpWebResponse GetResponse();
    }

    public interface IEwsHttpWebResponse : IDisposable
    {
        string ContentEncoding { get; }
        string ContentType { get; }
        WebHeaderCollection Headers { get; }
        Uri ResponseUri { get; }
        HttpStatusCode StatusCode { get; }
        string StatusDescription { get; }
        Version ProtocolVersion { get; }
        void Close();
        Stream GetResponseStream();
    }

    public interface IEwsHttpWebRequestFactory
    {
        IEwsHttpWebRequest CreateRequest(Uri uri);
        IEwsHttpWebResponse CreateExceptionResponse(WebException exception);
    }
}
