/*
 * Describes a move-to-junk notification action in one of three MoveToSpamType variants: JustMove,
 * MoveAndBlacklistEmail or MoveAndBlacklistDomain. The variant selects the localized title and
 * subtitle and is serialized by its name. Equality ignores the variant, so any two junk actions
 * count as equal and hash alike. The short button title switches to the variant's full title only
 * when a junk action appears among the others.
 */
using RenriVel.Mail;
using RenriVel.QuickActions;
using RenriVel.QuickActions.Resources;
using RenriVel.UI.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenriVel.UI.Mail.Notifications;

public class MoveToSpamMailNotificationAction : MailNotificationAction
{
	public MoveToSpamMailNotificationAction(MoveToSpamCommand.MoveToSpamType type)
	{
		Type = type;
	}

	public override ActionType? ActionType => QuickActions.ActionType.MoveToJunk;

	/// <summary>
	/// The converter writes the enum as its member name, not its number.
	/// </summary>
	[JsonConverter(typeof(JsonStringEnumConverter<MoveToSpamCommand.MoveToSpamType>))]
	public MoveToSpamCommand.MoveToSpamType Type { get; }

	public override string Name => "MoveToJunk";

	public override string FullTitle
	{
		get
		{
			// Any value outside the three named members, such as an integer cast to the enum,
			// throws instead of returning a title.
			return Type switch
			{
				MoveToSpamCommand.MoveToSpamType.JustMove => Base.ActionMoveToJunk,
				MoveToSpamCommand.MoveToSpamType.MoveAndBlacklistEmail => Base.ActionMoveToJunkBlacklistEmail,
				MoveToSpamCommand.MoveToSpamType.MoveAndBlacklistDomain => Base.ActionMoveToJunkBlacklistDomain,
				_ => throw new InvalidOperationException()
			};
		}
	}
	public override string? Subtitle
	{
		get
		{
			// JustMove has no subtitle. The two blacklist variants reuse their full title as the
			// subtitle.
			return Type switch
			{
				MoveToSpamCommand.MoveToSpamType.JustMove => null,
				MoveToSpamCommand.MoveToSpamType.MoveAndBlacklistEmail => Base.ActionMoveToJunkBlacklistEmail,
				MoveToSpamCommand.MoveToSpamType.MoveAndBlacklistDomain => Base.ActionMoveToJunkBlacklistDomain,
				_ => throw new InvalidOperationException()
			};
		}
	}

	public override string Data => JsonSerializer.Serialize(new DataDTO(Type), MailNotificationJsonSourceGenerationContext.Default.MoveToSpamMailNotificationAction_DataDTO);
	internal override IMailNotificationActionDTO SerializableData => new DTO(Name, Type);
	/// <summary>
	/// When another junk action is present, the plain junk label cannot tell the buttons apart, so
	/// the variant title is used. If other includes this action itself, the result is always the
	/// full title.
	/// </summary>
	public override string GetShortButtonTitle(IEnumerable<MailNotificationAction> other)
		=> other.Any(a => a is MoveToSpamMailNotificationAction) ? FullTitle : Base.ActionMoveToJunk;
	/// <summary>
	/// Type is not compared, so JustMove and MoveAndBlacklistDomain actions are equal. GetHashCode
	/// hashes only Name to stay consistent with this.
	/// </summary>
	public override bool Equals(MailNotificationAction? other)
	   => other?.Name == Name && other is MoveToSpamMailNotificationAction;

	public override int GetHashCode()
		=> Name.GetHashCode();

	internal class DTO(string name, MoveToSpamCommand.MoveToSpamType type) : DataDTO(type), IMailNotificationActionDTO
	{
		public string Name { get; } = name;
	}
	internal class DataDTO
	{
		[JsonConstructor]
		public DataDTO(MoveToSpamCommand.MoveToSpamType type)
		{
			Type = type;
		}
		/// <summary>
		/// Makes the variant in Data appear by name and be read back from that name.
		/// </summary>
		[JsonConverter(typeof(JsonStringEnumConverter<MoveToSpamCommand.MoveToSpamType>))]
		public MoveToSpamCommand.MoveToSpamType Type { get; }
	}
}
