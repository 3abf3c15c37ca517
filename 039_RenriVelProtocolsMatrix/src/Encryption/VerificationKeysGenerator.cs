/*
 * Generates and signs the key material a device publishes: an Ed25519 device key, an X25519 key,
 * one fallback key and a batch of one-time keys, each described by JSON that is signed over its
 * canonical serialization. GenerateKeys stores the two long-lived pairs under the names
 * "deviceKey" and "olmKey" in the shared KeysStorage. GenerateSelfSignedDeviceKeys later reads
 * them back by those names, so it depends on GenerateKeys having run first. Every fallback and
 * one-time key pair is also stored under its signed_curve25519 key id.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Signers;

namespace RenriVel.Protocols.Matrix.Encryption;

public class UserKeys
{
    [JsonPropertyName("user_id")]
    public required string UserId { get; set; }
    
    [JsonPropertyName("usage")]
    public required string[] usage { get; set; }
    
    [JsonPropertyName("keys")]
    public required Dictionary<string, string> Keys { get; set; }
    
    [JsonPropertyName("signatures")]
    public required Signatures Signatures { get; set; }
}

/// <summary>
/// Nested map from user id to key id to unpadded base64 signature, as built by CreateSignatures.
/// </summary>
public class Signatures : Dictionary<string, Dictionary<string, string>>;

/// <summary>
/// Holds one verification transaction's data: the ephemeral key pair is required at creation, while
/// the other party's public key data, the sent MAC and the sent keys are settable later and may be
/// null.
/// </summary>
internal class VerificationData
{
    public required string TransactionId { get; init; }
    
    public required string TheirUserId { get; init; }
    
    public required string TheirDeviceId { get; init; }
    
    public required KeyPair MyEphemeralKeyPair { get; init; }
    
    public byte[]? TheirSasPublicKeyData { get; set; }

    public string RoomId { get; init; }
    
    public Dictionary<string,string>? SentMac { get; set; }
    
    public string? SentKeys { get; set; }
}

internal class VerificationKeysGenerator
{
    private const string Curve25519KeyPrefix = "curve25519:";
    private const string Ed25519KeyPrefix = "ed25519:";
    private const string SignedCurve25519KeyPrefix = "signed_curve25519:";
    private const string SelfSigningSecretStorageKeyName = "m.cross_signing.self_signing";
    /// <summary>
    /// One-time key ids start at DefaultFirstOneTimeKeyId, and fallback ids start at
    /// DefaultFirstFallbackKeyId unless a stored last id parses. Successive ids are KeyIdStep
    /// apart.
    /// </summary>
    private const int DefaultOneTimeKeyCount = 50;
    private const int KeyIdStep = 4;
    private const long DefaultFirstOneTimeKeyId = 11728124029600L;
    private const long DefaultFirstFallbackKeyId = 16492674416640L;
    private readonly KeysStorage keysStorage;

    public VerificationKeysGenerator(KeysStorage keysStorage)
    {
        this.keysStorage = keysStorage;
    }

    public EncryptionKeys GenerateKeys(string userId, string deviceId)
    {
        var edKeys = KeysGenerator.GenerateEd25519KeyPair();
        var x25519Keys = KeysGenerator.GenerateX25519();

        // Both pairs are stored before the signed JSON is built, and GenerateSelfSignedDeviceKeys
        // looks them up by these exact names.
        keysStorage.StoreKey("deviceKey", edKeys);
        keysStorage.StoreKey("olmKey", x25519Keys);

        return BuildSignedKeysJson(userId, deviceId, edKeys, x25519Keys.GetPublicKeyBytes());
    }

    private static string ToBase64String(byte[] inArray)
    {
        return new Base64(inArray).UnpaddedValue;
    }

    private EncryptionKeys BuildSignedKeysJson(
        string userId,
        string deviceId,
        KeyPair deviceKey,
        byte[] rawX25519PublicKey)
    {
        var deviceKeysData = BuildDeviceKeys(userId, deviceId, deviceKey, rawX25519PublicKey);
        // The fallback id continues from the last stored fallback id when one parses, while
        // one-time ids always start at the fixed default, so the 50 keys take ids firstId through
        // firstId + 196.
        var fallbackKeys = BuildFallbackKeys(
            userId,
            deviceId,
            deviceKey.GetPrivateKeyBytes(),
            GetFirstFallbackKeyId(keysStorage.GetLastFallbackKeyId()));
        var oneTimeKeys = BuildOneTimeKeys(
            userId,
            deviceId,
            deviceKey.GetPrivateKeyBytes(),
            DefaultOneTimeKeyCount,
            DefaultFirstOneTimeKeyId);

        return new EncryptionKeys
        {
            DeviceKeys = deviceKeysData,
            FallbackKeys = fallbackKeys,
            OneTimeKeys = oneTimeKeys
        };
    }

    private DeviceKeys BuildDeviceKeys(
        string userId,
        string deviceId,
        KeyPair rawEd25519Key,
        byte[] rawX25519PublicKey)
    {
        var deviceKeysData = new DeviceKeys
        {
            Algorithms = ["m.olm.v1.curve25519-aes-sha2", "m.megolm.v1.aes-sha2"],
            DeviceId = deviceId,
            Keys = new Dictionary<string, string>
            {
                [GetCurve25519KeyId(deviceId)] = ToBase64String(rawX25519PublicKey),
                [GetEd25519KeyId(deviceId)] = ToBase64String(rawEd25519Key.GetPublicKeyBytes())
            },
            UserId = userId
        };

        // The signature is computed while Signatures is still unset, so the signed JSON excludes
        // the signature block itself.
        var signature = GetDataSignature(deviceKeysData, MatrixJsonSourceGenerationContext.CanonicalDefault.DeviceKeys,
            rawEd25519Key.GetPrivateKeyBytes());
        deviceKeysData.Signatures = CreateSignatures(userId, GetEd25519KeyId(deviceId), signature);
        return deviceKeysData;
    }

    public FallbackKeys BuildFallbackKeys(
        string userId,
        string deviceId,
        byte[] rawEd25519PrivateKey,
        long firstId)
    {
        var fallbackKeyPair = KeysGenerator.GenerateX25519();
        var publicKey = ToBase64String(fallbackKeyPair.GetPublicKeyBytes());

        var fallbackKey = new FallbackKey
        {
            Fallback = true,
            Key = publicKey
        };

        var keyId = GetSignedCurve25519KeyId(firstId);
        
        keysStorage.StoreFallbackKey(keyId, fallbackKeyPair);
        
        var signature = GetDataSignature(fallbackKey, MatrixJsonSourceGenerationContext.CanonicalDefault.FallbackKey,
            rawEd25519PrivateKey);
        fallbackKey.Signatures = CreateSignatures(userId, GetEd25519KeyId(deviceId), signature);
        
        var result = new FallbackKeys { [keyId] = fallbackKey };

        // Cleanup runs only after the new key is stored, so storage already holds it when 2 is
        // passed.
        keysStorage.CleanupFallbackKeys(2);
        
        return result;
    }

    /// <summary>
    /// Example: a stored id "signed_curve25519:1C" loses its prefix, parses as hex 28 and yields
    /// 32. Null, empty or non-hex input falls back to the default, and a bare hex id without the
    /// prefix is also accepted.
    /// </summary>
    private static long GetFirstFallbackKeyId(string? fallbackKeyId)
    {
        if (string.IsNullOrEmpty(fallbackKeyId))
            return DefaultFirstFallbackKeyId;

        var rawKeyId = fallbackKeyId.AsSpan();
        var signedPrefix = SignedCurve25519KeyPrefix.AsSpan();
        if (rawKeyId.StartsWith(signedPrefix))
            rawKeyId = rawKeyId[signedPrefix.Length..];

        if (long.TryParse(rawKeyId, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var lastId))
            return lastId + KeyIdStep;

        return DefaultFirstFallbackKeyId;
    }

    public OneTimeKeys BuildOneTimeKeys(
        string userId,
        string deviceId,
        byte[] rawEd25519PrivateKey,
        int keysCount,
        long firstId)
    {
        var oneTimeKeys = new OneTimeKeys();
        var keyId = firstId;

        // For a keysCount of 0 or less the loop does not run and an empty map is returned.
        for (var i = 0; i < keysCount; i++)
        {
            var keyPair = KeysGenerator.GenerateX25519();

            var publicKey = ToBase64String(keyPair.GetPublicKeyBytes());
            var oneTimeKey = new OneTimeKey { Key = publicKey };

            // Signed before Signatures is assigned, as for device and fallback keys.
            var signature = GetDataSignature(oneTimeKey, MatrixJsonSourceGenerationContext.CanonicalDefault.OneTimeKey, rawEd25519PrivateKey);

            var keyName = GetSignedCurve25519KeyId(keyId);
            
            // Each one-time key pair is stored under the same id it is published under.
            keysStorage.StoreKey(keyName, keyPair);

            oneTimeKey.Signatures = CreateSignatures(userId, GetEd25519KeyId(deviceId), signature);
            oneTimeKeys[keyName] = oneTimeKey;

            keyId += KeyIdStep;
        }

        return oneTimeKeys;
    }

    /// <summary>
    /// Serializes with the canonical type info the caller passes rather than default settings, then
    /// signs the UTF-8 bytes of that JSON.
    /// </summary>
    private string GetDataSignature<T>(T t, JsonTypeInfo<T> typeInfo, byte[] rawEd25519PrivateKey)
    {
        var json = JsonSerializer.Serialize(t, typeInfo);
        var dataToSign = Encoding.UTF8.GetBytes(json);

        var signature = SignKeyByEd25519(rawEd25519PrivateKey, dataToSign);
        return signature;
    }
    
    /// <summary>
    /// Reads a raw 32-byte Ed25519 private key from offset 0 and returns the 64-byte signature as
    /// unpadded base64. It is static, and SessionKey.CreateNew also calls it.
    /// </summary>
    public static string SignKeyByEd25519(byte[] rawEd25519PrivateKey, byte[] dataToSign)
    {
        var privateKeyParams = new Ed25519PrivateKeyParameters(rawEd25519PrivateKey, 0);
        var signer = new Ed25519Signer();
        signer.Init(true, privateKeyParams);
        signer.BlockUpdate(dataToSign, 0, dataToSign.Length);

        var signature = signer.GenerateSignature();
        
        return ToBase64String(signature);
    }
    
    
    public SenderDeviceKeys GenerateSelfSignedDeviceKeys(
        RecoveryKey recoveryKey,
        string userUin,
        string deviceId,
        SecretStorageKey selfSigning,
        string selfSigningPublicKey)
    {
        // The secret storage name selects the derived AES and HMAC keys. The decrypted item is
        // base64 text holding the raw self-signing private key.
        var (aesKey, hmacKey, _) = KeyBackupRestorer.DeriveKeys(recoveryKey.Data, SelfSigningSecretStorageKeyName);
        
        var ed25519PrivateKeyRaw = Base64.AsArray(
            KeyBackupRestorer.DecryptSecretStorageItem(aesKey, hmacKey, selfSigning.Iv, selfSigning.Mac, selfSigning.Ciphertext));

        // These lookups need the keys stored by GenerateKeys. Without them the method throws, and
        // by then the secret has already been decrypted.
        var edKeys = keysStorage.GetKey("deviceKey");
        if (edKeys == null)
            throw new InvalidOperationException("deviceKey not found");

        var curveKeys = keysStorage.GetKey("olmKey");
        if (curveKeys == null)
            throw new InvalidOperationException("olmKey not found");

        var deviceKeysData = new SenderDeviceKeys
        {
            Algorithms = ["m.olm.v1.curve25519-aes-sha2", "m.megolm.v1.aes-sha2"],
            DeviceId = deviceId,
            Keys = new Dictionary<string, string>
            {
                [GetCurve25519KeyId(deviceId)] = ToBase64String(curveKeys.GetPublicKeyBytes()),
                [GetEd25519KeyId(deviceId)] = ToBase64String(edKeys.GetPublicKeyBytes())
            },
            UserId = userUin
        };

        var json = JsonSerializer.Serialize(deviceKeysData, MatrixJsonSourceGenerationContext.CanonicalDefault.SenderDeviceKeys);
        var signature = SignKeyByEd25519(ed25519PrivateKeyRaw, Encoding.UTF8.GetBytes(json));
        // Unlike BuildDeviceKeys, the signing key id is built from the self-signing public key
        // instead of the device id, and the result carries only that signature.
        deviceKeysData.Signatures = CreateSignatures(userUin, GetEd25519KeyId(selfSigningPublicKey), signature);

        return deviceKeysData;
    }

    private static string GetCurve25519KeyId(string deviceId) => $"{Curve25519KeyPrefix}{deviceId}";

    private static string GetEd25519KeyId(string deviceId) => $"{Ed25519KeyPrefix}{deviceId}";

    /// <summary>
    /// Formats the id as uppercase hex without padding, so 32 gives "signed_curve25519:20".
    /// GetFirstFallbackKeyId parses this form back as hex.
    /// </summary>
    private static string GetSignedCurve25519KeyId(long keyId) => $"{SignedCurve25519KeyPrefix}{keyId:X}";

    private static Signatures CreateSignatures(string userId, string keyId, string signature)
        => new()
        {
            [userId] = new Dictionary<string, string>
            {
                [keyId] = signature
            }
        };
}
