/*
 * Runs the responder side of Matrix SAS device verification for both to-device and in-room flows.
 * An incoming request is answered with a ready event, which stores per-transaction state holding a
 * fresh X25519 key pair. Later start, key, MAC and done events look up that state by transaction
 * id, or by the related event id in rooms. The key step derives the shared secret, shows emoji for
 * the user to compare and sends our MACs. The MAC step checks the peer's MACs, and the done step
 * marks the peer device Verified only if that check passed. All outgoing events, cancels included,
 * go through one sender that picks the room or to-device path.
 */
using RenriVel.Accounts;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization.Metadata;

namespace RenriVel.Protocols.Matrix.Encryption;

/// <summary>
/// Holds one dictionary entry per in-progress verification, so any number of transactions can run
/// at once against the same client.
/// </summary>
internal class SasVerificator
{
    #region SAS algorithm names
    /// <summary>
    /// The identifiers below are matched or sent verbatim as Matrix verification protocol values,
    /// so they must stay exactly as written.
    /// </summary>
    const string SasMethod = "m.sas.v1";
    const string Sha256Hash = "sha256";
    const string Curve25519HkdfSha256 = "curve25519-hkdf-sha256";
    const string HkdfHmacSha256V2 = "hkdf-hmac-sha256.v2";
    const string DecimalShortAuthenticationString = "decimal";
    const string EmojiShortAuthenticationString = "emoji";
    /// <summary>
    /// Used in place of a key id when deriving the key that MACs the sorted, comma-joined list of
    /// key ids.
    /// </summary>
    const string KeyIdsLiteral = "KEY_IDS";
    /// <summary>
    /// Info prefix for deriving the SAS bytes, which are split into emoji indices.
    /// </summary>
    const string SasInfo = "MATRIX_KEY_VERIFICATION_SAS";
    /// <summary>
    /// Info prefix for deriving the per-key and KEY_IDS MAC keys.
    /// </summary>
    const string MacInfo = "MATRIX_KEY_VERIFICATION_MAC";
    const string VerificationReadyEventName = "m.key.verification.ready";
    const string VerificationAcceptEventName = "m.key.verification.accept";
    const string VerificationKeyEventName = "m.key.verification.key";
    const string VerificationMacEventName = "m.key.verification.mac";
    const string VerificationDoneEventName = "m.key.verification.done";
    const string VerificationCancelEventName = "m.key.verification.cancel";
    #endregion

    readonly MatrixClient client;
    readonly IInteractionController controller;

    public MatrixAccountConfiguration Configuration { get; }

    /// <summary>
    /// Throws instead of returning null, so every derivation and key lookup below needs a
    /// configured user id.
    /// </summary>
    public string UserId => Configuration.UserId ?? throw new InvalidOperationException("UserId is not set in the configuration.");

    public string DeviceId => Configuration.DeviceId ?? throw new InvalidOperationException("DeviceId is not set in the configuration.");

    /// <summary>
    /// Keyed by the request's transaction id. It is added in HandleVerificationRequest and removed
    /// only by ClearVerificationData.
    /// </summary>
    readonly ConcurrentDictionary<string, VerificationData> verifications = new();

    /// <summary>
    /// Holds an entry only after the peer's MAC event passed ValidateMacEvent and came from the
    /// expected user. HandleVerificationDone needs it before marking the device trusted.
    /// </summary>
    readonly ConcurrentDictionary<string, bool> validatedMacs = new();

    public SasVerificator(MatrixAccountConfiguration configuration, MatrixClient client, IInteractionController controller)
    {
        Configuration = configuration;
        this.client = client;
        this.controller = controller;
    }

    internal async Task HandleVerificationRequest(VerificationRequestContent content, string userId, string? roomId, CancellationToken cancellationToken)
    {
        // A non-null tuple sends every reply into the room as a reference to the request. Null
        // sends replies as to-device messages.
        var roomCtx = roomId is not null ? (roomId, content.TransactionId) : ((string roomId, string transactionId)?)null;

        if (!content.Methods.Contains(SasMethod))
        {
            await CancelVerification(userId, content.FromDevice, "m.unknown_method",
                "Verification request methods not supported", content.TransactionId, roomCtx, cancellationToken).ConfigureAwait(false);
            return;
        }

        var deviceId = content.FromDevice;  
        // Removing any unsigned or invalid device of this user cancels the request, even when the
        // requesting device itself is fine.
        var (keys, removed) = await GetFilteredVerificationKeys([userId], cancellationToken).ConfigureAwait(false);

        if (removed > 0 || !DeviceKeysSignatureVerifier.HasValidSignedDeviceKey(keys, userId, deviceId))
        {
            await CancelVerification(userId, deviceId, "m.key_mismatch",
                "Verification device keys are invalid or unsigned.", content.TransactionId, roomCtx, cancellationToken).ConfigureAwait(false);
            return;
        }

        // The display name comes from the unsigned section when present, otherwise the device id
        // is shown.
        if (keys.DeviceKeys[userId][deviceId].Unsigned?.TryGetValue("device_display_name", out var deviceName) != true)
            deviceName = deviceId;

        // The answer has three states: true accepts, false declines with a cancel, and null stops
        // without replying or storing any state.
        var result = controller.ChatInteractionService.ShowSasVerificationRequest(deviceName,
            deviceId, string.Empty);

        if (result == false)
        {
            await CancelVerification(userId, deviceId, "m.user",
                "User declined verification", content.TransactionId, roomCtx, cancellationToken).ConfigureAwait(false);
            return;
        }

        if (result == null)
            return;

        var contentReady = new VerificationReadyRequest
        {
            FromDevice = DeviceId,
            Methods = [SasMethod],
            TransactionId = content.TransactionId
        };

        await SendVerificationEvent(userId, deviceId, VerificationReadyEventName, content.TransactionId,
            contentReady, MatrixJsonSourceGenerationContext.Default.VerificationReadyRequest, roomCtx, cancellationToken).ConfigureAwait(false);

        // The ephemeral key pair is made here, so every later handler can find it by the same
        // transaction id.
        verifications[content.TransactionId] = new VerificationData
        {
            TransactionId = content.TransactionId,
            TheirUserId = userId,
            MyEphemeralKeyPair = KeysGenerator.GenerateX25519(),
            TheirDeviceId = content.FromDevice,
            RoomId = roomId
        };
    }
    
    internal async Task HandleVerificationStart(MessageEvent messageEvent, string userId, VerificationStartContent content, CancellationToken cancellationToken)
    {
        // Events for unknown transactions are ignored without a reply.
        if (!TryGetVerification(content, nameof(HandleVerificationStart), out var verification))
            return;

        var roomCtx = verification.RoomId is not null ? (verification.RoomId, verification.TransactionId) : ((string roomId, string transactionId)?)null;
        string base64PubKeyWithoutPadding = Convert.ToBase64String(verification.MyEphemeralKeyPair.GetPublicKeyBytes()).TrimEnd('=');
        // The commitment covers the whole raw start content, not the parsed fields, so it matches
        // what the peer hashes on its side.
        string commitmentHash = CreateCommitment(messageEvent.Content, base64PubKeyWithoutPadding);

        // The accept values are built first because SupportsRequiredSasProtocol checks the start
        // event's offered lists against them.
        var contentAccept = new VerificationAcceptRequest
        {
            Commitment = commitmentHash,
            Hash = Sha256Hash,
            KeyAgreementProtocol = Curve25519HkdfSha256,
            MessageAuthenticationCode = HkdfHmacSha256V2,
            Method = SasMethod,
            ShortAuthenticationString = [DecimalShortAuthenticationString, EmojiShortAuthenticationString],
            TransactionId = content.TransactionId
        };

        if (!SupportsRequiredSasProtocol(content, contentAccept))
        {
            await CancelVerification(userId, content.FromDevice, "m.unknown_method",
                "Verification start methods not supported", content.TransactionId, roomCtx, cancellationToken).ConfigureAwait(false);
            return;
        }
        
        var deviceId = content.FromDevice;

        await SendVerificationEvent(userId, deviceId, VerificationAcceptEventName, content.TransactionId,
            contentAccept, MatrixJsonSourceGenerationContext.Default.VerificationAcceptRequest, roomCtx, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Hashes the unpadded base64 public key followed by the canonical JSON of the start content
    /// with SHA-256, and returns the hash as unpadded base64.
    /// </summary>
    string CreateCommitment(JsonElement jsonElement, string ephemeralPublicKey)
    {
        string canonical = GetCanonicalJson(jsonElement);
        byte[] canonicalBytes = Encoding.UTF8.GetBytes(canonical);
        byte[] pubKeyBytes = Encoding.UTF8.GetBytes(ephemeralPublicKey);

        var data = new byte[pubKeyBytes.Length + canonicalBytes.Length];
        Buffer.BlockCopy(pubKeyBytes, 0, data, 0, pubKeyBytes.Length);
        Buffer.BlockCopy(canonicalBytes, 0, data, pubKeyBytes.Length, canonicalBytes.Length);

        byte[] hashBytes;
        using (var sha = SHA256.Create())
            hashBytes = sha.ComputeHash(data);

        return Convert.ToBase64String(hashBytes).TrimEnd('=');
    }

    /// <summary>
    /// Serializes with object keys in ordinal order and no indentation. Non-ASCII text is left
    /// unescaped, so the bytes match other canonical-JSON producers.
    /// </summary>
    static string GetCanonicalJson(JsonElement element)
    {
        // A missing element hashes as an empty object.
        if (element.ValueKind == JsonValueKind.Undefined)
            return "{}";

        JsonNode canonicalizedNode = BuildSortedNode(element) ?? new JsonObject();

        using var stream = new MemoryStream();
        // The writer is flushed explicitly because the stream is read before the writer is
        // disposed.
        using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
        {
            canonicalizedNode.WriteTo(writer);
            writer.Flush();
            return Encoding.UTF8.GetString(stream.ToArray());
        }
    }

    /// <summary>
    /// Recursively rebuilds the element. Object properties are re-added in ordinal name order,
    /// array items keep their order, and scalars are wrapped unchanged.
    /// </summary>
    static JsonNode? BuildSortedNode(JsonElement element)
    {
        switch (element.ValueKind)
        {
            case JsonValueKind.Object:
                var obj = new JsonObject();

                foreach (var prop in element.EnumerateObject().OrderBy(p => p.Name, StringComparer.Ordinal))
                    obj[prop.Name] = BuildSortedNode(prop.Value);

                return obj;
            case JsonValueKind.Array:
                var array = new JsonArray();

                foreach (var itemNode in element.EnumerateArray())
                {
                    var childNode = BuildSortedNode(itemNode);
                    array.Add(childNode);
                }

                return array;
            default:
                return JsonValue.Create(element);
        }
    }

    /// <summary>
    /// Every listed field must match. The start event must offer our hash, key agreement, MAC
    /// method and SAS method, and it must list both decimal and emoji. A missing list counts as
    /// unsupported.
    /// </summary>
    static bool SupportsRequiredSasProtocol(VerificationStartContent content, VerificationAcceptRequest requestContent)
    {
        return content.Hashes?.Contains(requestContent.Hash) == true &&
            content.KeyAgreementProtocols?.Contains(requestContent.KeyAgreementProtocol) == true &&
            content.MessageAuthenticationCodes?.Contains(requestContent.MessageAuthenticationCode) == true &&
            content.Method == requestContent.Method &&
            content.ShortAuthenticationString?.Contains(DecimalShortAuthenticationString) == true &&
            content.ShortAuthenticationString?.Contains(EmojiShortAuthenticationString) == true;
    }

    internal async Task HandleVerificationKey(VerificationKeyContent keyContent, string userId, CancellationToken cancellationToken)
    {
        if (!TryGetVerification(keyContent, nameof(HandleVerificationKey), out var verification))
            return;

        string myKeyB64NoPad = Convert.ToBase64String(verification.MyEphemeralKeyPair.GetPublicKeyBytes()).TrimEnd('=');

        // In rooms our own key event is delivered back to us. It carries our public key and is
        // skipped.
        if (keyContent.Key == myKeyB64NoPad)
            return;

        byte[] theirSasPub = Base64.AsArray(keyContent.Key);
        // Stored so HandleVerificationMac can recompute the shared secret later.
        verification.TheirSasPublicKeyData = theirSasPub;

        byte[] mySasPub = verification.MyEphemeralKeyPair.GetPublicKeyBytes();
        // A fresh id for the to-device send only. The body keeps the verification transaction id,
        // and the room path ignores this id.
        string txn = Guid.NewGuid().ToString("N");
        string keyToSend = Convert.ToBase64String(mySasPub).TrimEnd('=');
        var verificationKeyRequest = new VerificationKeyRequest
        {
            Key = keyToSend,
            TransactionId = verification.TransactionId
        };
        string deviceId = verification.TheirDeviceId;

        var roomCtx = verification.RoomId is not null ? (verification.RoomId, verification.TransactionId) : ((string roomId, string transactionId)?)null;

        await SendVerificationEvent(verification.TheirUserId, verification.TheirDeviceId, VerificationKeyEventName,
            txn, verificationKeyRequest, 
            MatrixJsonSourceGenerationContext.Default.VerificationKeyRequest, roomCtx, cancellationToken).ConfigureAwait(false);

        var myPub = @keyContent.Key;
        var theirPub = keyToSend;
        byte[] sharedSecret = KeysGenerator.GetSharedSecret(verification.MyEphemeralKeyPair.GetPrivateKeyBytes(), theirSasPub);

        // Derives 6 SAS bytes from the shared secret and the "|"-joined info with both user and
        // device ids, both keys and the transaction id. The order of the parts must match the
        // peer's derivation or the emoji will differ.
        byte[] macKeyEmoji = KeysGenerator.DeriveMacKey(
            [
                SasInfo, userId, deviceId, myPub, UserId, DeviceId, theirPub, verification.TransactionId
            ],
            "|", sharedSecret, 6);

        // Null stops without replying. False sends m.mismatched_sas. True goes on to send MACs.
        bool? result = ShowEmojiSequence(macKeyEmoji);

        if (result == null)
            return;

        if (result == false)
        {
            await CancelVerification(verification.TheirUserId, deviceId, "m.mismatched_sas",
                "The SAS did not match.", verification.TransactionId, roomCtx, cancellationToken).ConfigureAwait(false);
            return;
        }

        // Keys are fetched again after the user confirms, so the MACs cover the currently
        // published, signed ed25519 keys of both devices.
        var (keys, _) = await GetFilteredVerificationKeys([UserId, userId], cancellationToken).ConfigureAwait(false);

        if (!DeviceKeysSignatureVerifier.HasValidSignedDeviceKey(keys, UserId, DeviceId))
        {
            await CancelVerification(verification.TheirUserId, deviceId, "m.key_mismatch",
                "Own device keys are invalid or unsigned.", verification.TransactionId, roomCtx, cancellationToken).ConfigureAwait(false);
            return;
        }

        if (!DeviceKeysSignatureVerifier.HasValidSignedDeviceKey(keys, userId, deviceId))
        {
            await CancelVerification(verification.TheirUserId, deviceId, "m.key_mismatch",
                "Peer device keys are invalid or unsigned.", verification.TransactionId, roomCtx, cancellationToken).ConfigureAwait(false);
            return;
        }

        // Throws if the signed device has no ed25519 key under its own device id.
        string myEd25519Pub = keys.DeviceKeys[UserId][DeviceId].Keys[$"ed25519:{DeviceId}"];
        string theirEd25519Pub = keys.DeviceKeys[userId][deviceId].Keys[$"ed25519:{deviceId}"];

        await SendVerificationMacAsync(UserId, userId, deviceId, DeviceId, verification.TransactionId, sharedSecret,
            myEd25519Pub, theirEd25519Pub, roomCtx, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Sends a MAC for our ed25519 key and one for the peer's, each with its own derived key, plus
    /// a MAC over the sorted key-id list.
    /// </summary>
    async Task SendVerificationMacAsync(string myUserId, string theirUserId, string theirDeviceId, string? myDeviceId, string txnId, byte[] sharedSecret,
        string myEd25519PubB64, string theirEd25519PubB64, (string? roomId, string transactionId)? room, CancellationToken cancellationToken)
    {
        // We are the sender in these derivations, the reverse of ValidateMacEvent, where the peer
        // is the sender.
        byte[] myMacKey = DeriveVerificationMacKey(sharedSecret, myUserId, myDeviceId!, theirUserId, theirDeviceId, txnId, $"ed25519:{myDeviceId}");
        byte[] theirMacKey = DeriveVerificationMacKey(sharedSecret, myUserId, myDeviceId!, theirUserId, theirDeviceId, txnId, $"ed25519:{theirDeviceId}");

        var macs = new[]
        {
            (macKeyId: $"ed25519:{myDeviceId}", mac: KeysGenerator.GetHmacBase64(myMacKey, myEd25519PubB64)),
            (macKeyId: $"ed25519:{theirDeviceId}", mac: KeysGenerator.GetHmacBase64(theirMacKey, theirEd25519PubB64)),
        };

        // Ordinal sort makes the list independent of array order. For devices AAA and BBB the
        // MACed value is "ed25519:AAA,ed25519:BBB".
        var keyIds = macs.Select(kv => kv.macKeyId).OrderBy(id => id, StringComparer.Ordinal).ToArray();
        string keysValue = string.Join(",", keyIds);
        byte[] keyIdsKey = DeriveVerificationMacKey(sharedSecret, myUserId, myDeviceId!, theirUserId, theirDeviceId, txnId, KeyIdsLiteral);
        string keysMac = KeysGenerator.GetHmacBase64(keyIdsKey, keysValue);
        var verificationMacContent = new VerificationMacRequest
        {
            Keys = keysMac,
            TransactionId = txnId
        };

        foreach (var kv in macs)
            verificationMacContent.Mac.Add(kv.macKeyId, kv.mac);

        // Keeping what we sent lets HandleVerificationMac recognise the echo of our own MAC event
        // and skip it.
        if (verifications.TryGetValue(txnId, out var verification))
        {
            verification.SentMac = verificationMacContent.Mac.ToDictionary();
            verification.SentKeys = verificationMacContent.Keys;
        }

        var jsonContext = MatrixJsonSourceGenerationContext.Default.VerificationMacRequest;

        string txn = Guid.NewGuid().ToString("N");
        await SendVerificationEvent(theirUserId, theirDeviceId, VerificationMacEventName,
            txn, verificationMacContent, jsonContext, room, cancellationToken).ConfigureAwait(false);
    }

    internal async Task HandleVerificationMac(VerificationMacContent macContent, string userId, CancellationToken cancellationToken)
    {
        if (!TryGetVerification(macContent, nameof(HandleVerificationMac), out var verification))
            return;

        // A MAC event identical to the one we sent is our own echo and gets no reply.
        if (verification.SentMac is not null && macContent.Keys == verification.SentKeys &&
            macContent.Mac.Count == verification.SentMac.Count && macContent.Mac.All(kv => verification.SentMac.TryGetValue(kv.Key, out var ourMac) && ourMac == kv.Value))
            return;

        var roomCtx = verification.RoomId is not null ? (verification.RoomId, verification.TransactionId) : ((string roomId, string transactionId)?)null;

        // A MAC event before any key event has no secret to check against, so it is cancelled.
        if (verification.TheirSasPublicKeyData == null)
        {
            await CancelVerification(verification.TheirUserId, verification.TheirDeviceId,
                "m.mismatched_mac", "The SAS public key missing.", verification.TransactionId, roomCtx, cancellationToken).ConfigureAwait(false);
            return;
        }

        byte[] sharedSecret = KeysGenerator.GetSharedSecret(verification.MyEphemeralKeyPair.GetPrivateKeyBytes(), verification.TheirSasPublicKeyData);
        bool isOk = await ValidateMacEvent(macContent, sharedSecret, UserId, DeviceId, userId,
            verification.TheirDeviceId, verification.TransactionId, cancellationToken).ConfigureAwait(false);
        
        if (isOk == true)
        {
            // The done event is sent whenever the MACs check out. The validated flag is set only
            // when the sender is the user the request came from.
            if (userId == verification.TheirUserId)
                validatedMacs[verification.TransactionId] = true;

            var doneContent = new VerificationDoneRequest
            {
                TransactionId = verification.TransactionId
            };

            string txn = Guid.NewGuid().ToString("N");
            var jsonContext = MatrixJsonSourceGenerationContext.Default.VerificationDoneRequest;
            await SendVerificationEvent(verification.TheirUserId, verification.TheirDeviceId, VerificationDoneEventName,
                txn, doneContent, jsonContext, roomCtx, cancellationToken).ConfigureAwait(false);
        }
        else
        {
            await CancelVerification(verification.TheirUserId, verification.TheirDeviceId,
                "m.mismatched_mac", "The MAC did not match.", verification.TransactionId, roomCtx, cancellationToken).ConfigureAwait(false);
        }
    }

    internal void HandleVerificationDone(VerificationDoneContent doneContent, string userId)
    {
        // In rooms the transaction is identified by the related request event id, and to-device by
        // the transaction id.
        string txId = doneContent.RelatesTo?.EventId ?? doneContent.TransactionId;

        if (verifications.TryGetValue(txId, out var verification))
        {
            // A done event from another user returns early and leaves the state in place.
            if (verification.TheirUserId != userId)
                return;

            // The trust state changes only if the peer's MACs were validated earlier.
            if (validatedMacs.ContainsKey(verification.TransactionId))
                Configuration.SetDeviceTrustState(verification.TheirUserId, verification.TheirDeviceId, DeviceTrustState.Verified);
        }
        // Reached for unknown transactions too. After this no handler finds the transaction, so
        // any late event for it is ignored.
        ClearVerificationData(txId);
    }

    internal void ClearVerificationData(string transactionId)
    {
        verifications.TryRemove(transactionId, out var _);
        validatedMacs.TryRemove(transactionId, out var _);
    }

    /// <summary>
    /// Returns true only when both devices have signed keys, every MAC resolves to a known key and
    /// matches, the KEY_IDS MAC matches, and at least one MACed key belongs to the peer. An empty
    /// MAC map therefore fails.
    /// </summary>
    async Task<bool> ValidateMacEvent(VerificationMacContent content, byte[] sharedSecret, string myUserId, string? myDeviceId, string otherUserId, 
        string? otherDeviceId, string transactionId, CancellationToken cancellationToken)
    {
        var (keys, _) = await GetFilteredVerificationKeys([myUserId, otherUserId], cancellationToken).ConfigureAwait(false);

        if (!DeviceKeysSignatureVerifier.HasValidSignedDeviceKey(keys, myUserId, myDeviceId))
            return false;

        if (!DeviceKeysSignatureVerifier.HasValidSignedDeviceKey(keys, otherUserId, otherDeviceId))
            return false;

        bool verifiedPeerKey = false;

        foreach (var kv in content.Mac)
        {
            string macKeyId = kv.Key;
            string theirMacB64 = kv.Value;

            if (!TryResolveVerificationPublicKey(keys, myUserId, myDeviceId, otherUserId, otherDeviceId, macKeyId, out var publicKeyB64, out bool isPeerKey))
                return false;
            
            verifiedPeerKey |= isPeerKey;

            // The peer is the sender here, so the user and device arguments are swapped relative
            // to SendVerificationMacAsync.
            var derivedMac = DeriveVerificationMacKey(sharedSecret, otherUserId, otherDeviceId, myUserId, myDeviceId,
                transactionId, macKeyId);

            if (KeysGenerator.GetHmacBase64(derivedMac, publicKeyB64) != theirMacB64)
                return false;
        }

        // Recomputed from the received key ids, so any extra or missing key id changes the
        // expected value.
        var keyIds = content.Mac.Keys.OrderBy(k => k, StringComparer.Ordinal).ToArray();
        string keyIdsValue = string.Join(",", keyIds);
        byte[] keyIdsKey = DeriveVerificationMacKey(sharedSecret, otherUserId, otherDeviceId, myUserId, myDeviceId, transactionId, KeyIdsLiteral);
        string expectedKeys = KeysGenerator.GetHmacBase64(keyIdsKey, keyIdsValue);
        string receivedKeys = content.Keys;

        if (expectedKeys != receivedKeys)
            return false; 

        return verifiedPeerKey;
    }

    /// <summary>
    /// Removes unsigned or invalid device keys from the response in place and returns how many were
    /// dropped.
    /// </summary>
    async Task<(KeysQueryResponse keys, int removed)> GetFilteredVerificationKeys(string[] userIds, CancellationToken cancellationToken)
    {
        var keys = await client.GetVerificationKeys(userIds, cancellationToken).ConfigureAwait(false);
        int removed = DeviceKeysSignatureVerifier.RemoveUnsignedOrInvalidDeviceKeys(keys);

        return (keys, removed);
    }
  
    bool TryGetVerification(VerificationContent content, string handlerName, out VerificationData verification)
    {
        // Room events refer to the request through RelatesTo. To-device events carry the
        // transaction id directly.
        string txId = content.RelatesTo?.EventId != null ? content.RelatesTo.EventId : content.TransactionId;

        if (verifications.TryGetValue(txId, out var ver))
        {
            verification = ver;
            return true;
        }

        // On a false return the out value is null despite its non-nullable type, so callers must
        // check the return value first.
        verification = null;

        return false;
    }

    Task SendVerificationEvent<TContent>(string userId, string? deviceId, string eventName, string? transactionId, TContent content,
        JsonTypeInfo<TContent> jsonTypeInfo, (string roomId, string transactionId)? room, CancellationToken cancellationToken)
        where TContent : VerificationRequest
    {
        // The room path changes the content in place: it adds an m.reference to the request event
        // and clears the body's transaction id. The transactionId argument is not used on this
        // path.
        if (room is var (roomId, txId))
        {
            content.RelatesTo = new RelatesTo { RelType = "m.reference", EventId = txId };
            content.TransactionId = null;

            return client.SendRoomVerificationEvent(roomId, eventName, content, jsonTypeInfo, cancellationToken);
        }

        return client.SendVerificationMessage(userId, deviceId, eventName, transactionId, content, jsonTypeInfo, cancellationToken);
    }

    /// <summary>
    /// Looks in a fixed order: our device keys, the peer's device keys, the peer's master key, then
    /// the peer's self-signing key. Only a match outside our own device counts as a peer key.
    /// </summary>
    static bool TryResolveVerificationPublicKey(KeysQueryResponse keys, string myUserId, string? myDeviceId, string otherUserId, 
        string? otherDeviceId, string keyId, out string? publicKey, out bool isPeerKey)
    {
        publicKey = string.Empty;
        isPeerKey = false;

        if (keys.DeviceKeys.TryGetValue(myUserId, out var myDevKeys) && myDevKeys.TryGetValue(myDeviceId!, out var myDev) &&
            myDev.Keys.TryGetValue(keyId, out var mine) && !string.IsNullOrEmpty(mine))
        {
            publicKey = mine;
            return true;
        }

        if (keys.DeviceKeys.TryGetValue(otherUserId, out var otherDevKeys) && otherDevKeys.TryGetValue(otherDeviceId!, out var otherDev) &&
            otherDev.Keys.TryGetValue(keyId, out var theirs) && !string.IsNullOrEmpty(theirs))
        {
            publicKey = theirs;
            isPeerKey = true;
            return true;
        }

        if (keys.MasterKeys.TryGetValue(otherUserId, out var master) && master.Keys.TryGetValue(keyId, out var masterKey) &&
            !string.IsNullOrEmpty(masterKey))
        {
            publicKey = masterKey;
            isPeerKey = true;
            return true;
        }

        if (keys.SelfSigningKeys.TryGetValue(otherUserId, out var selfSigning) && selfSigning.Keys.TryGetValue(keyId, out var selfSigningKey) &&
            !string.IsNullOrEmpty(selfSigningKey))
        {
            publicKey = selfSigningKey;
            isPeerKey = true;
            return true;
        }

        return false;
    }

    async Task CancelVerification(string theirUserId, string? deviceId, string code, string reason, 
        string? transactionId, (string roomId, string transactionId)? room, CancellationToken cancellationToken)
    {
        var jsonContext = MatrixJsonSourceGenerationContext.Default.VerificationCancelRequest;

        // The body's transaction id names the verification, while txn below is only the send id.
        var contentReady = new VerificationCancelRequest
        {
            Code = code,
            Reason = reason,
            TransactionId = transactionId
        };

        string txn = Guid.NewGuid().ToString("N");
        await SendVerificationEvent(theirUserId, deviceId, VerificationCancelEventName,
            txn, contentReady, jsonContext, room, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Derives a 32-byte HMAC key from the MAC info, sender and receiver ids, transaction id and
    /// key id. The separator passed is empty, unlike the "|" used for the SAS bytes.
    /// </summary>
    static byte[] DeriveVerificationMacKey(byte[] sharedSecret, string senderUserId, string senderDeviceId, string receiverUserId,
        string receiverDeviceId, string transactionId, string keyIdOrKeyIdsLiteral)
    {
        return KeysGenerator.DeriveMacKey([
            MacInfo, senderUserId, senderDeviceId, receiverUserId, receiverDeviceId, transactionId, keyIdOrKeyIdsLiteral
        ], string.Empty, sharedSecret, 32);
    }

    bool? ShowEmojiSequence(byte[] sasBytes)
    {
        // The 6 SAS bytes split into exactly 8 six-bit indices (0–63). Only the first 7, covering
        // 42 bits, pick emoji.
        var sequence = SplitBy6Bits(sasBytes).Select(b => SasEmoji.EmojiTable[b]).Take(7).Select(e => (e.Name, e.Emoji)).ToArray();

        // Returns the dialog result unchanged: true for a match, false for a mismatch, null when
        // there was no answer.
        return controller.ChatInteractionService.ShowSasVerificationDialog(sequence);
    }

    /// <summary>
    /// Reads the bytes as a big-endian bit stream and outputs each 6 bits as one value. Leftover
    /// bits are padded with zeros on the right.
    /// </summary>
    public static byte[] SplitBy6Bits(byte[] input)
    {
        List<byte> output = new List<byte>();
        int buffer = 0;
        int bitsInBuffer = 0;

        foreach (byte b in input)
        {
            // Only the low bitsInBuffer + 6 bits are ever read, so high bits shifted out of the
            // int do no harm.
            buffer = (buffer << 8) | b;
            bitsInBuffer += 8;

            while (bitsInBuffer >= 6)
            {
                bitsInBuffer -= 6;
                // For input FF 00: the first byte gives 63 with 2 bits left over, and the second
                // gives 48 with 4 bits left.
                byte chunk = (byte)((buffer >> bitsInBuffer) & 0b111111);
                output.Add(chunk);
            }
        }

        // In the FF 00 example the 4 leftover zero bits become a final 0, so the output is [63,
        // 48, 0].
        if (bitsInBuffer > 0)
        {
            byte lastChunk = (byte)((buffer << (6 - bitsInBuffer)) & 0b111111);
            output.Add(lastChunk);
        }

        return output.ToArray();
    }
}
