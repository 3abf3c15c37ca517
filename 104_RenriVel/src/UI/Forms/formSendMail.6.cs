/*
 * Drives the compose form's AI writing-assistant menus and its signature handling. A list of AI
 * languages is loaded in the background and kept in static fields. The toolbar language menu and
 * its copy in the editor context menu fill themselves from that list when opened, and choosing a
 * language updates both menus and the editor. The editor's AI submenu mirrors the toolbar AI items
 * and forwards each click back to the original item. Signatures are either spliced into editor
 * HTML read back through a callback or swapped in through JavaScript. A plain-text message is
 * switched to HTML first when the signature needs markup.
 */
using System;
using System.Drawing;
using System.Linq;
using RenriVel.Common.UI;
using System.Windows.Forms;
using System.Threading.Tasks;
using System.Collections.Generic;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Accounts;
using RenriVel.Attachments;
using RenriVel.ErrorReporter;
using RenriVel.Filters;
using RenriVel.HtmlConversion;
using RenriVel.HtmlOperations;
using RenriVel.Mail;
using RenriVel.Security;
using RenriVel.Storage.Application.Snippet;
using RenriVel.Storage.Snippet.Data;
using RenriVel.UI.Controls;
using RenriVel.UI.Mail;
using RenriVel.UI.Mail.Composing;
using RenriVel.Utils;
using RenriVel.Logging;
using RenriVel.UI.Categories;
using RenriVel.Utils.Text;
using ToolStripItem = System.Windows.Forms.ToolStripItem;

namespace RenriVel.UI.Forms
{
	public partial class formSendMail : BorderlessBaseFormWithToolbar, ICategoryGroupEditable, IToolStripEditable, IEnvelopeFactory, IComposeWindowEncryptionButtons
	{
		/// <summary>
		/// Only the first call that finds both fields null starts a load. While that load runs,
		/// callers get its task; afterwards they get that task or a completed one. The fields are
		/// static, so every compose window shares the list.
		/// </summary>
		private static Task EnsureAILanguagesLoadedAsync()
		{
			if (loadAILanguagesTask != null || aiLanguages != null)
				return loadAILanguagesTask ?? Task.CompletedTask;

			// The culture is read here, on the calling thread, because the lambda below runs on a
			// thread-pool thread whose UI culture may differ.
			var locale = System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;

			loadAILanguagesTask = Task.Run(async () =>
			{
				try
				{
					var languages = await Program.TranslateHelper.GetLanguageNamesAsync(locale).ConfigureAwait(false);
					// Entries are sorted by display name before the dictionary is built. The menus
					// below are filled from this dictionary.
					aiLanguages = languages.OrderBy(l => l.Value).ToDictionary(l => l.Key, l => l.Value);
				}
				catch
				{
					// Any failure, including a duplicate key thrown by ToDictionary, leaves an
					// empty but non-null dictionary. The guard above then returns early every
					// time, so the load is not retried and the menus stay empty.
					aiLanguages = new Dictionary<string, string>();
				}
			});

			return loadAILanguagesTask;
		}

		private async Task ensureAILanguageMenusLoadedAsync()
		{
			await EnsureAILanguagesLoadedAsync();
			// The form may have closed during the await, so nothing is touched once it is
			// disposed.
			if (IsDisposed)
				return;

			// Fills the toolbar menu first, then the editor copy. The editor copy stays null until
			// insertAICommandsIntoEditorContextMenu has built it.
			await populateAILanguageMenuAsync(menuItem_AI_Language);
			if (editorAILanguageMenuItem != null)
				await populateAILanguageMenuAsync(editorAILanguageMenuItem);
		}

		/// <summary>
		/// Wired to the editor's language menu copy in createEditorAIContextMenuItem. It fills
		/// whichever menu raised the event.
		/// </summary>
		private async void menuItem_AI_Language_DropDownOpening(object? sender, EventArgs e)
		{
			if (sender is not ToolStripMenuItem item)
				return;

			await populateAILanguageMenuAsync(item);
		}

		private async Task populateAILanguageMenuAsync(ToolStripMenuItem menuItem)
		{
			var firstItem = menuItem.DropDownItems.Count > 0 ? menuItem.DropDownItems[0] : null;
			// A menu counts as unfilled in three cases: it has no items, its first item has the
			// same Tag text as menuItem_AI_Language_Dummy, or its first item is a disabled
			// ToolStripMenuItemEx such as the loading entry added below. If the dummy's Tag is
			// null, a first item with a null Tag also counts as a placeholder.
			var needsPopulation =
				firstItem == null ||
				firstItem.Tag?.ToString() == menuItem_AI_Language_Dummy.Tag?.ToString() ||
				(firstItem is ToolStripMenuItemEx ex && !ex.Enabled);

			if (!needsPopulation)
				return;

			// While the shared list is still loading, a disabled loading entry is shown so the
			// open menu is not blank. The method then waits for that load.
			if (aiLanguages == null)
			{
				menuItem.DropDownItems.Clear();
				menuItem.DropDownItems.Add(new ToolStripMenuItemEx(Resources.UI.Forms.LoadingLanguagesOperationCaption)
				{
					Enabled = false
				});

				await EnsureAILanguagesLoadedAsync();
				if (IsDisposed)
					return;
			}

			// Removes the placeholder before rebuilding. With an empty language list the menu ends
			// up with no items.
			menuItem.DropDownItems.Clear();

			var languages = (aiLanguages ?? new Dictionary<string, string>()).ToArray();
			foreach (var language in languages)
			{
				// Each entry shows the display name and keeps the language key in Tag, which
				// AI_languageChanged reads back. The entry matching aiLanguage is checked,
				// ignoring case, so key "DE" is checked when aiLanguage is "de".
				var subItem = new ToolStripMenuItemEx(language.Value)
				{
					Tag = language.Key,
					Checked = language.Key.Equals(aiLanguage, StringComparison.OrdinalIgnoreCase)
				};

				subItem.Click += AI_languageChanged;

				menuItem.DropDownItems.Add(subItem);
			}
		}

		private void AI_languageChanged(object? sender, EventArgs e)
		{
			// Only items whose Tag is a string react, which means the language entries built
			// above. The key becomes both the form's language and the editor's writing-assistant
			// language. Checks are then redrawn in both menus so the toolbar menu and the
			// context-menu copy agree.
			if (sender is ToolStripMenuItem && ((ToolStripMenuItem)sender).Tag is string imode)
			{
				aiLanguage = imode;
				controlMessageEditor.WritingAssistantLanguage = imode;
				updateAILanguageMenuChecks();
			}
		}

		private void updateAILanguageMenuChecks()
		{
			// Skips the editor copy while it is null. An item is checked only when its string Tag
			// equals aiLanguage ignoring case; items without a string Tag are unchecked.
			foreach (var menu in new[] { menuItem_AI_Language, editorAILanguageMenuItem })
			{
				if (menu == null)
					continue;

				foreach (var item in menu.DropDownItems.OfType<ToolStripMenuItem>())
				{
					var tag = item.Tag as string;
					item.Checked = tag != null && tag.Equals(aiLanguage, StringComparison.OrdinalIgnoreCase);
				}
			}
		}

		/// <summary>
		/// Rebuilds the Generate submenu and hands the editor fresh generate and reply suggestion
		/// lists. In reply mode the submenu is left empty after clearing.
		/// </summary>
		private void refreshAIButtonSubmenu()
		{
			var suggestions = getWritingAssistantGenerateSuggestions();

			menuItem_AI_Generate.DropDownItems.Clear();
			controlMessageEditor.WritingAssistantGenerateSuggestions = suggestions;
			controlMessageEditor.WritingAssistantReplySuggestions = getWritingAssistantReplySuggestions();

			if (controlMessageEditor.WritingAssistantIsReply)
				return;

			foreach (var suggestion in suggestions)
			{
				// Suggestions without a prompt get no menu entry.
				if (string.IsNullOrWhiteSpace(suggestion.Prompt))
					continue;

				// The prompt is copied into a loop-local variable so each click handler sends its
				// own suggestion's prompt, always with the Generate instruction and a friendly
				// tone.
				var prompt = suggestion.Prompt!;
				menuItem_AI_Generate.DropDownItems.Add(new ToolStripMenuItemEx(suggestion.Label, null, (_, _) =>
				{
					ExecuteAIAction(Protocols.AI.AIInstruction.Generate, Protocols.AI.Tone.Friendly, prompt);
				}));
			}
		}

		private IReadOnlyList<ControlHtmlEditorWithAI.WritingAssistantSuggestion> getWritingAssistantGenerateSuggestions()
		{
			// Always returns the same four new-message suggestions, each pairing a resource label
			// with a resource prompt.
			return
			[
				new ControlHtmlEditorWithAI.WritingAssistantSuggestion(
					Resources.UI.Forms.HtmlEditorWithAISuggestionNewWriteMessageLabel,
					Resources.UI.Forms.HtmlEditorWithAISuggestionNewWriteMessagePrompt
				),
				new ControlHtmlEditorWithAI.WritingAssistantSuggestion(
					Resources.UI.Forms.HtmlEditorWithAISuggestionNewAnnouncementLabel,
					Resources.UI.Forms.HtmlEditorWithAISuggestionNewAnnouncementPrompt
				),
				new ControlHtmlEditorWithAI.WritingAssistantSuggestion(
					Resources.UI.Forms.HtmlEditorWithAISuggestionNewRequestInformationLabel,
					Resources.UI.Forms.HtmlEditorWithAISuggestionNewRequestInformationPrompt
				),
				new ControlHtmlEditorWithAI.WritingAssistantSuggestion(
					Resources.UI.Forms.HtmlEditorWithAISuggestionNewNewsletterLabel,
					Resources.UI.Forms.HtmlEditorWithAISuggestionNewNewsletterPrompt
				)
			];
		}

		private IReadOnlyList<ControlHtmlEditorWithAI.WritingAssistantSuggestion> getWritingAssistantReplySuggestions()
		{
			// Outside reply mode there are no reply suggestions. Otherwise each ReplyWithAI menu
			// item is converted, and items that yield null are dropped.
			if (!controlMessageEditor.WritingAssistantIsReply)
				return Array.Empty<ControlHtmlEditorWithAI.WritingAssistantSuggestion>();

			var suggestions = new List<ControlHtmlEditorWithAI.WritingAssistantSuggestion>();
			foreach (var item in menuItem_AI_ReplyWithAI.DropDownItems.OfType<ToolStripMenuItem>())
			{
				var suggestion = createWritingAssistantReplySuggestion(item);
				if (suggestion != null)
					suggestions.Add(suggestion);
			}

			return suggestions;
		}

		private ControlHtmlEditorWithAI.WritingAssistantSuggestion? createWritingAssistantReplySuggestion(ToolStripMenuItem item)
		{
			// Works recursively. Hidden items, and items whose text is blank once '&' is removed,
			// give null. An item with at least one convertible child becomes a group with no
			// prompt. Otherwise only an item whose Tag is a ReplyWithAI value becomes a leaf
			// carrying that value's text.
			if (!item.Available)
				return null;

			// Removing every '&' strips WinForms mnemonic markers, so "&Reply" becomes "Reply".
			var label = (item.Text ?? string.Empty).Replace("&", string.Empty).Trim();
			if (string.IsNullOrWhiteSpace(label))
				return null;

			var childItems = item.DropDownItems.OfType<ToolStripMenuItem>();
			if (childItems.Any())
			{
				var children = new List<ControlHtmlEditorWithAI.WritingAssistantSuggestion>();
				foreach (var childItem in childItems)
				{
					if (childItem is null)
						continue;

					var childSuggestion = createWritingAssistantReplySuggestion(childItem);
					if (childSuggestion != null)
						children.Add(childSuggestion);
				}

				// If no child converts, the item falls through and is judged by its own Tag. A
				// submenu whose children are all hidden can therefore still become a leaf.
				if (children.Count > 0)
					return new ControlHtmlEditorWithAI.WritingAssistantSuggestion(label, null, null, children);
			}

			if (item.Tag is not Protocols.AI.ReplyWithAI replyInstruction)
				return null;

			return new ControlHtmlEditorWithAI.WritingAssistantSuggestion(label, null, replyInstruction.ToString());
		}

		private void insertAICommandsIntoEditorContextMenu()
		{
			// Nothing is added unless the branding includes the AI feature and AI is enabled in
			// settings.
			if (!BrandingUtils.Features.HasFlag(ApplicationFeatures.AI) ||
				!Program.Settings.EnableArtificialIntelligence)
			{
				return;
			}
			// An editor_AI item left by an earlier call is removed and the language reference
			// reset. Calling this again therefore replaces the submenu instead of adding a second
			// one.
			var existingItem = controlMessageEditor.ContextMenu.Items.OfType<ToolStripMenuItemEx>().FirstOrDefault(mi => mi.Tag?.ToString() == "editor_AI");
			if (existingItem != null)
				controlMessageEditor.ContextMenu.Items.Remove(existingItem);
			editorAILanguageMenuItem = null;

			ToolStripMenuItemEx menuItem_AI = new ToolStripMenuItemEx(Resources.UI.Controls_base.AI)
			{
				Tag = "editor_AI",
				ImageList = MultiResImageResources.AI,
			};

			// Mirrors the toolbar items in the order given by getEditorAIContextMenuItems. It
			// keeps the copy of the language menu so the language methods above can fill and check
			// it.
			foreach (ToolStripItem item in getEditorAIContextMenuItems())
			{
				var editorItem = createEditorAIContextMenuItem(item);
				if (item == menuItem_AI_Language)
					editorAILanguageMenuItem = (ToolStripMenuItemEx)editorItem;
				menuItem_AI.DropDownItems.Add(editorItem);
			}

			// Index 22 requires the context menu to hold at least 22 items already; Insert throws
			// otherwise.
			controlMessageEditor.ContextMenu.Items.Insert(22, menuItem_AI);
		}

		private IEnumerable<ToolStripItem> getEditorAIContextMenuItems()
		{
			// The order here is the order of the editor's AI submenu, with the separator just
			// before the language menu.
			yield return menuItem_AI_Generate;
			yield return menuItem_AI_ReplyWithAI;
			yield return menuItem_AI_Shorten;
			yield return menuItem_AI_Lengthen;
			yield return menuItem_AI_Proofread;
			yield return menuItem_AI_Rephrase;
			yield return menuItem_AI_ChangeTone;
			yield return menuItem_AI_RewriteInMyVoice;
			yield return menuItem_AI_SeparatorOptions;
			yield return menuItem_AI_Language;
		}

		private ToolStripItem createEditorAIContextMenuItem(ToolStripItem item)
		{
			// Separators become new separators whose Available state follows the original's.
			if (item is ToolStripSeparator separator)
			{
				var separatorCopy = new ToolStripSeparator
				{
					Available = separator.Available,
				};

				separator.AvailableChanged += (_, _) => separatorCopy.Available = separator.Available;
				return separatorCopy;
			}

			// Clicking the copy performs a click on the original through
			// executeEditorAIContextMenuAction, so the toolbar item's own handlers do the work.
			// Available stays in step with the original, but Checked is copied only once.
			var copy = new ToolStripMenuItemEx(item.Text ?? string.Empty, item.Image, (_, _) =>
			{
				executeEditorAIContextMenuAction(() => item.PerformClick());
			})
			{
				Available = item.Available,
				Tag = item.Tag,
				Checked = item is ToolStripMenuItem menuItem && menuItem.Checked,
			};

			item.AvailableChanged += (_, _) => copy.Available = item.Available;

			// Only ToolStripMenuItemEx items also get their ImageList and children copied.
			if (!(item is ToolStripMenuItemEx itemEx))
				return copy;

			copy.ImageList = itemEx.ImageList;

			// The language copy fills itself when opened. Its copied children include the
			// placeholder, whose Tag lets populateAILanguageMenuAsync treat the copy as unfilled.
			if (item == menuItem_AI_Language)
				copy.DropDownOpening += menuItem_AI_Language_DropDownOpening;

			// Children are copied recursively from a snapshot list, so nested submenus are
			// mirrored at any depth.
			foreach (var childItem in itemEx.DropDownItems.OfType<ToolStripItem>().ToList())
				copy.DropDownItems.Add(createEditorAIContextMenuItem(childItem));

			return copy;
		}

		private void executeEditorAIContextMenuAction(Action action)
		{
			// Passes the action to Marshalling.SafeBeginInvoke with this form rather than calling
			// it directly.
			Marshalling.SafeBeginInvoke(this, action);
		}

		// Signatures

		/// <summary>Name of the signature last put into the message by addSignature.</summary>
		private string currentBotTextString;

		/// <summary>
		/// Adds the specified email signature to the message edit control.
		/// </summary>
		private void addSignature(Snippet signature, SignatureLocation location)
		{
			// The extra signature text resource is passed only when AppendEmSignature is set;
			// otherwise null is passed.
			string signatureCode = BaseSnippetList.GetSignatureCode(signature, AppendEmSignature ? RenriVel.Resources.UI.Mail.EmSignature : null, null);

			// If the signature is not empty, but doesn't produce any output in it's plain text version, we should force switch to an HTML enabled edit mode.
			if (MessageFormat == MessageFormatType.PlainText && signatureCode != String.Empty && HtmlConversion.HtmlConversion.HtmlUnescape(signatureCode) != HtmlConversion.HtmlConversion.MakePlainTextFromHtml(signatureCode, false))
				SetMessageFormat(MessageFormatType.HTML, () => addSignature(signature, location));
			else
			{
				// Reached when the message is already HTML or the signature loses nothing as plain
				// text. The converted snippet is what gets placed, and an empty result changes
				// nothing.
				signatureCode = getConvertedSnippetHtml(signatureCode);
				if (!String.IsNullOrEmpty(signatureCode))
				{
					// Placement happens in the callback once the body has been read. The reversed
					// copy makes IndexOf find the last occurrence in the original. Length minus a
					// reversed index gives the position just after that match: a 100-character
					// body with a match at reversed index 30 gives position 70.
					controlMessageEditor.WebBrowser.GetInnerHtml(delegate(String innerHTML)
					{
						char[] charArray = innerHTML.ToCharArray();
						Array.Reverse(charArray);
						String innerHTMLReverse = new String(charArray);

						// For BelowBody the pattern is searched in the unreversed HTML. If found,
						// the signature goes at 0 when only whitespace precedes the match,
						// otherwise 5 characters past the match start (a match at 40 gives 45). If
						// not found, it is appended.
						if (location == SignatureLocation.BelowBody)
						{
							int IndexOfBodyTagEnd = innerHTML.IndexOf(@">ydob/<");

							// Check if body end tag is found
							if (IndexOfBodyTagEnd != -1)
							{
								controlMessageEditor.WebBrowser.SetInnerHtml(innerHTML.Insert(String.IsNullOrEmpty(innerHTML.Substring(0, IndexOfBodyTagEnd).Trim()) ? 0 : IndexOfBodyTagEnd + 5, signatureCode));
							}
							else
							{
								controlMessageEditor.WebBrowser.SetInnerHtml(innerHTML + signatureCode);
							}
						}
						else if (location == SignatureLocation.ReplyFromBelow)
						{
							// For ReplyFromBelow, two <br> tags always precede the signature. The
							// pair goes at 0 when only whitespace precedes the match and 5 past
							// the match otherwise; with no match the signature and breaks are
							// prepended to the whole body. With
							// PositionCursorNearTopLinesBelowBody the caret is set to the start
							// and moved by two; otherwise it goes to the end.
							int IndexOfBodyTagEnd = innerHTML.IndexOf(@">ydob/<");

							// Check if body end tag is found
							if (IndexOfBodyTagEnd != -1)
							{
								if (String.IsNullOrEmpty(innerHTML.Substring(0, IndexOfBodyTagEnd).Trim()))
								{
									controlMessageEditor.WebBrowser.SetInnerHtml(innerHTML.Insert(0, @"<br><br>" + signatureCode));

									if (Program.Settings.PositionCursorNearTopLinesBelowBody)
									{
										controlMessageEditor.WebBrowser.SetCaretOnStart();
										controlMessageEditor.WebBrowser.MoveCaret(true, 2);
									}
									else
										controlMessageEditor.WebBrowser.SetCaretOnEnd();
								}
								else if (!String.IsNullOrEmpty(signatureCode))
								{
									controlMessageEditor.WebBrowser.SetInnerHtml(innerHTML.Insert(IndexOfBodyTagEnd + 5, @"<br><br>" + signatureCode));

									if (Program.Settings.PositionCursorNearTopLinesBelowBody)
									{
										controlMessageEditor.WebBrowser.SetCaretOnStart();
										controlMessageEditor.WebBrowser.MoveCaret(true, 2);
									}
									else
										controlMessageEditor.WebBrowser.SetCaretOnEnd();
								}
							}
							else
							{
								controlMessageEditor.WebBrowser.SetInnerHtml(signatureCode + @"<br><br>" + innerHTML);

								if (Program.Settings.PositionCursorNearTopLinesBelowBody)
								{
									controlMessageEditor.WebBrowser.SetCaretOnStart();
									controlMessageEditor.WebBrowser.MoveCaret(true, 2);
								}
								else
									controlMessageEditor.WebBrowser.SetCaretOnEnd();
							}
						}
						else if (location != SignatureLocation.BelowBodyAboveQuote)
						{
							// Covers every location except BelowBodyAboveQuote. Max keeps the
							// larger reversed index, which is the earlier of the two markers' last
							// occurrences in the original. It is -1 only when neither marker
							// exists.
							int IndexOfIntraText = System.Linq.Enumerable.Max(new Int32[] { innerHTMLReverse.IndexOf("<br wmcbsy>", StringComparison.InvariantCulture), innerHTMLReverse.IndexOf("<rb wmcbsy>", StringComparison.InvariantCulture) });

							if (IndexOfIntraText != -1)
							{
								int IndexOfIntraBodyTagEnd = System.Linq.Enumerable.Max(new Int32[] { innerHTMLReverse.IndexOf(">ydob/<", StringComparison.InvariantCulture), innerHTMLReverse.IndexOf(">ydob<", StringComparison.InvariantCulture) });

								// A smaller reversed index means a later position in the original.
								// This branch runs when the body pattern lies after the marker, or
								// when no body pattern exists (-1). The breaks and signature then
								// go at the start, with the same caret rule as above.
								if (IndexOfIntraBodyTagEnd < IndexOfIntraText)
								{
									controlMessageEditor.WebBrowser.SetInnerHtml(innerHTML.Insert(0, @"<br><br>" + signatureCode));
									if (Program.Settings.PositionCursorNearTopLinesBelowBody)
									{
										controlMessageEditor.WebBrowser.SetCaretOnStart();
										controlMessageEditor.WebBrowser.MoveCaret(true, 2);
									}
									else
										controlMessageEditor.WebBrowser.SetCaretOnEnd();
								}
								else
								{
									// The two break patterns decide the next step. If their last
									// occurrence lies after the marker, or neither exists, the
									// signature is spliced at the marker; otherwise the body is
									// read again.
									int IndexOfIntraBreakEnd = System.Linq.Enumerable.Max(new Int32[] { innerHTMLReverse.IndexOf(">rb/<", StringComparison.InvariantCulture), innerHTMLReverse.IndexOf(">ryh/<", StringComparison.InvariantCulture) });

									if (IndexOfIntraBreakEnd < IndexOfIntraText)
									{// Should return -1 if the charachters does not exist
										// Splices at Length minus the marker's reversed index and
										// resumes 11 characters later. With Length 100 and index
										// 30, characters 0–69 are kept, the signature is added,
										// and the text continues from 81.
										controlMessageEditor.WebBrowser.SetInnerHtml(innerHTML.Substring(0, innerHTMLReverse.Length - IndexOfIntraText) + signatureCode + innerHTML.Substring(innerHTMLReverse.Length - IndexOfIntraText + 11));

										// currentBotTextString is set only on these inline paths,
										// and only when AppendEmSignature is set and the network
										// is reported available.
										if (AppendEmSignature && RenriVel.Net.NetworkAvailability.IsNetworkAvailable)
											currentBotTextString = signature.Name;
									}
									else
									{
										// Reads the body again and inserts at the position derived
										// from the short patterns in that fresh HTML, using the
										// same reversed-index arithmetic and removing nothing.
										controlMessageEditor.WebBrowser.GetInnerHtml(delegate(String innerHTMLTemp)
										{
											char[] charArrayTemp = innerHTMLTemp.ToCharArray();
											Array.Reverse(charArrayTemp);
											String innerHTMLTempReverse = new String(charArrayTemp);

											int IndexOfIntraTextAdjusted = System.Linq.Enumerable.Max(new Int32[] { innerHTMLTempReverse.IndexOf("<br", StringComparison.InvariantCulture), innerHTMLTempReverse.IndexOf("<rb", StringComparison.InvariantCulture) });

											controlMessageEditor.WebBrowser.SetInnerHtml(innerHTMLTemp.Substring(0, innerHTMLTempReverse.Length - IndexOfIntraTextAdjusted) + signatureCode + innerHTMLTemp.Substring(innerHTMLTempReverse.Length - IndexOfIntraTextAdjusted));

											if (AppendEmSignature && RenriVel.Net.NetworkAvailability.IsNetworkAvailable)
												currentBotTextString = signature.Name;
										});
									}
								}
							}
							else
							{
								// With no marker, the second body pattern is used only when the
								// first is absent.
								int IndexOfIntraBodyTagEnd = innerHTMLReverse.IndexOf(">ydob/<", StringComparison.InvariantCulture);

								if (IndexOfIntraBodyTagEnd == -1)
									IndexOfIntraBodyTagEnd = innerHTMLReverse.IndexOf(">ydob<", StringComparison.InvariantCulture);

								int IndexOfIntraBreakEnd = System.Linq.Enumerable.Max(new Int32[] { innerHTMLReverse.IndexOf(">rb/<", StringComparison.InvariantCulture), innerHTMLReverse.IndexOf(">ryh/<", StringComparison.InvariantCulture) });

								// When the break patterns lie after the body pattern in the
								// original, or are absent while the body pattern exists, the
								// signature goes just after the body pattern and nothing is
								// removed. When both indexes are -1 the comparison is false and
								// the else branch runs.
								if (IndexOfIntraBreakEnd < IndexOfIntraBodyTagEnd)
								{ // Should return -1 if the charachters does not exist.
									controlMessageEditor.WebBrowser.SetInnerHtml(innerHTML.Substring(0, innerHTMLReverse.Length - IndexOfIntraBodyTagEnd) + signatureCode + innerHTML.Substring(innerHTMLReverse.Length - IndexOfIntraBodyTagEnd));
									if (AppendEmSignature && RenriVel.Net.NetworkAvailability.IsNetworkAvailable)
										currentBotTextString = signature.Name;
								}
								else
								{
									// As above, the body is read again and the short patterns in
									// the fresh HTML set the insertion point.
									controlMessageEditor.WebBrowser.GetInnerHtml(delegate(String innerHTMLTemp)
									{
										char[] charArrayTemp = innerHTMLTemp.ToCharArray();
										Array.Reverse(charArrayTemp);
										String innerHTMLTempReverse = new String(charArrayTemp);

										int IndexOfIntraTextAdjustedTemp = System.Linq.Enumerable.Max(new Int32[] { innerHTMLTempReverse.IndexOf("<br", StringComparison.InvariantCulture), innerHTMLTempReverse.IndexOf("<rb", StringComparison.InvariantCulture) });
										controlMessageEditor.WebBrowser.SetInnerHtml(innerHTMLTemp.Substring(0, innerHTMLTempReverse.Length - IndexOfIntraTextAdjustedTemp) + signatureCode + innerHTMLTemp.Substring(innerHTMLTempReverse.Length - IndexOfIntraTextAdjustedTemp));
										if (AppendEmSignature && RenriVel.Net.NetworkAvailability.IsNetworkAvailable)
											currentBotTextString = signature.Name;
									});
								}
							}
						}
						else
						{
							// BelowBodyAboveQuote appends the signature to the end of the body.
							controlMessageEditor.WebBrowser.SetInnerHtml(innerHTML + signatureCode);
						}
					});
				}
			}
		}

		public void ReplaceSignature(Snippet signature)
		{
			// Removes the earlier signature's style block first, because each styled replacement
			// inserts a new block under this title.
			controlMessageEditor.WebBrowser.RemoveStyleWithTitle("signatureStyle");

			// Same plain-text check as addSignature; after switching to HTML the replacement is
			// retried through the callback.
			string signatureCode = BaseSnippetList.GetSignatureCode(signature, AppendEmSignature ? RenriVel.Resources.UI.Mail.EmSignature : null, null);

			// If the signature is not empty, but doesn't produce any output in it's plain text version, we should force switch to an HTML enabled edit mode.
			if (MessageFormat == MessageFormatType.PlainText && signatureCode != String.Empty && HtmlConversion.HtmlConversion.HtmlUnescape(signatureCode) != HtmlConversion.HtmlConversion.MakePlainTextFromHtml(signatureCode, false))
				SetMessageFormat(MessageFormatType.HTML, () => ReplaceSignature(signature));
			else
			{
				string html = getConvertedSnippetHtml(signatureCode);

				// Styles apply only to a non-null signature outside plain text. They are wrapped
				// with a fresh random id, and the signature HTML goes into a div carrying that
				// same id.
				if (signature != null && messageFormat != MessageFormatType.PlainText && !string.IsNullOrEmpty(signature.Styles))
				{
					string tagId = HtmlUtils.GetRandomTagId();
					controlMessageEditor.WebBrowser.InsertStyle(CssUtils.WrapStyles(signature.Styles, tagId), "signatureStyle");
					html = string.Format("<div id=\"{0}\">{1}</div>", tagId, html);
				}

				controlMessageEditor.WebBrowser.ExecuteJavaScript(WebBrowserJsUtils.GetReplaceSignatureJS(html));
				// The contrast check runs only if the page defines
				// checkContrastOfTextAndBackground.
				controlMessageEditor.WebBrowser.ExecuteJavaScript("if (typeof(checkContrastOfTextAndBackground) !== 'undefined') checkContrastOfTextAndBackground();");
			}
		}

		private void insertSignatureItemsIntoEditorContextMenu()
		{
			// Nothing happens without an Insert menu. Earlier entries found by Tag are removed so
			// repeated calls leave one of each, and the new entries go at positions 0 and 1 with
			// no children.
			if (controlMessageEditor.InsertMenu != null)
			{
				// Check if the menu items already has been added to the editor Insert menu.
				ToolStripItem? existingSignatureMenuItem = getEditorSignatureMenuItem();
				ToolStripItem? existingQuickTextMenuItem = getEditorQuickTextMenuItem();

				if (existingSignatureMenuItem != null)
					controlMessageEditor.InsertMenu.DropDownItems.Remove(existingSignatureMenuItem);

				if (existingQuickTextMenuItem != null)
					controlMessageEditor.InsertMenu.DropDownItems.Remove(existingQuickTextMenuItem);

				// Build and insert the signature menu.
				var editorSignatureMenuItem = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx(RenriVel.Resources.UI.Controls_base.Signature)
				{
					Tag = "editor_Signatures",
				};
				existingSignatureMenuItem = editorSignatureMenuItem;

				// Build and insert the quick text menu.
				var editorQuickTextMenuItem = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx(RenriVel.Resources.UI.Controls_base.QuickText)
				{
					Tag = "editor_QuickTexts",
				};
				existingQuickTextMenuItem = editorQuickTextMenuItem;

				// Insert the menus in the editor Insert menu.
				controlMessageEditor.InsertMenu.DropDownItems.Insert(0, existingSignatureMenuItem);
				controlMessageEditor.InsertMenu.DropDownItems.Insert(1, existingQuickTextMenuItem);
			}
		}

		private ToolStripMenuItem? getEditorSignatureMenuItem()
		{
			// Finds the entry by the Tag set in insertSignatureItemsIntoEditorContextMenu; returns
			// null when there is no Insert menu or no such entry.
			if (controlMessageEditor.InsertMenu != null)
			{
				foreach (ToolStripItem item in controlMessageEditor.InsertMenu.DropDownItems)
				{
					if (item.Tag as string == "editor_Signatures")
						return (ToolStripMenuItem)item;
				}
			}
			return null;
		}

		private ToolStripMenuItem? getEditorQuickTextMenuItem()
		{
			// Same lookup for the editor_QuickTexts entry.
			if (controlMessageEditor.InsertMenu != null)
			{
				foreach (ToolStripItem item in controlMessageEditor.InsertMenu.DropDownItems)
				{
					if (item.Tag as string == "editor_QuickTexts")
						return (ToolStripMenuItem)item;
				}
			}
			return null;
		}

		/// <summary>
		/// Occurs when the user selects a signature from the menu while overwriting
		/// whatever signature the text document may already contain.
		/// </summary>
		private void signatureMenuItem_Click(object sender, EventArgs e)
		{
			// The sender must be a ToolStripMenuItem, or the cast throws.
			selectSignatureItem((ToolStripMenuItem)sender);
		}

		/// <summary>
		/// Occurs when the user selects a signature item from the editor context menu.
		/// This will insert the signature at the current selected caret position.
		/// </summary>
		private void insertOnCaretMenuItem_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			// Only entries carrying a Snippet in Tag are inserted. In HTML mode the snippet's
			// styles are added first, then its converted body replaces the current selection.
			if (e.ClickedItem is ToolStripMenuItem clickedItem)
			{
				if (clickedItem.Tag is Snippet snippet)
				{
					if (messageFormat == MessageFormatType.HTML && !string.IsNullOrEmpty(snippet.Styles))
						controlMessageEditor.WebBrowser.InsertStyle(snippet.Styles);

					controlMessageEditor.WebBrowser.SetSelectedHtml(getConvertedSnippetHtml(snippet.Body));
				}
			}
		}

		private void selectSignatureItem(ToolStripMenuItem item)
		{
			// Dispatches on the item's Tag text. "Manage" and "Library" open dialogs,
			// "InsertOnCaret" is ignored here, and any other Tag selects that signature.
			if(string.Equals(item.Tag as string, "Manage"))
			{
				using(FormSnippets formSnippets = new FormSnippets(SnippetType.Signature))
				{
					formSnippets.ShowDialog(this);

					// The signature drop-down is rebuilt only if the manager reports changes.
					if(formSnippets.WasChanged)
						reloadDropDownButtonSignature();
				}
			}
			else if(string.Equals(item.Tag as string, "Library"))
			{
				using(FormSnippetLibrary formSnippetLibrary = new FormSnippetLibrary(SnippetType.Signature))
				{
					if(formSnippetLibrary.ShowDialog(this) == DialogResult.OK && formSnippetLibrary.SelectedSnippet != null)
					{
						Snippet selectedSnippet = formSnippetLibrary.SelectedSnippet;

						DialogResult result = RenriVel.Common.UI.MessageBox.Show(
							this,
							Resources.UI.Forms.ComposeAddFromSignatureLibraryDescription,
							Resources.UI.Forms.ComposeAddFromSignatureLibraryTitle,
							MessageBoxButtons.YesNo,
							MessageBoxIcon.Question
						);

						// Yes saves the library signature under a chosen name and selects it. No
						// applies it to this message through ReplaceSignature without saving.
						if(result == DialogResult.Yes || result == DialogResult.No)
						{
							if(result == DialogResult.Yes)
							{
								using(FormInputBox formInputBox = new FormInputBox(
									Resources.UI.Forms.Name,
									Resources.UI.Forms.Name,
									selectedSnippet.Name,
									false))
								{
									formInputBox.ShowDialog(this);

									selectedSnippet.Name = formInputBox.Result;

									// The returned repository item supplies the UniqueId used to
									// find the rebuilt menu entry.
									ISnippetRepositoryItem snippet = Program.Snippets.AddAndReturn(selectedSnippet);

									reloadDropDownButtonSignature();

									// The entry with the matching UniqueId is clicked
									// programmatically, so selection follows the same path as a
									// user click. The loop returns after the first match.
									foreach(ToolStripItem dropDownItem in stripButton_Signatures.DropDownItems)
									{
										Snippet innerSnippet = dropDownItem.Tag as Snippet;

										if(innerSnippet != null && innerSnippet.UniqueId == snippet.UniqueId)
										{
											dropDownItem.PerformClick();

											return;
										}
									}
								}
							}
							else
								ReplaceSignature(selectedSnippet);
						}
					}
				}
			}
			else if(!string.Equals(item.Tag as string, "InsertOnCaret"))
			{
				// Gathers entries from the toolbar drop-down, the main Insert signature menu and,
				// when present, the editor's signature menu, so the check mark moves in all three.
				List<ToolStripItem> menuItems = new List<ToolStripItem>();

				menuItems.AddRange(stripButton_Signatures.DropDownItems.Cast<ToolStripItem>());
				menuItems.AddRange(menuItem_Main_Insert_Signature.DropDownItems.Cast<ToolStripItem>());

				var itemEditor = getEditorSignatureMenuItem();
				if (itemEditor != null)
					menuItems.AddRange(itemEditor.DropDownItems.Cast<ToolStripItem>());

				foreach (ToolStripItem dropDownItem in menuItems)
				{
					ToolStripMenuItem menuItem = dropDownItem as ToolStripMenuItem;
					// A menu item is checked exactly when its Tag equals the chosen Tag. With a
					// null Tag the marks are left unchanged.
					if(menuItem != null && item.Tag != null)
						menuItem.Checked = item.Tag.Equals(menuItem.Tag);
				}

				// The chosen Tag is stored on the toolbar button before refreshSignature places
				// the signature.
				stripButton_Signatures.Tag = item.Tag;

				refreshSignature();
			}
		}

		/// <summary>
		/// This will cause the HTML version to be regenerated (BaseMessage.CurrentBodyHtml).
		/// </summary>
		private void refreshSignature()
		{
			// Does nothing while the form is initializing or when getSelectedSignature reports no
			// selection.
			if (!initializing && getSelectedSignature(out Snippet? signature))
				ReplaceSignature(signature);
		}
	}
}
