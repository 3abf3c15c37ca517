using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlButtons;
using System.ComponentModel;

namespace RenriVel.UI.Controls.SettingsControls
{
    partial class ControlSettingsReminders
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        private SeparatorBox group_Reminders;
        private FlowLayoutPanelEx flowLayoutPanel37;
        private ControlCheckBox check_Reminders_NoSystemNotification;
        private ControlCheckBox check_Reminders_AlwaysOnTop;
        private ControlCheckBox check_Reminders_DismissPastReminders;
        private TableLayoutPanelEx tableLayoutPanel1;
        private SeparatorBox group_DefaultReminders;
        private TableLayoutPanelEx tableLayout_ReminderDefaults;
        private LabelEx label_Calendar_DefaultReminder;
        private ControlButton button_Calendar_SetReminderAdvance;
        private ControlButton button_Task_SetReminderAdvance;
        private LabelEx label_Task_DefaultReminder;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ControlSettingsReminders));
            group_Reminders = new RenriVel.Common.UI.Controls.SeparatorBox();
            flowLayoutPanel37 = new RenriVel.Common.UI.Controls.FlowLayoutPanelEx();
            check_Reminders_NoSystemNotification = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
            check_Reminders_AlwaysOnTop = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
            check_Reminders_DismissPastReminders = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
            tableLayoutPanel1 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            group_DefaultReminders = new RenriVel.Common.UI.Controls.SeparatorBox();
            tableLayout_ReminderDefaults = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            button_Task_SetReminderAdvance = new RenriVel.Common.UI.Controls.ControlButton();
            label_Task_DefaultReminder = new RenriVel.Common.UI.Controls.LabelEx();
            label_Calendar_DefaultReminder = new RenriVel.Common.UI.Controls.LabelEx();
            button_Calendar_SetReminderAdvance = new RenriVel.Common.UI.Controls.ControlButton();
            group_Reminders.SuspendLayout();
            flowLayoutPanel37.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            group_DefaultReminders.SuspendLayout();
            tableLayout_ReminderDefaults.SuspendLayout();
            SuspendLayout();
            // 
            // group_Reminders
            // 
            resources.ApplyResources(group_Reminders, "group_Reminders");
            group_Reminders.BoxStyle = RenriVel.Common.UI.Controls.SeparatorBox.Style.Rectangle;
            group_Reminders.Controls.Add(flowLayoutPanel37);
            group_Reminders.Name = "group_Reminders";
            // 
            // flowLayoutPanel37
            // 
            resources.ApplyResources(flowLayoutPanel37, "flowLayoutPanel37");
            flowLayoutPanel37.Controls.Add(check_Reminders_NoSystemNotification);
            flowLayoutPanel37.Controls.Add(check_Reminders_AlwaysOnTop);
            flowLayoutPanel37.Controls.Add(check_Reminders_DismissPastReminders);
            flowLayoutPanel37.Name = "flowLayoutPanel37";
            flowLayoutPanel37.SetFlowBreak(check_Reminders_NoSystemNotification, true);
            // 
            // check_Reminders_NoSystemNotification
            // 
            resources.ApplyResources(check_Reminders_NoSystemNotification, "check_Reminders_NoSystemNotification");
            check_Reminders_NoSystemNotification.Name = "check_Reminders_NoSystemNotification";
            flowLayoutPanel37.SetFlowBreak(check_Reminders_AlwaysOnTop, true);
            resources.ApplyResources(check_Reminders_AlwaysOnTop, "check_Reminders_AlwaysOnTop");
            check_Reminders_AlwaysOnTop.Name = "check_Reminders_AlwaysOnTop";
            flowLayoutPanel37.SetFlowBreak(check_Reminders_DismissPastReminders, true);
            resources.ApplyResources(check_Reminders_DismissPastReminders, "check_Reminders_DismissPastReminders");
            check_Reminders_DismissPastReminders.Name = "check_Reminders_DismissPastReminders";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel1.Controls.Add(group_Reminders, 0, 0);
            tableLayoutPanel1.Controls.Add(group_DefaultReminders, 0, 1);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // group_DefaultReminders
            // 
            resources.ApplyResources(group_DefaultReminders, "group_DefaultReminders");
            group_DefaultReminders.BoxStyle = RenriVel.Common.UI.Controls.SeparatorBox.Style.Rectangle;
            group_DefaultReminders.Controls.Add(tableLayout_ReminderDefaults);
            group_DefaultReminders.Name = "group_DefaultReminders";
            // 
            // tableLayout_ReminderDefaults
            // 
            resources.ApplyResources(tableLayout_ReminderDefaults, "tableLayout_ReminderDefaults");
            tableLayout_ReminderDefaults.Controls.Add(label_Calendar_DefaultReminder, 0, 0);
            tableLayout_ReminderDefaults.Controls.Add(label_Task_DefaultReminder, 0, 1);
            tableLayout_ReminderDefaults.Controls.Add(button_Calendar_SetReminderAdvance, 1, 0);
            tableLayout_ReminderDefaults.Controls.Add(button_Task_SetReminderAdvance, 1, 1);
            tableLayout_ReminderDefaults.Name = "tableLayout_ReminderDefaults";
            // 
            // button_Task_SetReminderAdvance
            // 
            resources.ApplyResources(button_Task_SetReminderAdvance, "button_Task_SetReminderAdvance");
            button_Task_SetReminderAdvance.Name = "button_Task_SetReminderAdvance";
            button_Task_SetReminderAdvance.Click += button_Task_SetReminderAdvance_Click;
            // 
            // label_Task_DefaultReminder
            // 
            resources.ApplyResources(label_Task_DefaultReminder, "label_Task_DefaultReminder");
            label_Task_DefaultReminder.Name = "label_Task_DefaultReminder";
            // 
            // label_Calendar_DefaultReminder
            // 
            resources.ApplyResources(label_Calendar_DefaultReminder, "label_Calendar_DefaultReminder");
            label_Calendar_DefaultReminder.Name = "label_Calendar_DefaultReminder";
            // 
            // button_Calendar_SetReminderAdvance
            // 
            resources.ApplyResources(button_Calendar_SetReminderAdvance, "button_Calendar_SetReminderAdvance");
            button_Calendar_SetReminderAdvance.Name = "button_Calendar_SetReminderAdvance";
            button_Calendar_SetReminderAdvance.Click += button_Calendar_SetReminderAdvance_Click;
            // 
            // ControlSettingsReminders
            // 
            resources.ApplyResources(this, "$this");
            Controls.Add(tableLayoutPanel1);
            Name = "ControlSettingsReminders";
            group_Reminders.ResumeLayout(false);
            group_Reminders.PerformLayout();
            flowLayoutPanel37.ResumeLayout(false);
            flowLayoutPanel37.PerformLayout();
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            group_DefaultReminders.ResumeLayout(false);
            group_DefaultReminders.PerformLayout();
            tableLayout_ReminderDefaults.ResumeLayout(false);
            tableLayout_ReminderDefaults.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
