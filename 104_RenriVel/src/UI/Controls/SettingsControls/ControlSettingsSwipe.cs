/*
 * Binds the swipe settings on Program.Settings to a settings page. The page has two long-swipe
 * checkboxes and six combo boxes that pick the left and right actions for mail, tasks and notes.
 * LoadSettings copies the stored values into the controls, and SaveSettingsInternal writes them
 * back. GetAllowedControls maps each setting name to the control that edits it.
 * InitializeComponent runs in the constructor, so the controls and their items exist before load
 * or save reads them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlButtons;

namespace RenriVel.UI.Controls.SettingsControls
{
    public class ControlSettingsSwipe : ControlSettingsBase
    {
        /// <summary>
        /// Stays null unless components are added to it; Dispose checks for null before disposing
        /// it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private TableLayoutPanelEx tableLayoutPanel20;
        private SeparatorBox group_Swipe_Mail;
        private SeparatorBox group_Swipe_SwipeOptions;
        private FlowLayoutPanelEx flowLayoutPanel23;
        private ControlCheckBox check_Swipe_AllowLongRight;
        private ControlCheckBox check_Swipe_AllowLongLeft;
        private SeparatorBox group_Swipe_Notes;
        private TableLayoutPanelEx tableLayoutPanelEx1;
        private LabelEx label_Swipe_Notes_SwipeLeftAction;
        private ComboBoxWithDataGrid combo_Swipe_Notes_Action_Left;
        private LabelEx label_Swipe_Notes_SwipeRightAction;
        private ComboBoxWithDataGrid combo_Swipe_Notes_Action_Right;
        private TableLayoutPanelEx table_Backup;
        private LabelEx label_Swipe_Mail_SwipeLeftAction;
        private ComboBoxWithDataGrid combo_Swipe_Mail_Action_Left;
        private LabelEx label_Swipe_Mail_SwipeRightAction;
        private ComboBoxWithDataGrid combo_Swipe_Mail_Action_Right;
        private SeparatorBox group_Swipe_Tasks;
        private TableLayoutPanelEx tableLayoutPanelEx2;
        private LabelEx label_Swipe_Tasks_SwipeLeftAction;
        private ComboBoxWithDataGrid combo_Swipe_Tasks_Action_Left;
        private LabelEx label_Swipe_Tasks_SwipeRightAction;
        private ComboBoxWithDataGrid combo_Swipe_Tasks_Action_Right;

        public ControlSettingsSwipe()
        {
            InitializeComponent();
        }

        public override void LoadSettings()
        {
            check_Swipe_AllowLongLeft.Checked = Program.Settings.AllowLongLeftSwipe;
            check_Swipe_AllowLongRight.Checked = Program.Settings.AllowLongRightSwipe;

            // Each stored action is one less than its combo index, so stored -1 selects item 0.
            // Clamping keeps odd stored values in range: the mail combos hold 8 items, so stored 9
            // gives 10, clamped to 7, and stored -5 gives -4, clamped to 0.
            combo_Swipe_Mail_Action_Left.SelectedIndex = Math.Clamp(Program.Settings.MailSwipeLeftAction + 1, 0, combo_Swipe_Mail_Action_Left.Items.Count - 1);
            combo_Swipe_Mail_Action_Right.SelectedIndex = Math.Clamp(Program.Settings.MailSwipeRightAction + 1, 0, combo_Swipe_Mail_Action_Right.Items.Count - 1);

            // The tasks and notes combos hold only 3 items, so any stored value above 1 lands on
            // index 2.
            combo_Swipe_Tasks_Action_Left.SelectedIndex = Math.Clamp(Program.Settings.TasksSwipeLeftAction + 1, 0, combo_Swipe_Tasks_Action_Left.Items.Count - 1);
            combo_Swipe_Tasks_Action_Right.SelectedIndex = Math.Clamp(Program.Settings.TasksSwipeRightAction + 1, 0, combo_Swipe_Tasks_Action_Right.Items.Count - 1);

            combo_Swipe_Notes_Action_Left.SelectedIndex = Math.Clamp(Program.Settings.NotesSwipeLeftAction + 1, 0, combo_Swipe_Notes_Action_Left.Items.Count - 1);
            combo_Swipe_Notes_Action_Right.SelectedIndex = Math.Clamp(Program.Settings.NotesSwipeRightAction + 1, 0, combo_Swipe_Notes_Action_Right.Items.Count - 1);
        }

        public override void SaveSettingsInternal()
        {
            Program.Settings.AllowLongLeftSwipe = check_Swipe_AllowLongLeft.Checked;
            Program.Settings.AllowLongRightSwipe = check_Swipe_AllowLongRight.Checked;

            // Reverses the offset used in LoadSettings: index 0 is stored as -1 and index 7 as 6.
            Program.Settings.MailSwipeLeftAction = combo_Swipe_Mail_Action_Left.SelectedIndex - 1;
            Program.Settings.MailSwipeRightAction = combo_Swipe_Mail_Action_Right.SelectedIndex - 1;

            Program.Settings.TasksSwipeLeftAction = combo_Swipe_Tasks_Action_Left.SelectedIndex - 1;
            Program.Settings.TasksSwipeRightAction = combo_Swipe_Tasks_Action_Right.SelectedIndex - 1;

            Program.Settings.NotesSwipeLeftAction = combo_Swipe_Notes_Action_Left.SelectedIndex - 1;
            Program.Settings.NotesSwipeRightAction = combo_Swipe_Notes_Action_Right.SelectedIndex - 1;
        }

        /// <summary>
        /// Each key is the name of the Program.Settings property that LoadSettings and
        /// SaveSettingsInternal use with the same control, and each maps to a one-element array.
        /// </summary>
        protected override Dictionary<string, Control[]> GetAllowedControls()
        {
            var allowedControls = new Dictionary<string, Control[]>();

            allowedControls["AllowLongLeftSwipe"] = [check_Swipe_AllowLongLeft];
            allowedControls["AllowLongRightSwipe"] = [check_Swipe_AllowLongRight];

            allowedControls["MailSwipeLeftAction"] = [combo_Swipe_Mail_Action_Left];
            allowedControls["MailSwipeRightAction"] = [combo_Swipe_Mail_Action_Right];

            allowedControls["TasksSwipeLeftAction"] = [combo_Swipe_Tasks_Action_Left];
            allowedControls["TasksSwipeRightAction"] = [combo_Swipe_Tasks_Action_Right];

            allowedControls["NotesSwipeLeftAction"] = [combo_Swipe_Notes_Action_Left];
            allowedControls["NotesSwipeRightAction"] = [combo_Swipe_Notes_Action_Right];

            return allowedControls;
        }

        /// <summary>
        /// Releases the container only on an explicit dispose, then lets the base class release the
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended on every container while children are added and resources are
        /// applied, then resumed and performed once each. The number of items added here (8 per
        /// mail combo, 3 per tasks and notes combo) sets the upper bound used by the clamping in
        /// LoadSettings.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlSettingsSwipe));
            tableLayoutPanel20 = new TableLayoutPanelEx();
            group_Swipe_SwipeOptions = new SeparatorBox();
            flowLayoutPanel23 = new FlowLayoutPanelEx();
            check_Swipe_AllowLongLeft = new ControlCheckBox();
            check_Swipe_AllowLongRight = new ControlCheckBox();
            group_Swipe_Mail = new SeparatorBox();
            table_Backup = new TableLayoutPanelEx();
            label_Swipe_Mail_SwipeLeftAction = new LabelEx();
            combo_Swipe_Mail_Action_Left = new ComboBoxWithDataGrid();
            label_Swipe_Mail_SwipeRightAction = new LabelEx();
            combo_Swipe_Mail_Action_Right = new ComboBoxWithDataGrid();
            group_Swipe_Tasks = new SeparatorBox();
            tableLayoutPanelEx2 = new TableLayoutPanelEx();
            label_Swipe_Tasks_SwipeLeftAction = new LabelEx();
            combo_Swipe_Tasks_Action_Left = new ComboBoxWithDataGrid();
            label_Swipe_Tasks_SwipeRightAction = new LabelEx();
            combo_Swipe_Tasks_Action_Right = new ComboBoxWithDataGrid();
            group_Swipe_Notes = new SeparatorBox();
            tableLayoutPanelEx1 = new TableLayoutPanelEx();
            label_Swipe_Notes_SwipeLeftAction = new LabelEx();
            combo_Swipe_Notes_Action_Left = new ComboBoxWithDataGrid();
            label_Swipe_Notes_SwipeRightAction = new LabelEx();
            combo_Swipe_Notes_Action_Right = new ComboBoxWithDataGrid();
            tableLayoutPanel20.SuspendLayout();
            group_Swipe_SwipeOptions.SuspendLayout();
            flowLayoutPanel23.SuspendLayout();
            group_Swipe_Mail.SuspendLayout();
            table_Backup.SuspendLayout();
            group_Swipe_Tasks.SuspendLayout();
            tableLayoutPanelEx2.SuspendLayout();
            group_Swipe_Notes.SuspendLayout();
            tableLayoutPanelEx1.SuspendLayout();
            SuspendLayout();
            // 
            // tableLayoutPanel20
            // 
            resources.ApplyResources(tableLayoutPanel20, "tableLayoutPanel20");
            tableLayoutPanel20.Controls.Add(group_Swipe_SwipeOptions, 0, 0);
            tableLayoutPanel20.Controls.Add(group_Swipe_Mail, 0, 1);
            tableLayoutPanel20.Controls.Add(group_Swipe_Tasks, 0, 2);
            tableLayoutPanel20.Controls.Add(group_Swipe_Notes, 0, 3);
            tableLayoutPanel20.Name = "tableLayoutPanel20";
            // 
            // group_Swipe_SwipeOptions
            // 
            resources.ApplyResources(group_Swipe_SwipeOptions, "group_Swipe_SwipeOptions");
            group_Swipe_SwipeOptions.BoxStyle = SeparatorBox.Style.Groupbox;
            group_Swipe_SwipeOptions.Controls.Add(flowLayoutPanel23);
            group_Swipe_SwipeOptions.Name = "group_Swipe_SwipeOptions";
            // 
            // flowLayoutPanel23
            // 
            resources.ApplyResources(flowLayoutPanel23, "flowLayoutPanel23");
            flowLayoutPanel23.Controls.Add(check_Swipe_AllowLongLeft);
            flowLayoutPanel23.Controls.Add(check_Swipe_AllowLongRight);
            flowLayoutPanel23.Name = "flowLayoutPanel23";
            flowLayoutPanel23.SetFlowBreak(check_Swipe_AllowLongLeft, true);
            // 
            // check_Swipe_AllowLongLeft
            // 
            resources.ApplyResources(check_Swipe_AllowLongLeft, "check_Swipe_AllowLongLeft");
            check_Swipe_AllowLongLeft.Name = "check_Swipe_AllowLongLeft";
            flowLayoutPanel23.SetFlowBreak(check_Swipe_AllowLongRight, true);
            // 
            // check_Swipe_AllowLongRight
            // 
            resources.ApplyResources(check_Swipe_AllowLongRight, "check_Swipe_AllowLongRight");
            check_Swipe_AllowLongRight.Name = "check_Swipe_AllowLongRight";
            // 
            // group_Swipe_Mail
            // 
            resources.ApplyResources(group_Swipe_Mail, "group_Swipe_Mail");
            group_Swipe_Mail.BoxStyle = SeparatorBox.Style.Groupbox;
            group_Swipe_Mail.Controls.Add(table_Backup);
            group_Swipe_Mail.Name = "group_Swipe_Mail";
            // 
            // table_Backup
            // 
            resources.ApplyResources(table_Backup, "table_Backup");
            table_Backup.Controls.Add(label_Swipe_Mail_SwipeLeftAction, 0, 0);
            table_Backup.Controls.Add(combo_Swipe_Mail_Action_Left, 1, 0);
            table_Backup.Controls.Add(label_Swipe_Mail_SwipeRightAction, 0, 1);
            table_Backup.Controls.Add(combo_Swipe_Mail_Action_Right, 1, 1);
            table_Backup.Name = "table_Backup";
            // 
            // label_Swipe_Mail_SwipeLeftAction
            // 
            resources.ApplyResources(label_Swipe_Mail_SwipeLeftAction, "label_Swipe_Mail_SwipeLeftAction");
            label_Swipe_Mail_SwipeLeftAction.Name = "label_Swipe_Mail_SwipeLeftAction";
            // 
            // combo_Swipe_Mail_Action_Left
            // 
            resources.ApplyResources(combo_Swipe_Mail_Action_Left, "combo_Swipe_Mail_Action_Left");
            combo_Swipe_Mail_Action_Left.Items.Add(resources.GetString("combo_Swipe_Mail_Action_Left.Items"));
            combo_Swipe_Mail_Action_Left.Items.Add(resources.GetString("combo_Swipe_Mail_Action_Left.Items1"));
            combo_Swipe_Mail_Action_Left.Items.Add(resources.GetString("combo_Swipe_Mail_Action_Left.Items2"));
            combo_Swipe_Mail_Action_Left.Items.Add(resources.GetString("combo_Swipe_Mail_Action_Left.Items3"));
            combo_Swipe_Mail_Action_Left.Items.Add(resources.GetString("combo_Swipe_Mail_Action_Left.Items4"));
            combo_Swipe_Mail_Action_Left.Items.Add(resources.GetString("combo_Swipe_Mail_Action_Left.Items5"));
            combo_Swipe_Mail_Action_Left.Items.Add(resources.GetString("combo_Swipe_Mail_Action_Left.Items6"));
            combo_Swipe_Mail_Action_Left.Items.Add(resources.GetString("combo_Swipe_Mail_Action_Left.Items7"));
            combo_Swipe_Mail_Action_Left.Name = "combo_Swipe_Mail_Action_Left";
            combo_Swipe_Mail_Action_Left.TextEllipsis = false;
            // 
            // label_Swipe_Mail_SwipeRightAction
            // 
            resources.ApplyResources(label_Swipe_Mail_SwipeRightAction, "label_Swipe_Mail_SwipeRightAction");
            label_Swipe_Mail_SwipeRightAction.Name = "label_Swipe_Mail_SwipeRightAction";
            // 
            // combo_Swipe_Mail_Action_Right
            // 
            resources.ApplyResources(combo_Swipe_Mail_Action_Right, "combo_Swipe_Mail_Action_Right");
            combo_Swipe_Mail_Action_Right.Items.Add(resources.GetString("combo_Swipe_Mail_Action_Right.Items"));
            combo_Swipe_Mail_Action_Right.Items.Add(resources.GetString("combo_Swipe_Mail_Action_Right.Items1"));
            combo_Swipe_Mail_Action_Right.Items.Add(resources.GetString("combo_Swipe_Mail_Action_Right.Items2"));
            combo_Swipe_Mail_Action_Right.Items.Add(resources.GetString("combo_Swipe_Mail_Action_Right.Items3"));
            combo_Swipe_Mail_Action_Right.Items.Add(resources.GetString("combo_Swipe_Mail_Action_Right.Items4"));
            combo_Swipe_Mail_Action_Right.Items.Add(resources.GetString("combo_Swipe_Mail_Action_Right.Items5"));
            combo_Swipe_Mail_Action_Right.Items.Add(resources.GetString("combo_Swipe_Mail_Action_Right.Items6"));
            combo_Swipe_Mail_Action_Right.Items.Add(resources.GetString("combo_Swipe_Mail_Action_Right.Items7"));
            combo_Swipe_Mail_Action_Right.Name = "combo_Swipe_Mail_Action_Right";
            combo_Swipe_Mail_Action_Right.TextEllipsis = false;
            // 
            // group_Swipe_Tasks
            // 
            resources.ApplyResources(group_Swipe_Tasks, "group_Swipe_Tasks");
            group_Swipe_Tasks.BoxStyle = SeparatorBox.Style.Groupbox;
            group_Swipe_Tasks.Controls.Add(tableLayoutPanelEx2);
            group_Swipe_Tasks.Name = "group_Swipe_Tasks";
            // 
            // tableLayoutPanelEx2
            // 
            resources.ApplyResources(tableLayoutPanelEx2, "tableLayoutPanelEx2");
            tableLayoutPanelEx2.Controls.Add(label_Swipe_Tasks_SwipeLeftAction, 0, 0);
            tableLayoutPanelEx2.Controls.Add(combo_Swipe_Tasks_Action_Left, 1, 0);
            tableLayoutPanelEx2.Controls.Add(label_Swipe_Tasks_SwipeRightAction, 0, 1);
            tableLayoutPanelEx2.Controls.Add(combo_Swipe_Tasks_Action_Right, 1, 1);
            tableLayoutPanelEx2.Name = "tableLayoutPanelEx2";
            // 
            // label_Swipe_Tasks_SwipeLeftAction
            // 
            resources.ApplyResources(label_Swipe_Tasks_SwipeLeftAction, "label_Swipe_Tasks_SwipeLeftAction");
            label_Swipe_Tasks_SwipeLeftAction.Name = "label_Swipe_Tasks_SwipeLeftAction";
            // 
            // combo_Swipe_Tasks_Action_Left
            // 
            resources.ApplyResources(combo_Swipe_Tasks_Action_Left, "combo_Swipe_Tasks_Action_Left");
            combo_Swipe_Tasks_Action_Left.Items.Add(resources.GetString("combo_Swipe_Tasks_Action_Left.Items"));
            combo_Swipe_Tasks_Action_Left.Items.Add(resources.GetString("combo_Swipe_Tasks_Action_Left.Items1"));
            combo_Swipe_Tasks_Action_Left.Items.Add(resources.GetString("combo_Swipe_Tasks_Action_Left.Items2"));
            combo_Swipe_Tasks_Action_Left.Name = "combo_Swipe_Tasks_Action_Left";
            combo_Swipe_Tasks_Action_Left.TextEllipsis = false;
            // 
            // label_Swipe_Tasks_SwipeRightAction
            // 
            resources.ApplyResources(label_Swipe_Tasks_SwipeRightAction, "label_Swipe_Tasks_SwipeRightAction");
            label_Swipe_Tasks_SwipeRightAction.Name = "label_Swipe_Tasks_SwipeRightAction";
            // 
            // combo_Swipe_Tasks_Action_Right
            // 
            resources.ApplyResources(combo_Swipe_Tasks_Action_Right, "combo_Swipe_Tasks_Action_Right");
            combo_Swipe_Tasks_Action_Right.Items.Add(resources.GetString("combo_Swipe_Tasks_Action_Right.Items"));
            combo_Swipe_Tasks_Action_Right.Items.Add(resources.GetString("combo_Swipe_Tasks_Action_Right.Items1"));
            combo_Swipe_Tasks_Action_Right.Items.Add(resources.GetString("combo_Swipe_Tasks_Action_Right.Items2"));
            combo_Swipe_Tasks_Action_Right.Name = "combo_Swipe_Tasks_Action_Right";
            combo_Swipe_Tasks_Action_Right.TextEllipsis = false;
            // 
            // group_Swipe_Notes
            // 
            resources.ApplyResources(group_Swipe_Notes, "group_Swipe_Notes");
            group_Swipe_Notes.BoxStyle = SeparatorBox.Style.Groupbox;
            group_Swipe_Notes.Controls.Add(tableLayoutPanelEx1);
            group_Swipe_Notes.Name = "group_Swipe_Notes";
            // 
            // tableLayoutPanelEx1
            // 
            resources.ApplyResources(tableLayoutPanelEx1, "tableLayoutPanelEx1");
            tableLayoutPanelEx1.Controls.Add(label_Swipe_Notes_SwipeLeftAction, 0, 0);
            tableLayoutPanelEx1.Controls.Add(combo_Swipe_Notes_Action_Left, 1, 0);
            tableLayoutPanelEx1.Controls.Add(label_Swipe_Notes_SwipeRightAction, 0, 1);
            tableLayoutPanelEx1.Controls.Add(combo_Swipe_Notes_Action_Right, 1, 1);
            tableLayoutPanelEx1.Name = "tableLayoutPanelEx1";
            // 
            // label_Swipe_Notes_SwipeLeftAction
            // 
            resources.ApplyResources(label_Swipe_Notes_SwipeLeftAction, "label_Swipe_Notes_SwipeLeftAction");
            label_Swipe_Notes_SwipeLeftAction.Name = "label_Swipe_Notes_SwipeLeftAction";
            // 
            // combo_Swipe_Notes_Action_Left
            // 
            resources.ApplyResources(combo_Swipe_Notes_Action_Left, "combo_Swipe_Notes_Action_Left");
            combo_Swipe_Notes_Action_Left.Items.Add(resources.GetString("combo_Swipe_Notes_Action_Left.Items"));
            combo_Swipe_Notes_Action_Left.Items.Add(resources.GetString("combo_Swipe_Notes_Action_Left.Items1"));
            combo_Swipe_Notes_Action_Left.Items.Add(resources.GetString("combo_Swipe_Notes_Action_Left.Items2"));
            combo_Swipe_Notes_Action_Left.Name = "combo_Swipe_Notes_Action_Left";
            combo_Swipe_Notes_Action_Left.TextEllipsis = false;
            // 
            // label_Swipe_Notes_SwipeRightAction
            // 
            resources.ApplyResources(label_Swipe_Notes_SwipeRightAction, "label_Swipe_Notes_SwipeRightAction");
            label_Swipe_Notes_SwipeRightAction.Name = "label_Swipe_Notes_SwipeRightAction";
            // 
            // combo_Swipe_Notes_Action_Right
            // 
            resources.ApplyResources(combo_Swipe_Notes_Action_Right, "combo_Swipe_Notes_Action_Right");
            combo_Swipe_Notes_Action_Right.Items.Add(resources.GetString("combo_Swipe_Notes_Action_Right.Items"));
            combo_Swipe_Notes_Action_Right.Items.Add(resources.GetString("combo_Swipe_Notes_Action_Right.Items1"));
            combo_Swipe_Notes_Action_Right.Items.Add(resources.GetString("combo_Swipe_Notes_Action_Right.Items2"));
            combo_Swipe_Notes_Action_Right.Name = "combo_Swipe_Notes_Action_Right";
            combo_Swipe_Notes_Action_Right.TextEllipsis = false;
            // 
            // ControlSettingsSwipe
            // 
            Controls.Add(tableLayoutPanel20);
            Name = "ControlSettingsSwipe";
            resources.ApplyResources(this, "$this");
            tableLayoutPanel20.ResumeLayout(false);
            tableLayoutPanel20.PerformLayout();
            group_Swipe_SwipeOptions.ResumeLayout(false);
            group_Swipe_SwipeOptions.PerformLayout();
            flowLayoutPanel23.ResumeLayout(false);
            flowLayoutPanel23.PerformLayout();
            group_Swipe_Mail.ResumeLayout(false);
            group_Swipe_Mail.PerformLayout();
            table_Backup.ResumeLayout(false);
            table_Backup.PerformLayout();
            group_Swipe_Tasks.ResumeLayout(false);
            group_Swipe_Tasks.PerformLayout();
            tableLayoutPanelEx2.ResumeLayout(false);
            tableLayoutPanelEx2.PerformLayout();
            group_Swipe_Notes.ResumeLayout(false);
            group_Swipe_Notes.PerformLayout();
            tableLayoutPanelEx1.ResumeLayout(false);
            tableLayoutPanelEx1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
