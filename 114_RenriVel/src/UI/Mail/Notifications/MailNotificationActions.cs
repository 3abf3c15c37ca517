using RenriVel.QuickActions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenriVel.UI.Mail.Notifications;

/// <summary>
/// The notification actions that need no data of their own (SimpleMailNotificationAction) and
/// those a notification offers when nothing else is configured.
/// </summary>
public static class MailNotificationActions
{
	private static readonly HashSet<string> SimpleActions = new(new[]
	{
		ActionType.CreateReply, ActionType.CreateReplyAll, ActionType.CreateForward,
		ActionType.Archive, ActionType.Delete, ActionType.DeletePermanently,
		ActionType.Flag, ActionType.Unflag, ActionType.Pin, ActionType.Unpin,
		ActionType.MarkAsRead, ActionType.MarkAsUnread,
		ActionType.SetWatchForReply, ActionType.SetWatchForNotReplied,
	}.Select(a => a.ToString()), StringComparer.Ordinal);

	/// <summary>
	/// Offered on a new-mail notification when no actions are configured.
	/// </summary>
	public static readonly IReadOnlyList<string> DEFAULT_ACTIONS = new[]
	{
		nameof(ActionType.MarkAsRead), nameof(ActionType.Flag), nameof(ActionType.Archive), nameof(ActionType.Delete),
	};

	public static bool IsSimpleMailAction(string name) => SimpleActions.Contains(name);
}
