/*
 * Handles the event window's File, Event and Tools menus, the online-meeting link, and the
 * quick-text and signature drop-downs. Save-as, print, iCal forward and iCal view go through
 * SaveDataToTempEvent, whose callback gets an item or null, and a null item skips the action.
 * Reply and forward read the description's HTML from the embedded browser through a callback when
 * the description editor is visible, and the mail window is created inside that callback. The menu
 * drop-down handler resets the enabled and checked states before each display, using the event's
 * folder and the user's scheduling role. Quick-text and signature menus are rebuilt from the
 * program's snippet lists, and again after the manage dialog reports a change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.HtmlOperations;
using RenriVel.Mail;
using RenriVel.Printing;
using RenriVel.Printing.Event;
using RenriVel.Schedule;
using RenriVel.Schedule.Attendee;
using RenriVel.Schedule.Recurrence;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Schedule;
using RenriVel.Storage.Application.Snippet;
using RenriVel.UI.Forms;
using RenriVel.UI.Schedule;
using RenriVel.Utils;
using RenriVel.Import;
using RenriVel.Resources.UI;
using RenriVel.UI.Controls.Calendar;
using RenriVel.Storage.Snippet.Data;

namespace RenriVel.UI.Forms
{
	/// <summary>
	/// Form for the date/time related appointment.
	/// </summary>
	public partial class formEvent : AccountHeaderFormWithToolbar
	{
		#region Common functions

		private MailAccount GetMailAccount()
		{
			// Null when the form has no folder; the result is passed on to formSendMail even when
			// null.
			return folder?.Account.GetBindingAccount<MailAccount>();
		}

		private void CreateReply(IEnumerable<MailAddress> addresses)
		{
			// The subject comes from whichever summary control is showing: the editable text box
			// or the read-only label.
			string orgSubject = text_General_Summary.Visible ? text_General_Summary.Text : selectableLabel_ReadOnly_Summary.Text;
			var replySubject = BaseTextHelpers.GenerateReplySubject(orgSubject, Program.Settings.SubjectRepliesStyleOptions);

			// Attachments come from the stored event, not from unsaved edits; with no event the
			// list is empty, so no attachments are added below.
			var attachments = evnt != null ? Attachments.CommonOperations.ConvertToMailAttachments(evnt) : new List<RenriVel.Mail.Attachment>();

			if (text_General_Description.Visible)
			{
				// The HTML arrives in a callback, so the mail window is created and shown only
				// when it runs, which may be after CreateReply has returned.
				text_General_Description.WebBrowser.GetInnerHtml((innerHtmlText) =>
				{
					var sendForm = formSendMail.CreateNew(addresses, replySubject, innerHtmlText, GetMailAccount());

					if (attachments.Any())
						sendForm.AddAttachments(attachments);

					sendForm.Show();
				});
			}
			else
			{
				// Without a visible description editor the reply body is empty.
				var sendForm = formSendMail.CreateNew(addresses, replySubject, String.Empty, GetMailAccount());

				if (attachments.Any())
					sendForm.AddAttachments(attachments);

				sendForm.Show();
			}
		}

		#endregion Common functions

		#region ToolStrip menu events
		private void menuItem_Menu_File_Save_Click(object sender, EventArgs e)
		{
			// The save runs with an empty callback, so nothing else happens after saving.
			SaveDataToEvent(a => { });
		}

		private void menuItem_Menu_File_SaveAs_Click(object sender, EventArgs e)
		{
			SaveDataToTempEvent(async item =>
			{
				if (item == null)
					return;

				await CommonOperations.SaveAsAsync(this, item);
			});
		}

		private void menuItem_Menu_File_Print_Click(object sender, EventArgs e)
		{
			SaveDataToTempEvent(item =>
			{
				if (item == null)
					return;

				// Prints the item built from the form's current contents, not the stored event.
				EventPrinter.Print(this, null, item, new EventTableView(), true);
			});
		}

		private void menuItem_Menu_File_Close_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void menuItem_Menu_Event_Reply_Click(object sender, EventArgs e)
		{
			// Reply goes only to the organizer; with no organizer or no address the list is empty
			// and the mail window still opens, with no recipients.
			MailAddress organizerMailAddress = organizer != null
			? GetAttendeeMailAddress(organizer)
			: null;

			var addresses = organizerMailAddress != null
				? new List<MailAddress>() { organizerMailAddress }
				: new List<MailAddress>();

			CreateReply(addresses);
		}

		private void menuItem_Menu_Event_ReplyAll_Click(object sender, EventArgs e)
		{
			var addresses = new List<MailAddress>();

			MailAddress organizerMailAddress = organizer != null
			? GetAttendeeMailAddress(organizer)
			: null;

			if (organizerMailAddress != null)
			{
				addresses.Add(organizerMailAddress);
			}

			// Reply-all puts the organizer first and then the attendees; an address in both lists
			// is not removed.
			addresses.AddRange(GetAttendeesMailAddresses());

			CreateReply(addresses);
		}

		private void menuItem_Menu_Event_Forward_Click(object sender, EventArgs e)
		{
			if (evnt != null)
			{
				// When the event can't be forwarded, the iCal forward is used instead.
				if (evnt.CanForward())
				{
					(_, var form) = formSendMail.CreateForwardFromEvent(null, evnt, false);
					// The returned form may be null, so showing it is guarded.
					form?.Show();
				}
				else
				{
					menuItem_Menu_Event_ForwardAsICal_Click(sender, e);
				}
			}
		}

		private void menuItem_Menu_Event_ForwardAsICal_Click(object sender, EventArgs e)
		{
			SaveDataToTempEvent(item =>
			{
				if (item == null)
					return;

				// The subject is built from the summary text box even when the read-only label is
				// the one showing.
				var subject = BaseTextHelpers.GenerateForwardSubject(text_General_Summary.Text, Program.Settings.SubjectForwardsStyleOptions);

				if (text_General_Description.Visible)
				{
					text_General_Description.WebBrowser.GetInnerHtml((innetHtmlText) =>
					{
						CommonOperations.ForwardAsiCal(new List<IScheduleObject>() { item }, subject, innetHtmlText, GetMailAccount());
					});
				}
				else
				{
					CommonOperations.ForwardAsiCal(new List<IScheduleObject>() { item }, subject, string.Empty, GetMailAccount());
				}
			});
		}

		private void menuItem_Menu_Event_SendEmail_Click(object sender, EventArgs e)
		{
			// The summary is used unchanged as the subject and the body is empty; the menu item is
			// enabled only when attendees exist.
			var sendForm = formSendMail.CreateNew(GetAttendeesMailAddresses(), text_General_Summary.Text, String.Empty, GetMailAccount());
			sendForm.Show();
		}

		private void menuItem_Menu_Event_CopyToFolder_Click(object sender, EventArgs e)
		{
			// A null target lets MoveOrCopyToFolder ask for a folder, or passes the null on to the
			// shared operation.
			MoveOrCopyToFolder(null, false);
		}

		private void menuItem_Menu_Event_MoveToFolder_Click(object sender, EventArgs e)
		{
			MoveOrCopyToFolder(null, true);
		}

		private void MoveOrCopyToFolder(Folder targetFolder, bool move)
		{
			// Only events in a physical folder can be copied or moved; anything else does nothing.
			if (evnt != null && evnt.Folder != null && evnt.Folder.IsPhysical)
			{
				// An occurrence or overridden instance is copied as a new non-recurring event in
				// the target folder instead of being moved as it is.
				if (evnt.Type == RecurringItemType.Occurrence || evnt.Type == RecurringItemType.Overridden)
				{
					if (targetFolder == null)
					{
						using (formSelectFolder formSelectFolder = new formSelectFolder(formSelectFolder.LastSelectedEventFolder, FolderType.Event))
						{
							if (formSelectFolder.ShowDialog(this) == DialogResult.OK && formSelectFolder.SelectedFolder != null)
							{
								targetFolder = formSelectFolder.SelectedFolder;
							}
						}
					}

					// A cancelled dialog, or one with no selected folder, ends the operation with
					// nothing changed.
					if (targetFolder == null)
					{
						return;
					}

					targetFolder.EventItems.Add(RenriVel.Abstractions.UI.Schedule.CommonOperations.CreateNonrecurring(evnt, targetFolder));

					if (move)
					{
						// For a move the instance is then removed from its source folder; Changed
						// is cleared before Close so the form is not treated as unsaved.
						evnt.Folder.EventItems.Remove(evnt);

						Changed = false;

						Close();
					}
				}
				else
				{
					// Other events go to the shared operation with a target that may still be
					// null.
					CommonOperations.MoveOrCopyToFolder(this, new List<EventItem>() { evnt }, targetFolder, move);
				}
			}
		}

		private void menuItem_Menu_Event_ShowAsIcal_Click(object sender, EventArgs e)
		{
			SaveDataToTempEvent(item =>
			{
				if (item == null)
					return;

				var eventView = formSource.CreateICalendarView(item);
				eventView.Show();
			});
		}

		private void menuItem_Menu_Event_Delete_Click(object sender, EventArgs e)
		{
			if (evnt != null && evnt.Folder != null && evnt.Folder.IsPhysical)
			{
				// Callbacks from the folder are detached before the delete runs.
				DetachFolderCallbacks();

				var result = UIUtils.DeleteItemsWithUndo(this, new EventItem[] { evnt });
				// The form closes when items were deleted or, for an occurrence, the series was
				// changed; any other result leaves it open.
				if (result.HasFlag(UIUtils.DeleteItemsResult.ItemsDeleted) || result.HasFlag(UIUtils.DeleteItemsResult.OccurrenceChanged))
				{
					Changed = false;

					Close();
				}
			}
		}

		private void menuItem_Menu_Tools_UseAutomaticSpellCheck_Click(object sender, EventArgs e)
		{
			// The menu's check mark is refreshed from this flag the next time the drop-down opens.
			text_General_Description.SpellCheckerActive = !text_General_Description.SpellCheckerActive;
		}

		private void menuItem_Menu_Tools_CheckSpelling_Click(object sender, EventArgs e)
		{
			text_General_Description.ShowSpellCheckForm();
		}

		private void menuItem_Menu_Tools_NextMisspelled_Click(object sender, EventArgs e)
		{
			text_General_Description.SpellChecker.FindNextMisspelled(false);
		}

		private void menuItem_Menu_Tools_MarkAllMisspelled_Click(object sender, EventArgs e)
		{
			text_General_Description.SpellChecker.Recheck();
		}

		private void menuItem_Menu_Tools_Translate_Click(object sender, EventArgs e)
		{
			UIUtils.ShowTranslateDialog(text_General_Description.WebBrowser);
		}

		private void LinkLabelOnlineMeeting_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				// Only a left click opens the link; other buttons do nothing here.
				UIUtils.OpenUrl(evnt.OnlineMeetingUri.AbsoluteUri);
			}
		}

		private void menuItem_LinkLabelOnlineMeeting_CopyLink_Click(object sender, EventArgs e)
		{
			// The same URI text is passed as both clipboard arguments.
			global::HtmlEditorControl.ClipboardHelper.CopyToClipboard(evnt.OnlineMeetingUri.AbsoluteUri, evnt.OnlineMeetingUri.AbsoluteUri);
		}

		#endregion ToolStrip menu events

		#region Option Tab Events

		private void MenuItem_Menu_Event_Tag_CategoriesChanged(object sender, EventArgs e)
		{
			// Keeps the category combo in step with the tag submenu and marks the form changed.
			combo_General_Category.VisibleSelectedItems = menuItem_Menu_Event_Tag.SelectedCategoryNames.ToList();

			Changed = true;
		}

		#endregion Option Tab Events

		#region Menu Events

		private void toolStripButton_Menu_DropDownOpening(object sender, CancelEventArgs e)
		{
			// The submenu is refreshed before its selection is set from the category combo, with
			// null entries dropped.
			menuItem_Menu_Event_Tag.RefreshSubmenu();
			menuItem_Menu_Event_Tag.SelectedCategoryNames = combo_General_Category.AllSelectedItems.Where(i => i != null).Cast<string>().ToList();

			// The language submenu is cleared and rebuilt on every opening, and stays empty when
			// there is no spell-check handler.
			menuItem_Menu_Tools_SpellCheckLanguage.DropDownItems.Clear();
			if (text_General_Description.SpellCheckerHandler != null)
			{
				text_General_Description.SpellCheckerHandler.CreateContextMenu(menuItem_Menu_Tools_SpellCheckLanguage.DropDownItems);
			}

			// Send e-mail is enabled only when there is at least one attendee.
			menuItem_Menu_Event_SendEmail.Enabled = attendees is { } && attendees.Count() > 0;

			menuItem_Menu_Tools_UseAutomaticSpellCheck.Checked = text_General_Description.SpellCheckerActive;

			// Delete, copy and move need an event in a physical, writable folder; without an event
			// all three are disabled.
			menuItem_Menu_Event_Delete.Enabled
				= menuItem_Menu_Event_CopyToFolder.Enabled
				= menuItem_Menu_Event_MoveToFolder.Enabled
				= evnt != null && evnt != null
					? evnt.Folder != null && evnt.Folder.IsPhysical && !evnt.Folder.IsReadOnly
					: false;

			if (evnt != null)
			{
				// Only the role is used here; the out values are ignored.
				ScheduleUserRole currentRole = evnt.GetScheduleUserRole(out var acc, out var att);

				// Reply is turned off for an event with no scheduling partners (Independent), and
				// always when no event exists.
				menuItem_Menu_Event_Reply.Enabled
				= menuItem_Menu_Event_ReplyAll.Enabled
				= currentRole != ScheduleUserRole.Independent;
			}
			else
			{
				menuItem_Menu_Event_Reply.Enabled
				= menuItem_Menu_Event_ReplyAll.Enabled
				= false;
			}
		}
		#endregion

		#region Quick texts

		private void ReloadDropDownButtonQuickText()
		{
			// When the drop-down is null, reading DropDownItems is done only for its side effect.
			if (stripButton_QuickTexts.DropDown == null)
			{
				_ = stripButton_QuickTexts.DropDownItems;
			}

			ReloadDropDownButtonQuickText(stripButton_QuickTexts.DropDown);
		}

		private void ReloadDropDownButtonQuickText(ToolStripDropDown dropDown)
		{
			dropDown.SuspendLayout();

			var items = dropDown.Items;

			// Old items are disposed as well as removed; the signature rebuild only clears them.
			CommonUIUtils.ClearAndDispose(items);

			var texts = Program.Snippets.SortedQuickTexts;

			if (texts.Count > 0)
			{
				int i = 0;
				foreach (var quickText in texts)
				{
					var item = new ToolStripMenuItemEx(quickText.Name.EscapeAmpersand());
					item.Tag = quickText;
					// The first nine quick texts get Ctrl+Shift+1 to 9: i = 0 gives D1 and i = 8
					// gives D9, because Keys.D1 + i steps through the digit keys.
					if (i < 9)
					{
						item.ShortcutKeys = Keys.Control | Keys.Shift | Keys.D1 + i;
					}

					items.Add(item);
					item.Click += stripDropDownButton_QuickTexts_MenuItem_Click;

					i++;
				}

				// The separator is added only when there are quick texts, so the menu can hold
				// just Manage.
				items.Add(new ToolStripSeparator());
			}

			// Manage is always added; its "Manage" string tag is what the click handler tests for.
			items.Add(new ToolStripMenuItemEx(Resources.UI.Forms.Manage2, (Image)null, stripDropDownButton_QuickTexts_MenuItem_Click) { Tag = "Manage" });

			//set search textbox on top if more then 7 items
			if (dropDown.Items.Count >= 8)
			{
				var searchTBox = CreateSearchMenuItem();
				dropDown.Items.Insert(0, searchTBox);

				// Removing the handler before adding it keeps repeated reloads from attaching it
				// twice.
				dropDown.Opening -= QuickTextDropDown_Opening;
				dropDown.Opening += QuickTextDropDown_Opening;
			}

			dropDown.ResumeLayout();
		}

		// The same search box as the quick-text menu of the mail window: it hides the items that do
		// not contain the typed text.
		private static ToolStripSearchTextBox CreateSearchMenuItem() => formSendMail.CreateSearchMenuItem();

		private static void QuickTextDropDown_Opening(object sender, CancelEventArgs e)
		{
			if (sender is ToolStripDropDownMenu dropDownMenu)
			{
				var searchTBox = dropDownMenu.Items.OfType<ToolStripSearchTextBox>().FirstOrDefault();
				if (searchTBox != null)
				{
					var size = searchTBox.Size;
					// The search box is widened to the menu's text area each time the menu opens.
					size.Width = dropDownMenu.GetTextRectangle().Width;
					searchTBox.Size = size;
				}
			}
		}

		private void stripDropDownButton_QuickTexts_MenuItem_Click(object sender, EventArgs e)
		{
			var item = sender as ToolStripMenuItem;

			// A snippet tag inserts that quick text; the "Manage" string tag opens the manage
			// dialog.
			if (item?.Tag is Snippet quickText)
			{
				if (!string.IsNullOrEmpty(quickText.Styles))
				{
					// A random id scopes the snippet's styles: the styles are wrapped with it, and
					// the body is placed in a span with that id.
					var styleId = HtmlUtils.GetRandomTagId();
					text_General_Description.WebBrowser.InsertStyle(CssUtils.WrapStyles(quickText.Styles, styleId));
					text_General_Description.WebBrowser.SetSelectedHtml($"<span id=\"{styleId}\">{GetConvertedSnippetHtml(quickText.Body)}</span>");
				}
				else
				{
					text_General_Description.WebBrowser.SetSelectedHtml(GetConvertedSnippetHtml(quickText.Body));
				}

				// The script checks that the function exists, so it does nothing on a page without
				// it.
				text_General_Description.WebBrowser.ExecuteJavaScript("if (typeof(addPlaceholderCallbacks) !== 'undefined') addPlaceholderCallbacks();");

				// It jumps to the first placeholder only when the snippet body contains the
				// placeholder marker.
				if (quickText.Body.Contains("_em_placeholder"))
				{
					text_General_Description.WebBrowser.ExecuteJavaScript("if (typeof(findNextPlaceholder) !== 'undefined') findNextPlaceholder(false);");
				}
			}
			else if (string.Equals(item?.Tag as string, "Manage"))
			{
				using (var dlg = new FormSnippets(SnippetType.QuickText))
				{
					dlg.ShowDialog(this);

					if (dlg.WasChanged)
					{
						// The menu is rebuilt only when the dialog reports a change.
						ReloadDropDownButtonQuickText();
					}
				}
			}
		}

		#endregion

		#region Signatures

		private void ReloadDropDownButtonSignature()
		{
			if (stripButton_Signatures.DropDown == null)
			{
				_ = stripButton_Signatures.DropDownItems;
			}

			ReloadDropDownButtonSignature(stripButton_Signatures.DropDown);
		}

		private void ReloadDropDownButtonSignature(ToolStripDropDown dropDown)
		{
			dropDown.SuspendLayout();

			var items = dropDown.Items;
			// Unlike the quick-text rebuild, old items are removed but not disposed.
			items.Clear();

			var signatures = Program.Snippets.SortedSignatures;

			if (signatures.Count > 0)
			{
				// None and its separator lead the menu only when signatures exist.
				items.Add(new ToolStripMenuItemEx(Resources.UI.Forms.None, (Image)null, signatureMenuItem_Click) { Tag = "None" });

				items.Add(new ToolStripSeparator());

				int i = 0;
				foreach (var signature in signatures)
				{
					var item = new ToolStripMenuItemEx(signature.Name.EscapeAmpersand());
					item.Tag = signature;
					if (i < 9)
					{
						// Signatures get Ctrl+1 to 9 without Shift, so they differ from the
						// quick-text shortcuts.
						item.ShortcutKeys = Keys.Control | Keys.D1 + i;
					}

					items.Add(item);
					item.Click += signatureMenuItem_Click;

					i++;
				}

				items.Add(new ToolStripSeparator());

				// A second submenu lists the same signatures for insertion at the caret; its
				// clicks are handled by DropDownItemClicked, not by per-item Click handlers.
				var insertOnCaretDropdown = new ToolStripMenuItemEx(Resources.UI.Forms.InsertSignatureOnCaret);
				insertOnCaretDropdown.Tag = "InsertOnCaret";
				insertOnCaretDropdown.DropDownItemClicked += insertOnCaretMenuItem_DropDownItemClicked;
				foreach (var signature in signatures)
				{
					var item = new ToolStripMenuItemEx(signature.Name.EscapeAmpersand());
					item.Tag = signature;
					insertOnCaretDropdown.DropDownItems.Add(item);
				}
				items.Add(insertOnCaretDropdown);

				items.Add(new ToolStripSeparator());
			}

			items.Add(new ToolStripMenuItemEx(Resources.UI.Forms.Manage2, (Image)null, signatureMenuItem_Click) { Tag = "Manage" });

			dropDown.ResumeLayout();
		}

		private void signatureMenuItem_Click(object sender, EventArgs e)
		{
			// The direct cast requires the sender to be a ToolStripMenuItem.
			var item = (ToolStripMenuItem)sender;

			if (string.Equals(item.Tag as string, "Manage"))
			{
				using (var dlg = new FormSnippets(SnippetType.Signature))
				{
					dlg.ShowDialog(this);

					if (dlg.WasChanged)
					{
						ReloadDropDownButtonSignature();
					}
				}
			}
			else if (!string.Equals(item.Tag as string, "InsertOnCaret"))
			{
				// Clicks on the insert-at-caret parent are ignored; for None or a signature, the
				// matching top-level item is checked by Tag equality, and the tag is stored on the
				// button before ReplaceSignature runs.
				var existing = new List<ToolStripItem>();
				// The items are copied into a list before the loop over them.
				existing.AddRange(stripButton_Signatures.DropDownItems.Cast<ToolStripItem>());
				foreach (var ex in existing)
				{
					if (ex is ToolStripMenuItem ti && item.Tag != null)
					{
						ti.Checked = item.Tag.Equals(ti.Tag);
					}
				}

				stripButton_Signatures.Tag = item.Tag;
				ReplaceSignature();
			}
		}

		private void insertOnCaretMenuItem_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			if (e.ClickedItem is ToolStripMenuItem item
				&& item.Tag is Snippet quickText)
			{
				if (!string.IsNullOrEmpty(quickText.Styles))
				{
					// Unlike the quick-text insert, the styles go in unwrapped and the body is not
					// placed in a span.
					text_General_Description.WebBrowser.InsertStyle(quickText.Styles);
				}
				text_General_Description.WebBrowser.SetSelectedHtml(GetConvertedSnippetHtml(quickText.Body));
			}
		}

		#endregion
	}
}
