/*
 * Wraps a non-success HTTP response in a protocol-error WebException, putting its status code and
 * reason phrase into the message.
 */
namespace Microsoft.Exchange.WebServices.Data
{
    using System.Net.Http;

    internal class EwsHttpWebException : System.Net.WebException
    {
        public EwsHttpWebException(HttpResponseMessage response) : 
        base(string.Format(RenriVel.Protocols.Exchange.Resources.Exchange_base.HttpResponseError, response.StatusCode, response.ReasonPhrase), System.Net.WebExceptionStatus.ProtocolError)
        {
            Response = response;
        }

        /// <summary>
        /// Kept so a response object can be rebuilt from the caught exception.
        /// </summary>
        public HttpResponseMessage Response { get; private set; }
    }
}
