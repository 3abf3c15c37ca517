/*
 * Reads the capabilities a server advertises in its reply to OPTIONS. The constructor copies the
 * response headers into a case-insensitive dictionary, derives flag sets from the DAV header and
 * the Allow content header and a list from DASL, and then disposes the HTTP response. Everything
 * read afterwards comes from these copies, which leaves Dispose with nothing to release.
 */
using System.Net;
using System.Net.Http;
using System.Text;
namespace RenriVel.Protocols.CalDav.ProtocolCommands
{
    internal sealed class OptionsResponse: IResponse
    {
        private readonly string statusMessage;
        private readonly HttpStatusCode statusCode;
        private readonly DavOptions davOptions;
        private readonly AllowOptions allowOptions;
        private readonly string[] dasl;
        /// <summary>
        /// Case-insensitive, so lookups such as "DAV" or "Server" match however the server
        /// capitalised the header.
        /// </summary>
        private readonly Dictionary<string, string> headers = new Dictionary<string, string> (StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Any 2xx status counts as success, for example 200 or 204.
        /// </summary>
        public bool Success => (int) this.statusCode >= 200 && (int) this.statusCode < 300;

        public string StatusMessage => this.statusMessage;

        public HttpStatusCode StatusCode => this.statusCode;

        public DavOptions DavOptions => this.davOptions;

        public AllowOptions AllowOptions => this.allowOptions;

        public string[] Dasl => this.dasl;

        /// <summary>
        /// Prefers X-Dav-Powered-By over the standard Server header, and returns an empty string
        /// when neither was sent.
        /// </summary>
        public string Server
        {
            get
            {
                string value;

                if (headers.TryGetValue ("X-Dav-Powered-By", out value) ||
                    headers.TryGetValue ("Server", out value))
                    return value;

                return string.Empty;
            }
        }

        /// <summary>
        /// Exposes the copied dictionary itself, so changes made through it also affect Server and
        /// later lookups.
        /// </summary>
        public Dictionary<string, string> Headers => headers;

        public OptionsResponse (HttpResponseMessage response)
        {
            this.statusCode = response.StatusCode;
            this.statusMessage = response.ReasonPhrase ?? "";

            // Only response headers are copied; content headers such as Allow are read separately
            // below and never enter this dictionary.
            foreach (var header in response.Headers)
            {
                this.headers[header.Key] = GetHeaderValueAsString (header.Value);
            }

            string value;
            if (this.headers.TryGetValue ("DAV", out value))
            {
                // Tokens are split on commas and spaces, so "1, 2, calendar-access" yields 1, 2
                // and calendar-access and sets Level1, Level2 and CalendarAccess; matching is
                // case-sensitive and unknown tokens are ignored.
                foreach (var val in value.Split (new [] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    switch (val)
                    {
                        // Each recognised token ORs one flag into davOptions, so a repeated token
                        // changes nothing.
                        case "1": this.davOptions |= DavOptions.Level1; break;
                        case "2": this.davOptions |= DavOptions.Level2; break;
                        case "3": this.davOptions |= DavOptions.Level3; break;
                        case "access-control": this.davOptions |= DavOptions.AccessControl; break;
                        case "calendar-access": this.davOptions |= DavOptions.CalendarAccess; break;
                        case "calendar-schedule": this.davOptions |= DavOptions.CalendarSchedule; break;
                        case "calendar-auto-schedule": this.davOptions |= DavOptions.CalendarAutoSchedule; break;
                        case "calendar-availability": this.davOptions |= DavOptions.CalendarAvailablity; break;
                        case "inbox-availability": this.davOptions |= DavOptions.InboxAvailability; break;
                        case "calendar-proxy": this.davOptions |= DavOptions.CalendarProxy; break;
                        case "calendarserver-private-events": this.davOptions |= DavOptions.CalendarServerPrivateEvents; break;
                        case "calendarserver-private-comments": this.davOptions |= DavOptions.CalendarServerPrivateComments; break;
                        case "calendarserver-principal-property-search": this.davOptions |= DavOptions.CalendarServerPrincipalPropertySearch; break;
                        case "addressbook": this.davOptions |= DavOptions.Addressbook; break;
                        case "extended-mkcol": this.davOptions |= DavOptions.ExtendedMkcol; break;
                        case "resource-sharing": this.davOptions |= DavOptions.ResourceSharing; break;
                        case "calendarserver-sharing": this.davOptions |= DavOptions.CalendarServerSharing; break;
                        case "X-ZaltaVex-Attendee-Automatic-Forward": this.davOptions |= DavOptions.XZaltaVexAttendeeAutomaticForward; break;
                        case "clientid": davOptions |= DavOptions.ClientId; break;
                    }
                }
            }

            // Allow lives on the content headers; each listed method sets its flag, and unlisted
            // or unknown method names are ignored.
            foreach (var item in response.Content.Headers.Allow)
            {
                switch (item)
                {
                    case "OPTIONS": this.allowOptions |= AllowOptions.Options; break;
                    case "GET": this.allowOptions |= AllowOptions.Get; break;
                    case "HEAD": this.allowOptions |= AllowOptions.Head; break;
                    case "POST": this.allowOptions |= AllowOptions.Post; break;
                    case "PUT": this.allowOptions |= AllowOptions.Put; break;
                    case "DELETE": this.allowOptions |= AllowOptions.Delete; break;
                    case "TRACE": this.allowOptions |= AllowOptions.Trace; break;
                    case "COPY": this.allowOptions |= AllowOptions.Copy; break;
                    case "MOVE": this.allowOptions |= AllowOptions.Move; break;
                    case "PROPFIND": this.allowOptions |= AllowOptions.PropFind; break;
                    case "PROPPATCH": this.allowOptions |= AllowOptions.PropPatch; break;
                    case "LOCK": this.allowOptions |= AllowOptions.Lock; break;
                    case "UNLOCK": this.allowOptions |= AllowOptions.Unlock; break;
                    case "REPORT": this.allowOptions |= AllowOptions.Report; break;
                    case "ACL": this.allowOptions |= AllowOptions.Acl; break;
                    case "MKCOL": this.allowOptions |= AllowOptions.MkCol; break;
                    case "MKCALENDAR": this.allowOptions |= AllowOptions.MkCalendar; break;
                    case "SEARCH": this.allowOptions |= AllowOptions.Search; break;
                }
            }

            string headervalue;
            // DASL values are split on commas only, so an entry may keep a leading space; without
            // the header the array is empty, never null.
            if (this.headers.TryGetValue ("DASL", out headervalue))
                this.dasl = headervalue.Split (new [] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            else
                this.dasl = Array.Empty<string> ();

            // The HTTP response is disposed here, so it must not be used after this object is
            // constructed.
            response.Dispose ();
        }

        public void Dispose ()
        {
        }

        /// <summary>
        /// Joins all values of a header with ", "; for values "a" and "b" the result is "a, b", and
        /// a single value is returned unchanged.
        /// </summary>
        private string GetHeaderValueAsString(IEnumerable<string> values)
        {
            var enumerator = values.GetEnumerator();
            // This first MoveNext assumes the header has at least one value.
            enumerator.MoveNext();

            var value = enumerator.Current;

            if (enumerator.MoveNext())
            {
                var builder = new StringBuilder(value);

                do
                {
                    builder.Append(", ");
                    builder.Append(enumerator.Current);
                }
                while (enumerator.MoveNext());

                return builder.ToString();
            }

            return value;
        }
    }

}
