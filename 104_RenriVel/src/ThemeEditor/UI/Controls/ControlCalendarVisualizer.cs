/*
 * Shows a read-only calendar preview under a row that holds a week label, a toggle and a month
 * label. The toggle and the calendar's view type follow each other. Changing the toggle sets the
 * calendar's ActualViewType, and a ViewTypeChanged from the calendar writes the current type back
 * into the toggle. InitializeComponent builds and lays out the child controls from the form's
 * resources, and it must run before the constructor reaches the calendar through the panel.
 */
using System;
using RenriVel.Common.UI;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlButtons;
using RenriVel.Common;
using RenriVel.UI.Controls.Calendar;
using RenriVel.UI.Controls;

namespace RenriVel.ThemeEditor.UI.Controls
{
    public class ControlCalendarVisualizer : UserControl
    {
        private System.ComponentModel.IContainer components;
        private TableLayoutPanelEx tableLayoutPanelEx1;
        private System.Windows.Forms.Label labelWeekView;
        private System.Windows.Forms.Label labelMonthView;
        private ControlToggle controlToggle1;
        private controlCalendarPanel controlCalendarPanel;

        /// <summary>
        /// There is no backing field: the toggle's Checked state is the value, and true means month
        /// view. The attribute keeps the designer from serializing it.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool MonthView
        {
            get { return controlToggle1.Checked; }
            set { controlToggle1.Checked = value; }
        }

        public controlCalendar Calendar => controlCalendarPanel.ControlCalendar;

        public ControlCalendarVisualizer()
        {
            InitializeComponent();

            // This is subscribed only after InitializeComponent, because the panel and its
            // calendar are created there.
            controlCalendarPanel.ControlCalendar.ViewTypeChanged += ControlCalendar_ViewTypeChanged;

            controlCalendarPanel.ControlCalendar.ReadOnly = true;
        }

        private void ControlCalendar_ViewTypeChanged(bool refreshvisibledays)
        {
            // The flag argument is ignored and only the resulting view type matters: Month checks
            // the toggle and any other type unchecks it.
            MonthView = controlCalendarPanel.ControlCalendar.ActualViewType == controlCalendar.ViewType.Month;
        }

        private void controlToggle1_CheckedChanged(object sender, EventArgs e)
        {
            controlCalendarPanel.ControlCalendar.ActualViewType = MonthView ? controlCalendar.ViewType.Month : controlCalendar.ViewType.Week;
        }

        private void tableLayoutPanelEx1_Paint(object sender, PaintEventArgs e)
        {
            CommonPaintUtils.DrawControlRectangle(e.Graphics, controlCalendarPanel);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlCalendarVisualizer));
            tableLayoutPanelEx1 = new TableLayoutPanelEx();
            labelWeekView = new System.Windows.Forms.Label();
            labelMonthView = new System.Windows.Forms.Label();
            controlToggle1 = new ControlToggle();
            controlCalendarPanel = new controlCalendarPanel();
            tableLayoutPanelEx1.SuspendLayout();
            SuspendLayout();
            // 
            // tableLayoutPanelEx1
            // 
            resources.ApplyResources(tableLayoutPanelEx1, "tableLayoutPanelEx1");
            tableLayoutPanelEx1.Controls.Add(labelWeekView, 0, 0);
            tableLayoutPanelEx1.Controls.Add(controlToggle1, 1, 0);
            tableLayoutPanelEx1.Controls.Add(labelMonthView, 2, 0);
            tableLayoutPanelEx1.Controls.Add(controlCalendarPanel, 0, 1);
            tableLayoutPanelEx1.Name = "tableLayoutPanelEx1";
            tableLayoutPanelEx1.Paint += tableLayoutPanelEx1_Paint;
            // 
            // labelWeekView
            // 
            resources.ApplyResources(labelWeekView, "labelWeekView");
            labelWeekView.Name = "labelWeekView";
            // 
            // labelMonthView
            // 
            resources.ApplyResources(labelMonthView, "labelMonthView");
            labelMonthView.Name = "labelMonthView";
            // 
            // controlToggle1
            // 
            controlToggle1.AlwaysCheckedAppearance = true;
            resources.ApplyResources(controlToggle1, "controlToggle1");
            controlToggle1.Name = "controlToggle1";
            controlToggle1.CheckedChanged += controlToggle1_CheckedChanged;
            // 
            // controlCalendarPanel
            // 
            tableLayoutPanelEx1.SetColumnSpan(controlCalendarPanel, 3);
            resources.ApplyResources(controlCalendarPanel, "controlCalendarPanel");
            controlCalendarPanel.HeaderHeight = 46;
            controlCalendarPanel.Name = "controlCalendarPanel";
            controlCalendarPanel.ShowTasks = false;
            // 
            // ControlCalendarVisualizer
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(tableLayoutPanelEx1);
            Name = "ControlCalendarVisualizer";
            tableLayoutPanelEx1.ResumeLayout(false);
            tableLayoutPanelEx1.PerformLayout();
            ResumeLayout(false);
        }
    }
}
