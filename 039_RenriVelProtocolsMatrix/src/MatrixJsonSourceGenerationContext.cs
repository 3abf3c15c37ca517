/*
 * Declares, for the System.Text.Json source generator, the types the Matrix client serializes, so
 * that their metadata is produced at build time instead of through reflection. The options
 * attribute registers MatrixEventContentConverter and RoomStateEventsResponseConverter for the
 * generated Default context. JsonElement is listed so that untyped members such as failures and
 * push actions can be read. The dictionary and MessageEvent[] entries are given the explicit
 * property names DictionaryOfLists and RoomStateResponse. RequiredByCode gathers the trimmer flags
 * for public constructors and properties. CanonicalDefault is a second instance of the same
 * context with compact, relaxed-escaping, null-omitting options.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using RenriVel.Protocols.Matrix.Encryption;

namespace RenriVel.Protocols.Matrix;

/// <summary>
/// The JSON contract of the Matrix client: every shape it reads or writes (the source generator writes the
/// rest). MessageEvent goes through MatrixEventContentConverter, which reads the event as
/// MessageEventConverter and then its typed content; a room's state list through its converter.
/// </summary>
[JsonSourceGenerationOptions(Converters = [typeof(MatrixEventContentConverter), typeof(RoomStateEventsResponseConverter)])]
[JsonSerializable(typeof(BackupSessionData))]
[JsonSerializable(typeof(BotOptionsContent))]
[JsonSerializable(typeof(CanonicalAliasMessageContent))]
[JsonSerializable(typeof(ClaimOneTimeKeyRequest))]
[JsonSerializable(typeof(ClaimOneTimeKeyResponse))]
[JsonSerializable(typeof(CreateRoomResponse))]
[JsonSerializable(typeof(DeviceKeys))]
[JsonSerializable(typeof(EncryptedMessageContent))]
[JsonSerializable(typeof(EncryptionKeys))]
[JsonSerializable(typeof(EventCreatedResponse))]
[JsonSerializable(typeof(FallbackKey))]
[JsonSerializable(typeof(ForwardedRoomKeyContent))]
[JsonSerializable(typeof(FullyReadContent))]
[JsonSerializable(typeof(GuestAccessMessageContent))]
[JsonSerializable(typeof(HistoryVisibilityContent))]
[JsonSerializable(typeof(JoinRulesMessageContent))]
[JsonSerializable(typeof(JoinedRoomsResponse))]
[JsonSerializable(typeof(KeysQueryRequest))]
[JsonSerializable(typeof(KeysQueryResponse))]
[JsonSerializable(typeof(LoginRequest))]
[JsonSerializable(typeof(LoginResponse))]
[JsonSerializable(typeof(MarkedUnreadContent))]
[JsonSerializable(typeof(MatrixErrorResponse))]
[JsonSerializable(typeof(MediaConfigResponse))]
[JsonSerializable(typeof(MessageAnnotationsResponse))]
[JsonSerializable(typeof(MessageContent))]
[JsonSerializable(typeof(MessageEvent))]
[JsonSerializable(typeof(MessageEventConverter))]
[JsonSerializable(typeof(MessageReactionContent))]
[JsonSerializable(typeof(OneTimeKey))]
[JsonSerializable(typeof(PostEventResponse))]
[JsonSerializable(typeof(PublicRoomsRequest))]
[JsonSerializable(typeof(PublicRoomsResponse))]
[JsonSerializable(typeof(PushRule))]
[JsonSerializable(typeof(PushRulesContent))]
[JsonSerializable(typeof(RedactionMessageContent))]
[JsonSerializable(typeof(Relations))]
[JsonSerializable(typeof(RoomAvatarContent))]
[JsonSerializable(typeof(RoomCreateMessageContent))]
[JsonSerializable(typeof(RoomEncryptionContent))]
[JsonSerializable(typeof(RoomKeyContent))]
[JsonSerializable(typeof(RoomKeysResponse))]
[JsonSerializable(typeof(RoomKeysVersionResponse))]
[JsonSerializable(typeof(RoomMemberContent))]
[JsonSerializable(typeof(RoomMembersResponse))]
[JsonSerializable(typeof(RoomMessageContextResponse))]
[JsonSerializable(typeof(RoomMessagesResponse))]
[JsonSerializable(typeof(RoomNameMessageContent))]
[JsonSerializable(typeof(RoomPermissionsContent))]
[JsonSerializable(typeof(RoomRelatedGroupsContent))]
[JsonSerializable(typeof(RoomSessionsResponse))]
[JsonSerializable(typeof(RoomStateEventResponse))]
[JsonSerializable(typeof(RoomStateEventsResponse))]
[JsonSerializable(typeof(RoomTopicMessageContent))]
[JsonSerializable(typeof(RoomTypingContent))]
[JsonSerializable(typeof(RoomsReceiptContent))]
[JsonSerializable(typeof(SecretRequest))]
[JsonSerializable(typeof(SecretSendContent))]
[JsonSerializable(typeof(SecretStorageDefaultKeyResponse))]
[JsonSerializable(typeof(SecretStorageKeyResponse))]
[JsonSerializable(typeof(SecretStorageKeysResponse))]
[JsonSerializable(typeof(SenderDeviceKeys))]
[JsonSerializable(typeof(ServerPermissionsContent))]
[JsonSerializable(typeof(SpaceChildContent))]
[JsonSerializable(typeof(SpaceParentContent))]
[JsonSerializable(typeof(SyncResponse))]
[JsonSerializable(typeof(ThreadRepliesResponse))]
[JsonSerializable(typeof(ToDeviceEncryptedMessageContent))]
[JsonSerializable(typeof(ToDeviceRoomKeysRequest))]
[JsonSerializable(typeof(UploadFileResponse))]
[JsonSerializable(typeof(UploadKeysResponse))]
[JsonSerializable(typeof(UserDirectChannelsResponse))]
[JsonSerializable(typeof(UserProfileResponse))]
[JsonSerializable(typeof(UserSearchResponse))]
[JsonSerializable(typeof(VerificationAcceptRequest))]
[JsonSerializable(typeof(VerificationCancelContent))]
[JsonSerializable(typeof(VerificationCancelRequest))]
[JsonSerializable(typeof(VerificationDoneContent))]
[JsonSerializable(typeof(VerificationDoneRequest))]
[JsonSerializable(typeof(VerificationKeyContent))]
[JsonSerializable(typeof(VerificationKeyRequest))]
[JsonSerializable(typeof(VerificationMacContent))]
[JsonSerializable(typeof(VerificationMacRequest))]
[JsonSerializable(typeof(VerificationReadyContent))]
[JsonSerializable(typeof(VerificationReadyRequest))]
[JsonSerializable(typeof(VerificationRequestContent))]
[JsonSerializable(typeof(VerificationStartContent))]
[JsonSerializable(typeof(WhoAmIResponse))]
[JsonSerializable(typeof(JsonElement))]
[JsonSerializable(typeof(Dictionary<string, List<string>>), TypeInfoPropertyName = "DictionaryOfLists")]
[JsonSerializable(typeof(MessageEvent[]), TypeInfoPropertyName = "RoomStateResponse")]
internal partial class MatrixJsonSourceGenerationContext : JsonSerializerContext
{
    /// <summary>
    /// What deserializing a type through this context needs kept by a trimmer.
    /// </summary>
    public const DynamicallyAccessedMemberTypes RequiredByCode =
        DynamicallyAccessedMemberTypes.PublicConstructors | DynamicallyAccessedMemberTypes.PublicProperties;

    // This is null until CanonicalDefault is first read; that read builds the context, and later
    // reads return the stored instance. Options passed to a context's constructor do not pick up
    // the converters from its JsonSourceGenerationOptions attribute, so the options built there
    // list both converters again. Without them, this context would handle MessageEvent and
    // room-state lists differently from Default.
    private static MatrixJsonSourceGenerationContext? canonicalDefault;

    /// <summary>
    /// For JSON that is signed or hashed (canonical JSON): compact, with characters left unescaped where JSON
    /// allows it, and absent values left out.
    /// </summary>
    public static MatrixJsonSourceGenerationContext CanonicalDefault => canonicalDefault ??= new(new JsonSerializerOptions
    {
        Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
        WriteIndented = false,
        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
        Converters = { new MatrixEventContentConverter(), new RoomStateEventsResponseConverter() }
    });
}
