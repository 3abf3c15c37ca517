using System.Text;
using Org.BouncyCastle.Math.EC.Rfc7748;
using Org.BouncyCastle.Math.EC.Rfc8032;
using Org.BouncyCastle.Security;

namespace RenriVel.Protocols.Matrix.Encryption;

/// <summary>
/// Key generation (Curve25519, Ed25519), X25519 agreement and the HKDF/HMAC steps of SAS verification.
/// </summary>
public static class KeysGenerator
{
	private static readonly SecureRandom Random = new();

	public static KeyPair GenerateX25519()
	{
		var privateKey = new byte[X25519.ScalarSize];
		var publicKey = new byte[X25519.PointSize];
		X25519.GeneratePrivateKey(Random, privateKey);
		X25519.GeneratePublicKey(privateKey, 0, publicKey, 0);
		return new KeyPair(privateKey, publicKey);
	}

	public static KeyPair GenerateEd25519KeyPair()
	{
		var privateKey = new byte[Ed25519.SecretKeySize];
		var publicKey = new byte[Ed25519.PublicKeySize];
		Ed25519.GeneratePrivateKey(Random, privateKey);
		Ed25519.GeneratePublicKey(privateKey, 0, publicKey, 0);
		return new KeyPair(privateKey, publicKey);
	}

	public static byte[] GetSharedSecret(byte[] privateKey, byte[] publicKey) => CryptoUtility.ECDH(privateKey, publicKey);

	/// <summary>HKDF-SHA256 of the shared secret with no salt and the info parts joined by the separator.</summary>
	public static byte[] DeriveMacKey(string[] infoParts, string separator, byte[] sharedSecret, int length) =>
		CryptoUtility.HKDF(Array.Empty<byte>(), sharedSecret, Encoding.UTF8.GetBytes(string.Join(separator, infoParts)), length);

	/// <summary>Unpadded base64 of HMAC-SHA256 over the UTF-8 message.</summary>
	public static string GetHmacBase64(byte[] key, string message) =>
		Convert.ToBase64String(CryptoUtility.HmacSha256(key, Encoding.UTF8.GetBytes(message))).TrimEnd('=');
}
