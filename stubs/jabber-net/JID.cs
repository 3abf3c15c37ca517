// Stand-in for the jabber-net library (no registry serves it): the jabber address type user@server/resource.
using System;

namespace jabber
{
    public class JIDFormatException : FormatException
    {
        public JIDFormatException(string jid) : base("Bad JID: " + jid) { }
    }

    public class JID : IComparable
    {
        readonly string user, server, resource;

        /// <summary>
        /// This stub only lowercases the user and server parts, while jabber-net prepares each part
        /// with the stringprep profiles and rejects forbidden characters.
        /// </summary>
        public JID(string jid)
        {
            if (jid == null) throw new JIDFormatException(jid);
            var slash = jid.IndexOf('/');
            var bare = slash >= 0 ? jid.Substring(0, slash) : jid;
            if (slash >= 0) resource = jid.Substring(slash + 1);
            var at = bare.IndexOf('@');
            if (at >= 0) user = bare.Substring(0, at);
            server = bare.Substring(at + 1);
            if (server.Length == 0) throw new JIDFormatException(jid);
            if (user != null) user = user.ToLowerInvariant();
            server = server.ToLowerInvariant();
        }

        /// <summary>Parses the jid; the flag (whether it is already escaped) changes nothing here.</summary>
        public JID(string jid, bool escaped) : this(jid) { }

        public JID(string user, string server, string resource)
        {
            this.user = string.IsNullOrEmpty(user) ? null : user.ToLowerInvariant();
            this.server = server?.ToLowerInvariant();
            this.resource = string.IsNullOrEmpty(resource) ? null : resource;
        }

        public string User => user;
        public string Server => server;
        public string Resource => resource;
        public string Bare => (user != null ? user + "@" : "") + server;
        public JID BareJID => new JID(user, server, null);

        /// <summary>
        /// This stub builds the JID without escaping the user part, while jabber-net applies
        /// XEP-0106 escaping here.
        /// </summary>
        public static JID Escape(string user, string server, string resource) => new JID(user, server, resource);

        public override string ToString() => Bare + (resource != null ? "/" + resource : "");
        public override bool Equals(object obj) => obj != null && string.Equals(ToString(), obj.ToString(), StringComparison.Ordinal);
        public override int GetHashCode() => ToString().GetHashCode();
        public int CompareTo(object obj) => string.CompareOrdinal(ToString(), obj?.ToString());

        public static bool operator ==(JID a, JID b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(JID a, JID b) => !(a == b);
        public static implicit operator JID(string jid) => jid == null ? null : new JID(jid);
        public static implicit operator string(JID jid) => jid?.ToString();
    }
}
