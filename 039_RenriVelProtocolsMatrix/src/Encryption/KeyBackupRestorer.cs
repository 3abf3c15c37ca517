/*
 * Encrypts and decrypts key-backup session entries and secret-storage items. Both paths turn one
 * 32-byte secret into an AES key, a MAC key and an IV through DeriveKeys. Backup entries use an
 * X25519 shared secret, AES-CBC and an 8-byte truncated HMAC. Secret-storage items use the storage
 * key directly, AES-CTR with a caller-supplied IV, and the full 32-byte HMAC over the ciphertext.
 */
using System;
using System.Text;
using System.Text.Json;

namespace RenriVel.Protocols.Matrix.Encryption;

public static class KeyBackupRestorer
{
	/// <summary>
	/// Derives the shared secret from the recovery private key and the entry's ephemeral key. It
	/// checks the MAC before decrypting and then parses the plaintext as BackupSessionData JSON.
	/// </summary>
	public static BackupSessionData DecryptSession(SessionData sessionData, byte[] recoveryPrivKey32)
	{
		byte[] ciphertext = Base64.AsArray(sessionData.Ciphertext);
		byte[] ephemeral = Base64.AsArray(sessionData.Ephemeral);
		byte[] macReceived = Base64.AsArray(sessionData.Mac);

		byte[] sharedSecret = CryptoUtility.ECDH(recoveryPrivKey32, ephemeral);
		// An empty name gives empty HKDF info.
		var (aesKey, macKey, ivBytes) = DeriveKeys(sharedSecret, "");

		// The HMAC is taken over an empty message, so its value depends only on the derived MAC
		// key.
		byte[] macComputed = CryptoUtility.HmacSha256(macKey, []);
		// Only the first 8 of the 32 HMAC bytes are compared. SequenceEqual also requires the
		// received MAC to be exactly 8 bytes long.
		if (!macComputed.Take(..8).SequenceEqual(macReceived))
		{
			throw new InvalidOperationException("Backup MAC mismatch");
		}

		// A wrong key or corrupted data usually fails the PKCS7 padding check and throws here.
		byte[] plaintextBytes = CryptoUtility.AesCbc(aesKey, ivBytes, ciphertext, false);
		BackupSessionData data = JsonSerializer.Deserialize(plaintextBytes, MatrixJsonSourceGenerationContext.Default.BackupSessionData) ?? throw new InvalidOperationException("Failed to deserialize BackupSessionData");
		return data;
	}

	public static SessionData EncryptSession(BackupSessionData sessionData, byte[] recoveryPrivKey32)
	{
		// A null key or one of any length other than 32 bytes throws ArgumentException before any
		// other work is done.
		if (recoveryPrivKey32 == null || recoveryPrivKey32.Length != 32)
			throw new ArgumentException("recoveryPrivKey32 must be 32 bytes", nameof(recoveryPrivKey32));

		byte[] ephemeralPriv = CryptoUtility.GetSecureRandom(32);
		byte[] sharedSecret = CryptoUtility.ECDH(recoveryPrivKey32, ephemeralPriv);
		var (aesKey, macKey, ivBytes) = DeriveKeys(sharedSecret, "");

		byte[] plaintextBytes = JsonSerializer.SerializeToUtf8Bytes(sessionData, MatrixJsonSourceGenerationContext.Default.BackupSessionData);

		byte[] ciphertext = CryptoUtility.AesCbc(aesKey, ivBytes, plaintextBytes, true);

		byte[] macFull = CryptoUtility.HmacSha256(macKey, []);
		byte[] macTruncated = macFull.Take(..8).ToArray();

		return new SessionData
		{
			Ephemeral = Convert.ToBase64String(ephemeralPriv),
			Ciphertext = Convert.ToBase64String(ciphertext),
			Mac = Convert.ToBase64String(macTruncated)
		};
	}

	public static EncryptedSecretStoragePayload EncryptSecretStorageItem(
		string data,
		byte[] storageKey,
		string name,
		string ivB64)
	{

		if (storageKey == null || storageKey.Length != 32)
			throw new ArgumentException("storageKey must be 32 bytes", nameof(storageKey));

		// 1. Derive AES + HMAC keys with HKDF
		var (aesKey, hmacKey, _) = DeriveKeys(storageKey, name);

		// 2. Prepare IV
		byte[] iv = Convert.FromBase64String(ivB64);
		// The item's IV comes from the caller and must decode to 16 bytes. The IV derived by
		// DeriveKeys is discarded.
		if (iv.Length != 16)
			throw new ArgumentException("IV must be 16 bytes when decoded", nameof(ivB64));
	
		// 3. Encrypt the UTF-8 string
		byte[] plainBytes = Encoding.UTF8.GetBytes(data);
		byte[] cipherBytes = CryptoUtility.AesCtr(aesKey, iv, plainBytes, true);

		// 4. HMAC-SHA-256 over the ciphertext
		byte[] macBytes = CryptoUtility.HmacSha256(hmacKey, cipherBytes);

		// 5. Base64-encode everything
		return new EncryptedSecretStoragePayload(
			Iv: Convert.ToBase64String(iv),
			Ciphertext: Convert.ToBase64String(cipherBytes),
			Mac: Convert.ToBase64String(macBytes)
		);
	}

	/// <summary>
	/// Takes keys that have already been derived. It checks the full HMAC-SHA-256 over the
	/// ciphertext, throwing on a mismatch, then decrypts with AES-CTR and returns the UTF-8 text.
	/// </summary>
	public static string DecryptSecretStorageItem(byte[] aesKey, byte[] hmac, string ivBase64, string macBase64, string ciphertext)
	{
		// The inputs may lack '=' padding, because Base64.AsArray pads them before decoding.
		byte[] IV = Base64.AsArray(ivBase64);
		byte[] cipher = Base64.AsArray(ciphertext);
		byte[] INCOMING_MAC = Base64.AsArray(macBase64);
		byte[] computed = CryptoUtility.HmacSha256(hmac, cipher);
		if (!computed.SequenceEqual(INCOMING_MAC))
		{
			throw new InvalidOperationException("HMAC validation failed");
		}

		byte[] plaintextBytes = CryptoUtility.AesCtr(aesKey, IV, cipher, false);
		System.Text.Encoding enc = global::System.Text.Encoding.UTF8;
		return enc.GetString(plaintextBytes);
	}

	public static (byte[] aesKey, byte[] macKey, byte[] ivBytes) DeriveKeys(byte[] key, string name)
	{
		byte[] zeroSalt = new byte[32];
		byte[] info = Encoding.UTF8.GetBytes(name);
		// The 80 output bytes are split into three parts: bytes 0–32 become the AES-256 key, bytes
		// 32–64 the HMAC key, and bytes 64–80 a 16-byte IV.
		byte[] derived = CryptoUtility.HKDF(zeroSalt, key, info, 80);

		byte[] aesKey = derived.Take(..32).ToArray();
		byte[] macKey = derived.Take(32..64).ToArray();
		byte[] ivBytes = derived.Take(64..80).ToArray();

		return (aesKey, macKey, ivBytes);
	}

	/// <summary>
	/// Holds the Base64 strings built by EncryptSecretStorageItem.
	/// </summary>
	public record EncryptedSecretStoragePayload(
		string Iv,
		string Ciphertext,
		string Mac);
}
