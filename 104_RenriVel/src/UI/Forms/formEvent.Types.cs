using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.UI.Controls;

namespace RenriVel.UI.Forms
{
    public partial class formEvent
    {
        /// <summary>
        /// The part of the event window that gets the focus when it opens.
        /// </summary>
        public enum InitialFocus
        {
            General,
            Scheduling
        }

        /// <summary>
        /// Compact shows the basic fields only; Advanced shows every field.
        /// </summary>
        private enum FormMode
        {
            Compact,
            Advanced
        }

        /// <summary>
        /// Full: the user may edit the whole event (organizer, or no attendees); Attendee: the
        /// user is an attendee and may only answer; ReadOnly: nothing may be changed.
        /// </summary>
        private enum DisplayMode
        {
            Full,
            Attendee,
            ReadOnly
        }

        /// <summary>
        /// The controls of one additional reminder row.
        /// </summary>
        private sealed class AdditionalReminderRow
        {
            public RightAlignedLabel Label { get; }
            public TableLayoutPanelEx ReminderLayout { get; }
            public ComboBoxReminderAdvance Combo { get; }
            public ControlToolStripButton RemoveButton { get; }

            public AdditionalReminderRow(RightAlignedLabel label, TableLayoutPanelEx reminderLayout, ComboBoxReminderAdvance combo, ControlToolStripButton removeButton)
            {
                this.Label = label;
                this.ReminderLayout = reminderLayout;
                this.Combo = combo;
                this.RemoveButton = removeButton;
            }
        }
    }
}
