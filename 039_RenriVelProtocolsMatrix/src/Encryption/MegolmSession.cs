using System.Text;
using Org.BouncyCastle.Math.EC.Rfc8032;

namespace RenriVel.Protocols.Matrix.Encryption;

/// <summary>
/// A Megolm group session (m.megolm.v1.aes-sha2) over a SessionKey: encrypts with the current
/// ratchet value and advances it (outbound), or decrypts a message at its index (inbound).
/// Message: version 3, protobuf (1 message index, 2 cipher text), 8-byte MAC, 64-byte Ed25519 signature.
/// </summary>
public class MegolmSession
{
	private const byte MessageVersion = 3;
	private const int MacLength = 8;
	private const int SignatureLength = 64;

	private MegolmSession(SessionKey sessionKey) { SessionKey = sessionKey; }

	public SessionKey SessionKey { get; }

	public static MegolmSession CreateOutboundSession(SessionKey sessionKey) => new(sessionKey);

	/// <summary>From an exported session key (base64 of version 1 or 2 session data).</summary>
	public static MegolmSession CreateInboundSession(string sessionKey) => new(SessionKey.Create(sessionKey, null!));

	public byte[] Encrypt(string plainText)
	{
		var (aesKey, macKey, iv) = DeriveKeys(SessionKey.Ratchet.Ratchets);
		var cipherText = CryptoUtility.AesCbc(aesKey, iv, Encoding.UTF8.GetBytes(plainText), true);

		var writer = new ProtobufWriter();
		writer.WriteTag(1, 0);
		writer.WriteVarInt(SessionKey.Ratchet.CurrentIndex);
		writer.WriteTag(2, 2);
		writer.WriteLengthPrefixedBytes(cipherText);
		byte[] body = [MessageVersion, .. writer.ToArray()];
		byte[] withMac = [.. body, .. CryptoUtility.HmacSha256(macKey, body).AsSpan(0, MacLength).ToArray()];

		var signature = new byte[SignatureLength];
		Ed25519.Sign(SessionKey.PrivateKey, 0, withMac, 0, withMac.Length, signature, 0);
		SessionKey.Ratchet.AdvanceRatchet();
		return [.. withMac, .. signature];
	}

	public string Decrypt(byte[] message)
	{
		if (message.Length < 1 + MacLength + SignatureLength || message[0] != MessageVersion)
			throw new FormatException("Not a Megolm message");
		var withMac = message.AsSpan()[..^SignatureLength].ToArray();
		if (!Ed25519.Verify(message, message.Length - SignatureLength, SessionKey.PublicKey, 0, withMac, 0, withMac.Length))
			throw new InvalidOperationException("Bad Megolm message signature");
		var body = withMac.AsSpan()[..^MacLength].ToArray();

		var reader = new ProtobufReader(body.AsSpan()[1..].ToArray());
		uint index = 0;
		byte[] cipherText = [];
		while (!reader.End)
		{
			var tag = reader.ReadVarInt();
			switch (tag)
			{
				case 0x08: index = reader.ReadVarInt(); break;
				case 0x12: cipherText = reader.ReadLengthPrefixedBytes(); break;
				default: reader.SkipField((int)(tag & 7)); break;
			}
		}

		if (index < SessionKey.Ratchet.CurrentIndex)
			throw new InvalidOperationException($"Megolm message index {index} is before the session's first known index {SessionKey.Ratchet.CurrentIndex}");
		SessionKey.Ratchet.AdvanceRatchetTo(index);
		var (aesKey, macKey, iv) = DeriveKeys(SessionKey.Ratchet.Ratchets);
		if (!CryptoUtility.HmacSha256(macKey, body).AsSpan(0, MacLength).SequenceEqual(withMac.AsSpan()[^MacLength..]))
			throw new InvalidOperationException("Bad Megolm message MAC");
		return Encoding.UTF8.GetString(CryptoUtility.AesCbc(aesKey, iv, cipherText, false));
	}

	/// <summary>HKDF-SHA256 of the 128-byte ratchet value, no salt, info "MEGOLM_KEYS": AES key, HMAC key, IV.</summary>
	private static (byte[] AesKey, byte[] MacKey, byte[] Iv) DeriveKeys(byte[] ratchet)
	{
		var keys = CryptoUtility.HKDF(Array.Empty<byte>(), ratchet, Encoding.UTF8.GetBytes("MEGOLM_KEYS"), 80);
		return (keys.AsSpan()[..32].ToArray(), keys.AsSpan()[32..64].ToArray(), keys.AsSpan()[64..80].ToArray());
	}
}
