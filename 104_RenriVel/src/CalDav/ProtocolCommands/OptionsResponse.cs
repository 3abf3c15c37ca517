/*
 * Reads the reply to an OPTIONS request, entirely inside its constructor. It copies the status and
 * every header, turns the DAV and Allow headers into flag sets and splits the DASL header into a
 * list. It then closes the HTTP response, so every property afterwards reads only the values
 * stored here. Dispose has nothing left to release. Unknown tokens in DAV or Allow are ignored,
 * and missing headers leave the flags at zero and the DASL list empty.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using System.Net;
using RenriVel.IO;
using System.Linq;

namespace RenriVel.CalDav.ProtocolCommands
{
    /// <summary>
    /// This class reads the response to an OPTIONS request from the server.
    /// </summary>
    internal sealed class OptionsResponse : IResponse
    {
        #region fields

        private string statusMessage;

        private HttpStatusCode statusCode;

        /// <summary>
        /// Flags OR-ed together from the DAV header; zero if the header is absent or holds no
        /// recognised token.
        /// </summary>
        private DavOptions davOptions;

        /// <summary>
        /// Flags OR-ed together from the Allow header, built the same way as davOptions.
        /// </summary>
        private AllowOptions allowOptions;

        /// <summary>
        /// Copy of all response headers, filled in the constructor; it uses the default comparer,
        /// so key lookups are case-sensitive on the names as the response supplied them.
        /// </summary>
        private Dictionary<string, string> headers = new Dictionary<string, string>();

        /// <summary>
        /// Never null once the constructor has run: an absent DASL header gives an empty array.
        /// </summary>
        private string[] dasl;

        #endregion

        #region IResponse implementation

        /// <summary>
        /// Returns the status text returned from the server.
        /// </summary>
        /// <value>The status text.</value>
        public string StatusMessage
        {
            get { return statusMessage; }
        }

        /// <summary>
        /// Gets the HTTP status code as returned from the server.
        /// </summary>
        /// <value>The status code.</value>
        public HttpStatusCode StatusCode
        {
            get { return statusCode; }
        }

        /// <summary>
        /// Determines whether the CalDav request was successfully processed.
        /// </summary>
        /// <value><c>true</c> if success; otherwise, <c>false</c>.</value>
        public bool Success
        {
            // Only exactly 200 counts; any other code, including other 2xx codes such as 204,
            // yields false.
            get { return StatusCode == HttpStatusCode.OK; }
        }

        #endregion

        /// <summary>
        /// Gets the options that were returned from the server in the 'DAV' header.
        /// </summary>
        /// <value>The options.</value>
        public DavOptions DavOptions
        {
            get { return davOptions; }
        }

        /// <summary>
        /// Gets the options that were returned from the server in the 'ALLOW' header.
        /// </summary>
        /// <value>The options.</value>
        public AllowOptions AllowOptions
        {
            get { return allowOptions; }
        }

        /// <summary>
        /// Gets the DASL headers returned by the server.
        /// </summary>
        /// <value>
        /// The headers.
        /// </value>
        public string[] Dasl
        {
            get { return dasl; }
        }

        /// <summary>
        /// Gets the name of the server software the requests were sent to.
        /// </summary>
        /// <value>The server software.</value>
        public string Server
        {
            get
            {
                string server;
                // X-Dav-Powered-By takes precedence over Server when both are present; if neither
                // is found the result is an empty string, never null.
                if (headers.TryGetValue("X-Dav-Powered-By", out server) ||
                    headers.TryGetValue("Server", out server))
                {
                    return server;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Gets headers returned by the server.
        /// </summary>
        /// <value>
        /// The headers.
        /// </value>
        public Dictionary<string, string> Headers
        {
            get { return headers; }
        }

        /// <summary>
        /// The body delegate is not read; everything comes from the status line and headers.
        /// </summary>
        public OptionsResponse(HttpWebResponse response, Func<HttpWebResponse, Stream> getBody)
        {
            statusCode = response.StatusCode;
            statusMessage = response.StatusDescription;

            // Keys and values are read by index from the same collection, so each name is paired
            // with its own value; assigning by key keeps the last value if a name repeats.
            for (int i = 0; i < response.Headers.Count; ++i)
                headers[response.Headers.Keys[i]] = response.Headers[i];

            // This lookup goes through the response's own header collection, not the copied
            // dictionary.
            string dav = response.Headers["DAV"];
            if (dav != null)
            {
                // Splitting on both commas and spaces with empty entries removed makes "1, 2,
                // calendar-access" give the three tokens "1", "2" and "calendar-access", which set
                // Level1, Level2 and CalendarAccess.
                foreach (string option in dav.Split(new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    // String switch matching is exact and case-sensitive, so a token in a
                    // different case, or one not listed, adds no flag.
                    switch (option)
                    {
                        case "1":
                            davOptions |= DavOptions.Level1;
                            break;

                        case "2":
                            davOptions |= DavOptions.Level2;
                            break;

                        case "3":
                            davOptions |= DavOptions.Level3;
                            break;

                        case "access-control":
                            davOptions |= DavOptions.AccessControl;
                            break;

                        case "calendar-access":
                            davOptions |= DavOptions.CalendarAccess;
                            break;

                        case "calendar-schedule":
                            davOptions |= DavOptions.CalendarSchedule;
                            break;

                        case "calendar-auto-schedule":
                            davOptions |= DavOptions.CalendarAutoSchedule;
                            break;

                        case "calendar-availability":
                            davOptions |= DavOptions.CalendarAvailablity;
                            break;

                        case "inbox-availability":
                            davOptions |= DavOptions.InboxAvailability;
                            break;

                        case "calendar-proxy":
                            davOptions |= DavOptions.CalendarProxy;
                            break;

                        case "calendarserver-private-events":
                            davOptions |= DavOptions.CalendarServerPrivateEvents;
                            break;

                        case "calendarserver-private-comments":
                            davOptions |= DavOptions.CalendarServerPrivateComments;
                            break;

                        case "calendarserver-principal-property-search":
                            davOptions |= DavOptions.CalendarServerPrincipalPropertySearch;
                            break;

                        case "addressbook":
                            davOptions |= DavOptions.Addressbook;
                            break;

                        case "extended-mkcol":
                            davOptions |= DavOptions.ExtendedMkcol;
                            break;
                    }
                }
            }

            string allow = response.Headers["Allow"];
            if (allow != null)
            {
                // Parsed the same way as DAV: "GET, PUT,PROPFIND" sets Get, Put and PropFind, and
                // method names are matched in upper case only.
                foreach (string option in allow.Split(new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    switch (option)
                    {
                        case "OPTIONS":
                            allowOptions |= AllowOptions.Options;
                            break;

                        case "GET":
                            allowOptions |= AllowOptions.Get;
                            break;

                        case "HEAD":
                            allowOptions |= AllowOptions.Head;
                            break;

                        case "POST":
                            allowOptions |= AllowOptions.Post;
                            break;

                        case "PUT":
                            allowOptions |= AllowOptions.Put;
                            break;

                        case "DELETE":
                            allowOptions |= AllowOptions.Delete;
                            break;

                        case "TRACE":
                            allowOptions |= AllowOptions.Trace;
                            break;

                        case "COPY":
                            allowOptions |= AllowOptions.Copy;
                            break;

                        case "MOVE":
                            allowOptions |= AllowOptions.Move;
                            break;

                        case "PROPFIND":
                            allowOptions |= AllowOptions.PropFind;
                            break;

                        case "PROPPATCH":
                            allowOptions |= AllowOptions.PropPatch;
                            break;

                        case "LOCK":
                            allowOptions |= AllowOptions.Lock;
                            break;

                        case "UNLOCK":
                            allowOptions |= AllowOptions.Unlock;
                            break;

                        case "REPORT":
                            allowOptions |= AllowOptions.Report;
                            break;

                        case "ACL":
                            allowOptions |= AllowOptions.Acl;
                            break;

                        case "MKCOL":
                            allowOptions |= AllowOptions.MkCol;
                            break;

                        case "MKCALENDAR":
                            allowOptions |= AllowOptions.MkCalendar;
                            break;

                        case "SEARCH":
                            allowOptions |= AllowOptions.Search;
                            break;
                    }
                }
            }

            string daslHeader = response.Headers["DASL"];
            if (daslHeader == null)
            {
                dasl = new string[0];
            }
            else
            {
                // Split only on commas, so spaces stay with the values: "<a>, <b>" yields "<a>"
                // and " <b>" with a leading space.
                dasl = daslHeader.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            }

            // Closed here because every needed value has been copied out; reading the response
            // after construction is not possible.
            response.Close();
        }


        #region IDisposable implementation

        /// <summary>
        /// Empty because the constructor already closed the response and no other resource is held.
        /// </summary>
        public void Dispose()
        {
        }

        #endregion
    }
}
