/*
 * Answers an OTP exchange with a one-time password derived from the credential's password. The
 * nested client's initial response names the user. The next challenge gives the algorithm, the
 * sequence number and the seed, and the client answers with a folded 64-bit key as "hex:" plus 16
 * lowercase hex digits. The step counter moves 0, 1, 2, and any further challenge throws.
 */
namespace RenriVel.Authentication.Mechanisms {
    using System;
    using System.Net;
    using System.Security.Cryptography;
    using System.Text;

    using Org.BouncyCastle.Crypto.Digests;

    /// <summary>
    ///   The OTP mechanism (RFC 2444) with one-time passwords of RFC 2289 (md4, md5, sha1), answered
    ///   in the extended "hex:" form of RFC 2243. The password is the pass phrase.
    /// </summary>
    public sealed class OtpMechanism : SaslMechanism {
        class Client : SaslClient {
            int step;

            public Client (ClientCredential credential) : base (credential) { }

            public override bool HasInitialResponse => true;

            public override bool IsComplete => step == 2;

            public override byte[] EvaluateChallenge (byte[] challenge)
            {
                switch (step) {
                case 0:
                    step = 1;
                    // A null authorization id becomes the empty string, so the message then starts
                    // with the NUL separator, as in "\0user".
                    return Encoding.UTF8.GetBytes ((Credential.AuthorizationIdWithDomain ?? string.Empty) + "\0" + Credential.AuthenticationIdWithDomain);
                case 1: {
                    // "otp-<algorithm> <sequence> <seed> ext"
                    var parts = Encoding.UTF8.GetString (challenge).Trim ().Split (new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    // At least three words are needed; a fourth such as "ext" is accepted but not
                    // read. A negative or non-numeric sequence is rejected.
                    if (parts.Length < 3 || !parts[0].StartsWith ("otp-", StringComparison.OrdinalIgnoreCase) || !int.TryParse (parts[1], out var sequence) || sequence < 0)
                        throw new SaslException (Properties.Resources.InvalidServerChallenge);
                    var algorithm = parts[0].Substring (4).ToLowerInvariant ();
                    if (algorithm != "md4" && algorithm != "md5" && algorithm != "sha1")
                        throw new SaslException (Properties.Resources.InvalidServerChallenge);

                    // The lower-cased seed has the password appended before the first hash. The
                    // loop then hashes and folds the 8-byte key sequence more times. For "otp-sha1
                    // 2 Ab12 ext" the input is "ab12" plus the password, and three hash-fold
                    // rounds run in all.
                    var key = Fold (algorithm, Hash (algorithm, Encoding.ASCII.GetBytes (parts[2].ToLowerInvariant () + Credential.Password)));
                    for (int i = 0; i < sequence; i++)
                        key = Fold (algorithm, Hash (algorithm, key));

                    step = 2;
                    var response = new StringBuilder ("hex:");
                    foreach (var b in key)
                        response.Append (b.ToString ("x2"));
                    return Encoding.ASCII.GetBytes (response.ToString ());
                }
                default:
                    throw new SaslException (Properties.Resources.GotAnUnexpectedServer);
                }
            }

            static byte[] Hash (string algorithm, byte[] data)
            {
                switch (algorithm) {
                // MD4 comes from BouncyCastle. Every other name falls to the SHA-1 branch, which
                // after the check in EvaluateChallenge can only be sha1.
                case "md4": {
                    var digest = new MD4Digest ();
                    digest.BlockUpdate (data, 0, data.Length);
                    var result = new byte[digest.GetDigestSize ()];
                    digest.DoFinal (result, 0);
                    return result;
                }
                case "md5":
                    using (var md5 = MD5.Create ())
                        return md5.ComputeHash (data);
                default:
                    using (var sha1 = SHA1.Create ())
                        return sha1.ComputeHash (data);
                }
            }

            // Folds the digest to 64 bits as RFC 2289 describes for each algorithm.
            static byte[] Fold (string algorithm, byte[] digest)
            {
                var result = new byte[8];
                // MD4 and MD5 give 16 bytes, and byte i is XORed with byte i+8.
                if (algorithm != "sha1") {
                    for (int i = 0; i < 8; i++)
                        result[i] = (byte) (digest[i] ^ digest[i + 8]);
                    return result;
                }

                // SHA-1's 20 bytes are read as five big-endian words, and words 2, 3 and 4 are
                // XORed into words 0 and 1. Those two words are written out low byte first, so
                // result[0] is the low byte of word 0.
                var words = new uint[5];
                for (int i = 0; i < 5; i++)
                    words[i] = (uint) (digest[i * 4] << 24 | digest[i * 4 + 1] << 16 | digest[i * 4 + 2] << 8 | digest[i * 4 + 3]);
                words[0] ^= words[2];
                words[1] ^= words[3];
                words[0] ^= words[4];
                for (int i = 0; i < 2; i++)
                    for (int j = 0; j < 4; j++)
                        result[i * 4 + j] = (byte) (words[i] >> (j * 8));
                return result;
            }
        }

        public override string Name => "OTP";

        public override SaslMechanismCapability Capabilities => SaslMechanismCapability.PasswordCredential | SaslMechanismCapability.RuntimeAuthorizationId;

        public override SaslClient CreateClient (ClientCredential credential, string serviceType, string serverName, TransportContext context)
        {
            return new Client (credential);
        }
    }
}
