/*
 * Manages three parts of the event form: the reminder rows, the online-meeting controls, and which
 * fields are shown for the selected account. Reminders use a fixed primary combo plus extra rows
 * that are inserted into tableLayout_Main just below it and tracked in additionalReminderRows.
 * Inserting or removing a row shifts the other controls in columns 0–2 so the grid stays
 * contiguous. LoadAdditionalReminders builds rows from an event, and SaveAdditionalReminders
 * writes them back while reusing existing reminder objects in order. CheckUnsupportedFields hides
 * or clears unsupported fields, trims reminder rows to MaximumReminders and rebuilds the Show As
 * list, and UpdateReminderLayout keeps the primary combo and the add link in step with
 * primaryReminderActivated and displayMode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using RenriVel;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Mail;
using RenriVel.Protocols.Gdata;
using RenriVel.Schedule;
using RenriVel.Schedule.Attendee;
using RenriVel.Schedule.Event;
using RenriVel.Schedule.TimeZone;
using RenriVel.UI.Themes;

namespace RenriVel.UI.Forms
{
    public partial class formEvent : AccountHeaderFormWithToolbar
    {
        #region Event Handlers

        /// <summary>
        /// The primary combo and every extra row's combo share this handler, so a change in any of
        /// them recomputes activation and layout. An advance of -1 ticks is treated as no reminder
        /// selected.
        /// </summary>
        private void combo_General_Reminder_SelectedIndexChanged(object sender, EventArgs e)
        {
            anythingChanged = true;
            // The primary stays active while any extra rows exist, even if the primary itself is
            // set to no reminder.
            primaryReminderActivated = combo_General_Reminder.SelectedAdvance.Ticks != -1 || additionalReminderRows.Count > 0;
            UpdateReminderLayout();
        }

        /// <summary>
        /// While the primary combo is hidden, the first click only reveals it, with a 10-minute
        /// default if it is unset. Later clicks add an extra row, also with 10 minutes.
        /// </summary>
        private void linkLabel_AddReminder_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (!combo_General_Reminder.Visible)
            {
                if (combo_General_Reminder.SelectedAdvance.Ticks == -1)
                {
                    combo_General_Reminder.SelectedAdvance = TimeSpan.FromMinutes(10);
                }

                primaryReminderActivated = true;
                UpdateReminderLayout();
                setFormSize();
                return;
            }

            AddReminderRow(TimeSpan.FromMinutes(10));
        }

        /// <summary>
        /// LoadAdditionalReminders passes markChanged false so that filling rows from a stored
        /// event neither marks the form dirty nor resizes it.
        /// </summary>
        private void AddReminderRow(TimeSpan advance, bool markChanged = true)
        {
            // MaximumReminders includes the primary. For example, a maximum of 3 allows at most 2
            // extra rows, because the method returns once the count reaches 2.
            if (MaximumReminders <= additionalReminderRows.Count + 1)
            {
                return;
            }

            // New rows go directly below the primary combo and any existing extra rows. For
            // example, with the primary on row 5 and 2 extra rows, the new row is 8.
            int rowIndex = tableLayout_Main.GetRow(combo_General_Reminder) + 1 + additionalReminderRows.Count;
            tableLayout_Main.SuspendLayout();
            // Shifts every control at or below rowIndex down one row, including the add-reminder
            // link, so the new row has a free slot.
            InsertReminderRow(rowIndex);

            // The text starts empty and is filled in by UpdateAdditionalReminderLabels once the
            // row is in the list.
            RightAlignedLabel reminderLabel = new RightAlignedLabel
            {
                AutoSize = true,
                Dock = DockStyle.Right,
                Margin = label_Reminder.Margin,
                Text = String.Empty,
                TextAlign = label_Reminder.TextAlign
            };

            var combo = new RenriVel.UI.Controls.ComboBoxReminderAdvance
            {
                Dock = DockStyle.Top,
                Editable = true,
                ShowAtStartup = true,
                ShowNoAdvance = true,
                SelectedAdvance = advance,
                Padding = combo_General_Reminder.Padding
            };
            // Reuses the primary combo's handlers so edits in this row count as changes and
            // trigger the same layout update.
            combo.SelectedIndexChanged += combo_General_Reminder_SelectedIndexChanged;
            combo.EditedTextChanged += combo_General_Reminder_EditedTextChanged;
            combo.TextChanged += itemControl_Changed;

            var removeButton = new ControlToolStripButton
            {
                AutoSize = true,
                ImageList = MultiResImageResources.Trash,
                Anchor = AnchorStyles.None,
                Padding = ScaleUtils.Scale(this, new Padding(5))
            };

            TableLayoutPanelEx reminderLayout = new TableLayoutPanelEx
            {
                ColumnCount = 3,
                Dock = DockStyle.Top,
                Margin = Padding.Empty,
                RowCount = 1,
                ShowInAutomationContentView = true,
                ShowInAutomationControlView = true,
                AutoSize = true
            };
            // The combo takes all remaining width and the trash button sizes to its image.
            reminderLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            reminderLayout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            reminderLayout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            reminderLayout.Controls.Add(combo, 0, 0);
            reminderLayout.Controls.Add(removeButton, 1, 0);

            AdditionalReminderRow reminderRow = new AdditionalReminderRow(reminderLabel, reminderLayout, combo, removeButton);
            // The Tag links the button back to its row so the shared click handler can tell which
            // row to remove.
            removeButton.Tag = reminderRow;
            removeButton.Click += removeButton_Reminder_Click;

            ThemeSetter.SetThemeForControl(reminderLabel);
            ThemeSetter.SetThemeForControl(combo);
            ThemeSetter.SetThemeForControl(removeButton);

            // The label goes in column 0 and the combo-plus-button layout in column 1, matching
            // the primary reminder's columns.
            tableLayout_Main.Controls.Add(reminderLabel, 0, rowIndex);
            tableLayout_Main.Controls.Add(reminderLayout, 1, rowIndex);

            // The row is added to the list before the labels are renumbered, so it receives its
            // number.
            additionalReminderRows.Add(reminderRow);
            UpdateAdditionalReminderLabels();
            UpdateReminderLayout();

            // Balances the SuspendLayout above; the grid lays out once after all controls are
            // placed.
            tableLayout_Main.ResumeLayout();

            if (markChanged)
            {
                Changed = true;
                setFormSize();
            }
        }

        /// <summary>
        /// Ignores senders that are not controls or whose Tag does not hold a reminder row.
        /// </summary>
        private void removeButton_Reminder_Click(object sender, EventArgs e)
        {
            if (!(sender is Control removeButton) || !(removeButton.Tag is AdditionalReminderRow reminderRow))
            {
                return;
            }

            tableLayout_Main.SuspendLayout();
            RemoveAdditionalReminderRow(reminderRow);
            UpdateAdditionalReminderLabels();
            UpdateReminderLayout();
            tableLayout_Main.ResumeLayout();

            Changed = true;
            setFormSize();
        }

        /// <summary>
        /// Opens an empty row at rowIndex. Controls in columns 0–2 at or below it move down one,
        /// and controls in higher columns are left where they are.
        /// </summary>
        private void InsertReminderRow(int rowIndex)
        {
            tableLayout_Main.SuspendLayout();
            tableLayout_Main.RowCount++;
            tableLayout_Main.RowStyles.Insert(rowIndex, new RowStyle(SizeType.AutoSize));

            foreach (Control control in tableLayout_Main.Controls)
            {
                if (tableLayout_Main.GetColumn(control) > 2)
                {
                    continue;
                }

                int controlRow = tableLayout_Main.GetRow(control);
                if (controlRow >= rowIndex)
                {
                    tableLayout_Main.SetRow(control, controlRow + 1);
                }
            }

            tableLayout_Main.ResumeLayout();
        }

        /// <summary>
        /// Reverses InsertReminderRow by moving controls strictly below rowIndex up one. The
        /// controls on rowIndex itself must already have been removed, as
        /// RemoveAdditionalReminderRow does first.
        /// </summary>
        private void RemoveReminderRow(int rowIndex)
        {
            tableLayout_Main.SuspendLayout();

            foreach (Control control in tableLayout_Main.Controls)
            {
                if (tableLayout_Main.GetColumn(control) > 2)
                {
                    continue;
                }

                int controlRow = tableLayout_Main.GetRow(control);
                if (controlRow > rowIndex)
                {
                    tableLayout_Main.SetRow(control, controlRow - 1);
                }
            }

            // The row style is removed only if one exists at that index.
            if (rowIndex < tableLayout_Main.RowStyles.Count)
            {
                tableLayout_Main.RowStyles.RemoveAt(rowIndex);
            }

            tableLayout_Main.RowCount--;
            tableLayout_Main.ResumeLayout();
        }

        /// <summary>
        /// The row index is read while the label is still in the table, and the row is collapsed
        /// only after its controls are removed and disposed, so the shift never moves them.
        /// </summary>
        private void RemoveAdditionalReminderRow(AdditionalReminderRow reminderRow)
        {
            int rowIndex = tableLayout_Main.GetRow(reminderRow.Label);
            tableLayout_Main.Controls.Remove(reminderRow.Label);
            tableLayout_Main.Controls.Remove(reminderRow.ReminderLayout);
            reminderRow.Label.Dispose();
            reminderRow.Combo.Dispose();
            reminderRow.RemoveButton.Dispose();
            reminderRow.ReminderLayout.Dispose();
            additionalReminderRows.Remove(reminderRow);

            RemoveReminderRow(rowIndex);
        }

        private void ClearAdditionalReminderRows()
        {
            tableLayout_Main.SuspendLayout();

            // Runs backwards because each call removes its entry from additionalReminderRows.
            for (int i = additionalReminderRows.Count - 1; i >= 0; i--)
            {
                RemoveAdditionalReminderRow(additionalReminderRows[i]);
            }

            tableLayout_Main.ResumeLayout();
        }

        private void TrimAdditionalReminderRows(int maximumReminders)
        {
            // The primary accounts for one reminder, so a maximum of 0 or 1 leaves no extra rows
            // and a maximum of 4 leaves 3. Rows are removed from the end, which keeps the earliest
            // ones.
            int maximumAdditionalReminders = Math.Max(0, maximumReminders - 1);
            if (additionalReminderRows.Count <= maximumAdditionalReminders)
            {
                return;
            }

            tableLayout_Main.SuspendLayout();

            for (int i = additionalReminderRows.Count - 1; i >= maximumAdditionalReminders; i--)
            {
                RemoveAdditionalReminderRow(additionalReminderRows[i]);
            }

            tableLayout_Main.ResumeLayout();
        }

        private void UpdateAdditionalReminderLabels()
        {
            // The rows are numbered from 2, since the primary is the first. For example,
            // "Reminder:" gives "Reminder 2", "Reminder 3" and so on.
            string label = label_Reminder.Text.TrimEnd(':');
            for (int i = 0; i < additionalReminderRows.Count; i++)
            {
                additionalReminderRows[i].Label.Text = $"{label} {i + 2}";
            }
        }

        /// <summary>
        /// A hidden primary combo does not count toward the maximum. So with a maximum of 1 and the
        /// primary hidden, the link stays visible and can reveal the primary.
        /// </summary>
        private void UpdateAddReminderLinkVisibility()
        {
            linkLabel_AddReminder.Visible = label_Reminder.Visible &&
                displayMode == DisplayMode.Full &&
                additionalReminderRows.Count + (combo_General_Reminder.Visible ? 1 : 0) < MaximumReminders;
        }

        private void UpdateReminderLayout()
        {
            // The primary is shown if it was activated, holds a real advance, or has extra rows
            // under it.
            bool showPrimaryReminder = primaryReminderActivated || combo_General_Reminder.SelectedAdvance.Ticks != -1 || additionalReminderRows.Count > 0;
            // Outside Full mode the combo follows only the label's visibility, because the
            // activate-on-demand behaviour applies only in Full mode.
            combo_General_Reminder.Visible = label_Reminder.Visible && (displayMode != DisplayMode.Full || showPrimaryReminder);

            // In Full mode the link sits just after the last visible reminder. If the primary is
            // hidden, the link takes over the primary's row.
            if (displayMode == DisplayMode.Full)
            {
                tableLayout_Main.SetRow(linkLabel_AddReminder, tableLayout_Main.GetRow(combo_General_Reminder) + (combo_General_Reminder.Visible ? 1 : 0) + additionalReminderRows.Count);
            }

            UpdateAddReminderLinkVisibility();
        }

        private void LoadAdditionalReminders(IEvent evnt)
        {
            // Without multiple-reminder support this returns before anything is touched, leaving
            // primaryReminderActivated and the rows as they were.
            if (!SupportsMultipleReminders)
            {
                return;
            }

            var primaryReminder = evnt.ScheduleReminders.GetPrimaryDisplayReminder();
            primaryReminderActivated = primaryReminder != null;

            // Places the primary combo on the reminder label's row so that it lines up with the
            // label once it is activated.
            if (displayMode == DisplayMode.Full && primaryReminder != null)
            {
                tableLayout_Main.SetRow(combo_General_Reminder, tableLayout_Main.GetRow(label_Reminder));
            }

            UpdateReminderLayout();

            // Uses every active display reminder except the primary, largest advance first, capped
            // at MaximumReminders - 1 so the primary's slot is kept.
            foreach (ScheduleReminder reminder in evnt.ScheduleReminders.ActiveDisplayReminders()
                .Where(reminder => reminder != primaryReminder)
                .OrderByDescending(reminder => reminder.ReminderAdvance)
                .Take(Math.Max(0, MaximumReminders - 1)))
            {
                // Reminders with no relative advance get one from the event start minus their next
                // trigger time, converted to the start time zone. For example, a start of 10:00
                // and a trigger of 09:30 local give 30 minutes.
                TimeSpan advance = reminder.ReminderAdvance.Ticks != -1
                    ? reminder.ReminderAdvance
                    : evnt.Start - TimeZoneConvert.ConvertTimeFromUtc(reminder.NextReminder, evnt.StartTimeZone);

                // Passes false so loading does not flag the form as changed.
                AddReminderRow(advance, false);
            }
        }

        private void SaveAdditionalReminders(IEvent evnt, ScheduleReminder primary)
        {
            // Existing non-primary display reminders are matched to the rows by position.
            List<ScheduleReminder> existingReminders = evnt.ScheduleReminders.ActiveDisplayReminders()
                .Where(reminder => reminder != primary)
                .ToList();
            // Rows set to no reminder, or to the same advance as the primary, are dropped, and
            // duplicate advances are merged into one.
            List<TimeSpan> reminderAdvances = additionalReminderRows.Select(row => row.Combo.SelectedAdvance)
                .Where(advance => advance.Ticks != -1 && advance != combo_General_Reminder.SelectedAdvance)
                .Distinct()
                .ToList();

            bool changed = false;
            // The first existing reminders are updated in place and only the surplus advances
            // create new display reminders. For example, 1 existing reminder and 3 advances give 1
            // update and 2 additions.
            for (int i = 0; i < reminderAdvances.Count; i++)
            {
                if (i < existingReminders.Count)
                {
                    if (existingReminders[i].ReminderAdvance != reminderAdvances[i])
                    {
                        existingReminders[i].ReminderAdvance = reminderAdvances[i];
                        changed = true;
                    }

                    continue;
                }

                evnt.ScheduleReminders.Add(new ScheduleReminder("DISPLAY", reminderAdvances[i], System.DateTime.MaxValue,
                    "DISPLAY", null, default(System.DateTime), default(System.DateTime)));
                changed = true;
            }

            // Existing reminders beyond the number of advances are removed from the end. For
            // example, 3 existing and 1 advance remove the last 2.
            for (int i = existingReminders.Count - 1; i >= reminderAdvances.Count; i--)
            {
                evnt.ScheduleReminders.Remove(existingReminders[i]);
                changed = true;
            }

            // The event is notified only when a reminder was actually updated, added or removed.
            if (changed)
            {
                evnt.OnScheduleRemindersChanged();
            }
        }

        private void text_General_Description_ToolBarChanged(object sender, EventArgs e)
        {
            // Persists the description editor's toolbar item layout when the toolbar changes.
            toolStripItemsLoader_HtmlEditor.Save();
        }

        private void stripButton_InPersonMeeting_Click(object sender, EventArgs e)
        {
            anythingChanged = true;
            formOnlineMeetingMode = OnlineMeetingMode.StandardEvent;
            SetOnlineMeetingFormMode();
        }

        private void stripButton_OnlineMeeting_Click(object sender, EventArgs e)
        {
            anythingChanged = true;
            formOnlineMeetingMode = OnlineMeetingMode.Online;
            SetOnlineMeetingFormMode();

            // If no online meeting providers are configured, the provider settings are opened and
            // the form then falls back to in-person mode.
            if (comboBox_OnlineMeetingProviders.DataGrid.ItemsCount == 0)
            {
                UIUtils.OpenOnlineMeetingProvidersSettings(this, true);
                stripButton_InPersonMeeting_Click(sender, e);
            }
        }

        private void menuItem_OnlineMeetingProperties_SetCustomPassword_Click(object sender, EventArgs e)
        {
            // Clicking an already checked item only unchecks it; the stored Tag is left untouched.
            if (menuItem_OnlineMeetingProperties_SetCustomPassword.Checked)
            {
                menuItem_OnlineMeetingProperties_SetCustomPassword.Checked = false;
                return;
            }

            using (FormInputBox inputBox = new FormInputBox(Resources.UI.Controls_base.AttachmentsCloudAttachmentSetPassword, Resources.UI.Controls_base.AttachmentsCloudAttachmentSetPassword, String.Empty, false))
            {
                if (inputBox.ShowDialog(this) == DialogResult.OK)
                {
                    // The item is checked only for non-blank input, but the Tag stores whatever
                    // text was entered.
                    menuItem_OnlineMeetingProperties_SetCustomPassword.Checked = !String.IsNullOrWhiteSpace(inputBox.Result);
                    menuItem_OnlineMeetingProperties_SetCustomPassword.Tag = inputBox.Result;
                }
            }
        }

        /// <summary>
        /// Toolbar buttons and their drop-down items delegate to the matching menu handlers so both
        /// paths behave the same.
        /// </summary>
        private void stripButton_Reply_Click(object sender, EventArgs e)
        {
            menuItem_Menu_Event_Reply_Click(sender, e);
        }
        
        private void menuItem_Reply_ReplyAll_Click(object sender, EventArgs e)
        {
            menuItem_Menu_Event_ReplyAll_Click(sender, e);
        }

        private void stripButton_Forward_Click(object sender, EventArgs e)
        {
            menuItem_Menu_Event_Forward_Click(sender, e);
        }
        
        private void menuItem_Forward_ForwardAsICal_Click(object sender, EventArgs e)
        {
            menuItem_Menu_Event_ForwardAsICal_Click(sender, e);
        }

        private void SetOnlineMeetingFormMode()
        {
            // ReadOnly hides both mode buttons, and the properties button appears only while
            // online mode is checked.
            stripButton_StandardEvent.Visibility  = formOnlineMeetingMode == OnlineMeetingMode.ReadOnly ? ToolStripItemVisibility.Hide : ToolStripItemVisibility.Show;
            stripButton_OnlineMeeting.Visibility = stripButton_StandardEvent.Visibility;
            stripButton_StandardEvent.Checked = formOnlineMeetingMode == OnlineMeetingMode.StandardEvent;
            stripButton_OnlineMeeting.Checked = formOnlineMeetingMode == OnlineMeetingMode.Online;
            stripButton_OnlineMeetingProperties.Visibility = stripButton_OnlineMeeting.Checked ? ToolStripItemVisibility.Show : ToolStripItemVisibility.Hide;
            tableLayout_Main.SuspendLayout();

            // The join button applies only to a read-only event that already has an online meeting
            // URI.
            bool readOnlyOnlineMeeting = formOnlineMeetingMode == OnlineMeetingMode.ReadOnly && evnt != null && evnt.OnlineMeetingUri != null;
            stripButton_JoinOnlineMeeting.Visibility = readOnlyOnlineMeeting ? ToolStripItemVisibility.Show : ToolStripItemVisibility.Hide;
            if (readOnlyOnlineMeeting)
            {
                // Join is disabled for URIs whose scheme matches the literal checked here.
                stripButton_JoinOnlineMeeting.Enabled = evnt.OnlineMeetingUri != null && evnt.OnlineMeetingUri.Scheme != "zaltavik";
            }
            else
            {
                stripButton_JoinOnlineMeeting.Enabled = false;
            }

            // The online panel shows either the provider combo while editing online, or the
            // meeting link when read-only.
            tableLayoutOnlineMeeting.Visible = formOnlineMeetingMode == OnlineMeetingMode.Online || readOnlyOnlineMeeting;
            label_OnlineMeeting.Visible = tableLayoutOnlineMeeting.Visible;
            label_OnlineMeeting.Text = formOnlineMeetingMode == OnlineMeetingMode.Online ? Resources.UI.Forms.FormEventOnlineMeetingLabelText : Resources.UI.Forms.FormEventOnlineLinkLabelText;

            comboBox_OnlineMeetingProviders.Visible = formOnlineMeetingMode == OnlineMeetingMode.Online;
            LinkLabelOnlineMeeting.Visible = readOnlyOnlineMeeting;

            // Location controls span 4 columns when the online panel is hidden, and 1 column when
            // it is shown so the panel sits beside them.
            tableLayout_Main.SetColumnSpan(text_General_Location, tableLayoutOnlineMeeting.Visible ? 1 : 4);
            tableLayout_Main.SetColumnSpan(selectableLabel_ReadOnly_Location, tableLayoutOnlineMeeting.Visible ? 1 : 4);
            tableLayout_Main.SetColumnSpan(linkLabel_ReadOnly_Location, tableLayoutOnlineMeeting.Visible ? 1 : 4);

            tableLayoutOnlineMeeting.SetColumnSpan(comboBox_OnlineMeetingProviders, 3);

            tableLayoutOnlineMeeting.SetColumn(LinkLabelOnlineMeeting, 0);
            tableLayoutOnlineMeeting.SetColumnSpan(LinkLabelOnlineMeeting, 3);

            // Provider data is refreshed while layout is still suspended, so the table resizes
            // once.
            RefreshOnlineMeetingProviders(true);

            tableLayout_Main.ResumeLayout();
        }

        private void stripButton_JoinOnlineMeeting_Click(object sender, EventArgs e)
        {
            // Does nothing if there is no event or it has no meeting URI.
            if (evnt?.OnlineMeetingUri != null)
            {
                UIUtils.OpenUrl(evnt.OnlineMeetingUri.AbsoluteUri);
            }
        }

        private void text_General_Description_ToolBarCustomizeNeeded(object sender, EventArgs e)
        {
            // Opens the dialog for customizing the description editor's toolbar items.
            using (FormEditToolStripItems form = new FormEditToolStripItems(new ToolStripItemsLoader[] { toolStripItemsLoader_HtmlEditor }))
            {
                form.ShowDialog(this);
            }
        }

        #endregion

        #region Methods

        private void CheckUnsupportedFields()
        {
            // The attachments label is updated in every mode; everything after this is skipped in
            // read-only mode.
            UnsupportedFields unsupported = UnsupportedFields;
            SetAttachmentsLabel(!unsupported.HasFlag(UnsupportedFields.Attachments), unsupported.HasFlag(UnsupportedFields.AttachmentsReadOnly));
            if (displayMode == DisplayMode.ReadOnly)
            {
                return;
            }

            tableLayout_Main.SuspendLayout();

            // When attendees are unsupported, the contact controls are disposed, attendees and
            // organizer are cleared, and schedulingChanged is set so scheduling data is treated as
            // changed.
            if (unsupported.HasFlag(UnsupportedFields.Attendees))
            {
                CommonUIUtils.ClearAndDispose(controlDisplayContactContainer.Controls);
                attendees.Clear();
                organizer = null;
                schedulingChanged = true;
                tableLayout_Participants.Visible = label_Participants.Visible = false;
            }
            else
            {
                tableLayout_Participants.Visible = label_Participants.Visible = true;
            }

            if (displayMode == DisplayMode.Full)
            {
                check_General_Private.Visible = !unsupported.HasFlag(UnsupportedFields.PrivateEvent);
            }

            // Reminders are hidden when the maximum is 0 or the account does not support them.
            // Extra rows are trimmed to the limit or cleared, and UpdateReminderLayout then syncs
            // the primary combo and the link.
            int maximumReminders = MaximumReminders;
            bool reminderVisibility = maximumReminders > 0 && !unsupported.HasFlag(UnsupportedFields.Reminder);
            label_Reminder.Visible = reminderVisibility;
            if (reminderVisibility)
            {
                TrimAdditionalReminderRows(maximumReminders);
            }
            else
            {
                ClearAdditionalReminderRows();
            }
            UpdateReminderLayout();

            if (text_General_Description.AllowImageInsertion && unsupported.HasFlag(UnsupportedFields.InsertImage))
            {
                text_General_Description.AllowImageInsertion = false;
            }

            // Categories are controlled in two places: the field only in Advanced form mode, and
            // the menu entry in every editable mode.
            bool supportCategories = !unsupported.HasFlag(UnsupportedFields.Category) && !(displayMode == DisplayMode.ReadOnly);
            if (formMode == FormMode.Advanced)
            {
                label_Category.Visible = combo_General_Category.Visible = supportCategories;
            }
            menuItem_Menu_Event_Tag.Visible = toolStripSeparator3.Visible = supportCategories;

            // For Gdata calendar accounts in Full mode, the private checkbox gives way to the
            // visibility combo, which is shown only in Advanced form mode.
            if (stripButtonEventFolders_Folder.SelectedFolder?.Account is GdataCalendarAccount && displayMode == DisplayMode.Full)
            {
                check_General_Private.Visible = false;
                label_Google_Visibility.Visible = combo_Google_Visibility.Visible = formMode == FormMode.Advanced;
            }
            else
            {
                label_Google_Visibility.Visible = combo_Google_Visibility.Visible = false;
            }

            // The prior anythingChanged value is kept so that refilling the Show As list is not
            // counted as a user edit when nothing had changed before.
            bool showAsChange = anythingChanged;
            // The current choice is captured as a transparency value before the list is cleared,
            // so it can be reselected by value in the rebuilt list.
            ScheduleTransparency selectedTransparency = ShowAsIndexToTransparency(combo_General_ShowAs.SelectedIndex);
            combo_General_ShowAs.Items.Clear();
            transparencyIndexes.Clear();
            IEnumerable<ScheduleTransparency> supportedTransparency = SupportedTransparency();
            if (supportedTransparency != null)
            {
                ComponentResourceManager resources = new ComponentResourceManager(typeof(formEvent));
                int index = 0;
                foreach (ScheduleTransparency transparency in supportedTransparency)
                {
                    // transparencyIndexes maps each combo position to its transparency. Each value
                    // picks its resource string, and any value without its own case uses the
                    // Items3 entry.
                    transparencyIndexes.Add(index, transparency);
                    string transparencyItem;
                    switch (transparency)
                    {
                        case ScheduleTransparency.Opaque: transparencyItem = "combo_General_ShowAs.Items"; break;
                        case ScheduleTransparency.OutOfOffice: transparencyItem = "combo_General_ShowAs.Items1"; break;
                        case ScheduleTransparency.Transparent: transparencyItem = "combo_General_ShowAs.Items2"; break;
                        default: transparencyItem = "combo_General_ShowAs.Items3"; break;
                    }
                    combo_General_ShowAs.Items.Add(resources.GetString(transparencyItem));
                    index++;
                }
            }
            else
            {
                // Used when the account reports no transparency list.
                FillDefaultTransparency();
            }
            combo_General_ShowAs.SelectedIndex = TransparencyToShowAsIndex(selectedTransparency);
            if (!showAsChange) anythingChanged = false;

            tableLayout_Main.ResumeLayout();
        }

        private MailAddress GetAttendeeMailAddress(Attendee attendee)
        {
            // Only addresses beginning with the "mailto:" prefix are parsed; Substring(7) drops
            // those 7 characters. Any other address, or a failed parse, gives null.
            string uri = attendee.AttendeeAddress.OriginalString;
            if (uri.StartsWith("mailto:") && MailAddress.TryCreateFromDisplay(uri.Substring(7), out MailAddress add))
            {
                return add;
            }
            return null;
        }

        private IEnumerable<MailAddress> GetAttendeesMailAddresses()
        {
            // Lazily yields parsable attendee addresses and skips the rest; the result is empty
            // when attendees is null.
            if (attendees == null) yield break;
            foreach (Attendee attendee in attendees)
            {
                MailAddress add = GetAttendeeMailAddress(attendee);
                if (add != null) yield return add;
            }
        }

        #endregion
    }
}
