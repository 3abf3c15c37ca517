/*
 * A text box for quickly adding a task. When it is empty and unfocused, it draws an italic
 * placeholder prompt. Pressing Enter creates a task from the typed text in the default task
 * folder. Escape clears the text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.Schedule;
using RenriVel.Schedule.Recurrence;
using RenriVel.Schedule.Task;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Task;
using RenriVel.Resources;
using RenriVel.Resources.UI.Controls;

namespace RenriVel.UI.Controls.ControlSidebar
{
    public class ControlToDoQuickAdd : ControlTextBox
    {
        /// <summary>
        /// Italic variant of the current font for the placeholder; it is rebuilt whenever Font
        /// changes so the prompt matches the box.
        /// </summary>
        private Font italicFont;

        public ControlToDoQuickAdd()
        {
            italicFont = FontCache.CreateFont(Font, FontStyle.Italic);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            italicFont = FontCache.CreateFont(Font, FontStyle.Italic);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // The prompt is drawn only over an empty, unfocused box. Its rectangle is inset by the
            // horizontal padding, and an overlong prompt is ellipsized.
            if (!Focused && Text == String.Empty)
                TextRendererEx.DrawText(e.Graphics, ControlSidebar_base.AddNewTask, italicFont,
                    new Rectangle(Padding.Left, 0, Width - Padding.Horizontal, Height),
                    SystemColors.ControlDark, TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            // An empty box ignores Enter, so no untitled tasks are created.
            if (e.KeyCode == Keys.Enter && !String.IsNullOrEmpty(Text))
            {
                Folder defaultFolderTask = UIUtils.GetDefaultFolderTask();
                DateTime now = DateTime.Now;
                // The task runs from now for the folder's default meeting length. Without a
                // default folder, the end falls back to DateTime.MinValue.
                DateTime endDate = defaultFolderTask != null ? now + defaultFolderTask.DefaultMeetingLength : DateTime.MinValue;
                TimeSpan reminderAdvance = defaultFolderTask?.DefaultReminderAdvance ?? new TimeSpan(-1);
                // The typed text becomes the task's summary. Start and end are passed as local,
                // unspecified-kind and UTC values, all tied to the local time zone.
                TaskItem item = new TaskItem(new TaskComposer(null, null, 
                    now, DateTime.SpecifyKind(now, DateTimeKind.Unspecified), now.ToUniversalTime(), TimeZoneInfo.Local, 
                    DateTime.SpecifyKind(endDate, DateTimeKind.Unspecified), endDate.ToUniversalTime(), TimeZoneInfo.Local,
                    DateTime.MaxValue, 0, ScheduleStatus.NoStatus, Text, String.Empty, String.Empty, null, null, 
                    null, String.Empty, null, new ScheduleClass(StandardScheduleClass.Public),
                    ScheduleTransparency.Opaque, reminderAdvance, new DateTime(), DateTime.MinValue, 
                    DateTime.MinValue, TimeZoneInfo.Local, null));

                // The item is stored only when a default task folder exists. Otherwise it is
                // dropped and the typed text stays in the box.
                if (defaultFolderTask != null)
                {
                    defaultFolderTask.TaskItems.Add(item);
                    Text = String.Empty;
                }
            }
            else if (e.KeyCode == Keys.Escape)
            {
                Text = String.Empty;
            }
        }
    }
}
