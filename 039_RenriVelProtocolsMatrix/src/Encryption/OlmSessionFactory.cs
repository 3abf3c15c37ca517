/*
 * Builds, stores and reloads OlmSession instances for an account. An inbound pre-key message
 * yields a session built from our identity and one-time private keys found in keysStorage.
 * Sessions are kept as base64 of ToBinary in configuration.OlmSessionKeys under the remote
 * Curve25519 key, and each lookup rebuilds a new instance, so ratchet changes persist only after
 * SaveOlmSession.
 */
using System.Diagnostics.CodeAnalysis;

namespace RenriVel.Protocols.Matrix.Encryption;

internal class OlmSessionFactory(MatrixAccountConfiguration configuration,
	KeysStorage keysStorage)
{
	public InboundSessionResult CreateSession(string recipientIdentityKey,
		OlmPreKeyMessage preKey)
	{
		OlmSession session = this.CreateSessionInstance(recipientIdentityKey,
			preKey, out string? consumedKeyId);

		return new InboundSessionResult(session, consumedKeyId);
	}

	public void SaveOlmSession(string remoteCurve25519Key, OlmSession session)
	{
		configuration.OlmSessionKeys[remoteCurve25519Key] =
			Convert.ToBase64String(session.ToBinary());
	}

	private OlmSession CreateSessionInstance(
		string recipientIdentityKey,
		OlmPreKeyMessage preKey,
		out string? consumedKeyId)
	{
		// The same identity key string selects our private key and also supplies the session's own
		// public identity key.
		byte[] idKey = this.GetPrivateKey(recipientIdentityKey, "olm");

		// consumedKeyId is whatever keysStorage reports for the matched one-time key, and it is
		// handed back with the session.
		byte[] ephKey = this.GetPrivateKey(preKey.OneTimeKey, "one-time",
			out consumedKeyId);

		byte[] remoteIdentity = Base64.AsArray(recipientIdentityKey);

		return new OlmSession(idKey, remoteIdentity, ephKey);
	}

	/// <summary>
	/// A successful lookup that returns a null key pair also counts as missing.
	/// </summary>
	private byte[] GetPrivateKey(string publicKeyBase64, string keyName)
	{
		if (keysStorage.TryGetKeyByPublicKey(
			Base64.AsArray(publicKeyBase64), out _, out var keyPair) &&
			keyPair is not null)
			return keyPair.GetPrivateKeyBytes();

		throw new InvalidOperationException($"Missing {keyName} key");
	}

	private byte[] GetPrivateKey(byte[] publicKey, string keyName,
		out string? consumedKeyId)
	{
		if (keysStorage.TryGetKeyByPublicKey(publicKey, out consumedKeyId,
			out var keyPair) && keyPair is not null)
			return keyPair.GetPrivateKeyBytes();

		throw new InvalidOperationException($"Missing {keyName} key");
	}

	public OlmSession GetOlmSession(string remoteCurve25519Key)
	{
		if (!this.TryGetOlmSession(remoteCurve25519Key, out var session))
			throw new KeyNotFoundException(
				$"Olm session with ID {remoteCurve25519Key} not found.");

		return session;
	}

	public bool TryGetOlmSession(string remoteCurve25519Key,
		[NotNullWhen(true)] out OlmSession? session)
	{
		session = null;

		if (configuration.OlmSessionKeys.TryGetValue(
			remoteCurve25519Key, out string? keyBase64))
		{
			byte[] sessionData = Base64.AsArray(keyBase64);
			session = OlmSession.FromBinary(sessionData);
			return true;
		}

		return false;
	}

	internal readonly record struct InboundSessionResult(
		OlmSession Session, string? ConsumedKeyId);
}
