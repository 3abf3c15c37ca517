using System.Globalization;

namespace RenriVel.Protocols.Matrix.Encryption;

/// <summary>
/// The account's private keys (device, olm identity, one-time and fallback keys), kept in the
/// configuration's PrivateKeys dictionary under their key names; fallback keys under "fallback|" + id.
/// </summary>
public class KeysStorage(MatrixAccountConfiguration configuration)
{
	private const string FallbackPrefix = "fallback|";
	private const string SignedCurve25519Prefix = "signed_curve25519:";

	public KeyPair? GetKey(string name) => configuration.PrivateKeys.TryGetValue(name, out var keyPair) ? keyPair : null;

	public void StoreKey(string name, KeyPair keyPair) => configuration.PrivateKeys[name] = keyPair;

	public void DeleteKey(string name) => configuration.PrivateKeys.Remove(name);

	public void StoreFallbackKey(string keyId, KeyPair keyPair) => configuration.PrivateKeys[FallbackPrefix + keyId] = keyPair;

	public bool IsFallbackKey(string? keyId) => keyId != null && configuration.PrivateKeys.ContainsKey(FallbackPrefix + keyId);

	/// <summary>The id of the highest one-time key stored, null if none.</summary>
	public string? GetLastOneTimeKey() => LastId(configuration.PrivateKeys.Keys.Where(k => k.StartsWith(SignedCurve25519Prefix, StringComparison.Ordinal)));

	/// <summary>The id of the highest fallback key stored, null if none.</summary>
	public string? GetLastFallbackKeyId() => LastId(FallbackIds());

	/// <summary>Keeps the newest <paramref name="keep"/> fallback keys and removes the older ones.</summary>
	public void CleanupFallbackKeys(int keep)
	{
		foreach (var id in FallbackIds().OrderByDescending(IdValue).Skip(keep).ToList())
			configuration.PrivateKeys.Remove(FallbackPrefix + id);
	}

	/// <summary>Finds the stored key with this public key; the id is the name it was stored under.</summary>
	public bool TryGetKeyByPublicKey(byte[] publicKey, out string? keyId, out KeyPair? keyPair)
	{
		foreach (var entry in configuration.PrivateKeys.ToList())
		{
			if (entry.Value.GetPublicKeyBytes().AsSpan().SequenceEqual(publicKey))
			{
				keyId = entry.Key.StartsWith(FallbackPrefix, StringComparison.Ordinal) ? entry.Key[FallbackPrefix.Length..] : entry.Key;
				keyPair = entry.Value;
				return true;
			}
		}
		keyId = null;
		keyPair = null;
		return false;
	}

	private IEnumerable<string> FallbackIds() =>
		configuration.PrivateKeys.Keys.Where(k => k.StartsWith(FallbackPrefix, StringComparison.Ordinal)).Select(k => k[FallbackPrefix.Length..]).ToList();

	private static string? LastId(IEnumerable<string> ids) => ids.OrderByDescending(IdValue).FirstOrDefault();

	private static long IdValue(string id)
	{
		var hex = id.StartsWith(SignedCurve25519Prefix, StringComparison.Ordinal) ? id[SignedCurve25519Prefix.Length..] : id;
		return long.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var value) ? value : -1;
	}
}
