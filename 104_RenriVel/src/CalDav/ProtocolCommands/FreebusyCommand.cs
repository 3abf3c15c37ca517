/*
 * Sends an iCalendar scheduling request as an HTTP POST to an outbox URI. Execute composes the
 * calendar to text and hands it to the optional logger. It writes the text as UTF-8 with an
 * Originator header and one Recipient value per recipient, then waits for the request stream and
 * the response while watching a cancellation token. The four fields are set once by the
 * constructor and are only read afterwards. CreateResponse wraps the reply that Execute returned
 * in a GetResponse.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Serialization;
using RenriVel.IO;

namespace RenriVel.CalDav.ProtocolCommands
{
    /// <summary>
    /// Creates a new freebusy request and sends it to the ATTENDEE's schedule outbox.
    /// </summary>
    internal sealed class FreebusyCommand : ICommand
    {
        private Uri outboxUri;

        private iCalendar.Calendar calendar;

        private string originator;

        private string[] recepients;

        public FreebusyCommand(Uri outboxUri, iCalendar.Calendar calendar, string originator, string[] recepients)
        {
            this.outboxUri = outboxUri;
            this.calendar = calendar;
            this.originator = originator;
            this.recepients = recepients;
        }

        public Uri Uri
        {
            get { return outboxUri; }
        }

        /// <summary>
        /// Method, content type, length and headers are all set before the request stream is
        /// opened, because HttpWebRequest rejects such changes once writing has begun.
        /// </summary>
        public HttpWebResponse Execute(HttpWebRequest request, CancellationToken cancellationToken, Action<string> logBody)
        {
            request.Method = "POST";
            request.ContentType = "text/calendar";

            string text = calendar.Compose();
            if (logBody != null)
                logBody(text);

            // ContentLength is the UTF-8 byte count, not the character count: a text containing
            // one "é" is one byte longer than its length in characters.
            byte[] charData = Encoding.UTF8.GetBytes(text);
            request.ContentLength = charData.Length;
            request.Headers.Add("Originator", originator);

            // Adding the same header name again appends the value instead of replacing it, so two
            // recipients end up as one Recipient header holding both values.
            foreach (string recepient in recepients)
                request.Headers.Add("Recipient", recepient);

            var result = request.BeginGetRequestStream(null, null);
            // WaitAny returns 1 when the token's handle is signalled first; Abort then cancels the
            // pending operation, and the End call below raises a WebException instead of returning
            // a stream.
            if (WaitHandle.WaitAny(new WaitHandle[] { result.AsyncWaitHandle, cancellationToken.WaitHandle }) == 1)
            {
                // Cancel the request if the token was signaled.
                request.Abort();
            }

            using (var stream = request.EndGetRequestStream(result))
            {
                stream.Write(charData, 0, charData.Length);
            }

            // Same wait-or-abort pattern as above, this time around the response.
            result = request.BeginGetResponse(null, null);
            if (WaitHandle.WaitAny(new WaitHandle[] { result.AsyncWaitHandle, cancellationToken.WaitHandle }) == 1)
            {
                // Cancel the request if the token was signaled.
                request.Abort();
            }

            return (HttpWebResponse)request.EndGetResponse(result);
        }

        public IResponse CreateResponse(HttpWebResponse response, Func<HttpWebResponse, Stream> getBody)
        {
            return new GetResponse(response, getBody);
        }
    }
}
