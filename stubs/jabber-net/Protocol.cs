// Stand-in for the jabber-net library (no registry serves it): the XML element/stanza model (Element, Packet,
// IQ, Message, Presence, Error) over System.Xml, with the members the client calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Xml;

namespace jabber.protocol
{
    /// <summary>
    /// Models XMPP stanzas as System.Xml elements. Element adds helpers that read and write child
    /// text and attributes, mapping '-' in enum attribute values to '_' and falling back to the
    /// enum's first member when a value doesn't parse. Packet adds to, from and id, with ids drawn
    /// from one interlocked counter per process. IQ, Message, Presence and Error are typed views
    /// over these. An error child that isn't already an Error is copied into a new Error element,
    /// so edits to that copy don't reach the stanza.
    /// </summary>
    public delegate void ProtocolHandler(object sender, XmlElement rp);

    public static class URI
    {
        public const string CLIENT = "jabber:client", STREAM = "http://etherx.jabber.org/streams",
            ROSTER = "jabber:iq:roster", REGISTER = "jabber:iq:register", VCARD = "vcard-temp", XDATA = "jabber:x:data",
            DISCO_INFO = "http://jabber.org/protocol/disco#info", DISCO_ITEMS = "http://jabber.org/protocol/disco#items",
            BYTESTREAMS = "http://jabber.org/protocol/bytestreams", SI = "http://jabber.org/protocol/si",
            IBB = "http://jabber.org/protocol/ibb", OOB = "jabber:iq:oob", XOOB = "jabber:x:oob", PRIVACY = "jabber:iq:privacy",
            CAPS = "http://jabber.org/protocol/caps", CHATSTATES = "http://jabber.org/protocol/chatstates",
            BOB = "urn:xmpp:bob", PUBSUB = "http://jabber.org/protocol/pubsub", STANZAS = "urn:ietf:params:xml:ns:xmpp-stanzas";
    }

    /// <summary>A stanza that breaks the protocol (e.g. a reply of the wrong kind).</summary>
    public class BadProtocolException : Exception
    {
        public BadProtocolException(XmlElement protocol, string message) : base(message) { Protocol = protocol; }

        public XmlElement Protocol { get; }
    }

    /// <summary>An XML element with typed helpers for its children and attributes.</summary>
    public class Element : XmlElement
    {
        /// <summary>A new stanza id, unique in this process (the same sequence as Packet's).</summary>
        public static string NextID() => Packet.NextID();

        public Element(string localName, XmlDocument doc) : base("", localName, URI.CLIENT, doc) { }
        public Element(string localName, string ns, XmlDocument doc) : base("", localName, ns, doc) { }
        public Element(string prefix, XmlQualifiedName qname, XmlDocument doc) : base(prefix, qname.Name, qname.Namespace, doc) { }

        public string GetElem(string name) => this[name, NamespaceURI]?.InnerText ?? this[name]?.InnerText;

        public void SetElem(string name, string value)
        {
            var e = this[name, NamespaceURI];
            if (value == null) { if (e != null) RemoveChild(e); return; }
            if (e == null) e = (XmlElement)AppendChild(OwnerDocument.CreateElement(name, NamespaceURI));
            e.InnerText = value;
        }

        public void RemoveElem(string name) { var e = this[name, NamespaceURI]; if (e != null) RemoveChild(e); }

        public string GetAttr(string name) => HasAttribute(name) ? GetAttribute(name) : null;
        public void SetAttr(string name, string value) { if (value == null) RemoveAttribute(name); else SetAttribute(name, value); }
        public int GetIntAttr(string name) => int.TryParse(GetAttribute(name), out var i) ? i : -1;

        public object GetEnumAttr(string name, Type enumType)
        {
            var v = GetAttribute(name).Replace("-", "_");
            try { return Enum.Parse(enumType, v, true); } catch (ArgumentException) { return Enum.GetValues(enumType).GetValue(0); }
        }

        public void SetEnumAttr(string name, object value) => SetAttribute(name, value.ToString().Replace("_", "-"));

        public T GetChildElement<T>() where T : XmlElement => ChildNodes.OfType<T>().FirstOrDefault();

        public T[] GetElements<T>() where T : XmlElement => ChildNodes.OfType<T>().ToArray();

        public XmlElement GetFirstChildElement() => ChildNodes.OfType<XmlElement>().FirstOrDefault();

        public void AddChild(XmlElement e) => AppendChild(e.OwnerDocument == OwnerDocument ? e : OwnerDocument.ImportNode(e, true));

        public void ReplaceChild<T>(T e) where T : XmlElement
        {
            var old = GetChildElement<T>();
            if (old != null) RemoveChild(old);
            if (e != null) AddChild(e);
        }
    }

    /// <summary>A top-level stanza with to, from and id.</summary>
    public class Packet : Element
    {
        static int nextId;

        public Packet(string localName, XmlDocument doc) : base(localName, URI.CLIENT, doc) { }

        public JID To { get => GetAttr("to"); set => SetAttr("to", value?.ToString()); }
        public JID From { get => GetAttr("from"); set => SetAttr("from", value?.ToString()); }
        public string ID { get => GetAttr("id"); set => SetAttr("id", value); }

        public void Swap() { var to = GetAttr("to"); SetAttr("to", GetAttr("from")); SetAttr("from", to); }

        public static string NextID() => "JN_" + Interlocked.Increment(ref nextId);
    }
}

namespace jabber.protocol.client
{
    public enum IQType { get, set, result, error }
    public enum MessageType { normal, error, chat, groupchat, headline }
    public enum PresenceType { available, unavailable, subscribe, subscribed, unsubscribe, unsubscribed, probe, error, invisible }
    public enum ErrorType { cancel, @continue, modify, auth, wait }
    public enum ChatStateType { active, composing, paused, inactive, gone, BLANK }

    /// <summary>An error child of a stanza.</summary>
    public class Error : Element
    {
        public const string BAD_REQUEST = "bad-request", FEATURE_NOT_IMPLEMENTED = "feature-not-implemented",
            FORBIDDEN = "forbidden", ITEM_NOT_FOUND = "item-not-found", NOT_ALLOWED = "not-allowed",
            NOT_AUTHORIZED = "not-authorized", SERVICE_UNAVAILABLE = "service-unavailable", CONFLICT = "conflict",
            NOT_ACCEPTABLE = "not-acceptable", INTERNAL_SERVER_ERROR = "internal-server-error";

        public Error(XmlDocument doc) : base("error", doc) { }
        public Error(string condition, XmlDocument doc) : this(doc)
        {
            Type = ErrorType.cancel;
            AppendChild(doc.CreateElement(condition, URI.STANZAS));
        }

        public int Code { get => GetIntAttr("code"); set => SetAttr("code", value.ToString()); }
        public ErrorType Type { get => (ErrorType)GetEnumAttr("type", typeof(ErrorType)); set => SetEnumAttr("type", value); }
        public string Condition => ChildNodes.OfType<XmlElement>().FirstOrDefault(e => e.LocalName != "text")?.LocalName;
        public string Message => this["text", URI.STANZAS]?.InnerText ?? InnerText;
    }

    public class IQ : Packet
    {
        public IQ(XmlDocument doc) : base("iq", doc) { ID = NextID(); }

        public IQType Type { get => (IQType)GetEnumAttr("type", typeof(IQType)); set => SetEnumAttr("type", value); }

        /// <summary>Set by a handler that has answered the IQ.</summary>
        public bool Handled { get; set; }

        public XmlElement Query
        {
            get => ChildNodes.OfType<XmlElement>().FirstOrDefault(e => e.LocalName != "error");
            set { var q = Query; if (q != null) RemoveChild(q); if (value != null) AddChild(value); }
        }

        public Error Error
        {
            get => GetChildElement<Error>() ?? (this["error"] is XmlElement e ? (Error)Wrap(e, new Error(OwnerDocument)) : null);
            set { ReplaceChild(value); if (value != null) Type = IQType.error; }
        }

        public IQ GetResponse(XmlDocument doc)
        {
            var iq = new IQ(doc) { ID = ID, Type = IQType.result };
            iq.SetAttr("to", GetAttr("from"));
            iq.SetAttr("from", GetAttr("to"));
            return iq;
        }

        internal static Element Wrap(XmlElement source, Element target)
        {
            foreach (XmlAttribute a in source.Attributes) target.SetAttribute(a.Name, a.Value);
            foreach (XmlNode n in source.ChildNodes) target.AppendChild(target.OwnerDocument.ImportNode(n, true));
            return target;
        }
    }

    /// <summary>An error IQ carrying the given stanza error condition.</summary>
    public class IQError : IQ
    {
        public IQError(XmlDocument doc, string condition) : base(doc)
        {
            Type = IQType.error;
            AppendChild(new Error(condition, doc));
        }
    }

    /// <summary>An IQ whose query is of the given element type.</summary>
    public class TypedIQ<T> : IQ where T : Element
    {
        public TypedIQ(XmlDocument doc) : base(doc) { }

        public T Instruction
        {
            get => GetChildElement<T>();
            set => ReplaceChild(value);
        }
    }

    public class Message : Packet
    {
        public Message(XmlDocument doc) : base("message", doc) { }

        public MessageType Type { get => (MessageType)GetEnumAttr("type", typeof(MessageType)); set => SetEnumAttr("type", value); }
        public string Body { get => GetElem("body"); set => SetElem("body", value); }
        public string Subject { get => GetElem("subject"); set => SetElem("subject", value); }
        public string Thread { get => GetElem("thread"); set => SetElem("thread", value); }
        public Error Error => this["error"] is XmlElement e ? (Error)IQ.Wrap(e, new Error(OwnerDocument)) : null;

        /// <summary>The jabber:x:oob child (url, desc), or null.</summary>
        public jabber.protocol.iq.OOB XOOB => this["x", URI.XOOB] is XmlElement x ? (jabber.protocol.iq.OOB)IQ.Wrap(x, new jabber.protocol.iq.OOB(OwnerDocument)) : null;

        public ChatStateType? ChatState
        {
            get
            {
                var e = ChildNodes.OfType<XmlElement>().FirstOrDefault(c => c.NamespaceURI == URI.CHATSTATES);
                return e != null && Enum.TryParse(e.LocalName, out ChatStateType t) ? t : (ChatStateType?)null;
            }
            set
            {
                foreach (var c in ChildNodes.OfType<XmlElement>().Where(c => c.NamespaceURI == URI.CHATSTATES).ToList()) RemoveChild(c);
                if (value != null && value != ChatStateType.BLANK) AppendChild(OwnerDocument.CreateElement(value.ToString(), URI.CHATSTATES));
            }
        }
    }

    public class Presence : Packet
    {
        public Presence(XmlDocument doc) : base("presence", doc) { }

        public PresenceType Type
        {
            get => HasAttribute("type") ? (PresenceType)GetEnumAttr("type", typeof(PresenceType)) : PresenceType.available;
            set { if (value == PresenceType.available) RemoveAttribute("type"); else SetEnumAttr("type", value); }
        }

        public string Show { get => GetElem("show"); set => SetElem("show", value); }
        public string Status { get => GetElem("status"); set => SetElem("status", value); }
        public string Priority { get => GetElem("priority") ?? "0"; set => SetElem("priority", value); }
        public int IntPriority { get => int.TryParse(Priority, out var p) ? p : 0; set => Priority = value.ToString(); }

        /// <summary>The avatar hash of the vcard-temp:x:update child (XEP-0153).</summary>
        public string AvatarHash
        {
            get => this["x", "vcard-temp:x:update"]?["photo", "vcard-temp:x:update"]?.InnerText;
            set
            {
                var x = this["x", "vcard-temp:x:update"];
                if (x != null) RemoveChild(x);
                if (value == null) return;
                x = (XmlElement)AppendChild(OwnerDocument.CreateElement("x", "vcard-temp:x:update"));
                x.AppendChild(OwnerDocument.CreateElement("photo", "vcard-temp:x:update")).InnerText = value;
            }
        }
        public Error Error => this["error"] is XmlElement e ? (Error)IQ.Wrap(e, new Error(OwnerDocument)) : null;
    }
}
