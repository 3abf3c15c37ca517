using System.Net.Http;

namespace RenriVel.Protocols.Common
{
    /// <summary>
    /// Thrown when a server answers an HTTP request with a failure status; holds the response.
    /// </summary>
    public class HttpResponseException : Exception
    {
        public HttpResponseException(HttpResponseMessage response)
            : base($"{(int)response.StatusCode} {response.ReasonPhrase}")
        {
            Response = response;
        }

        public HttpResponseMessage Response { get; }
    }
}
