/*
 * Stacks a navigation header on top, a calendar filling the middle and a task strip docked at the
 * bottom, and passes category editing and selection-change notifications through to the inner
 * calendar. On load, outside design mode, it links the header and task strip to the calendar,
 * restores the strip's height and minimized state from settings, and hides the strip in month
 * view. Each later view change re-applies that visibility rule, and each minimize toggle is saved
 * back to settings. A separate comparer orders event items by creation time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Event;
using RenriVel.UI.Categories;
using RenriVel.Utils;
using RenriVel.UI.Controls.Calendar;

namespace RenriVel.UI.Controls
{
    /// <summary>
    /// Sorts event items by Created, earliest first; equal creation times compare as 0.
    /// </summary>
    class CreatedTimeComparer : IComparer<EventItem>
    {
        public int Compare(EventItem x, EventItem y)
        {
            return DateTime.Compare(x.Created, y.Created);
        }
    }

    /// <summary>
    /// Contains calendar control.
    /// </summary>
    public class controlCalendarPanel : UserControl, ICategoryGroupEditable
    {
        public event EventHandler<EventArgs> SelectedEventsChanged;
		protected virtual void OnSelectedEventsChanged(EventArgs e)
        {
            // With no subscribers the event is simply not raised.
            if (SelectedEventsChanged != null)
                SelectedEventsChanged(this, e);
        }

        #region ICategoryGroupEditable Members

        /// <summary>
        /// Every category member delegates to the inner calendar, so the panel adds no category
        /// state of its own.
        /// </summary>
        public IEnumerable<ICategorizableItem> ActiveCategoriesItems
        {
            get { return ControlCalendar.ActiveCategoriesItems; }
        }

        public IEnumerable<ICategorizableItem> SelectedCategoriesItems
        {
            get { return ControlCalendar.SelectedCategoriesItems; }
        }

        public void GroupCategorize(IEnumerable<ICategorizableItem> items, params RenriVel.Categories.CategoryItem[] categoryNames)
        {
            ControlCalendar.GroupCategorize(items, categoryNames);
        }

        public void GroupUncategorize(IEnumerable<ICategorizableItem> items, params RenriVel.Categories.CategoryItem[] categoryNames)
        {
            ControlCalendar.GroupUncategorize(items, categoryNames);
        }

        public void GroupToggleCategory(IEnumerable<ICategorizableItem> items, RenriVel.Categories.CategoryItem categoryName)
        {
            ControlCalendar.GroupToggleCategory(items, categoryName);
        }

        #endregion

        private IContainer components;
        private controlNavigation controlNavigation1;
        private controlCalendar controlCalendar1;
        private ControlCalendarTasks controlCalendarTasks;

        public controlCalendarPanel()
        {
            InitializeComponent();
        }

        public controlCalendar ControlCalendar
        {
            get { return controlCalendar1;  }
        }

        /// <summary>
        /// False keeps the task strip hidden in every view.
        /// </summary>
        public bool ShowTasks { get; set; } = true;

        public controlNavigation ControlNavigation
        {
            get { return controlNavigation1; }
        }

        /// <summary>
        /// Because the header docks to the top, changing its height shrinks or grows the area left
        /// for the calendar.
        /// </summary>
        public int HeaderHeight
        {
            get { return controlNavigation1.Height; }
            set { controlNavigation1.Height = value; }
        }

        private void controlCalendarPanel_Load(object sender, EventArgs e)
        {
            // Skipped in the designer, so no settings are read and no calendar wiring happens
            // there.
            if (!UIUtils.DesignMode)
            {
                controlNavigation1.Calendar = controlCalendar1;
                controlCalendarTasks.AssociateCalendar(controlCalendar1);
                controlCalendar1.ViewTypeChanged += controlCalendar1_ViewTypeChanged;

                // The stored height defaults to 100 when no setting exists and is passed through
                // ScaleUtils.Scale for this control.
                controlCalendarTasks.Height = ScaleUtils.Scale(this, Program.Settings.GetValue("CalendarTasksHeight", 100));
                // Shown only when ShowTasks is true and the view is not Month; for example, Week
                // view with ShowTasks true shows the strip.
                controlCalendarTasks.Visible = ShowTasks &&
                    (controlCalendar1.ActualViewType != controlCalendar.ViewType.Month);
                controlCalendarTasks.Size = controlCalendarTasks.GetPreferredSize(controlCalendarTasks.Size);

                controlCalendarTasks.IsMinimized = 
                    Program.Settings.GetValue("CalendarTasksMinimized", true);
            }
        }

        /// <summary>
        /// The refresh flag is ignored; only the current view type decides visibility.
        /// </summary>
        void controlCalendar1_ViewTypeChanged(bool refreshvisibledays)
        {
            controlCalendarTasks.Visible = ShowTasks &&
                (controlCalendar1.ActualViewType != controlCalendar.ViewType.Month);
        }

        private void controlCalendar1_SelectedEventsChanged(object sender, EventArgs e)
        {
            OnSelectedEventsChanged(e);
        }

        private void controlCalendarTasks_MinimizedChanged(object sender, EventArgs e)
        {
            // Saved on every toggle, and read back on the next load.
            Program.Settings.SetValue("CalendarTasksMinimized", controlCalendarTasks.IsMinimized);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The calendar is added first so that, being docked last, its Fill takes only the space
        /// left after the bottom strip and top header.
        /// </summary>
        private void InitializeComponent()
        {
            this.controlCalendar1 = new controlCalendar();
            this.controlNavigation1 = new controlNavigation();
            this.controlCalendarTasks = new ControlCalendarTasks();
            this.SuspendLayout();
            // 
            // controlCalendar1
            // 
            this.controlCalendar1.ActualViewType = controlCalendar.ViewType.Week;
            this.controlCalendar1.AllowDrop = true;
            this.controlCalendar1.BalloonsShowInterval = 1000;
            this.controlCalendar1.Dock = DockStyle.Fill;
            this.controlCalendar1.GridHeight = 15;
            this.controlCalendar1.Location = new Point(0, 46);
            this.controlCalendar1.Name = "controlCalendar1";
            this.controlCalendar1.SelectedDate = new DateTime(2010, 1, 15, 0, 0, 0, 0);
            this.controlCalendar1.SelectedDateEnd = new DateTime(2010, 1, 15, 0, 15, 0, 0);
            this.controlCalendar1.SelectedDateStart = new DateTime(2010, 1, 15, 0, 0, 0, 0);
            this.controlCalendar1.ShowBalloons = true;
            this.controlCalendar1.ShownHours = 8;
            this.controlCalendar1.ShowWorkDaysOnly = false;
            this.controlCalendar1.Size = new Size(650, 238);
            this.controlCalendar1.TabIndex = 4;
            this.controlCalendar1.WeekStartHour = TimeSpan.Parse("08:00:00");
            this.controlCalendar1.WorkTimeEnd = new DateTime(1900, 1, 1, 16, 30, 0, 0);
            this.controlCalendar1.WorkTimeStart = new DateTime(1900, 1, 1, 8, 0, 0, 0);
            this.controlCalendar1.SelectedEventsChanged += new EventHandler<EventArgs>(this.controlCalendar1_SelectedEventsChanged);
            // 
            // controlNavigation1
            // 
            this.controlNavigation1.Dock = DockStyle.Top;
            this.controlNavigation1.Location = new Point(0, 0);
            this.controlNavigation1.Name = "controlNavigation1";
            this.controlNavigation1.Size = new Size(650, 46);
            this.controlNavigation1.TabIndex = 3;
            // 
            // controlCalendarTasks
            // 
            this.controlCalendarTasks.AllowDrop = true;
            this.controlCalendarTasks.Dock = DockStyle.Bottom;
            this.controlCalendarTasks.IsMinimized = false;
            this.controlCalendarTasks.Location = new Point(0, 284);
            this.controlCalendarTasks.MaximumSize = new Size(0, 300);
            this.controlCalendarTasks.Name = "controlCalendarTasks";
            this.controlCalendarTasks.Size = new Size(650, 74);
            this.controlCalendarTasks.TabIndex = 5;
            this.controlCalendarTasks.MinimizedChanged += new EventHandler(this.controlCalendarTasks_MinimizedChanged);
            // 
            // controlCalendarPanel
            // 
            this.Controls.Add(this.controlCalendar1);
            this.Controls.Add(this.controlNavigation1);
            this.Controls.Add(this.controlCalendarTasks);
            this.DoubleBuffered = true;
            this.Name = "controlCalendarPanel";
            this.Size = new Size(650, 358);
            this.Load += new EventHandler(this.controlCalendarPanel_Load);
            this.ResumeLayout(false);
        }
    }
}
