/*
 * Sends an OPTIONS request with no body to learn what the server supports, and turns the reply
 * into an OptionsResponse holding the parsed capability and method flags.
 */
using System.Net.Http;
using HttpMethod = System.Net.Http.HttpMethod;

namespace RenriVel.Protocols.CalDav.ProtocolCommands
{
    internal sealed class OptionsCommand : ICommand
    {
        public OptionsCommand (Uri path)
        {
            Uri = path;
        }

        public Uri Uri
        {
            get;
            private set;
        }

        public void Prepare(HttpRequestMessage httpRequest)
        {
            // Only the method is set here; no headers or content are added.
            httpRequest.Method = new HttpMethod ("OPTIONS");
        }

        public IResponse CreateResponse (HttpResponseMessage response, CancellationToken cancellationToken)
        {
            return new OptionsResponse (response);
        }
    }
}
