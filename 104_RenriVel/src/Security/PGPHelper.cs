/*
 * Turns BouncyCastle OpenPGP algorithm tags into display names for three kinds of algorithm:
 * public-key, hash and symmetric. Each method is a single switch that maps a tag to a string from
 * the Security_base resource class. The methods share no state and do not call one another. Any
 * tag a switch does not list falls through to an empty string rather than null, so callers can
 * display the result directly.
 */
using Org.BouncyCastle.Bcpg.OpenPgp;
using RenriVel.Resources;

namespace RenriVel.Security
{
	internal static class PGPHelper
	{
		/// <summary>
		/// Most public-key tags map one-to-one onto resource strings. EdDsa and the experimental
		/// tags are the exceptions handled below.
		/// </summary>
		public static string GetPublicKeyAlgorithmName(Org.BouncyCastle.Bcpg.PublicKeyAlgorithmTag tag)
		{
			switch (tag)
			{
				case Org.BouncyCastle.Bcpg.PublicKeyAlgorithmTag.RsaGeneral:
					return Security_base.RSAEncryptOrSign;
				case Org.BouncyCastle.Bcpg.PublicKeyAlgorithmTag.RsaEncrypt:
					return Security_base.RSAEncryptOnly;
				case Org.BouncyCastle.Bcpg.PublicKeyAlgorithmTag.RsaSign:
					return Security_base.RSASignOnly;
				case Org.BouncyCastle.Bcpg.PublicKeyAlgorithmTag.ElGamalEncrypt:
					return Security_base.ElgamalEncryptOnly;
				case Org.BouncyCastle.Bcpg.PublicKeyAlgorithmTag.Dsa:
					return Security_base.DSADigitalSignatureStandard;
				case Org.BouncyCastle.Bcpg.PublicKeyAlgorithmTag.ECDH:
					return Security_base.EllipticCurve;
				case Org.BouncyCastle.Bcpg.PublicKeyAlgorithmTag.ECDsa:
					return Security_base.ECDSA;
				case Org.BouncyCastle.Bcpg.PublicKeyAlgorithmTag.EdDsa:
					// The only literal name in the class. It does not come from Security_base, so
					// it reads the same whatever resource strings are loaded.
					return "EdDSA";
				case Org.BouncyCastle.Bcpg.PublicKeyAlgorithmTag.ElGamalGeneral:
					return Security_base.ElgamalEncryptOrSign;
				case Org.BouncyCastle.Bcpg.PublicKeyAlgorithmTag.DiffieHellman:
					return Security_base.DiffieHellmanX942;
				case Org.BouncyCastle.Bcpg.PublicKeyAlgorithmTag.Experimental_1:
					// Each experimental tag reuses one shared resource word plus a numeric suffix.
					// For example, Experimental_3 yields the Experimental resource text followed
					// by "_3", and Experimental_11 yields the same text followed by "_11".
					return Security_base.Experimental + @"_1";
				case Org.BouncyCastle.Bcpg.PublicKeyAlgorithmTag.Experimental_2:
					return Security_base.Experimental + @"_2";
				case Org.BouncyCastle.Bcpg.PublicKeyAlgorithmTag.Experimental_3:
					return Security_base.Experimental + @"_3";
				case Org.BouncyCastle.Bcpg.PublicKeyAlgorithmTag.Experimental_4:
					return Security_base.Experimental + @"_4";
				case Org.BouncyCastle.Bcpg.PublicKeyAlgorithmTag.Experimental_5:
					return Security_base.Experimental + @"_5";
				case Org.BouncyCastle.Bcpg.PublicKeyAlgorithmTag.Experimental_6:
					return Security_base.Experimental + @"_6";
				case Org.BouncyCastle.Bcpg.PublicKeyAlgorithmTag.Experimental_7:
					return Security_base.Experimental + @"_7";
				case Org.BouncyCastle.Bcpg.PublicKeyAlgorithmTag.Experimental_8:
					return Security_base.Experimental + @"_8";
				case Org.BouncyCastle.Bcpg.PublicKeyAlgorithmTag.Experimental_9:
					return Security_base.Experimental + @"_9";
				case Org.BouncyCastle.Bcpg.PublicKeyAlgorithmTag.Experimental_10:
					return Security_base.Experimental + @"_10";
				case Org.BouncyCastle.Bcpg.PublicKeyAlgorithmTag.Experimental_11:
					return Security_base.Experimental + @"_11";
			}

			// Reached for any public-key tag not listed above. Callers receive an empty name
			// rather than an exception.
			return string.Empty;
		}

		/// <summary>
		/// Maps hash algorithm tags one-to-one onto resource strings. DoubleSha maps to a resource
		/// named for an experimental double-width SHA.
		/// </summary>
		public static string GetHashAlgorithmName(Org.BouncyCastle.Bcpg.HashAlgorithmTag tag)
		{
			switch (tag)
			{
				case Org.BouncyCastle.Bcpg.HashAlgorithmTag.MD5:
					return Security_base.MD5;
				case Org.BouncyCastle.Bcpg.HashAlgorithmTag.Sha1:
					return Security_base.SHA1;
				case Org.BouncyCastle.Bcpg.HashAlgorithmTag.RipeMD160:
					return Security_base.RIPEMD160;
				case Org.BouncyCastle.Bcpg.HashAlgorithmTag.DoubleSha:
					return Security_base.DoubleWidthSHAExperimental;
				case Org.BouncyCastle.Bcpg.HashAlgorithmTag.MD2:
					return Security_base.MD2;
				case Org.BouncyCastle.Bcpg.HashAlgorithmTag.Tiger192:
					return Security_base.TIGER192;
				case Org.BouncyCastle.Bcpg.HashAlgorithmTag.Haval5pass160:
					return Security_base.HAVAL5pass160bit;
				case Org.BouncyCastle.Bcpg.HashAlgorithmTag.Sha256:
					return Security_base.SHA256;
				case Org.BouncyCastle.Bcpg.HashAlgorithmTag.Sha384:
					return Security_base.SHA384;
				case Org.BouncyCastle.Bcpg.HashAlgorithmTag.Sha512:
					return Security_base.SHA512;
				case Org.BouncyCastle.Bcpg.HashAlgorithmTag.Sha224:
					return Security_base.SHA224;
			}

			// Any hash tag outside the eleven listed cases yields an empty string.
			return string.Empty;
		}

		/// <summary>
		/// Maps symmetric cipher tags onto resource strings. The Null tag gets an explicit None
		/// name, which keeps it distinct from an unknown tag, whose name comes back empty.
		/// </summary>
		public static string GetSymmetricAlgorithmName(Org.BouncyCastle.Bcpg.SymmetricKeyAlgorithmTag tag)
		{
			switch (tag)
			{
				case Org.BouncyCastle.Bcpg.SymmetricKeyAlgorithmTag.Null:
					return Security_base.None;
				case Org.BouncyCastle.Bcpg.SymmetricKeyAlgorithmTag.Idea:
					return Security_base.IDEA;
				case Org.BouncyCastle.Bcpg.SymmetricKeyAlgorithmTag.TripleDes:
					return Security_base.TripleDES;
				case Org.BouncyCastle.Bcpg.SymmetricKeyAlgorithmTag.Cast5:
					return Security_base.Cast5;
				case Org.BouncyCastle.Bcpg.SymmetricKeyAlgorithmTag.Blowfish:
					return Security_base.Blowfish;
				case Org.BouncyCastle.Bcpg.SymmetricKeyAlgorithmTag.Safer:
					return Security_base.SaferSK128;
				case Org.BouncyCastle.Bcpg.SymmetricKeyAlgorithmTag.Des:
					return Security_base.DES;
				case Org.BouncyCastle.Bcpg.SymmetricKeyAlgorithmTag.Aes128:
					return Security_base.AES128;
				case Org.BouncyCastle.Bcpg.SymmetricKeyAlgorithmTag.Aes192:
					return Security_base.AES192;
				case Org.BouncyCastle.Bcpg.SymmetricKeyAlgorithmTag.Aes256:
					return Security_base.AES256;
				case Org.BouncyCastle.Bcpg.SymmetricKeyAlgorithmTag.Twofish:
					return Security_base.Twofish;
				case Org.BouncyCastle.Bcpg.SymmetricKeyAlgorithmTag.Camellia128:
					return Security_base.Camellia128;
				case Org.BouncyCastle.Bcpg.SymmetricKeyAlgorithmTag.Camellia192:
					return Security_base.Camellia192;
				case Org.BouncyCastle.Bcpg.SymmetricKeyAlgorithmTag.Camellia256:
					return Security_base.Camellia256;
			}

			// Reached for any symmetric tag not among the fourteen cases above.
			return string.Empty;
		}
	}
}
