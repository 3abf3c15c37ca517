// Stand-in for the jabber-net library (no registry serves it): query payloads (roster, vCard, register,
// bytestreams, SI, IBB, OOB, privacy, bits-of-binary) and data forms, as XML elements with the members called.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using jabber.protocol.client;

namespace jabber.protocol.iq
{
    public enum Subscription { none, to, from, both, remove }
    public enum Ask { none, subscribe, unsubscribe }
    public enum ByteStreamMode { tcp, udp }
    public enum PrivacyItemAction { allow, block }
    // subscription: inbound subscription requests, which travel as presence-in stanzas.
    [Flags] public enum PrivacyItemRights { None = 0, presenceIn = 1, presenceOut = 2, message = 4, iq = 8, subscription = 16 }

    public class Roster : Element
    {
        public Roster(XmlDocument doc) : base("query", URI.ROSTER, doc) { }
        public Item[] GetItems() => ChildNodes.OfType<XmlElement>().Where(e => e.LocalName == "item").Select(e => e as Item ?? (Item)IQ.Wrap(e, new Item(OwnerDocument))).ToArray();
        public Item AddItem() { var i = new Item(OwnerDocument); AppendChild(i); return i; }
    }

    public class Item : Element
    {
        public Item(XmlDocument doc) : base("item", URI.ROSTER, doc) { }
        public JID JID { get => GetAttr("jid"); set => SetAttr("jid", value?.ToString()); }
        public string Nickname { get => GetAttr("name"); set => SetAttr("name", value); }
        public Subscription Subscription { get => (Subscription)GetEnumAttr("subscription", typeof(Subscription)); set => SetEnumAttr("subscription", value); }
        public Ask Ask { get => HasAttribute("ask") ? (Ask)GetEnumAttr("ask", typeof(Ask)) : Ask.none; set { if (value == Ask.none) RemoveAttribute("ask"); else SetEnumAttr("ask", value); } }
        public Group[] GetGroups() => ChildNodes.OfType<XmlElement>().Where(e => e.LocalName == "group").Select(e => (Group)IQ.Wrap(e, new Group(OwnerDocument))).ToArray();
        public bool HasGroup(string name) => GetGroups().Any(g => g.GroupName == name);
        public void AddGroup(string name) { if (!HasGroup(name)) AppendChild(OwnerDocument.CreateElement("group", URI.ROSTER)).InnerText = name; }
        public void RemoveGroup(string name)
        {
            foreach (var g in ChildNodes.OfType<XmlElement>().Where(e => e.LocalName == "group" && e.InnerText == name).ToList()) RemoveChild(g);
        }
    }

    public class Group : Element
    {
        public Group(XmlDocument doc) : base("group", URI.ROSTER, doc) { }
        public string GroupName { get => InnerText; set => InnerText = value; }
    }

    public class RosterIQ : TypedIQ<Roster>
    {
        public RosterIQ(XmlDocument doc) : base(doc) { Instruction = new Roster(doc); }
    }

    public class VCard : Element
    {
        public VCard(XmlDocument doc) : base("vCard", URI.VCARD, doc) { }
        public string FullName { get => GetElem("FN"); set => SetElem("FN", value); }
        public string Nickname { get => GetElem("NICKNAME"); set => SetElem("NICKNAME", value); }
        public string Description { get => GetElem("DESC"); set => SetElem("DESC", value); }

        /// <summary>BDAY parsed as a date; DateTime.MinValue when missing or unreadable.</summary>
        public DateTime Birthday => DateTime.TryParse(GetElem("BDAY"), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out var d) ? d : DateTime.MinValue;

        public VOrganization Organization => this["ORG", URI.VCARD] is XmlElement e ? (VOrganization)IQ.Wrap(e, new VOrganization(OwnerDocument)) : null;

        public VPhoto Photo => this["PHOTO", URI.VCARD] is XmlElement e ? (VPhoto)IQ.Wrap(e, new VPhoto(OwnerDocument)) : null;

        public class VOrganization : Element
        {
            public VOrganization(XmlDocument doc) : base("ORG", URI.VCARD, doc) { }
            public string OrgName => GetElem("ORGNAME");
        }

        public class VPhoto : Element
        {
            public VPhoto(XmlDocument doc) : base("PHOTO", URI.VCARD, doc) { }

            /// <summary>The decoded BINVAL; null when there is none or it is not base64.</summary>
            public byte[] RawData
            {
                get
                {
                    var binval = GetElem("BINVAL");
                    if (string.IsNullOrWhiteSpace(binval)) return null;
                    try { return Convert.FromBase64String(binval); } catch (FormatException) { return null; }
                }
            }

            /// <summary>The image bytes, as the contact avatar takes them; null without a photo.</summary>
            public byte[] Bitmap => RawData;
        }
    }

    public class Register : Element
    {
        public Register(XmlDocument doc) : base("query", URI.REGISTER, doc) { }
        bool Has(string name) => this[name, URI.REGISTER] != null;
        public string Instructions { get => GetElem("instructions"); set => SetElem("instructions", value); }
        public bool Registered { get => Has("registered"); set => Flag("registered", value); }
        public bool Remove { get => Has("remove"); set => Flag("remove", value); }
        void Flag(string name, bool on) { if (on) { if (!Has(name)) AppendChild(OwnerDocument.CreateElement(name, URI.REGISTER)); } else RemoveElem(name); }
        public jabber.protocol.x.Data Form
        {
            get
            {
                if (!(this["x", URI.XDATA] is XmlElement e)) return null;
                if (e is jabber.protocol.x.Data d) return d;
                d = (jabber.protocol.x.Data)IQ.Wrap(e, new jabber.protocol.x.Data(OwnerDocument));
                ReplaceChild(d, e);
                return d;
            }
            set { var e = this["x", URI.XDATA]; if (e != null) RemoveChild(e); if (value != null) AddChild(value); }
        }
        /// <summary>The bits-of-binary data (e.g. a CAPTCHA image) that the registration form refers to.</summary>
        public BobData[] GetBobData() => ChildNodes.OfType<XmlElement>().Where(e => e.LocalName == "data" && e.NamespaceURI == URI.BOB)
            .Select(e => e as BobData ?? (BobData)IQ.Wrap(e, new BobData(OwnerDocument))).ToArray();
        public string Username { get => GetElem("username"); set => SetElem("username", value); }
        public string Password { get => GetElem("password"); set => SetElem("password", value); }
        public string Email { get => GetElem("email"); set => SetElem("email", value); }
        public string JName { get => GetElem("name"); set => SetElem("name", value); }
        public string Nick { get => GetElem("nick"); set => SetElem("nick", value); }
        public string First { get => GetElem("first"); set => SetElem("first", value); }
        public string Last { get => GetElem("last"); set => SetElem("last", value); }
        public string Address { get => GetElem("address"); set => SetElem("address", value); }
        public string City { get => GetElem("city"); set => SetElem("city", value); }
        public string State { get => GetElem("state"); set => SetElem("state", value); }
        public string Zip { get => GetElem("zip"); set => SetElem("zip", value); }
        public string Phone { get => GetElem("phone"); set => SetElem("phone", value); }
        public string Url { get => GetElem("url"); set => SetElem("url", value); }
        public string Date { get => GetElem("date"); set => SetElem("date", value); }
        public string Misc { get => GetElem("misc"); set => SetElem("misc", value); }
        public string Text { get => GetElem("text"); set => SetElem("text", value); }
        public string Key { get => GetElem("key"); set => SetElem("key", value); }
        public bool IsUsernameRequested => Has("username");
        public bool IsPasswordRequested => Has("password");
        public bool IsEmailRequested => Has("email");
        public bool IsNameRequested => Has("name");
        public bool IsNickRequested => Has("nick");
        public bool IsFirstNameRequested => Has("first");
        public bool IsLastNameRequested => Has("last");
        public bool IsAddressRequested => Has("address");
        public bool IsCityRequested => Has("city");
        public bool IsStateRequested => Has("state");
        public bool IsZipRequested => Has("zip");
        public bool IsPhoneRequested => Has("phone");
        public bool IsURLRequested => Has("url");
        public bool IsDateRequested => Has("date");
        public bool IsMiscRequested => Has("misc");
        public bool IsTextRequested => Has("text");
        public bool IsKeyRequested => Has("key");
    }

    public class RegisterIQ : TypedIQ<Register>
    {
        public RegisterIQ(XmlDocument doc) : base(doc) { Instruction = new Register(doc); }
    }

    public class StreamHost : Element
    {
        public StreamHost(XmlDocument doc) : base("streamhost", URI.BYTESTREAMS, doc) { }
        public JID JID { get => GetAttr("jid"); set => SetAttr("jid", value?.ToString()); }
        public string Host { get => GetAttr("host"); set => SetAttr("host", value); }
        public int Port { get => GetIntAttr("port"); set => SetAttr("port", value.ToString()); }
    }

    public class ByteStream : Element
    {
        public ByteStream(XmlDocument doc) : base("query", URI.BYTESTREAMS, doc) { }
        public string SID { get => GetAttr("sid"); set => SetAttr("sid", value); }
        public ByteStreamMode Mode { get => (ByteStreamMode)GetEnumAttr("mode", typeof(ByteStreamMode)); set => SetEnumAttr("mode", value); }
        public JID StreamHostUsed
        {
            get => this["streamhost-used", URI.BYTESTREAMS]?.GetAttribute("jid");
            set { RemoveElem("streamhost-used"); if (value != null) ((XmlElement)AppendChild(OwnerDocument.CreateElement("streamhost-used", URI.BYTESTREAMS))).SetAttribute("jid", value); }
        }
        public string Activate { get => GetElem("activate"); set => SetElem("activate", value); }
        public StreamHost[] GetStreamHosts() => ChildNodes.OfType<XmlElement>().Where(e => e.LocalName == "streamhost")
            .Select(e => e as StreamHost ?? (StreamHost)IQ.Wrap(e, new StreamHost(OwnerDocument))).ToArray();
        public StreamHost AddStreamHost(JID jid, string host, int port)
        {
            var sh = new StreamHost(OwnerDocument) { JID = jid, Host = host, Port = port };
            AppendChild(sh);
            return sh;
        }
    }

    public class ByteStreamIQ : TypedIQ<ByteStream>
    {
        public ByteStreamIQ(XmlDocument doc) : base(doc) { Instruction = new ByteStream(doc); }
    }

    public class OOB : Element
    {
        public OOB(XmlDocument doc) : base("query", URI.OOB, doc) { }
        public string Url { get => GetElem("url"); set => SetElem("url", value); }
        public string Desc { get => GetElem("desc"); set => SetElem("desc", value); }
        public string Sid { get => GetAttr("sid"); set => SetAttr("sid", value); }
    }

    public class OobIQ : TypedIQ<OOB>
    {
        public OobIQ(XmlDocument doc) : base(doc) { Instruction = new OOB(doc); }
    }

    public class SIFile : Element
    {
        public SIFile(XmlDocument doc) : base("file", "http://jabber.org/protocol/si/profile/file-transfer", doc) { }
        public string FileName { get => GetAttr("name"); set => SetAttr("name", value); }
        public int Size { get => int.TryParse(GetAttribute("size"), out var s) ? s : -1; set => SetAttr("size", value.ToString()); }
        public string Desc { get => GetElem("desc"); set => SetElem("desc", value); }
        public DateTime Date { get => DateTime.TryParse(GetAttr("date"), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AdjustToUniversal, out var d) ? d : DateTime.MinValue; set => SetAttr("date", value.ToUniversalTime().ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", System.Globalization.CultureInfo.InvariantCulture)); }
        public string Hash { get => GetAttr("hash"); set => SetAttr("hash", value); }
    }

    public class FeatureNegotiation : Element
    {
        public FeatureNegotiation(XmlDocument doc) : base("feature", "http://jabber.org/protocol/feature-neg", doc) { }
        public jabber.protocol.x.Data X
        {
            get => this["x", URI.XDATA] is XmlElement e ? e as jabber.protocol.x.Data ?? (jabber.protocol.x.Data)ReplaceWrapped(e) : null;
            set { var e = this["x", URI.XDATA]; if (e != null) RemoveChild(e); if (value != null) AddChild(value); }
        }
        /// <summary>The "stream-method" field of the negotiation form; the form and the field are added when missing.</summary>
        public jabber.protocol.x.Field StreamMethod
        {
            get
            {
                var x = X;
                if (x == null)
                {
                    X = x = new jabber.protocol.x.Data(OwnerDocument) { Type = jabber.protocol.x.XDataType.form };
                }
                return x.GetField("stream-method") ?? x.AddField("stream-method");
            }
        }
        XmlElement ReplaceWrapped(XmlElement e)
        {
            var d = (jabber.protocol.x.Data)IQ.Wrap(e, new jabber.protocol.x.Data(OwnerDocument));
            ReplaceChild(d, e);
            return d;
        }
    }

    public class SI : Element
    {
        public SI(XmlDocument doc) : base("si", URI.SI, doc) { }
        public string ID { get => GetAttr("id"); set => SetAttr("id", value); }
        public string MimeType { get => GetAttr("mime-type"); set => SetAttr("mime-type", value); }
        public string Profile { get => GetAttr("profile"); set => SetAttr("profile", value); }
        public SIFile File { get => Child<SIFile>("file", d => new SIFile(d)); set => Set("file", value); }
        public FeatureNegotiation Feature { get => Child<FeatureNegotiation>("feature", d => new FeatureNegotiation(d)); set => Set("feature", value); }

        T Child<T>(string name, Func<XmlDocument, T> make) where T : Element
        {
            var e = ChildNodes.OfType<XmlElement>().FirstOrDefault(c => c.LocalName == name);
            if (e == null || e is T) return (T)e;
            var t = (T)IQ.Wrap(e, make(OwnerDocument));
            ReplaceChild(t, e);
            return t;
        }

        void Set(string name, XmlElement value)
        {
            var e = ChildNodes.OfType<XmlElement>().FirstOrDefault(c => c.LocalName == name);
            if (e != null) RemoveChild(e);
            if (value != null) AddChild(value);
        }
    }

    public class SIIQ : TypedIQ<SI>
    {
        public SIIQ(XmlDocument doc) : base(doc) { Instruction = new SI(doc); }
    }

    public class OpenIBB : Element
    {
        public OpenIBB(XmlDocument doc) : base("open", URI.IBB, doc) { }
        public string SID { get => GetAttr("sid"); set => SetAttr("sid", value); }
        public int BlockSize { get => GetIntAttr("block-size"); set => SetAttr("block-size", value.ToString()); }
        public string Stanza { get => GetAttr("stanza"); set => SetAttr("stanza", value); }
    }

    public class OpenIBBIQ : TypedIQ<OpenIBB>
    {
        public OpenIBBIQ(XmlDocument doc) : base(doc) { Instruction = new OpenIBB(doc); }
        public OpenIBB Open => Instruction;
    }

    public class IBBData : Element
    {
        public IBBData(XmlDocument doc) : base("data", URI.IBB, doc) { }
        public string SID { get => GetAttr("sid"); set => SetAttr("sid", value); }
        public int Seq { get => GetIntAttr("seq"); set => SetAttr("seq", value.ToString()); }
        public byte[] Data { get => Convert.FromBase64String(InnerText); set => InnerText = Convert.ToBase64String(value); }
    }

    public class IBBDataIQ : TypedIQ<IBBData>
    {
        public IBBDataIQ(XmlDocument doc) : base(doc) { Instruction = new IBBData(doc); }
        public IBBData Data => Instruction;
    }

    public class CloseIBB : Element
    {
        public CloseIBB(XmlDocument doc) : base("close", URI.IBB, doc) { }
        public string SID { get => GetAttr("sid"); set => SetAttr("sid", value); }
    }

    public class CloseIBBIQ : TypedIQ<CloseIBB>
    {
        public CloseIBBIQ(XmlDocument doc) : base(doc) { Instruction = new CloseIBB(doc); }
    }

    public class Privacy : Element
    {
        public Privacy(XmlDocument doc) : base("query", URI.PRIVACY, doc) { }

        XmlElement List
        {
            get
            {
                var l = this["list", URI.PRIVACY];
                if (l == null) l = (XmlElement)AppendChild(OwnerDocument.CreateElement("list", URI.PRIVACY));
                return l;
            }
        }

        public string PrivacyListName { get => this["list", URI.PRIVACY]?.GetAttribute("name"); set => List.SetAttribute("name", value); }

        /// <summary>The name of the list made active (the &lt;active/&gt; child).</summary>
        public string ActiveName
        {
            get => this["active", URI.PRIVACY]?.GetAttribute("name");
            set => ((XmlElement)(this["active", URI.PRIVACY] ?? AppendChild(OwnerDocument.CreateElement("active", URI.PRIVACY)))).SetAttribute("name", value);
        }

        public void AddPrivacyItem(string jid, PrivacyItemAction action, PrivacyItemRights rights) => Add(jid, action, rights);
        public void AddPrivacyItem(PrivacyItemAction action, PrivacyItemRights rights) => Add(null, action, rights);

        void Add(string jid, PrivacyItemAction action, PrivacyItemRights rights)
        {
            var list = List;
            var item = (XmlElement)list.AppendChild(OwnerDocument.CreateElement("item", URI.PRIVACY));
            if (jid != null) { item.SetAttribute("type", "jid"); item.SetAttribute("value", jid); }
            item.SetAttribute("action", action == PrivacyItemAction.allow ? "allow" : "deny");
            item.SetAttribute("order", list.ChildNodes.Count.ToString());
            if ((rights & (PrivacyItemRights.presenceIn | PrivacyItemRights.subscription)) != 0) item.AppendChild(OwnerDocument.CreateElement("presence-in", URI.PRIVACY));
            if ((rights & PrivacyItemRights.presenceOut) != 0) item.AppendChild(OwnerDocument.CreateElement("presence-out", URI.PRIVACY));
            if ((rights & PrivacyItemRights.message) != 0) item.AppendChild(OwnerDocument.CreateElement("message", URI.PRIVACY));
            if ((rights & PrivacyItemRights.iq) != 0) item.AppendChild(OwnerDocument.CreateElement("iq", URI.PRIVACY));
        }
    }

    public class PrivacyIQ : TypedIQ<Privacy>
    {
        public PrivacyIQ(XmlDocument doc) : base(doc) { Instruction = new Privacy(doc); }
    }

    public class BobData : Element
    {
        public BobData(XmlDocument doc) : base("data", URI.BOB, doc) { }
        public string CID { get => GetAttr("cid"); set => SetAttr("cid", value); }
        public string Type { get => GetAttr("type"); set => SetAttr("type", value); }
        public byte[] Data { get => Convert.FromBase64String(InnerText); set => InnerText = Convert.ToBase64String(value); }
    }
}

namespace jabber.protocol.x
{
    public enum XDataType { form, submit, cancel, result }
    public enum FieldType { text_single, text_private, text_multi, list_single, list_multi, boolean, @fixed, hidden, jid_single, jid_multi, Unknown }

    public class Option : Element
    {
        public Option(XmlDocument doc) : base("option", URI.XDATA, doc) { }
        public string Label { get => GetAttr("label"); set => SetAttr("label", value); }
        public string Val { get => GetElem("value"); set => SetElem("value", value); }
    }

    public class Field : Element
    {
        public Field(XmlDocument doc) : base("field", URI.XDATA, doc) { }
        public string Var { get => GetAttr("var"); set => SetAttr("var", value); }
        public string Label { get => GetAttr("label"); set => SetAttr("label", value); }
        public FieldType Type { get => HasAttribute("type") ? (FieldType)GetEnumAttr("type", typeof(FieldType)) : FieldType.text_single; set => SetEnumAttr("type", value); }
        public string Desc { get => GetElem("desc"); set => SetElem("desc", value); }
        public bool IsRequired { get => this["required", URI.XDATA] != null; set { if (value) { if (!IsRequired) AppendChild(OwnerDocument.CreateElement("required", URI.XDATA)); } else RemoveElem("required"); } }
        public string Val { get => GetElem("value"); set => SetElem("value", value); }
        public bool BoolVal { get => Val == "1" || Val == "true"; set => Val = value ? "1" : "0"; }
        public string[] Vals
        {
            get => ChildNodes.OfType<XmlElement>().Where(e => e.LocalName == "value").Select(e => e.InnerText).ToArray();
            set
            {
                foreach (var v in ChildNodes.OfType<XmlElement>().Where(e => e.LocalName == "value").ToList()) RemoveChild(v);
                foreach (var v in value ?? new string[0]) AppendChild(OwnerDocument.CreateElement("value", URI.XDATA)).InnerText = v;
            }
        }
        public Option[] GetOptions() => ChildNodes.OfType<XmlElement>().Where(e => e.LocalName == "option")
            .Select(e => e as Option ?? (Option)IQ.Wrap(e, new Option(OwnerDocument))).ToArray();
        public Option AddOption(string value) { var o = new Option(OwnerDocument) { Val = value }; AppendChild(o); return o; }
    }

    public class Data : Element
    {
        public Data(XmlDocument doc) : base("x", URI.XDATA, doc) { }
        public XDataType Type { get => (XDataType)GetEnumAttr("type", typeof(XDataType)); set => SetEnumAttr("type", value); }
        public string Title { get => GetElem("title"); set => SetElem("title", value); }
        public string Instructions { get => GetElem("instructions"); set => SetElem("instructions", value); }

        public Field[] GetFields()
        {
            foreach (var e in ChildNodes.OfType<XmlElement>().Where(e => e.LocalName == "field" && !(e is Field)).ToList())
                ReplaceChild(IQ.Wrap(e, new Field(OwnerDocument)), e);
            return ChildNodes.OfType<Field>().ToArray();
        }

        public Field GetField(string var) => GetFields().FirstOrDefault(f => f.Var == var);

        public Field AddField(string var) { var f = new Field(OwnerDocument) { Var = var }; AppendChild(f); return f; }
    }
}

namespace jabber.protocol.rsm
{
    /// <summary>Result set management (XEP-0059) paging element.</summary>
    public class Set : Element
    {
        public const string NS = "http://jabber.org/protocol/rsm";
        public Set(XmlDocument doc) : base("set", NS, doc) { }
        public int Max { get => int.TryParse(GetElem("max"), out var m) ? m : -1; set => SetElem("max", value.ToString()); }
        public string After { get => GetElem("after"); set => SetElem("after", value); }
        public string Before { get => GetElem("before"); set => SetElem("before", value); }
    }
}

namespace jabber.protocol.oauth
{
    /// <summary>The SASL mechanism names the client's OAuthAccessToken/OAuthApiKey sign-in uses.</summary>
    public static class OAuthMechanisms
    {
        public const string FacebookPlatform = "X-FACEBOOK-PLATFORM", MessengerOAuth2 = "X-MESSENGER-OAUTH2";
    }
}
