/*
 * Deserializes Matrix events in two passes: the base event is read with the source-generated
 * context, then its raw content element is deserialized into a typed content object chosen by
 * event type. If the content's msgtype is a key verification type, that choice replaces the one
 * made by event type. When an event type has several candidate types they are tried in order, and
 * the first that deserializes wins. A content failure leaves MatrixContent null instead of failing
 * the whole event. Writing emits only the base event.
 */
using RenriVel.Accounts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace RenriVel.Protocols.Matrix;

/// <summary>
/// Custom JSON converter for Matrix event content that deserializes inline.
/// </summary>
internal class MatrixEventContentConverter : JsonConverter<MessageEvent>
{
	/// <summary>
	/// Maps Matrix event types to their corresponding content deserialization type info.
	/// </summary>
	private static IReadOnlyDictionary<string, JsonTypeInfo[]>? msgTypeContentMappings;
	/// <summary>
	/// Built on first access and cached; it is keyed by msgtype values, compared ordinally and so
	/// case-sensitively.
	/// </summary>
	private static IReadOnlyDictionary<string, JsonTypeInfo[]> MsgTypeContentMappings => msgTypeContentMappings ??=
		new Dictionary<string, JsonTypeInfo[]>(StringComparer.Ordinal)
		{
			// Key verification events (inside to_device encrypted events)
			["m.key.verification.request"] = [MatrixJsonSourceGenerationContext.Default.VerificationRequestContent],
			["m.key.verification.cancel"] = [MatrixJsonSourceGenerationContext.Default.VerificationCancelContent],
			["m.key.verification.start"] = [MatrixJsonSourceGenerationContext.Default.VerificationStartContent],
			["m.key.verification.key"] = [MatrixJsonSourceGenerationContext.Default.VerificationKeyContent],
			["m.key.verification.mac"] = [MatrixJsonSourceGenerationContext.Default.VerificationMacContent],
			["m.key.verification.done"] = [MatrixJsonSourceGenerationContext.Default.VerificationDoneContent],
		};

	private static IReadOnlyDictionary<string, JsonTypeInfo[]>? contentTypeMappings;
	/// <summary>
	/// Maps each event type to its candidate content types, in the order they are tried; an event
	/// type absent here gets null content.
	/// </summary>
	private static IReadOnlyDictionary<string, JsonTypeInfo[]> ContentTypeMappings => contentTypeMappings ??=
		new Dictionary<string, JsonTypeInfo[]>(StringComparer.Ordinal)
		{
			["m.room.message"] = [MatrixJsonSourceGenerationContext.Default.MessageContent],
			["m.reaction"] = [MatrixJsonSourceGenerationContext.Default.MessageReactionContent],
			["m.room.member"] = [MatrixJsonSourceGenerationContext.Default.RoomMemberContent],
			["m.room.name"] = [MatrixJsonSourceGenerationContext.Default.RoomNameMessageContent],
			["m.room.topic"] = [MatrixJsonSourceGenerationContext.Default.RoomTopicMessageContent],
			["m.room.canonical_alias"] = [MatrixJsonSourceGenerationContext.Default.CanonicalAliasMessageContent],
			["m.room.join_rules"] = [MatrixJsonSourceGenerationContext.Default.JoinRulesMessageContent],
			["m.room.redaction"] = [MatrixJsonSourceGenerationContext.Default.RedactionMessageContent],
			["m.room.create"] = [MatrixJsonSourceGenerationContext.Default.RoomCreateMessageContent],
			["m.room.guest_access"] = [MatrixJsonSourceGenerationContext.Default.GuestAccessMessageContent],
			// m.room.encrypted content shape depends on the algorithm: megolm uses EncryptedMessageContent,
			// m.olm.v1.curve25519-aes-sha2 (used inside to_device) uses ToDeviceEncryptedMessageContent
			["m.room.encrypted"] = [MatrixJsonSourceGenerationContext.Default.EncryptedMessageContent, MatrixJsonSourceGenerationContext.Default.ToDeviceEncryptedMessageContent],
			["m.room.power_levels"] = [MatrixJsonSourceGenerationContext.Default.RoomPermissionsContent],
			["m.space.parent"] = [MatrixJsonSourceGenerationContext.Default.SpaceParentContent],
			["m.room.history_visibility"] = [MatrixJsonSourceGenerationContext.Default.HistoryVisibilityContent],
			["m.typing"] = [MatrixJsonSourceGenerationContext.Default.RoomTypingContent],
			["m.receipt"] = [MatrixJsonSourceGenerationContext.Default.RoomsReceiptContent],
			["m.room.encryption"] = [MatrixJsonSourceGenerationContext.Default.RoomEncryptionContent],
			["m.space.child"] = [MatrixJsonSourceGenerationContext.Default.SpaceChildContent],
			["m.marked_unread"] = [MatrixJsonSourceGenerationContext.Default.MarkedUnreadContent],
			["m.fully_read"] = [MatrixJsonSourceGenerationContext.Default.FullyReadContent],
			["m.room.bot.options"] = [MatrixJsonSourceGenerationContext.Default.BotOptionsContent],
			["m.room.avatar"] = [MatrixJsonSourceGenerationContext.Default.RoomAvatarContent],
			["m.room.related_groups"] = [MatrixJsonSourceGenerationContext.Default.RoomRelatedGroupsContent],
			["m.room.server_acl"] = [MatrixJsonSourceGenerationContext.Default.ServerPermissionsContent],

			// Key verification events (inside to_device encrypted events)
			["m.key.verification.request"] = [MatrixJsonSourceGenerationContext.Default.VerificationRequestContent],
			["m.key.verification.ready"] = [MatrixJsonSourceGenerationContext.Default.VerificationReadyContent],
			["m.key.verification.cancel"] = [MatrixJsonSourceGenerationContext.Default.VerificationCancelContent],
			["m.key.verification.start"] = [MatrixJsonSourceGenerationContext.Default.VerificationStartContent],
			["m.key.verification.key"] = [MatrixJsonSourceGenerationContext.Default.VerificationKeyContent],
			["m.key.verification.mac"] = [MatrixJsonSourceGenerationContext.Default.VerificationMacContent],
			["m.key.verification.done"] = [MatrixJsonSourceGenerationContext.Default.VerificationDoneContent],

			// Key sharing events (inside to_device/decrypted events)
			["m.room_key"] = [MatrixJsonSourceGenerationContext.Default.RoomKeyContent],
			["m.forwarded_room_key"] = [MatrixJsonSourceGenerationContext.Default.ForwardedRoomKeyContent],
			["m.secret.send"] = [MatrixJsonSourceGenerationContext.Default.SecretSendContent],
		};

	/// <summary>
	/// Reads and deserializes a Matrix event with polymorphic content.
	/// </summary>
	public override MessageEvent Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
	{
		// Deserialize the base message event
		var messageEvent = JsonSerializer.Deserialize(ref reader, MatrixJsonSourceGenerationContext.Default.MessageEventConverter);
		// A JSON null token makes Deserialize return null, which is passed through as the result.
		if (messageEvent == null)
			return messageEvent!;

		// The out exception can be non-null even when content was found, if an earlier candidate
		// threw before a later one succeeded.
		messageEvent.MatrixContent = DeserializeMatrixContent(messageEvent, out var deserializationException);
		LogDeserializationFailure(messageEvent, deserializationException);
		return messageEvent;
	}

	/// <summary>
	/// Deserializes the Matrix content for a message event.
	/// </summary>
	private static IMatrixContent? DeserializeMatrixContent(MessageEvent evt, out Exception? exception)
	{
		exception = null;

		// An event with no type, with empty content (see IsEmptyElement) or with an unmapped type
		// keeps null content, and no deserialization is attempted.
		if (evt.Type == null
			|| IsEmptyElement(evt.Content)
			|| !ContentTypeMappings.TryGetValue(evt.Type, out var types))
		{
			return null;
		}

		// Some event types (e.g. m.room.message) have content whose JSON shape depends on the msgtype field
		if (evt.Content.TryGetProperty("msgtype", out var msgtypeEl)
			&& msgtypeEl.GetString() is { } msgtype
			&& MsgTypeContentMappings.TryGetValue(msgtype, out var msgtypeTypes))
		{
			// Example: an m.room.message whose msgtype is m.key.verification.request is read as
			// VerificationRequestContent instead of MessageContent.
			types = msgtypeTypes;
		}

		// Try each type until one succeeds
		foreach (var type in types)
		{
			// For m.room.encrypted, EncryptedMessageContent is tried before
			// ToDeviceEncryptedMessageContent, and the first that does not throw is returned.
			try
			{
				return (IMatrixContent?)JsonSerializer.Deserialize(evt.Content, type);
			}
			catch (Exception ex)
			{
				// Only the last failure is kept, since each one overwrites the previous; it is
				// tagged with the event type and raw content for diagnostics.
				exception = ex;
				exception.Data["MatrixEventType"] = evt.Type;
				exception.Data["MatrixEventContent"] = evt.Content.ToString() ?? string.Empty;
			}
		}

		// Reached only when every candidate type threw.
		return null;
	}

	private static void LogDeserializationFailure(MessageEvent evt, Exception? exception)
	{
	}

	private static bool IsEmptyElement(JsonElement el)
	{
		// Undefined, null, {}, [] and whitespace-only strings count as empty, while numbers and
		// booleans count as present. Example: an m.room.redaction with content {} gets null
		// content.
		return el.ValueKind switch
		{
			JsonValueKind.Undefined or JsonValueKind.Null => true,
			JsonValueKind.Object => !el.EnumerateObject().Any(),
			JsonValueKind.Array => !el.EnumerateArray().Any(),
			JsonValueKind.String => string.IsNullOrWhiteSpace(el.GetString()),
			_ => false,
		};
	}

	/// <summary>
	/// Writes a Matrix event to JSON.
	/// </summary>
	public override void Write(Utf8JsonWriter writer, MessageEvent value, JsonSerializerOptions options)
	{
		// Serialize only the base part; MatrixContent is ignored because it's set in Read.
		JsonSerializer.Serialize(writer, value, MatrixJsonSourceGenerationContext.Default.MessageEvent);
	}
}
