/*
 * Calls a mail server's XML-over-HTTP admin RPC to sign in and out, read the server version, and
 * read or change one account's automatic replies, filter rules, forwarding, web signature and
 * sender block and allow lists. Each public method builds a command object. SerializeCommand wraps
 * it in an iq envelope, GetResponse posts it through a shared HttpClient, and LoadResponse keeps
 * the reply only when it is HTTP 200 and contains an iq of type result. Login returns the session
 * id that every later call passes back, and Logout ends the session. The httpClient field is
 * shared between calls: it is created on the first request with that request's credentials and
 * then reused until it is destroyed. Failures are not thrown; they come back as null, false, an
 * empty string, an error message or version 0.0.0.0.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using RenriVel.Accounts;
using RenriVel.Authentication;
using RenriVel.HtmlConversion;
using RenriVel.HtmlOperations;
using RenriVel.Mail;
using RenriVel.Protocols.IceWarp.Classes;

namespace RenriVel.Protocols.IceWarp
{
    public class IceWarpAPI
    {
        /// <summary>
        /// Used both as the serializer's default namespace and as the namespace bound to the empty
        /// prefix, so command elements carry a plain xmlns declaration instead of generated
        /// prefixes.
        /// </summary>
        private const string defaultIceWarpNameSpace = "admin:iq:rpc";

        /// <summary>
        /// Account property names that are sent to the server and then looked up in its replies.
        /// The XPath queries below repeat them as string literals, so renaming one means changing
        /// those literals too.
        /// </summary>
        private const string responderPropertyName = "a_responder";
        private const string responderMessagePropertyName = "a_respondermessage";
        private const string forwarderPropertyName = "u_forwardto";
        private const string forwarderDoNotForwardSpamPropertyName = "u_donotforwardspam";
        private const string serverSignaturePropertyName = "a_webclientsignature";
        
        /// <summary>
        /// Every command is posted to this single endpoint.
        /// </summary>
        private readonly Uri apiUri;
        /// <summary>
        /// Builds the HttpClient in CreateHttpClient; loggingWriter is passed only to that call.
        /// </summary>
        private readonly IInteractionController controller;
        private readonly TextWriter loggingWriter;

        /// <summary>
        /// Maps the integers 0 to 3 to option labels from Base. SelectedOption holds a value of the
        /// same integer kind: GetAutomaticRepliesSettings parses it from the server's
        /// respondertype, and SetAutomaticRepliesSettings sends it back as ResponderType.
        /// </summary>
        public Dictionary<int, string> Options = new()
        {
            { 0, Base.AutomaticRepliesOptionDisabled },
            { 1, Base.AutomaticRepliesOptionRespondAlways },
            { 2, Base.AutomaticRepliesOptionRespondOnce },
            { 3, Base.AutomaticRepliesOptionRespondAgainAfterAPeriod }
        };

        public string AutomaticRepliesOptionRespondAgainAfterAPeriodLabel =
            Base.AutomaticRepliesOptionRespondAgainAfterAPeriodLabel;

        /// <summary>
        /// Stays null until the first GetResponse creates it. Credentials only take effect when the
        /// client is created, so DestroyHttpClient must run before a request that needs different
        /// credentials, which is why Login calls it first.
        /// </summary>
        private HttpClient? httpClient;

        public IceWarpAPI(Uri apiUri, IInteractionController controller, TextWriter loggingWriter)
        {
            this.apiUri = apiUri;
            this.controller = controller;
            this.loggingWriter = loggingWriter;
        }

        /// <summary>
        /// XmlSerializer reaches these command, parameter and value types by reflection, so these
        /// attributes keep their members through trimming. A new command type needs its own entry
        /// here. The method serializes the command body and wraps it by hand in an iq element that
        /// carries the session id.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming",
            "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break functionality when trimming application code",
            Justification = "Dependency expressed using DynamicDependency")]
        [global::System.Diagnostics.CodeAnalysis.DynamicDependency(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.All, typeof(IceWarpAPICommand))]
        [global::System.Diagnostics.CodeAnalysis.DynamicDependency(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.All, typeof(AddMyRuleCommand))]
        [global::System.Diagnostics.CodeAnalysis.DynamicDependency(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.All, typeof(AddMyRuleCommandParams))]
        [global::System.Diagnostics.CodeAnalysis.DynamicDependency(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.All, typeof(AuthenticateCommand))]
        [global::System.Diagnostics.CodeAnalysis.DynamicDependency(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.All, typeof(AuthenticateCommandParams))]
        [global::System.Diagnostics.CodeAnalysis.DynamicDependency(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.All, typeof(AuthenticateSSOCommand))]
        [global::System.Diagnostics.CodeAnalysis.DynamicDependency(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.All, typeof(DeleteMyRuleCommand))]
        [global::System.Diagnostics.CodeAnalysis.DynamicDependency(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.All, typeof(DeleteMyRuleCommandParams))]
        [global::System.Diagnostics.CodeAnalysis.DynamicDependency(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.All, typeof(EditMyRuleCommand))]
        [global::System.Diagnostics.CodeAnalysis.DynamicDependency(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.All, typeof(EditMyRuleCommandParams))]
        [global::System.Diagnostics.CodeAnalysis.DynamicDependency(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.All, typeof(GetMyPropertiesCommand))]
        [global::System.Diagnostics.CodeAnalysis.DynamicDependency(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.All, typeof(GetMyPropertiesCommandParams))]
        [global::System.Diagnostics.CodeAnalysis.DynamicDependency(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.All, typeof(GetMyRulesInfoListCommand))]
        [global::System.Diagnostics.CodeAnalysis.DynamicDependency(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.All, typeof(GetMyRulesInfoListCommandParams))]
        [global::System.Diagnostics.CodeAnalysis.DynamicDependency(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.All, typeof(GetServerPropertiesCommand))]
        [global::System.Diagnostics.CodeAnalysis.DynamicDependency(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.All, typeof(GetServerPropertiesCommandParams))]
        [global::System.Diagnostics.CodeAnalysis.DynamicDependency(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.All, typeof(LogoutCommand))]
        [global::System.Diagnostics.CodeAnalysis.DynamicDependency(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.All, typeof(MoveMyRuleCommand))]
        [global::System.Diagnostics.CodeAnalysis.DynamicDependency(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.All, typeof(MoveMyRuleCommandParams))]
        [global::System.Diagnostics.CodeAnalysis.DynamicDependency(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.All, typeof(SetMyPropertiesCommand))]
        [global::System.Diagnostics.CodeAnalysis.DynamicDependency(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.All, typeof(SetMyPropertiesCommandParams))]
        [global::System.Diagnostics.CodeAnalysis.DynamicDependency(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.All, typeof(TRulesInfoList))]
        [global::System.Diagnostics.CodeAnalysis.DynamicDependency(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.All, typeof(TAccountResponder))]
        [global::System.Diagnostics.CodeAnalysis.DynamicDependency(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.All, typeof(TAccountResponderMessage))]
        [global::System.Diagnostics.CodeAnalysis.DynamicDependency(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.All, typeof(GetSpamQueueInfoListCommand))]
        [global::System.Diagnostics.CodeAnalysis.DynamicDependency(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.All, typeof(GetSpamQueueInfoListCommandParams))]
        private string SerializeCommand<T>(T command) where T : IceWarpAPICommand
        {
            // Passing a namespace set that holds only the empty prefix also stops XmlSerializer
            // from adding its default xsi and xsd declarations to the root element.
            var ns = new XmlSerializerNamespaces();
            ns.Add(String.Empty, defaultIceWarpNameSpace);
            // The declaration is omitted because the output is pasted inside the iq wrapper, where
            // an XML declaration would make the document invalid.
            var settings = new XmlWriterSettings
            {
                Indent = true,
                OmitXmlDeclaration = true
            };
            var xml = String.Empty;
            using (var writer = new StringWriter())
            {
                using (var xmlWriter = XmlWriter.Create(writer, settings))
                {
                    // The serializer is built for the base type, so every command shares one root
                    // element. A concrete type this serializer does not know makes Serialize
                    // throw, and each public caller turns that exception into its failure result.
                    var serializer = new XmlSerializer(typeof(IceWarpAPICommand), defaultIceWarpNameSpace);
                    serializer.Serialize(xmlWriter, command, ns);
                    // Commands without a session (sign-in, server version) get a bare iq.
                    // Otherwise the id becomes the sid attribute, for example sid "abc" gives <iq
                    // sid="abc">…</iq>.
                    if (command.SessionId == null)
                    {
                        xml += $"<iq>{writer}</iq>";
                    }
                    else
                    {
                        xml += $"<iq sid=\"{command.SessionId}\">{writer}</iq>";
                    }
                    return xml;
                }
            }
        }

        /// <summary>
        /// Returns null for a missing response, any status other than 200, or a reply without a
        /// result iq, and every caller treats that null as failure. The body is read by blocking on
        /// the async stream.
        /// </summary>
        private XmlDocument? LoadResponse(HttpResponseMessage? response, CancellationToken cancellationToken)
        {
            if (response == null || response.StatusCode != HttpStatusCode.OK)
                return null;
            
            var data = new XmlDocument();
            // With Namespaces off, element names are matched literally, so the XPath expressions
            // in this class need no namespace manager. DTDs in the reply are skipped instead of
            // processed.
            using (var reader = new XmlTextReader(response.Content.ReadAsStreamAsync(cancellationToken).ConfigureAwait(false).GetAwaiter().GetResult())
                   {
                       Namespaces = false,
                       DtdProcessing = DtdProcessing.Ignore
                   })
            {
                data.Load(reader);

                // A 200 reply can still hold an iq whose type is not result. This check is what
                // turns such a reply into a failure.
                if (data.SelectSingleNode("//iq[@type='result']") == null)
                    return null;

                return data;
            }
        }

        /// <summary>
        /// Serializes the command, encodes it as UTF-8 and posts it as text/plain, blocking until
        /// the response arrives. The credentials argument is used only when no client exists yet.
        /// If a client already exists, it is reused with whatever credentials it was built with.
        /// The caller owns the returned response and disposes it.
        /// </summary>
        private HttpResponseMessage? GetResponse(IceWarpAPICommand command, CancellationToken cancellationToken, System.Net.ICredentials? credentials = null)
        {
            var xml = SerializeCommand(command);
            var encoded = Encoding.UTF8.GetBytes(xml);

            if (httpClient == null)
                CreateHttpClient(credentials);

            var request = new HttpRequestMessage(HttpMethod.Post, apiUri);
            request.Content = new ByteArrayContent(encoded);
            request.Content.Headers.ContentType = new MediaTypeHeaderValue("text/plain");
            // The null-conditional turns a missing client into a null response, which callers
            // handle like a non-200 reply.
            var response = httpClient?.SendAsync(request, cancellationToken).ConfigureAwait(false).GetAwaiter().GetResult();
            return response;
        }

        /// <summary>
        /// Returns a session id, or null when no session could be opened. It first tries single
        /// sign-on with the network credentials for apiUri, then falls back to a username and
        /// password command. Any exception in the outer block also yields null.
        /// </summary>
        public string? Login(Accounts.Credentials credentials, CancellationToken cancellationToken)
        {
            try
            {
                try
                {
                    // Drops any client built for an earlier session so that the SSO request
                    // creates a fresh one carrying these credentials.
                    DestroyHttpClient();

                    // let's try SSO login with current credentials
                    var command = new AuthenticateSSOCommand();

                    // try to create new API session with this credentials
                    using (var response = GetResponse(command, cancellationToken, credentials.GetCredentials(apiUri)))
                    {
                        // A null or non-200 SSO reply returns null from Login outright; the
                        // password attempt below is not reached in that case.
                        if (response == null || response.StatusCode != HttpStatusCode.OK)
                            return null;

                        var data = new XmlDocument();
                        // This parses the reply directly instead of using LoadResponse. If the
                        // result iq has no sid attribute, control leaves this block and falls
                        // through to password authentication.
                        data.Load(response.Content.ReadAsStreamAsync().ConfigureAwait(false).GetAwaiter().GetResult());

                        var sessionId = data.SelectSingleNode("//iq[@type='result']/@sid")?.Value;
                        if (sessionId != null)
                            return sessionId;
                    }
                }
                catch
                {
                    // Runs only on an exception. If SSO answers 200 without a sid, the client
                    // built with the network credentials is kept and reused for the password
                    // attempt.
                    DestroyHttpClient();
                }

                // if SSO login failed, try to do normal API auth
                var clientCredential = credentials.GetClientCredential();
                // The identity including its domain and the password travel inside the serialized
                // command body. Because no credentials are passed to GetResponse here, they only
                // matter when a new client is created.
                var authenticateCommand = new AuthenticateCommand(clientCredential.AuthenticationIdWithDomain, clientCredential.Password);
                using (var response = GetResponse(authenticateCommand, cancellationToken))
                {
                    if (response == null || response.StatusCode != HttpStatusCode.OK)
                        return null;

                    var data = new XmlDocument();
                    data.Load(response.Content.ReadAsStreamAsync().ConfigureAwait(false).GetAwaiter().GetResult());

                    // Null when the result iq is missing or has no sid.
                    return data.SelectSingleNode("//iq[@type='result']/@sid")?.Value;
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// True only for a 200 reply. The client is disposed only then, so after a failed logout
        /// the old client is still used for the next request.
        /// </summary>
        public bool Logout(string sessionId, CancellationToken cancellationToken)
        {
            try
            {
                var command = new LogoutCommand(sessionId);
                using (var response = GetResponse(command, cancellationToken))
                {
                    if (response == null || response.StatusCode != HttpStatusCode.OK)
                        return false;

                    DestroyHttpClient();

                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The three boolean flags are passed to the controller unchanged. The extra headers ask
        /// the server for gzip or deflate encoded bodies.
        /// </summary>
        private void CreateHttpClient(System.Net.ICredentials? credentials = null)
        {
            httpClient = controller.CreateHttpClient(credentials, loggingWriter, false, true, false);
            httpClient.DefaultRequestHeaders.AcceptEncoding.Add(new StringWithQualityHeaderValue("gzip"));
            httpClient.DefaultRequestHeaders.AcceptEncoding.Add(new StringWithQualityHeaderValue("deflate"));
        }

        /// <summary>
        /// Nulling the field is what makes the next GetResponse build a new client.
        /// </summary>
        private void DestroyHttpClient()
        {
            httpClient?.Dispose();
            httpClient = null;
        }
        
        /// <summary>
        /// Reads the c_version server property without a session. Any failure, including a missing
        /// value or one Version cannot parse, yields 0.0.0.0.
        /// </summary>
        public Version APIVersion(CancellationToken cancellationToken)
        {
            try
            {
                var command = new GetServerPropertiesCommand(null, [(PropName)"c_version"]);

                using (var response = GetResponse(command, cancellationToken))
                {
                    var data = LoadResponse(response, cancellationToken);
                    if (data == null)
                        return new Version(0, 0, 0, 0);
                    
                    // The XPath finds the propname whose text matches, climbs two levels (propname
                    // to apiproperty to item), then descends to propertyval/val. The other
                    // property lookups in this class use the same pattern.
                    var value = data.SelectSingleNode("//iq[@type='result']/query/result/item/apiproperty/propname[text() = 'c_version']/../../propertyval/val")
                        ?.InnerText;
                    
                    if (value == null)
                        return new Version(0, 0, 0, 0);

                    // Keeps only the text before the first space, so "12.1.0 abc" becomes
                    // "12.1.0". A bare "12" still makes the Version constructor throw, and the
                    // catch then returns 0.0.0.0.
                    if (value.IndexOf(' ') > -1)
                        return new Version(value.Substring(0, value.IndexOf(' ')));

                    return new Version(value);
                }
            }
            catch (Exception)
            {
                return new Version(0, 0, 0, 0);
            }
        }

        /// <summary>
        /// Fetches both responder properties in one call and maps them onto
        /// AutomaticRepliesSettings. It returns null if the reply fails, either property is
        /// missing, or parsing throws.
        /// </summary>
        public AutomaticRepliesSettings? GetAutomaticRepliesSettings(string sessionId, CancellationToken cancellationToken)
        {
            try
            {
                var command = new GetMyPropertiesCommand(sessionId,
                    [
                        (PropName?)responderPropertyName, 
                        (PropName?)responderMessagePropertyName
                    ]);

                using (var response = GetResponse(command, cancellationToken))
                {
                    var data = LoadResponse(response, cancellationToken);
                    if (data == null)
                        return null;

                    // Each lookup selects the propertyval element of one property; both must be
                    // present, or the method returns null.
                    var a_responder = data.SelectSingleNode("//iq[@type='result']/query/result/item/apiproperty/propname[text() = 'a_responder']/../../propertyval");
                    var a_respondermessage = data.SelectSingleNode("//iq[@type='result']/query/result/item/apiproperty/propname[text() = 'a_respondermessage']/../../propertyval");

                    if (a_responder == null || a_respondermessage == null)
                        return null;

                    // Each path starts with //, so it searches the whole reply document rather
                    // than only the node it is called on. Each lookup therefore takes the first
                    // matching element anywhere in the response.
                    var respondertype = a_responder.SelectSingleNode("//respondertype")?.InnerText;
                    var respondbetweenfrom = a_responder.SelectSingleNode("//respondbetweenfrom")?.InnerText;
                    var respondbetweento = a_responder.SelectSingleNode("//respondbetweento")?.InnerText;
                    var subject = a_respondermessage.SelectSingleNode("//subject")?.InnerText;
                    var text = a_respondermessage.SelectSingleNode("//text")?.InnerText;
                    var respondperiod = a_respondermessage.SelectSingleNode("//respondperiod")?.InnerText;
                    var respondonlyiftome = a_respondermessage.SelectSingleNode("//respondonlyiftome")?.InnerText;

                    var result = new AutomaticRepliesSettings()
                    {
                        SelectedOption = 0
                    };

                    // int.Parse throws on non-numeric text, and the catch then discards the whole
                    // result as null. A missing element leaves the option at 0.
                    if (respondertype != null)
                        result.SelectedOption = int.Parse(respondertype);

                    // DateTime.TryParse uses the current culture. An unparseable or missing date
                    // leaves From or To unset instead of failing the call.
                    if (respondbetweenfrom != null && DateTime.TryParse(respondbetweenfrom, out var fromDate))
                        result.From = fromDate;

                    if (respondbetweento != null && DateTime.TryParse(respondbetweento, out var toDate))
                        result.To = toDate;

                    result.Subject = subject ?? String.Empty;
                    // Line breaks become <br /> for HTML display; SetAutomaticRepliesSettings
                    // converts the HTML back to plain text. Environment.NewLine depends on the
                    // platform: on Windows, "Hi\r\nBye" becomes "Hi<br />Bye", but a lone "\n" is
                    // left as it is.
                    result.Message = text?.Replace(Environment.NewLine, "<br />") ?? String.Empty;

                    // A missing or non-numeric period becomes 0.
                    if (respondperiod != null && int.TryParse(respondperiod, out var retryPeriod))
                        result.NumericValueForOption = retryPeriod;
                    else
                        result.NumericValueForOption = 0;

                    // Only "1" means true; any other value means false, and an absent element
                    // leaves the property at its default.
                    if (respondonlyiftome != null)
                        result.ReplyOnlyIfSentToMe = respondonlyiftome == "1";

                    // The reply is never read for this value; every result is set to All.
                    result.ExternalAudience = AutomaticRepliesExternalAudience.All;
                    return result;
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Sends the responder settings and message as two properties in one command.
        /// SelectedOption must have a value: a null throws, and the catch returns false.
        /// </summary>
        public bool SetAutomaticRepliesSettings(string sessionId, AutomaticRepliesSettings settings, CancellationToken cancellationToken)
        {
            try
            {
                var command = new SetMyPropertiesCommand(sessionId,
                    [
                        new Property()
                        { 
                            ApiProperty = (PropName?)responderPropertyName,
                            PropertyValue = new TAccountResponder()
                            {
                                ResponderType = settings.SelectedOption!.Value,
                                RespondBetweenFromDate = settings.From,
                                RespondBetweenToDate = settings.To,
                                RespondPeriod = settings.NumericValueForOption,
                                ReplyOnlyIfSentToMe = settings.ReplyOnlyIfSentToMe == true ? 1 : 0
                            }
                        },
                        new Property()
                        { 
                            ApiProperty = (PropName?)responderMessagePropertyName,
                            PropertyValue = new TAccountResponderMessage()
                            {
                                Subject = settings.Subject,
                                Text = HtmlConversion.HtmlConversion.MakePlainTextFromHtml(settings.Message ?? String.Empty)
                            }
                        }
                    ]);

                // The response is disposed without being checked, so true only means that the
                // request completed without an exception, even if the status was not 200 or the
                // reply was an error.
                using (GetResponse(command, cancellationToken))
                {
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The rule type is kept through trimming because the serializer reflects over it. The
        /// method returns every rule item in the reply, or null if the request fails or any item
        /// fails to deserialize.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming",
            "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break functionality when trimming application code",
            Justification = "Dependency expressed using DynamicDependency")]
        [global::System.Diagnostics.CodeAnalysis.DynamicDependency(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.All, typeof(TRulesInfoList))]
        public List<TRulesInfoList>? GetSieveRules(string sessionId, CancellationToken cancellationToken)
        {
            try
            {
                var command = new GetMyRulesInfoListCommand(sessionId);

                using (var response = GetResponse(command, cancellationToken))
                {
                    // One serializer is built per call and reused for each item.
                    var serializer = new XmlSerializer(typeof(TRulesInfoList));
                    var data = LoadResponse(response, cancellationToken);
                    if (data == null)
                        return null;

                    var itemNodes = data.SelectNodes("//iq[@type='result']/query/result/item");
                    if (itemNodes == null)
                        return null;

                    var results = new List<TRulesInfoList>(itemNodes.Count);
                    foreach (XmlNode node in itemNodes)
                    {
                        // Each item element is deserialized separately from its own markup. An
                        // item that throws turns the whole list into null, while a null result is
                        // simply skipped.
                        using (var reader = new StringReader(node.OuterXml))
                        {
                            if (serializer.Deserialize(reader) is TRulesInfoList result)
                                results.Add(result);
                        }
                    }

                    return results;
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// A rule whose RuleId is 0 is treated as new and added; any other id edits the existing
        /// rule. Success requires the reply's result text to be exactly "1".
        /// </summary>
        public bool SetSieveRule(string sessionId, TRulesInfoList rule, CancellationToken cancellationToken)
        {
            try
            {
                IceWarpAPICommand command;

                if (rule.RuleId == 0)
                    command = new AddMyRuleCommand(sessionId, rule);
                else
                    command = new EditMyRuleCommand(sessionId, rule);

                using (var response = GetResponse(command, cancellationToken))
                {
                    var data = LoadResponse(response, cancellationToken);
                    if (data == null)
                        return false;

                    // This status check is shared by DeleteRule, MoveRule and SetServerSignature:
                    // a missing result element or any text other than "1" gives false.
                    var status = data.SelectSingleNode("//iq[@type='result']/query/result")?.InnerText;
                    return status == "1";
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Removes the rule with the given id and reports success by the same "1" result check.
        /// </summary>
        public bool DeleteRule(string sessionId, ulong id, CancellationToken cancellationToken)
        {
            try
            {
                var command = new DeleteMyRuleCommand(sessionId, id);

                using (var response = GetResponse(command, cancellationToken))
                {
                    var data = LoadResponse(response, cancellationToken);
                    if (data == null)
                        return false;

                    var status = data.SelectSingleNode("//iq[@type='result']/query/result")?.InnerText;
                    return status == "1";
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Moves the rule one step in the given direction; down selects Down, otherwise Up.
        /// </summary>
        public bool MoveRule(string sessionId, ulong id, bool down, CancellationToken cancellationToken)
        {
            try
            {
                var command = new MoveMyRuleCommand(sessionId, id, down ? MoveMyRuleDirection.Down : MoveMyRuleDirection.Up);

                using (var response = GetResponse(command, cancellationToken))
                {
                    var data = LoadResponse(response, cancellationToken);
                    if (data == null)
                        return false;

                    var status = data.SelectSingleNode("//iq[@type='result']/query/result")?.InnerText;
                    return status == "1";
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the forwarding addresses and the spam flag. It returns null if the reply fails
        /// or has no forwarding value, even when the spam flag is present.
        /// </summary>
        public MailForwarderSettings? GetMailForwarderSettings(string sessionId, CancellationToken cancellationToken)
        {
            try
            {
                var command = new GetMyPropertiesCommand(sessionId,
                    [
                        (PropName?)forwarderPropertyName,
                        (PropName?)forwarderDoNotForwardSpamPropertyName
                    ]);

                using (var response = GetResponse(command, cancellationToken))
                {
                    var data = LoadResponse(response, cancellationToken);
                    if (data == null)
                        return null;

                    var result = new MailForwarderSettings();
                    var addresses = new List<MailAddress>();

                    var forwardTo = data.SelectSingleNode("//iq[@type='result']/query/result/item/apiproperty/propname[text() = 'u_forwardto']/../../propertyval/val")?.InnerText;
                    var doNotForwardSpamStr = data.SelectSingleNode("//iq[@type='result']/query/result/item/apiproperty/propname[text() = 'u_donotforwardspam']/../../propertyval/val")?.InnerText;

                    if (forwardTo == null)
                        return null;

                    var emails = forwardTo.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (var email in emails)
                    {
                        if (MailAddress.TryCreate(email, out var address))
                            addresses.Add(address);
                    }
                    
                    result.Addresses = addresses;
                    // Only "1" counts as true; a missing value is false.
                    result.DoNotForwardSpam = doNotForwardSpamStr != null ? doNotForwardSpamStr == "1" : false;

                    return result;
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Writes the inverse of GetMailForwarderSettings: addresses joined with semicolons, and
        /// the flag sent as "1" or "0". A null Addresses or DoNotForwardSpam throws, and the catch
        /// returns false.
        /// </summary>
        public bool SetMailForwarderSettings(string sessionId, MailForwarderSettings settings, CancellationToken cancellationToken)
        {
            try
            {
                var command = new SetMyPropertiesCommand(sessionId,
                    [
                        new Property()
                        { 
                            ApiProperty = (PropName?)forwarderPropertyName,
                            PropertyValue = new TPropertyString()
                            {
                                Value = String.Join(";", settings.Addresses!.Select(a => a.Address))
                            }
                        },
                        new Property()
                        { 
                            ApiProperty = (PropName?)forwarderDoNotForwardSpamPropertyName,
                            PropertyValue = new TPropertyString()
                            {
                                Value = (settings.DoNotForwardSpam!.Value ? "1" : "0")
                            }
                        }
                    ]);

                // As with the responder setter, the reply is not checked, so true means only that
                // no exception occurred.
                using (GetResponse(command, cancellationToken))
                {
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the web signature as HTML, or an empty string on any failure or when no value is
        /// stored.
        /// </summary>
        public string GetServerSignature(string sessionId, CancellationToken cancellationToken)
        {
            try
            {
                var command = new GetMyPropertiesCommand(sessionId, [
                        (PropName?)serverSignaturePropertyName
                    ]);

                using (var response = GetResponse(command, cancellationToken))
                {
                    var data = LoadResponse(response, cancellationToken);
                    if (data == null)
                        return String.Empty;

                    var signature = data.SelectSingleNode("//iq[@type='result']/query/result/item/apiproperty/propname[text() = 'a_webclientsignature']/../../propertyval/val")?.InnerText;
                    if (signature == null)
                        return String.Empty;

                    using (var textReader = new StringReader(signature))
                    {
                        // With WriteBodyOnly set, each element or end element for which
                        // IsTagDefined is true is flagged Handled before the composed HTML is
                        // returned. Text and other fragments are left unflagged.
                        using (var htmlComposer = new RenriVel.Utils.HtmlComposer(textReader) { WriteBodyOnly = true })
                        {
                            while (htmlComposer.Read())
                            {
                                var type = htmlComposer.FragmentType;

                                if ((type == RenriVel.Utils.HtmlFragmentType.Element || type == RenriVel.Utils.HtmlFragmentType.EndElement) && htmlComposer.IsTagDefined)
                                    htmlComposer.Handled = true;
                            }

                            return htmlComposer.GetComposedHtml();
                        }
                    }
                }
            }
            catch
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Stores the signature string unchanged and, unlike the other setters, checks the reply's
        /// result for "1".
        /// </summary>
        public bool SetServerSignature(string sessionId, string signature, CancellationToken cancellationToken)
        {
            try
            {
                var command = new SetMyPropertiesCommand(sessionId,
                    [
                        new Property()
                        { 
                            ApiProperty = (PropName?)serverSignaturePropertyName,
                            PropertyValue = new TPropertyString()
                            {
                                Value = signature
                            }
                        }
                    ]);

                using (var response = GetResponse(command, cancellationToken))
                {
                    var data = LoadResponse(response, cancellationToken);
                    if (data == null)
                        return false;

                    var status = data.SelectSingleNode("//iq[@type='result']/query/result")?.InnerText;
                    return status == "1";
                }
            }
            catch
            {
                return false;
            }
        }
        
        public List<string>? GetBlackAndWhiteListAsync(string sessionId, int queueType, CancellationToken cancellationToken)
        {
            var queueItems = GetRawBlackAndWhiteListAsync(sessionId, queueType, cancellationToken);
            
            if (queueItems == null)
                return null;

            return queueItems.Select(q => q.Sender.Contains('@') ? q.Sender : $"@{q.Sender}").ToList();
        }

        /// <summary>
        /// Keeps the queue item type through trimming for the serializer. The method collects every
        /// item of one queue type by paging through the server with a single command whose Offset
        /// it advances.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming",
            "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break functionality when trimming application code",
            Justification = "Dependency expressed using DynamicDependency")]
        [global::System.Diagnostics.CodeAnalysis.DynamicDependency(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.All, typeof(TSpamQueueItemInfo))]
        private List<TSpamQueueItemInfo>? GetRawBlackAndWhiteListAsync(string sessionId, int queueType, CancellationToken cancellationToken)
        {
            try
            {
                var results = new List<TSpamQueueItemInfo>();
                var command = new GetSpamQueueInfoListCommand(sessionId)
                {
                    CommandParams = new GetSpamQueueInfoListCommandParams()
                    {
                        QueueType = queueType
                    }
                };

                // The command object is reused for each page, and only its Offset changes. Any
                // failed page returns null, which discards the pages already collected.
                while (true)
                {
                    using (var response = GetResponse(command, cancellationToken))
                    {
                        var serializer = new XmlSerializer(typeof(TSpamQueueItemInfo));
                        var data = LoadResponse(response, cancellationToken);
                        if (data == null)
                            return null;

                        var itemNodes = data.SelectNodes("//iq[@type='result']/query/result/item");
                        if (itemNodes == null)
                            return null;

                        foreach (XmlNode node in itemNodes)
                        {
                            using (var reader = new StringReader(node.OuterXml))
                            {
                                if (serializer.Deserialize(reader) is TSpamQueueItemInfo result)
                                    results.Add(result);
                            }
                        }
                        
                        // A page shorter than Count ends the loop. For example, with Count 100 and
                        // pages of 100, 100 and 37 items, Offset advances by 100 twice and the
                        // loop stops after the third request with 237 items. If the total is an
                        // exact multiple of Count, one extra request returns an empty page and
                        // ends the loop.
                        if (itemNodes.Count < command.CommandParams.Count)
                            break;
                        
                        command.CommandParams.Offset += command.CommandParams.Count;
                    }
                }
                
                return results;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Makes the stored queue match the given list by adding missing senders and deleting
        /// senders that are no longer listed. Returns null when it finishes, or the exception
        /// message if the outer block throws. Individual add or delete failures are swallowed and
        /// do not change that null.
        /// </summary>
        public string? SetBlackAndWhiteListAsync(string sessionId, int queueType, List<string> list, string owner, CancellationToken cancellationToken)
        {
            try
            {
                // Existing items are keyed by Sender. Duplicate senders make ToDictionary throw,
                // so the method returns that message. A failed fetch counts as an empty queue, so
                // every listed entry is then added and none is removed.
                var queueItems = GetRawBlackAndWhiteListAsync(sessionId, queueType, cancellationToken)?.ToDictionary(i => i.Sender, i => i) ?? [];
                // The leading "@" is stripped so that "@example.com" matches the stored form
                // "example.com". Both comparisons below use default string equality, so they are
                // case-sensitive.
                var newItems = list.Select(q => q.StartsWith("@") ? q[1..] : q).ToList();

                var addToList = new List<string>();
                var removeFromList = new List<string>();
                
                foreach (var newItem in newItems)
                {
                    if (!queueItems.ContainsKey(newItem))
                        addToList.Add(newItem);
                }
                
                foreach (var queueItem in queueItems)
                {
                    // Deletion needs the server's ItemId, not the sender text, which is why the
                    // dictionary keeps the whole item.
                    if (!newItems.Contains(queueItem.Key))
                        removeFromList.Add(queueItem.Value.ItemId);
                }
                
                // All additions run before any deletions. Each request's reply is disposed
                // unchecked, and its exceptions are swallowed so the remaining entries are still
                // processed.
                foreach (var item in addToList)
                {
                    try
                    {
                        var addCommand = new AddSpamQueueInfoListCommand(sessionId, new TSpamQueueItemInfo()
                        {
                            Owner = owner,
                            QueueType = queueType.ToString(),
                            Sender = item
                        });
                        
                        using (GetResponse(addCommand, cancellationToken))
                        {
                        }
                    }
                    catch
                    {
                    }
                }
                
                foreach (var item in removeFromList)
                {
                    try
                    {
                        var removeCommand = new DeleteSpamQueueInfoListCommand(sessionId, item);
                        
                        using (GetResponse(removeCommand, cancellationToken))
                        {
                        }
                    }
                    catch
                    {
                    }
                }
                
                // Null here means only that the loops completed; it does not confirm that the
                // server accepted every change.
                return null;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
    }
}
