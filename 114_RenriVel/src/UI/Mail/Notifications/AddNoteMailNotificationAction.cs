/*
 * Describes a notification action of type AddNote that carries note text, an OpenForm flag and an
 * AddNoteActionExistingNote value. The values are passed in directly or copied from
 * AddNoteQuickActionData. They are written out in two forms: Data holds JSON of the three values
 * alone, and SerializableData wraps the same values together with the action name.
 */
using RenriVel.Mail;
using RenriVel.QuickActions;
using RenriVel.QuickActions.Resources;
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenriVel.UI.Mail.Notifications;

public class AddNoteMailNotificationAction : MailNotificationAction
{
	public AddNoteMailNotificationAction(string text, bool openForm, AddNoteActionExistingNote existing)
	{
		Text = text;
		OpenForm = openForm;
		Existing = existing;
	}
	/// <summary>
	/// Copies all three values from the quick-action data, so this action carries the same settings
	/// as the quick action it was built from.
	/// </summary>
	public AddNoteMailNotificationAction(AddNoteQuickActionData data)
		: this(data.Text, data.OpenForm, data.Existing)
	{
	}

	public override string Name => "AddNote";

	public override ActionType? ActionType => QuickActions.ActionType.AddNote;

	public override string FullTitle => Base.ActionAddNote;

	public override string? Subtitle => null;

	public string Text { get; }
	public bool OpenForm { get; }
	public AddNoteActionExistingNote Existing { get; }

	/// <summary>
	/// Writes only the three values, with no name. The converter on DataDTO writes Existing as its
	/// enum member name rather than its number.
	/// </summary>
	public override string Data => JsonSerializer.Serialize(new DataDTO(Text, OpenForm, Existing), MailNotificationJsonSourceGenerationContext.Default.AddNoteMailNotificationAction_DataDTO);
	/// <summary>
	/// Unlike Data, this DTO also records Name, which identifies the kind of action the values
	/// belong to.
	/// </summary>
	internal override IMailNotificationActionDTO SerializableData => new DTO(Name, Text, OpenForm, Existing);

	public override string GetShortButtonTitle(IEnumerable<MailNotificationAction> other)
		=> FullTitle;
	/// <summary>
	/// Returns true only for another AddNote action with the same text, flag and existing-note
	/// value. A null other yields false, because null never equals "AddNote".
	/// </summary>
	public override bool Equals(MailNotificationAction? other)
	   => other?.Name == Name && other is AddNoteMailNotificationAction a && Text == a.Text && OpenForm == a.OpenForm && Existing == a.Existing;

	public override int GetHashCode()
		=> HashCode.Combine(Name, Text, OpenForm, Existing);

	/// <summary>
	/// Adds the action name to the data fields and implements the DTO interface that
	/// SerializableData returns.
	/// </summary>
	internal class DTO(string name, string text, bool openForm, AddNoteActionExistingNote existing) : DataDTO(text, openForm, existing), IMailNotificationActionDTO
	{
		public string Name => name;
	}
	internal class DataDTO
	{
		/// <summary>
		/// Lets the deserializer build this read-only type through its constructor, with parameters
		/// matched to the properties.
		/// </summary>
		[JsonConstructor]
		public DataDTO(string text, bool openForm, AddNoteActionExistingNote existing)
		{
			Text = text;
			OpenForm = openForm;
			Existing = existing;
		}

		public string Text { get; }
		public bool OpenForm { get; }
		[JsonConverter(typeof(JsonStringEnumConverter<AddNoteActionExistingNote>))]
		public AddNoteActionExistingNote Existing { get; }
	}
}
