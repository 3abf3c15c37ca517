/*
 * Recomputes the mail form's toolbar and menu state from the mail or conversation being shown and
 * its active messages. The refresh rebuilds the Mark button's category menu, sets the archive
 * button state, and decides which "More" menu entries appear. It then tidies separators in each
 * split-button drop-down and picks the Mark button's icon from its first available item. Last, it
 * scans the messages' folders and flags to set visibility, position, text and enabled state for
 * related buttons and menu items. A zoom handler also saves the detail view's zoom to the
 * settings.
 */
using RenriVel.UI.Controls;
using RenriVel.Common;
using RenriVel.Common.UI.Controls;
using RenriVel.Mail;
using RenriVel.Security;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application.Conversation;
using RenriVel.Storage.Views;
using RenriVel.QuickActions;
using RenriVel.UI.Categories;
using RenriVel.UI.Controls.ControlMessageDetail;
using RenriVel.UI.Mail;
using RenriVel.IM;
using UIResources = RenriVel.Resources.UI;
using RenriVel.Resources.UI;
using RenriVel.Accounts;
using IDataObject = System.Windows.Forms.IDataObject;
using ControlToolStripButton = RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton;
using ToolStripItemVisibility = RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItemVisibility;
using ToolStripItemPosition = RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItemPosition;

namespace RenriVel.UI.Forms
{
	public partial class formMail : BorderlessBaseForm, ICategoryGroupEditable, IUIDispatcher, IToolStripEditable
	{
		void refreshToolStripButtons()
		{
			// Layout is suspended here and resumed only at the end, so the many property changes
			// below cause a single layout pass.
			SuspendLayout();

			if (stripButton_Mark.DropDown != null)
				stripButton_Mark.DropDown.SuspendLayout();

			// The category entries are always cleared, so they stay gone when the tag button has
			// its own visible place on the toolbar.
			markButtonCategoryMenu.RemoveCategories();

			// Categories go into the Mark menu only when the tag button is hidden or moved under
			// "More".
			bool showTagButton = stripButton_Tag.Visibility == ToolStripItemVisibility.Hide ||
				stripButton_Tag.Position == ToolStripItemPosition.ShowUnderMore;

			if (showTagButton)
			{
				ICategoryAccount account = null;
				ICategorizableItem categorizableItem = null;

				// A conversation takes precedence over a single stored mail. If neither exists,
				// the menu is refreshed with no items and a null account.
				if (conversation != null)
				{
					categorizableItem = conversation;
					account = RenriVel.Program.AccountManager.GetAccountById(conversation.AccountId) as ICategoryAccount;
				}
				else if (storedMail != null)
				{
					categorizableItem = storedMail;
					account = RenriVel.Program.AccountManager.GetAccountById(storedMail.AccountId) as ICategoryAccount;
				}

				ItemType itemType = ItemType.Mail;

				markButtonCategoryMenu.RefreshMenu(
					itemType,
					categorizableItem == null ? null : new[] { categorizableItem },
					account
				);
			}

			var messages = ActiveItems.ToList();

			var archiveButtonState = RenriVel.UI.Mail.ArchiveButtonStateProvider.GetArchiveButtonState(
				RenriVel.Program.AccountManager,
				GetArchiveSourceFolder(),
				messages);
			SetArchiveButtonState(archiveButtonState);

			foreach (var control in mailToolStripPairs)
			{
				// A menu entry under "More" is available only when its paired button is both set
				// to show and placed under "More", so no action appears twice.
				control.MenuItem.Available = control.Button.Position == ToolStripItemPosition.ShowUnderMore
					&& control.Button.Visibility == ToolStripItemVisibility.Show;
			}


			foreach (Common.UI.Controls.ControlToolStrip.ToolStripItem x in toolStrip_Main.Items)
			{
				if (x is ControlToolStripButton)
				{
					var btn = (ControlToolStripButton)x;

					if (btn.HasDropDownItems)
					{
						bool closeSplit = true;
						ToolStripSeparator lastSeparator = null;

						// A separator is held as pending until a visible item follows it. A second
						// separator before any visible item hides the earlier one, so runs of
						// separators collapse to one. For example, with items [Sep, Sep, A], the
						// first separator is hidden and the second is shown.
						foreach (ToolStripItem y in btn.DropDownItems)
						{
							if (y is ToolStripSeparator)
							{
								if (lastSeparator != null)
								{
									lastSeparator.Available = false;
								}

								lastSeparator = y as ToolStripSeparator;
							}
							else if (y.Available)
							{
								closeSplit = false;

								if (lastSeparator != null)
								{
									lastSeparator.Available = true;
									lastSeparator = null;
								}
							}
						}

						// A separator still pending after the last item has nothing below it, so
						// it is hidden.
						if (lastSeparator != null)
						{
							lastSeparator.Available = false;
						}

						// If none of the non-separator items is available, the drop-down arrow is
						// hidden.
						btn.DropDownArrowVisible = !closeSplit;
					}
				}
			}

			var folder = storedMail?.Folder ?? conversation?.Folder;
			// This is null when there is no folder, and GetValueOrDefault below then treats that
			// case as not read-only.
			var readOnly = folder?.IsReadOnly;

			if (stripButton_Mark.DropDown != null)
				stripButton_Mark.DropDown.ResumeLayout();

			var enabledItems = stripButton_Mark.DropDownItems.Cast<ToolStripItem>().Where(x => x.Available);

			// Since | binds tighter than &&, this reads as: not read-only, an item is loaded, and
			// either some drop-down item is available or the tag categories are in the menu.
			stripButton_Mark.Enabled = !readOnly.GetValueOrDefault() && (storedMail != null || conversation != null) && enabledItems.Count() > 0 | showTagButton;

			var first = enabledItems.FirstOrDefault();

			// The Mark button shows the icon of its first available drop-down entry, falling back
			// to the tag icon and then the generic mark icon.
			if (first == menuItem_Mark_FollowUp)
			{
				stripButton_Mark.ImageList = MultiResImageResources.FlagOutline;
			}
			else if (first == menuItem_Mark_MarkAsRead)
			{
				stripButton_Mark.ImageList = MultiResImageResources.Read;
			}
			else if (first == menuItem_Mark_MarkAsUnread)
			{
				stripButton_Mark.ImageList = MultiResImageResources.Unread;
			}
			else if (first == menuItem_Mark_MoveToJunk)
			{
				stripButton_Mark.ImageList = MultiResImageResources.Junk;
			}
			else if (first == menuItem_Mark_MoveToInbox)
			{
				stripButton_Mark.ImageList = MultiResImageResources.MoveToInbox;
			}
			else if (first == menuItem_Mark_MoveToArchive)
			{
				stripButton_Mark.ImageList = MultiResImageResources.Archive;
			}
			else if (showTagButton)
			{
				stripButton_Mark.ImageList = MultiResImageResources.TagOutline;
			}
			else
			{
				stripButton_Mark.ImageList = MultiResImageResources.Mark;
			}

			bool checkedSpam = false;
			bool checkedInbox = false;
			bool checkedFlagged = false;
			bool checkedNotFlagged = false;
			bool checkedUnread = false;
			bool checkedRead = false;


			// Each flag records whether any active message has that property. The loop stops early
			// once all six are set, because further messages cannot change the result.
			foreach (var msg in messages)
			{
				if (!readOnly.GetValueOrDefault())
				{
					// A message already in a spam folder offers "move to inbox", and any other
					// message offers "move to junk". For example, one spam message and one inbox
					// message make both options visible.
					if (msg.Folder.IsFolderSpamFolder())
					{
						checkedInbox = true;
					}
					else
					{
						checkedSpam = true;
					}
				}

				if (msg.Flags.HasFlag(RenriVel.Storage.MailFlags.Flagged))
					checkedFlagged = true;

				// Despite its name, checkedNotFlagged is set by the Important flag, and only that
				// decides between the Edit Note and Add Note labels.
				if (msg.Flags.HasFlag(RenriVel.Storage.MailFlags.Important))
					checkedNotFlagged = true;

				if ((msg.Flags & RenriVel.Storage.MailFlags.HasBeenRead) != 0)
					checkedRead = true;
				else
					checkedUnread = true;

				if (checkedInbox && checkedSpam && checkedFlagged && checkedNotFlagged && checkedRead && checkedUnread)
					break;
			}

			menuItem_Mark_MoveToJunk.Visible = menuItem_Actions_MoveToJunk.Visible = checkedSpam;

			menuItem_Mark_MoveToInbox.Visible = menuItem_Actions_MoveToInbox.Visible = checkedInbox;

			menuItem_Actions_Separator4.Visible = checkedSpam || checkedInbox || menuItem_Actions_MoveToArchive.Visible;

			stripButton_MoveToJunk.Position = checkedSpam ? ToolStripItemPosition.ShowInToolStrip : ToolStripItemPosition.ShowUnderMore;
			stripButton_MoveToInbox.Position = checkedInbox ? ToolStripItemPosition.ShowInToolStrip : ToolStripItemPosition.ShowUnderMore;
			stripButton_WatchForReply.Position = checkedFlagged ? ToolStripItemPosition.ShowInToolStrip : ToolStripItemPosition.ShowUnderMore;
			// Watch-for-reply and snooze take turns on the toolbar: watch-for-reply shows when any
			// message is flagged, and snooze shows otherwise.
			stripButton_Snooze.Position = !checkedFlagged ? ToolStripItemPosition.ShowInToolStrip : ToolStripItemPosition.ShowUnderMore;

			menuItem_Actions_EditNote.Text = stripButton_EditNote.Text = checkedNotFlagged ? UIResources.Controls_base.EditNote : UIResources.Controls_base.AddNote;
			menuItem_Actions_EditNote.Enabled = stripButton_EditNote.Enabled = messages.Any();

			stripButton_Resend.Enabled = checkedFlagged;
			menuItem_Actions_Resend.Visible = checkedFlagged;
			// The forward-menu resend entry keeps its current availability and additionally
			// requires a flagged message.
			menuItem_Forward_Resend.Visible = menuItem_Forward_Resend.Available && checkedFlagged;

			menuItem_Mark_FollowUp.Enabled = !readOnly.GetValueOrDefault();

			menuItem_Actions_MarkAsRead.Enabled = stripButton_MarkAsRead.Enabled = (!readOnly.GetValueOrDefault() && (storedMail != null || conversation != null)) && checkedUnread;

			menuItem_Actions_MarkAsUnread.Enabled = stripButton_MarkAsUnread.Enabled = (!readOnly.GetValueOrDefault() && (storedMail != null || conversation != null)) && checkedRead;

			menuItem_Actions_Tag.Enabled =
				menuItem_Actions_Pin.Enabled =
				menuItem_Actions_Flag.Enabled =
				menuItem_Actions_Snooze.Enabled =
				menuItem_Context_WatchForReply.Enabled =
				menuItem_Actions_MoveToJunk.Enabled =
				menuItem_Actions_Delete.Enabled =
				menuItem_Actions_MoveToFolder.Enabled =
				menuItem_Main_View.Enabled = !readOnly.GetValueOrDefault() && (storedMail != null || conversation != null);

			stripButton_Tag.Enabled =
				stripButton_Delete.Enabled =
				stripButton_MoveToInbox.Enabled =
				stripButton_Pin.Enabled =
				stripButton_FollowUp.Enabled =
				stripButton_MoveToJunk.Enabled =
				stripButton_MoveToFolder.Enabled =
				stripButton_WatchForReply.Enabled =
				stripButton_Snooze.Enabled = !readOnly.GetValueOrDefault() && (storedMail != null || conversation != null);

			ResumeLayout();
		}

		private void controlMessageDetail1_ZoomChanged(object sender, EventArgs e)
		{
			// The detail control's current zoom is persisted on every change, so later views open
			// at the same zoom.
			RenriVel.Program.Settings.EmailViewZoomFactor = controlMessageDetail1.Zoom;
		}
	}
}
