using System.Buffers;

namespace RenriVel.Protocols.Matrix.Encryption;

/// <summary>
/// A private/public key pair (Curve25519 or Ed25519, raw 32-byte keys), held as base64 secrets.
/// </summary>
public class KeyPair
{
	public Secret<char> PrivateKey { get; set; }

	public Secret<char> PublicKey { get; set; }

	public KeyPair() : this(string.Empty, string.Empty) { }

	public KeyPair(byte[] privateKey, byte[] publicKey)
		: this(Convert.ToBase64String(privateKey), Convert.ToBase64String(publicKey)) { }

	public KeyPair(string privateKeyBase64, string publicKeyBase64)
	{
		PrivateKey = Secret.Create(privateKeyBase64);
		PublicKey = Secret.Create(publicKeyBase64);
	}

	public byte[] GetPrivateKeyBytes() => Base64.AsArray(PrivateKey.RevealToString());

	public byte[] GetPublicKeyBytes() => Base64.AsArray(PublicKey.RevealToString());
}
