/*
 * Notification action identified only by a name, normally an ActionType member name. Its title
 * comes from the quick-action resources, it has no payload, and its stored form is a DTO that
 * carries just the name.
 */
using RenriVel.QuickActions;
using RenriVel.QuickActions.Resources;
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenriVel.UI.Mail.Notifications;

/// <summary>
/// A notification action that needs no data: only its name, which is the name of the quick action
/// it runs.
/// </summary>
public class SimpleMailNotificationAction : MailNotificationAction
{
	public SimpleMailNotificationAction(string name)
	{
		Name = name;
	}

	/// <summary>
	/// ToString of the enum gives the member name, so the ActionType property parses that name back
	/// to the same type.
	/// </summary>
	public SimpleMailNotificationAction(ActionType type)
		: this(type.ToString())
	{
	}

	public override string Name { get; }

	/// <summary>
	/// A name that does not parse as an ActionType gives null, and FullTitle then falls back to the
	/// raw name.
	/// </summary>
	public override ActionType? ActionType => Enum.TryParse(Name, out ActionType type) ? type : null;

	public override string FullTitle => ActionType switch
	{
		QuickActions.ActionType.CreateReply => Base.ActionCreateReply,
		QuickActions.ActionType.CreateReplyAll => Base.ActionCreateReplyAll,
		QuickActions.ActionType.CreateForward => Base.ActionCreateForward,
		QuickActions.ActionType.Archive => Base.ActionArchive,
		QuickActions.ActionType.Delete => Base.ActionDelete,
		QuickActions.ActionType.DeletePermanently => Base.ActionDeleteParmanently,
		QuickActions.ActionType.Flag => Base.ActionFlag,
		QuickActions.ActionType.Unflag => Base.ActionUnflag,
		QuickActions.ActionType.Pin => Base.ActionPin,
		QuickActions.ActionType.Unpin => Base.ActionUnpin,
		QuickActions.ActionType.MarkAsRead => Base.ActionMarkAsRead,
		QuickActions.ActionType.MarkAsUnread => Base.ActionMarkAsUnread,
		QuickActions.ActionType.SetWatchForReply => Base.ActionSetWatchForReply,
		QuickActions.ActionType.SetWatchForNotReplied => Base.ActionSetWatchForNotReplied,
		_ => Name
	};

	public override string? Subtitle => null;

	/// <summary>
	/// A simple action has no payload.
	/// </summary>
	public override string Data => string.Empty;

	internal override IMailNotificationActionDTO SerializableData => new DTO(Name);

	public override string GetShortButtonTitle(IEnumerable<MailNotificationAction> other) => FullTitle;

	/// <summary>
	/// Equality is by ordinal name among simple actions, which matches GetHashCode hashing only the
	/// name.
	/// </summary>
	public override bool Equals(MailNotificationAction? other)
		=> other is SimpleMailNotificationAction && other.Name == Name;

	public override int GetHashCode() => Name.GetHashCode();

	internal class DTO : IMailNotificationActionDTO
	{
		/// <summary>
		/// Lets System.Text.Json build the DTO by passing the stored name property to this
		/// parameter.
		/// </summary>
		[JsonConstructor]
		public DTO(string name)
		{
			Name = name;
		}

		public string Name { get; }
	}
}
