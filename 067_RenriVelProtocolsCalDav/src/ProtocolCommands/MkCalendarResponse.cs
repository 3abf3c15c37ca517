/*
 * Turns the reply to a MKCALENDAR or MKCOL request into a status. Only 201 Created counts as
 * success, and for a 403 or 405 reply it keeps the name of the error element from the body.
 */
using System.Net;
using System.Net.Http;
namespace RenriVel.Protocols.CalDav.ProtocolCommands
{
    internal sealed class MkCalendarResponse: XmlResponse
    {
        private readonly string statusMessage;
        private readonly HttpStatusCode statusCode;
        private readonly string errorName = string.Empty;

        public override bool Success => this.statusCode == HttpStatusCode.Created;

        public override string StatusMessage => this.statusMessage;

        public override HttpStatusCode StatusCode => this.statusCode;

        public string ErrorName => this.errorName;

        public MkCalendarResponse (HttpResponseMessage response, CancellationToken cancellationToken): base (response, cancellationToken)
        {
            this.statusCode = response.StatusCode;
            this.statusMessage = response.ReasonPhrase ?? "";

            // A 207 multistatus body is parsed by a MultiStatusResponse that is not kept, and the
            // constructor returns before disposing the response; Success stays false because the
            // status is not 201.
            if (this.statusCode == (HttpStatusCode)207)
            {
                new MultiStatusResponse (response, cancellationToken);
                return;
            }

            if (response.StatusCode == HttpStatusCode.Forbidden ||
                response.StatusCode == HttpStatusCode.MethodNotAllowed)
            {
                // ErrorName stays empty when no error element name is found.
                this.errorName = CalDavXml.GetErrorName (this.responseReader) ?? string.Empty;
            }
            response.Dispose ();
        }

        protected override bool ParseResponse(HttpResponseMessage response)
        {
            return true;
        }
    }
}
