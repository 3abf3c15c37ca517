/*
 * Wraps an embedded browser editor (htmlEditorBrowser) in a toolbar and context-menu driven HTML
 * editing control. The constructor wires spell checking and context menu handlers, hides the paste
 * and table popups and sizes the padding from the frame settings. Toolbar and context menu
 * handlers forward each command to htmlEditorBrowser, and formatting commands then call applied so
 * listeners hear that formatting changed. State the browser reports comes back through callbacks
 * (font, list type, table selection, link, image attributes) and updates toolbar buttons and menu
 * items, mostly inside SafeBeginInvoke. While the toolbar is being synced from the selection, the
 * updating flag makes the font handlers skip writing those values back into the document.
 */
namespace RenriVel.UI.Controls
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using HtmlEditorControl;
    using RenriVel.Common.UI;
    using RenriVel.Common.UI.Controls;
    using RenriVel.UI.Controls.Emoticons;
    using RenriVel.UI.Forms;
    using MessageBox = RenriVel.Common.UI.MessageBox;
    using UI = RenriVel.Resources.UI;

    /// <summary>
    /// Construction, state fields, events and the toolbar / context menu handlers of the editor
    /// that the designer file wires up.
    /// </summary>
    public partial class ControlHtmlEditor
    {
        /// <summary>
        /// Read by setPadding: any style other than None reserves one pixel of padding for the
        /// frame, so the default Fixed3D gives at least one pixel.
        /// </summary>
        private BorderStyle borderStyle = BorderStyle.Fixed3D;
        /// <summary>
        /// Read by wqb each time the context menu opens; it shows or hides Cut, Copy, Paste, Undo,
        /// Redo and Select All as one group.
        /// </summary>
        private bool showEditItemsInContextMenu = true;
        private bool showInsertVariable = true;
        private bool showPasteAsQuote = true;
        private bool allowImageInsertion = true;

        /// <summary>
        /// Raised before the toolbar customize menu opens; handlers may disable Remove.
        /// </summary>
        public event EventHandler<ToolBarEditContextMenuOpeningEventArgs> ToolBarEditContextMenuOpening;

        /// <summary>
        /// Raised when the user asks to customize the toolbar. Customize entries show only while handled.
        /// </summary>
        public event EventHandler ToolBarCustomizeNeeded;

        /// <summary>
        /// Raised after a toolbar button was added or removed.
        /// </summary>
        public event EventHandler ToolBarChanged;

        /// <summary>
        /// Asked before a paste as quote: a handler may take the paste elsewhere.
        /// </summary>
        public event EventHandler<PasteNeededEventArgs> PasteNeeded;

        /// <summary>
        /// Construction order matters: designer items first, then handler wiring, then the initial
        /// popup and padding state.
        /// </summary>
        public ControlHtmlEditor()
        {
            // Must come first, because the browser, spell checker and menu items used in the lines
            // below are the designer-created fields.
            InitializeComponent();
            // Keys typed in the page reach the editor's own KeyDown handlers (the chat composer's Enter).
            htmlEditorBrowser.KeyDown += (s, e) => OnKeyDown(e);

            // The spell checker is given this editor as its target, and the spelling entries of
            // the context menu are hooked up right after it.
            documentSpellChecker.EditorControl = this;
            contextMenuStrip.Opening += ContextMenuStrip_Opening;
            menuItem_Context_UseAutomaticSpellCheck.Click += UseAutomaticSpellCheckMenuItem_Click;
            menuItem_Context_CheckSpelling.Click += CheckSpellingMenuItem_Click;
            menuItem_Context_NextMisspelled.Click += NextMisspelledToolStripMenuItem_Click;
            menuItem_Context_MarkAllMisspelled.Click += MarkAllMisspelledToolStripMenuItem_Click;

            // Both popups start hidden; the paste button reappears only after a paste that asks
            // for options, and the table toolbar only while a table is selected.
            hidePastePopup();
            hideTablePopup();
            // Run once here with the default border and radius; setPadding reads borderStyle and
            // roundedCornerRadius each time it is called.
            setPadding();
        }

        private void setPadding()
        {
            // The frame is drawn inside the control: a 3D or single border takes one pixel, rounded
            // corners take the part of the radius that would cut into the content.
            int border = borderStyle == BorderStyle.None ? 0 : 1;
            // Integer division, so for example a 3D border with radius 9 gives max(1, 3) = 3
            // pixels, radius 2 gives max(1, 0) = 1, and no border with radius 0 gives 0.
            int inset = Math.Max(border, roundedCornerRadius / 3);
            Padding = new Padding(inset);
        }

        private void hidePastePopup()
        {
            buttonPaste.Visible = false;
            // Hides the button and tells the browser the options are gone, the reverse of what
            // showPastePopup does.
            htmlEditorBrowser.OnHidePasteOptions();
        }

        private void hideTablePopup()
        {
            toolStrip_TableEdit.Visible = false;
        }

        private void showPastePopup()
        {
            // The browser is told first, then the button is shown and brought to the front so it
            // is drawn above the browser surface.
            htmlEditorBrowser.OnShowPasteOptions();
            buttonPaste.Visible = true;
            buttonPaste.BringToFront();
        }

        private static string getClipboardHtmlFragment(IDataObject dataObject)
        {
            // CF_HTML carries a header; only the marked fragment is pasted.
            string html = dataObject.GetData(DataFormats.Html) as string ?? string.Empty;
            const string start = "<!--StartFragment-->";
            const string end = "<!--EndFragment-->";
            // Markers are found case-insensitively; with
            // "...header...<!--StartFragment--><b>x</b><!--EndFragment-->" the result is
            // "<b>x</b>", the text between the 20-character start marker and the end marker.
            int startIndex = html.IndexOf(start, StringComparison.OrdinalIgnoreCase);
            int endIndex = html.IndexOf(end, StringComparison.OrdinalIgnoreCase);
            if (startIndex >= 0 && endIndex > startIndex)
            {
                return html.Substring(startIndex + start.Length, endIndex - startIndex - start.Length);
            }

            // With a marker missing or the end before the start, the whole clipboard HTML, header
            // included, is returned; with no HTML data it is the empty string.
            return html;
        }

        private static string quoteHtml(string html)
        {
            // The pasted content is wrapped in a cite blockquote, and the trailing <br> leaves a
            // line after the quote.
            return "<blockquote type=\"cite\">" + html + "</blockquote><br>";
        }

        private void pasteFormatted(bool showPasteOptions, bool quote)
        {
            if (quote)
            {
                // A null data object or one without HTML falls back to the clipboard's plain text,
                // passed through HtmlEscapePlain before it is quoted.
                IDataObject dataObject = Clipboard.GetDataObject();
                string html = dataObject != null && dataObject.GetDataPresent(DataFormats.Html)
                    ? getClipboardHtmlFragment(dataObject)
                    : HtmlEditorBrowser.HtmlEscapePlain(Clipboard.GetText());
                // Quoted pastes always go through PasteHtmlSmart with the built markup, never
                // through the browser's own Paste.
                htmlEditorBrowser.PasteHtmlSmart(quoteHtml(html));
            }
            else
            {
                // Unquoted formatted paste is left entirely to the browser.
                htmlEditorBrowser.Paste();
            }

            // The options popup is only offered when the caller asks for it; paste() asks for it
            // only on formatted pastes.
            if (showPasteOptions)
            {
                showPastePopup();
            }
        }

        private void pastePlain(bool showPasteOptions, bool quote)
        {
            if (quote)
            {
                // The quoted plain paste ignores any HTML on the clipboard and quotes only the
                // escaped text.
                htmlEditorBrowser.PasteHtmlSmart(quoteHtml(HtmlEditorBrowser.HtmlEscapePlain(Clipboard.GetText())));
            }
            else
            {
                htmlEditorBrowser.PastePlain();
            }

            if (showPasteOptions)
            {
                showPastePopup();
            }
        }

        private void pasteImage()
        {
            // Clipboard.GetImage returns null when the clipboard holds no image, in which case
            // nothing is inserted.
            Image image = Clipboard.GetImage();
            if (image == null)
            {
                return;
            }

            // The clipboard image and the stream are both disposed once the markup is built.
            using (image)
            using (MemoryStream stream = new MemoryStream())
            {
                image.Save(stream, ImageFormat.Png);
                // The image is re-encoded as PNG and inlined as a base64 data URI in an img tag
                // that replaces the current selection.
                htmlEditorBrowser.SetSelectedHtml("<img src=\"data:image/png;base64," + Convert.ToBase64String(stream.ToArray()) + "\">");
            }
        }

        private void paste()
        {
            try
            {
                // In plain-text-only mode the paste is plain, unquoted and offers no options
                // popup; otherwise it is formatted and shows the popup.
                if (PlainTextOnly)
                {
                    pastePlain(false, false);
                }
                else
                {
                    pasteFormatted(true, false);
                }
            }
            catch (ExternalException)
            {
                // Clipboard access throws ExternalException when the clipboard cannot be read; the
                // failure is reported in an error box owned by the parent form.
                MessageBox.Show(ParentForm, UI.Forms.PasteOperationFailed, UI.Forms.PasteFailed, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // Callback of GetSelectedText when the context menu opens: cut/copy need a selection,
        // the link items need a link under the caret.
        private void wqb(string selectedText)
        {
            // Cut and Copy are enabled only when the callback delivered non-empty selected text;
            // the six edit items share one visibility flag.
            this.SafeBeginInvoke(() =>
            {
                bool hasSelection = !string.IsNullOrEmpty(selectedText);
                menuItem_Context_Cut.Enabled = hasSelection;
                menuItem_Context_Copy.Enabled = hasSelection;
                menuItem_Context_Cut.Visible = menuItem_Context_Copy.Visible = menuItem_Context_Paste.Visible =
                    menuItem_Context_UndoTyping.Visible = menuItem_Context_RedoTyping.Visible =
                    menuItem_Context_SelectAll.Visible = showEditItemsInContextMenu;
            });

            // The four link items are shown only when the browser reports the caret inside a link;
            // this callback sets them without SafeBeginInvoke.
            htmlEditorBrowser.GetLink((hrefLink, hrefText, jsBase, insideLink) =>
            {
                menuItem_Context_EditLink.Visible = menuItem_Context_OpenLink.Visible =
                    menuItem_Context_CopyLink.Visible = menuItem_Context_RemoveLink.Visible = insideLink;
            });
        }

        private void applied(EventArgs e)
        {
            // Single point through which toolbar and menu commands report a formatting change to
            // OnFormattingApplied.
            OnFormattingApplied(this, e);
        }

        #region Browser events

        private void htmlEditor_SelectionChanged(object sender, EventArgs e)
        {
            // Any selection change dismisses the paste options button.
            hidePastePopup();
            // The table toolbar follows the selection: shown and brought above the browser when a
            // table is selected, hidden otherwise.
            htmlEditorBrowser.IsTableSelected(selected =>
            {
                this.SafeBeginInvoke(() =>
                {
                    toolStrip_TableEdit.Visible = selected;
                    if (selected)
                    {
                        toolStrip_TableEdit.BringToFront();
                    }
                });
            });
        }

        private void htmlEditor_TextFormatChanged(object sender, EventArgs e)
        {
            htmlEditorBrowser.GetFontAttributes(font =>
            {
                this.SafeBeginInvoke(() =>
                {
                    // While true, the font, size and colour handlers below do nothing, so filling
                    // the toolbar from the selection is not written back into the document.
                    updating = true;
                    try
                    {
                        stripButton_Bold.Checked = font.Bold;
                        stripButton_Italic.Checked = font.Italic;
                        stripButton_Underline.Checked = font.Underline;
                        stripButton_Strikeout.Checked = font.Strikeout;
                        // An empty font name leaves the previously selected font in the toolbar.
                        if (!string.IsNullOrEmpty(font.Name))
                        {
                            stripButton_Font.SelectedFont = font.Name;
                        }
                    }
                    finally
                    {
                        updating = false;
                    }
                });
            });
            // An empty list type from the browser is passed on as null.
            htmlEditorBrowser.GetListAttributes(listType => this.SafeBeginInvoke(() => setCheckedListType(string.IsNullOrEmpty(listType) ? null : listType)));
        }

        private void htmlEditor_LinkUrlNeeded(object sender, LinkUrlNeededEventArgs e)
        {
            // Links the editor shows are plain addresses; mailto: is shown without its scheme.
            if (e.Url != null && e.Url.StartsWith("mailto:", StringComparison.OrdinalIgnoreCase))
            {
                // Strips the 7-character scheme, so "mailto:name" is shown as "name"; other
                // schemes and null URLs pass through unchanged.
                e.Url = e.Url.Substring("mailto:".Length);
            }
        }

        #endregion

        #region Toolbar

        private void stripButtonCut_Click(object sender, EventArgs e) => htmlEditorBrowser.Cut();

        private void stripButtonCopy_Click(object sender, EventArgs e) => htmlEditorBrowser.Copy();

        private void stripButtonPaste_Click(object sender, EventArgs e) => paste();

        private void stripButtonBold_Click(object sender, EventArgs e)
        {
            // Formatting commands are each followed by applied; clipboard, undo/redo, paint-format
            // and most insert commands skip it.
            htmlEditorBrowser.FormatBold();
            applied(e);
        }

        private void stripButtonItalic_Click(object sender, EventArgs e)
        {
            htmlEditorBrowser.FormatItalic();
            applied(e);
        }

        private void stripButtonUnderline_Click(object sender, EventArgs e)
        {
            htmlEditorBrowser.FormatUnderline();
            applied(e);
        }

        private void stripButtonStrikeout_Click(object sender, EventArgs e)
        {
            htmlEditorBrowser.FormatStrikeout();
            applied(e);
        }

        private void stripButton_PaintFormat_Click(object sender, EventArgs e) => htmlEditorBrowser.PaintFormat();

        private void stripButton_RemoveFormat_Click(object sender, EventArgs e)
        {
            htmlEditorBrowser.FormatRemove();
            applied(e);
        }

        private void stripButton_Font_SelectedFontChanged(object sender, EventArgs e)
        {
            // Skipped while updating, so only a font the user picks is applied.
            if (!updating)
            {
                htmlEditorBrowser.SetFont(stripButton_Font.SelectedFont);
                applied(e);
            }
        }

        private void stripButton_Font_SelectedFontSizeChanged(object sender, EventArgs e)
        {
            if (!updating)
            {
                // The toolbar size is applied in points.
                htmlEditorBrowser.SetFontSize(stripButton_Font.FontSize, RenriVel.HtmlOperations.GraphicsUnit.Point);
                applied(e);
            }
        }

        private void stripButton_Font_SelectedTextColorChanged(object sender, EventArgs e)
        {
            if (!updating)
            {
                htmlEditorBrowser.SetFontColor(stripButton_Font.TextColor);
                applied(e);
            }
        }

        private void stripButton_Font_SelectedTextBackColorChanged(object sender, EventArgs e)
        {
            if (!updating)
            {
                htmlEditorBrowser.SetHighlightColor(stripButton_Font.BackgroundColor);
                applied(e);
            }
        }

        private void stripButtonUndo_Click(object sender, EventArgs e) => htmlEditorBrowser.Undo();

        private void stripButtonRedo_Click(object sender, EventArgs e) => htmlEditorBrowser.Redo();

        private void stripButton_UnorderedList_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // The list style comes from the clicked item's Tag; items without a string Tag are
            // ignored by insertList.
            insertList(false, e.ClickedItem?.Tag as string);
        }

        /// <summary>
        /// Clicking the button itself rather than its drop-down inserts a bullet list with the
        /// "disc" style.
        /// </summary>
        private void stripButton_UnorderedList_Click(object sender, EventArgs e) => insertList(false, "disc");

        private void stripButton_OrderedList_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            insertList(true, e.ClickedItem?.Tag as string);
        }

        private void stripButton_OrderedList_Click(object sender, EventArgs e) => insertList(true, "decimal");

        private void insertList(bool ordered, string listType)
        {
            // Null or empty style does nothing: no list inserted, no check change, no applied
            // notification.
            if (string.IsNullOrEmpty(listType))
            {
                return;
            }

            if (ordered)
            {
                htmlEditorBrowser.InsertOrderedList(listType);
            }
            else
            {
                htmlEditorBrowser.InsertUnorderedList(listType);
            }

            // The toolbar check follows the inserted style at once rather than waiting for the
            // next format report from the browser.
            setCheckedListType(listType);
            // There are no caller event args here, so EventArgs.Empty is passed on.
            applied(EventArgs.Empty);
        }

        private void stripButton_FontIncrease_Click(object sender, EventArgs e)
        {
            // Steps the selection's font size up by one; the decrease handler passes -1.
            htmlEditorBrowser.ChangeFontSize(1);
            applied(e);
        }

        private void stripButton_FontDecrease_Click(object sender, EventArgs e)
        {
            htmlEditorBrowser.ChangeFontSize(-1);
            applied(e);
        }

        private void stripButton_Outdent_Click(object sender, EventArgs e)
        {
            htmlEditorBrowser.Outdent();
            applied(e);
        }

        private void stripButton_Indent_Click(object sender, EventArgs e)
        {
            htmlEditorBrowser.Indent();
            applied(e);
        }

        private void stripButton_TextAlign_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Only the four alignment items are recognised; anything else returns before applied
            // is called.
            if (e.ClickedItem == menuItem_TextAlign_Left)
            {
                htmlEditorBrowser.JustifyLeft();
            }
            else if (e.ClickedItem == menuItem_TextAlign_Center)
            {
                htmlEditorBrowser.JustifyCenter();
            }
            else if (e.ClickedItem == menuItem_TextAlign_Right)
            {
                htmlEditorBrowser.JustifyRight();
            }
            else if (e.ClickedItem == menuItem_TextAlign_Justify)
            {
                htmlEditorBrowser.JustifyBoth();
            }
            else
            {
                return;
            }

            applied(e);
        }

        private void stripButton_TextAlign_Click(object sender, EventArgs e)
        {
            // The button itself, as opposed to its drop-down, always left-justifies.
            htmlEditorBrowser.JustifyLeft();
            applied(e);
        }

        private void stripButton_LeftToRight_Click(object sender, EventArgs e)
        {
            htmlEditorBrowser.FormatLtR();
            applied(e);
        }

        private void stripButton_RightToLeft_Click(object sender, EventArgs e)
        {
            htmlEditorBrowser.FormatRtL();
            applied(e);
        }

        private void stripButton_InsertLink_Click(object sender, EventArgs e) => htmlEditorBrowser.InsertLink();

        private void stripButton_InsertImage_Click(object sender, EventArgs e) => htmlEditorBrowser.InsertImage();

        private void stripButton_InsertTable_InsertTableNeeded(object sender, EventArgs e) => htmlEditorBrowser.InsertTablePrompt();

        private void stripButton_InsertTable_TableSizeSelected(object sender, EventArgs e)
        {
            // The size picked in the grid drop-down is inserted directly, while InsertTableNeeded
            // opens the browser's table prompt instead.
            htmlEditorBrowser.InsertTable(stripButton_InsertTable.TableRows, stripButton_InsertTable.TableColumns);
            applied(e);
        }

        private void stripButton_InsertSymbol_Click(object sender, EventArgs e) => htmlEditorBrowser.InsertSymbol();

        private void stripButton_InsertVariable_Click(object sender, EventArgs e) => insertVariable();

        /// <summary>Asks for a variable and inserts it at the caret.</summary>
        public void InsertVariable() => insertVariable();

        private void insertVariable()
        {
            // The dialog is disposed after use whether or not the user confirmed it.
            using (FormInsertVariable form = new FormInsertVariable())
            {
                // Inserts only on OK with a non-empty variable, as plain text replacing the
                // selection.
                if (form.ShowDialog(this) == DialogResult.OK && !string.IsNullOrEmpty(form.SelectedVariable))
                {
                    htmlEditorBrowser.SetSelectedText(form.SelectedVariable);
                }
            }
        }

        private void stripButton_InsertPlaceholder_Click(object sender, EventArgs e) => htmlEditorBrowser.InsertPlaceholder();

        private void stripButton_AddMention_Click(object sender, EventArgs e) => htmlEditorBrowser.AddMention();

        private void stripButton_Emoticons_ItemSelected(object sender, ItemSelectedEventArgs e)
        {
            // Empty emoticon markup is ignored; otherwise it replaces the current selection as
            // HTML.
            if (!string.IsNullOrEmpty(e.ItemHtml))
            {
                htmlEditorBrowser.SetSelectedHtml(e.ItemHtml);
            }
        }

        #endregion

        #region Context menu

        private void menuAddToDictionary_Click(object sender, EventArgs e)
        {
            // Raises the dictionary event with the word under the context menu point, then
            // rechecks spelling so marks update.
            getContextWord(word =>
            {
                AddCurrentWordToDictionary?.Invoke(this, new HtmlControlAddToDictionaryEventArgs(word));
                RecheckSpelling();
            });
        }

        private void menuRemoveFromDictionary_Click(object sender, EventArgs e)
        {
            getContextWord(word =>
            {
                // Same flow as adding: the removal event carries the word in
                // HtmlControlAddToDictionaryEventArgs, then spelling is rechecked.
                RemoveCurrentWordFromDictionary?.Invoke(this, new HtmlControlAddToDictionaryEventArgs(word));
                RecheckSpelling();
            });
        }

        private void getContextWord(Action<string> action)
        {
            // The word is the one under the point where the context menu was opened.
            Point point = htmlEditorBrowser.PointToClient(contextMenuStrip.Bounds.Location);
            // The word is delivered through a callback rather than returned.
            htmlEditorBrowser.GetWordAt(point, false, false, true, word =>
            {
                // With no word at that point the action is never run, so no dictionary event is
                // raised.
                if (!string.IsNullOrEmpty(word))
                {
                    // The action runs through SafeBeginInvoke, the same path used for control
                    // updates from browser callbacks.
                    this.SafeBeginInvoke(() => action(word));
                }
            });
        }

        private void menuTextCut_Click(object sender, EventArgs e) => htmlEditorBrowser.Cut();

        private void menuTextCopy_Click(object sender, EventArgs e) => htmlEditorBrowser.Copy();

        private void menuTextPaste_Click(object sender, EventArgs e) => paste();

        private void menuTextPastePlain_Click(object sender, EventArgs e) => Paste_FormatSelected(PasteFormat.PlainText, false);

        private void menuTextPasteQuote_Click(object sender, EventArgs e) => PasteAsQuote();

        private void menuTextPasteAsImage_Click(object sender, EventArgs e) => Paste_FormatSelected(PasteFormat.Image, false);

        private void menuTextUndo_Click(object sender, EventArgs e) => htmlEditorBrowser.Undo();

        private void menuTextRedo_Click(object sender, EventArgs e) => htmlEditorBrowser.Redo();

        private void menuTextSelectAll_Click(object sender, EventArgs e) => htmlEditorBrowser.SelectAll();

        private void menuTextFontDialog_Click(object sender, EventArgs e) => htmlEditorBrowser.ShowFontDialog();

        private void menuTextFontColor_Click(object sender, EventArgs e)
        {
            // Reads the selection's current text and background colours and hands both to
            // resetTextColors.
            htmlEditorBrowser.GetFontColor((textClr, backClr) => resetTextColors(textClr, backClr));
        }

        /// <summary>
        /// The context menu's format items reuse the toolbar handlers, so the browser call and the
        /// applied notification stay in one place.
        /// </summary>
        private void menuTextFontNormal_Click(object sender, EventArgs e) => stripButton_RemoveFormat_Click(sender, e);

        private void menuTextFontBold_Click(object sender, EventArgs e) => stripButtonBold_Click(sender, e);

        private void menuTextFontItalic_Click(object sender, EventArgs e) => stripButtonItalic_Click(sender, e);

        private void menuTextFontUnderline_Click(object sender, EventArgs e) => stripButtonUnderline_Click(sender, e);

        private void menuTextFontSuperscript_Click(object sender, EventArgs e)
        {
            htmlEditorBrowser.FormatSuperscript();
            applied(e);
        }

        private void menuTextFontSubscript_Click(object sender, EventArgs e)
        {
            htmlEditorBrowser.FormatSubscript();
            applied(e);
        }

        private void menuTextFontStrikeout_Click(object sender, EventArgs e) => stripButtonStrikeout_Click(sender, e);

        private void menuTextFontIncrease_Click(object sender, EventArgs e) => stripButton_FontIncrease_Click(sender, e);

        private void menuTextFontDecrease_Click(object sender, EventArgs e) => stripButton_FontDecrease_Click(sender, e);

        private void menuTextFontIndent_Click(object sender, EventArgs e) => stripButton_Indent_Click(sender, e);

        private void menuTextFontOutdent_Click(object sender, EventArgs e) => stripButton_Outdent_Click(sender, e);

        private void menuItem_Context_Format_UnorderedList_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // The context menu's list sub-items follow the toolbar's rule: the style comes from
            // the item Tag and an empty one is ignored.
            insertList(false, e.ClickedItem?.Tag as string);
        }

        private void menuTextFontListUnordered_Click(object sender, EventArgs e) => insertList(false, "disc");

        private void menuItem_Context_Format_OrderedList_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            insertList(true, e.ClickedItem?.Tag as string);
        }

        private void menuTextFontListOrdered_Click(object sender, EventArgs e) => insertList(true, "decimal");

        private void menuJustifyLeft_Click(object sender, EventArgs e)
        {
            htmlEditorBrowser.JustifyLeft();
            applied(e);
        }

        private void menuJustifyCenter_Click(object sender, EventArgs e)
        {
            htmlEditorBrowser.JustifyCenter();
            applied(e);
        }

        private void menuJustifyRight_Click(object sender, EventArgs e)
        {
            htmlEditorBrowser.JustifyRight();
            applied(e);
        }

        private void menuJustifyBothSides_Click(object sender, EventArgs e)
        {
            htmlEditorBrowser.JustifyBoth();
            applied(e);
        }

        private void dateAndTimeToolStripMenuItem_Click(object sender, EventArgs e) => htmlEditorBrowser.InsertDateTime();

        private void fileToolStripMenuItem_Click(object sender, EventArgs e) => InsertFileNeeded?.Invoke(this, e);

        private void menuInsertImage_Click(object sender, EventArgs e) => htmlEditorBrowser.InsertImage();

        private void imageAsLinkToolStripMenuItem_Click(object sender, EventArgs e) => htmlEditorBrowser.InsertImageAsLink();

        private void menuInsertLink_Click(object sender, EventArgs e) => htmlEditorBrowser.InsertLink();

        private void menuInsertText_Click(object sender, EventArgs e) => htmlEditorBrowser.ShowInsertTextDialog();

        private void menuInsertHtml_Click(object sender, EventArgs e) => htmlEditorBrowser.ShowInsertHtmlDialog();

        private void menuInsertTable_Click(object sender, EventArgs e) => htmlEditorBrowser.InsertTablePrompt();

        private void symbolToolStripMenuItem_Click(object sender, EventArgs e) => htmlEditorBrowser.InsertSymbol();

        private void menuInsertLine_Click(object sender, EventArgs e) => htmlEditorBrowser.InsertLine();

        private void menuInsertVariable_Click(object sender, EventArgs e) => insertVariable();

        private void menuInsertPlaceholder_Click(object sender, EventArgs e) => htmlEditorBrowser.InsertPlaceholder();

        private void menuItem_Context_EditLink_Click(object sender, EventArgs e) => htmlEditorBrowser.InsertLink();

        private void menuItem_Context_OpenLink_Click(object sender, EventArgs e)
        {
            // Acts only when the caret is inside a link; otherwise the click does nothing.
            htmlEditorBrowser.GetLink((hrefLink, hrefText, jsBase, insideLink) =>
            {
                if (insideLink)
                {
                    UIUtils.OpenUrl(hrefLink);
                }
            });
        }

        private void menuItem_Context_CopyLink_Click(object sender, EventArgs e)
        {
            htmlEditorBrowser.GetLink((hrefLink, hrefText, jsBase, insideLink) =>
            {
                if (insideLink)
                {
                    try
                    {
                        // A clipboard failure is caught and dropped, so Copy Link then leaves the
                        // clipboard as it was without a message.
                        Clipboard.SetText(hrefLink);
                    }
                    catch (ExternalException)
                    {
                    }
                }
            });
        }

        private void menuItem_Context_RemoveLink_Click(object sender, EventArgs e) => htmlEditorBrowser.RemoveLink();

        private void menuEditHtml_Click(object sender, EventArgs e) => htmlEditorBrowser.EditHtml();

        #endregion

        #region Image options

        /// <summary>
        /// Before the drop-down opens, the size item matching the selected image is checked and the
        /// others are cleared.
        /// </summary>
        private void buttonImageOptions_DropDownOpening(object sender, CancelEventArgs e)
        {
            htmlEditorBrowser.GetImageAttributes(image =>
            {
                this.SafeBeginInvoke(() =>
                {
                    menuItem_ImageOptions_Small.Checked = image.Size == ImageSize.Small;
                    menuItem_ImageOptions_Medium.Checked = image.Size == ImageSize.Medium;
                    menuItem_ImageOptions_Large.Checked = image.Size == ImageSize.Large;
                    // The "Original" item corresponds to ImageSize.Default.
                    menuItem_ImageOptions_Original.Checked = image.Size == ImageSize.Default;
                    menuItem_ImageOptions_Custom.Checked = image.Size == ImageSize.Custom;
                });
            });
        }

        private void menuItem_ImageOptions_Small_Click(object sender, EventArgs e) => htmlEditorBrowser.SetImageSize(ImageSize.Small);

        private void menuItem_ImageOptions_Medium_Click(object sender, EventArgs e) => htmlEditorBrowser.SetImageSize(ImageSize.Medium);

        private void menuItem_ImageOptions_Large_Click(object sender, EventArgs e) => htmlEditorBrowser.SetImageSize(ImageSize.Large);

        private void menuItem_ImageOptions_Original_Click(object sender, EventArgs e) => htmlEditorBrowser.SetImageSize(ImageSize.Default);

        private void menuItem_ImageOptions_Custom_Click(object sender, EventArgs e) => htmlEditorBrowser.ShowImageProperties();

        /// <summary>
        /// Rotation is in degrees, negative turning left; the flip handlers pass 0 degrees and
        /// mirror one axis.
        /// </summary>
        private void menuItem_ImageOptions_Rotate_Left_Click(object sender, EventArgs e) => transformImage(-90, false, false);

        private void menuItem_ImageOptions_Rotate_Right_Click(object sender, EventArgs e) => transformImage(90, false, false);

        private void menuItem_ImageOptions_Flip_Vertical_Click(object sender, EventArgs e) => transformImage(0, false, true);

        private void menuItem_ImageOptions_Flip_Horizontal_Click(object sender, EventArgs e) => transformImage(0, true, false);

        /// <summary>
        /// In the script, a rotation whose degrees are not a multiple of 180 swaps the canvas
        /// sides, so a 200x100 image turned 90 degrees is drawn on a 100x200 canvas; drawing
        /// happens about the canvas centre after rotate and scale, where -1 mirrors an axis. A set
        /// display width and height are swapped too. With no getImage function or no selected image
        /// the script does nothing. InvariantCulture keeps the numbers in JavaScript syntax, and
        /// doubled braces are literal braces for string.Format.
        /// </summary>
        private void transformImage(int degrees, bool flipHorizontal, bool flipVertical)
        {
            // The selected image is redrawn on a canvas, turned or mirrored, and replaced by the result.
            string js = string.Format(System.Globalization.CultureInfo.InvariantCulture,
                "var img = typeof(getImage) != 'undefined' ? getImage() : null; if (img) {{" +
                " var deg = {0}, w = img.naturalWidth, h = img.naturalHeight, c = document.createElement('canvas');" +
                " var turn = deg % 180 != 0; c.width = turn ? h : w; c.height = turn ? w : h;" +
                " var ctx = c.getContext('2d'); ctx.translate(c.width / 2, c.height / 2); ctx.rotate(deg * Math.PI / 180);" +
                " ctx.scale({1}, {2}); ctx.drawImage(img, -w / 2, -h / 2);" +
                " var cw = img.width, ch = img.height; img.src = c.toDataURL('image/png');" +
                " if (turn && cw && ch) {{ img.width = ch; img.height = cw; }} updateResizeRect(img); }}",
                degrees, flipHorizontal ? -1 : 1, flipVertical ? -1 : 1);
            // No result from the script is read here.
            htmlEditorBrowser.ExecuteJavaScript(js);
            // The document is marked modified unconditionally, including when the script found no
            // image.
            htmlEditorBrowser.RaiseModified();
        }

        private void menuItem_ImageOptions_EditAltText_Click(object sender, EventArgs e)
        {
            htmlEditorBrowser.GetImageAttributes(image =>
            {
                this.SafeBeginInvoke(() =>
                {
                    // The input box is titled from the menu item's text and prefilled with the
                    // image's current alt text.
                    using (FormInputBox form = new FormInputBox(menuItem_ImageOptions_EditAltText.Text, string.Empty, image.Alt))
                    {
                        if (form.ShowDialog(this) == DialogResult.OK)
                        {
                            // Only OK writes the alt text; cancelling leaves it as it was.
                            htmlEditorBrowser.SetImageAlt(form.Result);
                        }
                    }
                });
            });
        }

        private void menuItem_ImageOptions_SetDefault_Click(object sender, EventArgs e)
        {
            htmlEditorBrowser.GetImageAttributes(image =>
            {
                // A custom size is not kept as the default; any other size of the selected image
                // becomes the size for later insertions.
                if (image.Size != ImageSize.Custom)
                {
                    htmlEditorBrowser.DefaultImageInsertSize = image.Size;
                }
            });
        }

        #endregion
    }
}
