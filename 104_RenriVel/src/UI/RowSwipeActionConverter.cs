/*
 * Maps the mail, notes and tasks swipe settings onto the single RowSwipeAction set used by rows,
 * with any value not listed in a switch becoming RowSwipeAction.Disabled. Each Try variant calls
 * the matching Get and succeeds only when the result is not Disabled, so Disabled doubles as "no
 * action".
 */
using System.Diagnostics.CodeAnalysis;
using RenriVel.Settings;

namespace RenriVel.UI;

public static class RowSwipeActionConverter
{
	public static RowSwipeAction GetRowSwipeAction(MailSwipeAction action)
	{
		return action switch
		{
			MailSwipeAction.Flag => RowSwipeAction.Flag,
			MailSwipeAction.Archive => RowSwipeAction.Archive,
			MailSwipeAction.Delete => RowSwipeAction.Delete,
			MailSwipeAction.MoveToJunk => RowSwipeAction.MoveToJunk,
			MailSwipeAction.MarkAsRead => RowSwipeAction.MarkAsRead,
			MailSwipeAction.MarkAsUnread => RowSwipeAction.MarkAsUnread,
			MailSwipeAction.Snooze => RowSwipeAction.Snooze,
			_ => RowSwipeAction.Disabled
		};
	}

	/// <summary>
	/// result is assigned even when false is returned and then holds Disabled, so callers may read
	/// it either way.
	/// </summary>
	public static bool TryGetRowSwipeAction(MailSwipeAction action, out RowSwipeAction result)
	{
		result = GetRowSwipeAction(action);
		return result != RowSwipeAction.Disabled;
	}

	/// <summary>
	/// Notes map only Delete and Forward; every other value yields Disabled.
	/// </summary>
	public static RowSwipeAction GetRowSwipeAction(NotesSwipeAction action)
	{
		return action switch
		{
			NotesSwipeAction.Delete => RowSwipeAction.Delete,
			NotesSwipeAction.Forward => RowSwipeAction.Forward,
			_ => RowSwipeAction.Disabled
		};
	}

	public static bool TryGetRowSwipeAction(NotesSwipeAction action, out RowSwipeAction result)
	{
		result = GetRowSwipeAction(action);
		return result != RowSwipeAction.Disabled;
	}

	/// <summary>
	/// Tasks map only MarkAsCompleted and Delete; every other value yields Disabled.
	/// </summary>
	public static RowSwipeAction GetRowSwipeAction(TasksSwipeAction action)
	{
		return action switch
		{
			TasksSwipeAction.MarkAsCompleted => RowSwipeAction.MarkAsCompleted,
			TasksSwipeAction.Delete => RowSwipeAction.Delete,
			_ => RowSwipeAction.Disabled
		};
	}

	public static bool TryGetRowSwipeAction(TasksSwipeAction action, out RowSwipeAction result)
	{
		result = GetRowSwipeAction(action);
		return result != RowSwipeAction.Disabled;
	}
}
