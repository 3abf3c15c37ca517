/*
 * Shows a read-only task list tied to its own calendar instance. CreateControl builds both and
 * associates them, and Visualize gives the two the same scaled 450 by 200 size. Deactivate
 * disposes the calendar because it is never added to the panel, so disposing the task list in the
 * base class does not release it.
 */
using RenriVel.UI.Controls.Calendar;
using RenriVel.UI.Themes;

namespace RenriVel.ThemeEditor.UI.Visualizers.ControlVisualizers
{
    /// <summary>
    /// Control visualizer for calendar tasks listing control
    /// </summary>
    public class CalendarTasksVisualizer : GenericControlVisualizer<ControlCalendarTasks>
    {
        /// <summary>
        /// Set only in CreateControl, so it stays null until Visualize has run.
        /// </summary>
        private controlCalendar calendar;

        /// <inheritdoc/>
        protected override ControlCalendarTasks CreateControl()
        {
            calendar = new controlCalendar();

            ControlCalendarTasks tasks = new ControlCalendarTasks()
            {
                ReadOnly = true
            };
            tasks.AssociateCalendar(calendar);

            return tasks;
        }

        /// <inheritdoc/>
        public override void Visualize(RenriVel.ThemeEditor.UI.Controls.ControlPreviewPanel parent)
        {
            parent.DrawBorder = true;

            base.Visualize(parent);

            // The calendar gets the same size as the task list, although only the task list is
            // placed in the panel.
            control.Size = calendar.Size = RenriVel.Common.UI.ScaleUtils.Scale(parent, new System.Drawing.Size(450, 200));
            control.IsMinimized = false;
        }

        /// <inheritdoc/>
        public override void Deactivate()
        {
            base.Deactivate();

            // The null check covers a Deactivate call made before Visualize has created the
            // calendar.
            calendar?.Dispose();
        }
    }
}
