/*
 * Holds shared state and nested types for the task form: a static list pairing task items with
 * form instances, a two-value form mode, an immutable holder for the controls of one extra
 * reminder row, and a public enum naming focusable parts of the form.
 */
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Storage.Application.Task;
using System.Collections.Generic;
using DateTimePicker = RenriVel.Common.UI.Controls.DateTimePicker.DateTimePicker;

namespace RenriVel.UI.Forms
{
    public partial class formTask
    {
        /// <summary>
        /// Static, so one list is shared by every formTask instance; being a list of pairs rather
        /// than a dictionary, it does not reject a TaskItem added twice.
        /// </summary>
        private static readonly List<KeyValuePair<TaskItem, formTask>> openedTaskForms = new List<KeyValuePair<TaskItem, formTask>>();

        private enum FormMode
        {
            Simple,
            Advanced
        }

        /// <summary>
        /// Each control is set once in the constructor and exposed read-only, so one row's controls
        /// stay grouped together.
        /// </summary>
        private sealed class AdditionalReminderRow
        {
            public RightAlignedLabel Label { get; }
            public TableLayoutPanelEx ReminderLayout { get; }
            public DateTimePicker ReminderDate { get; }
            public DateTimePicker ReminderTime { get; }
            public ControlToolStripButton RemoveButton { get; }

            public AdditionalReminderRow(
                RightAlignedLabel label,
                TableLayoutPanelEx reminderLayout,
                DateTimePicker reminderDate,
                DateTimePicker reminderTime,
                ControlToolStripButton removeButton)
            {
                this.Label = label;
                this.ReminderLayout = reminderLayout;
                this.ReminderDate = reminderDate;
                this.ReminderTime = reminderTime;
                this.RemoveButton = removeButton;
            }
        }

        /// <summary>
        /// Unset is the first member with no explicit values, so it is the enum's default (zero).
        /// </summary>
        public enum FocusedUIItem
        {
            Unset,
            Subject,
            Notes,
            Assign,
            Location,
            Recurrence,
            Reminder
        }
    }
}
