/*
 * Turns BouncyCastle OpenPGP tags for public-key, hash and symmetric algorithms into names taken
 * from the Security_base resources, and corrects the bit strength reported for Curve25519 ECDH
 * keys. Each name lookup is a plain switch that returns string.Empty for any tag it does not list,
 * so callers must treat an empty string as unknown. GetFixedBitStrength depends on
 * IsX25519CurveOid, which compares a key's curve OID with the two cryptlib OID constants declared
 * at the top.
 */
using RenriVel.Resources;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Bcpg;
using Org.BouncyCastle.Bcpg.OpenPgp;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;

namespace RenriVel.Security;

public static class PGPHelper
{
    /// <summary>
    /// IsX25519CurveOid accepts this OID and its child CryptlibCurve25519Oid on the next line,
    /// comparing exact dotted strings.
    /// </summary>
    internal const string CryptlibEccOid = "1.3.6.1.4.1.3029.1.5";
    internal const string CryptlibCurve25519Oid = "1.3.6.1.4.1.3029.1.5.1";
    /// <summary>
    /// Built once, when the class is initialized, from CryptlibCurve25519Oid.
    /// </summary>
    internal static readonly DerObjectIdentifier CryptlibCurve25519Identifier = new DerObjectIdentifier(CryptlibCurve25519Oid);

    /// <summary>
    /// Looks up a name for the public-key algorithm of a key or signature. EdDsa uses the literal
    /// "EdDSA" rather than a resource string.
    /// </summary>
    public static string GetPublicKeyAlgorithmName(PublicKeyAlgorithmTag tag)
    {
        string name;

        switch (tag)
        {
            case PublicKeyAlgorithmTag.RsaGeneral: name = Security_base.RSAEncryptOrSign; break;
            case PublicKeyAlgorithmTag.RsaEncrypt: name = Security_base.RSAEncryptOnly; break;
            case PublicKeyAlgorithmTag.RsaSign: name = Security_base.RSASignOnly; break;
            case PublicKeyAlgorithmTag.ElGamalEncrypt: name = Security_base.ElgamalEncryptOnly; break;
            case PublicKeyAlgorithmTag.Dsa: name = Security_base.DSADigitalSignatureStandard; break;
            case PublicKeyAlgorithmTag.ECDH: name = Security_base.EllipticCurve; break;
            case PublicKeyAlgorithmTag.ECDsa: name = Security_base.ECDSA; break;
            case PublicKeyAlgorithmTag.EdDsa: name = "EdDSA"; break;
            case PublicKeyAlgorithmTag.ElGamalGeneral: name = Security_base.ElgamalEncryptOrSign; break;
            case PublicKeyAlgorithmTag.DiffieHellman: name = Security_base.DiffieHellmanX942; break;
            // The eleven experimental tags share one resource string plus a numeric suffix, so
            // Experimental_3 becomes that text followed by "_3".
            case PublicKeyAlgorithmTag.Experimental_1: name = Security_base.Experimental + "_1"; break;
            case PublicKeyAlgorithmTag.Experimental_2: name = Security_base.Experimental + "_2"; break;
            case PublicKeyAlgorithmTag.Experimental_3: name = Security_base.Experimental + "_3"; break;
            case PublicKeyAlgorithmTag.Experimental_4: name = Security_base.Experimental + "_4"; break;
            case PublicKeyAlgorithmTag.Experimental_5: name = Security_base.Experimental + "_5"; break;
            case PublicKeyAlgorithmTag.Experimental_6: name = Security_base.Experimental + "_6"; break;
            case PublicKeyAlgorithmTag.Experimental_7: name = Security_base.Experimental + "_7"; break;
            case PublicKeyAlgorithmTag.Experimental_8: name = Security_base.Experimental + "_8"; break;
            case PublicKeyAlgorithmTag.Experimental_9: name = Security_base.Experimental + "_9"; break;
            case PublicKeyAlgorithmTag.Experimental_10: name = Security_base.Experimental + "_10"; break;
            case PublicKeyAlgorithmTag.Experimental_11: name = Security_base.Experimental + "_11"; break;
            // Tags not listed here give an empty string rather than throwing.
            default: name = string.Empty; break;
        }
        return name;
    }

    /// <summary>
    /// Looks up a name for a signature hash tag; SHA-384 and SHA-512 are covered, but any tag not
    /// listed returns string.Empty.
    /// </summary>
    public static string GetHashAlgorithmName(HashAlgorithmTag tag)
    {
        string name;

        switch (tag)
        {
            case HashAlgorithmTag.MD5: name = Security_base.MD5; break;
            case HashAlgorithmTag.Sha1: name = Security_base.SHA1; break;
            case HashAlgorithmTag.RipeMD160: name = Security_base.RIPEMD160; break;
            case HashAlgorithmTag.DoubleSha: name = Security_base.DoubleWidthSHAExperimental; break;
            case HashAlgorithmTag.MD2: name = Security_base.MD2; break;
            case HashAlgorithmTag.Tiger192: name = Security_base.TIGER192; break;
            case HashAlgorithmTag.Haval5pass160: name = Security_base.HAVAL5pass160bit; break;
            case HashAlgorithmTag.Sha256: name = Security_base.SHA256; break;
            case HashAlgorithmTag.Sha384: name = Security_base.SHA384; break;
            case HashAlgorithmTag.Sha512: name = Security_base.SHA512; break;
            case HashAlgorithmTag.Sha224: name = Security_base.SHA224; break;
            default: name = string.Empty; break;
        }
        return name;
    }

    /// <summary>
    /// Looks up a name for a symmetric cipher tag; the Null tag, meaning unencrypted, maps to the
    /// None resource rather than to an empty string.
    /// </summary>
    public static string GetSymmetricAlgorithmName(SymmetricKeyAlgorithmTag tag)
    {
        string name;

        switch (tag)
        {
            case SymmetricKeyAlgorithmTag.Null: name = Security_base.None; break;
            case SymmetricKeyAlgorithmTag.Idea: name = Security_base.IDEA; break;
            case SymmetricKeyAlgorithmTag.TripleDes: name = Security_base.TripleDES; break;
            case SymmetricKeyAlgorithmTag.Cast5: name = Security_base.Cast5; break;
            case SymmetricKeyAlgorithmTag.Blowfish: name = Security_base.Blowfish; break;
            case SymmetricKeyAlgorithmTag.Safer: name = Security_base.SaferSK128; break;
            case SymmetricKeyAlgorithmTag.Des: name = Security_base.DES; break;
            case SymmetricKeyAlgorithmTag.Aes128: name = Security_base.AES128; break;
            case SymmetricKeyAlgorithmTag.Aes192: name = Security_base.AES192; break;
            case SymmetricKeyAlgorithmTag.Aes256: name = Security_base.AES256; break;
            case SymmetricKeyAlgorithmTag.Twofish: name = Security_base.Twofish; break;
            case SymmetricKeyAlgorithmTag.Camellia128: name = Security_base.Camellia128; break;
            case SymmetricKeyAlgorithmTag.Camellia192: name = Security_base.Camellia192; break;
            case SymmetricKeyAlgorithmTag.Camellia256: name = Security_base.Camellia256; break;
            default: name = string.Empty; break;
        }
        return name;
    }

    //workaround for https://github.com/bcgit/bc-csharp/issues/864#issuecomment-2717300607
    public static int GetFixedBitStrength(this PgpPublicKey key)
    {
        // Applies only when BouncyCastle reports a strength of zero or less for an ECDH key on a
        // cryptlib Curve25519 OID; for example, BitStrength 0 with curve OID
        // 1.3.6.1.4.1.3029.1.5.1 yields 256, while BitStrength 0 on any other curve still yields
        // 0.
        if (key.BitStrength <= 0
            && key.PublicKeyPacket.Key is ECDHPublicBcpgKey ecParams
            && IsX25519CurveOid(ecParams.CurveOid))
        {
            return 256;
        }

        return key.BitStrength;
    }

    /// <summary>
    /// The null-conditional access makes a null OID produce a null Id, which matches neither
    /// constant, so the result is false.
    /// </summary>
    internal static bool IsX25519CurveOid(DerObjectIdentifier curveOid)
    {
        return curveOid?.Id == CryptlibEccOid ||
               curveOid?.Id == CryptlibCurve25519Oid;
    }
}
