/*
 * Checks one certificate's signature against a candidate issuer by parsing the certificate's DER
 * directly. ValidateSignature first requires the issuer name to match, SplitCertificate then
 * separates the signed TBS bytes, the algorithm identifier and the signature, and VerifySignature
 * dispatches on the signature algorithm OID to an RSA, RSA-PSS or ECDSA verifier that loads the
 * parent's public key. Parse and crypto failures of the listed exception types become false, so
 * callers see only a yes or no.
 */
using System;
using System.Buffers;
using System.Buffers.Binary;
using System.Formats.Asn1;
using System.Numerics;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace RenriVel.Security.Utils
{
    /// <summary>
    /// Verifies that one certificate's signature was produced by another certificate's public key.
    ///
    /// Supported signature algorithms:
    ///   - RSA PKCS#1 v1.5 :  md5/sha1/sha256/sha384/sha512WithRSAEncryption
    ///   - RSASSA-PSS      :  id-RSASSA-PSS, sha1/sha256/sha384/sha512
    ///   - ECDSA           :  ecdsa-with-SHA1/SHA256/SHA384/SHA512
    /// </summary>
    internal static class X509SignatureValidator
    {
        /// <summary>
        /// Context-specific constructed tags [0] and [1] wrap the hash and mask generation
        /// AlgorithmIdentifiers inside RSASSA-PSS-params.
        /// </summary>
        private static readonly Asn1Tag HashAlgorithmTag = new Asn1Tag(TagClass.ContextSpecific, 0, isConstructed: true);
        private static readonly Asn1Tag MaskGenAlgorithmTag = new Asn1Tag(TagClass.ContextSpecific, 1, isConstructed: true);
        /// <summary>
        /// Salt length [2] is matched both as a primitive INTEGER and as a constructed wrapper, so
        /// either tagging style parses.
        /// </summary>
        private static readonly Asn1Tag SaltLengthTag = new Asn1Tag(TagClass.ContextSpecific, 2, isConstructed: false);
        private static readonly Asn1Tag SaltLengthExplicitTag = new Asn1Tag(TagClass.ContextSpecific, 2, isConstructed: true);

        /// <summary>
        /// Selects the PSS verifier in the dispatch and is checked again against the identifier
        /// bytes that RsaPssVerify parses.
        /// </summary>
        private const string RsaPssOid = "1.2.840.113549.1.1.10";

        /// <summary>
        /// Returns true only when the parent's public key verifies the certificate's signature over
        /// its TBS bytes; null arguments, an issuer mismatch, an unlisted algorithm or a parse
        /// failure give false.
        /// </summary>
        public static bool ValidateSignature(X509Certificate2? cert, X509Certificate2? parent)
        {
            if (cert == null || parent == null)
            {
                return false;
            }

            try
            {
                // A certificate with the parent's thumbprint counts as self-issued and skips the
                // name check; otherwise the raw issuer DN must equal the parent's raw subject DN
                // byte for byte, so equal names encoded differently do not match.
                if (cert.Thumbprint != parent.Thumbprint && !cert.IssuerName.RawData.AsSpan().SequenceEqual(parent.SubjectName.RawData))
                {
                    return false;
                }

                (byte[]? tbs, byte[]? algorithmIdentifier, byte[]? signature) parts = SplitCertificate(cert.RawData);
                byte[] tbs = parts.tbs;
                byte[] algorithmIdentifier = parts.algorithmIdentifier; // signatureAlgorithm wire bytes (incl. SEQUENCE tag)
                byte[] signature = parts.signature;

                // The OID parsed by the framework picks the verifier; the raw identifier bytes are
                // needed only to read PSS parameters.
                return VerifySignature(parent, tbs, algorithmIdentifier, signature, cert.SignatureAlgorithm.Value);
            }
            catch (Exception ex) when (ex is CryptographicException || ex is InvalidOperationException || ex is PlatformNotSupportedException || ex is ArgumentException || ex is AsnContentException)
            {
                // Only these exception types are absorbed; any other type reaches the caller.
                return false;
            }
        }

        // Certificate ::= SEQUENCE { tbsCertificate TBSCertificate, signatureAlgorithm AlgorithmIdentifier, signatureValue BIT STRING }
        // Returns the TBS element's raw DER bytes (including its own SEQUENCE header), the
        // signatureAlgorithm element's raw DER bytes (including its own SEQUENCE header — needed to
        // parse RSA-PSS params off the wire), and the signature BIT STRING's content (unused bits byte stripped)
        private static (byte[] tbs, byte[] algorithmIdentifier, byte[] signature) SplitCertificate(byte[] der)
        {
            AsnReader certReader = new AsnReader(der, AsnEncodingRules.DER);
            AsnReader cert = certReader.ReadSequence();
            // ReadEncodedValue keeps the full TLV, which the signature needs because it covers the
            // TBS element including its header.
            byte[] tbs = cert.ReadEncodedValue().ToArray();
            byte[] algorithmIdentifier = cert.ReadEncodedValue().ToArray();
            byte[] signature = cert.ReadBitString(out int unusedBits);
            // A signature with unused bits is not byte-aligned, so it is rejected;
            // ValidateSignature turns the exception into false.
            if (unusedBits != 0)
            {
                throw new CryptographicException("Unexpected unused bits in signatureValue.");
            }

            // Trailing data inside the certificate SEQUENCE or after it throws, so only one
            // exactly-sized certificate is accepted.
            cert.ThrowIfNotEmpty();
            certReader.ThrowIfNotEmpty();
            return (tbs, algorithmIdentifier, signature);
        }

        private static bool VerifySignature(X509Certificate2 issuer, byte[] tbs, byte[] algorithmIdentifier, byte[] signature, string signatureAlgorithmOid)
        {
            // An OID missing from this table gives false rather than an exception, so supporting
            // another algorithm needs an entry here.
            switch (signatureAlgorithmOid)
            {
                case "1.2.840.113549.1.1.4":  return RsaVerify(issuer, tbs, signature, HashAlgorithmName.MD5);
                case "1.2.840.113549.1.1.5":
                case "1.3.14.3.2.29":         return RsaVerify(issuer, tbs, signature, HashAlgorithmName.SHA1);
                case "1.2.840.113549.1.1.11": return RsaVerify(issuer, tbs, signature, HashAlgorithmName.SHA256);
                case "1.2.840.113549.1.1.12": return RsaVerify(issuer, tbs, signature, HashAlgorithmName.SHA384);
                case "1.2.840.113549.1.1.13": return RsaVerify(issuer, tbs, signature, HashAlgorithmName.SHA512);
                case RsaPssOid:               return RsaPssVerify(issuer, tbs, algorithmIdentifier, signature);
                case "1.2.840.10045.4.1":     return EcdsaVerify(issuer, tbs, signature, HashAlgorithmName.SHA1);
                case "1.2.840.10045.4.3.2":   return EcdsaVerify(issuer, tbs, signature, HashAlgorithmName.SHA256);
                case "1.2.840.10045.4.3.3":   return EcdsaVerify(issuer, tbs, signature, HashAlgorithmName.SHA384);
                case "1.2.840.10045.4.3.4":   return EcdsaVerify(issuer, tbs, signature, HashAlgorithmName.SHA512);
                default:                      return false; // unknown algorithm
            }
        }

        private static bool RsaVerify(X509Certificate2 issuer, byte[] tbs, byte[] signature, HashAlgorithmName hash)
        {
            using RSA? key = issuer.GetRSAPublicKey();
            // A parent whose key is not RSA yields null here and the signature is rejected.
            if (key == null)
            {
                return false;
            }

            // VerifyData hashes the data itself, so the raw TBS bytes are passed, not a digest.
            return key.VerifyData(tbs, signature, hash, RSASignaturePadding.Pkcs1);
        }

        private static bool EcdsaVerify(X509Certificate2 issuer, byte[] tbs, byte[] signature, HashAlgorithmName hash)
        {
            using ECDsa? key = issuer.GetECDsaPublicKey();
            if (key == null)
            {
                return false;
            }

            // X.509 stores ECDSA signatures as a DER SEQUENCE of r and s; net48 verifies only the
            // raw concatenation of r and s, each padded to the key's size.
            AsnReader rs = new AsnReader(signature, AsnEncodingRules.DER).ReadSequence();
            // Field size in bytes, rounded up: 256-bit keys give 32, 384-bit give 48, 521-bit give
            // 66.
            int size = (key.KeySize + 7) / 8;
            byte[] raw = new byte[2 * size];
            for (int i = 0; i < 2; i++)
            {
                byte[] v = rs.ReadIntegerBytes().ToArray();
                int skip = 0;
                while (skip < v.Length - 1 && v[skip] == 0) skip++;
                // Right-aligns r in the first half and s in the second. With size 32, a 33-byte r
                // starting with zero copies 32 bytes to offset 0; a 31-byte s lands at offset 64 -
                // 31 = 33, leaving byte 32 zero. A value still longer than size makes the offset
                // invalid, and the resulting ArgumentException becomes false in ValidateSignature.
                Buffer.BlockCopy(v, skip, raw, (i + 1) * size - (v.Length - skip), v.Length - skip);
            }
            return key.VerifyData(tbs, raw, hash);
        }

        // RSASSA-PSS-params ::= SEQUENCE { hashAlgorithm [0] EXPLICIT OID, maskGenAlgorithm [1] EXPLICIT OID, saltLength [2] INTEGER, trailerField [3] INTEGER DEFAULT 1 }
        // absent params => defaults from RFC 8017: SHA-1 hash, MGF1 of that same hash, 20-byte salt length.
        private static bool RsaPssVerify(X509Certificate2 issuer, byte[] tbs, byte[] algorithmIdentifier, byte[] signature)
        {
            // The identifier is parsed again here because the framework's signature algorithm
            // value carries no PSS parameters.
            AsnReader algoReader = new AsnReader(algorithmIdentifier, AsnEncodingRules.DER);
            AsnReader algo = algoReader.ReadSequence();
            if (algo.ReadObjectIdentifier() != RsaPssOid)
            {
                return false;
            }

            // Defaults for absent fields; each field found below overrides one of them.
            HashAlgorithmName hashAlgorithm = HashAlgorithmName.SHA1;
            HashAlgorithmName mgfHashAlgorithm = HashAlgorithmName.SHA1;
            int saltLength = 20;

            // Parameters normally form a SEQUENCE; when the next element is something else, such
            // as NULL, or nothing is left, the outer reader is walked instead, the fallback branch
            // skips that element and the defaults stay.
            AsnReader parameters = algo.HasData && algo.PeekTag().Equals(Asn1Tag.Sequence) ? algo.ReadSequence() : algo;
            while (parameters.HasData)
            {
                Asn1Tag tag = parameters.PeekTag();
                if (tag.Equals(HashAlgorithmTag))
                {
                    AsnReader explicit0 = parameters.ReadSequence(HashAlgorithmTag);
                    // Only the OID of the inner AlgorithmIdentifier is read; any hash parameters
                    // after it are left unread.
                    AsnReader alg = explicit0.ReadSequence();
                    HashAlgorithmName? hash = OidToHash(alg.ReadObjectIdentifier());
                    if (!hash.HasValue)
                    {
                        throw new CryptographicException("Unknown PSS hash algorithm.");
                    }

                    hashAlgorithm = hash.Value;
                }
                else if (tag.Equals(MaskGenAlgorithmTag))
                {
                    // Only MGF1 (id-mgf1) is supported — inherent to using .NET's built-in RSA APIs,
                    // which expose no way to use a different mask generation function.
                    AsnReader explicit1 = parameters.ReadSequence(MaskGenAlgorithmTag);
                    AsnReader alg = explicit1.ReadSequence();
                    // The mask generation OID is read past; its parameter is the
                    // AlgorithmIdentifier of the MGF hash, whose OID is read next.
                    alg.ReadObjectIdentifier();
                    HashAlgorithmName? hash = OidToHash(alg.ReadSequence().ReadObjectIdentifier());
                    if (!hash.HasValue)
                    {
                        throw new CryptographicException("Unknown PSS MGF hash algorithm.");
                    }

                    mgfHashAlgorithm = hash.Value;
                }
                else if (tag.Equals(SaltLengthTag))
                {
                    // ToSaltLength rejects negative values and values above int.MaxValue.
                    saltLength = ToSaltLength(parameters.ReadInteger(SaltLengthTag));
                }
                else if (tag.Equals(SaltLengthExplicitTag))
                {
                    saltLength = ToSaltLength(parameters.ReadSequence(SaltLengthExplicitTag).ReadInteger());
                }
                else
                {
                    // trailerField [3] (always 1 under RSASSA-PSS per RFC 8017) or any other unexpected element — skip it.
                    parameters.ReadEncodedValue();
                }
            }
            // Leftover data in the identifier or after it throws, which ValidateSignature maps to
            // false.
            algo.ThrowIfNotEmpty();
            algoReader.ThrowIfNotEmpty();

            // Example: SHA-256 with MGF1-SHA-256 and salt 32 passes; SHA-256 with salt 20, or a
            // SHA-256 hash with a SHA-1 MGF, returns false before any key is loaded.
            if (mgfHashAlgorithm != hashAlgorithm || saltLength != HashLength(hashAlgorithm))
            {
                // .NET doesn't expose separate MGF1 or salt-length controls — verify the
                // assumed (hash == MGF hash, salt == hash output size) parameter set only.
                return false;
            }

            using RSA? key = issuer.GetRSAPublicKey();
            if (key == null)
            {
                return false;
            }

            return key.VerifyData(tbs, signature, hashAlgorithm, RSASignaturePadding.Pss);
        }

        /// <summary>
        /// Narrows the decoded salt length to int; out-of-range values throw CryptographicException
        /// instead of wrapping.
        /// </summary>
        private static int ToSaltLength(BigInteger value)
        {
            if (value < 0 || value > int.MaxValue)
            {
                throw new CryptographicException("Invalid PSS salt length.");
            }

            return (int)value;
        }

        /// <summary>
        /// Maps a hash OID to the framework's hash name; an unrecognized or null OID gives null,
        /// which the PSS parser turns into an exception.
        /// </summary>
        private static HashAlgorithmName? OidToHash(string? oid)
        {
            return oid switch
            {
                "1.3.14.3.2.26"        => HashAlgorithmName.SHA1,
                "2.16.840.1.101.3.4.2.1" => HashAlgorithmName.SHA256,
                "2.16.840.1.101.3.4.2.2" => HashAlgorithmName.SHA384,
                "2.16.840.1.101.3.4.2.3" => HashAlgorithmName.SHA512,
                _                      => null,
            };
        }

        /// <summary>
        /// Digest size in bytes, compared with the PSS salt length; unlisted names give 0.
        /// </summary>
        private static int HashLength(HashAlgorithmName hash)
        {
            return hash.Name switch
            {
                nameof(HashAlgorithmName.MD5)    => 16,
                nameof(HashAlgorithmName.SHA1)   => 20,
                nameof(HashAlgorithmName.SHA256) => 32,
                nameof(HashAlgorithmName.SHA384) => 48,
                nameof(HashAlgorithmName.SHA512) => 64,
                _                                => 0,
            };
        }
    }
}
