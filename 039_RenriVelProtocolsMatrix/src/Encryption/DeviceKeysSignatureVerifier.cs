/*
 * Checks the ed25519 self-signature on each device key set from a keys query and removes the ones
 * that fail. The removal method walks the user-to-device map, tests every device, and deletes
 * failing devices along with any user left with none. Verification rebuilds the signed JSON in
 * canonical form and checks the signature against the device's own ed25519 key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Signers;

namespace RenriVel.Protocols.Matrix.Encryption;

/// <summary>
/// Verifies device self-signatures (ed25519) so unsigned keys from a malicious server cannot be used.
/// </summary>
internal static class DeviceKeysSignatureVerifier
{
	internal static int RemoveUnsignedOrInvalidDeviceKeys(KeysQueryResponse response)
	{
		int removed = 0;
		// Looping over ToList snapshots lets the code remove entries from the live dictionaries
		// without breaking the enumerators.
		foreach (KeyValuePair<string, Dictionary<string, DeviceKeys>> userPair in response.DeviceKeys.ToList())
		{
			Dictionary<string, DeviceKeys> devices = userPair.Value;
			foreach (KeyValuePair<string, DeviceKeys> devicePair in devices.ToList())
			{
				if (IsValidSelfSignature(devicePair.Value))
					continue;

				devices.Remove(devicePair.Key);
				removed++;
			}

			// A user whose devices all failed is removed completely rather than kept with an empty
			// map.
			if (devices.Count == 0)
				response.DeviceKeys.Remove(userPair.Key);
		}

		return removed;
	}

	/// <summary>
	/// Removes devices whose self-signature is invalid and reports the number removed through <paramref name="writeLog"/> when non-zero.
	/// </summary>
	internal static int RemoveUnsignedOrInvalidDeviceKeys(
		KeysQueryResponse response,
		string context,
		Action<string> writeLog)
	{
		int removed = RemoveUnsignedOrInvalidDeviceKeys(response);
		if (removed > 0)
			writeLog($"Matrix E2EE: ignored {removed} device(s) with invalid or missing ed25519 signatures during {context}.");

		return removed;
	}

	internal static bool HasValidSignedDeviceKey(KeysQueryResponse response, string userId, string deviceId)
	{
		// Returns true only when the user is present, the device is present and its signature
		// verifies. A missing user or device returns false.
		return response.DeviceKeys.TryGetValue(userId, out Dictionary<string, DeviceKeys>? devices) &&
		       devices.TryGetValue(deviceId, out DeviceKeys? deviceKeys) &&
		       IsValidSelfSignature(deviceKeys);
	}

	internal static bool IsValidSelfSignature(DeviceKeys deviceKeys)
	{
		// Any exception, such as malformed Base64 or a key of the wrong length, marks the device
		// invalid instead of propagating.
		try
		{
			string userId = deviceKeys.UserId;
			string deviceId = deviceKeys.DeviceId;
			string keyName = $"ed25519:{deviceId}";

			// The verifying key must be the device's own "ed25519:<deviceId>" entry. The signature
			// must be filed under the same user id and the same key name.
			if (!deviceKeys.Keys.TryGetValue(keyName, out string? devicePublicKey))
				return false;
			if (deviceKeys.Signatures == null)
				return false;
			if (!deviceKeys.Signatures.TryGetValue(userId, out Dictionary<string, string>? sigs))
				return false;
			if (!sigs.TryGetValue(keyName, out string? signatureBase64))
				return false;

			// The verified bytes are the UTF-8 encoding of the rebuilt canonical JSON, not of the
			// JSON that was received.
			string payload = GetCanonicalJsonForSigning(deviceKeys);
			byte[] payloadBytes = Encoding.UTF8.GetBytes(payload);
			byte[] signatureBytes = Base64.AsArray(signatureBase64);
			byte[] publicKeyBytes = Base64.AsArray(devicePublicKey);

			Ed25519Signer verifier = new();
			verifier.Init(false, new Ed25519PublicKeyParameters(publicKeyBytes, 0));
			verifier.BlockUpdate(payloadBytes, 0, payloadBytes.Length);
			return verifier.VerifySignature(signatureBytes);
		}
		catch (Exception)
		{
			return false;
		}
	}

	// Canonical form with unsigned and signatures excluded.
	internal static string GetCanonicalJsonForSigning(DeviceKeys deviceKeys)
	{
		JsonObject keysObj = new();
		// Keys are added in ordinal order. Algorithms keep their given order, because array order
		// counts in the signed form.
		foreach (KeyValuePair<string, string> kvp in deviceKeys.Keys.OrderBy(kvp => kvp.Key, StringComparer.Ordinal))
			keysObj[kvp.Key] = kvp.Value;

		JsonArray algorithms = new(deviceKeys.Algorithms.Select(a => (JsonNode)JsonValue.Create(a)!).ToArray());
		JsonObject obj = new()
		{
			["algorithms"] = algorithms,
			["device_id"] = deviceKeys.DeviceId,
			["keys"] = keysObj,
			["user_id"] = deviceKeys.UserId
		};

		// Only algorithms, device_id, keys and user_id reach the canonicalizer, so no other
		// published field is covered by the signature check.
		return MatrixCanonicalJson.Canonicalize(obj);
	}
}
