/*
 * Builds the compose window's signature and quick-text menus, resolves which signature to use, and
 * inserts quick texts into the HTML editor. The signature toolbar button's Tag holds the current
 * choice: a Snippet, a string option, or null, which counts as "Default". getSelectedSignature
 * reads that Tag and turns it into a snippet through the sending account's signature preset and
 * the response type. Each reload fills up to three menus (toolbar button, main Insert menu, editor
 * menu) from the sorted lists in Program.Snippets. Quick-text clicks end in AddQuickText, which
 * converts the body for the message format and runs the page's placeholder scripts. Large
 * quick-text menus get a search box that filters their items.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Accounts.Mail;
using RenriVel.Attachments;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.HtmlConversion;
using RenriVel.HtmlOperations;
using RenriVel.Logging;
using RenriVel.Mail;
using RenriVel.Settings;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Snippet;
using RenriVel.Storage.Snippet.Data;
using RenriVel.UI.Categories;
using RenriVel.UI.Controls.ToolStripButtons;
using RenriVel.UI.Mail;
using RenriVel.UI.Mail.Composing;
using RenriVel.Utils;
using RenriVel.Utils.Threading;
using RenriVel.UI.Controls.TextBox;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.UI.Controls;
using ToolStripItem = System.Windows.Forms.ToolStripItem;

namespace RenriVel.UI.Forms
{
	public partial class formSendMail : BorderlessBaseFormWithToolbar, ICategoryGroupEditable, IToolStripEditable, IEnvelopeFactory, IComposeWindowEncryptionButtons
	{
		/// <summary>
		/// Gets selected signature snippet based on user selection from dropdown menu.
		/// </summary>
		/// <param name="signature">Signature snippet.</param>
		private bool getSelectedSignature(out Snippet signature)
		{
			// A Snippet in the Tag means the user picked a specific signature, which is returned
			// as it is.
			signature = stripButton_Signatures.Tag as Snippet;
			if (signature != null)
			{
				return true;
			}
			// A null or non-string Tag falls back to "Default". Any string other than "None" or
			// "Default" reaches the throwing default branch.
			string signatureOption = stripButton_Signatures.Tag as string ?? "Default";
			switch (signatureOption)
			{
				case "None":
					// "None" returns true with signature left null, so success does not guarantee
					// a snippet.
					return true;
				case "Default":
					MailAccount account = stripButton_Accounts.SelectedAccount;
					if (account != null)
					{
						MailAddressTuple currentAddress = stripButton_Accounts.SelectedMailAddress;
						// With no selected address tuple, senderAddress is null and the preset
						// lookup receives null.
						string senderAddress = currentAddress != null ? currentAddress.Sender?.Address : default;
						SignaturePreset preset = account.MailConfiguration.GetSignaturePresetForEmailAddress(senderAddress);

						// New and Resend both use preset.New. Response types not listed here leave
						// signature null but still return true when an account is selected.
						if (sendResponseType == SendResponseType.New || sendResponseType == SendResponseType.Resend)
						{
							signature = Program.Snippets.GetByUniqueId(preset.New);
						}
						else if (sendResponseType == SendResponseType.Reply)
						{
							signature = Program.Snippets.GetByUniqueId(preset.Reply);
						}
						else if (sendResponseType == SendResponseType.Forward)
						{
							signature = Program.Snippets.GetByUniqueId(preset.Forward);
						}
						else if (sendResponseType == SendResponseType.Draft)
						{
							// A draft takes its kind from its references: any reply reference
							// selects the reply preset, otherwise a forward reference selects the
							// forward preset, otherwise the new-message preset.
							if (replyReferences != null && replyReferences.Count > 0)
							{
								signature = Program.Snippets.GetByUniqueId(preset.Reply);
							}
							else if (forwardReference != null)
							{
								signature = Program.Snippets.GetByUniqueId(preset.Forward);
							}
							else
							{
								signature = Program.Snippets.GetByUniqueId(preset.New);
							}
						}
					}
					// With no selected account this returns false and signature stays null.
					return account != null;
				default:
					throw new NotImplementedException("Missing Signature Option");
			}
		}

		private void reloadDropDownButtonSignature()
		{
			if (stripButton_Signatures.DropDown == null)
			{
				// Reading DropDownItems ensures a drop-down exists before it is filled below.
				var _ = stripButton_Signatures.DropDownItems;
			}
			reloadDropDownButtonSignature(stripButton_Signatures.DropDown);
			reloadDropDownButtonSignature(menuItem_Main_Insert_Signature.DropDown);

			// The editor's signature menu item may be absent, so it is only refilled when found.
			ToolStripMenuItem insertSignatureItem = getEditorSignatureMenuItem();
			if (insertSignatureItem != null)
			{
				reloadDropDownButtonSignature(insertSignatureItem.DropDown);
			}
		}

		private void reloadDropDownButtonSignature(ToolStripDropDown dropDown)
		{
			dropDown.SuspendLayout();
			ToolStripItemCollection items = dropDown.Items;
			// Existing items are removed so each reload rebuilds the menu from scratch.
			items.Clear();

			IReadOnlyList<Snippet> signatures = Program.Snippets.SortedSignatures;
			// The Default/None entries and the insert-on-caret submenu only appear when at least
			// one signature exists.
			if (signatures.Count > 0)
			{
				items.Add(new ToolStripMenuItemEx(RenriVel.Resources.UI.Forms.DefaultSignature, null, signatureMenuItem_Click) { Tag = "Default" });
				items.Add(new ToolStripMenuItemEx(RenriVel.Resources.UI.Forms.None, null, signatureMenuItem_Click) { Tag = "None" });
				items.Add(new ToolStripSeparator());

				int menuItemCounter = 0;
				foreach (Snippet signature in signatures)
				{
					ToolStripMenuItem item = new ToolStripMenuItemEx(signature.Name.EscapeAmpersand())
					{
						Tag = signature
					};
					if (menuItemCounter < 9)
					{
						// Addition binds tighter than the bitwise OR, so the first nine signatures
						// get Ctrl+1 to Ctrl+9. For example, counter 2 gives D3, which is Ctrl+3.
						item.ShortcutKeys = Keys.Control | Keys.D1 + menuItemCounter;
					}
					items.Add(item);
					item.Click += signatureMenuItem_Click;
					menuItemCounter++;
				}

				items.Add(new ToolStripSeparator());
				ToolStripMenuItem insertOnCaretMenuItem = new ToolStripMenuItemEx(RenriVel.Resources.UI.Forms.InsertSignatureOnCaret)
				{
					Tag = "InsertOnCaret",
				};
				// The submenu items get no Click handler of their own. Their clicks are handled at
				// this parent through DropDownItemClicked.
				insertOnCaretMenuItem.DropDownItemClicked += insertOnCaretMenuItem_DropDownItemClicked;

				foreach (Snippet signature in signatures)
				{
					ToolStripMenuItem signatureItem = new ToolStripMenuItemEx(signature.Name.EscapeAmpersand())
					{
						Tag = signature
					};
					insertOnCaretMenuItem.DropDownItems.Add(signatureItem);
				}
				
				items.Add(insertOnCaretMenuItem);
				items.Add(new ToolStripSeparator());
			}

			items.Add(new ToolStripMenuItemEx(RenriVel.Resources.UI.Controls_base.SignatureLibrary + "…", null, signatureMenuItem_Click) { Tag = "Library" });
			items.Add(new ToolStripMenuItemEx(RenriVel.Resources.UI.Forms.Manage2, null, signatureMenuItem_Click) { Tag = "Manage" });

			bool hasSignature = false;
			// The check mark is restored by comparing the button Tag with each item's Tag using
			// Equals. This covers both string options such as "Default" and Snippet tags.
			if (stripButton_Signatures.Tag != null)
			{
				foreach (ToolStripItem item in items)
				{
					if (item is ToolStripMenuItem menuItem &&
						stripButton_Signatures.Tag.Equals(menuItem.Tag))
					{
						menuItem.Checked = true;
						hasSignature = true;
						break;
					}
				}
			}
			// With no signatures only Library and Manage exist (count 2), so nothing is checked.
			// Otherwise, if no match was found, "Default" is checked and both Tags are reset to
			// null, which getSelectedSignature treats as "Default".
			if (!hasSignature && items.Count > 2)
			{
				((ToolStripMenuItem)items[0]).Checked = true;
				stripButton_Signatures.Tag = null;
				menuItem_Main_Insert_Signature.Tag = null;
			}
			dropDown.ResumeLayout();
		}

		private void reloadDropDownButtonQuickText()
		{
			if (stripButton_QuickTexts.DropDown == null)
			{
				var _ = stripButton_QuickTexts.DropDownItems;
			}
			reloadDropDownButtonQuickText(stripButton_QuickTexts.DropDown);
			reloadDropDownButtonQuickText(menuItem_Main_Insert_QuickText.DropDown);

			ToolStripMenuItem insertQuickTextItem = getEditorQuickTextMenuItem();
			if (insertQuickTextItem != null)
			{
				reloadDropDownButtonQuickText(insertQuickTextItem.DropDown);
			}
		}

		private void reloadDropDownButtonQuickText(ToolStripDropDown dropDown)
		{
			dropDown.SuspendLayout();
			ToolStripItemCollection items = dropDown.Items;
			// Unlike the signature menu, old quick-text items are disposed as well as removed.
			CommonUIUtils.ClearAndDispose(items);

			IReadOnlyList<Snippet> quickTexts = Program.Snippets.SortedQuickTexts;
			if (quickTexts.Count > 0)
			{
				int menuItemCounter = 0;
				foreach (Snippet quickText in quickTexts)
				{
					ToolStripMenuItem item = new ToolStripMenuItemEx(quickText.Name.EscapeAmpersand())
					{
						Tag = quickText
					};
					if (menuItemCounter < 9)
					{
						// Quick texts use Ctrl+Shift+1 to Ctrl+Shift+9, so they do not collide
						// with the Ctrl+digit signature shortcuts.
						item.ShortcutKeys = Keys.Control | Keys.Shift | Keys.D1 + menuItemCounter;
					}
					items.Add(item);
					item.Click += stripDropDownButton_QuickTexts_MenuItem_Click;
					menuItemCounter++;
				}

				items.Add(new ToolStripSeparator());
			}

			items.Add(new ToolStripMenuItemEx(RenriVel.Resources.UI.Controls_base.QuickTextLibrary + "…", null, stripDropDownButton_QuickTexts_MenuItem_Click) { Tag = "Library" });
			items.Add(new ToolStripMenuItemEx(RenriVel.Resources.UI.Forms.Manage2, null, stripDropDownButton_QuickTexts_MenuItem_Click) { Tag = "Manage" });

			// The count includes the separator, Library and Manage. For example, 6 quick texts
			// give 6+1+2=9 items, so a search box is added. With no quick texts the count is 2.
			if (dropDown.Items.Count >= 9)
			{
				ToolStripSearchTextBox searchTextboxItem = CreateSearchMenuItem();
				// The box goes in at index 0, which is why the filter loop starts at index 1.
				dropDown.Items.Insert(0, searchTextboxItem);

				// Removing the handler before adding it keeps a single subscription across
				// repeated reloads.
				dropDown.Opening -= QuickTextDropDown_Opening;
				dropDown.Opening += QuickTextDropDown_Opening;
			}
			dropDown.ResumeLayout();
		}

		internal static ToolStripSearchTextBox CreateSearchMenuItem()
		{
			ToolStripSearchTextBox searchTBox = new ToolStripSearchTextBox();
			// A zero-width non-joiner is appended to the search text shown in the box.
			searchTBox.SearchText = RenriVel.Resources.UI.Forms.Search + "\u200C";
			searchTBox.TextChanged += (sender, args) =>
			{
				if (sender is ToolStripTextBox searchTbox)
				{
					ToolStrip ownerDropDown = searchTbox.Owner;
					// Leading zero-width non-joiners and spaces are ignored, so a box holding only
					// that marker counts as empty and shows every item.
					int filterTextLength = searchTbox.Text.TrimStart('\u200C', ' ').Length;
					const int firstItemIndex = 1;
					for (int i = firstItemIndex; i < ownerDropDown.Items.Count; ++i)
					{
						ToolStripItem item = ownerDropDown.Items[i];
						// Separators are never hidden by the filter.
						if (item is ToolStripSeparator)
						{
							continue;
						}
						// Items stay visible when the filter is empty or their text contains the
						// box text, ignoring case.
						if ((filterTextLength == 0 || item.Text.Contains(searchTbox.Text, StringComparison.OrdinalIgnoreCase)))
						{
							item.Visible = true;
						}
						else
						{
							item.Visible = false;
						}
					}

					if (filterTextLength == 0)
					{
						// An empty filter gets a zero-width non-joiner put in front, with the
						// caret placed after it.
						searchTbox.Text = '\u200C' + searchTbox.Text;
						searchTbox.SelectionStart = 1;
					}
					else
					{
						// Once real text is typed, the leading marker and spaces are stripped and
						// the caret moves to the end.
						searchTbox.Text = searchTbox.Text.TrimStart('\u200C', ' ');
						searchTbox.SelectionStart = searchTbox.Text.Length;
					}
				}
			};
			return searchTBox;
		}

		private static void QuickTextDropDown_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			ToolStripDropDownMenu ownerDropDown = sender as ToolStripDropDownMenu;
			if (ownerDropDown != null)
			{
				ToolStripSearchTextBox searchTBoxItem = ownerDropDown.Items.OfType<ToolStripSearchTextBox>().
					FirstOrDefault();
				if (searchTBoxItem != null)
				{
					var searchItemSize = searchTBoxItem.Size;
					// On every opening the search box is widened to the drop-down's text-rectangle
					// width, so it spans the menu.
					searchItemSize.Width = CommonUIUtils.GetTextRectangle(ownerDropDown).Width;
					searchTBoxItem.Size = searchItemSize;
				}
			}
		}

		private void stripDropDownButton_QuickTexts_MenuItem_Click(object sender, EventArgs e)
		{
			ToolStripMenuItem item = sender as ToolStripMenuItem;
			// A Snippet tag inserts that quick text directly. String tags ("Manage", "Library")
			// open dialogs instead.
			Snippet quickText = item?.Tag as Snippet;
			if (quickText != null)
			{
				AddQuickText(quickText);
				return;
			}
			if (string.Equals(item?.Tag as string, "Manage"))
			{
				using (FormSnippets snippetsForm = new FormSnippets(SnippetType.QuickText))
				{
					snippetsForm.ShowDialog(this);
					// The menus are rebuilt only when the snippet dialog reports a change.
					if (snippetsForm.WasChanged)
					{
						reloadDropDownButtonQuickText();
					}
				}
			}
			else if (string.Equals(item?.Tag as string, "Library"))
			{
				using (var snippetLibraryForm = new FormSnippetLibrary(SnippetType.QuickText))
				{
					// Nothing happens unless the library dialog returns OK with a selected
					// snippet.
					if (snippetLibraryForm.ShowDialog(this) == DialogResult.OK
						&& snippetLibraryForm.SelectedSnippet != null)
					{
						Snippet quickText1 = snippetLibraryForm.SelectedSnippet;
						DialogResult result = RenriVel.Common.UI.MessageBox.Show(this, RenriVel.Resources.UI.Forms.ComposeAddFromQuickTextLibraryDescription,
							RenriVel.Resources.UI.Forms.ComposeAddFromQuickTextLibraryTitle, MessageBoxButtons.YesNo,
							MessageBoxIcon.Question);
						// Yes names the snippet, saves it to Program.Snippets, reloads the menus,
						// then inserts it. No inserts it without saving. Any other result returns
						// without inserting.
						if (result == DialogResult.Yes)
						{
							using (FormInputBox nameBox = new FormInputBox(RenriVel.Resources.UI.Forms.Name,
								RenriVel.Resources.UI.Forms.Name, quickText1.Name, false))
							{
								nameBox.ShowDialog(this);
								quickText1.Name = nameBox.Result;
								Program.Snippets.Add(quickText1);
								reloadDropDownButtonQuickText();
							}
						}
						else if (result != DialogResult.No)
						{
							return;
						}

						AddQuickText(quickText1);
					}
				}
			}
		}

		public void AddQuickText(Storage.Application.Snippet.Snippet quickText)
		{
			// Blank bodies insert nothing and skip the placeholder scripts.
			if (string.IsNullOrWhiteSpace(quickText.Body))
			{
				return;
			}

			// In HTML mode, snippet styles are tied to a random id. The wrapped CSS is injected,
			// and the body is placed in a span carrying that id.
			if (messageFormat == MessageFormatType.HTML && !string.IsNullOrEmpty(quickText.Styles))
			{
				string id = HtmlUtils.GetRandomTagId();
				controlMessageEditor.WebBrowser.InsertStyle(CssUtils.WrapStyles(quickText.Styles, id));

				string html = string.Format("<span id=\"{0}\">{1}</span>", id, getConvertedSnippetHtml(quickText.Body));
				controlMessageEditor.WebBrowser.SetSelectedHtml(html);
			}
			else
			{
				controlMessageEditor.WebBrowser.SetSelectedHtml(getConvertedSnippetHtml(quickText.Body));
			}

			// The typeof guard makes this a no-op when the page does not define
			// addPlaceholderCallbacks. Otherwise it registers callbacks for the newly inserted
			// content.
			controlMessageEditor.WebBrowser.ExecuteJavaScript("if (typeof(addPlaceholderCallbacks) !== 'undefined') addPlaceholderCallbacks();");

			// Bodies containing the placeholder marker move the editor to the next placeholder.
			if (quickText.Body.Contains("_em_placeholder"))
			{
				controlMessageEditor.WebBrowser.ExecuteJavaScript("if (typeof(findNextPlaceholder) !== 'undefined') findNextPlaceholder(false);");
			}
		}

		private string getConvertedSnippetHtml(string html)
		{
			if (string.IsNullOrEmpty(html))
			{
				return string.Empty;
			}

			// Plain-text messages get a plain HTML fragment and skip emoticon replacement.
			if (messageFormat == MessageFormatType.PlainText)
			{
				return HtmlConversion.HtmlConversion.MakePlainHtmlFragment(html);
			}

			if (Program.Settings.ReplaceEmoticonsOnRead)
			{
				// Emoticon replacement is scaled by this form's DPI scale factor.
				return Program.EmoticonManager.ReplaceEmoticonsInHtmlFragment(html, ScaleUtils.GetScaleFactor(this));
			}
			return html;
		}

		public void AddContactAsRecipient(ContactItem contact)
		{
			textTo.AddContact(contact, false);
		}
	
		public void AddMailAddressAsRecipient(MailAddress mailAddress)
		{
			textTo.AddMailAddress(mailAddress, false, false);
		}

		public void ShowCcBcc()
		{
			SuspendLayout();

			// The To field's contained control is hidden while the CC and BCC fields and their
			// buttons are shown.
			textTo.ContainedControl.Visible = false;
			ControlToolStripButton newButton = toolStripLookButtonBcc;
			ControlToolStripButton oldButton = toolStripLookButtonCc;

			oldButton.Visible = newButton.Visible = textBCC.Visible =
				textCC.Visible = true;

			// Both buttons get a minimum width of 0 and a minimum height equal to the subject
			// box's height.
			var empty = new Size(0, textSubject.Height);

			oldButton.MinimumSize =
				newButton.MinimumSize = empty;

			ResumeLayout();
		}
	}
}
