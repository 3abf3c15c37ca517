/*
 * Discovers account settings from a server that answers an account-template request at a fixed
 * HTTPS path on the mail address's host. The request-based TryCreateAccount sends a GET, through
 * the nested digest helper when credentials are given or as a plain request otherwise, and maps
 * the HTTP outcome to an AutoDiscoverResult. A 200 body is read by ParseAccountPlist as a property
 * list giving one dictionary of scalar or array values per account-type key. The plist-based
 * TryCreateAccount turns recognised keys into CalDAV, CardDAV, Jabber, SMTP, IMAP or POP3
 * configurations and binds them all under one new mail account configuration. The digest helper
 * answers a Digest or Basic challenge and follows redirects that stay on the same scheme and
 * server, for at most three rounds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
using RenriVel.Accounts.Mail;
using RenriVel.IM;
using RenriVel.Mail;
using RenriVel.Protocols.CalDav;
using RenriVel.Protocols.Imap;
using RenriVel.Protocols.Jabber;
using RenriVel.Protocols.Pop3;
using RenriVel.Protocols.Smtp;
using RenriVel.Utils;
using Challenge = RenriVel.Authentication.Mechanisms.Digest.DigestChallenge;
using Response = RenriVel.Authentication.Mechanisms.Digest.DigestResponse;

namespace RenriVel.Accounts.AutoDiscover
{
    public class AppleProvider : Provider
    {
        public override string Name => "Apple Server";

        /// <summary>
        /// Expects each account type as a key element followed by a dict whose children alternate
        /// key and value elements. ReadToFollowing moves forward in document order to the next key
        /// element, so outer plist wrappers are skipped. Supported values are string, integer,
        /// true, false and arrays of those; anything else ends parsing with an XmlException from
        /// ReadScalar. A repeated account type, or a repeated key inside one dict, makes
        /// Dictionary.Add throw ArgumentException.
        /// </summary>
        public static Dictionary<string, Dictionary<string, object>> ParseAccountPlist(Stream stream)
        {
            // Skipping whitespace nodes lets each ReadElementContentAsString leave the reader
            // directly on the next element, which the name checks below rely on. With DTD
            // processing ignored and no resolver, a DOCTYPE line is passed over and nothing
            // external is loaded.
            var settings = new XmlReaderSettings
            {
                IgnoreWhitespace = true,
                DtdProcessing = DtdProcessing.Ignore,
                XmlResolver = null
            };

            // CloseInput keeps its default of false, so disposing the reader leaves the stream
            // open; in this document the caller's response disposal closes it.
            using (var reader = XmlReader.Create(stream, settings))
            {
                var result = new Dictionary<string, Dictionary<string, object>>();
                while (reader.ReadToFollowing("key"))
                {
                    // Reads the key's text and moves past its end tag, leaving the reader on the
                    // dict start tag that ReadStartElement expects.
                    string accountType = reader.ReadElementContentAsString();
                    reader.ReadStartElement("dict");

                    var info = new Dictionary<string, object>();
                    // Stops on the closing dict tag; any other end tag, or a nested dict start
                    // tag, also ends this account's entries.
                    while (reader.Name != "dict" && reader.NodeType != XmlNodeType.EndElement)
                    {
                        // After the entry key is read, the reader stands on the value element,
                        // whose name selects how it is read.
                        string key = reader.ReadElementContentAsString();
                        // Arrays are the only container value. An empty self-closing array stores
                        // nothing, so the key is absent rather than mapped to an empty list.
                        if (reader.Name == "array")
                        {
                            if (!reader.IsEmptyElement)
                            {
                                // ReadArray reads items until it reaches the closing array tag,
                                // and ReadEndElement then consumes that tag.
                                reader.ReadStartElement("array");
                                ArrayList lst = ReadArray(reader);
                                info.Add(key, lst);
                                reader.ReadEndElement();
                            }
                            else
                            {
                                // A self-closing array has no end tag, so one Read moves past it.
                                reader.Read();
                            }
                            continue;
                        }

                        info.Add(key, ReadScalar(reader.Name, reader));
                    }

                    result.Add(accountType, info);
                }

                return result;
            }
        }

        /// <summary>
        /// Called with the reader on the first item, and returns with it on the closing array tag
        /// for the caller to consume. For example, an array holding a string element "a" and an
        /// integer element 5 yields a list of "a" and 5. A nested array or dict is not a scalar, so
        /// ReadScalar throws.
        /// </summary>
        private static ArrayList ReadArray(XmlReader reader)
        {
            var result = new ArrayList();

            while (reader.Name != "array" || reader.NodeType != XmlNodeType.EndElement)
            {
                object obj = ReadScalar(reader.Name, reader);
                result.Add(obj);
            }

            return result;
        }

        /// <summary>
        /// Every case moves the reader past the element it reads, which is what lets the loops in
        /// ParseAccountPlist and ReadArray advance. The values come back as string, int or bool,
        /// the runtime types that TryCreateAccount checks with "is".
        /// </summary>
        private static object ReadScalar(string type, XmlReader reader)
        {
            switch (type)
            {
                case "string":
                    return reader.ReadElementContentAsString();

                case "integer":
                    return reader.ReadElementContentAsInt();

                // Boolean values are empty elements whose name is the value, so a single Read
                // moves past them.
                case "false":
                    reader.Read();
                    return false;

                case "true":
                    reader.Read();
                    return true;
            }

            // Other plist types, such as real, date, data or dict, end the whole parse. The
            // request-based TryCreateAccount turns this into NotSupported.
            throw new XmlException(string.Format("Invalid element {0} on line {1}", type, ((IXmlLineInfo)reader).LineNumber));
        }

        /// <summary>
        /// Builds one child configuration for each usable entry. An entry is skipped when a
        /// required field is missing or has the wrong runtime type, and unknown account types are
        /// ignored. Every child logs in as the address's user part with a password secret and uses
        /// the binding-account credentials model.
        /// </summary>
        public AutoDiscoverResult TryCreateAccount(Dictionary<string, Dictionary<string, object>> plist, MailAddress email, System.Net.ICredentials credentials)
        {
            var configurations = new List<IBindableAccountConfiguration>();

            foreach (var entry in plist)
            {
                // These out variables are shared by all the cases and are overwritten by each
                // lookup.
                object useSsl, hostName, port, accountType;
                string scheme, url;

                switch (entry.Key)
                {
                    case "com.apple.macosxserver.caldav":
                        // All three values must exist with exactly the types ReadScalar yields:
                        // bool from true or false, string, and int from integer.
                        if (!entry.Value.TryGetValue("CalDAVUseSSL", out useSsl) || !(useSsl is bool) ||
                            !entry.Value.TryGetValue("CalDAVHostName", out hostName) || !(hostName is string) ||
                            !entry.Value.TryGetValue("CalDAVPort", out port) || !(port is int))
                            continue;

                        scheme = (bool)useSsl ? "https" : "http";
                        // Port 443 selects the well-known CalDAV path, whatever the scheme; any
                        // other port, for example 8443, points at the server root. The SSL flag
                        // picks only the scheme.
                        url = new UriBuilder(scheme, (string)hostName, (int)port, (int)port == 443 ? "/.well-known/caldav" : "/").Uri.OriginalString;

                        var calDav = new CalDavAccountConfiguration(email.Address, new CredentialsConfiguration(SecretType.Password, email.User, Sensitive.None, false), true, url, CredentialsModelTypes.UseBindingAccount, new NotificationSettingCollection(), 0);
                        calDav.UseSrvBootstrap = true;
                        // Clears only the address book bit, so this configuration discovers
                        // calendars only; the other mask bits stay as the constructor set them.
                        calDav.DavOptionsMask &= ~DavOptions.Addressbook;
                        configurations.Add(calDav);
                        continue;

                    case "com.apple.macosxserver.carddav":
                        if (!entry.Value.TryGetValue("CardDAVUseSSL", out useSsl) || !(useSsl is bool) ||
                            !entry.Value.TryGetValue("CardDAVHostName", out hostName) || !(hostName is string) ||
                            !entry.Value.TryGetValue("CardDAVPort", out port) || !(port is int))
                            continue;

                        scheme = (bool)useSsl ? "https" : "http";
                        // The same rule as for CalDAV: port 443 gives the well-known CardDAV path,
                        // and any other port gives the root.
                        url = new UriBuilder(scheme, (string)hostName, (int)port, (int)port == 443 ? "/.well-known/carddav" : "/").Uri.OriginalString;

                        // CardDAV uses the same configuration type; only the path and the cleared
                        // bit differ (calendar access, so it discovers address books only).
                        var cardDav = new CalDavAccountConfiguration(email.Address, new CredentialsConfiguration(SecretType.Password, email.User, Sensitive.None, false), true, url, CredentialsModelTypes.UseBindingAccount, new NotificationSettingCollection(), 0);
                        cardDav.UseSrvBootstrap = true;
                        cardDav.DavOptionsMask &= ~DavOptions.CalendarAccess;
                        configurations.Add(cardDav);
                        continue;

                    case "com.apple.macosxserver.chat":
                        if (!entry.Value.TryGetValue("JabberUseSSL", out useSsl) || !(useSsl is bool) ||
                            !entry.Value.TryGetValue("JabberHostName", out hostName) || !(hostName is string) ||
                            !entry.Value.TryGetValue("JabberPort", out port) || !(port is int))
                            continue;

                        // The host name fills two constructor arguments, and the SSL flag is
                        // passed here as a bool rather than mapped to a TlsType.
                        var jabber = new JabberAccountConfiguration(email.Address, new CredentialsConfiguration(SecretType.Password, email.User, Sensitive.None, false), true, (string)hostName, (int)port, (string)hostName, (bool)useSsl, OnlineStatus.Online, CredentialsModelTypes.UseBindingAccount, new NotificationSettingCollection(), 0);
                        configurations.Add(jabber);
                        continue;

                    case "com.apple.macosxserver.mail":
                        // Outgoing and incoming settings are checked separately, so a mail entry
                        // can yield SMTP only, incoming only, both or neither. The SSL flag maps
                        // to TlsType.UseTlsOnSpecialPort or TlsType.NoTls.
                        if (entry.Value.TryGetValue("OutgoingMailServerUseSSL", out useSsl) && useSsl is bool &&
                            entry.Value.TryGetValue("OutgoingMailServerHostName", out hostName) && hostName is string &&
                            entry.Value.TryGetValue("OutgoingMailServerPortNumber", out port) && port is int)
                        {
                            var smtp = new SmtpAccountConfiguration(email.Address, new CredentialsConfiguration(SecretType.Password, email.User, Sensitive.None, false), true, 0, (string)hostName, (int)port, (bool)useSsl ? TlsType.UseTlsOnSpecialPort : TlsType.NoTls, CredentialsModelTypes.UseBindingAccount);
                            configurations.Add(smtp);
                        }

                        // An incoming configuration also needs EmailAccountType. With an unmatched
                        // type, only the SMTP configuration from above, if any, is kept.
                        if (entry.Value.TryGetValue("EmailAccountType", out accountType) && accountType is string &&
                            entry.Value.TryGetValue("IncomingMailServerUseSSL", out useSsl) && useSsl is bool &&
                            entry.Value.TryGetValue("IncomingMailServerHostName", out hostName) && hostName is string &&
                            entry.Value.TryGetValue("IncomingMailServerPortNumber", out port) && port is int)
                        {
                            // Matched with exact case; any other value, or a POP value in
                            // different case, adds no incoming configuration.
                            if ((string)accountType == "EmailTypeIMAP")
                            {
                                var imap = new ImapAccountConfiguration(email.Address, new CredentialsConfiguration(SecretType.Password, email.User, Sensitive.None, false), true, 0, (string)hostName, (int)port, (bool)useSsl ? TlsType.UseTlsOnSpecialPort : TlsType.NoTls, CredentialsModelTypes.UseBindingAccount, new NotificationSettingCollection());
                                configurations.Add(imap);
                            }
                            else if ((string)accountType == "EmailTypePOP")
                            {
                                var pop3 = new Pop3AccountConfiguration(email.Address, new CredentialsConfiguration(SecretType.Password, email.User, Sensitive.None, false), true, 0, (string)hostName, (int)port, (bool)useSsl ? TlsType.UseTlsOnSpecialPort : TlsType.NoTls, CredentialsModelTypes.UseBindingAccount, true, 7, true, new NotificationSettingCollection());
                                configurations.Add(pop3);
                            }
                        }
                        continue;

                    default:
                        continue;
                }
            }

            // Returns NotSupported rather than NotFound because the server did answer, but with
            // nothing that could be used.
            if (configurations.Count == 0)
                return AutoDiscoverResult.NotSupported;

            // The parent takes the address as its address and login and uses email.Name as the
            // display name, with stored authentication.
            var mailAccountConfiguration = new MailAccountConfiguration(email.Address, email.Name, email.Address, AuthenticationSource.Stored, new CredentialsConfiguration(SecretType.Password, email.User, Sensitive.None, false), true, true, 0);
            foreach (IBindableAccountConfiguration configuration in configurations)
                mailAccountConfiguration.AccountConfigurations.Add(configuration);

            // Runs after the parent exists, so that each child records the parent's
            // ConfigurationUID as its binding.
            configurations.ForEach(configuration => configuration.BindingConfigurationUID = mailAccountConfiguration.ConfigurationUID);

            return AutoDiscoverResult.CreateSuccess(mailAccountConfiguration, null, null);
        }

        /// <summary>
        /// The provider asks the host synchronously; the search runs it on the thread pool.
        /// </summary>
        public override System.Threading.Tasks.Task<AutoDiscoverResult> TryCreateAccountAsync(AutoDiscoverRequest request, Action<AutoDiscoverProgress> progress, IInteractionController interactionController, CancellationToken token)
            => System.Threading.Tasks.Task.Run(() => TryCreateAccount(request, progress, token), token);

        /// <summary>
        /// Targets the mail address's host on port 443 with the req=getTemplatesForUser query. A
        /// 401 becomes Unauthorized, other non-200 replies and network failures become NotFound,
        /// XML errors become NotSupported, read errors become NotFound and cancellation becomes
        /// UserAborted.
        /// </summary>
        public AutoDiscoverResult TryCreateAccount(AutoDiscoverRequest request, Action<AutoDiscoverProgress> progress, CancellationToken token)
        {
            Uri uri = new UriBuilder("https", request.MailAddress.Host, 443, "/AccountsConfigService/api/", "?req=getTemplatesForUser").Uri;

            try
            {
                DigestHttpWebRequest digestRequest = null;
                HttpWebRequest webRequest = null;

                if (request.Credentials != null)
                {
                    // Only the password comes from the credential; the digest user name is always
                    // the address's user part.
                    NetworkCredential credential = request.Credentials.GetCredential(uri, "Basic");
                    digestRequest = new DigestHttpWebRequest(request.MailAddress.User, credential.Password);
                    digestRequest.Method = "GET";
                }
                else
                {
                    // Without credentials, a plain request is sent once. With redirects off, a 3xx
                    // reply comes back as a response, and the status check below maps it to
                    // NotFound.
                    webRequest = WebRequest.Create(uri) as HttpWebRequest;
                    if (webRequest == null)
                        return AutoDiscoverResult.NotFound;

                    webRequest.AllowAutoRedirect = false;
                    webRequest.Method = "GET";
                }

                HttpWebResponse response = null;
                try
                {
                    if (digestRequest != null)
                    {
                        // A 401 here means that both the challenge and the authenticated retry
                        // were refused.
                        response = digestRequest.GetResponseEx(uri);
                        if (response == null)
                            return AutoDiscoverResult.NotFound;

                        if (response.StatusCode == HttpStatusCode.Unauthorized)
                            return AutoDiscoverResult.Unauthorized;

                        if (response.StatusCode != HttpStatusCode.OK)
                            return AutoDiscoverResult.NotFound;
                    }
                    else
                    {
                        // HttpWebRequest.GetResponse throws WebException for error statuses such
                        // as 401; the outer catch handles these.
                        response = webRequest.GetResponse() as HttpWebResponse;
                    }

                    if (response == null)
                        return AutoDiscoverResult.NotFound;

                    if (response.StatusCode != HttpStatusCode.OK)
                        return AutoDiscoverResult.NotFound;

                    try
                    {
                        // Only a 200 body gets this far. Parsing and mapping run while the
                        // response is still open.
                        var plist = ParseAccountPlist(response.GetResponseStream());
                        return TryCreateAccount(plist, request.MailAddress, request.Credentials);
                    }
                    catch (XmlException)
                    {
                        return AutoDiscoverResult.NotSupported;
                    }
                    catch (IOException)
                    {
                        return AutoDiscoverResult.NotFound;
                    }
                }
                finally
                {
                    // Disposing the response also closes the stream that the parser read.
                    response?.Dispose();
                }
            }
            catch (WebException ex)
            {
                // Failures of the plain request arrive here. Only a 401 response is told apart;
                // DNS, connection and other status failures all become NotFound.
                if (ex.Response != null && (ex.Response as HttpWebResponse)?.StatusCode == HttpStatusCode.Unauthorized)
                    return AutoDiscoverResult.Unauthorized;

                return AutoDiscoverResult.NotFound;
            }
            catch (OperationCanceledException)
            {
                return AutoDiscoverResult.UserAborted;
            }
        }

        /// <summary>
        /// Keeps the user, password and the request shape (method, content type, body) and builds a
        /// fresh HttpWebRequest for every send, because an HttpWebRequest object can be sent only
        /// once.
        /// </summary>
        private class DigestHttpWebRequest
        {
            private string _user;
            private string _password;
            private string _realm;
            private string _contentType;
            private byte[] _postData;
            private string _requestMethod = "GET";

            public DigestHttpWebRequest(string user, string password)
            {
                _user = user;
                _password = password;
            }

            public DigestHttpWebRequest(string user, string password, string realm)
            {
                _user = user;
                _password = password;
                _realm = realm;
            }

            public string Method
            {
                get { return _requestMethod; }
                set { _requestMethod = value; }
            }

            public string ContentType
            {
                get { return _contentType; }
                set { _contentType = value; }
            }

            public byte[] PostData
            {
                get { return _postData; }
                set { _postData = value; }
            }

            #region Primary interface        
            /// <summary>
            /// Each of up to three rounds sends an unauthenticated request. A 200 or 202 reply is
            /// returned. On 401, a usable Digest challenge is preferred over any other scheme,
            /// which is treated as Basic; the authenticated request's 200, 202 or 401 is returned.
            /// A 301 or 302 to the same server replaces uri, and the next round starts
            /// unauthenticated. For example, 401 with Digest, then 302 to "/next", then 200 in
            /// round two returns that 200. Returns null when a request can't be built or no
            /// response comes back.
            /// </summary>
            public HttpWebResponse GetResponseEx(Uri uri)
            {
                HttpWebResponse response = null;

                for (int authAttempts = 0; authAttempts < 3; authAttempts++)
                {
                    HttpWebRequest request = CreateHttpWebRequestObject(uri, null);
                    if (request == null)
                        return null;

                    response = request.GetHttpResponseEx();
                    if (response == null)
                        return null;

                    if (response.StatusCode == HttpStatusCode.OK || response.StatusCode == HttpStatusCode.Accepted)
                        return response;

                    if (response.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        var headers = response.Headers;

                        bool digestauth = false;
                        bool basicauth = false;
                        string authreq = null;

                        // A server may send several WWW-Authenticate headers, and GetValues can
                        // return more than one value, so every value is checked.
                        for (int i = 0; i < headers.Count; i++)
                        {
                            if (headers.GetKey(i) == "WWW-Authenticate")
                            {
                                string[] authtypes = headers.GetValues(i);
                                foreach (string authtype in authtypes)
                                {
                                    // A Digest value needs text after "Digest "; if several
                                    // appear, the last one wins. Any other scheme, such as NTLM or
                                    // Negotiate, only sets the Basic fallback.
                                    if (authtype?.StartsWith("Digest ") == true)
                                    {
                                        if (authtype.Length > "Digest ".Length)
                                        {
                                            digestauth = true;
                                            authreq = authtype.Substring("Digest ".Length);
                                        }
                                    }
                                    else
                                        basicauth = true;
                                }
                            }
                        }

                        if (digestauth)
                        {
                            _realm = GetDigestHeaderAttribute("realm", authreq);
                            string authorization = ComputeDigestHeader(uri, authreq);

                            request = CreateHttpWebRequestObject(uri, authorization);
                            if (request == null)
                                return null;
                        }
                        else if (basicauth)
                        {
                            request = CreateHttpWebRequestObject(uri, null);
                            if (request == null)
                                return null;

                            // For the Basic path, HttpWebRequest builds the Authorization header
                            // itself from these credentials.
                            request.PreAuthenticate = true;
                            request.Credentials = new NetworkCredential(_user, _password);
                        }
                        else
                            return response;

                        response = request.GetHttpResponseEx();
                        if (response == null)
                            return null;

                        if (response.StatusCode == HttpStatusCode.OK || response.StatusCode == HttpStatusCode.Accepted)
                            return response;
                        else if (response.StatusCode == HttpStatusCode.Unauthorized)
                            return response;

                        // Only 302 and 301 replies are followed; any other status ends the method
                        // with that response.
                        if (response.StatusCode == HttpStatusCode.Redirect || response.StatusCode == HttpStatusCode.Moved || response.StatusCode == HttpStatusCode.Moved)
                        {
                            var locations = response.Headers.GetValues("Location");
                            if (locations?.Any() == true)
                            {
                                // Only the first Location value is used.
                                Uri location = GetLocationUri(uri, locations[0]);
                                // A redirect to another scheme, host or port is handed back
                                // unfollowed, and the caller's status check then yields NotFound.
                                if (!IsSameServer(uri, location))
                                    return response;
                                uri = location;
                            }
                            else
                                return response;
                        }
                        else
                            return response;
                    }
                    else if (response.StatusCode == HttpStatusCode.Redirect || response.StatusCode == HttpStatusCode.Moved || response.StatusCode == HttpStatusCode.Moved)
                    {
                        var locations = response.Headers.GetValues("Location");
                        if (locations?.Any() == true)
                        {
                            Uri location = GetLocationUri(uri, locations[0]);
                            if (!IsSameServer(uri, location))
                                return response;
                            uri = location;
                        }
                        else
                            return response;
                    }
                    else
                        return response;
                }

                // Reached only when the third round ended in a followed redirect; the last 3xx
                // response is returned.
                return response;
            }
            #endregion

            private static Uri GetLocationUri(Uri uri, string location)
            {
                if (location != null && location.StartsWith("/"))
                    uri = new Uri(new Uri(uri.GetLeftPart(UriPartial.Authority)), location);
                else
                    uri = new Uri(location);
                return uri;
            }

            private static bool IsSameServer(Uri current, Uri next)
            {
                return Uri.Compare(current, next, UriComponents.SchemeAndServer, UriFormat.Unescaped, StringComparison.OrdinalIgnoreCase) == 0;
            }

            #region Private methods

            /// <summary>
            /// Returns null when the URI does not yield an HttpWebRequest. Redirects are off so
            /// that GetResponseEx decides which ones to follow. When PostData is non-empty, it is
            /// written before the request is sent; a POST without data sends Content-Length 0.
            /// </summary>
            private HttpWebRequest CreateHttpWebRequestObject(Uri uri, string authorizationHeader)
            {
                HttpWebRequest httpRequestObject = WebRequest.Create(uri) as HttpWebRequest;
                if (httpRequestObject != null)
                {
                    httpRequestObject.AllowAutoRedirect = false;
                    httpRequestObject.Method = Method;

                    if (!string.IsNullOrEmpty(ContentType))
                        httpRequestObject.ContentType = ContentType;

                    if (authorizationHeader != null)
                        httpRequestObject.Headers.Add("Authorization", authorizationHeader);

                    if (PostData?.Length > 0)
                    {
                        httpRequestObject.ContentLength = PostData.Length;
                        Stream dataStream = httpRequestObject.GetRequestStream();
                        dataStream.Write(PostData, 0, PostData.Length);
                        dataStream.Close();
                    }
                    else if (Method == "POST")
                    {
                        if (PostData == null || PostData.Length == 0)
                            httpRequestObject.ContentLength = 0;
                    }
                    return httpRequestObject;
                }
                return null;
            }

            /// <summary>
            /// Receives the challenge text with the "Digest " prefix removed. An unparseable
            /// challenge surfaces as NotSupportedException. The response covers the path and query
            /// of uri, the challenge's first realm and the current method.
            /// </summary>
            private string ComputeDigestHeader(Uri uri, string token)
            {
                Challenge authchallenge;
                try
                {
                    authchallenge = new Challenge(token);
                }
                catch (ProtocolViolationException ex)
                {
                    throw new NotSupportedException("Invalid digest", ex);
                }

                // Client nonce is a cryptographic random integer from 123400 up to 9999998, since
                // the upper bound is exclusive, written as decimal text.
                string cnonce = RandomNumberGenerator.GetInt32(123400, 9999999).ToString();

                var authresponse = new Response(authchallenge, uri.PathAndQuery, authchallenge.Realms[0], _user, null, _password, cnonce, Method);

                string authorization = "Digest " + authresponse.EncodeAsString(RenriVel.Authentication.Mechanisms.Digest.DigestResponse.UriFieldName.NotEncoded);
                return authorization;
            }

            private string GetDigestHeaderAttribute(string attributeName, string digestAuthHeader)
            {
                // Matches only quoted values: realm="mail" gives mail, and an unquoted realm gives
                // null. The attribute name goes into the pattern unescaped.
                var regHeader = new Regex($"{attributeName}=\"([^\"]*)\"");
                Match matchHeader = regHeader.Match(digestAuthHeader);
                if (matchHeader.Success)
                    return matchHeader.Groups[1].Value;
                return null;
            }
            #endregion    
        }
    }
}
