/*
 * Reads the headers of an OPTIONS reply into capability flags, allowed methods, DASL search
 * grammars and a plain copy of all headers. The constructor does all the work and closes the
 * response; the body is never read. Tokens in the DAV and Allow headers are split on commas and
 * spaces and matched exactly, including case, so unknown or differently cased tokens add no flag.
 */
namespace RenriVel.Protocols.CalDav.ProtocolCommands
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net;
    using RenriVel.Collections;

    internal sealed class OptionsResponse : IResponse
    {
        private string statusMessage;
        private HttpStatusCode statusCode;
        private DavOptions davOptions;
        private AllowOptions allowOptions;
        private string[] dasl;
        /// <summary>
        /// Filled once in the constructor from every response header. Server reads from it, and the
        /// Headers property hands out this same instance.
        /// </summary>
        private Dictionary<string, string> headers = new Dictionary<string,string>();

        public bool Success
        {
            get
            {
                // Only 200 counts as success; 204 or any other code reports failure, although the
                // headers are still parsed.
                return this.statusCode == (HttpStatusCode)200;
            }
        }

        public string StatusMessage
        {
            get { return this.statusMessage; }
        }

        public HttpStatusCode StatusCode
        {
            get { return this.statusCode; }
        }

        public DavOptions DavOptions
        {
            get { return this.davOptions; }
        }

        public AllowOptions AllowOptions
        {
            get { return this.allowOptions; }
        }

        public string[] Dasl
        {
            get { return this.dasl; }
        }

        public string Server
        {
            get
            {
                string dav;
                // Prefers X-Dav-Powered-By over Server and returns an empty string when neither is
                // present. The dictionary uses the default case-sensitive comparer, so these keys
                // must match the casing the headers were stored with.
                if (!headers.TryGetValue("X-Dav-Powered-By", out dav) && !headers.TryGetValue("Server", out dav))
                {
                    return string.Empty;
                }

                return dav;
            }
        }

        public Dictionary<string, string> Headers
        {
            get
            {
                return this.headers;
            }
        }

        public OptionsResponse(HttpWebResponse response, Func<HttpWebResponse, Stream> getBody)
        {
            statusCode = response.StatusCode;
            statusMessage = response.StatusDescription;

            // Copies the headers by index. For a header sent more than once, WebHeaderCollection
            // returns its values joined by commas as one string.
            for (int i = 0; i < response.Headers.Count; i++)
            {
                this.headers[response.Headers.Keys[i]] = response.Headers[i];
            }

            // Example: "DAV: 1, 2, calendar-access" splits into "1", "2" and "calendar-access",
            // giving Level1 | Level2 | CalendarAccess. A missing header leaves davOptions at its
            // default zero value.
            string dav = response.Headers["DAV"];
            if (dav != null)
            {
                string[] davItems = dav.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string davItem in davItems)
                {
                    switch (davItem)
                    {
                        case "1":
                            this.davOptions |= DavOptions.Level1;
                            break;

                        case "2":
                            this.davOptions |= DavOptions.Level2;
                            break;

                        case "3":
                            this.davOptions |= DavOptions.Level3;
                            break;

                        case "access-control":
                            this.davOptions |= DavOptions.AccessControl;
                            break;

                        case "calendar-access":
                            this.davOptions |= DavOptions.CalendarAccess;
                            break;

                        case "calendar-schedule":
                            this.davOptions |= DavOptions.CalendarSchedule;
                            break;

                        case "calendar-auto-schedule":
                            this.davOptions |= DavOptions.CalendarAutoSchedule;
                            break;

                        case "calendar-availability":
                            this.davOptions |= DavOptions.CalendarAvailablity;
                            break;

                        case "inbox-availability":
                            this.davOptions |= DavOptions.InboxAvailability;
                            break;

                        case "calendar-proxy":
                            this.davOptions |= DavOptions.CalendarProxy;
                            break;

                        case "calendarserver-private-events":
                            this.davOptions |= DavOptions.CalendarServerPrivateEvents;
                            break;

                        case "calendarserver-private-comments":
                            this.davOptions |= DavOptions.CalendarServerPrivateComments;
                            break;

                        case "calendarserver-principal-property-search":
                            this.davOptions |= DavOptions.CalendarServerPrincipalPropertySearch;
                            break;

                        case "addressbook":
                            this.davOptions |= DavOptions.Addressbook;
                            break;

                        case "extended-mkcol":
                            this.davOptions |= DavOptions.ExtendedMkcol;
                            break;
                    }
                }
            }

            // Example: "Allow: OPTIONS, GET, PROPFIND" sets Options | Get | PropFind. Methods
            // outside the cases below, such as PATCH, are ignored.
            string allow = response.Headers["Allow"];
            if (allow != null)
            {
                string[] allowItems = allow.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string allowItem in allowItems)
                {
                    switch (allowItem)
                    {
                        case "OPTIONS":
                            this.allowOptions |= AllowOptions.Options;
                            break;

                        case "GET":
                            this.allowOptions |= AllowOptions.Get;
                            break;

                        case "HEAD":
                            this.allowOptions |= AllowOptions.Head;
                            break;

                        case "POST":
                            this.allowOptions |= AllowOptions.Post;
                            break;

                        case "PUT":
                            this.allowOptions |= AllowOptions.Put;
                            break;

                        case "DELETE":
                            this.allowOptions |= AllowOptions.Delete;
                            break;

                        case "TRACE":
                            this.allowOptions |= AllowOptions.Trace;
                            break;

                        case "COPY":
                            this.allowOptions |= AllowOptions.Copy;
                            break;

                        case "MOVE":
                            this.allowOptions |= AllowOptions.Move;
                            break;

                        case "PROPFIND":
                            this.allowOptions |= AllowOptions.PropFind;
                            break;

                        case "PROPPATCH":
                            this.allowOptions |= AllowOptions.PropPatch;
                            break;

                        case "LOCK":
                            this.allowOptions |= AllowOptions.Lock;
                            break;

                        case "UNLOCK":
                            this.allowOptions |= AllowOptions.Unlock;
                            break;

                        case "REPORT":
                            this.allowOptions |= AllowOptions.Report;
                            break;

                        case "ACL":
                            this.allowOptions |= AllowOptions.Acl;
                            break;

                        case "MKCOL":
                            this.allowOptions |= AllowOptions.MkCol;
                            break;

                        case "MKCALENDAR":
                            this.allowOptions |= AllowOptions.MkCalendar;
                            break;

                        case "SEARCH":
                            this.allowOptions |= AllowOptions.Search;
                            break;
                    }
                }
            }

            // DASL is split on commas only, so spaces around entries are kept: "a, b" yields "a"
            // and " b". An absent header yields an empty array rather than null.
            string davSearch = response.Headers["DASL"];
            if (davSearch == null)
            {
                dasl = new string[0];
            }
            else
            {
                dasl = davSearch.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            }

            // Closing here releases the connection, and Dispose does nothing further.
            response.Close();
        }

        public void Dispose()
        {
        }
    }
}
