/*
 * Handles the HTML editor's toolbar and menu events: list-type check marks, customizing the
 * toolbar from its context menu, re-pasting in a chosen format, spell checking, zoom and table
 * editing. The toolbar context menu stores the right-clicked item in
 * contextMenu_ToolStripCustomize.Tag when it opens, and the add and remove handlers read that Tag
 * afterwards. The modeless spell check dialog is tracked by spellCheckForm and
 * spellCheckFormClosing, which its FormClosing and FormClosed handlers set and clear. Most table
 * commands pass straight to htmlEditorBrowser and then raise FormattingApplied. Table menu state
 * is read back asynchronously from the browser and applied in callbacks.
 */
namespace RenriVel.UI.Controls
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using System.Windows.Forms.VisualStyles;
    using RenriVel.Common.UI;
    using RenriVel.Common.UI.Controls;
    using RenriVel.Common.UI.Controls.ControlToolStrip;
    using ControlToolStrip = RenriVel.Common.UI.Controls.ControlToolStrip;
    using RenriVel.Common.UI.Controls.CefWebBrowserEx;
    using RenriVel.Common.UI.Themes;
    using RenriVel.UI.Controls.ToolStripButtons;
    using RenriVel.UI.Forms;
    using ControlToolStripItem = RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItem;
    using MessageBox = RenriVel.Common.UI.MessageBox;
    using UI = RenriVel.Resources.UI;
    using ToolStripItem = System.Windows.Forms.ToolStripItem;

    /// <summary>
    /// Represents control html editor.
    /// </summary>
    public partial class ControlHtmlEditor : UserControl, IRoundedCornersControl, IInputControl
    {
        #region Functions

        /// <summary>
        /// Collects the drop-down items of both toolbar list buttons and both context-menu list
        /// submenus so all four show the same state. A menu item is checked only when its Tag
        /// string equals listType. Non-menu items such as separators are skipped. Because a
        /// non-string Tag reads as null, a null listType checks exactly those items whose Tag is
        /// not a string.
        /// </summary>
        private void setCheckedListType(string listType)
        {
            List<ToolStripItem> items = new List<ToolStripItem>();
            items.AddRange(stripButton_OrderedList.DropDownItems.Cast<ToolStripItem>());
            items.AddRange(stripButton_UnorderedList.DropDownItems.Cast<ToolStripItem>());
            items.AddRange(menuItem_Context_Format_OrderedList.DropDownItems.Cast<ToolStripItem>());
            items.AddRange(menuItem_Context_Format_UnorderedList.DropDownItems.Cast<ToolStripItem>());

            foreach (ToolStripItem item in items)
            {
                if (item is ToolStripMenuItem menuItem)
                {
                    menuItem.Checked = (item.Tag as string) == listType;
                }
            }
        }

        private void toolStrip_Edit_Paint(object sender, PaintEventArgs e)
        {
            using (Pen pen = new Pen(ThemeManager.Instance.GetActiveTheme(this).LightLine))
            {
                // Draws a one-pixel line in the theme's LightLine colour on the strip's last pixel
                // row (Height - 1), spanning the control's full Width rather than the strip's own
                // width.
                e.Graphics.DrawLine(pen, 0, toolStrip_Edit.Height - 1, Width, toolStrip_Edit.Height - 1);
            }
        }

        private void toolStrip_buttons_Paint(object sender, PaintEventArgs e)
        {
            using (Pen pen = new Pen(ThemeManager.Instance.GetActiveTheme(this).LightLine))
            {
                // Same bottom separator line as the edit toolbar, drawn for the buttons strip.
                e.Graphics.DrawLine(pen, 0, toolStrip_buttons.Height - 1, Width, toolStrip_buttons.Height - 1);
            }
        }

        private void toolStrip_Edit_BeforeContextMenuOpen(object sender, ControlToolStrip.BeforeContextMenuOpenEventArgs e)
        {
            ToolBarEditContextMenuOpeningEventArgs te = new ToolBarEditContextMenuOpeningEventArgs(e.SelectedItem);
            // Subscribers are raised before the menu is set up because their RemoveButtonEnabled
            // value is read a few lines below.
            ToolBarEditContextMenuOpening?.Invoke(this, te);

            // Stores the right-clicked item, which may be null, for
            // menuItem_AddButton_DropDownItemClicked and menuItem_RemoveButton_Click to read.
            contextMenu_ToolStripCustomize.Tag = e.SelectedItem;
            // Remove is offered only for an actual item that is neither a separator nor the
            // toolbar's More button.
            menuItem_RemoveButton.Visible = e.SelectedItem != null && !(e.SelectedItem is ControlToolStripSeparator) &&
                !toolStrip_Edit.IsMoreButton(e.SelectedItem as ControlToolStripButton);
            menuItem_RemoveButton.Enabled = te.RemoveButtonEnabled;

            menuItem_Context_PasteAsQuote.Visible = ShowPasteAsQuote;

            // The Add submenu is rebuilt on every opening from the items currently hidden from the
            // toolbar (ShowNowhere) whose Visibility still allows them to be shown. Items in the
            // "customize" group are never offered.
            menuItem_AddButton.DropDownItems.Clear();
            foreach (ControlToolStripItem item in Toolbar.GetGroupedItems().Where(item =>
                item.Position == ToolStripItemPosition.ShowNowhere && item.Visibility == ToolStripItemVisibility.Show))
            {
                if (item.GroupKey != "customize")
                {
                    ToolStripItem mi;
                    if (item is ControlToolStripSeparator)
                    {
                        // A separator is skipped while nothing has been added yet, so the submenu
                        // never starts with a separator.
                        if (menuItem_AddButton.DropDownItems.Count == 0)
                        {
                            continue;
                        }

                        mi = new ToolStripSeparator();
                    }
                    else
                    {
                        // Uses DisplayText when it is set and falls back to Text when it is null
                        // or empty.
                        ToolStripMenuItemEx miex =
                            new ToolStripMenuItemEx(!string.IsNullOrEmpty(item.DisplayText) ? item.DisplayText : item.Text);
                        if (item is ControlToolStripButton button)
                        {
                            miex.ImageList = button.ImageList;
                        }

                        mi = miex;
                    }

                    // The entry's Tag keeps the toolbar item itself so the click handler can move
                    // that exact object.
                    mi.Tag = item;
                    menuItem_AddButton.DropDownItems.Add(mi);
                }
            }

            // Chained assignment: both customize menu entries, the customize button and its
            // separator become visible only when ToolBarCustomizeNeeded has at least one handler.
            stripSeparator_Customize.Visible = stripButton_Customize.Visible =
               (menuItem_Customize.Visible = menuItem_Separator.Visible = ToolBarCustomizeNeeded != null);
            // The strip's own Visibility state is kept in line with the Visible flags set just
            // above.
            stripButton_Customize.Visibility = stripSeparator_Customize.Visibility =
                ToolBarCustomizeNeeded != null ? ToolStripItemVisibility.Show : ToolStripItemVisibility.Hide;

            // Disabled when nothing can be added. Because a separator is never added first, a
            // non-empty submenu always holds at least one real item.
            menuItem_AddButton.Enabled = menuItem_AddButton.DropDownItems.Count > 0;
        }

        /// <summary>
        /// Moves the chosen hidden item back into Toolbar.Items. Both indexes are taken before the
        /// removal. For example, with items [A,B,C,D], right-clicking C (target 2) and adding A
        /// (source 0) removes A to give [B,C,D], and inserting at 2 gives [B,C,A,D], so A lands
        /// after C. Adding D (source 3) on B (target 1) gives [A,D,B,C], so D lands before B.
        /// </summary>
        private void menuItem_AddButton_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem is ToolStripSeparator)
            {
                return;
            }

            object tag = e.ClickedItem?.Tag;
            if (tag is ControlToolStripItem item)
            {
                ControlToolStripItem targetitem = contextMenu_ToolStripCustomize.Tag as ControlToolStripItem;

                int targetIndex = Toolbar.Items.IndexOf(targetitem);
                int sourceIndex = Toolbar.Items.IndexOf(item);

                // Layout is suspended during the remove and insert, then resumed and forced once
                // with PerformLayout.
                Toolbar.SuspendLayout();

                Toolbar.Items.RemoveAt(sourceIndex);
                if (targetIndex >= 0)
                {
                    Toolbar.Items.Insert(targetIndex, item);
                }
                else if (!string.IsNullOrEmpty(item.GroupKey))
                {
                    ControlToolStripItem ti = Toolbar.Items.LastOrDefault(
                        i => i is ControlToolStripSeparator && i.GroupKey == item.GroupKey && i.Position == ToolStripItemPosition.ShowInToolStrip);

                    if (ti != null)
                    {
                        int index = Toolbar.Items.IndexOf(ti);
                        if (index < sourceIndex)
                        {
                            Toolbar.Items.Insert(index + 1, item);
                        }
                        else
                        {
                            Toolbar.Items.Insert(index, item);
                        }
                    }
                    else
                    {
                        Toolbar.Items.Add(item);
                    }
                }
                else
                {
                    Toolbar.Items.Add(item);
                }

                // The item is marked as shown only after it sits at its final index.
                item.Position = ToolStripItemPosition.ShowInToolStrip;

                Toolbar.ResumeLayout();
                Toolbar.PerformLayout();

                // Listeners are told the toolbar layout changed, receiving the menu click
                // arguments.
                ToolBarChanged?.Invoke(this, e);
            }
        }

        private void menuItem_RemoveButton_Click(object sender, EventArgs e)
        {
            if (contextMenu_ToolStripCustomize.Tag is ControlToolStripItem item)
            {
                // Removal only marks the item ShowNowhere and leaves it in Toolbar.Items, so it
                // reappears in the Add submenu the next time the menu opens.
                item.Position = ToolStripItemPosition.ShowNowhere;
                ToolBarChanged?.Invoke(this, e);
            }
        }

        private void menuItem_Customize_Click(object sender, EventArgs e)
        {
            // The context menu entry and the toolbar button (below) raise the same event.
            ToolBarCustomizeNeeded?.Invoke(this, e);
        }

        private void stripButton_Customize_Click(object sender, EventArgs e)
        {
            ToolBarCustomizeNeeded?.Invoke(this, e);
        }

        private void buttonPaste_FormatSelected(object sender, ControlToolStripButtonPasteOptions.FormatSelectedEventArgs e)
        {
            Paste_FormatSelected(e.Format);
        }

        /// <summary>
        /// Re-pastes the clipboard in the chosen format. When cleanup is true, the paste just made
        /// is first undone and Cleanup runs so the content is not inserted twice. PasteAsQuote
        /// passes false because nothing was pasted before.
        /// </summary>
        private void Paste_FormatSelected(HtmlEditorControl.PasteFormat format, bool cleanup = true)
        {
            hidePastePopup();

            if (cleanup)
            {
                htmlEditorBrowser.Undo();
                htmlEditorBrowser.Cleanup();
            }

            try
            {
                if (format == HtmlEditorControl.PasteFormat.FormattedText)
                {
                    pasteFormatted(false, false);
                }
                else if (format == HtmlEditorControl.PasteFormat.PlainText)
                {
                    pastePlain(false, false);
                }
                else if (format == HtmlEditorControl.PasteFormat.Image)
                {
                    pasteImage();
                }
                else if (format == HtmlEditorControl.PasteFormat.QuotedText)
                {
                    // Quoted text uses the same two paste helpers with their second flag set. It
                    // uses the formatted helper when HTML or RTF is present, the plain one when
                    // there is only text, and does nothing otherwise or when the clipboard has no
                    // data object.
                    IDataObject dataObject = Clipboard.GetDataObject();

                    if (dataObject == null)
                    {
                        return;
                    }

                    bool containsHtml = dataObject.GetDataPresent(DataFormats.Html);
                    bool containsRtf = dataObject.GetDataPresent(DataFormats.Rtf);
                    bool containsText = dataObject.GetDataPresent(DataFormats.Text);

                    if (containsHtml || containsRtf)
                    {
                        pasteFormatted(false, true);
                    }
                    else if (containsText)
                    {
                        pastePlain(false, true);
                    }
                }
            }
            catch (ExternalException)
            {
                // Clipboard error
                MessageBox.Show(ParentForm, UI.Forms.PasteOperationFailed, UI.Forms.PasteFailed, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void ButtonPaste_SettingDefaultOptionNeeded(object sender, EventArgs e)
        {
            // Closes the paste popup before opening the settings page named "Compose".
            hidePastePopup();
            UISettingsManager.ShowSettings("Compose");
        }

        private void stripButton_Spellcheck_DropDownOpening(object sender, CancelEventArgs e)
        {
            // The handler is shared: the sender may be a ToolStripMenuItem, otherwise
            // stripButton_Spellcheck is filled. In both cases the list is cleared and rebuilt by
            // spellCheckerHandler, and it stays empty when there is no handler.
            if (sender is ToolStripMenuItem menuItem)
            {
                menuItem.DropDownItems.Clear();

                if (spellCheckerHandler != null)
                {
                    spellCheckerHandler.CreateContextMenu(menuItem.DropDownItems);
                }
            }
            else
            {
                stripButton_Spellcheck.DropDownItems.Clear();

                if (spellCheckerHandler != null)
                {
                    spellCheckerHandler.CreateContextMenu(stripButton_Spellcheck.DropDownItems);
                }
            }
        }

        private void ContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            // The spell-check language submenu is rebuilt on each opening, and the automatic-check
            // mark is set from documentSpellChecker.Active.
            menuItem_Context_SpellCheckLanguage.DropDownItems.Clear();

            if (spellCheckerHandler != null)
            {
                spellCheckerHandler.CreateContextMenu(menuItem_Context_SpellCheckLanguage.DropDownItems);
            }

            menuItem_Context_UseAutomaticSpellCheck.Checked = documentSpellChecker.Active;

            WebBrowser.GetSelectedText(wqb);

            try
            {
                // Paste-as-image is shown only for HTML editing and only when the clipboard holds
                // a bitmap. A null data object counts as no bitmap, and a clipboard
                // ExternalException hides the entry.
                menuItem_Context_PasteAsImage.Visible =
                    !PlainTextOnly && (Clipboard.GetDataObject()?.GetDataPresent(DataFormats.Bitmap) ?? false);
            }
            catch (ExternalException)
            {
                menuItem_Context_PasteAsImage.Visible = false;
            }
        }

        private void UseAutomaticSpellCheckMenuItem_Click(object sender, EventArgs e)
        {
            // Sets SpellCheckerActive to the opposite of the check mark that
            // ContextMenuStrip_Opening set from documentSpellChecker.Active.
            SpellCheckerActive = !menuItem_Context_UseAutomaticSpellCheck.Checked;
        }

        private void CheckSpellingMenuItem_Click(object sender, EventArgs e)
        {
            ShowSpellCheckForm();
        }

        private void NextMisspelledToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SpellChecker.FindNextMisspelled(false);
        }

        private void MarkAllMisspelledToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SpellChecker.Recheck();
        }

        /// <summary>
        /// Shows spell check form.
        /// </summary>
        public void ShowSpellCheckForm()
        {
            // With Alt held on macOS, the dialog is not opened and the document is only rechecked.
            if (OperatingSystem.IsMacOS() && (ModifierKeys & Keys.Alt) == Keys.Alt)
            {
                // Recheck spelling on macOS if option key is held down
                documentSpellChecker.Recheck();
                return;
            }

            // Only one dialog exists at a time. A second request brings the open one to the front.
            if (spellCheckForm != null)
            {
                spellCheckForm.Activate();
                return;
            }

            try
            {
                // The cleaned document HTML arrives in a callback, and SafeBeginInvoke moves form
                // creation onto the UI thread. The document's checker is used, or the email
                // settings' checker when it is null. spellCheckFormClosing is reset so the first
                // OK close is intercepted by spell_Check_FormClosing.
                WebBrowser.GetCleanedDocumentHtml(innerHtml =>
                {
                    this.SafeBeginInvoke(() =>
                    {
                        spellCheckFormClosing = false;
                        spellCheckForm =
                            new FormSpellCheck(documentSpellChecker.SpellChecker ?? Dictionaries.SpellCheckerSettings.EmailSettings.GetSpellChecker(), innerHtml, false);

                        // Show spell check as a modeless dialog.
                        spellCheckForm.Show(this);
                        
                        spellCheckForm.FormClosed += spellCheck_FormClosed;
                        spellCheckForm.FormClosing += spellCheck_FormClosing;
                    });
                });
            }
            catch (FileNotFoundException ex)
            {
                // A missing dictionary file is reported as a warning that includes the exception
                // message.
                spellCheckForm = null;
                MessageBox.Show(this,
                    string.Format(UI.Forms.SpellCheckDictionaryNotFound,
                    ex.Message),
                    UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// On the first close with OK, the close is cancelled, the corrected HTML is fetched
        /// asynchronously and written into the browser, and spelling is rechecked.
        /// spellCheckFormClosing is then set and the form closed again. On that second pass the
        /// flag sends control to the else branch, which rechecks again before the form closes.
        /// </summary>
        private void spellCheck_FormClosing(object sender, FormClosingEventArgs e)
        {
            FormSpellCheck form = (FormSpellCheck)sender;
            if (form.DialogResult == DialogResult.OK && !spellCheckFormClosing)
            {
                e.Cancel = true;

                form.GetInnerHtml(html =>
                {
                    WebBrowser.SetInnerHtml(html);
                    RecheckSpelling();
                    spellCheckFormClosing = true;
                    form.Close();
                });
            }
            else
            {
                RecheckSpelling();
            }
        }

        /// <summary>
        /// Recheck spelling.
        /// </summary>
        public void RecheckSpelling()
        {
            // Rechecks only while automatic spell checking is active.
            if (documentSpellChecker.Active)
            {
                documentSpellChecker.Recheck();
            }
        }

        private void spellCheck_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Clearing the reference lets the next ShowSpellCheckForm create a new dialog.
            spellCheckForm = null;
        }

        private void spellCheckerHandler_SpellCheckerNeedsUpdate(object sender, EventArgs e)
        {
            setSpellCheck();
        }

        private void spellCheckerHandler_SpellCheckerChanged(object sender, EventArgs e)
        {
            setSpellCheck();
        }

        /// <summary>
        /// Assigns the current checker from the settings, then sets the browser's spell-check
        /// language to the culture's two-letter ISO name, so "de-DE" gives "de". Names starting
        /// with "sr-Latn" are given "en" instead. Any failure, such as an unknown culture name, is
        /// swallowed and the browser language is left unchanged. An open dialog is switched to the
        /// new checker.
        /// </summary>
        private void setSpellCheck()
        {
            documentSpellChecker.SpellChecker = spellCheckerHandler.SpellCheckerSettings.GetSpellChecker();

            try
            {
                // Update spell check language
                CultureInfo cultureInfo = new CultureInfo(spellCheckerHandler.SpellCheckerSettings.ActiveSetting.File.CultureString);
                string langCode = cultureInfo.TwoLetterISOLanguageName;
                if (cultureInfo.Name.StartsWith("sr-Latn"))
                {
                    langCode = "en"; // Use en (no underline) instead of sr-Latn
                }

                WebBrowser.SpellCheckLanguage = langCode;
            }
            catch
            {
                // Currently list spell checker items do not have en-au, en-gb ...
            }

            if (spellCheckForm != null)
            {
                spellCheckForm.SetSpellChecker(documentSpellChecker.SpellChecker);
            }
        }

        private void menuItem_Context_Translate_Click(object sender, EventArgs e)
        {
            UIUtils.ShowTranslateDialog(WebBrowser);
        }

        private void menuItem_Context_ZoomIncrease_Click(object sender, EventArgs e)
        {
            WebBrowser.ZoomIn();
        }

        private void menuItem_Context_ZoomDecrease_Click(object sender, EventArgs e)
        {
            WebBrowser.ZoomOut();
        }

        private void menuItem_Context_ZoomOriginal_Click(object sender, EventArgs e)
        {
            WebBrowser.ZoomOriginal();
        }

        private void stripButton_Table_Border_DropDownOpening(object sender, CancelEventArgs e)
        {
            // Selection attributes are read asynchronously, so the check marks are set in the
            // callback just before or after the drop-down appears.
            htmlEditorBrowser.GetTableSelectionAttributes(selection =>
            {
                updateTableMenuItems(selection.TableSelection);
            });
        }

        private void updateTableMenuItems(HtmlEditorControl.TableSelectionProperty tableSelection)
        {
            // Builds the key that the align item Tags are compared with: vertical, "-",
            // horizontal, with null parts becoming empty. For example, top and left give
            // "top-left", and two nulls give "-". An item whose Tag is not that exact string stays
            // unchecked.
            string alignment = (tableSelection.AlignmentV ?? string.Empty) + "-" + (tableSelection.AlignmentH ?? string.Empty);
            foreach (ToolStripMenuItem item in menuItem_Table_Align.DropDownItems)
            {
                item.Checked = alignment.Equals(item.Tag);
            }

            // All four border marks are cleared first, then set from the semicolon-separated
            // Borders list. For example, "left;bottom" checks Left and Bottom. Empty entries are
            // dropped and unknown words are ignored.
            menuItem_Table_Border_Left.Checked =
               (menuItem_Table_Border_Top.Checked =
               (menuItem_Table_Border_Right.Checked =
               (menuItem_Table_Border_Bottom.Checked = false)));

            if (!string.IsNullOrEmpty(tableSelection.Borders))
            {
                string[] borders = tableSelection.Borders.Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string border in borders)
                {
                    if (border == "left")
                    {
                        menuItem_Table_Border_Left.Checked = true;
                    }
                    else if (border == "top")
                    {
                        menuItem_Table_Border_Top.Checked = true;
                    }
                    else if (border == "right")
                    {
                        menuItem_Table_Border_Right.Checked = true;
                    }

                    if (border == "bottom")
                    {
                        menuItem_Table_Border_Bottom.Checked = true;
                    }
                }
            }
        }

        /// <summary>
        /// Fills each target collection from the shared item arrays only when it is empty. A
        /// WinForms ToolStripItem has a single owner, so adding the items moves them into this
        /// collection.
        /// </summary>
        private void setTableMenuItemsTo(ToolStripItemCollection alignCollection, ToolStripItemCollection borderCollection,
            ToolStripItemCollection insertCollection, ToolStripItemCollection deleteCollection)
        {
            if (alignCollection.Count == 0)
            {
                alignCollection.AddRange(tableAlignItems);
            }
            if (borderCollection.Count == 0)
            {
                borderCollection.AddRange(tableBorderItems);
            }
            if (insertCollection.Count == 0)
            {
                insertCollection.AddRange(tableInsertItems);
            }
            if (deleteCollection.Count == 0)
            {
                deleteCollection.AddRange(tableDeleteItems);
            }
        }

        /// <summary>
        /// Raised after a formatting command of the editor's menus was applied.
        /// </summary>
        public event EventHandler FormattingApplied;

        private void OnFormattingApplied(object sender, EventArgs e)
        {
            // Forwards the given sender to FormattingApplied subscribers.
            FormattingApplied?.Invoke(sender, e);
        }

        private void Table_Properties_Click(object sender, EventArgs e)
        {
            htmlEditorBrowser.InsertOrEditTable();
            OnFormattingApplied(this, e);
        }

        private void menuItem_Table_Insert_RowAbove_Click(object sender, EventArgs e)
        {
            // false inserts the row above and true inserts it below, matching the two handlers.
            // The column handlers use false for left and true for right.
            htmlEditorBrowser.InsertTableRow(false);
            OnFormattingApplied(this, e);
        }

        private void menuItem_Table_Insert_RowBelow_Click(object sender, EventArgs e)
        {
            htmlEditorBrowser.InsertTableRow(true);
            OnFormattingApplied(this, e);
        }

        private void menuItem_Table_Insert_ColumnLeft_Click(object sender, EventArgs e)
        {
            htmlEditorBrowser.InsertTableColumn(false);
            OnFormattingApplied(this, e);
        }

        private void menuItem_Table_Insert_ColumnRight_Click(object sender, EventArgs e)
        {
            htmlEditorBrowser.InsertTableColumn(true);
            OnFormattingApplied(this, e);
        }

        private void menuItem_Table_Delete_Rows_Click(object sender, EventArgs e)
        {
            htmlEditorBrowser.DeleteTableRow();
            OnFormattingApplied(this, e);
        }

        private void menuItem_Table_Delete_Columns_Click(object sender, EventArgs e)
        {
            htmlEditorBrowser.DeleteTableColumn();
            OnFormattingApplied(this, e);
        }

        private void menuItem_Table_Delete_Table_Click(object sender, EventArgs e)
        {
            htmlEditorBrowser.DeleteTable();
            // Deleting the table closes the table popup and, unlike the other table commands,
            // raises no FormattingApplied.
            hideTablePopup();
        }

        private void Table_Border_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem?.Tag is string border)
            {
                // Toggles one side by passing the negation of its current check mark, so a checked
                // side is removed. The marks are then refreshed from the browser's actual state
                // instead of being flipped locally.
                htmlEditorBrowser.SetTableCellsBorder(border, !((ToolStripMenuItem)e.ClickedItem).Checked);
                htmlEditorBrowser.GetTableSelectionAttributes(selection =>
                {
                    updateTableMenuItems(selection.TableSelection);
                });
            }
        }

        private void Table_Align_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem?.Tag is string align)
            {
                // The Tag is split at the first "-", which must come after at least two characters
                // and must not be last. For example, "top-left" has index 3 and gives "top" and
                // "left", while "-left" and "top-" are ignored.
                int index = align.IndexOf("-", StringComparison.Ordinal);
                if (index > 1 && index < align.Length - 1)
                {
                    string vAlign = align.Substring(0, index);
                    string hAlign = align.Substring(index + 1);
                    htmlEditorBrowser.SetTableCellsAlignment(vAlign, hAlign);
                    OnFormattingApplied(this, e);
                }
            }
        }

        private void menuItem_Table_Shading_ColorChanged(object sender, EventArgs e)
        {
            // While updating is set, colour changes are not sent to the browser and no event is
            // raised. The toolbar shading button below has no such guard.
            if (updating)
            {
                return;
            }

            htmlEditorBrowser.SetTableShading(menuItem_Table_Shading.Color);
            OnFormattingApplied(this, e);
        }

        private void StripButton_Table_Shading_ColorChanged(object sender, EventArgs e)
        {
            htmlEditorBrowser.SetTableShading(stripButton_Table_Shading.Color);
            OnFormattingApplied(this, e);
        }

        private void menuItem_Table_Split_Horizontally_Click(object sender, EventArgs e)
        {
            htmlEditorBrowser.SplitTableCell(false);
            OnFormattingApplied(this, e);
        }

        private void menuItem_Table_Split_Vertically_Click(object sender, EventArgs e)
        {
            htmlEditorBrowser.SplitTableCell(true);
            OnFormattingApplied(this, e);
        }

        private void menuItem_Table_Merge_Click(object sender, EventArgs e)
        {
            htmlEditorBrowser.MergeTableCells();
            OnFormattingApplied(this, e);
        }

        private void toolStrip_TableEdit_Paint(object sender, PaintEventArgs e)
        {
            IColorTheme theme = ThemeManager.Instance.GetActiveTheme(this);
            Graphics g = e.Graphics;
            using (Pen pen = new Pen(theme.MenuColors.MenuBorder))
            {
                // A rounded outline is drawn only when the theme's radius is positive, using this
                // control's RoundedCornerRadius minus one. The rectangle is shrunk by one pixel so
                // the pen's right and bottom edges fall inside the client area. The previous
                // smoothing mode is restored after the antialiased path is drawn.
                if (theme.RoundedCornersRadius > 0)
                {
                    Rectangle rectangle = toolStrip_TableEdit.ClientRectangle;
                    rectangle.Width--;
                    rectangle.Height--;
                    using (System.Drawing.Drawing2D.GraphicsPath path =
                        ExtendedGraphics.GetRoundedRect(rectangle, RoundedCornerRadius - 1))
                    {
                        System.Drawing.Drawing2D.SmoothingMode oldMode = g.SmoothingMode;
                        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                        g.DrawPath(pen, path);
                        g.SmoothingMode = oldMode;
                    }
                }
                else
                {
                    e.Graphics.DrawRectangle(pen, new Rectangle(0, 0, toolStrip_TableEdit.Width - 1, toolStrip_TableEdit.Height - 1));
                }
            }
        }

        private void Table_SplitTable_Click(object sender, EventArgs e)
        {
            htmlEditorBrowser.SplitTable();
            OnFormattingApplied(this, e);
        }

        /// <summary>
        /// Paste content as new quoted text at caret position.
        /// </summary>
        public void PasteAsQuote()
        {
            // Subscribers may set Mode to CreateDocument, in which case nothing is pasted here.
            // Otherwise the quoted paste runs without cleanup, since there is no earlier paste to
            // undo.
            HtmlEditorControl.PasteNeededEventArgs pasteNeeded = new HtmlEditorControl.PasteNeededEventArgs();
            PasteNeeded?.Invoke(this, pasteNeeded);

            if (pasteNeeded.Mode == HtmlEditorControl.PasteMode.CreateDocument)
            {
                return;
            }

            Paste_FormatSelected(HtmlEditorControl.PasteFormat.QuotedText, false);
        }

        #endregion
    }
}
