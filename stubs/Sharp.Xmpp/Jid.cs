// Stand-in for the Sharp.Xmpp library (no registry serves it): the XMPP address type, node@domain/resource.
using System;

namespace Sharp.Xmpp
{
    public sealed class Jid : IEquatable<Jid>
    {
        public string Node { get; }
        public string Domain { get; }
        public string Resource { get; }

        public Jid(string jid)
        {
            if (!TryParse(jid, out var node, out var domain, out var resource))
                throw new ArgumentException("Invalid JID: " + jid, nameof(jid));
            Node = node; Domain = domain; Resource = resource;
        }

        public Jid(string domain, string node, string resource = null)
        {
            Node = string.IsNullOrEmpty(node) ? null : node;
            Domain = domain;
            Resource = string.IsNullOrEmpty(resource) ? null : resource;
        }

        public bool IsBareJid => Resource == null;

        public Jid GetBareJid() => new Jid(Domain, Node);

        public static bool IsValid(string jid) => TryParse(jid, out _, out _, out _);

        static bool TryParse(string jid, out string node, out string domain, out string resource)
        {
            node = domain = resource = null;
            if (string.IsNullOrWhiteSpace(jid) || jid.IndexOfAny(new[] { ' ', '\t', '\r', '\n' }) >= 0)
                return false;
            var slash = jid.IndexOf('/');
            var bare = slash >= 0 ? jid.Substring(0, slash) : jid;
            if (slash >= 0)
            {
                resource = jid.Substring(slash + 1);
                if (resource.Length == 0) return false;
            }
            var at = bare.IndexOf('@');
            if (at >= 0)
            {
                node = bare.Substring(0, at);
                if (node.Length == 0) return false;
            }
            domain = bare.Substring(at + 1);
            return domain.Length != 0 && domain.IndexOf('@') < 0;
        }

        public override string ToString() =>
            (Node != null ? Node + "@" : "") + Domain + (Resource != null ? "/" + Resource : "");

        public bool Equals(Jid other) => other is not null && string.Equals(ToString(), other.ToString(), StringComparison.OrdinalIgnoreCase);
        public override bool Equals(object obj) => obj is Jid j && Equals(j);
        public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());
        public static bool operator ==(Jid a, Jid b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(Jid a, Jid b) => !(a == b);

        public static implicit operator Jid(string jid) => jid == null ? null : new Jid(jid);
        public static implicit operator string(Jid jid) => jid?.ToString();
    }
}
