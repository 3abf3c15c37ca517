using System;
using System.Net;

namespace RenriVel.Utils
{
    public static class WebRequestExtensions
    {
        /// <summary>
        /// Similar to <see cref="WebRequest.GetResponse"/>, this method returns a <see cref="HttpWebResponse"/> and will return
        /// the response even if the HTTP status indicates an error. It still throws a <see cref="WebException"/> if there are
        /// issues making the request that did not return an HTTP status.
        /// https://stackoverflow.com/questions/2311111/how-to-avoid-the-system-net-webexception-the-remote-server-returned-an-error-40/24171480#24171480
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public static HttpWebResponse GetHttpResponseEx(this HttpWebRequest request)
        {
            try
            {
                return (HttpWebResponse)request.GetResponse();
            }
            catch (WebException ex)
            {
                return (HttpWebResponse)ex.Response;
            }
        }
        /// <summary>
        /// Like <see cref="WebRequest.EndGetResponse(IAsyncResult)"/>, but this method is used with async calls 
        /// (e.g. <see cref="WebRequest.BeginGetResponse(AsyncCallback, object)"/>). In addition to validating the request, the
        /// method can also return the response if the <see cref="HttpWebRequest"/> resulted in an <see cref="HttpStatusCode"/>
        /// that indicated an error, e.g. 404 Not Found.
        /// </summary>
        /// <param name="request"></param>
        /// <param name="asyncResult"></param>
        /// <returns></returns>
        public static WebResponse EndGetResponseEx(this WebRequest request, IAsyncResult asyncResult)
        {
            try
            {
                return request.EndGetResponse(asyncResult);
            }
            catch (WebException webEx) when (webEx.Response is HttpWebResponse httpResponse)
            {
                return httpResponse;
            }
        }
    }
}
