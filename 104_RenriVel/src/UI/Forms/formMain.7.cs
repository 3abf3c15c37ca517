/*
 * The main form's toolbar and menus are kept in step with whatever view and folder are active, and
 * toolbar clicks are routed onward. UpdateToolbarButtons and the DropDownOpening handlers read
 * shared form state (activeViewControl, activatedItemView, activatedItemType,
 * currentlySelectedFolder) and the global Program services. From these they set button text and
 * visibility, and rebuild drop-down contents each time a menu opens. Click handlers either send a
 * FormMainCommand, often SetView with a view-name string, to the active view control, or forward
 * to the matching File/Tools menu handler. Menu items carry their payload (template, account,
 * status, marker string) in Tag, and later handlers read it back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Globalization;
using System.Linq;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.ErrorReporter;
using RenriVel.Collections;
using RenriVel.HtmlOperations;
using RenriVel.UI.Controls;
using RenriVel.UI.Controls.MainViewControls;
using RenriVel.UI.Controls.ToolStripButtons;
using RenriVel.UI.Forms;
using RenriVel.Utils.Threading;
using RenriVel.Utils.Text;
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Accounts.OnlineMeeting;
using RenriVel.Attachments;
using RenriVel.Common;
using RenriVel.Contact;
using RenriVel.Filters;
using RenriVel.IM;
using RenriVel.Import;
using RenriVel.Import.Mbox;
using RenriVel.Logging;
using RenriVel.Mail;
using RenriVel.Net;
using RenriVel.Printing;
using RenriVel.Protocols.AI;
using RenriVel.Protocols.CloudStorage;
using RenriVel.Protocols.Common;
using RenriVel.QuickActions;
using RenriVel.Reminders;
using RenriVel.Resources;
using RenriVel.Schedule;
using RenriVel.Schedule.OnlineMeeting;
using RenriVel.Security;
using RenriVel.Settings;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Categories;
using RenriVel.Storage.Application.Template;
using RenriVel.Streams;
using RenriVel.UI.Categories;
using RenriVel.UI.Folders;
using RenriVel.Updates;
using RenriVel.Widget;

using Microsoft.Diagnostics.Tracing;
using Microsoft.Diagnostics.Tracing.Session;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Win32;

using MessageBox = RenriVel.Common.UI.MessageBox;
using ToolStripItem = System.Windows.Forms.ToolStripItem;

#nullable disable

namespace RenriVel.UI.Forms;

public partial class formMain : BorderlessBaseFormWithToolbar, IToolStripEditable
{
	/// <summary>
	/// Refreshes the toolbar for the given view provider. Only a writable Folder in the mail view
	/// changes the snooze and watch-for-reply buttons. Every other case falls through to the
	/// defaults that hide watch-for-reply. The move/copy arrows and the layout are refreshed in
	/// every case.
	/// </summary>
	private void UpdateToolbarButtons(IViewProvider viewProvider)
	{
		UpdateSummarizeToolbarButtonVisibility();

		// Set only when the folder branch below configures watch-for-reply. It stays false for
		// non-mail views, non-folder providers and read-only folders, and the block after the
		// branch then hides the feature.
		bool watchForReplyUpdated = false;

		if (activatedItemView == DisplayItemView.Mail)
		{
			if (viewProvider is Folder folder)
			{
				if (!folder.IsReadOnly)
				{
					// In the Snoozed category folder the button switches to its unsnooze text, and
					// DropDown.Tag records that mode as true. Any other folder gets false and the
					// snooze text.
					if (folder.AssociatedCategoryName == "\\Snoozed")
					{
						stripButton_Snooze.DropDown.Tag = true;
						stripButton_Snooze.Text = Resources.UI.Reminders.SnoozeButtonUnsnooze;
					}
					else
					{
						stripButton_Snooze.DropDown.Tag = false;
						stripButton_Snooze.Text = Resources.UI.Reminders.SnoozeButtonSnooze;
					}

					// Watch-for-reply is offered in the WatchForReply category folder and in sent
					// folders, whether these are identified by category name or by special type.
					bool isWatchForReplyAvailable = (
						folder.AssociatedCategoryName == "\\WatchForReply" ||
						folder.AssociatedCategoryName == "\\Sent" ||
						folder.SpecialType == SpecialFolderType.Sent
					);
					menuItem_Actions_WatchForReply.Visible = isWatchForReplyAvailable;
					stripButton_WatchForReply.Visible = isWatchForReplyAvailable;
					// Visibility is assigned alongside Visible so the two stay in agreement for
					// this custom button.
					stripButton_WatchForReply.Visibility = isWatchForReplyAvailable
						? ToolStripItemVisibility.Show
						: ToolStripItemVisibility.Hide;

					// Like the snooze button, DropDown.Tag is true only inside the WatchForReply
					// folder, where the button offers to stop watching.
					if (folder.AssociatedCategoryName == "\\WatchForReply")
					{
						stripButton_WatchForReply.DropDown.Tag = true;
						stripButton_WatchForReply.Text = Resources.UI.Forms.WatchForReplyButtonStopWatchingForReply;
					}
					else
					{
						stripButton_WatchForReply.DropDown.Tag = false;
						stripButton_WatchForReply.Text = Resources.UI.Forms.WatchForReplyButtonWatchForReply;
					}

					watchForReplyUpdated = true;
				}
			}
		}

		if (!watchForReplyUpdated)
		{
			// defaults, update if something is shown above
			menuItem_Actions_WatchForReply.Visible =
				stripButton_WatchForReply.Visible = false;

			// double-sure set
			stripButton_WatchForReply.Visibility = ToolStripItemVisibility.Hide;
		}

		// Maps the active item type to a folder type for the move/copy history buttons. For
		// example, Chat has no entry and becomes FolderType.All.
		FolderType folderType = GetFolderType(activatedItemType);
		
		// Each history object adjusts the drop-down arrow of its button for the given folder type.
		Program.MoveToFolderHistory.UpdateStripButtonDropDownArrow(stripButton_MoveToFolder, folderType);
		Program.CopyToFolderHistory.UpdateStripButtonDropDownArrow(stripButton_CopyToFolder, folderType);

		// set bounds
		toolStrip_Center.PerformLayout();
	}

	/// <summary>
	/// Translates a display item type to a folder type one-to-one. Chat and any value not listed
	/// yield FolderType.All.
	/// </summary>
	private static FolderType GetFolderType(DisplayItemType itemType)
	{
		return itemType switch
		{
			DisplayItemType.Mail => FolderType.Mail,
			DisplayItemType.Event => FolderType.Event,
			DisplayItemType.Contact => FolderType.Contact,
			DisplayItemType.Task => FolderType.Task,
			DisplayItemType.Note => FolderType.Note,
			_ => FolderType.All,
		};
	}

	/// <summary>
	/// Switches the application back online, but only when the system reports itself online.
	/// Otherwise an information box is shown and nothing changes.
	/// </summary>
	private void stripButton_Offline_Click(object sender, EventArgs e)
	{
		if (!Program.AccountManager.SystemOnline)
		{
			MessageBox.Show(
				this,
				Resources.UI.Forms.NotPossibleToGoOnline,
				Resources.UI.Forms.GoingOnline,
				MessageBoxButtons.OK,
				MessageBoxIcon.Information);

			return;
		}

		// The static lambda captures nothing from the form. Inside a long-running operation it
		// sets the persisted Online setting first and then the account manager's user-online flag.
		FormLongOperation.InitOperation(Resources.UI.Forms.GoingOnline, static () =>
		{
			Program.Settings.Online = true;
			Program.AccountManager.UserOnline = true;
		});
	}

	private void stripButton_ChatChangeStatus_Click(object sender, EventArgs e)
	{
		stripButton_ChatChangeStatus.ShowDropDown();
	}

	/// <summary>
	/// The custom status-text item and its separator are shown only when the chat view has a
	/// selected account with the StatusChange capability. Both are hidden when there is no chat
	/// view or no selected account.
	/// </summary>
	private void stripButton_ChatChangeStatus_DropDownOpening(object sender, CancelEventArgs e)
	{
		if (activeViewControl is ControlMainViewChat chat
			&& chat.SelectedAccount is { } account)
		{
			menuItem_ChatStatus_ChangeStatusText.Visible =
				account.Capabilities.HasFlag(IMAccountCapabilities.StatusChange);

			menuItem_ChatStatus_Separator1.Visible =
				account.Capabilities.HasFlag(IMAccountCapabilities.StatusChange);
		}
		else
		{
			menuItem_ChatStatus_ChangeStatusText.Visible =
			menuItem_ChatStatus_Separator1.Visible =
				false;
		}
	}

	/// <summary>
	/// The summarize button appears only when the active view is the mail view and its message
	/// detail reports that the current message can be summarized. It is called at the start of
	/// every toolbar update.
	/// </summary>
	private void UpdateSummarizeToolbarButtonVisibility()
	{
		bool visibility = activeViewControl is ControlMainViewMail mainViewMail && mainViewMail.MessageDetail.CanSummarizeCurrentMessage();
		stripButton_SummarizeMessage.Visibility = visibility
			? ToolStripItemVisibility.Show
			: ToolStripItemVisibility.Hide;
	}

	/// <summary>
	/// Status menu items carry their OnlineStatus in Tag. A click whose item has no such tag, or
	/// that arrives outside the chat view, does nothing.
	/// </summary>
	private void menuItem_ChatStatusChange_Click(object sender, EventArgs e)
	{
		if (sender is ToolStripMenuItem item
			&& item.Tag is OnlineStatus onlineStatus
			&& activeViewControl is ControlMainViewChat chat)
		{
			chat.SetAccountStatus(onlineStatus);
		}
	}

	private void menuItem_ChatStatus_ChangeStatusText_Custom_Click(object sender, EventArgs e)
	{
		// Passing null for both arguments opens the dialog without preset text or emoji, leaving
		// the user to type a custom status.
		ChangeChatStatusMessage(null, null);
	}

	private void menuItem_ChatStatus_ChangeStatusText_InMeeting_Click(object sender, EventArgs e)
	{
		// Each preset handler passes localized status text plus an emoji, both of which are copied
		// into the dialog before it opens.
		ChangeChatStatusMessage(Resources.UI.Chat.StatusTextInMeeting, "🗓\uFE0F");
	}

	private void menuItem_ChatStatus_ChangeStatusText_Commuting_Click(object sender, EventArgs e)
	{
		ChangeChatStatusMessage(Resources.UI.Chat.StatusTextCommuting, "🚌");
	}

	private void menuItem_ChatStatus_ChangeStatusText_Sick_Click(object sender, EventArgs e)
	{
		ChangeChatStatusMessage(Resources.UI.Chat.StatusTextSick, "🤒");
	}

	private void menuItem_ChatStatus_ChangeStatusText_Vacationing_Click(object sender, EventArgs e)
	{
		ChangeChatStatusMessage(Resources.UI.Chat.StatusTextVacationing, "🌴");
	}

	private void menuItem_ChatStatus_ChangeStatusText_WorkingRemotely_Click(object sender, EventArgs e)
	{
		ChangeChatStatusMessage(Resources.UI.Chat.StatusTextWorkingRemotely, "🏡");
	}

	/// <summary>
	/// Opens the status-message dialog only for a chat view with a selected account that is not
	/// Offline. In any other case the call silently does nothing. The account's current status is
	/// handed to the dialog.
	/// </summary>
	private void ChangeChatStatusMessage(string statusText, string emoji)
	{
		if (activeViewControl is ControlMainViewChat chat
			&& chat.SelectedAccount is { } account
			&& account.Status.Status != OnlineStatus.Offline)
		{
			using var form = new FormIMChangeStatusMessage(account, account.Status.Status);

			if (statusText is not null)
			{
				form.StatusText = statusText;
			}

			if (emoji is not null)
			{
				// The same emoji string is used as both the selected emoji and its short name.
				form.SelectedEmoji = emoji;
				form.SelectedEmojiShortName = emoji;
			}

			form.StartPosition = FormStartPosition.CenterParent;
			
			// Modal; the using declaration disposes the dialog once ShowDialog returns.
			form.ShowDialog(this);
		}
	}

	/// <summary>
	/// Rebuilds the template list from scratch on every call. Ampersands in template names are
	/// escaped so they are not taken as mnemonics. For example, two templates give four entries:
	/// default template, separator, then the two templates in sorted order.
	/// </summary>
	private void setNewMenuItems(ToolStripItemCollection items)
	{
		var l = Program.Templates.Sorted.ToList();

		items.Clear();

		foreach (Template t in l)
		{
			ToolStripItem newItem = new ToolStripMenuItem(t.Name.EscapeAmpersand());
			items.Add(newItem);

			newItem.Tag = t;
			newItem.Click += newMailWithTemplate_Click;
		}

		// With zero templates the list stays empty, so neither the default entry nor the separator
		// is added.
		if (items.Count > 0)
		{
			items.Insert(0, new ToolStripMenuItem(Resources.UI.Forms.DefaultTemplate, null, menuItem_New_Mail_Click));
			items.Insert(1, new ToolStripSeparator());
		}
	}

	private void setOnlineMeetingItems(ToolStripMenuItemEx item)
	{
		// Candidates come from accounts that are meeting providers and from the online-meeting
		// manager's own providers, combined into one list.
		List<IOnlineMeetingProvider> items = [
			..Program.AccountManager.AllAccounts.OfType<IOnlineMeetingProvider>(),
			..Program.OnlineMeetingManager.GetOnlineMeetingProviders()
		];

		// Keeps enabled providers that support instant meetings and groups them by runtime type,
		// so providers of the same kind can be told apart in the menu.
		IEnumerable<IGrouping<Type, IOnlineMeetingProvider>> g =
			from p in items
			where p.OnlineMeetingEnabled &&
				  p.OnlineMeetingProperties.HasFlag(OnlineMeetingProperties.InstantMeeting)
			group p by p.GetType() into grp
			select grp;

		item.DropDownItems.Clear();

		foreach (IGrouping<Type, IOnlineMeetingProvider> group in g)
		{
			foreach (IOnlineMeetingProvider provider in group)
			{
				// A provider that is alone of its type shows its plain name. When a type has two
				// or more providers, each shows the name with its username so the entries differ.
				var toolStripMenuItem = new ToolStripMenuItem(group.Count() == 1
					? provider.OnlineMeetingProviderName
					: provider.OnlineMeetingProviderNameWithUsername
				);

				toolStripMenuItem.Click += (sender, e) =>
				{
					// The lambda captures this loop's provider. It schedules the meeting by
					// blocking on the async call inside a long operation, passing the operation's
					// cancellation token.
					Program.LongOperationService.InitOperation(Resources.UI.Forms.FormEventPleaseWaitOnlineMeetingTitle, ct =>
					{
						var response = provider.ScheduleInstantMeetingAsync(ct).ConfigureAwait(false).GetAwaiter().GetResult();

						// A returned URI is opened in the browser. Otherwise an error message, if
						// any, is shown. A response with neither produces no feedback.
						if (response.Uri is { } uri)
						{
							UIUtils.OpenUrl(uri.AbsoluteUri);
						}
						else if (response.ErrorMessage is { } errorMessage)
						{
							MessageBox.Show(this, errorMessage, Resources.UI.Forms.FormEventPleaseWaitOnlineMeetingTitle);
						}
					});
				};

				item.DropDownItems.Add(toolStripMenuItem);
			}
		}
	}

	/// <summary>
	/// Rebuilds the per-account send/receive entries while leaving the fixed items in place.
	/// Entries from an earlier opening are recognised by the "AccountSendReceive" tag string.
	/// </summary>
	private void setRefreshMenuItems(ToolStripItemCollection items)
	{
		// Matches are collected first and removed afterwards, because removing from the collection
		// while enumerating it would throw.
		List<ToolStripItem> accountItems = [];

		foreach (ToolStripItem item in items)
		{
			if (item.Tag as string == "AccountSendReceive")
			{
				accountItems.Add(item);
			}
		}

		foreach (ToolStripItem item in accountItems)
		{
			items.Remove(item);
			// Removed items are disposed as well as detached.
			item.Dispose();
		}

		int counter = 1;

		foreach (IAccount a in Program.AccountManager.Accounts)
		{
			// A WebCal account is listed only when its account folder has subfolders. A missing
			// folder counts as having none.
			if (a is Protocols.WebCal.WebCalAccount webCalAccount
				&& !(webCalAccount.FolderCache.AccountFolder?.HasSubfolders ?? false))
			{
				continue;
			}

			// For non-mail accounts both flags below are false, so such an account is listed only
			// if it can synchronize without a folder.
			var mailAccount = a as MailAccount;
			bool canReceive = mailAccount is { CanReceive: true };
			bool canSend = mailAccount is { CanSend: true };
			bool canSynchronize = a is ISynchronizableAccountWithoutFolder;

			// IM accounts are never listed. Any other account needs at least one of receive, send
			// or synchronize.
			if (a is not IIMAccount
				&& canReceive | canSend | canSynchronize)
			{
				// Only non-mail accounts get their account type appended in parentheses after the
				// name.
				string nonMailAccountTypeToString = mailAccount is null
					? " (" + DesktopAccountUtils.AccountTypeToString(a.AccountType) + ")"
					: string.Empty;

				var mainItem = new ToolStripMenuItem(
					string.Format(Resources.UI.Forms.Only, a.Configuration.AccountName, nonMailAccountTypeToString));

				// The counter advances only for accounts that got an entry, so names run 1, 2, 3
				// with no gaps for skipped accounts.
				mainItem.Name = "stripButton_Main_SendReceiveAll_Account" + counter.ToString(CultureInfo.InvariantCulture);
				mainItem.Tag = "AccountSendReceive";

				items.Add(mainItem);

				if (canReceive && canSend)
				{
					// Each sub-item is created through the Actions menu's collection, then added
					// under this account's entry, with the account stored in Tag. Send-and-receive
					// is offered only when the account can both send and receive.
					var sendAndReceive = (ToolStripMenuItem)menuItem_Actions.DropDownItems.Add(Resources.UI.Forms.SendAndReceiveAllMessages);
					sendAndReceive.Name = "stripButton_Main_SendReceiveAll_Account" + counter.ToString(CultureInfo.InvariantCulture) + "_SendAndReceive";
					sendAndReceive.Tag = a;
					sendAndReceive.Click += accountSendAndReceive_Click;
					mainItem.DropDownItems.Add(sendAndReceive);
				}
				if (canSend)
				{
					var send = (ToolStripMenuItem)menuItem_Actions.DropDownItems.Add(Resources.UI.Forms.SendAllMessages);
					send.Name = "stripButton_Main_SendReceiveAll_Account" + counter.ToString(CultureInfo.InvariantCulture) + "_Send";
					send.Tag = a;
					send.Click += accountSend_Click;
					mainItem.DropDownItems.Add(send);
				}
				if (canReceive)
				{
					var receive = (ToolStripMenuItem)menuItem_Actions.DropDownItems.Add(Resources.UI.Forms.ReceiveAllMessages);
					receive.Name = "stripButton_Main_SendReceiveAll_Account" + counter.ToString(CultureInfo.InvariantCulture) + "_Receive";
					receive.Tag = a;
					receive.Click += accountReceive_Click;
					mainItem.DropDownItems.Add(receive);
				}

				if (canSynchronize)
				{
					var sync = (ToolStripMenuItem)menuItem_Actions.DropDownItems.Add(Resources.UI.Forms.Synchronize);
					sync.Name = "stripButton_Main_SendReceiveAll_Account" + counter.ToString(CultureInfo.InvariantCulture) + "_Synchronize";
					sync.Tag = a;
					// The synchronize entry is wired to the same handler as the receive entry.
					sync.Click += accountReceive_Click;
					mainItem.DropDownItems.Add(sync);
				}

				counter++;
			}
		}
	}

	private void toolStripButton_Menu_DropDownOpening(object sender, CancelEventArgs e)
	{
		// Refreshes the actions menu title before the menu is shown.
		UpdateActionsMenuTitle();
	}

	private void newMailWithTemplate_Click(object sender, EventArgs e)
	{
		// The Tag holds the Template placed there by setNewMenuItems.
		UIUtils.ShowNewMessage((Template) ((ToolStripItem) sender).Tag.EnsureNotNull());
	}

	private void controlToolStrip_Main_ItemClicked(object sender, EventArgs e)
	{
		// Buttons whose Command is None are ignored, and so is any click when there is no active
		// view.
		if (sender is ControlMainToolStripButton button && button.Command != FormMainCommand.None)
		{
			activeViewControl?.PerformCommand(button.Command);
		}
	}

	private void stripButton_Day_Click(object sender, EventArgs e)
	{
		// The calendar view buttons pass a view-name string, which the active view control
		// interprets.
		activeViewControl?.PerformCommand(FormMainCommand.SetView, "Day View");
	}

	private void stripButton_Week_Click(object sender, EventArgs e)
	{
		activeViewControl?.PerformCommand(FormMainCommand.SetView, "Week View");
	}

	private void stripButton_UpcomingDays_Click(object sender, EventArgs e)
	{
		activeViewControl?.PerformCommand(FormMainCommand.SetView, "Upcoming Days View");
	}

	private void stripButton_WorkWeek_Click(object sender, EventArgs e)
	{
		activeViewControl?.PerformCommand(FormMainCommand.SetView, "Work Week View");
	}

	private void stripButton_Month_Click(object sender, EventArgs e)
	{
		activeViewControl?.PerformCommand(FormMainCommand.SetView, "Month View");
	}

	private void stripButton_Agenda_Click(object sender, EventArgs e)
	{
		activeViewControl?.PerformCommand(FormMainCommand.SetView, "Detail View");
	}

	/// <summary>
	/// Opens a new item matching the active item type. Mail, and any type not listed, falls back to
	/// a new mail.
	/// </summary>
	private void stripButton_New_Click(object sender, EventArgs e)
	{
		switch (activatedItemType)
		{
			case DisplayItemType.Event:
				menuItem_New_Event_Click(sender, e);
				break;
			case DisplayItemType.Task:
				menuItem_File_New_Task_Click(sender, e);
				break;
			case DisplayItemType.Contact:
				menuItem_New_Contact_Click(sender, e);
				break;
			case DisplayItemType.Note:
				menuItem_New_Note_Click(sender, e);
				break;
			case DisplayItemType.Chat:
				menuItem_New_ChatMessage_Click(sender, e);
				break;
			default:
				menuItem_New_Mail_Click(sender, e);
				break;
		}
	}

	private void stripButton_MarkAsCompleted_Click(object sender, EventArgs e)
	{
		activeViewControl?.PerformCommand(FormMainCommand.MarkAsCompleted);
	}

	private void stripButton_HidePast_CheckedChanged(object sender, EventArgs e)
	{
		// The setting is stored before the event folder handler, when present, re-applies its
		// filtering.
		Program.Settings.HidePastEvents = stripButton_HidePast.Checked;
		eventFolderSelectHandler?.RefreshFiltering();
	}

	private void stripButton_New_DropDownOpening(object sender, CancelEventArgs e)
	{
		// Both drop-downs are rebuilt on every opening, so templates and meeting providers reflect
		// their current state.
		setNewMenuItems(menuItem_New_Mail.DropDownItems);
		
		setOnlineMeetingItems(menuItem_New_OnlineMeeting);
	}

	private void stripButton_Refresh_DropDownOpening(object sender, CancelEventArgs e)
	{
		setRefreshMenuItems(stripButton_Refresh.DropDownItems);
	}

	/// <summary>
	/// A plain click performs the first available menu item that has no Tag and is not the
	/// clear-categories item. Separators are skipped because only menu items are considered. If
	/// nothing qualifies, the drop-down is opened instead.
	/// </summary>
	private void stripButton_Mark_Click(object sender, EventArgs e)
	{
		bool clicked = false;
		foreach (ToolStripItem item in stripButton_Mark.DropDownItems)
		{
			if (item is ToolStripMenuItem && item is not ClearCategoriesToolStripItem)
			{
				if (item.Tag is null && item.Available)
				{
					item.PerformClick();
					clicked = true;
					break;
				}
			}
		}

		if (!clicked)
		{
			stripButton_Mark.ShowDropDown();
		}
	}

	private void stripButton_Mark_DropDownOpening(object sender, CancelEventArgs e)
	{
		// The categories under the Mark button are refreshed before its drop-down is updated for
		// display.
		refreshCategoriesUnderMark();
		updateDropDownForButton(stripButton_Mark);
	}

	/// <summary>
	/// Added categories are applied to the selected items. Any other change type removes them. With
	/// no categorizable control the event is ignored.
	/// </summary>
	private void stripButton_Category_CategoriesChanged(object sender, CategoryChangedEventArgs e)
	{
		ICategoryGroupEditable categorizableControl = getCategorizableControl();

		switch (e.Change)
		{
			case CategoryChangeType.Added:
				if (categorizableControl is not null)
				{
					categorizableControl.GroupCategorize(
						categorizableControl.SelectedCategoriesItems, e.Categories);
				}

				break;
			default:
				if (categorizableControl is not null)
				{
					categorizableControl.GroupUncategorize(
						categorizableControl.SelectedCategoriesItems, e.Categories);
				}

				break;
		}
	}

	private void stripButton_Category_DropDownOpening(object sender, CancelEventArgs e)
	{
		var categoriesEditable = getCategorizableControl();

		// The tag button receives the selected items (null when nothing is categorizable), the
		// current item type, and the selected folder's account when that account supports
		// categories.
		stripButton_Tag.SetSource(
			categoriesEditable?.SelectedCategoriesItems,
			CurrentItemType(),
			currentlySelectedFolder?.Account as ICategoryAccount);
	}

	private void stripButton_AttachmentsList_Click(object sender, EventArgs e)
	{
		// The "List" view name is also sent by the task list button; which list it selects depends
		// on the active view.
		activeViewControl?.PerformCommand(FormMainCommand.SetView, "List");
	}

	private void stripButton_AttachmentsCards_Click(object sender, EventArgs e)
	{
		activeViewControl?.PerformCommand(FormMainCommand.SetView, "Cards");
	}

	private void stripButton_TaskDetail_Click(object sender, EventArgs e)
	{
		activeViewControl?.PerformCommand(FormMainCommand.SetView, "Detail List");
	}

	private void stripButton_TaskList_Click(object sender, EventArgs e)
	{
		activeViewControl?.PerformCommand(FormMainCommand.SetView, "List");
	}

	private void stripButton_People_Click(object sender, EventArgs e)
	{
		activeViewControl?.PerformCommand(FormMainCommand.SetView, "People");
	}

	private void stripButton_PhoneList_Click(object sender, EventArgs e)
	{
		activeViewControl?.PerformCommand(FormMainCommand.SetView, "Phone List");
	}

	private void stripButton_ByCompany_Click(object sender, EventArgs e)
	{
		activeViewControl?.PerformCommand(FormMainCommand.SetView, "By Company");
	}

	private void stripButton_ByLocation_Click(object sender, EventArgs e)
	{
		activeViewControl?.PerformCommand(FormMainCommand.SetView, "By Location");
	}

	private void stripButton_CustomView_Click(object sender, EventArgs e)
	{
		activeViewControl?.PerformCommand(FormMainCommand.SetView, "Custom");
	}

	private void stripButton_BusinessCards_Click(object sender, EventArgs e)
	{
		activeViewControl?.PerformCommand(FormMainCommand.SetView, "BusinessCards");
	}

	/// <summary>
	/// Re-applies the checked contact view by simulating a drop-down click on it. If no item is
	/// checked, nothing happens.
	/// </summary>
	private void stripButton_List_Click(object sender, EventArgs e)
	{
		foreach (ToolStripMenuItem item in stripButton_List.DropDownItems)
		{
			if (item.Checked)
			{
				StripButton_List_DropDownItemClicked(stripButton_List, new ToolStripItemClickedEventArgs(item));
				break;
			}
		}
	}

	private void StripButton_List_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
	{
		// Record the clicked view before any other UI actions.
		Program.Settings.SetLastContactListView(e.ClickedItem.EnsureNotNull().Name);
		// The clicked item becomes the look of the split button.
		setContactListButton((ToolStripMenuItemEx)e.ClickedItem.EnsureNotNull());

		// Find the tool strip pair for the clicked toolstrip menu item
		// and perform the action on it.
		ToolStripPair pair = contactToolStripPairs
			.FirstOrDefault(p => p.MenuItem == e.ClickedItem);

		// Clicks the toolbar button paired with the chosen menu item. It is skipped when no pair,
		// or no button, exists.
		pair?.Button?.PerformClick();
	}

	private void menuItem_Print_Click(object sender, EventArgs e)
	{
		// The short menu's handlers forward to the File and Tools handlers, passing the same
		// sender and arguments.
		menuItem_File_Print_Click(sender, e);
	}

	private void menuItem_Backup_Click(object sender, EventArgs e)
	{
		menuItem_File_Backup_Click(sender, e);
	}

	private void menuItem_CheckForUpdates_Click(object sender, EventArgs e)
	{
		CheckForUpdates();
	}

	internal void CheckForUpdates()
	{
		// Starts the update check and returns at once without awaiting it.
		Updates.UpdateManager.Instance.CheckAsync(true, false, UpdateReason.Normal);
	}

	private void menuItem_Operations_Click(object sender, EventArgs e)
	{
		menuItem_Tools_Operations_Click(sender, e);
	}

	private void menuItem_Rules_Click(object sender, EventArgs e)
	{
		menuItem_Tools_Rules_Click(sender, e);
	}

	private void menuItem_QuickActions_Click(object sender, EventArgs e)
	{
		menuItem_Tools_QuickActions_Click(sender, e);
	}

	private void menuItem_Tags_Click(object sender, EventArgs e)
	{
		menuItem_Tools_Categories_Click(sender, e);
	}

	private void menuItem_Reminders_Click(object sender, EventArgs e)
	{
		menuItem_Tools_Reminders_Click(sender, e);
	}

	private void menuItem_Settings_Click(object sender, EventArgs e)
	{
		menuItem_Tools_Preferences_Click(sender, e);
	}

	private void menuItem_Account_Click(object sender, EventArgs e)
	{
		menuItem_Tools_Accounts_Click(sender, e);
	}

	private void menuItem_DataAccount_Click(object sender, EventArgs e)
	{
		menuItem_Tools_DataAccounts_Click(sender, e);
	}
}
