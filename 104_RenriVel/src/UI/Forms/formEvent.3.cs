/*
 * Sets up and sizes the event editing form, then keeps its layout and shortcuts working while it
 * is open. OnLoad subscribes to culture and locale changes, picks the first focused field, shares
 * one spell checker between summary and description, and sizes the form; OnShown repeats the
 * validity check and the sizing once the window exists. The description HTML waits in
 * descriptionToLoad until the editor's browser is created. InitializeDisplayMode and setFormMode
 * hide or move controls, and stretchMainTableToViewport, setFormSize and SetMinHeight turn the
 * result into table and window heights. Folder callbacks, key routing and the Show As index map
 * share fields such as callbackFolder, formMode and transparencyIndexes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Attachments;
using RenriVel.Categories;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Dictionaries;
using RenriVel.Mail;
using RenriVel.QuickActions;
using RenriVel.Schedule;
using RenriVel.Schedule.Event;
using RenriVel.Schedule.Recurrence;
using RenriVel.Security;
using RenriVel.Settings;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Schedule;
using RenriVel.UI.Shortcuts;
using RenriVel.Utils;
using RenriVel.Common.UI.Controls;

namespace RenriVel.UI.Forms
{
    /// <summary>
    /// A form to edit <see cref="T:RenriVel.Storage.Application.Event.EventItem" />s.
    /// </summary>
    public partial class formEvent : AccountHeaderFormWithToolbar
    {
        #region Event Handlers

        /// <inheritdoc/>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The "== true" comparison treats a missing folder as not ghost. A ghost folder marks
            // the item deleted before any other setup, so CheckItemValidity can react to it.
            if (evnt != null && evnt.Folder?.IsGhost == true)
            {
                itemDeleted = true;
                CheckItemValidity();
            }

            // Both subscriptions outlive the form unless Dispose removes them, so the two places
            // must stay paired.
            CultureChanger.Instance.CultureChanged += Instance_CultureChanged;
            Common.UI.SystemEvents.LocaleChanged += SystemEvents_LocaleChanged;

            refreshLayout();

            menuItem_Menu_Event_Tag.ParentItemType = ItemType.Event;

            if (displayMode == DisplayMode.Full)
            {
                // An empty summary, or any mode other than Advanced, focuses the summary.
                // Otherwise the description is chosen, but its browser may not exist yet, so the
                // flag defers the real focus to text_General_BrowserCreated.
                if (text_General_Summary.Text == string.Empty || formMode != FormMode.Advanced)
                {
                    ActiveControl = text_General_Summary;
                }
                else
                {
                    ActiveControl = text_General_Description.WebBrowser;
                    shouldFocusWebBrowserWhenCreated = true;
                }

                // One handler instance serves both text fields, so they share the general
                // spell-checker settings.
                SpellCheckerHandler handler = new SpellCheckerHandler(RenriVel.Dictionaries.SpellCheckerSettings.GeneralSettings, this);
                text_General_Summary.SpellCheckerHandler = text_General_Description.SpellCheckerHandler = handler;

                text_General_Description.SpellCheckerActive = handler.SpellCheckerSettings.UseSpellChecker;
            }

            // setFormSize returns at once while no window handle exists; OnShown calls it again.
            setFormSize();

            SetOnlineMeetingFormMode();

            SetAttachmentsLabel(true);

            // Reset after the steps above, so values set while building the form are not reported
            // as edits.
            Changed = false;

            separator_Menu_Tools_Translate.Visible = menuItem_Menu_Tools_Translate.Visible =
                BrandingUtils.Features.HasFlag(ApplicationFeatures.TranslationsSupport);

            // Remembers the start time zone as it stands after loading.
            oldStartTimeZone = StartTimezone;

            text_General_Description.WebBrowser.ChangeColorsWhenDark = true;
            // The description document cannot be loaded until the browser exists, so loading
            // happens in this handler.
            text_General_Description.WebBrowser.BrowserCreated += text_General_BrowserCreated;

            text_General_Description.PasteNeeded += this.Text_General_Description_PasteNeeded;
        }

        /// <inheritdoc />
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Repeats the check now that the form is visible, because OnLoad may have flagged the
            // item as deleted before the form could show anything.
            CheckItemValidity();

            CheckUnsupportedFields();

            // Sized again because the handle exists now and the layout from OnLoad is in place.
            setFormSize();

        }

        private void initializeAdvancedOptionsLink()
        {
            linkLabel_AdvancedOptions.ImageList = ImageResources.ArrowDown;
            linkLabel_AdvancedOptions.ImageSpacing = 2;
            linkLabel_AdvancedOptions.TintImageWithLinkColor = true;
        }

        /// <summary>
        /// Switches between compact and advanced layouts. Controls tagged "advanced" are shown only
        /// in Advanced mode. The description row takes 100% of the remaining height in Advanced
        /// mode and auto-sizes otherwise. The link is hidden on entering Advanced mode and nothing
        /// here shows it again.
        /// </summary>
        private void setFormMode(FormMode mode)
        {
            formMode = mode;

            // formMode is assigned first because the table stretching reads it.
            this.stretchMainTableToViewport();

            // Suspending layout lets all the visibility and row-style changes cost one layout pass
            // at ResumeLayout.
            tableLayout_Main.SuspendLayout();

            var showAdvanced = mode == FormMode.Advanced;
            foreach (Control control in tableLayout_Main.Controls)
            {
                if (control.Tag as string == "advanced")
                {
                    control.Visible = showAdvanced;
                }
            }

            int row = tableLayout_Main.GetRow(text_General_Description);
            tableLayout_Main.RowStyles[row] = showAdvanced ? new RowStyle(SizeType.Percent, 100.0f) : new RowStyle(SizeType.AutoSize);

            if (showAdvanced)
            {
                linkLabel_AdvancedOptions.Visible = false;
            }

            tableLayout_Main.ResumeLayout();
        }

        private void text_General_BrowserCreated(object sender, EventArgs e)
        {
            // Q VFS 39305: A browser control is not created in ThreadApartment.STA until
            // the parent form is shown and its handle is created.
            // Focus browser as part of OnLoad event (after form was shown and browser created).
            if (shouldFocusWebBrowserWhenCreated)
            {
                // The deferred focus is applied after the page finishes loading. It applies only
                // if focus is still inside the description control, so it does not pull focus from
                // a field the user has moved to since. Each BrowserCreated with the flag set adds
                // another LoadEnd handler.
                text_General_Description.WebBrowser.LoadEnd += (_, _) => {
                    Control focusedControl = CommonUIUtils.FindFocusedControl(this);
                    if (focusedControl == text_General_Description || text_General_Description.Contains(focusedControl))
                        text_General_Description.WebBrowser.Focus();
                };
            }
            // Outside Full mode the description is loaded only when the event actually has one.
            if (displayMode == DisplayMode.Full || !string.IsNullOrEmpty(evnt?.Description))
            {
                if (descriptionToLoad != null)
                {
                    // Emoticon replacement runs only on real text and uses the form's scale
                    // factor. A null pending text becomes an empty document.
                    if(Program.Settings.ReplaceEmoticonsOnRead)
                    {
                        descriptionToLoad = Program.EmoticonManager.ReplaceEmoticonsInHtmlFragment(descriptionToLoad, ScaleUtils.GetScaleFactor(this));
                    }
                }
                else
                {
                    descriptionToLoad = string.Empty;
                }
                // A fragment containing its own "<style>" block gets the override CSS mode; any
                // other fragment gets CSS added only if missing.
                text_General_Description.LoadDocument(descriptionToLoad,
                    descriptionToLoad.Contains("<style>", StringComparison.OrdinalIgnoreCase) ?
                    RenriVel.UI.Controls.controlMessageEditor.CssAppendType.CssOverrideHTMLStyles : RenriVel.UI.Controls.controlMessageEditor.CssAppendType.AddCssIfMissing);
                // Cleared so the pending text is consumed once.
                descriptionToLoad = null;
                // The Modified handler is attached only after the load call, so any Modified
                // raised inside LoadDocument itself does not reach it.
                text_General_Description.WebBrowser.Modified += text_General_Description_Modified;
            }
        }

        #endregion

        #region Protected Methods

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            // Removes the handlers added by this form from the singleton and static events, so
            // those objects no longer hold a reference to the disposed form. The settings handler
            // is removed only outside design mode.
            CultureChanger.Instance.CultureChanged -= Instance_CultureChanged;
            if (!UIUtils.DesignMode)
                UISettingsManager.SettingsChanged -= UISettingsManager_SettingsChanged;
            Common.UI.SystemEvents.LocaleChanged -= SystemEvents_LocaleChanged;

            // Deactivates and unhooks the folder's event list so folder changes stop calling into
            // this form.
            this.DetachFolderCallbacks();

            base.Dispose(disposing);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The description is marked changed before the clipboard is even read. The clipboard
        /// object goes to the attachments control only when attachments are neither unsupported nor
        /// read-only. If the control takes the data, the paste mode tells the editor the paste is
        /// already handled, so the browser does not paste it too. A clipboard access failure
        /// surfaces as ExternalException and is shown as an error box.
        /// </summary>
        private void Text_General_Description_PasteNeeded(object sender, HtmlEditorControl.PasteNeededEventArgs e)
        {
            // If it gets here then possibly the user has done something which will cause a changed event.

            DescriptionChanged = true;

            try
            {
                IDataObject data = UI.DataObjects.BaseDataObject.GetClipboardDataObject(out _);
                if (!UnsupportedFields.HasFlag(UnsupportedFields.Attachments)
                    && !UnsupportedFields.HasFlag(UnsupportedFields.AttachmentsReadOnly)
                    && controlAttachments.PasteFromDataObject(data))
                {
                    e.Mode = HtmlEditorControl.PasteMode.BrowserHasBeenHandled;
                }
            }
            catch (System.Runtime.InteropServices.ExternalException)
            {
                Common.UI.MessageBox.Show(this, RenriVel.Resources.UI.Forms.PasteOperationFailed, RenriVel.Resources.UI.Forms.PasteFailed, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void Text_General_Description_ToolBarEditContextMenuOpening(object sender,
            UI.Controls.ControlHtmlEditor.ToolBarEditContextMenuOpeningEventArgs e)
        {
            // The remove option is disabled only for the attachment button on the editor toolbar.
            e.RemoveButtonEnabled = e.ToolStripItem != stripButton_Attachment;
        }

        /// <summary>
        /// Adapts the controls to displayMode. The local flags record which rows were hidden, so
        /// later rows can be moved up into them. The HTML toolbar and the browse-files button are
        /// shown as alternatives, depending on SupportsHtml. Outside Full mode, fields are swapped
        /// for read-only labels. In ReadOnly mode the action button turns into Close.
        /// </summary>
        private void InitializeDisplayMode()
        {
            bool showRecurrence = true;

            bool enableCategories = true;

            if (!editRecurrence)
            {
                comboRecurrence.Visible = label_Recurrence.Visible = showRecurrence = false;
            }

            bool supportsHtml = this.SupportsHtml;
            text_General_Description.ToolbarVisible = supportsHtml;
            toolStripButton_BrowseFiles.Visible = !supportsHtml;

            if (displayMode == DisplayMode.ReadOnly)
            {
                stripButton_ActionButton.Text = RenriVel.Resources.UI.Forms.Close;
                stripButton_ActionButton.ImageList = ImageResources.Cross;
            }

            bool isRecurringInstance = evnt?.Type == RecurringItemType.Occurrence;
            
            if (displayMode != DisplayMode.Full)
            {
                linkLabel_AddReminder.Visible = false;

                // Read-only forms and recurrence occurrences show the start as a label instead of
                // the date and time pickers. The start and end tables switch to auto-size columns
                // and span four main columns.
                if (displayMode == DisplayMode.ReadOnly || isRecurringInstance)
                {

                    selectableLabel_ReadOnly_Start.Visible = true;

                    linkLabel_AddTimeZone.Visible = false;

                    date_General_StartDate.Visible = date_General_StartTime.Visible = false;
                    date_General_EndDate.Visible = date_General_EndTime.Visible = false;

                    tableLayout_Start.ColumnStyles[1].SizeType = tableLayout_Start.ColumnStyles[2].SizeType = tableLayout_Start.ColumnStyles[0].SizeType = SizeType.AutoSize;
                    tableLayout_End.ColumnStyles[1].SizeType = tableLayout_End.ColumnStyles[2].SizeType = tableLayout_End.ColumnStyles[0].SizeType = SizeType.AutoSize;

                    tableLayout_Main.SetColumnSpan(tableLayout_Start, 4);
                    tableLayout_Main.SetColumnSpan(tableLayout_End, 4);

                    check_General_AllDay.Visible = false;
                }

                text_General_Description.WebBrowser.ReadOnly = true;
                text_General_Description.ToolbarVisible = false;
                text_General_Description.WebBrowser.ContinuousSpellCheckingEnabled = false;

                // The summary text box is removed from its panel and replaced by the selectable
                // label.
                tableLayoutPanelEx1.Controls.Remove(text_General_Summary);
                text_General_Summary.Visible = false;
                selectableLabel_ReadOnly_Summary.Visible = true;

                // The read-only location labels take over the row of the hidden location box.
                int row = tableLayout_Main.GetRow(text_General_Location);
                text_General_Location.Visible = false;
                tableLayout_Main.SetRow(selectableLabel_ReadOnly_Location, row);
                tableLayout_Main.SetRow(linkLabel_ReadOnly_Location, row);

                check_General_Private.Visible = false;

                label_Google_Visibility.Visible = combo_Google_Visibility.Visible = false;

                controlAttendeeTextBox.Visible = false;

                // With the attendee box hidden, the schedule button moves up to row 1 of the
                // participants table.
                tableLayout_Participants.SetRow(stripButton_Schedule, 1);
                stripButton_Schedule.Dock = DockStyle.Top;
                stripButton_Schedule.Margin = new Padding(3);


                // Note: Only hide "counter-proposal" when it is not possible to make proposal. Request reply remains working as it was.
                if (!ScheduleRoleBase.CanCounterPropose(evnt, evnt.GetSchedulingAccount() ?? ScheduleRole.GetSuitableScheduleAccount(folder, evnt)))
                    stripButton_Schedule.Visible = false;

                comboRecurrence.ReadOnly = true;

                controlAttachments.ReadOnly = true;
                toolStripButton_BrowseFiles.Visible = false;

                // The participation status row shows only in the non-read-only modes here, that
                // is, those that are not Full.
                label_ReadOnly_PartStat.Visible = combo_ReadOnly_ParticipationStatus.Visible = !(displayMode == DisplayMode.ReadOnly);

                if (displayMode == DisplayMode.ReadOnly)
                {
                    stripButtonEventFolders_Folder.Position = ToolStripItemPosition.ShowUnderMore;
                    label_Category.Visible = combo_General_Category.Visible = enableCategories = false;
                    combo_General_Reminder.Enabled = false;
                    combo_General_ShowAs.Enabled = false;
                    menuItem_Menu_Event_Tag.Enabled = false;
                }

                // Rows are shifted up to fill gaps. Worked example: the category row is r and
                // recurrence is hidden as well. Recurrence moves to r and status to r+1. recRow
                // then reads r, so status ends at r.
                if (!enableCategories)
                {
                    int catRow = tableLayout_Main.GetRow(combo_General_Category);
                    tableLayout_Main.SetRow(comboRecurrence, catRow);
                    tableLayout_Main.SetRow(label_Recurrence, catRow);

                    tableLayout_Main.SetRow(combo_ReadOnly_ParticipationStatus, catRow + 1);
                    tableLayout_Main.SetRow(label_ReadOnly_PartStat, catRow + 1);
                }

                if (!showRecurrence)
                {
                    int recRow = tableLayout_Main.GetRow(comboRecurrence);
                    tableLayout_Main.SetRow(combo_ReadOnly_ParticipationStatus, recRow);
                    tableLayout_Main.SetRow(label_ReadOnly_PartStat, recRow);
                }
            }
        }

        /// <summary>
        /// The updatingMainTable flag blocks re-entry while the table is resized, and the finally
        /// block clears it even if a layout call throws. In Advanced mode the table gets a fixed
        /// height of max(preferred height, viewport minus padding). For example, preferred 400 and
        /// a viewport of 600 with 20 padding gives 580, so the table fills the view and still grows
        /// past it to scroll. In compact mode the table auto-sizes to its content.
        /// </summary>
        private void stretchMainTableToViewport()
        {
            if (updatingMainTable)
            {
                return;
            }

            updatingMainTable = true;
            try
            {

                if (formMode == FormMode.Advanced)
                {
                    this.tableLayout_Main.MinimumSize = Size.Empty;
                    this.tableLayout_Main.AutoSize = false;
                    this.tableLayout_Main.Dock = DockStyle.Top;

                    int minHeight = this.getMainTablePreferredHeight();

                    this.tableLayout_Main.Height = Math.Max(minHeight, this.scrollPanel_Content.Height - this.scrollPanel_Content.Padding.Vertical);
                }
                else
                {
                    this.tableLayout_Main.MinimumSize = Size.Empty;
                    this.tableLayout_Main.Dock = DockStyle.Top;
                    this.tableLayout_Main.AutoSize = true;
                }

            }
            finally
            {
                updatingMainTable = false;
            }
        }

        private int getMainTablePreferredHeight()
        {
            // The table is measured at the content panel width less 20 scaled pixels. A height of
            // 0 in the proposed size leaves the height unconstrained.
            var preferredSize = this.tableLayout_Main.GetPreferredSize(new Size(this.scrollPanel_Content.Width - ScaleUtils.Scale(this, 20), 0));
            return preferredSize.Height;
        }

        private int getAdvancedFormHeight()
        {
            // Window height minus scroll panel height covers everything outside the panel. Adding
            // the padding and the table's preferred height gives the full height, e.g. 700 - 500 +
            // 10 + 450 = 660.
            return this.Height - this.scrollPanel_Content.Height + this.scrollPanel_Content.Padding.Vertical + this.getMainTablePreferredHeight();
        }

        /// <inheritdoc />
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            // Only the transition from Maximized to Normal with a live handle triggers the
            // recalculation.
            var previousWindowState = this.lastWindowState;
            this.lastWindowState = this.WindowState;
            if (previousWindowState == FormWindowState.Maximized && this.WindowState == FormWindowState.Normal && this.IsHandleCreated)
            {
                var snapshotTop = this.Height;
                setFormSize();
                // Q if the form was resized when it was maximized, we have to keep track of
                //   the maximum dynamically calculated height so that we can restore it back
                //   after we restore the form back from it being maximized
                if (formMode == FormMode.Advanced)
                    this.Height = Math.Min(Math.Max(snapshotTop, this.Height), Screen.FromControl(this).WorkingArea.Height);
            }
        }

        /// <summary>
        /// Sets the minimum and current window height for the current mode, capped at the screen's
        /// working area. Compact mode sets the height exactly. Advanced mode only grows it, keeping
        /// a taller user size. A maximized window gets its new minimum, but its height is left
        /// alone.
        /// </summary>
        private void setFormSize()
        {
            if (!IsHandleCreated)
                return;

            var maxHeight = Screen.FromControl(this).WorkingArea.Height;
            if (formMode == FormMode.Compact)
            {
                // Calculate the desired height of the form.
                // The system caption and border, where the form keeps them, lie outside the client area.
                int height = Height - ClientSize.Height + panel_Content.Top + panel_Content.Padding.Vertical + Math.Max(linkLabel_AdvancedOptions.Bottom + linkLabel_AdvancedOptions.Margin.Bottom, tableLayout_Main.Height) + ScaleUtils.Scale(this, 1);

                int minHeight = height;
                // Only the first five extra reminder rows count toward the minimum. With 7 rows,
                // the heights of the rows holding indexes 5 and 6 are subtracted, so the form can
                // be made smaller than its content.
                if (additionalReminderRows.Count > 5)
                {
                    // Don't count the height of the additional rows if they are more than the max.
                    var rowHeights = tableLayout_Main.GetRowHeights();
                    for (int i = 5; i < additionalReminderRows.Count; i++)
                    {
                        minHeight -= rowHeights[tableLayout_Main.GetRow(additionalReminderRows[i].Label)];
                    }
                }

                SetMinHeight(minHeight);

                if (this.WindowState != FormWindowState.Maximized)
                {
                    Height = Math.Min(height, maxHeight);
                }
            }
            else
            {
                // Same extra-reminder rule as in compact mode, applied to the advanced height.
                int height = this.getAdvancedFormHeight() + ScaleUtils.Scale(this, 1);

                int minHeight = height;
                if (additionalReminderRows.Count > 5)
                {
                    // Don't count the height of the additional rows if they are more than the max.
                    var rowHeights = tableLayout_Main.GetRowHeights();
                    for (int i = 5; i < additionalReminderRows.Count; i++)
                    {
                        minHeight -= rowHeights[tableLayout_Main.GetRow(additionalReminderRows[i].Label)];
                    }
                }

                SetMinHeight(minHeight);

                if (this.WindowState != FormWindowState.Maximized)
                {
                    Height = Math.Min(Math.Max(Height, height), maxHeight);
                }
            }
        }

        private void SetMinHeight(int h)
        {
            // The minimum width is captured once, with a negative value as the sentinel. Because
            // each call starts from that width, the macOS factor never compounds: 500 becomes 600
            // on every call, not 720 on the second.
            if (origMinWidth < 0)
                origMinWidth = this.MinimumSize.Width;

            // The height is clamped to between 0 and the working-area height, so the minimum can
            // never exceed the screen.
            h = Math.Clamp(h, 0, Screen.FromControl(this).WorkingArea.Height);
            this.MinimumSize = OperatingSystem.IsMacOS() ? new Size((int)(origMinWidth * 1.2), h) : new Size(origMinWidth, h);
        }

        /// <inheritdoc />
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            KeyEventArgs eargs = new KeyEventArgs(keyData);

            // A plain key aimed at an editable child control is left to that control and never
            // reaches the shortcuts below.
            if (CommonUIUtils.IsPlain(keyData))
            {
                Control c = Control.FromChildHandle(msg.HWnd);
                if (c != null && c.IsEditableEx())
                    return false;
            }

            if (eargs.KeyCode == Keys.Escape && eargs.Modifiers == Keys.None)
            {
                Close();
                return true;
            }
            else if (eargs.KeyCode == Keys.N && KeysExtensions.IsDisjointModifier(KeysExtensions.Modifiers(keyData)))
            {
                Folder f = folder ?? UIUtils.GetDefaultFolderCalendarCreate();

                if (f != null)
                    formEvent.ShowEventForm(this, f, DateTime.Now, false);

                return true;
            }
            else
            {
                // The full key data, modifiers included, is looked up as a category shortcut. It
                // toggles the category only if that category applies to events.
                CategoryItem category = Program.CategoryManager.GetCategory((int)eargs.KeyData);

                if (category != null && category.ParentTypes.HasFlag(ItemType.Event))
                {
                    combo_General_Category.ToggleCategory(category);
                    return true;
                }
            }

            UIUtils.HandleGlobalShortcuts(eargs);

            // Then the form menu and the enabled drop-downs of the description toolbar are
            // searched for a matching shortcut, and only unmatched keys go to the base class.
            foreach (var item in toolStripButton_Menu.DropDownItems)
            {
                if (ShortcutManager.FindAndClickOnMenuItemWithShortcut(
                        (ToolStripMenuItem)item, keyData))
                    return true;
            }

            foreach (ControlToolStripButton command in text_General_Description.Toolbar.Items.OfType<ControlToolStripButton>())
            {
                if (command.HasDropDownItems && command.Enabled)
                {
                    if (ShortcutManager.FindAndClickOnMenuItemWithShortcut(command.DropDown, keyData))
                        return true;
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void AttachFolderCallbacks()
        {
            // Runs only for a stored item (non-zero Oid) and only while no folder is attached. The
            // loop reads evnt.Folder again after each attach, so if it has changed by then, the
            // callbacks are moved to the new folder.
            if (callbackFolder == null && evnt != null && evnt.DataObject != null && evnt.DataObject.Oid != 0)
            {
                while (!evnt.Folder.Equals(callbackFolder))
                {
                    DetachFolderCallbacks();

                    callbackFolder = evnt.Folder;
                    callbackFolder.EventItems.RemoveItems += Folder_RemoveItems;
                    callbackFolder.EventItems.RefreshItems += Folder_RefreshItems;
                    callbackFolder.EventItems.Activate();
                }

                // The item or its parent being a ghost marks it deleted. The check runs at once
                // only when the form is visible; otherwise OnShown performs it.
                if (evnt.IsGhost || (evnt.ParentItem as IItemWithFolder)?.IsGhost == true)
                {
                    itemDeleted = true;
                    if (Visible)
                        CheckItemValidity();
                }
            }
        }

        private void DetachFolderCallbacks()
        {
            if (callbackFolder != null)
            {
                // Deactivates before unhooking. Nulling the field lets AttachFolderCallbacks
                // attach again later.
                callbackFolder.EventItems.Deactivate();
                callbackFolder.EventItems.RemoveItems -= Folder_RemoveItems;
                callbackFolder.EventItems.RefreshItems -= Folder_RefreshItems;
                callbackFolder = null;
            }
        }

        private int TransparencyToShowAsIndex(ScheduleTransparency transparency)
        {
            // Reverse lookup; a value not in the map yields the default pair, whose key 0 selects
            // the first entry.
            return transparencyIndexes.FirstOrDefault(x => x.Value == transparency).Key;
        }

        private ScheduleTransparency ShowAsIndexToTransparency(int index)
        {
            // An index not in the map, such as -1 when nothing is selected, maps to Transparent.
            if (transparencyIndexes.TryGetValue(index, out var transparency))
            {
                return transparency;
            }

            return ScheduleTransparency.Transparent;
        }

        /// <summary>
        /// Clears and rebuilds the combo and the index map together. Each map key matches the
        /// position of the resource string added in the same order, so combo index i always means
        /// transparencyIndexes[i].
        /// </summary>
        private void FillDefaultTransparency()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(formEvent));

            combo_General_ShowAs.Items.Clear();
            transparencyIndexes.Clear();

            transparencyIndexes.Add(0, ScheduleTransparency.Opaque);
            transparencyIndexes.Add(1, ScheduleTransparency.OutOfOffice);
            transparencyIndexes.Add(2, ScheduleTransparency.Transparent);
            transparencyIndexes.Add(3, ScheduleTransparency.WorkingElsewhere);
            combo_General_ShowAs.Items.Add(resources.GetString("combo_General_ShowAs.Items"));
            combo_General_ShowAs.Items.Add(resources.GetString("combo_General_ShowAs.Items1"));
            combo_General_ShowAs.Items.Add(resources.GetString("combo_General_ShowAs.Items2"));
            combo_General_ShowAs.Items.Add(resources.GetString("combo_General_ShowAs.Items3"));
        }

        #endregion
    }
}
