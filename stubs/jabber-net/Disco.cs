// Stand-in for the jabber-net library (no registry serves it): service discovery (XEP-0030), entity caps
// (XEP-0115) and publish-subscribe nodes over the JabberClient stream, with the members the client calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using jabber.protocol;
using jabber.protocol.client;

namespace jabber.connection
{
    public class Ident
    {
        public string Category { get; set; }
        public string Type { get; set; }
        public string Name { get; set; }
        public string Lang { get; set; }
    }

    /// <summary>One disco entity (jid + node) with its features and child items once fetched.</summary>
    public class DiscoNode
    {
        internal readonly HashSet<string> features = new HashSet<string>();
        internal readonly List<DiscoNode> children = new List<DiscoNode>();

        public DiscoNode(JID jid, string node) { JID = jid; Node = node; }

        public JID JID { get; }
        public string Node { get; }
        public string Name { get; internal set; }
        public string Key => JID + "\u0000" + Node;
        public IEnumerable<DiscoNode> Children => children;
        public string[] FeatureNames => features.ToArray();
        public string[] Features => FeatureNames;
        public bool HasFeature(string feature) => features.Contains(feature);
    }

    /// <summary>Answers disco#info requests with the features added here and publishes the caps hash.</summary>
    public class DiscoManager
    {
        readonly Dictionary<string, DiscoNode> nodes = new Dictionary<string, DiscoNode>();
        internal readonly List<Ident> identities = new List<Ident>();
        internal readonly SortedSet<string> features = new SortedSet<string>(StringComparer.Ordinal);
        jabber.client.JabberClient stream;

        public XmppStream Stream
        {
            get => stream;
            set
            {
                stream = (jabber.client.JabberClient)value;
                stream.OnIQ += (s, iq) =>
                {
                    if (iq.Type != IQType.get || iq.Query?.NamespaceURI != URI.DISCO_INFO) return;
                    var answer = iq.GetResponse(stream.Document);
                    var q = (XmlElement)answer.AppendChild(stream.Document.CreateElement("query", URI.DISCO_INFO));
                    if (iq.Query.HasAttribute("node")) q.SetAttribute("node", iq.Query.GetAttribute("node"));
                    foreach (var i in identities)
                    {
                        var e = (XmlElement)q.AppendChild(stream.Document.CreateElement("identity", URI.DISCO_INFO));
                        e.SetAttribute("category", i.Category); e.SetAttribute("type", i.Type);
                        if (i.Name != null) e.SetAttribute("name", i.Name);
                    }
                    foreach (var f in features)
                        ((XmlElement)q.AppendChild(stream.Document.CreateElement("feature", URI.DISCO_INFO))).SetAttribute("var", f);
                    stream.Write(answer);
                };
            }
        }

        public DiscoNode GetNode(JID jid, string node)
        {
            var n = new DiscoNode(jid, node);
            lock (nodes) { if (nodes.TryGetValue(n.Key, out var old)) return old; nodes[n.Key] = n; }
            return n;
        }

        IQ Query(DiscoNode node, string ns)
        {
            var iq = new IQ(stream.Document) { Type = IQType.get, To = node.JID };
            var q = (XmlElement)iq.AppendChild(stream.Document.CreateElement("query", ns));
            if (node.Node != null) q.SetAttribute("node", node.Node);
            return iq;
        }

        public void BeginGetFeatures(DiscoNode node, DiscoNodeHandler callback, object state)
        {
            stream.Tracker.BeginIQ(Query(node, URI.DISCO_INFO), (s, iq, d) =>
            {
                if (iq.Type == IQType.result && iq.Query != null)
                    foreach (XmlElement e in iq.Query.ChildNodes.OfType<XmlElement>())
                    {
                        if (e.LocalName == "feature") node.features.Add(e.GetAttribute("var"));
                        else if (e.LocalName == "identity" && node.Name == null) node.Name = e.GetAttribute("name");
                    }
                callback?.Invoke(this, node, state);
            }, null);
        }

        public void BeginGetItems(DiscoNode node, DiscoNodeHandler callback, object state)
        {
            stream.Tracker.BeginIQ(Query(node, URI.DISCO_ITEMS), (s, iq, d) =>
            {
                if (iq.Type == IQType.result && iq.Query != null)
                    foreach (XmlElement e in iq.Query.ChildNodes.OfType<XmlElement>().Where(e => e.LocalName == "item"))
                    {
                        var child = GetNode(e.GetAttribute("jid"), e.HasAttribute("node") ? e.GetAttribute("node") : null);
                        if (e.HasAttribute("name")) child.Name = e.GetAttribute("name");
                        lock (node.children) if (!node.children.Contains(child)) node.children.Add(child);
                    }
                callback?.Invoke(this, node, state);
            }, null);
        }

        /// <summary>Looks through the server's items for the first that offers the feature (null if none).</summary>
        public void BeginFindServiceWithFeature(string featureURI, DiscoNodeHandler callback, object state)
        {
            var root = GetNode(stream.Server, null);
            BeginGetItems(root, (m, n, st) =>
            {
                var candidates = new Queue<DiscoNode>(n.Children);
                void Next()
                {
                    if (candidates.Count == 0) { callback?.Invoke(this, null, state); return; }
                    var c = candidates.Dequeue();
                    BeginGetFeatures(c, (m2, found, st2) => { if (found.HasFeature(featureURI)) callback?.Invoke(this, found, state); else Next(); }, null);
                }
                Next();
            }, null);
        }
    }

    /// <summary>Keeps the client's own identity and features and adds the caps element (XEP-0115) to presence.</summary>
    public class CapsManager
    {
        readonly List<Ident> identities = new List<Ident>();
        readonly SortedSet<string> features = new SortedSet<string>(StringComparer.Ordinal);
        DiscoManager disco;

        /// <summary>
        /// Node and Stream are only stored, and nothing here hooks outgoing presence. So this stub
        /// never adds the caps element to presence, unlike jabber-net's CapsManager, which stamps
        /// it on presence sent through its stream.
        /// </summary>
        public string Node { get; set; }
        public XmppStream Stream { get; set; }

        public DiscoManager DiscoManager
        {
            get => disco;
            set
            {
                disco = value;
                disco.identities.AddRange(identities);
                foreach (var f in features) disco.features.Add(f);
            }
        }

        public void AddIdentity(Ident ident) { identities.Add(ident); disco?.identities.Add(ident); }
        public void AddFeature(string feature) { features.Add(feature); disco?.features.Add(feature); }

        /// <summary>The verification string of XEP-0115 section 5.1, SHA-1, base64.</summary>
        public string Ver
        {
            get
            {
                var sb = new StringBuilder();
                foreach (var i in identities.OrderBy(i => i.Category, StringComparer.Ordinal).ThenBy(i => i.Type, StringComparer.Ordinal).ThenBy(i => i.Lang, StringComparer.Ordinal))
                    sb.Append(i.Category).Append('/').Append(i.Type).Append('/').Append(i.Lang).Append('/').Append(i.Name).Append('<');
                foreach (var f in features) sb.Append(f).Append('<');
                using (var sha = SHA1.Create()) return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(sb.ToString())));
            }
        }
    }

    public class PubSubItem : Element
    {
        public PubSubItem(XmlDocument doc) : base("item", URI.PUBSUB, doc) { }
        public string ID { get => GetAttr("id"); set => SetAttr("id", value); }
    }

    public delegate void ItemChangeHandler(PubSubNode node, PubSubItem item);

    /// <summary>A pubsub node: subscribes and raises OnItemAdd for the items of event messages.</summary>
    public class PubSubNode
    {
        readonly jabber.client.JabberClient stream;

        /// <summary>
        /// maxItems is ignored and no received items are kept. Only OnItemAdd reports them, whereas
        /// jabber-net's node holds up to that many items in its item list.
        /// </summary>
        internal PubSubNode(jabber.client.JabberClient stream, JID jid, string node, int maxItems)
        {
            this.stream = stream; JID = jid; Node = node;
            stream.OnMessage += (s, msg) =>
            {
                var items = msg["event", URI.PUBSUB + "#event"]?["items", URI.PUBSUB + "#event"];
                if (items == null || items.GetAttribute("node") != Node) return;
                foreach (XmlElement e in items.ChildNodes.OfType<XmlElement>().Where(e => e.LocalName == "item"))
                    OnItemAdd?.Invoke(this, (PubSubItem)IQ.Wrap(e, new PubSubItem(stream.Document)));
            };
        }

        public JID JID { get; }
        public string Node { get; }
        public event ItemChangeHandler OnItemAdd;

        public void Subscribe()
        {
            var iq = new IQ(stream.Document) { Type = IQType.set, To = JID };
            var ps = (XmlElement)iq.AppendChild(stream.Document.CreateElement("pubsub", URI.PUBSUB));
            var sub = (XmlElement)ps.AppendChild(stream.Document.CreateElement("subscribe", URI.PUBSUB));
            sub.SetAttribute("node", Node);
            sub.SetAttribute("jid", stream.JID.Bare);
            stream.Tracker.BeginIQ(iq, null, null);
        }
    }

    public class PubSubManager
    {
        public XmppStream Stream { get; set; }
        public PubSubNode GetNode(JID service, string node, int maxItems) => new PubSubNode((jabber.client.JabberClient)Stream, service, node, maxItems);
    }
}
