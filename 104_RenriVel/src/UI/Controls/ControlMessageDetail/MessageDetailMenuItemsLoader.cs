/*
 * Reads which mail detail toolbar buttons the user shows from a settings string with one "show
 * name" or "hide name" line per button. It maps each button name to an action id, each action id
 * to its tooltip text, and four actions to a visibility test on the message. ParseMenuItems turns
 * the stored or default string into ordered (button, show) pairs. TryGetResourceTextForAction and
 * IsReplyAllForcedVisible answer questions about single actions.
 */
namespace RenriVel.UI.Controls.ControlMessageDetail;

using System;
using System.Collections.Generic;
using System.Linq;
using RenriVel;
using RenriVel.Resources.UI;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.UI.Mail;
using RenriVel.UI.MailDetail;

internal class MessageDetailMenuItemsLoader
{
	public const string SettingsKey = "toolStripItems_MailDetail";

	/// <summary>
	/// Used when the setting is not stored. It has no Inbox line because ParseMenuItems derives
	/// Inbox from the Junk line.
	/// </summary>
	public const string DefaultMailMenuItems =
		"show stripButton_Reply\r\n" +
		"show stripButton_ReplyAll\r\n" +
		"show stripButton_Forward\r\n" +
		"hide stripButton_Junk\r\n" +
		"hide stripButton_Snooze\r\n" +
		"hide stripButton_Print\r\n" +
		"hide stripButton_EditNote\r\n" +
		"hide stripButton_Task\r\n" +
		"hide stripButton_Flag\r\n" +
		"hide stripButton_Delete\r\n" +
		"hide stripButton_Archive\r\n" +
		"hide stripButton_Properties\r\n" +
		"hide stripButton_ViewMailHeader\r\n" +
		"hide stripButton_ViewMailSource";

	public static Dictionary<string, string> ButtonToActionMapping { get; } =
		new()
		{
			{ "stripButton_Reply", "action_reply_arrow" },
			{ "stripButton_ReplyAll", "action_replyall_arrow" },
			{ "stripButton_Forward", "action_forward_arrow" },
			{ "stripButton_Archive", "action_archive_arrow" },
			{ "stripButton_Junk", "action_junk_arrow" },
			{ "stripButton_Inbox", "action_inbox_arrow" },
			{ "stripButton_Snooze", "action_snooze_arrow" },
			{ "stripButton_Delete", "action_delete_arrow" },
			{ "stripButton_Flag", "action_flag_arrow" },
			{ "stripButton_Print", "action_print_arrow" },
			{ "stripButton_EditNote", "action_editnote_arrow" },
			{ "stripButton_Task", "action_task_arrow" },
			{ "stripButton_Properties", "action_details_arrow" },
			{ "stripButton_ViewMailHeader", "action_viewmailheader_arrow" },
			{ "stripButton_ViewMailSource", "action_viewmailsource_arrow" }
		};

	/// <summary>
	/// Only these four actions have a test. Reply all needs more than one To address or any CC. The
	/// other three compare a nullable result to true or false, so when Mail is not a MailItem every
	/// one of them is false. Example: To 1 and CC 0 hides reply all.
	/// </summary>
	public static Dictionary<string, Func<CommonMessageDisplayInfo, bool>> ActionShowMapping { get; } =
		new()
		{
			["action_replyall_arrow"] = (CommonMessageDisplayInfo mailInfo) => mailInfo.MailEnvelope.To.Count > 1 || mailInfo.MailEnvelope.CC.Count > 0,
			["action_archive_arrow"] = (CommonMessageDisplayInfo mailInfo) => (mailInfo.Mail as MailItem)?.Folder.IsSpamOrTrashFolder() == false,
			["action_junk_arrow"] = (CommonMessageDisplayInfo mailInfo) => (mailInfo.Mail as MailItem)?.Folder.IsFolderSpamFolder() == false,
			["action_inbox_arrow"] = (CommonMessageDisplayInfo mailInfo) => (mailInfo.Mail as MailItem)?.Folder.IsFolderSpamFolder() == true
		};

	public static Dictionary<string, string> ActionToResourceTextMapping { get; } =
		new()
		{
			["action_reply_arrow"] = Controls_base.MailDetailActionReplyTooltipText,
			["action_replyall_arrow"] = Controls_base.MailDetailActionReplyAllTooltipText,
			["action_forward_arrow"] = Controls_base.MailDetailActionForwardTooltipText,
			["action_archive_arrow"] = Controls_base.MailDetailActionMoveToArchiveTooltipText,
			["action_junk_arrow"] = Controls_base.MailDetailActionMoveToJunkTooltipText,
			["action_inbox_arrow"] = Forms.MoveToInbox,
			["action_snooze_arrow"] = Controls_base.MailDetailActionSnoozeTooltipText,
			["action_delete_arrow"] = Controls_base.MailDetailActionDeleteTooltipText,
			["action_flag_arrow"] = Controls_base.MailDetailActionFlagTooltipText,
			["action_print_arrow"] = Controls_base.MailDetailActionPrintTooltipText,
			["action_editnote_arrow"] = Controls_base.MailDetailActionEditNoteTooltipText,
			["action_task_arrow"] = Controls_base.MailDetailActionCreateTaskFromMessageTooltipText,
			["action_details_arrow"] = Controls_base.MailDetailActionPropertiesTooltipText,
			["action_viewmailheader_arrow"] = Controls_base.MailDetailActionViewMailHeaderTooltipText,
			["action_viewmailsource_arrow"] = Controls_base.MailDetailActionViewMailSourceTooltipText
		};

	/// <summary>
	/// Edit note without existing notes gets the add-note text. An unknown action gives an empty
	/// string and false. A known action whose resource is null gives an empty string but still
	/// true.
	/// </summary>
	public static bool TryGetResourceTextForAction(string action, bool hasNotes, out string resourceText)
	{
		if (action == "action_editnote_arrow" && !hasNotes)
		{
			resourceText = Controls_base.MailDetailActionAddNoteTooltipText;
			return true;
		}

		if (!ActionToResourceTextMapping.TryGetValue(action, out var text))
		{
			resourceText = string.Empty;
			return false;
		}

		resourceText = text ?? string.Empty;
		return true;
	}

	public static List<(string ActionName, bool Show)> ParseMenuItems()
	{
		return ParseMenuItems(Program.Settings.GetDynamicKeyStringValue(SettingsKey, DefaultMailMenuItems));
	}

	/// <summary>
	/// Splitting on both CR and LF and dropping empty entries accepts CRLF and LF line ends alike.
	/// Lines that are not exactly two space-separated tokens are skipped. Any first word other than
	/// "show", compared without case, means hide. Duplicates are kept in order. Example: "hide
	/// stripButton_Junk" adds (stripButton_Junk, false) and then (stripButton_Inbox, false).
	/// </summary>
	public static List<(string ActionName, bool Show)> ParseMenuItems(string settings)
	{
		string[] lines = settings.Split(['\r', '\n'], StringSplitOptions.RemoveEmptyEntries);
		var menuItems = new List<(string ActionName, bool Show)>();

		foreach (var line in lines)
		{
			string[] parts = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 2)
			{
				var show = parts[0].Equals("show", StringComparison.OrdinalIgnoreCase);
				var actionName = parts[1].Trim();

				menuItems.Add((actionName, show));

				// make setting for junk action apply to inbox action as well
				if (actionName == "stripButton_Junk")
				{
					menuItems.Add(("stripButton_Inbox", show));
				}
			}
		}

		return menuItems;
	}

	/// <summary>
	/// True only for the reply-all action when Reply is hidden and Reply all is shown. Only the
	/// first entry of each name is checked. FirstOrDefault yields a tuple with a null name when a
	/// button is absent, so a missing button gives false. With the default string both are shown,
	/// so the result is false.
	/// </summary>
	public static bool IsReplyAllForcedVisible(IReadOnlyList<(string ActionName, bool Show)> menuItems, string actionName)
	{
		if (!actionName.Equals("action_replyall_arrow", StringComparison.Ordinal))
		{
			return false;
		}

		(string ActionName, bool Show) reply = menuItems.FirstOrDefault(mi => mi.ActionName == "stripButton_Reply");
		(string ActionName, bool Show) replyAll = menuItems.FirstOrDefault(mi => mi.ActionName == "stripButton_ReplyAll");
		if (reply.ActionName == null || replyAll.ActionName == null)
		{
			return false;
		}

		return !reply.Show && replyAll.Show;
	}
}
