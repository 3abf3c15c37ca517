// Stand-in for the Sharp.Xmpp library (no registry serves it): a small XMPP client over System.Xml.
// Real work: TCP (or TLS from the start), STARTTLS when offered, SASL PLAIN, resource binding, session, roster
// get/set, subscriptions, presence, chat messages and chat states, carbons, vcard-temp, software version,
// service discovery and in-band registration (XEP-0077), message archive queries (XEP-0313) and file transfer:
// offers (XEP-0096) over in-band bytestreams (XEP-0047) both ways, HTTP upload (XEP-0363) with an out-of-band link
// (XEP-0066) when the server has an upload service, and incoming links of that kind.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using Sharp.Xmpp.Extensions;
using Sharp.Xmpp.Extensions.Dataforms;
using Sharp.Xmpp.Im;

namespace Sharp.Xmpp.Client
{
    public class XmppClient : IDisposable
    {
        const string NsClient = "jabber:client", NsStreams = "http://etherx.jabber.org/streams",
            NsTls = "urn:ietf:params:xml:ns:xmpp-tls", NsSasl = "urn:ietf:params:xml:ns:xmpp-sasl",
            NsBind = "urn:ietf:params:xml:ns:xmpp-bind", NsSession = "urn:ietf:params:xml:ns:xmpp-session",
            NsRoster = "jabber:iq:roster", NsVCard = "vcard-temp", NsDiscoInfo = "http://jabber.org/protocol/disco#info",
            NsChatStates = "http://jabber.org/protocol/chatstates", NsCarbons = "urn:xmpp:carbons:2",
            NsForward = "urn:xmpp:forward:0", NsRegister = "jabber:iq:register", NsData = "jabber:x:data",
            NsVersion = "jabber:iq:version", NsVCardUpdate = "vcard-temp:x:update", NsDelay = "urn:xmpp:delay",
            NsDiscoItems = "http://jabber.org/protocol/disco#items", NsMam = "urn:xmpp:mam:2", NsRsm = "http://jabber.org/protocol/rsm",
            NsSi = "http://jabber.org/protocol/si", NsSiFile = "http://jabber.org/protocol/si/profile/file-transfer",
            NsFeatureNeg = "http://jabber.org/protocol/feature-neg", NsIbb = "http://jabber.org/protocol/ibb",
            NsOob = "jabber:x:oob", NsUpload = "urn:xmpp:http:upload:0", NsStanzas = "urn:ietf:params:xml:ns:xmpp-stanzas";
        const int IbbBlockSize = 4096;

        readonly string hostname, domain;
        readonly NetworkCredential credential;
        readonly int port;
        readonly bool startTls;
        readonly RemoteCertificateValidationCallback validate;
        readonly Action<string> log;
        readonly Func<HttpClient> httpClientFactory;
        readonly ConcurrentDictionary<string, TaskCompletionSource<XmlElement>> pending = new();
        readonly object writeLock = new();
        readonly HashSet<string> serverFeatures = new();
        readonly Dictionary<Jid, RosterItem> roster = new();
        // Archive queries under way, by query id: the messages the archive has sent for each so far.
        readonly ConcurrentDictionary<string, List<Im.Message>> archiveQueries = new();
        // File offers received and not yet answered, by stream id: the offer's iq.
        readonly ConcurrentDictionary<string, XmlElement> offers = new();
        // Transfers under way, by stream id: the incoming ones write to their file, the outgoing ones stop on cancel.
        readonly ConcurrentDictionary<string, (FileTransfer transfer, Stream file, CancellationTokenSource cancel)> transfers = new();
        string uploadService;
        long uploadMaxSize;
        TcpClient tcp;
        Stream stream;
        XmlReader reader;
        bool consumed;
        XmlDocument doc = new XmlDocument();
        Thread readThread;
        int nextId;
        volatile bool disposed;

        public XmppClient(string hostname, string domain, NetworkCredential credential, int port, bool startTls,
            RemoteCertificateValidationCallback validate = null, Action<string> log = null, Func<HttpClient> httpClientFactory = null)
        {
            this.hostname = string.IsNullOrEmpty(hostname) ? domain : hostname;
            this.domain = string.IsNullOrEmpty(domain) ? hostname : domain;
            this.credential = credential;
            this.port = port;
            this.startTls = startTls;
            this.validate = validate;
            this.log = log;
            this.httpClientFactory = httpClientFactory;
            Im = new XmppIm(this);
        }

        public Jid Jid { get; private set; }
        public bool Authenticated { get; private set; }
        public bool ExtensionsLoaded { get; private set; }
        public bool Connected => tcp?.Connected ?? false;
        public FileTransferSettings FileTransferSettings { get; } = new FileTransferSettings();
        public XmppIm Im { get; }

        public event EventHandler<Im.ErrorEventArgs> Error;
        public event EventHandler<StatusEventArgs> StatusChanged;
        public event EventHandler<PresencePhotoHashEventArgs> PresencePhotoHashReceived;
        public event Action<Jid> SubscriptionRequest;
        public event EventHandler<SubscriptionApprovedEventArgs> SubscriptionApproved;
        public event EventHandler<RosterUpdatedEventArgs> RosterUpdated;
        public event EventHandler<MessageEventArgs> Message;
        public event Action<SITransferRequest> FileTransferRequest;
        public event EventHandler<FileTransferAbortedEventArgs> FileTransferAborted;
        public event EventHandler<FileTransferProgressEventArgs> FileTransferProgress;
        public event EventHandler<ChatStateChangedEventArgs> ChatStateChanged;
        /// <summary>Every stanza read, before the client handles it (used by the stubs/jabber-net stand-in).</summary>
        public event Action<XmlElement> StanzaReceived;

        /// <summary>Writes a raw stanza to the stream (used by the stubs/jabber-net stand-in).</summary>
        public void SendStanza(string xml) => Write(xml);

        /// <summary>Connects, secures and (unless skipAuthentication) signs in, binds the resource and loads the server's features.</summary>
        public void Connect(CancellationToken cancellationToken, string resource = null, bool skipAuthentication = false, bool skipExtensions = false)
        {
            tcp = new TcpClient();
            var connect = tcp.ConnectAsync(hostname, port);
            connect.Wait(cancellationToken);
            stream = tcp.GetStream();
            if (!startTls)
                StartTls();
            var features = OpenStream();
            if (features["starttls", NsTls] != null && stream is not SslStream)
            {
                Write("<starttls xmlns='" + NsTls + "'/>");
                var answer = ReadElement();
                if (answer.LocalName != "proceed")
                    throw new AuthenticationException("STARTTLS refused");
                StartTls();
                features = OpenStream();
            }
            if (!skipAuthentication)
            {
                if (credential == null)
                    throw new AuthenticationException("No credentials");
                var mechanisms = features["mechanisms", NsSasl];
                // This stub tries SASL PLAIN alone and fails when the server does not offer it.
                // The library can also negotiate SCRAM-SHA-1 and DIGEST-MD5.
                if (mechanisms == null || !mechanisms.ChildNodes.OfType<XmlElement>().Any(m => m.InnerText == "PLAIN"))
                    throw new AuthenticationException("The server offers no SASL PLAIN");
                var user = credential.UserName.Contains("@") ? credential.UserName.Substring(0, credential.UserName.IndexOf('@')) : credential.UserName;
                var plain = Convert.ToBase64String(Encoding.UTF8.GetBytes("\0" + user + "\0" + credential.Password));
                Write("<auth xmlns='" + NsSasl + "' mechanism='PLAIN'>" + plain + "</auth>");
                var result = ReadElement();
                if (result.LocalName != "success")
                    throw new AuthenticationException(result.FirstChild?.LocalName ?? "not-authorized");
                features = OpenStream();
                var bind = doc.CreateElement("bind", NsBind);
                if (!string.IsNullOrEmpty(resource))
                    bind.AppendChild(doc.CreateElement("resource", NsBind)).InnerText = resource;
                var id = NewId();
                Write(IqXml("set", null, id, bind.OuterXml));
                var bound = ReadElement();
                Jid = new Jid(bound["bind", NsBind]?["jid", NsBind]?.InnerText ?? (user + "@" + domain));
                if (features["session", NsSession] != null)
                {
                    Write(IqXml("set", null, NewId(), "<session xmlns='" + NsSession + "'/>"));
                    ReadElement();
                }
                Authenticated = true;
            }
            readThread = new Thread(ReadLoop) { IsBackground = true, Name = "XMPP reader" };
            readThread.Start();
            if (!skipExtensions && Authenticated)
            {
                // The server's features, and those it offers on the account (the message archive, XEP-0313).
                foreach (var entity in new[] { domain, Jid.GetBareJid().ToString() })
                {
                    try
                    {
                        var info = IqRequest("get", entity, "<query xmlns='" + NsDiscoInfo + "'/>", cancellationToken);
                        foreach (XmlElement f in info.GetElementsByTagName("feature", NsDiscoInfo))
                            serverFeatures.Add(f.GetAttribute("var"));
                    }
                    catch (XmppException) { }
                }
                FindUploadService(cancellationToken);
                ExtensionsLoaded = true;
            }
        }

        /// <summary>The server's HTTP upload service (XEP-0363), among the items of its service discovery, and its size limit.</summary>
        void FindUploadService(CancellationToken cancellationToken)
        {
            try
            {
                var items = IqRequest("get", domain, "<query xmlns='" + NsDiscoItems + "'/>", cancellationToken);
                foreach (XmlElement item in items.GetElementsByTagName("item", NsDiscoItems))
                {
                    var info = IqRequest("get", item.GetAttribute("jid"), "<query xmlns='" + NsDiscoInfo + "'/>", cancellationToken);
                    if (!info.GetElementsByTagName("feature", NsDiscoInfo).OfType<XmlElement>().Any(f => f.GetAttribute("var") == NsUpload))
                        continue;
                    uploadService = item.GetAttribute("jid");
                    var size = info.GetElementsByTagName("field", NsData).OfType<XmlElement>().FirstOrDefault(f => f.GetAttribute("var") == "max-file-size");
                    long.TryParse(size?["value", NsData]?.InnerText, out uploadMaxSize);
                    return;
                }
            }
            catch (XmppException) { }
        }

        void StartTls()
        {
            var ssl = new SslStream(stream, false, validate ?? ((s, c, ch, e) => e == SslPolicyErrors.None));
            ssl.AuthenticateAsClient(hostname);
            stream = ssl;
        }

        XmlElement OpenStream()
        {
            Write("<?xml version='1.0'?><stream:stream to='" + domain + "' xmlns='" + NsClient + "' xmlns:stream='" + NsStreams + "' version='1.0'>");
            reader = XmlReader.Create(stream, new XmlReaderSettings { ConformanceLevel = ConformanceLevel.Fragment, IgnoreWhitespace = true, DtdProcessing = DtdProcessing.Prohibit });
            reader.MoveToContent();
            while (!(reader.NodeType == XmlNodeType.Element && reader.LocalName == "stream"))
                reader.Read();
            reader.Read();
            consumed = false;
            var features = ReadElement();
            if (features.LocalName != "features")
                throw new IOException("Unexpected " + features.LocalName);
            return features;
        }

        XmlElement ReadElement()
        {
            // The reader is left on the end of the last element read: reading further would wait for the next stanza.
            if (consumed && !reader.Read())
                throw new IOException("The server closed the stream");
            consumed = false;
            while (reader.NodeType != XmlNodeType.Element)
            {
                if (reader.NodeType == XmlNodeType.EndElement && reader.LocalName == "stream" || !reader.Read())
                    throw new IOException("The server closed the stream");
            }
            XmlElement e;
            using (var subtree = reader.ReadSubtree())
            {
                subtree.MoveToContent();
                e = (XmlElement)doc.ReadNode(subtree);
            }
            consumed = true;
            log?.Invoke("RECV: " + e.OuterXml);
            if (e.LocalName == "error" && e.NamespaceURI == NsStreams)
                throw new IOException("Stream error: " + e.FirstChild?.LocalName);
            return e;
        }

        void Write(string xml)
        {
            log?.Invoke("SEND: " + xml);
            var bytes = Encoding.UTF8.GetBytes(xml);
            lock (writeLock)
            {
                stream.Write(bytes, 0, bytes.Length);
                stream.Flush();
            }
        }

        string NewId() => "sx" + Interlocked.Increment(ref nextId);

        static string Esc(string s) => System.Security.SecurityElement.Escape(s ?? "");

        static string IqXml(string type, string to, string id, string body) =>
            "<iq type='" + type + "' id='" + id + "'" + (to != null ? " to='" + Esc(to) + "'" : "") + ">" + body + "</iq>";

        XmlElement IqRequest(string type, string to, string body, CancellationToken cancellationToken = default)
        {
            var id = NewId();
            var tcs = new TaskCompletionSource<XmlElement>(TaskCreationOptions.RunContinuationsAsynchronously);
            pending[id] = tcs;
            Write(IqXml(type, to, id, body));
            try
            {
                if (!tcs.Task.Wait(30000, cancellationToken))
                    throw new TimeoutException("No answer to the iq " + id);
            }
            finally { pending.TryRemove(id, out _); }
            var iq = tcs.Task.Result;
            if (iq.GetAttribute("type") == "error")
                throw new XmppException(iq["error"]?.FirstChild?.LocalName ?? "error", iq);
            return iq;
        }

        void ReadLoop()
        {
            try
            {
                while (!disposed)
                {
                    var e = ReadElement();
                    try { Dispatch(e); }
                    catch (Exception ex) { Error?.Invoke(this, new Im.ErrorEventArgs(ex)); }
                }
            }
            catch (Exception ex)
            {
                Authenticated = false;
                foreach (var p in pending.Values) p.TrySetException(ex);
                if (!disposed)
                    Error?.Invoke(this, new Im.ErrorEventArgs(ex));
            }
        }

        static Jid JidOf(XmlElement e, string attribute)
        {
            var v = e.GetAttribute(attribute);
            return string.IsNullOrEmpty(v) || !Jid.IsValid(v) ? null : new Jid(v);
        }

        void Dispatch(XmlElement e)
        {
            StanzaReceived?.Invoke(e);
            switch (e.LocalName)
            {
                case "iq":
                    var type = e.GetAttribute("type");
                    if ((type == "result" || type == "error") && pending.TryGetValue(e.GetAttribute("id"), out var tcs))
                        tcs.TrySetResult(e);
                    else if (type == "set" && e["query", NsRoster] is XmlElement push)
                    {
                        foreach (XmlElement item in push.GetElementsByTagName("item", NsRoster))
                            UpdateRoster(item);
                        Write(IqXml("result", null, e.GetAttribute("id"), ""));
                    }
                    else if (type == "set" && e["si", NsSi]?["file", NsSiFile] is XmlElement file)
                        OnFileOffer(e, e["si", NsSi], file);
                    else if (type == "set" && e.ChildNodes.OfType<XmlElement>().FirstOrDefault(c => c.NamespaceURI == NsIbb) is XmlElement ibb)
                        OnInBandData(e, ibb);
                    else if (type == "get" || type == "set")
                    {
                        if (e["query", NsVersion] != null)
                            Write("<iq type='result' id='" + Esc(e.GetAttribute("id")) + "' to='" + Esc(e.GetAttribute("from")) + "'><query xmlns='" + NsVersion + "'><name>Sharp.Xmpp</name><version>1.0</version></query></iq>");
                        else
                            Write("<iq type='error' id='" + Esc(e.GetAttribute("id")) + "' to='" + Esc(e.GetAttribute("from")) + "'><error type='cancel'><service-unavailable xmlns='urn:ietf:params:xml:ns:xmpp-stanzas'/></error></iq>");
                    }
                    break;
                case "presence":
                    OnPresence(e);
                    break;
                case "message":
                    OnMessage(e);
                    break;
            }
        }

        void UpdateRoster(XmlElement item)
        {
            var jid = JidOf(item, "jid");
            if (jid == null) return;
            var removed = item.GetAttribute("subscription") == "remove";
            var ri = ToRosterItem(item);
            lock (roster)
            {
                if (removed) roster.Remove(jid); else roster[jid] = ri;
            }
            RosterUpdated?.Invoke(this, new RosterUpdatedEventArgs(ri, removed));
        }

        static RosterItem ToRosterItem(XmlElement item)
        {
            var groups = item.GetElementsByTagName("group", NsRoster).OfType<XmlElement>().Select(g => g.InnerText).ToArray();
            var name = item.GetAttribute("name");
            var ri = new RosterItem(new Jid(item.GetAttribute("jid")), name.Length == 0 ? null : name, groups);
            ri.SubscriptionState = item.GetAttribute("subscription") switch
            {
                "to" => SubscriptionState.To,
                "from" => SubscriptionState.From,
                "both" => SubscriptionState.Both,
                _ => SubscriptionState.None
            };
            ri.Pending = item.GetAttribute("ask") == "subscribe";
            return ri;
        }

        void OnPresence(XmlElement e)
        {
            var from = JidOf(e, "from");
            if (from == null) return;
            switch (e.GetAttribute("type"))
            {
                case "subscribe":
                    SubscriptionRequest?.Invoke(from);
                    return;
                case "subscribed":
                    SubscriptionApproved?.Invoke(this, new SubscriptionApprovedEventArgs(from));
                    return;
                case "unsubscribe":
                case "unsubscribed":
                case "error":
                case "probe":
                    return;
            }
            var availability = e.GetAttribute("type") == "unavailable" ? Availability.Offline :
                (e["show"]?.InnerText) switch
                {
                    "away" => Availability.Away,
                    "chat" => Availability.Chat,
                    "dnd" => Availability.Dnd,
                    "xa" => Availability.Xa,
                    _ => Availability.Online
                };
            sbyte.TryParse(e["priority"]?.InnerText, out var priority);
            StatusChanged?.Invoke(this, new StatusEventArgs(from, new Status(availability, e["status"]?.InnerText, priority)));
            var photo = e["x", NsVCardUpdate]?["photo", NsVCardUpdate];
            if (photo != null)
                PresencePhotoHashReceived?.Invoke(this, new PresencePhotoHashEventArgs(from, photo.InnerText));
        }

        void OnMessage(XmlElement e)
        {
            var archived = e["result", NsMam];
            if (archived != null)
            {
                // A message of an archive query: kept for the query, not raised as a new message.
                var forwarded = archived["forwarded", NsForward];
                if (archiveQueries.TryGetValue(archived.GetAttribute("queryid"), out var found) && forwarded?["message", NsClient] is XmlElement original)
                {
                    var m = ToMessage(original, forwarded["delay", NsDelay]);
                    lock (found) found.Add(m);
                }
                return;
            }
            var carbon = e["received", NsCarbons] ?? e["sent", NsCarbons];
            if (carbon != null)
            {
                // Only the own account may send carbons.
                var from = JidOf(e, "from");
                if (from != null && Jid != null && from.GetBareJid() != Jid.GetBareJid()) return;
                var inner = carbon["forwarded", NsForward]?["message", NsClient];
                if (inner == null) return;
                var copy = ToMessage(inner);
                if (copy.Body != null)
                    Message?.Invoke(this, new MessageEventArgs(copy.From, copy, true));
                return;
            }
            var message = ToMessage(e);
            if (message.From == null) return;
            if (message.TransferRequest != null)
            {
                // A file offered as a link (XEP-0066).
                FileTransferRequest?.Invoke(message.TransferRequest);
                return;
            }
            var state = e.ChildNodes.OfType<XmlElement>().FirstOrDefault(c => c.NamespaceURI == NsChatStates);
            if (state != null && Enum.TryParse<ChatState>(state.LocalName, true, out var chatState))
                ChatStateChanged?.Invoke(this, new ChatStateChangedEventArgs(message.From, chatState));
            if (message.Body != null)
                Message?.Invoke(this, new MessageEventArgs(message.From, message));
        }

        static Im.Message ToMessage(XmlElement e, XmlElement delay = null)
        {
            Enum.TryParse<Im.MessageType>(e.GetAttribute("type"), true, out var type);
            var m = new Im.Message(JidOf(e, "to"), e["body"]?.InnerText, e["subject"]?.InnerText, e["thread"]?.InnerText, type)
            {
                From = JidOf(e, "from"),
                Id = e.GetAttribute("id"),
            };
            delay ??= e["delay", NsDelay];
            if (delay != null && DateTime.TryParse(delay.GetAttribute("stamp"), null, System.Globalization.DateTimeStyles.AdjustToUniversal | System.Globalization.DateTimeStyles.AssumeUniversal, out var stamp))
                m.Timestamp = stamp.ToLocalTime();
            var oob = e["x", NsOob];
            if (oob != null && Uri.TryCreate(oob["url", NsOob]?.InnerText, UriKind.Absolute, out var url))
                m.TransferRequest = new SITransferRequest(new FileTransfer(m.From, m.To, Path.GetFileName(Uri.UnescapeDataString(url.AbsolutePath)), 0, m.Id, oob["desc", NsOob]?.InnerText), url)
                { TransferTime = m.Timestamp };
            return m;
        }

        public bool ServerSupportsExtension(Extension extension) => extension switch
        {
            Extension.ServiceDiscovery => ExtensionsLoaded,
            Extension.VCardTemp => serverFeatures.Contains(NsVCard),
            Extension.MessageCarbons => serverFeatures.Contains(NsCarbons),
            Extension.MessageArchiveManagement => serverFeatures.Contains("urn:xmpp:mam:2"),
            Extension.SoftwareVersion => serverFeatures.Contains(NsVersion),
            Extension.InBandRegistration => serverFeatures.Contains(NsRegister),
            // Chat states are carried in messages and need no server support.
            Extension.ChatStateNotifications => true,
            _ => false
        };

        public IEnumerable<string> SupportedExtensions(CancellationToken cancellationToken = default) => serverFeatures.ToArray();

        public void EnableMessageCarbons() => IqRequest("set", null, "<enable xmlns='" + NsCarbons + "'/>");

        public IEnumerable<RosterItem> GetRoster()
        {
            var result = IqRequest("get", null, "<query xmlns='" + NsRoster + "'/>");
            var items = result.GetElementsByTagName("item", NsRoster).OfType<XmlElement>().Select(ToRosterItem).ToList();
            lock (roster)
            {
                roster.Clear();
                foreach (var i in items) roster[i.Jid] = i;
            }
            return items;
        }

        internal void AddToRoster(RosterItem item) =>
            IqRequest("set", null, "<query xmlns='" + NsRoster + "'><item jid='" + Esc(item.Jid) + "'" +
                (item.Name != null ? " name='" + Esc(item.Name) + "'" : "") + ">" +
                string.Concat(item.Groups.Where(g => !string.IsNullOrEmpty(g)).Select(g => "<group>" + Esc(g) + "</group>")) + "</item></query>");

        public void RemoveContact(Jid jid) =>
            IqRequest("set", null, "<query xmlns='" + NsRoster + "'><item jid='" + Esc(jid.GetBareJid()) + "' subscription='remove'/></query>");

        internal void SendPresence(Jid to, string type) =>
            Write("<presence to='" + Esc(to.GetBareJid()) + "' type='" + type + "'/>");

        public void SetStatus(Availability availability, string message = null, sbyte priority = 0, string photoHash = null)
        {
            var sb = new StringBuilder(availability == Availability.Offline ? "<presence type='unavailable'>" : "<presence>");
            if (availability is Availability.Away or Availability.Chat or Availability.Dnd or Availability.Xa)
                sb.Append("<show>").Append(availability.ToString().ToLowerInvariant()).Append("</show>");
            if (!string.IsNullOrEmpty(message))
                sb.Append("<status>").Append(Esc(message)).Append("</status>");
            sb.Append("<priority>").Append(priority).Append("</priority>");
            if (photoHash != null)
                sb.Append("<x xmlns='" + NsVCardUpdate + "'><photo>").Append(Esc(photoHash)).Append("</photo></x>");
            Write(sb.Append("</presence>").ToString());
        }

        public void SendMessage(Im.Message message)
        {
            message.Id ??= Guid.NewGuid().ToString("N"); // unique beyond this session: the archive and the chats know a message by it
            Write("<message to='" + Esc(message.To) + "' type='" + message.Type.ToString().ToLowerInvariant() + "' id='" + Esc(message.Id) + "'>" +
                (message.Subject != null ? "<subject>" + Esc(message.Subject) + "</subject>" : "") +
                "<body>" + Esc(message.Body) + "</body>" +
                (message.Thread != null ? "<thread>" + Esc(message.Thread) + "</thread>" : "") +
                "<active xmlns='" + NsChatStates + "'/></message>");
        }

        public void SetChatState(Jid jid, Im.MessageType type, ChatState state) =>
            Write("<message to='" + Esc(jid) + "' type='" + type.ToString().ToLowerInvariant() + "'><" + state.ToString().ToLowerInvariant() + " xmlns='" + NsChatStates + "'/></message>");

        public VersionInformation GetVersion(Jid jid, CancellationToken cancellationToken = default)
        {
            var q = IqRequest("get", jid, "<query xmlns='" + NsVersion + "'/>", cancellationToken)["query", NsVersion];
            return new VersionInformation(q?["name", NsVersion]?.InnerText ?? "", q?["version", NsVersion]?.InnerText ?? "", q?["os", NsVersion]?.InnerText);
        }

        public Task<VCardObject> GetvCard(Jid jid, CancellationToken cancellationToken = default) => Task.Run(() =>
        {
            XmlElement iq;
            try { iq = IqRequest("get", jid?.GetBareJid(), "<vCard xmlns='" + NsVCard + "'/>", cancellationToken); }
            catch (XmppException) { return null; }
            var v = iq["vCard", NsVCard];
            if (v == null) return null;
            List<string> Texts(string name) { var l = v.ChildNodes.OfType<XmlElement>().Where(c => c.LocalName == name).Select(c => c.InnerText).ToList(); return l.Count == 0 ? null : l; }
            List<T> Items<T>(string name, Func<XmlElement, T> f) { var l = v.ChildNodes.OfType<XmlElement>().Where(c => c.LocalName == name).Select(f).ToList(); return l.Count == 0 ? null : l; }
            string Sub(XmlElement e, string name) => e[name, NsVCard]?.InnerText;
            return new VCardObject
            {
                FN = Sub(v, "FN"),
                NICKNAME = Texts("NICKNAME"),
                ROLE = Texts("ROLE"),
                TITLE = Texts("TITLE"),
                DESC = Texts("DESC"),
                URL = Texts("URL"),
                BDAY = Texts("BDAY"),
                TEL = Items("TEL", e => new Tel { NUMBER = Sub(e, "NUMBER") }),
                EMAIL = Items("EMAIL", e => new Email { USERID = Sub(e, "USERID") }),
                ORG = Items("ORG", e => new Extensions.Org { ORGNAME = Sub(e, "ORGNAME"), ORGUNIT = e.ChildNodes.OfType<XmlElement>().Where(c => c.LocalName == "ORGUNIT").Select(c => c.InnerText).ToList() }),
                ADR = Items("ADR", e => new Address { STREET = Sub(e, "STREET"), LOCALITY = Sub(e, "LOCALITY"), REGION = Sub(e, "REGION"), CTRY = Sub(e, "CTRY"), PCODE = Sub(e, "PCODE") }),
                PHOTO = Items("PHOTO", e => new Photo { TYPE = Sub(e, "TYPE"), BINVAL = Sub(e, "BINVAL")?.Replace("\n", "").Replace("\r", "") }),
            };
        }, cancellationToken);

        public Task SetvCard(VCardObject vcard) => Task.Run(() =>
        {
            var sb = new StringBuilder("<vCard xmlns='" + NsVCard + "'>");
            void Add(string name, string value) { if (value != null) sb.Append('<').Append(name).Append('>').Append(Esc(value)).Append("</").Append(name).Append('>'); }
            Add("FN", vcard.FN);
            vcard.NICKNAME?.ForEach(s => Add("NICKNAME", s));
            vcard.ROLE?.ForEach(s => Add("ROLE", s));
            vcard.TITLE?.ForEach(s => Add("TITLE", s));
            vcard.DESC?.ForEach(s => Add("DESC", s));
            vcard.URL?.ForEach(s => Add("URL", s));
            vcard.BDAY?.ForEach(s => Add("BDAY", s));
            vcard.TEL?.ForEach(t => { sb.Append("<TEL>"); Add("NUMBER", t.NUMBER); sb.Append("</TEL>"); });
            vcard.EMAIL?.ForEach(t => { sb.Append("<EMAIL><INTERNET/>"); Add("USERID", t.USERID); sb.Append("</EMAIL>"); });
            vcard.ORG?.ForEach(t => { sb.Append("<ORG>"); Add("ORGNAME", t.ORGNAME); t.ORGUNIT?.ForEach(u => Add("ORGUNIT", u)); sb.Append("</ORG>"); });
            vcard.ADR?.ForEach(t => { sb.Append("<ADR>"); Add("STREET", t.STREET); Add("LOCALITY", t.LOCALITY); Add("REGION", t.REGION); Add("PCODE", t.PCODE); Add("CTRY", t.CTRY); sb.Append("</ADR>"); });
            vcard.PHOTO?.ForEach(t => { sb.Append("<PHOTO>"); Add("TYPE", t.TYPE ?? "image/png"); Add("BINVAL", t.BINVAL); sb.Append("</PHOTO>"); });
            IqRequest("set", null, sb.Append("</vCard>").ToString());
        });

        /// <summary>XEP-0077: the server's registration form (its jabber:x:data form, or one made from the legacy fields); null when none.</summary>
        public RequestForm GetRegistrationForm()
        {
            XmlElement query;
            try { query = IqRequest("get", domain, "<query xmlns='" + NsRegister + "'/>")["query", NsRegister]; }
            catch (XmppException ex) when (ex.Condition is "service-unavailable" or "feature-not-implemented" or "not-allowed")
            { throw new NotSupportedException(ex.Message); }
            if (query == null) return null;
            var x = query["x", NsData];
            if (x != null)
            {
                var form = new RequestForm(x.GetElementsByTagName("field", NsData).OfType<XmlElement>().Select(f =>
                {
                    var field = new DataField(ParseFieldType(f.GetAttribute("type")), f.GetAttribute("var"), f["required", NsData] != null,
                        f.GetAttribute("label"), f["desc", NsData]?.InnerText);
                    field.Values.AddRange(f.ChildNodes.OfType<XmlElement>().Where(c => c.LocalName == "value").Select(c => c.InnerText));
                    foreach (XmlElement uri in f.GetElementsByTagName("uri", "urn:xmpp:media-element"))
                        if (Uri.TryCreate(uri.InnerText, UriKind.Absolute, out var u)) field.MediaUri.Add(u);
                    return field;
                }).ToArray())
                { IsStandardForm = true, Title = x["title", NsData]?.InnerText, Instructions = x["instructions", NsData]?.InnerText };
                foreach (XmlElement bob in query.ParentNode.SelectNodes("//*[local-name()='data' and namespace-uri()='urn:xmpp:bob']"))
                    form.Bob[bob.GetAttribute("cid")] = new BitsOfBinaryData(bob.GetAttribute("type"), Convert.FromBase64String(bob.InnerText));
                return form;
            }
            var legacy = query.ChildNodes.OfType<XmlElement>().Where(c => c.LocalName is not ("instructions" or "registered"))
                .Select(c => new DataField(c.LocalName == "password" ? DataFieldType.TextPrivate : DataFieldType.TextSingle, c.LocalName, true, null, null)).ToArray();
            return new RequestForm(legacy) { Instructions = query["instructions", NsRegister]?.InnerText };
        }

        /// <summary>XEP-0077: submits the filled form; null when the server accepted it, else the error text.</summary>
        public string Register(SubmitForm form)
        {
            var sb = new StringBuilder("<query xmlns='" + NsRegister + "'><x xmlns='" + NsData + "' type='submit'>");
            sb.Append("<field var='FORM_TYPE' type='hidden'><value>" + NsRegister + "</value></field>");
            foreach (var f in form.Fields.Where(f => f.Name != "FORM_TYPE"))
                sb.Append("<field var='" + Esc(f.Name) + "'>" + string.Concat(f.Values.Select(v => "<value>" + Esc(v) + "</value>")) + "</field>");
            // The legacy elements as well, for servers that read those.
            foreach (var f in form.Fields.Where(f => f.Name is "username" or "password" or "email"))
                sb.Insert(sb.ToString().IndexOf("<x ", StringComparison.Ordinal), "<" + f.Name + ">" + Esc(f.Values.FirstOrDefault()) + "</" + f.Name + ">");
            try
            {
                IqRequest("set", domain, sb.Append("</x></query>").ToString());
                return null;
            }
            catch (Exception ex)
            {
                return ex is XmppException xe ? xe.Text ?? xe.Condition : ex.Message;
            }
        }

        static DataFieldType ParseFieldType(string type) => type switch
        {
            "boolean" => DataFieldType.Boolean,
            "fixed" => DataFieldType.Fixed,
            "hidden" => DataFieldType.Hidden,
            "jid-multi" => DataFieldType.JidMulti,
            "jid-single" => DataFieldType.JidSingle,
            "list-multi" => DataFieldType.ListMulti,
            "list-single" => DataFieldType.ListSingle,
            "text-multi" => DataFieldType.TextMulti,
            "text-private" => DataFieldType.TextPrivate,
            _ => DataFieldType.TextSingle
        };

        /// <summary>
        /// XEP-0313: one page of the archive (up to 50 messages, oldest first), of the chat with <paramref name="with"/>
        /// between the dates given, the newest page before the message <paramref name="lastMessageId"/> (the first of
        /// the page read before; the last page when null), with the ids of its first and last message and the count of
        /// messages the query matches.
        /// </summary>
        public Task<ArchivedMessagesResult> RequestArchivedMessages(string node, Jid archive, Jid with, string queryId, DateTime? end, DateTime? start, string lastMessageId, CancellationToken cancellationToken = default) => Task.Run(() =>
        {
            queryId ??= NewId();
            var messages = new List<Im.Message>();
            archiveQueries[queryId] = messages;
            try
            {
                string Field(string name, string value) => value == null ? "" : "<field var='" + name + "'><value>" + Esc(value) + "</value></field>";
                string Stamp(DateTime? d) => d?.ToUniversalTime().ToString("yyyy-MM-dd'T'HH:mm:ss'Z'");
                var iq = IqRequest("set", archive, "<query xmlns='" + NsMam + "' queryid='" + Esc(queryId) + "'" + (node != null ? " node='" + Esc(node) + "'" : "") + ">" +
                    "<x xmlns='" + NsData + "' type='submit'><field var='FORM_TYPE' type='hidden'><value>" + NsMam + "</value></field>" +
                    Field("with", with?.GetBareJid()) + Field("start", Stamp(start)) + Field("end", Stamp(end)) + "</x>" +
                    "<set xmlns='" + NsRsm + "'><max>50</max><before>" + Esc(lastMessageId) + "</before></set></query>", cancellationToken);
                var set = iq["fin", NsMam]?["set", NsRsm];
                int.TryParse(set?["count", NsRsm]?.InnerText, out var count);
                lock (messages)
                    return new ArchivedMessagesResult { Messages = messages.ToList(), First = set?["first", NsRsm]?.InnerText, Last = set?["last", NsRsm]?.InnerText, Count = count };
            }
            finally { archiveQueries.TryRemove(queryId, out _); }
        }, cancellationToken);

        /// <summary>Whether a file of this size goes through the server's HTTP upload service (XEP-0363).</summary>
        public bool IsHttpFileTransfer(long size) => uploadService != null && (uploadMaxSize <= 0 || size <= uploadMaxSize);

        /// <summary>
        /// Sends a file: uploaded to the server's HTTP upload service and offered as a link (XEP-0066) when it has one,
        /// else offered to <paramref name="to"/> (XEP-0096) and sent over in-band bytestreams (XEP-0047). The callback
        /// tells whether the transfer started (the offer was accepted); progress and abort events follow. Returns the
        /// id the callback names.
        /// </summary>
        public string InitiateFileTransfer(Jid to, Stream stream, string path, string description, string transferDescription, Action<bool, string, FileTransfer> callback)
        {
            var id = NewId();
            var transfer = new FileTransfer(Jid, to, Path.GetFileName(path), stream.Length, NewId(), description);
            var cancel = new CancellationTokenSource();
            var http = IsHttpFileTransfer(stream.Length);
            Task.Run(async () =>
            {
                bool started = false;
                try
                {
                    if (http)
                    {
                        var slot = IqRequest("get", uploadService, "<request xmlns='" + NsUpload + "' filename='" + Esc(transfer.Name) + "' size='" + transfer.Size +
                            "' content-type='application/octet-stream'/>")["slot", NsUpload];
                        var put = slot?["put", NsUpload];
                        var get = slot?["get", NsUpload]?.GetAttribute("url");
                        if (put == null || string.IsNullOrEmpty(get))
                            throw new XmppException("bad-request", slot);
                        transfers[transfer.SessionId] = (transfer, null, cancel);
                        started = true;
                        callback?.Invoke(true, id, transfer);
                        var client = httpClientFactory?.Invoke() ?? new HttpClient();
                        using var request = new HttpRequestMessage(HttpMethod.Put, put.GetAttribute("url")) { Content = new StreamContent(stream) };
                        request.Content.Headers.ContentLength = transfer.Size;
                        request.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/octet-stream");
                        foreach (XmlElement header in put.GetElementsByTagName("header", NsUpload))
                            request.Headers.TryAddWithoutValidation(header.GetAttribute("name"), header.InnerText);
                        using (var response = await client.SendAsync(request, cancel.Token).ConfigureAwait(false))
                            response.EnsureSuccessStatusCode();
                        Write("<message to='" + Esc(to.GetBareJid()) + "' type='chat' id='" + NewId() + "'><body>" +
                            Esc(string.Format(transferDescription ?? "{0}", description) + " " + get) + "</body><x xmlns='" + NsOob + "'><url>" + Esc(get) + "</url>" +
                            (string.IsNullOrEmpty(description) ? "" : "<desc>" + Esc(description) + "</desc>") + "</x></message>");
                        transfer.Transferred = transfer.Size;
                        transfers.TryRemove(transfer.SessionId, out _);
                        FileTransferProgress?.Invoke(this, new FileTransferProgressEventArgs(transfer));
                        return;
                    }
                    // The offer lists in-band bytestreams as the only stream method. The library
                    // can also offer SOCKS5 bytestreams (XEP-0065).
                    IqRequest("set", to, "<si xmlns='" + NsSi + "' id='" + transfer.SessionId + "' profile='" + NsSiFile + "'>" +
                        "<file xmlns='" + NsSiFile + "' name='" + Esc(transfer.Name) + "' size='" + transfer.Size + "'>" +
                        (string.IsNullOrEmpty(description) ? "" : "<desc>" + Esc(description) + "</desc>") + "</file>" +
                        "<feature xmlns='" + NsFeatureNeg + "'><x xmlns='" + NsData + "' type='form'><field var='stream-method' type='list-single'>" +
                        "<option><value>" + NsIbb + "</value></option></field></x></feature></si>");
                    transfers[transfer.SessionId] = (transfer, null, cancel);
                    started = true;
                    callback?.Invoke(true, id, transfer);
                    IqRequest("set", to, "<open xmlns='" + NsIbb + "' block-size='" + IbbBlockSize + "' sid='" + transfer.SessionId + "' stanza='iq'/>");
                    var block = new byte[IbbBlockSize];
                    int n;
                    for (int seq = 0; (n = stream.Read(block, 0, block.Length)) > 0; seq = (seq + 1) % 65536)
                    {
                        cancel.Token.ThrowIfCancellationRequested();
                        IqRequest("set", to, "<data xmlns='" + NsIbb + "' seq='" + seq + "' sid='" + transfer.SessionId + "'>" + Convert.ToBase64String(block, 0, n) + "</data>");
                        transfer.Transferred += n;
                        FileTransferProgress?.Invoke(this, new FileTransferProgressEventArgs(transfer));
                    }
                    transfers.TryRemove(transfer.SessionId, out _);
                    IqRequest("set", to, "<close xmlns='" + NsIbb + "' sid='" + transfer.SessionId + "'/>");
                }
                catch (Exception ex) when (ex is XmppException or IOException or TimeoutException or HttpRequestException or OperationCanceledException or AggregateException)
                {
                    log?.Invoke("File transfer " + transfer.SessionId + " failed: " + ex.Message);
                    if (!started)
                        callback?.Invoke(false, id, transfer);
                    else if (transfers.TryRemove(transfer.SessionId, out _))
                    {
                        if (!http)
                            try { Write(IqXml("set", to, NewId(), "<close xmlns='" + NsIbb + "' sid='" + transfer.SessionId + "'/>")); } catch (IOException) { }
                        FileTransferAborted?.Invoke(this, new FileTransferAbortedEventArgs(transfer));
                    }
                }
            });
            return id;
        }

        /// <summary>A file offer (XEP-0096) that offers in-band bytestreams is raised as a request; others are refused.</summary>
        void OnFileOffer(XmlElement iq, XmlElement si, XmlElement file)
        {
            var methods = si.GetElementsByTagName("value", NsData).OfType<XmlElement>().Select(v => v.InnerText);
            long.TryParse(file.GetAttribute("size"), out var size);
            var from = JidOf(iq, "from");
            // Offers without in-band bytestreams are refused here. This includes offers that list
            // only SOCKS5 bytestreams, which the library can accept.
            if (FileTransferRequest == null || from == null || !methods.Contains(NsIbb))
            {
                Write(IqError(iq, "cancel", "bad-request"));
                return;
            }
            var sid = si.GetAttribute("id");
            offers[sid] = iq;
            FileTransferRequest(new SITransferRequest(new FileTransfer(from, Jid, file.GetAttribute("name"), size, sid, file["desc", NsSiFile]?.InnerText)));
        }

        /// <summary>In-band bytestreams (XEP-0047) of an accepted offer: opened, written to its file block by block, closed.</summary>
        void OnInBandData(XmlElement iq, XmlElement ibb)
        {
            if (!transfers.TryGetValue(ibb.GetAttribute("sid"), out var t) || t.file == null)
            {
                Write(IqError(iq, "cancel", "item-not-found"));
                return;
            }
            if (ibb.LocalName == "data")
            {
                var data = Convert.FromBase64String(ibb.InnerText);
                t.file.Write(data, 0, data.Length);
                t.transfer.Transferred += data.Length;
            }
            Write(IqXml("result", iq.GetAttribute("from"), iq.GetAttribute("id"), ""));
            var complete = t.transfer.Transferred >= t.transfer.Size;
            if (complete || ibb.LocalName == "close")
                t.file.Dispose();
            if (ibb.LocalName == "data")
                FileTransferProgress?.Invoke(this, new FileTransferProgressEventArgs(t.transfer));
            else if (ibb.LocalName == "close" && transfers.TryRemove(t.transfer.SessionId, out _) && !complete)
                FileTransferAborted?.Invoke(this, new FileTransferAbortedEventArgs(t.transfer));
        }

        static string IqError(XmlElement iq, string type, string condition, string text = null) =>
            "<iq type='error' id='" + Esc(iq.GetAttribute("id")) + "' to='" + Esc(iq.GetAttribute("from")) + "'><error type='" + type + "'><" + condition + " xmlns='" + NsStanzas + "'/>" +
            (text != null ? "<text xmlns='" + NsStanzas + "'>" + Esc(text) + "</text>" : "") + "</error></iq>";

        /// <summary>Accepts an offer: the file is written to <paramref name="path"/> (its folder made when missing) as its bytestream comes in.</summary>
        public void AcceptFileTransfer(string path, SITransferRequest transfer, CancellationToken cancellationToken = default)
        {
            var details = transfer.TransferDetails;
            if (!offers.TryRemove(details.SessionId, out var iq))
            {
                FileTransferAborted?.Invoke(this, new FileTransferAbortedEventArgs(details));
                return;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            transfers[details.SessionId] = (details, File.Create(path), null);
            cancellationToken.Register(() => CancelFileTransfer(details));
            Write(IqXml("result", iq.GetAttribute("from"), iq.GetAttribute("id"), "<si xmlns='" + NsSi + "'><feature xmlns='" + NsFeatureNeg + "'>" +
                "<x xmlns='" + NsData + "' type='submit'><field var='stream-method'><value>" + NsIbb + "</value></field></x></feature></si>"));
        }

        public void DeclineFileTransfer(SITransferRequest transfer)
        {
            if (offers.TryRemove(transfer.TransferDetails.SessionId, out var iq))
                Write(IqError(iq, "cancel", "forbidden", "Offer Declined"));
        }

        /// <summary>Stops a transfer under way: the other side is told to close the bytestream.</summary>
        public void CancelFileTransfer(FileTransfer transfer)
        {
            if (!transfers.TryRemove(transfer.SessionId, out var t))
                return;
            t.cancel?.Cancel();
            t.file?.Dispose();
            var peer = transfer.From == Jid ? transfer.To : transfer.From;
            try { Write(IqXml("set", peer, NewId(), "<close xmlns='" + NsIbb + "' sid='" + transfer.SessionId + "'/>")); } catch (IOException) { }
            FileTransferAborted?.Invoke(this, new FileTransferAbortedEventArgs(transfer));
        }

        public void Dispose()
        {
            if (disposed) return;
            disposed = true;
            try { if (Authenticated) Write("</stream:stream>"); } catch { }
            Authenticated = false;
            try { stream?.Dispose(); } catch { }
            try { tcp?.Close(); } catch { }
        }
    }

    /// <summary>The IM part of the client: roster entries and subscriptions.</summary>
    public class XmppIm
    {
        readonly XmppClient client;
        internal XmppIm(XmppClient client) { this.client = client; }
        public void AddToRoster(RosterItem item) => client.AddToRoster(item);
        public void AddToRoster(RosterItem item, System.Threading.CancellationToken cancellationToken) => client.AddToRoster(item);
        public void RequestSubscription(Jid jid) => client.SendPresence(jid, "subscribe");
        public void ApproveSubscriptionRequest(Jid jid) => client.SendPresence(jid, "subscribed");
        public void RefuseSubscriptionRequest(Jid jid) => client.SendPresence(jid, "unsubscribed");
    }

    public class XmppDisconnectionException : Exception
    {
        public XmppDisconnectionException(string message) : base(message) { }
    }

    public class XmppException : Exception
    {
        public XmppException(string condition, XmlElement stanza) : base(condition)
        {
            Condition = condition;
            Text = stanza?["error"]?["text", "urn:ietf:params:xml:ns:xmpp-stanzas"]?.InnerText;
        }
        public string Condition { get; }
        public string Text { get; }
    }
}
