/*
 * Drives the task form's main menu, field visibility and snippet drop-downs. The menu is refreshed
 * each time it opens, and fields the current account flags as unsupported are hidden, with
 * attendee data cleared when attendees are unsupported. The quick-text and signature drop-downs
 * are rebuilt from the shared snippet store. Snippet items carry their Snippet in Tag, while
 * command items carry the marker strings "Manage", "None" or "InsertOnCaret", which the click
 * handlers compare against. Chosen snippets go into the description editor's browser as HTML, with
 * their CSS scoped under a random wrapper id.
 */
using RenriVel.Accounts;
using RenriVel.Accounts.AutoDiscover;
using RenriVel.HtmlOperations;
using RenriVel.Imap;
using RenriVel.Logging;
using RenriVel.Mail;
using RenriVel.Schedule;
using RenriVel.Schedule.Attendee;
using RenriVel.Schedule.Task;
using RenriVel.Settings;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Schedule;
using RenriVel.Storage.Application.Snippet;
using RenriVel.Storage.Application.Task;
using RenriVel.Storage.Schedule.Data;
using RenriVel.Storage.Snippet.Data;
using RenriVel.UI.Controls;
using RenriVel.IM;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.DateTimePicker;
using RenriVel.ErrorReporter;
using RenriVel.Common.UI.Forms;
using RenriVel.HtmlOperations;
using RenriVel.Interop;
using RenriVel.Schedule.OnlineMeeting;
using RenriVel.UI.Controls.TextBox;

namespace RenriVel.UI.Forms {
	public partial class formTask : AccountHeaderFormWithToolbar {
		/// <summary>
		/// Runs each time the menu opens, so the tag submenu, spell-check languages and enabled
		/// states reflect the form as it is at that moment.
		/// </summary>
		private void toolStripButton_Menu_DropDownOpening(object sender, CancelEventArgs e) {
			menuItem_Menu_Task_Tag.RefreshSubmenu();
			// Null entries are dropped before the Cast, so the tag submenu only gets real category
			// names.
			menuItem_Menu_Task_Tag.SelectedCategoryNames = combo_General_Category.AllSelectedItems.Where(i => i != null).Cast<String>().ToList();

			// The language list is emptied on every opening so repeated openings don't stack
			// duplicate entries; it stays empty when the editor has no spell-checker handler.
			menuItem_Menu_Tools_SpellCheckLanguage.DropDownItems.Clear();

			if (text_General_Description.SpellCheckerHandler != null) {
				text_General_Description.SpellCheckerHandler.CreateContextMenu(menuItem_Menu_Tools_SpellCheckLanguage.DropDownItems);
			}

			// Sending email needs at least one attendee; a null attendee collection also disables
			// it.
			menuItem_Menu_Task_SendEmail.Enabled = attendees != null && attendees.Count() > 0;
			menuItem_Menu_Tools_UseAutomaticSpellCheck.Checked = text_General_Description.SpellCheckerActive;

			// Move, copy and delete are enabled only for a task that lives in a physical folder.
			this.menuItem_Menu_Task_MoveToFolder.Enabled = this.menuItem_Menu_Task_CopyToFolder.Enabled = this.menuItem_Menu_Task_Delete.Enabled =
				task != null && task != null && task.Folder != null && task.Folder.IsPhysical;

			if (task != null) {
				ScheduleUserRole scheduleUserRole = task.GetScheduleUserRole(out ISchedulingAccount senderAccount, out Attendee attendee);

				// Reply is disabled when the current user is only an attendee of the task.
				menuItem_Menu_Task_Reply.Enabled = scheduleUserRole != ScheduleUserRole.Attendee;
			}
			else {
				// With no task, both Reply and Reply All are disabled.
				this.menuItem_Menu_Task_Reply.Enabled = this.menuItem_Menu_Task_ReplyAll.Enabled = false;
			}
		}

		private void text_General_Description_ToolBarCustomizeNeeded(object sender, EventArgs e) {
			// Opens the editor for the HTML editor's toolbar items and disposes the dialog when it
			// closes.
			using (var form = new FormEditToolStripItems(toolStripItemsLoader_HtmlEditor)) {
				form.ShowDialog(this);
			}
		}

		/// <summary>
		/// Reads the unsupported-field flags once and hides each label together with its input, so
		/// no orphaned label remains visible.
		/// </summary>
		private void CheckUnsupportedFields() {
			UnsupportedFields unsupportedFields = UnsupportedFields;

			this.label_Location.Visible = this.text_General_Location.Visible = !unsupportedFields.HasFlag(UnsupportedFields.Location);

			if (unsupportedFields.HasFlag(UnsupportedFields.Attendees)) {
				// Dropping attendee support removes the contact controls, the attendee list and
				// the organizer, and marks the scheduling as changed.
				CommonUIUtils.ClearAndDispose(controlDisplayContactContainer.Controls);

				attendees.Clear();
				organizer = null;
				schedulingChanged = true;

				this.tableLayout_Assign.Visible = this.label_AssignTo.Visible = false;
			}
			else {
				// When attendees are supported, the assignment row still appears only in Advanced
				// mode.
				this.tableLayout_Assign.Visible = this.label_AssignTo.Visible = formMode == FormMode.Advanced;
			}


			this.label_Category.Visible = this.combo_General_Category.Visible = this.menuItem_Menu_Task_Tag.Visible = !unsupportedFields.HasFlag(UnsupportedFields.Category);
			this.label_Start.Visible = this.date_General_StartDate.Visible = !unsupportedFields.HasFlag(UnsupportedFields.Start);

			this.label_Recurrence.Visible = this.comboRecurrence.Visible = !unsupportedFields.HasFlag(UnsupportedFields.Recurrence);

			setAttachmentsLabel(!unsupportedFields.HasFlag(UnsupportedFields.Attachments));

			// Reminders need both a positive reminder limit and support; for example, a
			// MaximumReminders of 0 hides them even when the flag is not set.
			Boolean remindersVisible = MaximumReminders > 0 && !unsupportedFields.HasFlag(UnsupportedFields.Reminder);

			this.label_Reminder.Visible = this.date_General_ReminderDate.Visible = this.date_General_ReminderTime.Visible = remindersVisible;

			// The layout is updated before the add-reminder link's visibility is read, and again
			// after any extra reminder rows have been removed.
			UpdateReminderLayout();

			if (!linkLabel_AddReminder.Visible) {
				ClearAdditionalReminderRows();
			}

			UpdateReminderLayout();

			this.label_Complete.Visible = this.numeric_General_Percent.Visible = !unsupportedFields.HasFlag(UnsupportedFields.Completed);
			this.check_Private.Visible = !unsupportedFields.HasFlag(UnsupportedFields.PrivateTask);

			// Image insertion is only ever switched off here, never switched back on.
			if (text_General_Description.AllowImageInsertion && unsupportedFields.HasFlag(UnsupportedFields.InsertImage)) {
				text_General_Description.AllowImageInsertion = false;
			}
		}

		private void ReloadDropDownButtonQuickText() {
			if (stripButton_QuickTexts.DropDown == null) {
				var dropDowns = stripButton_QuickTexts.DropDownItems;
			}

			ReloadDropDownButtonQuickText(stripButton_QuickTexts.DropDown);
		}

		/// <summary>
		/// Rebuilds the quick-text menu from scratch; the old items are disposed, not just removed.
		/// </summary>
		private void ReloadDropDownButtonQuickText(ToolStripDropDown dropDown) {
			dropDown.SuspendLayout();

			var menuItems = dropDown.Items;

			CommonUIUtils.ClearAndDispose(menuItems);

			var snippets = Program.Snippets.SortedQuickTexts;
			if (snippets.Count > 0) {
				int index = 0;
				foreach (var quickText in snippets) {
					var cTsmQuickText = new ToolStripMenuItemEx(quickText.Name.EscapeAmpersand()) {
						Tag = quickText,
					};

					var tsmQuickText = cTsmQuickText;
					// Only the first nine quick texts get shortcuts, Ctrl+Shift+1 to Ctrl+Shift+9;
					// since + binds tighter than |, index 3 gives Keys.D1 + 3, which is D4.
					if (index < 9) {
						tsmQuickText.ShortcutKeys = Keys.Control | Keys.Shift | Keys.D1 + index;
					}

					menuItems.Add(tsmQuickText);

					tsmQuickText.Click += stripDropDownButton_QuickTexts_MenuItem_Click;

					index++;
				}

				// The separator appears only when at least one quick text exists, so an empty
				// store shows just the Manage item.
				menuItems.Add(new ToolStripSeparator());
			}

			var cTsmManageQuickTexts = new ToolStripMenuItemEx(Resources.UI.Forms.Manage2, null, stripDropDownButton_QuickTexts_MenuItem_Click) {
				Tag = "Manage",
			};

			menuItems.Add(cTsmManageQuickTexts);

			// The count includes the separator and the Manage item, so six quick texts give 6 + 1
			// + 1 = 8 items and add the search box at the top.
			if (dropDown.Items.Count >= 8) {
				var searchTSMI = CreateSearchMenuItem();
				dropDown.Items.Insert(0, searchTSMI);

				// The handler is removed before it is added, so reloading the same drop-down never
				// attaches it twice.
				dropDown.Opening -= QuickTextDropDown_Opening;
				dropDown.Opening += QuickTextDropDown_Opening;
			}

			dropDown.ResumeLayout();
		}

		/// <summary>
		/// Builds a search box that filters its sibling menu items by snippet name as the user
		/// types.
		/// </summary>
		private static ToolStripSearchTextBox CreateSearchMenuItem() {
			var searchTBox = new ToolStripSearchTextBox();
			searchTBox.SearchText = Resources.UI.Forms.Search + "\u200C";
			searchTBox.TextChanged += (s, e) => {
				if (s is ToolStripSearchTextBox tsmSearch) {
					foreach (var item in tsmSearch.Owner.Items.OfType<ToolStripItem>().Where(i => i != tsmSearch)) {
						// An empty search restores every item, separators included.
						if (tsmSearch.Text.Length == 0) {
							item.Visible = true;
							continue;
						}
						else {
							// The match is case-insensitive; a snippet with a null Name makes the
							// comparison false, so it is hidden.
							if (item.Tag is Snippet snippet) {
								item.Visible =
									tsmSearch.Text.Length > 0 &&
									(snippet.Name?.IndexOf(tsmSearch.Text, StringComparison.OrdinalIgnoreCase) >= 0
									);
							}
							else if (item is ToolStripSeparator) {
								// Separators are hidden while filtering. Items that are neither
								// snippets nor separators, such as Manage, keep their current
								// visibility.
								item.Visible = false;
							}
						}
					}

					// Last throws if no item other than the box is visible; the visible items
					// before this one decide which separators remain.
					var lastVisible = tsmSearch.Owner.Items.OfType<ToolStripItem>().Last(i => i != tsmSearch && i.Visible);
					var index = tsmSearch.Owner.Items.IndexOf(lastVisible);

					var visibleItems = tsmSearch.Owner.Items.OfType<ToolStripItem>().Take(index).Where(i => i.Visible && i != tsmSearch).ToList();

					// Separators that would trail the remaining visible entries are hidden, so the
					// filtered list doesn't end on a dangling divider.
					if (visibleItems.Count == 0) {
						for (var i = index + 1; i < tsmSearch.Owner.Items.Count; i++) {
							if (tsmSearch.Owner.Items[i] is ToolStripSeparator tsmSeparator) {
								tsmSeparator.Visible = false;
							}
						}
					}
					else {
						var lastVisibleItem = visibleItems.OfType<ToolStripItem>().Last();

						var lastIndex = tsmSearch.Owner.Items.IndexOf(lastVisibleItem);
						if (lastIndex >= 0) {
							for (var i = lastIndex + 1; i < tsmSearch.Owner.Items.Count; i++) {
								if (tsmSearch.Owner.Items[i] is ToolStripSeparator tsmSeparator) {
									tsmSeparator.Visible = false;
								}
							}
						}
					}
				}
			};

			return searchTBox;
		}

		/// <summary>
		/// Stretches the search box to the menu's text-area width each time the menu opens.
		/// </summary>
		private static void QuickTextDropDown_Opening(object sender, CancelEventArgs e) {
			if (sender is ToolStripDropDownMenu parent) {
				var searchTSMI = parent.Items.OfType<ToolStripSearchTextBox>().FirstOrDefault();
				if (searchTSMI != null) {
					var size = searchTSMI.Size;
					size.Width = CommonUIUtils.GetTextRectangle(parent).Width;
					searchTSMI.Size = size;
				}
			}
		}

		/// <summary>
		/// A snippet with styles gets its CSS wrapped under a random id, and its body is placed in
		/// a span with that id so the styles apply only to the inserted text.
		/// </summary>
		private void stripDropDownButton_QuickTexts_MenuItem_Click(object sender, EventArgs e) {
			var menuItem = sender as ToolStripMenuItem;
			if (menuItem?.Tag is Snippet snippet) {
				if (!string.IsNullOrEmpty(snippet.Styles)) {
					string wrapperId = HtmlUtils.GetRandomTagId();
					text_General_Description.WebBrowser.InsertStyle(CssUtils.WrapStyles(snippet.Styles, wrapperId));
					text_General_Description.WebBrowser.SetSelectedHtml($"<span id=\"{wrapperId}\">{GetConvertedSnippetHtml(snippet.Body)}</span>");
				}
				else {
					text_General_Description.WebBrowser.SetSelectedHtml(GetConvertedSnippetHtml(snippet.Body));
				}

				// Both scripts check typeof first, so the call does nothing in a page that doesn't
				// define the placeholder functions.
				text_General_Description.WebBrowser.ExecuteJavaScript("if (typeof(addPlaceholderCallbacks) !== 'undefined') addPlaceholderCallbacks();");

				// Bodies containing placeholders move the selection to the next placeholder right
				// after insertion.
				if (snippet.Body.Contains("_em_placeholder")) {
					text_General_Description.WebBrowser.ExecuteJavaScript("if (typeof(findNextPlaceholder) !== 'undefined') findNextPlaceholder(false);");
				}
			}
			else if (String.Equals(menuItem?.Tag as String, "Manage")) {
				using (var form = new FormSnippets(SnippetType.QuickText)) {
					form.ShowDialog(this);

					if (form.WasChanged) {
						this.ReloadDropDownButtonQuickText();
					}
				}
			}
		}

		private void ReloadDropDownButtonSignature() {
			if (stripButton_Signatures.DropDown == null) {
				var dropDowns = stripButton_Signatures.DropDownItems;
			}

			ReloadDropDownButtonSignature(stripButton_Signatures.DropDown);
		}

		/// <summary>
		/// Layout with signatures: None, separator, the numbered signatures, separator, an
		/// insert-at-caret submenu holding a second copy of each, separator, then Manage; with
		/// none, only Manage.
		/// </summary>
		private void ReloadDropDownButtonSignature(ToolStripDropDown dropDown) {
			dropDown.SuspendLayout();

			var menuItems = dropDown.Items;
			menuItems.Clear();

			var signatures = Program.Snippets.SortedSignatures;
			if (signatures.Count > 0) {
				var cTsmNoSignatures = new ToolStripMenuItemEx(Resources.UI.Forms.None, null, signatureMenuItem_Click) {
					Tag = "None",
				};

				menuItems.Add(cTsmNoSignatures);
				menuItems.Add(new ToolStripSeparator());

				int index = 0;
				foreach (var signature in signatures) {
					var cTsmSignature = new ToolStripMenuItemEx(signature.Name.EscapeAmpersand()) {
						Tag = signature,
					};

					var tsSignature = cTsmSignature;
					if (index < 9) {
						// Signatures use Ctrl+1 to Ctrl+9 without Shift, so they don't overlap the
						// quick-text shortcuts.
						tsSignature.ShortcutKeys = Keys.Control | Keys.D1 + index;
					}

					menuItems.Add(tsSignature);

					tsSignature.Click += signatureMenuItem_Click;

					index++;
				}

				menuItems.Add(new ToolStripSeparator());

				var cTsmInsertOnCaret = new ToolStripMenuItemEx(Resources.UI.Forms.InsertSignatureOnCaret) {
					Tag = "InsertOnCaret",
				};
				// Submenu clicks go through DropDownItemClicked, so these copies insert at the
				// caret instead of replacing the signature.
				cTsmInsertOnCaret.DropDownItemClicked += insertOnCaretMenuItem_DropDownItemClicked;

				foreach (var signature in signatures) {
					var cTsmSignature = new ToolStripMenuItemEx(signature.Name.EscapeAmpersand()) {
						Tag = signature,
					};

					var tsSignature = cTsmSignature;

					cTsmInsertOnCaret.DropDownItems.Add(tsSignature);
				}

				menuItems.Add(cTsmInsertOnCaret);

				menuItems.Add(new ToolStripSeparator());
			}

			var cTsmManageSignatures = new ToolStripMenuItemEx(Resources.UI.Forms.Manage2, null, signatureMenuItem_Click) {
				Tag = "Manage",
			};

			menuItems.Add(cTsmManageSignatures);

			dropDown.ResumeLayout();
		}

		/// <summary>
		/// Any item other than Manage or InsertOnCaret selects a signature: the matching Tag gets
		/// the check mark, and the Tag is stored on the button for ReplaceSignature to read.
		/// </summary>
		private void signatureMenuItem_Click(object sender, EventArgs e) {
			var menuItem = (ToolStripMenuItem)sender;

			if (String.Equals(menuItem.Tag as String, "Manage")) {
				using (var form = new FormSnippets(SnippetType.Signature)) {
					form.ShowDialog(this);

					if (form.WasChanged) {
						this.ReloadDropDownButtonSignature();
					}
				}
			}
			else if (!String.Equals(menuItem.Tag as String, "InsertOnCaret")) {
				var items = new List<ToolStripItem>();
				items.AddRange(stripButton_Signatures.DropDownItems.Cast<ToolStripItem>());

				foreach (var item in items) {
					if (item is ToolStripMenuItem menuItemExtra && menuItem.Tag != null) {
						menuItemExtra.Checked = menuItem.Tag.Equals(menuItemExtra.Tag);
					}
				}

				stripButton_Signatures.Tag = menuItem.Tag;

				ReplaceSignature();
			}
		}

		/// <summary>
		/// Inserts the signature at the caret; its styles are inserted without a scoping wrapper,
		/// unlike quick texts.
		/// </summary>
		private void insertOnCaretMenuItem_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e) {
			if (e.ClickedItem is ToolStripMenuItem menuItem) {
				if (menuItem.Tag is Snippet snippet) {
					if (!string.IsNullOrEmpty(snippet.Styles)) {
						text_General_Description.WebBrowser.InsertStyle(snippet.Styles);
					}

					text_General_Description.WebBrowser.SetSelectedHtml(GetConvertedSnippetHtml(snippet.Body));
				}
			}
		}

		/// <summary>
		/// Picking None stores a string Tag, so the as-cast yields null here.
		/// </summary>
		private void ReplaceSignature() {
			var signature = stripButton_Signatures.Tag as Snippet;

			// The previous signature's CSS is found by this title, which is why new signature
			// styles are inserted under the same title.
			text_General_Description.WebBrowser.RemoveStyleWithTitle("signatureStyle");

			var html = GetConvertedSnippetHtml(BaseSnippetList.GetSignatureCode(signature, null, null));

			if (signature != null && !string.IsNullOrEmpty(signature.Styles)) {
				string wrapperId = HtmlUtils.GetRandomTagId();
				text_General_Description.WebBrowser.InsertStyle(CssUtils.WrapStyles(signature.Styles, wrapperId), "signatureStyle");
				html = $"<div id=\"{wrapperId}\">{html}</div>";
			}

			text_General_Description.WebBrowser.ExecuteJavaScript(WebBrowserJsUtils.GetReplaceSignatureJS(html));
		}

		/// <summary>
		/// Null or empty input gives an empty string; emoticons are replaced only when the setting
		/// is on, using this form's scale factor.
		/// </summary>
		private String GetConvertedSnippetHtml(String html) {
			if (String.IsNullOrEmpty(html)) {
				return String.Empty;
			}

			if (Program.Settings.ReplaceEmoticonsOnRead) {
				return Program.EmoticonManager.ReplaceEmoticonsInHtmlFragment(html, ScaleUtils.GetScaleFactor(this));
			}

			return html;
		}

		/// <summary>
		/// Rebuilds both snippet menus so they match the snippet store after a settings change.
		/// </summary>
		private void UISettingsManager_SettingsChanged(object sender, EventArgs e) {
			ReloadDropDownButtonSignature();
			ReloadDropDownButtonQuickText();
		}
	}
}
