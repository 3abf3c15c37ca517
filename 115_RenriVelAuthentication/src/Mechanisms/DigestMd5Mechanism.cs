/*
 * The Client runs as a three-state machine. Step 0 parses the server's digest challenge and
 * returns the digest response. Step 1 checks the server's rspauth. Step 2 means complete, and any
 * further challenge throws. The first call computes both its own response and the rspauth it
 * expects from the same HA1, and keeps the latter for the second call. The digest-uri is built
 * from the serviceType and serverName given to CreateClient.
 */
namespace RenriVel.Authentication.Mechanisms {
    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.Security.Cryptography;
    using System.Text;

    /// <summary>
    ///   The DIGEST-MD5 mechanism (RFC 2831), with "auth" quality of protection only: answers the
    ///   server's digest challenge, then checks the server's "rspauth".
    /// </summary>
    public sealed class DigestMd5Mechanism : SaslMechanism {
        class Client : SaslClient {
            readonly string serviceType;
            readonly string serverName;
            /// <summary>
            /// 0 before the challenge, 1 after the response is sent, and 2 once the server's
            /// rspauth has matched; IsComplete is true only at 2.
            /// </summary>
            int step;
            /// <summary>
            /// Set in step 0 and compared in step 1.
            /// </summary>
            string expectedRspAuth;

            public Client (ClientCredential credential, string serviceType, string serverName) : base (credential)
            {
                this.serviceType = serviceType;
                this.serverName = serverName;
            }

            public override bool HasInitialResponse => false;

            public override bool IsComplete => step == 2;

            /// <summary>
            /// Keys are matched case-insensitively. A quoted value runs to the next quote, with
            /// each backslash dropped and the character after it kept. An unquoted value runs to
            /// the next comma. Parsing stops at the first part that has no '='. For example,
            /// realm="a\"b",qop=auth gives realm a"b and qop auth.
            /// </summary>
            static Dictionary<string, string> Parse (string challenge)
            {
                var values = new Dictionary<string, string> (StringComparer.OrdinalIgnoreCase);
                int i = 0;
                while (i < challenge.Length) {
                    while (i < challenge.Length && (challenge[i] == ',' || char.IsWhiteSpace (challenge[i])))
                        i++;
                    int equals = challenge.IndexOf ('=', i);
                    if (equals < 0)
                        break;
                    var key = challenge.Substring (i, equals - i).Trim ();
                    i = equals + 1;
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
                    // Only the first realm is kept when the server offers several.
                    if (!values.ContainsKey (key))
                        values[key] = value.ToString ().Trim ();
                }
                return values;
            }

            static string Hex (byte[] data)
            {
                var sb = new StringBuilder (data.Length * 2);
                foreach (var b in data)
                    sb.Append (b.ToString ("x2"));
                return sb.ToString ();
            }

            /// <summary>
            /// Backslashes are escaped first, so the backslash added before a quote is not escaped
            /// again.
            /// </summary>
            static string Quote (string value) => "\"" + value.Replace ("\\", "\\\\").Replace ("\"", "\\\"") + "\"";

            public override byte[] EvaluateChallenge (byte[] challenge)
            {
                switch (step) {
                case 0: {
                    // The step advances before any check, so a challenge that throws here cannot
                    // be retried as a first challenge.
                    step = 1;
                    var values = Parse (Encoding.UTF8.GetString (challenge));
                    if (!values.TryGetValue ("nonce", out var nonce))
                        throw new SaslException (Properties.Resources.InvalidServerChallenge);
                    values.TryGetValue ("realm", out var realm);
                    // A challenge without a realm falls back to the credential's Domain, then to
                    // the empty string. An empty realm is still hashed between its colons but is
                    // left out of the message.
                    realm = realm ?? Credential.Domain ?? string.Empty;

                    // 16 random bytes give a 24-character Base64 cnonce that is fresh for each
                    // exchange.
                    var cnonceBytes = new byte[16];
                    using (var random = RandomNumberGenerator.Create ())
                        random.GetBytes (cnonceBytes);
                    var cnonce = Convert.ToBase64String (cnonceBytes);
                    const string nc = "00000001";
                    const string qop = "auth";
                    // For a serviceType of "imap" and a serverName of "host", the digest-uri is
                    // imap/host.
                    var digestUri = serviceType + "/" + serverName;
                    var authzid = Credential.AuthorizationId;

                    string response;
                    using (var md5 = MD5.Create ()) {
                        // A1 begins with the raw 16-byte MD5 of user:realm:password, not its hex
                        // form. The byte arrays are joined directly because that hash need not be
                        // valid UTF-8 text.
                        var userHash = md5.ComputeHash (Encoding.UTF8.GetBytes (Credential.AuthenticationId + ":" + realm + ":" + Credential.Password));
                        // The authzid part is added only when one is set, matching its presence in
                        // the message below.
                        var a1Tail = Encoding.UTF8.GetBytes (":" + nonce + ":" + cnonce + (string.IsNullOrEmpty (authzid) ? string.Empty : ":" + authzid));
                        var a1 = new byte[userHash.Length + a1Tail.Length];
                        Buffer.BlockCopy (userHash, 0, a1, 0, userHash.Length);
                        Buffer.BlockCopy (a1Tail, 0, a1, userHash.Length, a1Tail.Length);
                        var ha1 = Hex (md5.ComputeHash (a1));
                        // The client's A2 is AUTHENTICATE:digest-uri.
                        var ha2 = Hex (md5.ComputeHash (Encoding.UTF8.GetBytes ("AUTHENTICATE:" + digestUri)));
                        // The response is MD5(HA1:nonce:00000001:cnonce:auth:HA2) in lowercase
                        // hex.
                        response = Hex (md5.ComputeHash (Encoding.UTF8.GetBytes (ha1 + ":" + nonce + ":" + nc + ":" + cnonce + ":" + qop + ":" + ha2)));
                        // The server proves it knows the password with the same digest over A2 without the method.
                        var ha2Server = Hex (md5.ComputeHash (Encoding.UTF8.GetBytes (":" + digestUri)));
                        expectedRspAuth = Hex (md5.ComputeHash (Encoding.UTF8.GetBytes (ha1 + ":" + nonce + ":" + nc + ":" + cnonce + ":" + qop + ":" + ha2Server)));
                    }

                    var message = new StringBuilder ();
                    message.Append ("username=").Append (Quote (Credential.AuthenticationId));
                    // The realm is sent only when it is non-empty.
                    if (realm.Length > 0)
                        message.Append (",realm=").Append (Quote (realm));
                    message.Append (",nonce=").Append (Quote (nonce));
                    message.Append (",cnonce=").Append (Quote (cnonce));
                    message.Append (",nc=").Append (nc);
                    message.Append (",qop=").Append (qop);
                    message.Append (",digest-uri=").Append (Quote (digestUri));
                    // The response and nc are written unquoted: 32 hex digits and the fixed count.
                    message.Append (",response=").Append (response);
                    message.Append (",charset=utf-8");
                    if (!string.IsNullOrEmpty (authzid))
                        message.Append (",authzid=").Append (Quote (authzid));
                    return Encoding.UTF8.GetBytes (message.ToString ());
                }
                case 1: {
                    var values = Parse (Encoding.UTF8.GetString (challenge));
                    // The comparison is ordinal and case-sensitive against lowercase hex. A
                    // missing or different rspauth throws and leaves the step at 1.
                    if (!values.TryGetValue ("rspauth", out var rspauth) || rspauth != expectedRspAuth)
                        throw new SaslException (Properties.Resources.InvalidServerSignature);
                    step = 2;
                    // A successful check returns an empty response to the server.
                    return Array.Empty<byte> ();
                }
                default:
                    throw new SaslException (Properties.Resources.GotAnUnexpectedServer);
                }
            }
        }

        public override string Name => "DIGEST-MD5";

        /// <summary>
        /// RuntimeAuthorizationId is offered because step 0 sends and hashes the credential's
        /// AuthorizationId.
        /// </summary>
        public override SaslMechanismCapability Capabilities => SaslMechanismCapability.PasswordCredential | SaslMechanismCapability.RuntimeAuthorizationId;

        public override SaslClient CreateClient (ClientCredential credential, string serviceType, string serverName, TransportContext context)
        {
            // Each exchange gets a new Client with its own step and expected rspauth.
            return new Client (credential, serviceType, serverName);
        }
    }
}
