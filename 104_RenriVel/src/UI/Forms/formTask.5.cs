/*
 * Handles the task dialog's events. These cover folder item changes, attachment drag and drop,
 * culture and locale changes, closing with a save prompt, and keeping the start, due, reminder,
 * recurrence, status and percent controls in step. Start and due handlers share oldStart, oldEnd
 * and lastSuccessfulTimeDuration, so moving one date shifts the due date or reminder by the same
 * amount. Reminders beyond the primary one are rows inserted into tableLayoutPanel_Main and
 * tracked in additionalReminderRows. They are written back to the task's ScheduleReminders by
 * matching them, position by position, with the existing display reminders. Many handlers set
 * Changed to mark the form as edited.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Schedule;
using RenriVel.Schedule.Task;
using RenriVel.Schedule.TimeZone;
using RenriVel.Storage;
using RenriVel.Storage.Application.Task;
using RenriVel.UI.Schedule;
using RenriVel.UI.Themes;
using RenriVel.Utils;
using MessageBox = RenriVel.Common.UI.MessageBox;
using DateTimePicker = RenriVel.Common.UI.Controls.DateTimePicker;
using ControlTextBox = RenriVel.Common.UI.Controls.ControlTextBox;

namespace RenriVel.UI.Forms;

/// <summary>
/// Task dialog window.
/// </summary>
public partial class formTask : AccountHeaderFormWithToolbar
{
    /// <summary>
    /// Ignores changes that are not relevant to the schedule, and changes that touch only
    /// categoryNames. The remaining work is posted to the form through Marshalling.SafeBeginInvoke.
    /// If the open task or its parent item is among the changed items, itemModified is set, and
    /// CheckItemValidity runs only while the form is visible.
    /// </summary>
    private void Folder_RefreshItems(object sender, ItemPropertyChangedEventArgs<TaskItem> e)
    {
        if (!RenriVel.Abstractions.UI.Schedule.CommonOperations.IsRelevantScheduleChange(e.PropertyNames.ToList())) return;
        if (e.PropertyNames.Count == 1 && e.PropertyNames.Contains("categoryNames")) return;

        Marshalling.SafeBeginInvoke(this, () =>
        {
            // && binds tighter than ||, so this reads as: the task itself changed, or the task has
            // a parent and that parent, as a TaskItem, is among the changed items.
            if (e.Items.Contains(task) || task.ParentItem != null && e.Items.Contains(task.ParentItem as TaskItem))
            {
                itemModified = true;

                if (Visible)
                    CheckItemValidity();
            }
        });
    }

    /// <summary>
    /// When attachments are unsupported, the drag is refused with no effect. Otherwise the
    /// attachments control sets the effect. The base handler runs in both cases.
    /// </summary>
    protected override void OnDragEnter(DragEventArgs drgevent)
    {
        if (UnsupportedFields.HasFlag(UnsupportedFields.Attachments))
        {
            drgevent.Effect = DragDropEffects.None;
        }
        else
        {
            controlAttachments.OnDragEnterFromControl(drgevent);
        }

        base.OnDragEnter(drgevent);
    }

    protected override void OnDragDrop(DragEventArgs drgevent)
    {
        // Pastes only when the drag did not start inside the attachments control and attachments
        // are supported. After a successful paste, the effect is reset to None.
        if (!controlAttachments.Dragging && !UnsupportedFields.HasFlag(UnsupportedFields.Attachments))
        {
            if (controlAttachments.PasteFromDataObject(drgevent.Data))
            {
                drgevent.Effect = DragDropEffects.None;
            }
        }

        base.OnDragDrop(drgevent);
    }

    /// <summary>
    /// Rebuilds the texts that come from the current culture: the time formats, the numbered labels
    /// of the extra reminders, and the quick text and signature drop-downs.
    /// </summary>
    private void Instance_CultureChanged(object sender, EventArgs e)
    {
        refreshLayout();
        UpdateAdditionalReminderLabels();

        ReloadDropDownButtonQuickText();
        ReloadDropDownButtonSignature();
    }

    /// <summary>
    /// A locale change only reapplies the time format, through refreshLayout.
    /// </summary>
    protected void SystemEvents_LocaleChanged(object sender, EventArgs e)
    {
        refreshLayout();
    }

    /// <summary>
    /// Applies the current short time pattern to the primary reminder time picker and to each
    /// existing extra row's time picker. Rows created later get the pattern in AddReminderRow.
    /// </summary>
    private void refreshLayout()
    {
        string format = DateTimeUtils.CurrentDateTimeFormat.ShortTimePattern;
        date_General_ReminderTime.CustomFormat = format;
        foreach (AdditionalReminderRow row in additionalReminderRows)
        {
            row.ReminderTime.CustomFormat = format;
        }
    }

    private void formTask_FormClosing(object sender, FormClosingEventArgs e)
    {
        Focus();

        // The prompt appears when the form or the recurrence combo is marked changed.
        // updateControlRecurrence sets comboRecurrence.Changed whenever a date moves.
        if (anythingChanged || comboRecurrence.Changed)
        {
            // The ?. with != true treats a missing folder as writable, so the prompt still
            // appears. A read-only folder closes without asking.
            if (stripButtonTaskFolders_Folder.SelectedFolder?.IsReadOnly != true)
            {
                DialogResult result;
                // A Windows shutdown saves without asking, because a dialog can't be answered
                // then.
                if (CloseReason == CloseReason.WindowsShutDown)
                {
                    result = DialogResult.Yes;
                }
                else
                {
                    result = MessageBox.Show(this,
                        Resources.UI.Forms.DoYouWantToSaveChanges, Resources.UI.Forms.SaveChanges,
                        MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                }

                if (result == DialogResult.Cancel)
                {
                    // Cancel keeps the form open with its edits. No falls through and lets the
                    // form close unsaved.
                    e.Cancel = true;
                }
                else if (result == DialogResult.Yes)
                {
                    // This close is cancelled because saving finishes through a callback. The
                    // callback calls Close again once SaveDataToTask invokes it.
                    e.Cancel = true;

                    SaveDataToTask(a =>
                    {
                        Close();
                    });
                }
            }
        }
    }

    private void formTask_FormClosed(object sender, FormClosedEventArgs e)
    {
        // Detaches the folder callbacks so folder events no longer reach the closed form.
        DetachFolderCallbacks();
    }

    private void date_General_StartDate_ValueChanged(object sender, EventArgs e)
    {
        startEndChanged = true;

        updateControlRecurrence();

        // While changingStartTime is set, only the flag and the recurrence range are updated.
        // oldStart is also left unchanged, so the next move is measured from the last value
        // handled here.
        if (!changingStartTime)
        {
            // Both the previous and the new start must be set. The first start ever chosen only
            // records oldStart below.
            if (oldStart != default && Start != default)
            {
                bool newDueSet = true;
                if (Due == default)
                {
                    newDueSet = false;
                }
                // Only an existing due date is moved. It becomes the new start plus the remembered
                // duration, so a two-day duration with a new start at 09:00 gives a due two days
                // later at 09:00.
                if (date_General_DueDate.HasValue)
                {
                    DateTime proposedEnd;
                    // TimeSpan.MinValue marks that no duration has been remembered yet, so the
                    // half-hour default applies.
                    if (lastSuccessfulTimeDuration == TimeSpan.MinValue)
                        proposedEnd = DateTimeUtils.DateTimeSafeAddTimeSpan(Start, new TimeSpan(0, 30, 0)); // half an hour
                    else
                        proposedEnd = DateTimeUtils.DateTimeSafeAddTimeSpan(Start, lastSuccessfulTimeDuration);

                    safeSetDateTimePickerValue(date_General_DueDate, null, proposedEnd);

                    // Check that changing Date_DueDate actually changed Due
                    if (Due == default)
                    {
                        newDueSet = false;
                    }
                }
                // If no due date resulted, the reminder follows the start instead. The helper adds
                // Start and subtracts oldStart, so moving the start from 10:00 to 12:00 turns a
                // 09:45 reminder into 11:45.
                if (!newDueSet && date_General_ReminderDate.HasValue) // then reminder isn't modified
                {
                    DateTime proposedReminder = DateTimeUtils.SafeAddAndSubtractDate(ReminderRaw, Start, oldStart);
                    safeSetDateTimePickerValue(date_General_ReminderDate, date_General_ReminderTime, proposedReminder);
                }

                // Store the duration of the task (if both were set)
                storeLastSuccessfulDuration();
            }

            // The new start becomes the reference for the next shift.
            oldStart = Start;
        }
    }

    private void date_General_DueDate_ValueChanged(object sender, EventArgs e)
    {
        startEndChanged = true;

        updateControlRecurrence();

        // Moving the due date from 17:00 to 18:00 shifts a 16:30 reminder to 17:30. This happens
        // only when old and new due dates exist and a reminder date is set, and is skipped while
        // changingDueTime is set.
        if (!changingDueTime)
        {
            if (oldEnd != default && Due != default && date_General_ReminderDate.HasValue) // then reminder isn't modified
            {
                DateTime proposedReminder = DateTimeUtils.SafeAddAndSubtractDate(ReminderRaw, Due, oldEnd);
                safeSetDateTimePickerValue(date_General_ReminderDate, date_General_ReminderTime, proposedReminder);
            }

            storeLastSuccessfulDuration();

            // The new due date becomes the reference for the next shift.
            oldEnd = Due;
        }
    }

    /// <summary>
    /// Uses only the date parts of the pickers, so the remembered duration is always a whole number
    /// of days. A start on day 3 and a due on day 5 store two days. A same-day pair, or a due
    /// before the start, stores nothing and keeps the previous value.
    /// </summary>
    private void storeLastSuccessfulDuration()
    {
        DateTime effectiveStart = date_General_StartDate.HasValue ? date_General_StartDate.Value.Date : default;
        DateTime effectiveEnd = date_General_DueDate.HasValue ? date_General_DueDate.Value.Date : default;
        // If both are set, remember duration
        if (effectiveStart != default && effectiveEnd != default && effectiveStart < effectiveEnd)
        {
            lastSuccessfulTimeDuration = effectiveEnd - effectiveStart;
        }
    }

    /// <summary>
    /// Clamps the value into the date picker's MinDate to MaxDate range before assigning it, so
    /// date arithmetic near the limits never reaches the picker out of range. The time picker, when
    /// given, receives the same clamped value; its own bounds are not checked.
    /// </summary>
    private void safeSetDateTimePickerValue(DateTimePicker.DateTimePicker pickerDate, DateTimePicker.DateTimePicker pickerTime, DateTime value)
    {
        DateTime newValue = value;

        if (newValue < pickerDate.MinDate)
        {
            newValue = pickerDate.MinDate;
        }
        else if (newValue > pickerDate.MaxDate)
        {
            newValue = pickerDate.MaxDate;
        }

        pickerDate.Value = newValue;

        if (pickerTime != null)
        {
            pickerTime.Value = newValue;
        }
    }

    /// <summary>
    /// Gives the recurrence combo a range it can use. With neither date it uses now. With only a
    /// due date it uses the due date. With no due date, or a due before the start, it collapses to
    /// the start. Otherwise the range runs from start to due.
    /// </summary>
    private void updateControlRecurrence()
    {
        // Update the control_GeneralTab_Recurrence with new Start, End

        DateTime effectiveStart = Start;
        DateTime effectiveEnd = Due;

        if (effectiveStart == default)
        {
            if (effectiveEnd == default)
            {
                comboRecurrence.Start = comboRecurrence.End = DateTime.Now;
            }
            else
            {
                comboRecurrence.Start = comboRecurrence.End = Due;
            }

            // RecurrenceRange now has to recalculate its range after the datetimes are updated. Use set_Changed
        }
        else if (effectiveEnd == default || Due < Start)
        {
            comboRecurrence.Start = comboRecurrence.End = Start;
        }
        else
        {
            comboRecurrence.Start = Start;
            comboRecurrence.End = Due;
        }

        // Besides forcing the range to be recalculated, this makes closing ask to save, since the
        // closing handler checks comboRecurrence.Changed.
        comboRecurrence.Changed = true;
    }

    private void itemControl_Changed(object sender, EventArgs e)
    {
        Changed = true;
    }

    private void text_General_Description_Modified(object sender, EventArgs e)
    {
        Changed = true;
    }

    private void text_General_Subject_TextChanged(object sender, ControlTextBox.TextChangedEventArgs e)
    {
        // The title reads "subject - default title", or the default title alone when the subject
        // is empty.
        if (string.IsNullOrEmpty(text_General_Subject.Text))
        {
            Text = defaultTitle;
        }
        else
        {
            Text = text_General_Subject.Text + " - " + defaultTitle;
        }
        Changed = true;
    }

    /// <summary>
    /// Attached to the pickers of every extra row. The primary reminder counts as active while
    /// either of its pickers has a value or any extra row exists, which keeps the reminder panel
    /// shown.
    /// </summary>
    private void dtReminder_ValueChanged(object sender, EventArgs e)
    {
        Changed = true;

        primaryReminderActivated = date_General_ReminderDate.HasValue || date_General_ReminderTime.HasValue || additionalReminderRows.Count > 0;
        UpdateReminderLayout();
    }

    private void linkLabel_AddReminder_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        // The first click only reveals the primary reminder panel, filling it with now plus ten
        // minutes if it is empty. Later clicks add an extra row with that time.
        if (!tableLayoutPanel2.Visible)
        {
            if (!date_General_ReminderDate.HasValue)
            {
                safeSetDateTimePickerValue(date_General_ReminderDate, date_General_ReminderTime, DateTime.Now.AddMinutes(10));
            }
            primaryReminderActivated = true;
            UpdateReminderLayout();
            setFormSize();
            return;
        }

        AddReminderRow(DateTime.Now.AddMinutes(10));
    }

    /// <summary>
    /// Extra rows are capped at MaximumReminders - 1 so that, with the primary, the total stays at
    /// the maximum. With a maximum of 3, rows are added at counts 0 and 1, and refused at count 2
    /// because 3 &lt;= 3.
    /// </summary>
    private void AddReminderRow(DateTime? reminderLocal, bool markChanged = true)
    {
        if (MaximumReminders <= additionalReminderRows.Count + 1)
        {
            return;
        }

        // The new row goes below the primary panel and after the existing extra rows. With the
        // panel in row 5 and two extra rows, it lands in row 8.
        int rowIndex = tableLayoutPanel_Main.GetRow(tableLayoutPanel2) + 1 + additionalReminderRows.Count;
        tableLayoutPanel_Main.SuspendLayout();

        // Shifts the controls at rowIndex and below down before the new controls take that row.
        InsertReminderRow(rowIndex);

        // Copies the primary label's margin and alignment. The numbered text is filled in by
        // UpdateAdditionalReminderLabels.
        RightAlignedLabel labelReminder = new RightAlignedLabel()
        {
            AutoSize = true,
            Dock = DockStyle.Right,
            Margin = label_Reminder.Margin,
            Text = string.Empty,
            TextAlign = label_Reminder.TextAlign
        };

        // Both pickers accept null, so a row can stand empty. An empty row is skipped when saving.
        DateTimePicker.DateTimePicker dtDate = new DateTimePicker.DateTimePicker()
        {
            AllowEnterNullValue = true,
            Dock = DockStyle.Top,
            Format = DateTimePickerFormat.Short,
            Padding = date_General_ReminderDate.Padding
        };
        DateTimePicker.DateTimePicker dtTime = new DateTimePicker.DateTimePicker()
        {
            AllowEnterNullValue = true,
            Dock = DockStyle.Top,
            Format = DateTimePickerFormat.Custom,
            PopupTimeSelector = true,
            CustomFormat = DateTimeUtils.CurrentDateTimeFormat.ShortTimePattern,
            Padding = date_General_ReminderDate.Padding
        };

        // A null time leaves both pickers empty. Otherwise both receive the clamped time.
        if (reminderLocal.HasValue)
        {
            safeSetDateTimePickerValue(dtDate, dtTime, reminderLocal.Value);
        }
        else
        {
            dtDate.NullableValue = dtTime.NullableValue = null;
        }

        dtDate.ValueChanged += dtReminder_ValueChanged;
        dtTime.ValueChanged += dtReminder_ValueChanged;

        ControlToolStripButton removeButtonReminder = new ControlToolStripButton()
        {
            AutoSize = true,
            ImageList = MultiResImageResources.Trash,
            Anchor = AnchorStyles.None,
            Padding = ScaleUtils.Scale(this, new Padding(5))
        };

        // The date takes 60% and the time 40% of the row, and the remove button is sized to its
        // content.
        TableLayoutPanelEx reminderLayout = new TableLayoutPanelEx()
        {
            ColumnCount = 3,
            Dock = DockStyle.Top,
            Margin = Padding.Empty,
            RowCount = 1,
            ShowInAutomationContentView = true,
            ShowInAutomationControlView = true,
            AutoSize = true
        };
        reminderLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 60F));
        reminderLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40F));
        reminderLayout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
        reminderLayout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
        reminderLayout.Controls.Add(dtDate, 0, 0);
        reminderLayout.Controls.Add(dtTime, 1, 0);
        reminderLayout.Controls.Add(removeButtonReminder, 2, 0);

        AdditionalReminderRow row = new AdditionalReminderRow(labelReminder, reminderLayout, dtDate, dtTime, removeButtonReminder);
        // The Tag carries the row, so removeButton_Reminder_Click can find the controls to remove
        // from the button alone.
        removeButtonReminder.Tag = row;
        removeButtonReminder.Click += removeButton_Reminder_Click;

        tableLayoutPanel_Main.Controls.Add(labelReminder, 0, rowIndex);
        tableLayoutPanel_Main.Controls.Add(reminderLayout, 1, rowIndex);

        ThemeSetter.SetThemeForControl(labelReminder);
        ThemeSetter.SetThemeForControl(removeButtonReminder);
        ThemeSetter.SetThemeForControl(dtDate);
        ThemeSetter.SetThemeForControl(dtTime);

        // The row is added to the list before labels and layout are updated, because both count
        // additionalReminderRows.
        additionalReminderRows.Add(row);
        UpdateAdditionalReminderLabels();
        UpdateReminderLayout();
        tableLayoutPanel_Main.ResumeLayout();

        // Loading existing reminders passes false, so filling the form does not mark it edited.
        if (markChanged)
        {
            Changed = true;
            setFormSize();
        }
    }

    private void removeButton_Reminder_Click(object sender, EventArgs e)
    {
        // Acts only when the sender is a control whose Tag holds a row, as set in AddReminderRow.
        if (sender is not Control control || control.Tag is not AdditionalReminderRow row)
        {
            return;
        }

        tableLayoutPanel_Main.SuspendLayout();
        // The grid row is read before the label leaves the table, because the position is lost
        // once the label is removed.
        int rowIndex = tableLayoutPanel_Main.GetRow(row.Label);
        tableLayoutPanel_Main.Controls.Remove(row.Label);
        tableLayoutPanel_Main.Controls.Remove(row.ReminderLayout);

        // Every control of the row is disposed, since nothing else keeps a reference to them once
        // the row leaves the list.
        row.Label.Dispose();
        row.ReminderDate.Dispose();
        row.ReminderTime.Dispose();
        row.ReminderLayout.Dispose();
        row.RemoveButton.Dispose();

        additionalReminderRows.Remove(row);
        // Closes the gap so the following rows, and the add link, move up by one.
        RemoveReminderRow(rowIndex);

        UpdateAdditionalReminderLabels();
        UpdateReminderLayout();
        tableLayoutPanel_Main.ResumeLayout();

        Changed = true;
        setFormSize();
    }

    /// <summary>
    /// Inserts an auto-size row style at rowIndex and moves every control in columns 0 to 2 at or
    /// below that row down by one. Controls in columns past 2 keep their row.
    /// </summary>
    private void InsertReminderRow(int rowIndex)
    {
        tableLayoutPanel_Main.SuspendLayout();
        tableLayoutPanel_Main.RowStyles.Insert(rowIndex, new RowStyle(SizeType.AutoSize));

        foreach (Control control in tableLayoutPanel_Main.Controls)
        {
            if (tableLayoutPanel_Main.GetColumn(control) > 2)
            {
                continue;
            }

            int row = tableLayoutPanel_Main.GetRow(control);
            if (row >= rowIndex)
            {
                tableLayoutPanel_Main.SetRow(control, row + 1);
            }
        }

        tableLayoutPanel_Main.ResumeLayout();
    }

    /// <summary>
    /// Moves every control in columns 0 to 2 below rowIndex up by one. It then drops the last row
    /// style, not the one at rowIndex, and lowers RowCount.
    /// </summary>
    private void RemoveReminderRow(int rowIndex)
    {
        tableLayoutPanel_Main.SuspendLayout();

        foreach (Control control in tableLayoutPanel_Main.Controls)
        {
            if (tableLayoutPanel_Main.GetColumn(control) > 2)
            {
                continue;
            }

            int row = tableLayoutPanel_Main.GetRow(control);
            if (row > rowIndex)
            {
                tableLayoutPanel_Main.SetRow(control, row - 1);
            }
        }

        if (tableLayoutPanel_Main.RowStyles.Count > 0)
        {
            tableLayoutPanel_Main.RowStyles.RemoveAt(tableLayoutPanel_Main.RowStyles.Count - 1);
        }

        tableLayoutPanel_Main.RowCount--;
        tableLayoutPanel_Main.ResumeLayout();
    }

    /// <summary>
    /// Walks backwards so RemoveAt does not shift entries still to be visited. Each row is taken
    /// out of the table, disposed and its grid row closed. Unlike the remove button, this does not
    /// update labels or layout or set Changed.
    /// </summary>
    private void ClearAdditionalReminderRows()
    {
        for (int i = additionalReminderRows.Count - 1; i >= 0; i--)
        {
            AdditionalReminderRow row = additionalReminderRows[i];
            int rowIndex = tableLayoutPanel_Main.GetRow(row.Label);
            tableLayoutPanel_Main.Controls.Remove(row.Label);
            tableLayoutPanel_Main.Controls.Remove(row.ReminderLayout);
            tableLayoutPanel_Main.Controls.Remove(row.RemoveButton);

            row.Label.Dispose();
            row.ReminderDate.Dispose();
            row.ReminderTime.Dispose();
            row.ReminderLayout.Dispose();
            row.RemoveButton.Dispose();

            additionalReminderRows.RemoveAt(i);
            RemoveReminderRow(rowIndex);
        }
    }

    /// <summary>
    /// Numbers the extra rows from 2, after the primary, using the primary label without its
    /// trailing colons. A label "Reminder:" gives "Reminder 2", "Reminder 3" and so on.
    /// </summary>
    private void UpdateAdditionalReminderLabels()
    {
        string labelReminderText = label_Reminder.Text.TrimEnd(':');

        for (int i = 0; i < additionalReminderRows.Count; i++)
        {
            additionalReminderRows[i].Label.Text = $"{labelReminderText} {i + 2}";
        }
    }

    private void UpdateAddReminderLinkVisibility()
    {
        // Counts the shown reminders: the extra rows, plus one for the primary panel if visible.
        // With a maximum of 3, a visible panel and two rows give 3, which is not below 3, so the
        // link hides.
        linkLabel_AddReminder.Visible = label_Reminder.Visible && additionalReminderRows.Count + (tableLayoutPanel2.Visible ? 1 : 0) < MaximumReminders;
    }

    private void UpdateReminderLayout()
    {
        // The panel stays visible while the primary is activated, has a date, or extra rows exist,
        // even if its own pickers were cleared.
        bool hasReminderValue = primaryReminderActivated || date_General_ReminderDate.HasValue || additionalReminderRows.Count > 0;

        tableLayoutPanel2.Visible = label_Reminder.Visible && hasReminderValue;
        // Places the link right after the panel and the extra rows. With the panel in row 5,
        // visible, and two rows, the link goes to row 8. With the panel hidden and no rows, the
        // link takes row 5, the panel's own row.
        tableLayoutPanel_Main.SetRow(linkLabel_AddReminder, tableLayoutPanel_Main.GetRow(tableLayoutPanel2) + (tableLayoutPanel2.Visible ? 1 : 0) + additionalReminderRows.Count);
        UpdateAddReminderLinkVisibility();
    }

    private void LoadAdditionalReminders(ITask task)
    {
        // With single-reminder support, no extra rows are loaded.
        if (!SupportsMultipleReminders)
        {
            return;
        }

        ScheduleReminder? primary = ((IEnumerable<ScheduleReminder>)task.ScheduleReminders).GetPrimaryDisplayReminder();
        primaryReminderActivated = primary != null;
        if (primary != null)
        {
            // A primary display reminder moves the panel into the reminder label's row.
            tableLayoutPanel_Main.SetRow(tableLayoutPanel2, tableLayoutPanel_Main.GetRow(label_Reminder));
        }

        UpdateReminderLayout();
        // Loads every active display reminder except the primary, largest advance first, keeping
        // at most MaximumReminders - 1 (never below zero).
        foreach (ScheduleReminder reminder in ((IEnumerable<ScheduleReminder>)task.ScheduleReminders)
            .ActiveDisplayReminders()
            .Where(reminder => reminder != primary)
            .OrderByDescending(reminder => reminder.ReminderAdvance)
            .Take(Math.Max(0, MaximumReminders - 1)))
        {
            DateTime reminderLocal;
            // An advance of -1 tick marks an absolute reminder. Otherwise, with a start, the time
            // is start minus advance, so a 10:00 start with a 15-minute advance gives 09:45.
            // Without a start, the UTC NextReminder is converted to local time.
            if (task.StartLocal != DateTime.MinValue && reminder.ReminderAdvance.Ticks != -1)
            {
                reminderLocal = DateTimeUtils.DateTimeSafeSubtractTimeSpan(task.StartLocal, reminder.ReminderAdvance);
            }
            else
            {
                reminderLocal = TimeZoneConvert.ConvertTimeToLocalTimeZone(TimeZoneInfo.Utc, reminder.NextReminder);
            }

            AddReminderRow(reminderLocal, markChanged: false);
        }
    }

    /// <summary>
    /// Existing display reminders other than the primary are matched to the non-empty extra rows by
    /// position. Matches are updated, surplus rows are added as new reminders, and surplus
    /// reminders are removed.
    /// </summary>
    private void SaveAdditionalReminders(ITask task, DateTime start, DateTime referenceStartLocal, ScheduleReminder? primary)
    {
        List<ScheduleReminder> existingReminders = task.ScheduleReminders
            .ActiveDisplayReminders()
            .Where(reminder => reminder != primary)
            .ToList();

        HashSet<long> seenMinutes = new HashSet<long>();
        if (date_General_ReminderDate.HasValue)
        {
            // Seeds the primary's minute, so an extra row equal to it to the minute is dropped.
            // Rows 09:30:00 and 09:30:40 count as one.
            seenMinutes.Add(ReminderRaw.Ticks / TimeSpan.TicksPerMinute);
        }

        List<(TimeSpan advance, DateTime nextReminder)> reminderValues = new List<(TimeSpan advance, DateTime nextReminder)>();
        foreach (AdditionalReminderRow row in additionalReminderRows)
        {
            if (!row.ReminderDate.HasValue)
            {
                continue;
            }

            // Joins the date picker's date with the time picker's time of day, as a time of
            // unspecified kind.
            DateTime reminderLocal = DateTime.SpecifyKind(row.ReminderDate.Value.Date + row.ReminderTime.Value.TimeOfDay, DateTimeKind.Unspecified);
            if (seenMinutes.Add(reminderLocal.Ticks / TimeSpan.TicksPerMinute))
            {
                // Without a start, a reminder is stored as the -1 tick marker plus an absolute UTC
                // time. With a start, it becomes an advance before referenceStartLocal, with
                // NextReminder at MaxValue. A 10:00 reference and a 09:30 row give a 30-minute
                // advance.
                reminderValues.Add(start == default
                    ? (new TimeSpan(-1), TimeZoneConvert.ConvertTimeToUtc(reminderLocal, TimeZoneInfo.Local))
                    : (referenceStartLocal - reminderLocal, DateTime.MaxValue));
            }
        }

        bool changed = false;
        for (int i = 0; i < reminderValues.Count; i++)
        {
            if (i < existingReminders.Count)
            {
                (TimeSpan advance, DateTime nextReminder) = reminderValues[i];
                // An existing reminder is rewritten only when its advance differs, or when both
                // are absolute and the time differs. This avoids change notices for identical
                // values.
                if (existingReminders[i].ReminderAdvance != advance || advance.Ticks == -1 && existingReminders[i].NextReminder != nextReminder)
                {
                    existingReminders[i].ReminderAdvance = advance;
                    if (advance.Ticks == -1)
                    {
                        existingReminders[i].NextReminder = nextReminder;
                    }

                    changed = true;
                }
            }
            else
            {
                ((IList<ScheduleReminder>)task.ScheduleReminders).Add(new ScheduleReminder(
                    "DISPLAY",
                    reminderValues[i].advance,
                    reminderValues[i].nextReminder,
                    "DISPLAY",
                    null,
                    default,
                    default));
                changed = true;
            }
        }

        // Removes existing reminders beyond the saved count, from the end backwards, so the
        // indices still to be removed stay valid.
        for (int i = existingReminders.Count - 1; i >= reminderValues.Count; i--)
        {
            task.ScheduleReminders.Remove(existingReminders[i]);
            changed = true;
        }

        if (changed)
        {
            // Raises one change notice after all updates, and only when something actually
            // changed.
            task.OnScheduleRemindersChanged();
        }
    }

    private void numPercent_ValueChanged(object sender, EventArgs e)
    {
        Changed = true;

        if (numeric_General_Percent.Value == 100)
        {
            // At 100% the status becomes the one at index 4 (complete). Status handlers keep the percentage
            // and status in step, and the early returns skip nothing that follows.
            if (combo_General_Status.SelectedIndex != 4)
            {
                combo_General_Status.SelectedIndex = 4;
                return;
            }
        }
        else if (numeric_General_Percent.Value > 0 && numeric_General_Percent.Value < 100)
        {
            combo_General_Status.SelectedIndex = 1;
            return;
        }
        else if (numeric_General_Percent.Value == 0)
        {
            // Zero selects status index 0.
            combo_General_Status.SelectedIndex = 0;
        }
    }

    private void cbStatus_SelectedIndexChanged(object sender, EventArgs e)
    {
        Changed = true;

        // Index 4 forces 100%, index 0 forces 0%, and index 1 only lowers 100% to 50%. Other
        // indices leave the percentage as it is. Setting the value raises numPercent_ValueChanged,
        // which in turn selects the matching status.
        switch (combo_General_Status.SelectedIndex)
        {
            case 4:
                numeric_General_Percent.Value = 100;
                break;
            case 1:
                // Going back from the index-4 status lowers a 100% value to 50%, so the two
                // settings no longer disagree.
                if (numeric_General_Percent.Value == 100)
                {
                    numeric_General_Percent.Value = 50;
                }
                break;
            case 0:
                numeric_General_Percent.Value = 0;
                break;
        }
    }

    private void text_General_Location_TextChanged(object sender, ControlTextBox.TextChangedEventArgs e)
    {
        // Forwards to itemControl_Changed, which sets Changed.
        itemControl_Changed(sender, e);
    }
}
