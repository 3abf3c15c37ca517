/*
 * A mail-reading window that colors its caption strip from the shown message's account and the
 * current profile, and repaints when that account's AccountColor changes. It steps to neighboring
 * messages or conversations in a view that is built in the background after the window is shown.
 * It reacts to changes in that view by loading a neighbor, closing, or refreshing the flag, pin
 * and tag buttons. It routes menu clicks to shared move, tag, save, reply and delete operations.
 * The fields mailItemsView, conversationItemsView, storedMail, conversation and mail are shared by
 * all of these, and navigation finds nothing until formMail_Shown has stored a view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using RenriVel.Accounts;
using RenriVel.Accounts.AutoDiscover;
using RenriVel.Contact;
using RenriVel.Mail;
using RenriVel.UI.Commands;
using RenriVel.UI.Controls.Folders;
using RenriVel.UI.Controls.TextBox;
using RenriVel.UI.Mail;
using RenriVel.Utils;
using RenriVel.Utils.Threading;

using Microsoft.Diagnostics.Tracing;
using Microsoft.Win32;

using Xilium.CefGlue.WindowsForms;


using RenriVel.QuickActions;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Conversation;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Query;
using RenriVel.Storage.Views;
using RenriVel.Security;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Themes;
using RenriVel.Common.UI.Profiles;
using RenriVel.UI.Controls.ControlMessageDetail;
using RenriVel.UI.Controls.ToolStripButtons;
using RenriVel.UI.Shortcuts;
using RenriVel.UI.Categories;
using RenriVel.Categories;
using RenriVel.Attachments;

using CommonOperations = RenriVel.UI.Mail.CommonOperations;
using RenriVel.Accounts.Mail;
using RenriVel.UI.Controls;

namespace RenriVel.UI.Forms;

public partial class formMail : BorderlessBaseForm, ICategoryGroupEditable, IUIDispatcher, IToolStripEditable
{
	/// <summary>
	/// Re-points the configuration observer at the current message's account before painting, so a
	/// later AccountColor change on that account triggers a repaint. It then hands the account
	/// color, the profile header color and the default light and dark button colors to the shared
	/// helper.
	/// </summary>
	private void UpdateHeaderColor(IColorTheme theme)
	{
		this.SetObservedHeaderAccountConfiguration(this.GetHeaderMailAccount()?.MailConfiguration);

		var profileHeaderColor = ProfileHeaderColorHelper.GetHeaderColor(
			ThemeManager.Instance.ProfilesProvider?.CurrentProfile,
			theme);

		AccountHeaderColorHelper.Apply(
			this,
			this.controlToolStrip_Caption,
			this.toolStripButton_Menu,
			theme,
			new AccountHeaderColorHelper.Options(
				this.GetHeaderAccountColor(),
				profileHeaderColor,
				this.defaultLightButtonColor,
				this.defaultDarkButtonColor));
	}

	protected override void SetProfile(StartupProfile profile)
	{
		base.SetProfile(profile);

		// The header is recolored here only when the message's account has a non-empty,
		// non-transparent color; otherwise nothing in this method repaints it.
		if (!this.GetHeaderAccountColor().IsEmptyOrTransparent())
			this.UpdateHeaderColor();
	}

	private Color GetHeaderAccountColor()
	{
		// The account color is stored as an ARGB int. The result is Color.Empty when there is no
		// message, no bound mail account or no color set, because the property pattern fails on
		// null.
		return this.GetHeaderMailAccount()?.MailConfiguration?.AccountColor is { } accountColor
			? Color.FromArgb(accountColor)
			: Color.Empty;
	}

	private MailAccount GetHeaderMailAccount()
	{
		// The result may be null, and callers guard it with ?. before reading MailConfiguration.
		return (this.messageItem?.Account).GetBindingAccount<MailAccount>();
	}

	private void SetObservedHeaderAccountConfiguration(MailAccountConfiguration configuration)
	{
		// The helper takes the previously observed configuration and the handler, and its return
		// value becomes the new observed one; route every change through this method so the field
		// stays in step.
		this.observedHeaderAccountConfiguration = AccountHeaderColorHelper.ObserveAccountConfiguration(
			this.observedHeaderAccountConfiguration,
			configuration,
			this.ObservedHeaderAccountConfiguration_PropertyChanged);
	}

	private void ObservedHeaderAccountConfiguration_PropertyChanged(
		object sender,
		PropertyChangedEventArgs e)
	{
		// Only AccountColor changes matter here; the repaint is posted through SafeBeginInvoke
		// instead of running in the event's own call.
		if (e.PropertyName == nameof(MailAccountConfiguration.AccountColor))
			this.SafeBeginInvoke(this.UpdateHeaderColor);
	}

	private void MoveToArchive()
	{
		// The snapshot is taken before loadNextItem replaces the displayed item, so the archive
		// acts on the items that were shown when the command was chosen.
		var itemsToMove = new List<MailItem>(this.ActiveItems);
		bool itemLoaded = this.loadNextItem();
		CommonOperations.MoveToArchive(itemsToMove);
		// With no neighbor to show, the window closes once the items have been moved.
		if (!itemLoaded)
		{
			this.Close();
			return;
		}
	}

	private void moveToSpam()
	{
		// The window closes only when the helper reports true; the typed overloads below close
		// unconditionally.
		if (CommonOperations.MoveMessagesToSpam(this, this.ActiveItems))
			this.Close();
	}

	private void moveToSpam(MoveToSpamCommand.MoveToSpamType type)
	{
		CommonOperations.MoveToSpam(this, this.ActiveItems, type);
		this.Close();
	}

	private void moveToInbox()
	{
		if (CommonOperations.MoveMessagesToInbox(this, this.ActiveItems))
			this.Close();
	}

	private void moveToInbox(MoveOutFromSpamCommand.MoveToInboxType type)
	{
		CommonOperations.MoveToInbox(this.ActiveItems, type);
		this.Close();
	}

	private bool loadNextItem()
	{
		// The direction follows AfterDeletingMessageSelectPrevious. The mail view is tried first,
		// then the conversation view. formMail_Shown fills at most one of them, so the other
		// lookup returns null through its -1 index.
		var mail = Program.Settings.AfterDeletingMessageSelectPrevious ? this.getPreviousMessage() : this.getNextMessage();
		if (mail != null)
		{
			this.loadMail(mail);
			return true;
		}

		var conversation = Program.Settings.AfterDeletingMessageSelectPrevious ? this.getPreviousConversation() : this.getNextConversation();
		if (conversation != null)
		{
			this.loadConversation(conversation);
			return true;
		}

		// False at either end of the list, or before any view exists, which tells MoveToArchive to
		// close.
		return false;
	}

	private int getMailIndex()
	{
		// -1 when the view is not built yet or the current mail is not in it, which makes every
		// lookup below return null.
		return this.mailItemsView == null || this.storedMail == null ? -1 : this.mailItemsView.IndexOf(this.storedMail);
	}

	private int getConversationIndex()
	{
		return this.conversationItemsView == null || this.conversation == null ? -1 : this.conversationItemsView.IndexOf(this.conversation);
	}

	private IMail getNextMessage(bool unread = false)
	{
		int index = this.getMailIndex();
		if (index >= 0)
		{
			// Walks forward from the current position; with unread set, read items are skipped.
			// Example: Count 5, index 2 checks items 3 and 4, and returns null if both are read.
			while (index < this.mailItemsView.Count - 1)
			{
				var mailItem = this.mailItemsView[++index];
				if (!unread || mailItem.IsUnread)
					return mailItem;
			}
		}

		return null;
	}

	private ConversationItem getNextConversation(bool unread = false)
	{
		int index = this.getConversationIndex();
		if (index >= 0)
		{
			while (index < this.conversationItemsView.Count - 1)
			{
				var conversationItem = this.conversationItemsView[++index];
				if (!unread || conversationItem.IsUnread)
					return conversationItem;
			}
		}

		return null;
	}

	/// <summary>
	/// Builds a list of the view that changes as items are added or removed.
	/// </summary>
	private IMail getPreviousMessage(bool unread = false)
	{
		// Return null so that loadMail will close the window.
		// If mail is at index 0, the one opened in the window would be the one loaded again if we returned index 0.
		int index = this.getMailIndex();
		// index > 0 excludes the first item, so being at position 0 yields null rather than the
		// item already on screen.
		if (index > 0 && this.mailItemsView.Count > 0)
		{
			// Example: index 3 with unread set checks items 2, 1 and 0 in that order, returning
			// the first unread one.
			while (index > 0)
			{
				var mail = this.mailItemsView[Math.Min(index - 1, this.mailItemsView.Count - 1)];
				if (!unread || mail.IsUnread)
					return mail;
				index--;
			}
		}

		return null;
	}

	private ConversationItem getPreviousConversation(bool unread = false)
	{
		int index = this.getConversationIndex();
		if (index > 0 && this.conversationItemsView.Count > 0)
		{
			while (index > 0)
			{
				var conversation = this.conversationItemsView[Math.Min(index - 1, this.conversationItemsView.Count - 1)];
				if (!unread || conversation.IsUnread)
					return conversation;
				index--;
			}
		}

		return null;
	}

	private IMail getMessageAtIndex(int index)
	{
		// Bounds-checked lookup. An index of -1, which results from removing the first item while
		// "previous" is preferred, gives null.
		return index >= 0 && index < this.mailItemsView.Count ? this.mailItemsView[index] : null;
	}

	private ConversationItem getConversationAtIndex(int index)
	{
		return index >= 0 && index < this.conversationItemsView.Count ? this.conversationItemsView[index] : null;
	}

	private void ShortcutManager_ShortcutsChanged(object sender, ShortcutsChangedEventArgs e)
	{
		ShortcutManager.ApplyShortcuts(this, e.ShortcutsChanged);
		var followUpShortcut = ShortcutManager.GetCustomShortcut(this.GetType(), "FollowUp");
		// A custom shortcut whose value is -1 means none is set and maps to Keys.None.
		this.menuItem_Actions_Flag.ShortcutKeys = (int)followUpShortcut == -1 ? Keys.None : followUpShortcut;
	}

	private void mailItemsView_CollectionChanged(object sender, Collections.NotifyCollectionChangedEventArgs<MailItem> e)
	{
		// Only a removal that includes the displayed mail matters. EnsureNotNull guards against a
		// missing OldItems list.
		if (e.Action == Collections.NotifyCollectionChangedAction.Remove && e.OldItems.EnsureNotNull().Contains(this.storedMail))
		{
			this.SafeBeginInvoke(() =>
			{
				if (Program.Settings.CloseMessageWindowAfterDelete)
				{
					this.Close();
					return;
				}

				// After the removal, OldStartingIndex holds the item that followed the removed
				// one, so "next" reads that same index and "previous" reads the one before it.
				// Example: removed at 4, next is the old item 5 (now at 4), previous is item 3.
				var mail = Program.Settings.AfterDeletingMessageSelectPrevious ? this.getMessageAtIndex(e.OldStartingIndex - 1) : this.getMessageAtIndex(e.OldStartingIndex);

				if (mail != null)
					this.loadMail(mail);
				else
					this.Close();
			});
		}
		else if (e.Action == Collections.NotifyCollectionChangedAction.Replace || e.Action == Collections.NotifyCollectionChangedAction.Move)
		{
			if (e.OldItems.EnsureNotNull().Contains(this.storedMail))
			{
				// The flags are read before posting; the posted delegate compares them with the
				// current check states and writes only the ones that differ.
				bool newFlagged = (this.storedMail.Flags & MailFlags.Flagged) != 0;
				bool newPinned = (this.storedMail.Flags & MailFlags.Pinned) != 0;

				this.SafeBeginInvoke(() =>
				{
					// Refresh button states; skip the writes when nothing changed.
					if (this.menuItem_Mark_FollowUp.Checked != newFlagged)
						this.menuItem_Mark_FollowUp.Checked = this.stripButton_FollowUp.Checked = newFlagged;

					if (this.stripButton_Pin.Checked != newPinned)
						this.stripButton_Pin.Checked = newPinned;

					// storedMail is re-read when the delegate runs, so it is checked for null
					// again there.
					if (this.storedMail != null)
						this.stripButton_Tag.SetSource(this.storedMail, ItemType.Mail, this.storedMail.Folder?.Account as ICategoryAccount);

					this.refreshToolStripButtons();
				});
			}
		}
	}

	private void conversationItemsView_CollectionChanged(object sender, Collections.NotifyCollectionChangedEventArgs<ConversationItem> e)
	{
		switch (e.Action)
		{
			case Collections.NotifyCollectionChangedAction.Remove:
				// A removal of a conversation other than the displayed one is ignored.
				if (!e.OldItems.Contains(this.conversation))
					return;

				// Same index rule as the mail handler, but the neighbor is looked up immediately
				// rather than inside the posted delegate.
				var currentConversation = Program.Settings.AfterDeletingMessageSelectPrevious ? this.getConversationAtIndex(e.OldStartingIndex - 1) : this.getConversationAtIndex(e.OldStartingIndex);

				this.SafeBeginInvoke(() =>
				{
					if (Program.Settings.CloseMessageWindowAfterDelete)
					{
						this.Close();
						return;
					}

					if (currentConversation != null)
						this.loadConversation(currentConversation);
					else
						this.Close();
				});

				break;
			case Collections.NotifyCollectionChangedAction.Replace:
			case Collections.NotifyCollectionChangedAction.Move:
				if (!e.OldItems.Contains(this.conversation))
					return;

				// The states are read from the current conversation field, not from the items
				// carried by the event.
				bool newFlagged = this.conversation.IsFlagged;
				bool newPinned = this.conversation.IsPinned;

				this.SafeBeginInvoke(() =>
				{
					// Refresh button states; skip the writes when nothing changed.
					if (this.menuItem_Mark_FollowUp.Checked != newFlagged)
						this.menuItem_Mark_FollowUp.Checked = this.stripButton_FollowUp.Checked = newFlagged;

					if (this.stripButton_Pin.Checked != newPinned)
						this.stripButton_Pin.Checked = newPinned;

					if (this.conversation != null)
						this.stripButton_Tag.SetSource(this.conversation, ItemType.Mail, this.conversation.Folder?.Account as ICategoryAccount);

					this.refreshToolStripButtons();
				});

				break;
			default:
				return;
		}
	}

	private void formMail_Shown(object sender, EventArgs e)
	{
		if (this.viewProvider != null)
		{
			// The view is built off the UI thread with no cancellation. A mail view takes
			// precedence over a conversation view. Storing it, subscribing to it and enabling
			// Previous/Next all happen on the UI thread, so navigation stays unavailable until
			// then.
			_ = Task.Run(() =>
			{
				ICollectionView<MailItem> _mailItemsView = null;
				ICollectionView<ConversationItem> _conversationItemsView = null;

				if (this.mail != null)
					_mailItemsView = viewProvider.CreateMailView(this, CancellationToken.None, this.viewModifiers, this.sortFields);
				else if (this.conversation != null)
					_conversationItemsView = viewProvider.CreateConversationView(this, CancellationToken.None, this.viewModifiers, this.sortFields);

				if (_mailItemsView != null || _conversationItemsView != null)
				{
					this.SafeBeginInvoke(() =>
					{
						if (_mailItemsView != null)
						{
							this.mailItemsView = _mailItemsView;
							this.mailItemsView.CollectionChanged += this.mailItemsView_CollectionChanged;
						}
						else if (_conversationItemsView != null)
						{
							this.conversationItemsView = _conversationItemsView;
							this.conversationItemsView.CollectionChanged += this.conversationItemsView_CollectionChanged;
						}

						this.menuItem_View_Previous.Enabled = this.menuItem_View_Next.Enabled = this.stripButton_Previous.Enabled = this.stripButton_Next.Enabled = true;
					});
				}
			});
		}

		// The initial item loads right away without waiting for the background view.
		if (this.mail != null)
			this.loadMail(this.mail);
		else if (this.conversation != null)
			this.loadConversation(this.conversation);
	}

	private void WebBrowser_LoadEnd(object sender, LoadEndEventArgs e)
	{
		// The browser takes focus only when this window already contains focus, so a finished page
		// load does not pull focus from another window.
		if (this.ContainsFocus)
			this.controlMessageDetail1.WebBrowser.Focus();
	}

	private void MenuItem_Main_File_DropDownOpening(object sender, EventArgs e)
	{
		// ActiveItems is passed only in conversation mode; for a single mail, null is passed as
		// the second argument.
		this.menuItem_Main_File_SaveAttachments.Enabled = Mail.BaseCommonOperations.HasAttachments(this.mail, this.conversation != null ? this.ActiveItems : null);
	}

	private async void menuItem_Main_File_SaveAs_Click(object sender, EventArgs e)
	{
		if (this.mail != null)
			await CommonOperations.SaveAsAsync(this, this.mail);
		else if (this.conversation != null)
		{
			// One item uses the single-mail overload; more than one uses the collection overload.
			if (this.ActiveItems.Count() == 1)
				await CommonOperations.SaveAsAsync(this, this.ActiveItems.First());
			else
				await CommonOperations.SaveAsAsync(this, this.ActiveItems);
		}
	}

	private async void menuItem_Main_File_SaveAttachments_Click(object sender, EventArgs e)
	{
		if (this.mail != null)
			await CommonOperations.SaveAttachmentsAsync(this, [this.mail]);
		else if (this.conversation != null)
			await CommonOperations.SaveAttachmentsAsync(this, this.ActiveItems);
	}

	private void menuItem_Main_File_Close_Click(object sender, EventArgs e)
	{
		this.Close();
	}

	private void menuItem_Actions_Reply_Click(object sender, EventArgs e)
	{
		this.PerformMailAction(CommonOperations.MailActionType.Reply);
	}

	private void menuItem_Actions_ReplyAll_Click(object sender, EventArgs e)
	{
		this.PerformMailAction(CommonOperations.MailActionType.ReplyAll);
	}

	private void menuItem_Actions_EditNote_Click(object sender, EventArgs e)
	{
		this.EditNote();
	}

	private void menuItem_Edit_Delete_Click(object sender, EventArgs e)
	{
		// Shift is passed as the first argument. On macOS, holding a disjoint modifier passes
		// false as the second argument; otherwise null is passed.
		bool permanently = RuntimeInformation.IsOSPlatform(OSPlatform.OSX) && ModifierKeys.HasDisjointModifier();
		this.delete(ModifierKeys.HasFlag(Keys.Shift), permanently ? false : null);
	}

	private void menuItem_Main_Help_About_Click(object sender, EventArgs e)
	{
		formAbout.Present(this);
	}

	private void menuItem_Main_Help_Content_Click(object sender, EventArgs e)
	{
		Documentation.OpenWebHelp();
	}

	private void menuItem_Main_File_Print_Click(object sender, EventArgs e)
	{
		this.controlMessageDetail1.Print(true, true);
	}

	private void menuItem_Edit_MoveToFolder_Click(object sender, EventArgs e)
	{
		this.MoveOrCopyToFolder(true);
	}

	private void menuItem_Edit_CopyToFolder_Click(object sender, EventArgs e)
	{
		this.MoveOrCopyToFolder(false);
	}

	private void menuItem_Actions_QuickMove_Click(object sender, EventArgs e)
	{
		// The TryGetValue result is discarded; when there is no entry, the dialog gets a null
		// starting folder. Quick move and quick copy share the same Mail key, so each command
		// starts from the folder last used by either one.
		_ = formMain.LastQuickMoveCopyFolder.TryGetValue(formMain.DisplayItemType.Mail, out Folder lastQuickMoveFolder);
		using (var f = new formQuickSelect(this.CreateQuickMoveCopySuggestionProvider(Program.MoveToFolderHistory), this.menuItem_Actions_QuickMove.Text.RemoveMnemonic(), MultiResImageResources.Folder, lastQuickMoveFolder))
		{
			if (f.ShowDialog(this) == DialogResult.OK && f.SelectedValue is Folder folder)
			{
				formMain.LastQuickMoveCopyFolder[formMain.DisplayItemType.Mail] = folder;
				this.MoveOrCopyToFolder(true, folder);
			}
		}
	}

	private void menuItem_Actions_QuickCopy_Click(object sender, EventArgs e)
	{
		_ = formMain.LastQuickMoveCopyFolder.TryGetValue(formMain.DisplayItemType.Mail, out Folder lastQuickMoveFolder);
		using (var f = new formQuickSelect(this.CreateQuickMoveCopySuggestionProvider(Program.CopyToFolderHistory), this.menuItem_Actions_QuickCopy.Text.RemoveMnemonic(), MultiResImageResources.Folder, lastQuickMoveFolder))
		{
			if (f.ShowDialog(this) == DialogResult.OK && f.SelectedValue is Folder folder)
			{
				formMain.LastQuickMoveCopyFolder[formMain.DisplayItemType.Mail] = folder;
				this.MoveOrCopyToFolder(false, folder);
			}
		}
	}

	private Func<string, Suggestion[]> CreateQuickMoveCopySuggestionProvider(FolderHistoryBase recentHistory)
	{
		// The main form's active folders are looked up each time suggestions are requested,
		// combined with the given history and the folder of the shown mail or conversation.
		return formMain.CreateQuickMoveCopySuggestionProvider(
			() => UIUtils.FindMainForm()?.GetActiveControlFolders(formMain.DisplayItemType.Mail),
			recentHistory,
			this.storedMail?.Folder ?? this.conversation?.Folder);
	}

	private void menuItem_Actions_QuickTag_Click(object sender, EventArgs e)
	{
		var mails = this.ActiveItems.ToList();

		// Matching is a case-insensitive substring match in the current culture, capped at 10
		// results. Categories without a name drop out because the null-conditional Contains gives
		// null, not true. The mail list is captured once, before the dialog opens.
		using (var f = new formQuickSelect(t => Categories.CommonOperations.GetUICategories(ItemType.Mail, mails, null, Categories.BaseCommonOperations.TagFilter.None).ToList()
				.Where(c => c.CategoryName?.Contains(t, StringComparison.CurrentCultureIgnoreCase) == true)
				.Take(10)
				.Select(c => new Suggestion(c.CategoryName, null, c.Category, 0d))
				.ToArray(), this.menuItem_Actions_QuickTag.Text.RemoveMnemonic(), MultiResImageResources.Tag))
		{
			if (f.ShowDialog(this) == DialogResult.OK && f.SelectedValue is CategoryItem category)
				Categories.CommonOperations.AddCategories(mails, [category]);
		}
	}

	private void menuItem_Actions_RemoveAllTags_Click(object sender, EventArgs e)
	{
		// Each mail's own categories are removed separately, since different mails can carry
		// different tags.
		foreach (var mail in this.ActiveItems.ToList())
			Categories.CommonOperations.RemoveCategories([mail], Categories.CommonOperations.GetCategories(mail, true).ToArray());
	}

	private void menuItem_Actions_QuickAction_Click(object sender, EventArgs e)
	{
	}

	private void menuItem_Actions_ForwardAsAttachment_Click(object sender, EventArgs e)
	{
		this.PerformMailAction(CommonOperations.MailActionType.ForwardAsAttachment);
	}

	private void menuItem_Actions_ForwardAsOriginal_Click(object sender, EventArgs e)
	{
		this.PerformMailAction(CommonOperations.MailActionType.ForwardAsOriginal);
	}

	private void menuItem_Actions_Resend_Click(object sender, EventArgs e)
	{
		this.PerformMailAction(CommonOperations.MailActionType.Resend);
	}

	private void menuItem_Actions_Forward1_Click(object sender, EventArgs e)
	{
		this.PerformMailAction(CommonOperations.MailActionType.Forward);
	}

	private void menuItem_Actions_FollowUp_Click(object sender, EventArgs e)
	{
		this.followUp();
	}

	private void menuItem_Actions_Pin_Click(object sender, EventArgs e)
	{
		this.Pin();
	}

	private void menuItem_Actions_MarkAsRead_Click(object sender, EventArgs e)
	{
		this.markAsRead();
	}

	private void menuItem_Actions_MarkAsUnread_Click(object sender, EventArgs e)
	{
		this.markAsUnread();
	}

	private void menuItem_Actions_ToggleRead_Click(object sender, EventArgs e)
	{
		// The shown mail's state is used when there is one, else the conversation's. When neither
		// is known, the value falls back to false, and the items are marked unread.
		if (this.storedMail?.IsUnread ?? this.conversation?.IsUnread ?? false)
			this.markAsRead();
		else
			this.markAsUnread();
	}

	private void menuItem_Actions_MoveToSpam_Click(object sender, EventArgs e)
	{
		this.moveToSpam();
	}

	private void menuItem_Actions_MoveToInbox_Click(object sender, EventArgs e)
	{
		this.moveToInbox();
	}

	private void menuItem_Actions_MoveToArchive_Click(object sender, EventArgs e)
	{
		this.MoveToArchive();
	}

	private void menuItem_Actions_Meeting_Click(object sender, EventArgs e)
	{
		this.createMeetingFromMessage();
	}

	private void menuItem_Actions_Task_Click(object sender, EventArgs e)
	{
		this.createTaskFromMessage();
	}
}
