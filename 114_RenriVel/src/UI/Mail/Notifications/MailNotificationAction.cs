/*
 * Compares mail notification actions by content and converts action data to and from JSON. The
 * comparer matches move-to-spam actions by Type and custom actions by title plus their nested
 * actions, and falls back to object.Equals for everything else. The converter reads one JSON value
 * into an element, chooses a DTO type from its string "Name" property, and deserializes it through
 * source-generated type info. Unknown names, malformed objects and swallowed exceptions produce
 * null instead of an error.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text.Json.Serialization;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using RenriVel.Mail;
using System.Runtime.InteropServices;

namespace RenriVel.UI.Mail.Notifications;

public class FullyEqualsMailNotificationActionEqualityComparer : IEqualityComparer<MailNotificationAction>
{
	public static FullyEqualsMailNotificationActionEqualityComparer Instance { get; } = new FullyEqualsMailNotificationActionEqualityComparer();

	public bool Equals(MailNotificationAction x, MailNotificationAction y)
	{
		if (x is MoveToSpamMailNotificationAction a1 && y is MoveToSpamMailNotificationAction a2)
		{
			return a1.Type == a2.Type;
		}

		if (x is CustomMailNotificationAction c1 && y is CustomMailNotificationAction c2)
		{
			// Nested actions are compared in order with this same comparer, so custom actions
			// inside custom actions are compared recursively.
			return c1.Title == c2.Title && c1.Actions.SequenceEqual(c2.Actions, Instance);
		}

		return object.Equals(x, y);
	}

	public int GetHashCode([DisallowNull] MailNotificationAction obj)
	{
		// Uses the action's own hash code and does not combine Type, Title or nested actions.
		return obj.GetHashCode();
	}
}

public class MailNotificationActionDataJsonConverter : JsonConverter<IMailNotificationActionData>
{
	public static MailNotificationActionDataJsonConverter Instance { get; } = new MailNotificationActionDataJsonConverter();

	public override IMailNotificationActionData Read(scoped ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
	{
		// TryParseValue consumes the reader's whole current value; a value it cannot parse returns
		// null.
		if (JsonElement.TryParseValue(ref reader, out JsonElement? element) && element is JsonElement e)
		{
			return Deserialize(e);
		}

		return null;
	}

	public static IMailNotificationActionData Deserialize(in JsonElement e)
	{
		if (e.ValueKind == JsonValueKind.Object
			&& e.TryGetProperty("Name", out JsonElement nameElement)
			&& nameElement.ValueKind == JsonValueKind.String
			&& nameElement.GetString() is string name)
		{
			return DeserializeDTO(in e, name);
		}

		return null;
	}

	private static IMailNotificationActionDTO DeserializeDTO(in JsonElement e, string name)
	{
		// Simple action names are checked before the switch and become a DTO that carries only the
		// name.
		if (MailNotificationActions.IsSimpleMailAction(name))
		{
			return new SimpleMailNotificationAction.DTO(name);
		}

		// An arm matches only when its deserialization succeeds, so a failure falls through to the
		// discard arm and returns null. Tag also needs a non-empty Tags array. MoveToFolder and
		// CopyToFolder share the folder DTO type.
		return name switch
		{
			"MoveToJunk" when TryDeserialize(in e, MailNotificationJsonSourceGenerationContext.Default.MoveToSpamMailNotificationAction_DTO, out var value) => value,
			"Snooze" when TryDeserialize(in e, MailNotificationJsonSourceGenerationContext.Default.SnoozeMailNotificationAction_DTO, out var value) => value,
			"Tag" when TryDeserialize(in e, MailNotificationJsonSourceGenerationContext.Default.TagMailNotificationAction_DTO, out var value) && value.Tags != null && value.Tags.Length > 0 => value,
			"AddNote" when TryDeserialize(in e, MailNotificationJsonSourceGenerationContext.Default.AddNoteMailNotificationAction_DTO, out var value) => value,
			"MoveToFolder" when TryDeserialize(in e, MailNotificationJsonSourceGenerationContext.Default.FolderMailNotificationAction_DTO, out var value) => value,
			"CopyToFolder" when TryDeserialize(in e, MailNotificationJsonSourceGenerationContext.Default.FolderMailNotificationAction_DTO, out var value) => value,
			"Custom" when TryDeserializeCustom(in e, out var value) => value,
			_ => null
		};
	}

	private static bool TryDeserialize<T>(in JsonElement jsonElement, JsonTypeInfo<T> typeInfo, [NotNullWhen(true)] out T value)
	{
		try
		{
			value = JsonSerializer.Deserialize(jsonElement, typeInfo);
			// A JSON null literal deserializes to null and counts as failure.
			return value != null;
		}
		catch
		{

		}

		// Reached only after the deserializer threw and the exception was swallowed.
		value = default;
		return false;
	}

	private static bool TryDeserializeCustom(in JsonElement jsonElement, [NotNullWhen(true)] out CustomMailNotificationAction.DTO value)
	{
		try
		{
			if (jsonElement.TryGetProperty("Title", out JsonElement titleElement)
				&& titleElement.ValueKind == JsonValueKind.String
				&& titleElement.GetString() is string title
				&& jsonElement.TryGetProperty("Actions", out JsonElement actionsElement)
				&& actionsElement.ValueKind == JsonValueKind.Array)
			{
				List<IMailNotificationActionDTO> list = [];
				var enumerator = actionsElement.EnumerateArray();

				while (enumerator.MoveNext())
				{
					var item = enumerator.Current;

					// A single bad item rejects the whole custom action and is not skipped. For
					// example, in [{"Name":"Snooze"},42] the item 42 is not an object, so the
					// method returns false.
					if (item.ValueKind != JsonValueKind.Object
						|| !item.TryGetProperty("Name", out JsonElement nameElement)
						|| nameElement.ValueKind != JsonValueKind.String
						|| nameElement.GetString() is not string name)
					{
						value = null;
						return false;
					}

					// Recursing through DeserializeDTO lets a Custom action contain further Custom
					// actions.
					if (DeserializeDTO(in item, name) is not IMailNotificationActionDTO actionDto)
					{
						value = null;
						return false;
					}

					list.Add(actionDto);
				}

				// An empty Actions array is rejected, so a custom action always has at least one
				// action.
				if (list.Count == 0)
				{
					value = null;
					return false;
				}

				// The name is fixed to "Custom"; the title and the actions come from the JSON.
				value = new CustomMailNotificationAction.DTO("Custom", title, list);
				return true;
			}
		}
		catch
		{

		}

		value = null;
		return false;
	}

	public override void Write(Utf8JsonWriter writer, IMailNotificationActionData value, JsonSerializerOptions options)
	{
		// The supplied options are ignored, and serialization uses the source-generated
		// IMailNotificationActionDTO metadata.
		JsonSerializer.Serialize(writer, value, MailNotificationJsonSourceGenerationContext.Default.IMailNotificationActionDTO);
	}
}
