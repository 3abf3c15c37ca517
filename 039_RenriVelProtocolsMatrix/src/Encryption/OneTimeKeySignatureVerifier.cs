using System.Text;

namespace RenriVel.Protocols.Matrix.Encryption;

/// <summary>
/// Verifies Olm one-time key signatures (signed_curve25519) and can search for
/// the first valid candidate from a <c>/keys/claim</c> response.
/// </summary>
internal static class OneTimeKeySignatureVerifier
{
   /// <summary>
   /// Try to find the first one-time key in <paramref name="response"/> that:
   ///   1. Is a signed_curve25519 key
   ///   2. Has a valid signature signed with the device's ed25519 key
   /// </summary>
   internal static bool TryGetFirstValidOneTimePublicKey(
      ClaimOneTimeKeyResponse response,
      string userId,
      string deviceId,
      string deviceEd25519PublicKey,  // device's ed25519: for verifying one-time key sig
      out byte[] oneTimePublicKey,
      out string oneTimeKeyId)
   {
      oneTimePublicKey = [];
      oneTimeKeyId = null;

      if (!response.OneTimeKeys.TryGetValue(userId, out var devices))
      {
         return false;
      }

      if (!devices.TryGetValue(deviceId, out var claimed))
      {
         return false;
      }

      foreach (var kvp in claimed)
      {
         var keyId = kvp.Key;
         var oneTimeKey = kvp.Value;

         if (!IsValidSignedCurve25519(userId, deviceId, deviceEd25519PublicKey, keyId, oneTimeKey))
         {
            continue;
         }

         oneTimePublicKey = Base64.AsArray(oneTimeKey.Key);
         oneTimeKeyId = keyId;
         return true;
      }

      return false;
   }

   internal static bool IsValidSignedCurve25519(string userId, string deviceId, string deviceEd25519PublicKey, string keyId,
      OneTimeKey oneTimeKey)
   {
      try
      {
         if (!keyId.StartsWith("signed_curve25519:", StringComparison.Ordinal))
         {
            return false;
         }

         if (oneTimeKey.Signatures == null)
         {
            return false;
         }

         if (!oneTimeKey.Signatures.TryGetValue(userId, out var sigs))
         {
            return false;
         }

         var expectedSigKey = $"ed25519:{deviceId}";
         if (!sigs.TryGetValue(expectedSigKey, out var sigB64))
         {
            return false;
         }

         // Canonical signing payload: {"key":"<b64>"}, preceded by "fallback":true only for fallback keys
         var canonicalSigningPayload = GetCanonicalJsonForSigning(oneTimeKey);

         var payloadBytes = Encoding.UTF8.GetBytes(canonicalSigningPayload);
         var signatureBytes = Base64.AsArray(sigB64);
         var signingKeyBytes = Base64.AsArray(deviceEd25519PublicKey);

         var verifier = new Org.BouncyCastle.Crypto.Signers.Ed25519Signer();
         verifier.Init(forSigning: false,
            new Org.BouncyCastle.Crypto.Parameters.Ed25519PublicKeyParameters(signingKeyBytes));
         verifier.BlockUpdate(payloadBytes, 0, payloadBytes.Length);
         return verifier.VerifySignature(signatureBytes);
      }
      catch (Exception)
      {
         return false;
      }
   }

   internal static string GetCanonicalJsonForSigning(OneTimeKey oneTimeKey)
   {
      var o = new System.Text.Json.Nodes.JsonObject();
      // "fallback" only if true (Matrix signing quirk: omitted when false)
      if (oneTimeKey.Fallback == true)
      {
         o["fallback"] = true;
      }

      o["key"] = oneTimeKey.Key;
      return MatrixCanonicalJson.Canonicalize(o);
   }
}
