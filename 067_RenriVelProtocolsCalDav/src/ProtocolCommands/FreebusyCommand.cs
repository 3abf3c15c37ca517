/*
 * Posts a composed iCalendar object to an outbox URI as a free-busy query, naming the sender in an
 * Originator header and each target in its own Recipient header, and wraps the reply as a
 * GetResponse so its body can be read.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading;
using RenriVel.VObject;

namespace RenriVel.Protocols.CalDav.ProtocolCommands {

    internal sealed class FreebusyCommand : ICommand {

        private readonly Calendar calendar;
        private readonly string originator;
        private readonly string[] recepients;

        public FreebusyCommand(Uri outboxUri, Calendar calendar, string originator, string[] recepients) {
            this.Uri = outboxUri;
            this.calendar = calendar;
            this.originator = originator;
            this.recepients = recepients;
        }

        public Uri Uri { get; private set; }

        public void Prepare(HttpRequestMessage request) {
            request.Method = HttpMethod.Post;
            request.Content = new StringContent(this.calendar.Compose(), Encoding.UTF8, "text/calendar");
			request.Headers.Add("Originator", this.originator);
			// Calling Headers.Add again with the same name appends a value, so two recipients
			// produce two Recipient values and the second does not replace the first.
			foreach (var recepient in recepients) {
				request.Headers.Add("Recipient", recepient);
			}
        }

        public IResponse CreateResponse(HttpResponseMessage response, CancellationToken cancellationToken) {
            return new GetResponse(response, cancellationToken);
        }
    }
}
