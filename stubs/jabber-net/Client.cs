// Stand-in for the jabber-net library (no registry serves it): the client stream (JabberClient over the XMPP
// connection of stubs/Sharp.Xmpp: connect, TLS, SASL sign-in, bind; stanzas in and out as jabber elements),
// the IQ tracker, and the roster, presence, disco and caps managers with the members the client calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Xml;
using bedrock;
using jabber.protocol;
using jabber.protocol.client;
using jabber.protocol.iq;
using Message = jabber.protocol.client.Message;

namespace jabber.connection
{
    public delegate void StanzaStreamHandler(object sender, StanzaStream stream);
    public delegate void IqCB(object sender, IQ iq, object data);
    public delegate void DiscoNodeHandler(DiscoManager sender, DiscoNode node, object state);

    /// <summary>The transport under an XmppStream.</summary>
    public class StanzaStream
    {
        public bool Connected { get; internal set; }
    }

    /// <summary>Matches IQ answers to their requests by id.</summary>
    public class IQTracker
    {
        readonly XmppStream stream;
        readonly Dictionary<string, (IqCB cb, object data)> pending = new Dictionary<string, (IqCB, object)>();

        public IQTracker(XmppStream stream) { this.stream = stream; }

        public void BeginIQ(IQ iq, IqCB cb, object data)
        {
            if (iq.ID == null) iq.ID = Packet.NextID();
            if (cb != null && (iq.Type == IQType.get || iq.Type == IQType.set))
                lock (pending) pending[iq.ID] = (cb, data);
            stream.Write(iq);
        }

        internal bool Answer(IQ iq)
        {
            (IqCB cb, object data) entry;
            lock (pending)
            {
                if (iq.ID == null || !pending.TryGetValue(iq.ID, out entry)) return false;
                pending.Remove(iq.ID);
            }
            entry.cb(stream, iq, entry.data);
            return true;
        }
    }

    /// <summary>An XMPP stream: writes jabber elements and raises events for what it reads.</summary>
    public class XmppStream
    {
        public XmppStream() { Tracker = new IQTracker(this); }

        public XmlDocument Document { get; } = new XmlDocument();
        public IQTracker Tracker { get; }
        public string Server { get; set; }
        public string NetworkHost { get; set; }
        public int Port { get; set; } = 5222;
        public bool SSL { get; set; }
        public bool AutoStartTLS { get; set; } = true;
        /// <summary>
        /// AutoStartCompression, AutoReconnect, KeepAlive and LocalCertificate are only stored,
        /// because Connect never reads them. So this stub never compresses the stream, reconnects
        /// after a drop, sends keep-alives or presents a client certificate. Jabber-net does these
        /// when the properties are set.
        /// </summary>
        public bool AutoStartCompression { get; set; }
        public float AutoReconnect { get; set; }
        public int KeepAlive { get; set; }
        public X509Certificate LocalCertificate { get; set; }
        public virtual bool IsAuthenticated { get; protected set; }

        public event StanzaStreamHandler OnConnect;
        public event ObjectHandler OnDisconnect;
        public event ObjectHandler OnAuthenticate;
        public event ExceptionHandler OnError;
        public event TextHandler OnReadText;
        public event TextHandler OnWriteText;
        public event ProtocolHandler OnStreamError;
        public event ProtocolHandler OnStreamFeatures;
        public event RemoteCertificateValidationCallback OnInvalidCertificate;
        public event ProtocolHandler OnProtocol;

        protected internal virtual void SendRaw(string xml) => throw new InvalidOperationException("Not connected");

        public void Write(XmlElement elem)
        {
            var xml = elem.OuterXml.Replace(" xmlns=\"" + URI.CLIENT + "\"", "");
            OnWriteText?.Invoke(this, xml);
            SendRaw(xml);
        }

        protected void RaiseConnect(StanzaStream s) => OnConnect?.Invoke(this, s);
        protected void RaiseDisconnect() => OnDisconnect?.Invoke(this);
        protected void RaiseAuthenticate() => OnAuthenticate?.Invoke(this);
        protected void RaiseError(Exception ex) => OnError?.Invoke(this, ex);
        protected void RaiseReadText(string txt) => OnReadText?.Invoke(this, txt);
        protected void RaiseStreamError(XmlElement e) => OnStreamError?.Invoke(this, e);
        protected void RaiseProtocol(XmlElement e) => OnProtocol?.Invoke(this, e);
        protected bool ValidateCertificate(object sender, X509Certificate cert, X509Chain chain, SslPolicyErrors errors) =>
            errors == SslPolicyErrors.None || (OnInvalidCertificate?.Invoke(sender, cert, chain, errors) ?? false);
        internal void RaiseStreamFeatures(XmlElement e) => OnStreamFeatures?.Invoke(this, e);

        /// <summary>Turns a raw stanza into its jabber element type, owned by Document.</summary>
        protected internal Packet ToPacket(XmlElement e)
        {
            Packet p = e.LocalName switch
            {
                "iq" => new IQ(Document),
                "message" => new Message(Document),
                "presence" => new Presence(Document),
                _ => null
            };
            if (p == null) return null;
            p.RemoveAttribute("id");
            IQ.Wrap(e, p);
            if (p is IQ iq && iq.Query is XmlElement q)
            {
                Element typed = q.NamespaceURI switch
                {
                    URI.ROSTER => new Roster(Document),
                    URI.REGISTER => new Register(Document),
                    URI.BYTESTREAMS => new ByteStream(Document),
                    URI.OOB => new OOB(Document),
                    URI.PRIVACY => new Privacy(Document),
                    _ => q.LocalName == "vCard" ? new VCard(Document) : q.LocalName == "si" ? new SI(Document)
                        : q.NamespaceURI == URI.IBB ? (q.LocalName == "open" ? new OpenIBB(Document) : q.LocalName == "close" ? new CloseIBB(Document) : (Element)new IBBData(Document))
                        : null
                };
                if (typed != null) iq.ReplaceChild(IQ.Wrap(q, typed), q);
            }
            return p;
        }
    }
}

namespace jabber.client
{
    using jabber.connection;

    public delegate void IQHandler(object sender, IQ iq);
    public delegate void PresenceHandler(object sender, Presence pres);
    public delegate void MessageHandler(object sender, Message msg);
    public delegate void RosterItemHandler(object sender, Item ri);
    public delegate void SubscriptionHandler(RosterManager manager, Item ri, Presence pres);
    public delegate void UnsubscriptionHandler(RosterManager manager, Presence pres, ref bool remove);
    public delegate bool RegisterInfoHandler(object sender, Register register);

    /// <summary>The user's credentials as the client signs in with them.</summary>
    /// <summary>A client connection: connects, signs in (SASL PLAIN after STARTTLS) and binds its resource
    /// through stubs/Sharp.Xmpp, then raises OnMessage/OnPresence/OnIQ for what arrives.</summary>
    public class JabberClient : XmppStream
    {
        Sharp.Xmpp.Client.XmppClient client;
        StringBuilder diagnosticLog;
        readonly System.IO.TextWriter loggingStream;

        public JabberClient() { }

        /// <summary>A client that also writes the XML it sends and receives to the given log.</summary>
        public JabberClient(System.IO.TextWriter loggingStream) { this.loggingStream = loggingStream; }

        public string User { get; set; }
        public string Password { get; set; }
        public string Resource { get; set; }
        public bool AutoLogin { get; set; } = true;
        public bool AutoPresence { get; set; } = true;
        /// <summary>
        /// PlaintextAuth, OAuthAccessToken and OAuthApiKey are only stored. Sign-in here goes
        /// through Sharp.Xmpp with User and Password alone, so these settings never change how
        /// authentication is done, unlike jabber-net, where PlaintextAuth allows plain sign-in
        /// without TLS.
        /// </summary>
        public bool PlaintextAuth { get; set; }
        public string OAuthAccessToken { get; set; }
        public string OAuthApiKey { get; set; }
        /// <summary>The sign-in name and password, as the program's own credential type.</summary>
        public RenriVel.Authentication.ClientCredential Credential
        {
            get => User == null ? null : new RenriVel.Authentication.ClientCredential(User, Password);
            set { User = value?.AuthenticationId; Password = value?.Password; }
        }
        public JID JID => client?.Jid != null ? new JID(client.Jid.ToString()) : new JID(User, Server, Resource);
        public override bool IsAuthenticated => client?.Authenticated ?? false;

        public event MessageHandler OnMessage;
        public event PresenceHandler OnPresence;
        public event IQHandler OnIQ;
        public event ProtocolHandler OnAuthError;
        public event ObjectHandler OnLoginRequired;
        public event RegisterInfoHandler OnRegisterInfo;
        public event IQHandler OnRegistered;

        public void SetDiagnosticLog(StringBuilder log) { diagnosticLog = log; }

        public void Connect()
        {
            Close();
            var c = new Sharp.Xmpp.Client.XmppClient(NetworkHost, Server, new NetworkCredential(User, Password), Port, !SSL,
                ValidateCertificate, txt => { lock (this) { diagnosticLog?.AppendLine(txt); loggingStream?.WriteLine(txt); } RaiseReadText(txt); });
            c.StanzaReceived += Received;
            c.Error += (s, e) => { RaiseError(e.Exception); if (!c.Connected) Closed(c); };
            client = c;
            new Thread(() =>
            {
                try
                {
                    c.Connect(CancellationToken.None, Resource, skipAuthentication: !AutoLogin, skipExtensions: true);
                    RaiseConnect(new StanzaStream { Connected = true });
                    if (c.Authenticated)
                    {
                        RaiseAuthenticate();
                        if (AutoPresence) Presence(PresenceType.available, null, null, 0, null);
                    }
                    else if (!AutoLogin) OnLoginRequired?.Invoke(this);
                }
                catch (System.Security.Authentication.AuthenticationException ex)
                {
                    var failure = Document.CreateElement("failure", "urn:ietf:params:xml:ns:xmpp-sasl");
                    failure.AppendChild(Document.CreateElement(ex.Message, "urn:ietf:params:xml:ns:xmpp-sasl"));
                    OnAuthError?.Invoke(this, failure);
                    Closed(c);
                }
                catch (Exception ex)
                {
                    RaiseError(ex);
                    Closed(c);
                }
            }) { IsBackground = true, Name = "JabberClient connect" }.Start();
        }

        void Closed(Sharp.Xmpp.Client.XmppClient c)
        {
            if (Interlocked.CompareExchange(ref client, null, c) != c) return;
            c.Dispose();
            RaiseDisconnect();
        }

        public void Close() { if (client != null) Closed(client); }

        protected internal override void SendRaw(string xml)
        {
            var c = client ?? throw new InvalidOperationException("Not connected");
            c.SendStanza(xml);
        }

        void Received(XmlElement e)
        {
            if (e.LocalName == "error" && e.NamespaceURI == URI.STREAM) { RaiseStreamError(e); return; }
            Packet p;
            lock (Document) p = ToPacket(e);
            switch (p)
            {
                case IQ iq:
                    if ((iq.Type == IQType.result || iq.Type == IQType.error) && Tracker.Answer(iq)) return;
                    OnIQ?.Invoke(this, iq);
                    break;
                case Message m: OnMessage?.Invoke(this, m); break;
                case Presence pr: OnPresence?.Invoke(this, pr); break;
            }
            if (p != null) RaiseProtocol(p);
        }

        /// <summary>Sends the user's presence; show is null/chat/away/xa/dnd (invisible sends the invisible type).</summary>
        public void Presence(PresenceType type, string status, string show, int priority, string avatarHash)
        {
            var pres = new Presence(Document);
            if (show == "invisible") pres.Type = PresenceType.invisible;
            else
            {
                pres.Type = type;
                if (!string.IsNullOrEmpty(show)) pres.Show = show;
            }
            if (!string.IsNullOrEmpty(status)) pres.Status = status;
            if (priority != 0) pres.IntPriority = priority;
            if (avatarHash != null) pres.AvatarHash = avatarHash;
            Write(pres);
        }

        /// <summary>Adds the contact to the roster and asks for its presence.</summary>
        public void Subscribe(JID to, string nickname, string[] groups)
        {
            var iq = new RosterIQ(Document) { Type = IQType.set };
            var item = iq.Instruction.AddItem();
            item.JID = to;
            if (nickname != null) item.Nickname = nickname;
            foreach (var g in groups ?? new string[0]) item.AddGroup(g);
            Write(iq);
            var pres = new Presence(Document) { Type = PresenceType.subscribe, To = to };
            Write(pres);
        }

        public void RemoveRosterItem(JID to)
        {
            var iq = new RosterIQ(Document) { Type = IQType.set };
            var item = iq.Instruction.AddItem();
            item.JID = to;
            item.Subscription = Subscription.remove;
            Write(iq);
        }

        /// <summary>In-band registration (XEP-0077): fetches the form, lets OnRegisterInfo fill it in, and when
        /// that answers true sends it back; OnRegistered gets the server's answer.</summary>
        public void Register(JID jid)
        {
            var iq = new RegisterIQ(Document) { Type = IQType.get, To = jid.Server };
            Tracker.BeginIQ(iq, (s, answer, d) =>
            {
                if (answer.Type != IQType.result || !(answer.Query is Register form))
                {
                    OnRegistered?.Invoke(this, answer);
                    return;
                }
                if (OnRegisterInfo != null && !OnRegisterInfo(this, form)) return;
                var set = new RegisterIQ(Document) { Type = IQType.set, To = jid.Server };
                set.Instruction = form;
                form.RemoveElem("instructions");
                form.RemoveElem("registered");
                Tracker.BeginIQ(set, (s2, result, d2) => OnRegistered?.Invoke(this, result), null);
            }, jid);
        }
    }

    /// <summary>Fetches the roster on sign-in and follows roster pushes and subscription requests.</summary>
    public class RosterManager
    {
        JabberClient stream;
        readonly Dictionary<string, Item> items = new Dictionary<string, Item>();

        /// <summary>When set, every subscription request is approved without asking.</summary>
        public bool AutoSubscribe { get; set; }

        public event ObjectHandler OnRosterBegin;
        public event RosterItemHandler OnRosterItem;
        public event ObjectHandler OnRosterEnd;
        public event SubscriptionHandler OnSubscription;
        public event UnsubscriptionHandler OnUnsubscription;

        public XmppStream Stream
        {
            get => stream;
            set
            {
                stream = (JabberClient)value;
                stream.OnAuthenticate += s =>
                    stream.Tracker.BeginIQ(new RosterIQ(stream.Document) { Type = IQType.get }, (o, iq, d) => Roster(iq, true), null);
                stream.OnIQ += (s, iq) => { if (iq.Type == IQType.set && iq.Query is Roster) { Roster(iq, false); stream.Write(iq.GetResponse(stream.Document)); } };
                stream.OnPresence += Presence;
            }
        }

        public Item this[JID jid] { get { lock (items) return items.TryGetValue(jid.Bare, out var i) ? i : null; } }

        /// <summary>The JIDs of the roster items, as they stand when enumeration starts.</summary>
        public IEnumerator<JID> GetEnumerator() { lock (items) return items.Keys.Select(k => new JID(k)).ToList().GetEnumerator(); }
        public bool Contains(JID jid) { lock (items) return items.ContainsKey(jid.Bare); }

        void Roster(IQ iq, bool full)
        {
            if (iq.Type == IQType.error || !(iq.Query is Roster roster)) return;
            if (full) OnRosterBegin?.Invoke(this);
            foreach (var item in roster.GetItems())
            {
                lock (items)
                {
                    if (item.Subscription == Subscription.remove) items.Remove(item.JID.Bare);
                    else items[item.JID.Bare] = item;
                }
                OnRosterItem?.Invoke(this, item);
            }
            if (full) OnRosterEnd?.Invoke(this);
        }

        void Presence(object sender, Presence pres)
        {
            if (pres.Type == PresenceType.subscribe)
            {
                if (AutoSubscribe)
                    Reply(pres.From, PresenceType.subscribed);
                else
                    OnSubscription?.Invoke(this, this[pres.From], pres);
            }
            else if (pres.Type == PresenceType.unsubscribe)
            {
                bool remove = true;
                OnUnsubscription?.Invoke(this, pres, ref remove);
                if (remove) stream.RemoveRosterItem(pres.From.BareJID);
            }
        }

        public void ReplyAllow(Presence pres) => Reply(pres.From, PresenceType.subscribed);
        public void ReplyDeny(Presence pres) => Reply(pres.From, PresenceType.unsubscribed);

        void Reply(JID to, PresenceType type) => stream.Write(new Presence(stream.Document) { To = to, Type = type });
    }

    /// <summary>Keeps the last presence of each resource.</summary>
    public class PresenceManager
    {
        XmppStream stream;
        readonly Dictionary<string, Presence> last = new Dictionary<string, Presence>();

        public CapsManager CapsManager { get; set; }

        public XmppStream Stream
        {
            get => stream;
            set
            {
                stream = value;
                ((JabberClient)value).OnPresence += (s, p) =>
                {
                    if (p.From == null || (p.Type != PresenceType.available && p.Type != PresenceType.unavailable)) return;
                    lock (last) { if (p.Type == PresenceType.available) last[p.From] = p; else last.Remove(p.From); }
                };
            }
        }

        /// <summary>
        /// For a bare JID this stub returns whichever stored resource presence the dictionary
        /// yields first, where jabber-net's PresenceManager returns the resource with the highest
        /// priority.
        /// </summary>
        public Presence this[JID jid] { get { lock (last) return last.TryGetValue(jid, out var p) ? p : last.Where(kv => new JID(kv.Key).Bare == jid.Bare).Select(kv => kv.Value).FirstOrDefault(); } }

        public bool IsAvailable(JID jid) => this[jid] != null;
    }
}
