/*
 * Wraps BouncyCastle primitives for the Matrix encryption code: secure random bytes, X25519 key
 * agreement, HKDF-SHA-256, HMAC-SHA-256, SHA-256, AES-CBC with PKCS7 padding, and AES-CTR. Each
 * method builds its own engine for the call, so no state is shared between calls.
 */
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Agreement;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Macs;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Paddings;
using Org.BouncyCastle.Security;

namespace RenriVel.Protocols.Matrix.Encryption;

internal static class CryptoUtility
{
	/// <summary>
	/// Matrix algorithm identifiers for Olm and Megolm.
	/// </summary>
	internal const string OlmEncryptionAlgorithm = "m.olm.v1.curve25519-aes-sha2";
	internal const string MegolmEncryptionAlgorithm = "m.megolm.v1.aes-sha2";

	public static byte[] GetSecureRandom(int length)
	{
		SecureRandom random = new();
		byte[] bytes = new byte[length];
		random.NextBytes(bytes);
		return bytes;
	}

	public static byte[] ECDH(byte[] priv, byte[] pub)
	{
		// Both arrays are read from offset 0 as raw X25519 keys. The result is the
		// AgreementSize-byte shared secret.
		X25519PrivateKeyParameters priv2 = new(priv, 0);
		X25519PublicKeyParameters pub2 = new(pub, 0);
		X25519Agreement agreement = new();
		agreement.Init(priv2);
		byte[] shared = new byte[agreement.AgreementSize];
		agreement.CalculateAgreement(pub2, shared, 0);

		return shared;
	}

	public static byte[] HKDF(byte[] salt, byte[] ikm, byte[] info, int length)
	{
		Sha256Digest digest = new();
		HkdfBytesGenerator generator = new(digest);
		// BouncyCastle's HkdfParameters takes the input key material first and the salt second,
		// which is the reverse of this method's parameter order.
		generator.Init(new HkdfParameters(ikm, salt, info));
		byte[] output = new byte[length];
		generator.GenerateBytes(output, 0, length);

		return output;
	}

	public static byte[] HmacSha256(byte[] key, byte[] data)
	{
		HMac hmac = new(new Sha256Digest());
		hmac.Init(new KeyParameter(key));
		// When the data is empty, BlockUpdate is skipped and the MAC covers an empty message.
		// KeyBackupRestorer depends on this case.
		if (data.Length > 0)
			hmac.BlockUpdate(data, 0, data.Length);
		// For SHA-256 the MAC size is 32 bytes.
		byte[] result = new byte[hmac.GetMacSize()];
		hmac.DoFinal(result, 0);

		return result;
	}

	public static byte[] Sha256(byte[] data)
	{
		Sha256Digest hash = new();
		hash.BlockUpdate(data, 0, data.Length);
		byte[] result = new byte[hash.GetDigestSize()];
		hash.DoFinal(result, 0);

		return result;
	}

	public static byte[] AesCbc(byte[] key, byte[] iv, byte[] data, bool forEncryption)
	{
		CbcBlockCipher cbc = new(new AesEngine());
		// Encryption adds PKCS7 padding. Decryption checks and strips it, so ciphertext with
		// malformed padding makes DoFinal throw.
		PaddedBufferedBlockCipher cipher = new(cbc, new Pkcs7Padding());
		cipher.Init(forEncryption, new ParametersWithIV(new KeyParameter(key), iv));

		return cipher.DoFinal(data);
	}

	public static byte[] AesCtr(byte[] key, byte[] iv, byte[] data, bool forEncryption)
	{
		// SicBlockCipher is counter mode, with the IV used as the first counter block. The output
		// length always equals the input length.
		SicBlockCipher cipher = new(new AesEngine());
		BufferedBlockCipher bufferedCipher = new(cipher);
		bufferedCipher.Init(forEncryption, new ParametersWithIV(new KeyParameter(key), iv));
		return bufferedCipher.DoFinal(data);
	}
}
