/*
 * The constructor computes the response hash once from the parsed challenge, credentials, method
 * and URI. EncodeAsString only formats the stored fields, so one instance serves one request.
 * Because the nonce count is fixed, each instance answers a nonce as if it were the nonce's first
 * use.
 */
namespace RenriVel.Authentication.Mechanisms.Digest {
    using System;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Text;

    /// <summary>
    ///   The answer to an HTTP Digest challenge (RFC 2617): the parameters of the "Authorization:
    ///   Digest" header for one request.
    /// </summary>
    public sealed class DigestResponse {
        /// <summary>How the request URI is written into the response.</summary>
        public enum UriFieldName {
            /// <summary>As given, unescaped.</summary>
            NotEncoded,
        }

        /// <summary>
        /// The nc value is hashed and sent only when a qop was chosen.
        /// </summary>
        const string NonceCount = "00000001";

        readonly DigestChallenge challenge;
        readonly string digestUri;
        readonly string realm;
        readonly string userName;
        readonly string cnonce;
        readonly string qop;
        readonly string response;

        /// <param name="authorizationId">Not used by HTTP Digest; kept for the SASL form of the digest.</param>
        public DigestResponse (DigestChallenge challenge, string digestUri, string realm, string userName, string authorizationId, string password, string cnonce, string method)
        {
            this.challenge = challenge ?? throw new ArgumentNullException (nameof (challenge));
            // Null inputs become empty strings, so neither the hashing nor Quote ever sees null.
            this.digestUri = digestUri ?? string.Empty;
            this.realm = realm ?? string.Empty;
            this.userName = userName ?? string.Empty;
            this.cnonce = cnonce ?? string.Empty;
            // "auth" is used when offered; without a qop the RFC 2069 digest is computed.
            qop = challenge.QopOptions.Any (q => q.Equals ("auth", StringComparison.OrdinalIgnoreCase)) ? "auth" : null;

            using (var md5 = MD5.Create ()) {
                // HA1 is the hex MD5 of user:realm:password. For MD5-sess it is hashed again
                // together with the nonce and cnonce.
                string ha1 = Hex (md5, this.userName + ":" + this.realm + ":" + (password ?? string.Empty));
                if (challenge.Algorithm.Equals ("MD5-sess", StringComparison.OrdinalIgnoreCase))
                    ha1 = Hex (md5, ha1 + ":" + challenge.Nonce + ":" + this.cnonce);
                // HA2 hashes method:uri, and a null method counts as GET.
                string ha2 = Hex (md5, (method ?? "GET") + ":" + this.digestUri);

                // With qop "auth" the response is MD5(HA1:nonce:00000001:cnonce:auth:HA2); without
                // a qop it is the shorter MD5(HA1:nonce:HA2).
                response = qop != null
                    ? Hex (md5, ha1 + ":" + challenge.Nonce + ":" + NonceCount + ":" + this.cnonce + ":" + qop + ":" + ha2)
                    : Hex (md5, ha1 + ":" + challenge.Nonce + ":" + ha2);
            }
        }

        /// <summary>The header parameters, to follow "Digest ".</summary>
        public string EncodeAsString (UriFieldName uriFieldName)
        {
            var sb = new StringBuilder ();
            sb.Append ("username=").Append (Quote (userName));
            sb.Append (", realm=").Append (Quote (realm));
            sb.Append (", nonce=").Append (Quote (challenge.Nonce));
            sb.Append (", uri=").Append (Quote (digestUri));
            sb.Append (", response=").Append (Quote (response));
            // The algorithm is written only when it is not plain MD5, and it goes unquoted as the
            // challenge gave it, for example algorithm=MD5-sess.
            if (!challenge.Algorithm.Equals ("MD5", StringComparison.OrdinalIgnoreCase))
                sb.Append (", algorithm=").Append (challenge.Algorithm);
            // qop, nc and cnonce are written together, matching the branch of the constructor that
            // hashed them.
            if (qop != null) {
                sb.Append (", qop=").Append (qop);
                sb.Append (", nc=").Append (NonceCount);
                sb.Append (", cnonce=").Append (Quote (cnonce));
            }
            if (challenge.Opaque != null)
                sb.Append (", opaque=").Append (Quote (challenge.Opaque));
            return sb.ToString ();
        }

        /// <summary>
        /// Backslashes are escaped before quotes so that the backslash added for a quote is not
        /// doubled: a"b becomes "a\"b".
        /// </summary>
        static string Quote (string value) => "\"" + value.Replace ("\\", "\\\\").Replace ("\"", "\\\"") + "\"";

        /// <summary>
        /// The same MD5 instance is reused for every hash in the constructor. Each result is the
        /// lowercase hex of the hash of the UTF-8 bytes.
        /// </summary>
        static string Hex (MD5 md5, string value)
        {
            var hash = md5.ComputeHash (Encoding.UTF8.GetBytes (value));
            var sb = new StringBuilder (hash.Length * 2);
            foreach (var b in hash)
                sb.Append (b.ToString ("x2"));
            return sb.ToString ();
        }
    }
}
