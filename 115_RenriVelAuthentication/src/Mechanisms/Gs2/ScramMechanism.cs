/*
 * A Client runs the SCRAM exchange in three messages. The first sends the GS2 header and
 * client-first-bare. The second derives keys from the server's salt and iteration count and
 * returns the client-final message with its proof. The third checks the server's signature. The
 * nonce, header, client-first-bare and expected signature are carried between calls in the
 * Client's fields. For the -PLUS form, CreateClient reads the TLS endpoint binding once through
 * ChannelBindingHelper and passes it to the Client for the c= attribute.
 */
namespace RenriVel.Authentication.Mechanisms.Gs2 {
    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.Security.Cryptography;
    using System.Text;

    using RenriVel.SASL;

    /// <summary>
    ///   The SCRAM mechanisms (RFC 5802, RFC 7677): SCRAM-SHA-1 and SCRAM-SHA-256, and their -PLUS
    ///   forms that bind the exchange to the TLS channel ("tls-server-end-point", RFC 5929).
    /// </summary>
    public sealed class ScramMechanism : SaslMechanism {
        readonly string hashName;
        readonly bool plus;

        /// <param name="hashName">"SHA-1" or "SHA-256".</param>
        /// <param name="plus">Whether this is the channel binding (-PLUS) form.</param>
        public ScramMechanism (string hashName, bool plus)
        {
            this.hashName = hashName;
            this.plus = plus;
        }

        /// <summary>
        /// For example, hashName "SHA-256" with plus set gives SCRAM-SHA-256-PLUS.
        /// </summary>
        public override string Name => "SCRAM-" + hashName + (plus ? "-PLUS" : string.Empty);

        public override SaslMechanismCapability Capabilities =>
            SaslMechanismCapability.PasswordCredential | SaslMechanismCapability.RuntimeAuthorizationId |
            (plus ? SaslMechanismCapability.ChannelBinding : SaslMechanismCapability.None);

        public override SaslClient CreateClient (ClientCredential credential, string serviceType, string serverName, TransportContext context)
        {
            // Only -PLUS clients ask for binding data. GetEndpointChannelBinding returns null when
            // the transport gives none, and step 1 then leaves the binding out of c=.
            return new Client (credential, hashName, plus ? ChannelBindingHelper.GetEndpointChannelBinding (context) : null, plus);
        }

        class Client : SaslClient {
            readonly string hashName;
            readonly byte[] channelBinding;
            readonly bool plus;
            /// <summary>
            /// 0 before the first message, 1 after client-first, 2 after client-final, and 3 once
            /// the server signature has matched.
            /// </summary>
            int step;
            string gs2Header;
            string clientNonce;
            string clientFirstBare;
            /// <summary>
            /// Computed in step 1 and compared in step 2.
            /// </summary>
            byte[] serverSignature;

            public Client (ClientCredential credential, string hashName, byte[] channelBinding, bool plus) : base (credential)
            {
                this.hashName = hashName;
                this.channelBinding = channelBinding;
                this.plus = plus;
            }

            public override bool HasInitialResponse => true;

            public override bool IsComplete => step == 3;

            /// <summary>
            /// '=' is escaped before ',' so the =2C just added is not escaped again: a,b=c becomes
            /// a=2Cb=3Dc.
            /// </summary>
            static string SaslName (string value) => value.Replace ("=", "=3D").Replace (",", "=2C");

            /// <summary>
            /// Any hashName other than "SHA-256" uses SHA-1, both here and in CreateHash.
            /// </summary>
            HMAC CreateHmac (byte[] key) => hashName == "SHA-256" ? (HMAC) new HMACSHA256 (key) : new HMACSHA1 (key);

            HashAlgorithm CreateHash () => hashName == "SHA-256" ? (HashAlgorithm) SHA256.Create () : SHA1.Create ();

            byte[] Hmac (byte[] key, byte[] data)
            {
                using (var hmac = CreateHmac (key))
                    return hmac.ComputeHash (data);
            }

            // Hi(str, salt, i) of RFC 5802: PBKDF2 with the mechanism's HMAC and a single block.
            byte[] Hi (byte[] password, byte[] salt, int iterations)
            {
                // The salt is followed by the 4-byte big-endian block index 1, which is three zero
                // bytes and then 1. U1 is the HMAC of that block, each later Ui is the HMAC of the
                // previous U, and every U is XORed into the result; 4096 iterations cost 4096
                // HMACs.
                using (var hmac = CreateHmac (password)) {
                    var block = new byte[salt.Length + 4];
                    Buffer.BlockCopy (salt, 0, block, 0, salt.Length);
                    block[block.Length - 1] = 1;
                    var u = hmac.ComputeHash (block);
                    var result = (byte[]) u.Clone ();
                    for (int i = 1; i < iterations; i++) {
                        u = hmac.ComputeHash (u);
                        for (int j = 0; j < result.Length; j++)
                            result[j] ^= u[j];
                    }
                    return result;
                }
            }

            /// <summary>
            /// Parts not shaped like x=... are skipped, and a later duplicate letter overrides an
            /// earlier one. The value keeps any '=' after the first, so s=ab== yields "ab==".
            /// </summary>
            static Dictionary<char, string> Parse (string message)
            {
                var attributes = new Dictionary<char, string> ();
                foreach (var part in message.Split (',')) {
                    if (part.Length >= 2 && part[1] == '=')
                        attributes[part[0]] = part.Substring (2);
                }
                return attributes;
            }

            public override byte[] EvaluateChallenge (byte[] challenge)
            {
                switch (step) {
                case 0: {
                    // The step advances first, so a failure in a later check cannot return the
                    // client to step 0.
                    step = 1;
                    // 24 random bytes give a 32-character Base64 nonce.
                    var nonce = new byte[24];
                    using (var random = RandomNumberGenerator.Create ())
                        random.GetBytes (nonce);
                    clientNonce = Convert.ToBase64String (nonce);

                    // The header is "n,," with neither channel binding nor an authorization id.
                    // With -PLUS and an authorization id it is p=tls-server-end-point,a=...,.
                    gs2Header = (plus ? "p=tls-server-end-point" : "n") + "," +
                        (string.IsNullOrEmpty (Credential.AuthorizationId) ? string.Empty : "a=" + SaslName (Credential.AuthorizationIdWithDomain)) + ",";
                    // client-first-bare is kept because it opens the AuthMessage in step 1.
                    clientFirstBare = "n=" + SaslName (SaslPrep.PrepareString (Credential.AuthenticationIdWithDomain)) + ",r=" + clientNonce;
                    return Encoding.UTF8.GetBytes (gs2Header + clientFirstBare);
                }
                case 1: {
                    step = 2;
                    var serverFirst = Encoding.UTF8.GetString (challenge);
                    var attributes = Parse (serverFirst);
                    // The server nonce must start with ours, and the salt and iteration count must
                    // be present, with the count a positive integer; otherwise the call throws.
                    if (!attributes.TryGetValue ('r', out var nonce) || !attributes.TryGetValue ('s', out var salt) ||
                        !attributes.TryGetValue ('i', out var iterationText) || !nonce.StartsWith (clientNonce, StringComparison.Ordinal) ||
                        !int.TryParse (iterationText, out var iterations) || iterations < 1)
                        throw new SaslException (Properties.Resources.InvalidServerChallenge);

                    // c= carries the Base64 of the GS2 header, followed for -PLUS by the binding
                    // data. Without binding, "n,," becomes "biws".
                    var bindInput = Encoding.UTF8.GetBytes (gs2Header);
                    if (plus && channelBinding != null) {
                        var combined = new byte[bindInput.Length + channelBinding.Length];
                        Buffer.BlockCopy (bindInput, 0, combined, 0, bindInput.Length);
                        Buffer.BlockCopy (channelBinding, 0, combined, bindInput.Length, channelBinding.Length);
                        bindInput = combined;
                    }
                    var clientFinalWithoutProof = "c=" + Convert.ToBase64String (bindInput) + ",r=" + nonce;

                    // SaltedPassword comes from Hi over the prepared password. ClientKey is its
                    // HMAC over "Client Key", and StoredKey is the plain hash of ClientKey.
                    var saltedPassword = Hi (Encoding.UTF8.GetBytes (SaslPrep.PrepareString (Credential.Password)), Convert.FromBase64String (salt), iterations);
                    var clientKey = Hmac (saltedPassword, Encoding.UTF8.GetBytes ("Client Key"));
                    byte[] storedKey;
                    using (var hash = CreateHash ())
                        storedKey = hash.ComputeHash (clientKey);
                    // AuthMessage is client-first-bare, server-first and
                    // client-final-without-proof joined by commas, so both sides sign the same
                    // text.
                    var authMessage = Encoding.UTF8.GetBytes (clientFirstBare + "," + serverFirst + "," + clientFinalWithoutProof);
                    var clientSignature = Hmac (storedKey, authMessage);
                    // ClientProof is ClientKey XOR ClientSignature; both are one hash long, 20
                    // bytes for SHA-1 and 32 for SHA-256.
                    var proof = new byte[clientKey.Length];
                    for (int i = 0; i < proof.Length; i++)
                        proof[i] = (byte) (clientKey[i] ^ clientSignature[i]);

                    var serverKey = Hmac (saltedPassword, Encoding.UTF8.GetBytes ("Server Key"));
                    // The signature the server must send back is kept for step 2.
                    serverSignature = Hmac (serverKey, authMessage);

                    return Encoding.UTF8.GetBytes (clientFinalWithoutProof + ",p=" + Convert.ToBase64String (proof));
                }
                case 2: {
                    var attributes = Parse (Encoding.UTF8.GetString (challenge));
                    // An e= attribute is the server's error and surfaces as an
                    // AuthenticationException carrying its text, before v= is looked at.
                    if (attributes.TryGetValue ('e', out var error))
                        throw new AuthenticationException (error);
                    // The Base64 strings are compared ordinally. A mismatch throws and leaves the
                    // step at 2.
                    if (!attributes.TryGetValue ('v', out var verifier) || verifier != Convert.ToBase64String (serverSignature))
                        throw new SaslException (Properties.Resources.InvalidServerSignature);
                    step = 3;
                    return Array.Empty<byte> ();
                }
                default:
                    // Any challenge after completion throws.
                    throw new SaslException (Properties.Resources.GotAnUnexpectedServer);
                }
            }
        }
    }
}
