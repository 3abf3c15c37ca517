/*
 * Converts protected key records in both directions between the generated server models and the
 * Sync.Crypto types, as extension methods. The server models allow missing fields, so each
 * conversion checks its required fields and throws ArgumentNullException before building the
 * target. The hashed variants convert their inner symmetric key through the plain symmetric
 * overload.
 */
namespace RenriVel.Protocols.DravaNor;

public static class KeysConversions
{
	public static Sync.Crypto.ProtectedSymmetricKeyDto ToCryptoKey(this Sync.Client.Generated.Models.ProtectedSymmetricKeyDto cryptoKey)
	{
		// Version.Value is read below, so a missing version must fail here with
		// ArgumentNullException.
		ArgumentNullException.ThrowIfNull(cryptoKey.Version);
		ArgumentNullException.ThrowIfNull(cryptoKey.EncryptedSymmetricKey);
		return new(cryptoKey.EncryptedSymmetricKey, cryptoKey.Version.Value);
	}

	public static Sync.Crypto.ProtectedSymmetricKeyWithHashDto ToCryptoKey(
		this Sync.Client.Generated.Models.ProtectedSymmetricKeyWithHashDto cryptoKey)
	{
		ArgumentNullException.ThrowIfNull(cryptoKey.Value);
		ArgumentNullException.ThrowIfNull(cryptoKey.Hash);
		// Reuses the symmetric overload, so a missing version or encrypted key inside Value also
		// throws ArgumentNullException.
		return new(cryptoKey.Value.ToCryptoKey(), cryptoKey.Hash);
	}

	public static Sync.Crypto.ProtectedAsymmetricKeyDto ToCryptoKey(
		this Sync.Client.Generated.Models.ProtectedAsymmetricKeyDto cryptoKey)
	{
		ArgumentNullException.ThrowIfNull(cryptoKey.Version);
		ArgumentNullException.ThrowIfNull(cryptoKey.EncryptedAsymmetricKey);
		ArgumentNullException.ThrowIfNull(cryptoKey.PublicKey);
		return new(cryptoKey.EncryptedAsymmetricKey, cryptoKey.PublicKey, cryptoKey.Version.Value);
	}

	public static Sync.Client.Generated.Models.ProtectedSymmetricKeyDto ToServerKey(
		this Sync.Crypto.ProtectedSymmetricKeyDto cryptoKey)
	{
		// Version is copied through unchecked, so in this direction only the encrypted key is
		// validated.
		ArgumentNullException.ThrowIfNull(cryptoKey.EncryptedSymmetricKey);
		return new()
		{
			EncryptedSymmetricKey = cryptoKey.EncryptedSymmetricKey,
			Version = cryptoKey.Version
		};
	}

	public static Sync.Client.Generated.Models.ProtectedSymmetricKeyWithHashDto ToServerKey(
		this Sync.Crypto.ProtectedSymmetricKeyWithHashDto cryptoKey)
	{
		ArgumentNullException.ThrowIfNull(cryptoKey.Value);
		ArgumentNullException.ThrowIfNull(cryptoKey.Hash);
		var value = cryptoKey.Value.ToServerKey();
		return new Sync.Client.Generated.Models.ProtectedSymmetricKeyWithHashDto
		{
			Value = value,
			Hash = cryptoKey.Hash
		};
	}

	public static Sync.Client.Generated.Models.ProtectedAsymmetricKeyDto ToServerKey(
		this Sync.Crypto.ProtectedAsymmetricKeyDto cryptoKey)
	{
		ArgumentNullException.ThrowIfNull(cryptoKey.EncryptedAsymmetricKey);
		ArgumentNullException.ThrowIfNull(cryptoKey.PublicKey);
		return new()
		{
			EncryptedAsymmetricKey = cryptoKey.EncryptedAsymmetricKey,
			PublicKey = cryptoKey.PublicKey,
			Version = cryptoKey.Version
		};
	}
}
