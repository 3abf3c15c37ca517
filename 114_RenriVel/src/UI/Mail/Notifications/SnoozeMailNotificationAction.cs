/*
 * A snooze action that carries one snooze option. Data serializes only the option through the
 * source-generated context, while SerializableData pairs it with Name to form the stored entry.
 * Equality and hashing use both Name and the option.
 */
using RenriVel.QuickActions;
using RenriVel.QuickActions.Resources;
using static RenriVel.Reminders.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenriVel.UI.Mail.Notifications;

/// <summary>
/// Notification action that snoozes the mail by the chosen snooze option.
/// </summary>
public class SnoozeMailNotificationAction : MailNotificationAction
{
	public SnoozeMailNotificationAction(SnoozeOptions snooze)
	{
		Snooze = snooze;
	}

	/// <summary>
	/// Writes the option by its enum name rather than its number.
	/// </summary>
	[JsonConverter(typeof(JsonStringEnumConverter<SnoozeOptions>))]
	public SnoozeOptions Snooze { get; }

	public override string Name => "Snooze";

	public override ActionType? ActionType => QuickActions.ActionType.Snooze;

	public override string FullTitle => Base.ActionSnooze;

	public override string? Subtitle => Snooze.GetSnoozeText();

	/// <summary>
	/// Only the Snooze property goes into this JSON; Name is left out.
	/// </summary>
	public override string Data => JsonSerializer.Serialize(new DataDTO(Snooze), MailNotificationJsonSourceGenerationContext.Default.SnoozeMailNotificationAction_DataDTO);

	internal override IMailNotificationActionDTO SerializableData => new DTO(Name, Snooze);

	/// <summary>
	/// Beside another snooze action the option tells the two apart; otherwise the plain title is
	/// used.
	/// </summary>
	public override string GetShortButtonTitle(IEnumerable<MailNotificationAction> other)
		=> other.Any(a => a is SnoozeMailNotificationAction) ? Subtitle ?? FullTitle : FullTitle;

	public override bool Equals(MailNotificationAction? other)
		=> other?.Name == Name && other is SnoozeMailNotificationAction a && a.Snooze == Snooze;

	public override int GetHashCode()
		=> HashCode.Combine(Name, Snooze);

	/// <summary>
	/// Derives from DataDTO, so the stored entry holds Snooze and adds Name beside it.
	/// </summary>
	internal class DTO(string name, SnoozeOptions snooze) : DataDTO(snooze), IMailNotificationActionDTO
	{
		public string Name { get; } = name;
	}

	internal class DataDTO
	{
		/// <summary>
		/// The deserializer sets the get-only Snooze through this constructor, matching the
		/// parameter to the property by name.
		/// </summary>
		[JsonConstructor]
		public DataDTO(SnoozeOptions snooze)
		{
			Snooze = snooze;
		}

		[JsonConverter(typeof(JsonStringEnumConverter<SnoozeOptions>))]
		public SnoozeOptions Snooze { get; }
	}
}
