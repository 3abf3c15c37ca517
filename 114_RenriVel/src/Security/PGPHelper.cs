/*
 * Turns BouncyCastle OpenPGP algorithm tags into display names, mostly localized strings from the
 * Security_base resources. There are three independent lookups: public-key, hash and symmetric
 * algorithms. Each is a plain switch with no shared state. Any tag a switch does not list yields
 * an empty string rather than an exception, so callers must treat an empty result as an unnamed
 * algorithm.
 */
using RenriVel.Resources;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Pkix;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.X509.Store;
using Org.BouncyCastle.Bcpg;
using Org.BouncyCastle.Bcpg.OpenPgp;

namespace RenriVel.Security
{
    public static class PGPHelper
    {
        /// <summary>
        /// Maps a public-key algorithm tag to its name. RSA, ElGamal and the other signing or
        /// encryption families each get a resource string that can state the key's allowed use.
        /// Examples are encrypt-or-sign, encrypt-only and sign-only.
        /// </summary>
        public static string GetPublicKeyAlgorithmName(PublicKeyAlgorithmTag tag)
        {
            switch (tag)
            {
                case PublicKeyAlgorithmTag.RsaGeneral:
                    return Security_base.RSAEncryptOrSign;
                case PublicKeyAlgorithmTag.RsaEncrypt:
                    return Security_base.RSAEncryptOnly;
                case PublicKeyAlgorithmTag.RsaSign:
                    return Security_base.RSASignOnly;
                case PublicKeyAlgorithmTag.ElGamalEncrypt:
                    return Security_base.ElgamalEncryptOnly;
                case PublicKeyAlgorithmTag.Dsa:
                    return Security_base.DSADigitalSignatureStandard;
                case PublicKeyAlgorithmTag.ECDH:
                    return Security_base.EllipticCurve;
                case PublicKeyAlgorithmTag.ECDsa:
                    return Security_base.ECDSA;
                case PublicKeyAlgorithmTag.EdDsa:
                    // EdDSA has no resource entry, so this literal stays the same in every
                    // language.
                    return "EdDSA";
                case PublicKeyAlgorithmTag.ElGamalGeneral:
                    return Security_base.ElgamalEncryptOrSign;
                case PublicKeyAlgorithmTag.DiffieHellman:
                    return Security_base.DiffieHellmanX942;

                // The experimental tags share one localized prefix with the tag's index appended.
                // For example, Experimental_3 becomes the resource text followed by "_3".
                case PublicKeyAlgorithmTag.Experimental_1:
                    return Security_base.Experimental + "_1";
                case PublicKeyAlgorithmTag.Experimental_2:
                    return Security_base.Experimental + "_2";
                case PublicKeyAlgorithmTag.Experimental_3:
                    return Security_base.Experimental + "_3";
                case PublicKeyAlgorithmTag.Experimental_4:
                    return Security_base.Experimental + "_4";
                case PublicKeyAlgorithmTag.Experimental_5:
                    return Security_base.Experimental + "_5";
                case PublicKeyAlgorithmTag.Experimental_6:
                    return Security_base.Experimental + "_6";
                case PublicKeyAlgorithmTag.Experimental_7:
                    return Security_base.Experimental + "_7";
                case PublicKeyAlgorithmTag.Experimental_8:
                    return Security_base.Experimental + "_8";
                case PublicKeyAlgorithmTag.Experimental_9:
                    return Security_base.Experimental + "_9";
                case PublicKeyAlgorithmTag.Experimental_10:
                    return Security_base.Experimental + "_10";
                case PublicKeyAlgorithmTag.Experimental_11:
                    return Security_base.Experimental + "_11";
            }


            // Reached by any tag not matched above, so the result is empty rather than an
            // exception.
            return "";
        }

        /// <summary>
        /// Maps a hash algorithm tag to its localized name, with the same empty-string fallback for
        /// unlisted tags.
        /// </summary>
        public static string GetHashAlgorithmName(HashAlgorithmTag tag)
        {
            switch (tag)
            {
                case HashAlgorithmTag.MD5:
                    return Security_base.MD5;
                case HashAlgorithmTag.Sha1:
                    return Security_base.SHA1;
                case HashAlgorithmTag.RipeMD160:
                    return Security_base.RIPEMD160;
                // DoubleSha gets its own experimental-sounding resource name instead of an SHA
                // entry.
                case HashAlgorithmTag.DoubleSha:
                    return Security_base.DoubleWidthSHAExperimental;
                case HashAlgorithmTag.MD2:
                    return Security_base.MD2;
                case HashAlgorithmTag.Tiger192:
                    return Security_base.TIGER192;
                case HashAlgorithmTag.Haval5pass160:
                    return Security_base.HAVAL5pass160bit;
                case HashAlgorithmTag.Sha256:
                    return Security_base.SHA256;
                case HashAlgorithmTag.Sha384:
                    return Security_base.SHA384;
                case HashAlgorithmTag.Sha512:
                    return Security_base.SHA512;
                case HashAlgorithmTag.Sha224:
                    return Security_base.SHA224;
                // Unlisted hash tags, including any added to the enum later, end up here.
                default:
                    return "";
            }
        }

        
        /// <summary>
        /// Maps a symmetric cipher tag to its localized name.
        /// </summary>
        public static string GetSymmetricAlgorithmName(SymmetricKeyAlgorithmTag tag)
        {
            switch (tag)
            {
                // The Null tag is a real case and maps to the localized "None" text, not to the
                // empty fallback. Callers can therefore tell "no cipher" apart from an unknown
                // tag.
                case SymmetricKeyAlgorithmTag.Null:
                    return Security_base.None;
                case SymmetricKeyAlgorithmTag.Idea:
                    return Security_base.IDEA;
                case SymmetricKeyAlgorithmTag.TripleDes:
                    return Security_base.TripleDES;
                case SymmetricKeyAlgorithmTag.Cast5:
                    return Security_base.Cast5;
                case SymmetricKeyAlgorithmTag.Blowfish:
                    return Security_base.Blowfish;
                case SymmetricKeyAlgorithmTag.Safer:
                    return Security_base.SaferSK128;
                case SymmetricKeyAlgorithmTag.Des:
                    return Security_base.DES;
                case SymmetricKeyAlgorithmTag.Aes128:
                    return Security_base.AES128;
                case SymmetricKeyAlgorithmTag.Aes192:
                    return Security_base.AES192;
                case SymmetricKeyAlgorithmTag.Aes256:
                    return Security_base.AES256;
                case SymmetricKeyAlgorithmTag.Twofish:
                    return Security_base.Twofish;
                case SymmetricKeyAlgorithmTag.Camellia128:
                    return Security_base.Camellia128;
                case SymmetricKeyAlgorithmTag.Camellia192:
                    return Security_base.Camellia192;
                case SymmetricKeyAlgorithmTag.Camellia256:
                    return Security_base.Camellia256;
            }

            // Any symmetric tag not listed above returns an empty string.
            return "";
        }
    }
}
