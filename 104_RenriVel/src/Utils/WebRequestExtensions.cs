/*
 * Extension methods that hand back the HTTP response even when the request fails with a
 * WebException. Callers can then read error status codes and bodies without catching the exception
 * themselves.
 */
using System;
using System.Net;
using System.Net.NetworkInformation;

namespace RenriVel.Utils
{
    public static class WebRequestExtensions
    {
        /// <summary>
        /// On WebException this returns ex.Response, which is null when no response was received.
        /// </summary>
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
        /// Returns error responses only when they are HTTP responses; any other failure is rethrown
        /// with its original stack.
        /// </summary>
        public static WebResponse EndGetResponseEx(this WebRequest request, IAsyncResult asyncResult)
        {
            try
            {
                return request.EndGetResponse(asyncResult);
            }
            catch (WebException ex)
            {
                if(ex.Response is HttpWebResponse response)
                {
                    return response;
                }

                throw;
            }
        }
    }
}
