namespace RenriVel.Authentication.Mechanisms.Digest {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    /// <summary>
    ///   An HTTP Digest challenge (RFC 2617): the parameters of a "WWW-Authenticate: Digest" header,
    ///   given without the leading "Digest ".
    /// </summary>
    public sealed class DigestChallenge {
        /// <exception cref="ProtocolViolationException">The challenge has no nonce.</exception>
        public DigestChallenge (string challenge)
        {
            var realms = new List<string> ();
            var values = new Dictionary<string, string> (StringComparer.OrdinalIgnoreCase);

            foreach (var pair in Parse (challenge ?? string.Empty)) {
                if (pair.Key.Equals ("realm", StringComparison.OrdinalIgnoreCase))
                    realms.Add (pair.Value);
                else if (!values.ContainsKey (pair.Key))
                    values[pair.Key] = pair.Value;
            }

            if (!values.TryGetValue ("nonce", out var nonce) || string.IsNullOrEmpty (nonce))
                throw new ProtocolViolationException ("The digest challenge has no nonce.");

            // A challenge without a realm is answered for the empty realm.
            if (realms.Count == 0)
                realms.Add (string.Empty);

            Realms = realms;
            Nonce = nonce;
            Opaque = values.TryGetValue ("opaque", out var opaque) ? opaque : null;
            Algorithm = values.TryGetValue ("algorithm", out var algorithm) && algorithm.Length > 0 ? algorithm : "MD5";
            QopOptions = values.TryGetValue ("qop", out var qop)
                ? qop.Split (',').Select (q => q.Trim ()).Where (q => q.Length > 0).ToList ()
                : new List<string> ();
            Stale = values.TryGetValue ("stale", out var stale) && stale.Equals ("true", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>The realms the server offers, at least one.</summary>
        public IReadOnlyList<string> Realms { get; }

        public string Nonce { get; }

        /// <summary>Returned unchanged in the response; null when the server sent none.</summary>
        public string Opaque { get; }

        /// <summary>"MD5" (the default) or "MD5-sess".</summary>
        public string Algorithm { get; }

        /// <summary>The qualities of protection offered ("auth", "auth-int"); empty for an RFC 2069 challenge.</summary>
        public IReadOnlyList<string> QopOptions { get; }

        public bool Stale { get; }

        /// <summary>Splits name=value and name="quoted value" pairs separated by commas.</summary>
        static IEnumerable<KeyValuePair<string, string>> Parse (string challenge)
        {
            int i = 0;
            while (i < challenge.Length) {
                while (i < challenge.Length && (challenge[i] == ',' || char.IsWhiteSpace (challenge[i])))
                    i++;
                int equals = challenge.IndexOf ('=', i);
                if (equals < 0)
                    yield break;
                var key = challenge.Substring (i, equals - i).Trim ();
                i = equals + 1;
                while (i < challenge.Length && char.IsWhiteSpace (challenge[i]))
                    i++;
                var value = new StringBuilder ();
                if (i < challenge.Length && challenge[i] == '"') {
                    i++;
                    while (i < challenge.Length && challenge[i] != '"') {
                        if (challenge[i] == '\\' && i + 1 < challenge.Length)
                            i++;
                        value.Append (challenge[i++]);
                    }
                    i++;
                } else {
                    while (i < challenge.Length && challenge[i] != ',')
                        value.Append (challenge[i++]);
                }
                yield return new KeyValuePair<string, string> (key, value.ToString ().Trim ());
            }
        }
    }
}
