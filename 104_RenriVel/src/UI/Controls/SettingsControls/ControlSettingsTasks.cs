/*
 * Settings page for task options that copies values between the checkboxes and combo boxes and the
 * stored settings. LoadSettings reads from Program.Settings and CommonSettings into the controls,
 * and SaveSettingsInternal writes them back. The combo items are filled by setComboBoxItems when
 * the page is constructed outside design mode, and again on Reload, so they must exist before
 * LoadSettings sets SelectedIndex. The upcoming-tasks combo stores a list position, which the
 * dictionary turns into the saved number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace RenriVel.UI.Controls.SettingsControls;

public class ControlSettingsTasks: ControlSettingsBase
{
    #region Private constants
    /// <summary>
    /// Maps each position in combo_UpcomingTasksWithin to the value saved in
    /// ShowUpcomingTasksWithin. Keys 0 to 9 must match the order and count of items added in
    /// setComboBoxItems. Key 9 holds int.MaxValue. No entry has the value 0, and LoadSettings
    /// relies on that to detect a missing match.
    /// </summary>
    private readonly Dictionary<int, int> taskDefaultValueIndexToValueMap = new()
    {
        { 0, 1},
        { 1, 2},
        { 2, 4},
        { 3, 8},
        { 4, 15},
        { 5, 32},
        { 6, 93},
        { 7, 184},
        { 8, 367},
        { 9, 2147483647},
    };
    #endregion

    public ControlSettingsTasks()
    {
        InitializeComponent();

        // In design mode the combos are left empty, because no items are added.
        if (UIUtils.DesignMode) return;

        setComboBoxItems();
    }

    public override void LoadSettings()
    {
        check_Tasks_ShowGroups.Checked = Program.Settings.UseGroupsInTasksView;
        check_Tasks_ShowCompletedInAll.Checked = Program.Settings.ShowCompletedTasksInAll;

        check_Task_AlwaysShowAdvanced.Checked = Program.Settings.TaskDetailShowInAdvancedMode;
        controlCheckBox_AutofillStart.Checked = Program.Settings.TasksAutofillStart;
        controlCheckBox_AutofillEnd.Checked = Program.Settings.TasksAutofillEnd;
        check_Task_ShowTagBar.Checked = CommonSettings.ShowTaskTagBar;

        // Any enum value not listed falls back to position 0, the first item.
        combo_Invitations_Behavior.SelectedIndex = Program.Settings.TaskInvitationSendingOption switch
        {
            Settings.ScheduleItemInvitationOptions.AlwaysAsk => 0,
            Settings.ScheduleItemInvitationOptions.AlwaysSend => 1,
            Settings.ScheduleItemInvitationOptions.NeverSend => 2,
            _ => 0,
        };

        var defaultTaskWindow = Program.Settings.ShowUpcomingTasksWithin;
        // FirstOrDefault on key/value pairs yields the default pair (0, 0) when nothing matches.
        // Because no entry stores 0, a Value of 0 means the saved number is not in the map.
        var defaultTaskWindowKvp = taskDefaultValueIndexToValueMap.Where(kv => kv.Value == defaultTaskWindow).FirstOrDefault();

        if (defaultTaskWindowKvp.Value == 0)
        {
            // An unmatched saved value selects position 5. For example, a stored 100 shows
            // position 5, and the next save writes 32.
            combo_UpcomingTasksWithin.SelectedIndex = 5;
        }
        else
        {
            combo_UpcomingTasksWithin.SelectedIndex = defaultTaskWindowKvp.Key;
        }
    }

    public override void SaveSettingsInternal()
    {
        Program.Settings.UseGroupsInTasksView = check_Tasks_ShowGroups.Checked;
        Program.Settings.ShowCompletedTasksInAll = check_Tasks_ShowCompletedInAll.Checked;
        Program.Settings.TaskDetailShowInAdvancedMode = check_Task_AlwaysShowAdvanced.Checked;
        Program.Settings.TasksAutofillStart = controlCheckBox_AutofillStart.Checked;
        Program.Settings.TasksAutofillEnd = controlCheckBox_AutofillEnd.Checked;
        CommonSettings.ShowTaskTagBar = check_Task_ShowTagBar.Checked;

        // Positions 0 to 2 follow the item order in setComboBoxItems. Any other index, such as -1
        // with nothing selected, throws.
        Program.Settings.TaskInvitationSendingOption =
            combo_Invitations_Behavior.SelectedIndex switch
            {
                0 => Settings.ScheduleItemInvitationOptions.AlwaysAsk,
                1 => Settings.ScheduleItemInvitationOptions.AlwaysSend,
                2 => Settings.ScheduleItemInvitationOptions.NeverSend,
                _ => throw new ArgumentOutOfRangeException(),
            };
 
        // The dictionary indexer throws KeyNotFoundException for any index outside 0 to 9,
        // including -1.
        Program.Settings.ShowUpcomingTasksWithin = taskDefaultValueIndexToValueMap[combo_UpcomingTasksWithin.SelectedIndex];
    }

    /// <summary>
    /// Groups controls under string keys: one checkbox under "UseGroupsInTasksView" and the two
    /// autofill checkboxes under "NewTasks". Controls not listed here are not in the result.
    /// </summary>
    protected override Dictionary<string, Control[]> GetAllowedControls()
    {
        Dictionary<string, Control[]> ret = [];

        ret.Add("UseGroupsInTasksView", [
            check_Tasks_ShowGroups
        ]);
        ret.Add("NewTasks", [
            controlCheckBox_AutofillStart,
            controlCheckBox_AutofillEnd
        ]);
        return ret;
    }

    /// <summary>
    /// Rebuilds both combo item lists from the resource strings and keeps each current selection.
    /// </summary>
    public override void Reload()
    {
        setComboBoxItems();
    }

    private void setComboBoxItems()
    {
        // The index is read before Clear so it can be restored after the items are added again.
        var selectedIndex = this.combo_Invitations_Behavior.SelectedIndex;

        combo_Invitations_Behavior.Items.Clear();
        combo_Invitations_Behavior.Items.Add(Resources.UI_base.AlwaysAsk);
        combo_Invitations_Behavior.Items.Add(Resources.UI_base.AlwaysSend);
        combo_Invitations_Behavior.Items.Add(Resources.UI_base.NeverSend);

        // The index is restored only if it is still within the new item count. A value of -1 also
        // passes this check and is assigned back.
        if (selectedIndex < this.combo_Invitations_Behavior.Items.Count)
        {
            this.combo_Invitations_Behavior.SelectedIndex = selectedIndex;
        }

        selectedIndex = this.combo_UpcomingTasksWithin.SelectedIndex;

        combo_UpcomingTasksWithin.Items.Clear();
        // The order of these ten items defines the keys of taskDefaultValueIndexToValueMap.
        combo_UpcomingTasksWithin.Items.Add(Resources.UI.Controls_base.IntervalToday);
        combo_UpcomingTasksWithin.Items.Add(Resources.UI.Controls_base.IntervalTomorrow);
        combo_UpcomingTasksWithin.Items.Add(Resources.UI.Controls_base.Interval3Days);
        combo_UpcomingTasksWithin.Items.Add(Resources.UI.Controls_base.IntervalWeek);
        combo_UpcomingTasksWithin.Items.Add(Resources.UI.Controls_base.Interval2Weeks);
        combo_UpcomingTasksWithin.Items.Add(Resources.UI.Controls_base.IntervalMonth);
        combo_UpcomingTasksWithin.Items.Add(Resources.UI.Controls_base.Interval3Months);
        combo_UpcomingTasksWithin.Items.Add(Resources.UI.Controls_base.Interval6Months);
        combo_UpcomingTasksWithin.Items.Add(Resources.UI.Controls_base.IntervalYear);
        combo_UpcomingTasksWithin.Items.Add(global::RenriVel.Resources.UI.Tasks.IntervalAll);

        if (selectedIndex < this.combo_UpcomingTasksWithin.Items.Count)
        {
            this.combo_UpcomingTasksWithin.SelectedIndex = selectedIndex;
        }
    }

    #region Designer code

    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Disposes the designer container only on an explicit dispose, not during finalization.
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
    /// Builds the layout. Each group box holds a flow or table panel, and table cells are placed by
    /// column and row. Localized text and sizes come from ApplyResources, and layout stays
    /// suspended until all children are added.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlSettingsTasks));
        groupBox_NewTasks = new RenriVel.Common.UI.Controls.SeparatorBox();
        flowLayoutPanel_NewTask = new RenriVel.Common.UI.Controls.FlowLayoutPanelEx();
        controlCheckBox_AutofillStart = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
        controlCheckBox_AutofillEnd = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
        group_Task_TaskForm = new RenriVel.Common.UI.Controls.SeparatorBox();
        flowLayoutPanelEx2 = new RenriVel.Common.UI.Controls.FlowLayoutPanelEx();
        check_Task_AlwaysShowAdvanced = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
        groupBox8 = new RenriVel.Common.UI.Controls.SeparatorBox();
        tableLayoutPanel_TaskList = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
        check_Tasks_ShowGroups = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
        label_TaskList_UpcomingTasksWithin = new RenriVel.Common.UI.Controls.LabelEx();
        combo_UpcomingTasksWithin = new RenriVel.Common.UI.Controls.ComboBoxWithDataGrid();
        group_Task_TaskDetail = new RenriVel.Common.UI.Controls.SeparatorBox();
        flowLayoutPanelEx3 = new RenriVel.Common.UI.Controls.FlowLayoutPanelEx();
        check_Task_ShowTagBar = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
        group_Calendar_Invitations = new RenriVel.Common.UI.Controls.SeparatorBox();
        tableLayoutPanel_Invitations = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
        label_Invitations_behavior = new RenriVel.Common.UI.Controls.LabelEx();
        combo_Invitations_Behavior = new RenriVel.Common.UI.Controls.ComboBoxWithDataGrid();
        check_Tasks_ShowCompletedInAll = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
        groupBox_NewTasks.SuspendLayout();
        flowLayoutPanel_NewTask.SuspendLayout();
        group_Task_TaskForm.SuspendLayout();
        flowLayoutPanelEx2.SuspendLayout();
        groupBox8.SuspendLayout();
        tableLayoutPanel_TaskList.SuspendLayout();
        group_Task_TaskDetail.SuspendLayout();
        flowLayoutPanelEx3.SuspendLayout();
        group_Calendar_Invitations.SuspendLayout();
        tableLayoutPanel_Invitations.SuspendLayout();
        SuspendLayout();
        //
        // groupBox_NewTasks
        //
        groupBox_NewTasks.BoxStyle = RenriVel.Common.UI.Controls.SeparatorBox.Style.GroupBox;
        groupBox_NewTasks.Controls.Add(flowLayoutPanel_NewTask);
        resources.ApplyResources(groupBox_NewTasks, "groupBox_NewTasks");
        groupBox_NewTasks.Name = "groupBox_NewTasks";
        //
        // flowLayoutPanel_NewTask
        //
        resources.ApplyResources(flowLayoutPanel_NewTask, "flowLayoutPanel_NewTask");
        flowLayoutPanel_NewTask.Controls.Add(controlCheckBox_AutofillStart);
        flowLayoutPanel_NewTask.Controls.Add(controlCheckBox_AutofillEnd);
        flowLayoutPanel_NewTask.Name = "flowLayoutPanel_NewTask";
        //
        // controlCheckBox_AutofillStart
        //
        resources.ApplyResources(controlCheckBox_AutofillStart, "controlCheckBox_AutofillStart");
        flowLayoutPanel_NewTask.SetFlowBreak(controlCheckBox_AutofillStart, true);
        controlCheckBox_AutofillStart.Name = "controlCheckBox_AutofillStart";
        //
        // controlCheckBox_AutofillEnd
        //
        resources.ApplyResources(controlCheckBox_AutofillEnd, "controlCheckBox_AutofillEnd");
        flowLayoutPanel_NewTask.SetFlowBreak(controlCheckBox_AutofillEnd, true);
        controlCheckBox_AutofillEnd.Name = "controlCheckBox_AutofillEnd";
        //
        // group_Task_TaskForm
        //
        resources.ApplyResources(group_Task_TaskForm, "group_Task_TaskForm");
        group_Task_TaskForm.BoxStyle = RenriVel.Common.UI.Controls.SeparatorBox.Style.GroupBox;
        group_Task_TaskForm.Controls.Add(flowLayoutPanelEx2);
        group_Task_TaskForm.Name = "group_Task_TaskForm";
        //
        // flowLayoutPanelEx2
        //
        resources.ApplyResources(flowLayoutPanelEx2, "flowLayoutPanelEx2");
        flowLayoutPanelEx2.Controls.Add(check_Task_AlwaysShowAdvanced);
        flowLayoutPanelEx2.Name = "flowLayoutPanelEx2";
        flowLayoutPanelEx2.SetFlowBreak(check_Task_AlwaysShowAdvanced, true);
        //
        // check_Task_AlwaysShowAdvanced
        //
        resources.ApplyResources(check_Task_AlwaysShowAdvanced, "check_Task_AlwaysShowAdvanced");
        check_Task_AlwaysShowAdvanced.Name = "check_Task_AlwaysShowAdvanced";
        //
        // groupBox8
        //
        resources.ApplyResources(groupBox8, "groupBox8");
        groupBox8.BoxStyle = RenriVel.Common.UI.Controls.SeparatorBox.Style.GroupBox;
        groupBox8.Controls.Add(tableLayoutPanel_TaskList);
        groupBox8.Name = "groupBox8";
        //
        // tableLayoutPanel_TaskList
        //
        resources.ApplyResources(tableLayoutPanel_TaskList, "tableLayoutPanel_TaskList");
        tableLayoutPanel_TaskList.Controls.Add(check_Tasks_ShowGroups, 0, 0);
        tableLayoutPanel_TaskList.Controls.Add(check_Tasks_ShowCompletedInAll, 0, 1);
        tableLayoutPanel_TaskList.Controls.Add(label_TaskList_UpcomingTasksWithin, 0, 2);
        tableLayoutPanel_TaskList.Controls.Add(combo_UpcomingTasksWithin, 1, 2);
        tableLayoutPanel_TaskList.Name = "tableLayoutPanel_TaskList";
        tableLayoutPanel_TaskList.SetColumnSpan(check_Tasks_ShowGroups, 2);
        //
        // check_Tasks_ShowGroups
        //
        resources.ApplyResources(check_Tasks_ShowGroups, "check_Tasks_ShowGroups");
        check_Tasks_ShowGroups.Name = "check_Tasks_ShowGroups";
        //
        // label_TaskList_UpcomingTasksWithin
        //
        resources.ApplyResources(label_TaskList_UpcomingTasksWithin, "label_TaskList_UpcomingTasksWithin");
        label_TaskList_UpcomingTasksWithin.Name = "label_TaskList_UpcomingTasksWithin";
        //
        // combo_UpcomingTasksWithin
        //
        resources.ApplyResources(combo_UpcomingTasksWithin, "combo_UpcomingTasksWithin");
        combo_UpcomingTasksWithin.Name = "combo_UpcomingTasksWithin";
        combo_UpcomingTasksWithin.TextEllipsis = false;
        //
        // group_Task_TaskDetail
        //
        resources.ApplyResources(group_Task_TaskDetail, "group_Task_TaskDetail");
        group_Task_TaskDetail.BoxStyle = RenriVel.Common.UI.Controls.SeparatorBox.Style.GroupBox;
        group_Task_TaskDetail.Controls.Add(flowLayoutPanelEx3);
        group_Task_TaskDetail.Name = "group_Task_TaskDetail";
        //
        // flowLayoutPanelEx3
        //
        resources.ApplyResources(flowLayoutPanelEx3, "flowLayoutPanelEx3");
        flowLayoutPanelEx3.Controls.Add(check_Task_ShowTagBar);
        flowLayoutPanelEx3.Name = "flowLayoutPanelEx3";
        //
        // check_Task_ShowTagBar
        //
        resources.ApplyResources(check_Task_ShowTagBar, "check_Task_ShowTagBar");
        check_Task_ShowTagBar.Name = "check_Task_ShowTagBar";
        //
        // group_Calendar_Invitations
        //
        resources.ApplyResources(group_Calendar_Invitations, "group_Calendar_Invitations");
        group_Calendar_Invitations.BoxStyle = RenriVel.Common.UI.Controls.SeparatorBox.Style.GroupBox;
        group_Calendar_Invitations.Controls.Add(tableLayoutPanel_Invitations);
        group_Calendar_Invitations.Name = "group_Calendar_Invitations";
        //
        // tableLayoutPanel_Invitations
        //
        resources.ApplyResources(tableLayoutPanel_Invitations, "tableLayoutPanel_Invitations");
        tableLayoutPanel_Invitations.Controls.Add(label_Invitations_behavior, 0, 0);
        tableLayoutPanel_Invitations.Controls.Add(combo_Invitations_Behavior, 1, 0);
        tableLayoutPanel_Invitations.Name = "tableLayoutPanel_Invitations";
        //
        // label_Invitations_behavior
        //
        resources.ApplyResources(label_Invitations_behavior, "label_Invitations_behavior");
        label_Invitations_behavior.Name = "label_Invitations_behavior";
        //
        // combo_Invitations_Behavior
        //
        resources.ApplyResources(combo_Invitations_Behavior, "combo_Invitations_Behavior");
        combo_Invitations_Behavior.Name = "combo_Invitations_Behavior";
        combo_Invitations_Behavior.TextEllipsis = false;
        //
        // check_Tasks_ShowCompletedInAll
        //
        tableLayoutPanel_TaskList.SetColumnSpan(check_Tasks_ShowCompletedInAll, 2);
        resources.ApplyResources(check_Tasks_ShowCompletedInAll, "check_Tasks_ShowCompletedInAll");
        check_Tasks_ShowCompletedInAll.Name = "check_Tasks_ShowCompletedInAll";
        //
        // ControlSettingsTasks
        //
        Controls.Add(group_Calendar_Invitations);
        Controls.Add(groupBox_NewTasks);
        Controls.Add(group_Task_TaskDetail);
        Controls.Add(group_Task_TaskForm);
        Controls.Add(groupBox8);
        Name = "ControlSettingsTasks";
        resources.ApplyResources(this, "$this");
        groupBox_NewTasks.ResumeLayout(false);
        groupBox_NewTasks.PerformLayout();
        flowLayoutPanel_NewTask.ResumeLayout(false);
        flowLayoutPanel_NewTask.PerformLayout();
        group_Task_TaskForm.ResumeLayout(false);
        group_Task_TaskForm.PerformLayout();
        flowLayoutPanelEx2.ResumeLayout(false);
        flowLayoutPanelEx2.PerformLayout();
        groupBox8.ResumeLayout(false);
        groupBox8.PerformLayout();
        tableLayoutPanel_TaskList.ResumeLayout(false);
        tableLayoutPanel_TaskList.PerformLayout();
        group_Task_TaskDetail.ResumeLayout(false);
        group_Task_TaskDetail.PerformLayout();
        flowLayoutPanelEx3.ResumeLayout(false);
        flowLayoutPanelEx3.PerformLayout();
        group_Calendar_Invitations.ResumeLayout(false);
        group_Calendar_Invitations.PerformLayout();
        tableLayoutPanel_Invitations.ResumeLayout(false);
        tableLayoutPanel_Invitations.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }
    /// <summary>
    /// Designer-created controls. LoadSettings, SaveSettingsInternal and GetAllowedControls read
    /// and write the checkboxes and combos by these fields.
    /// </summary>
    private RenriVel.Common.UI.Controls.SeparatorBox groupBox8;
    private RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox check_Tasks_ShowGroups;
    private RenriVel.Common.UI.Controls.SeparatorBox group_Task_TaskForm;
    private RenriVel.Common.UI.Controls.FlowLayoutPanelEx flowLayoutPanelEx2;
    private RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox check_Task_AlwaysShowAdvanced;
    private RenriVel.Common.UI.Controls.SeparatorBox groupBox_NewTasks;
    private RenriVel.Common.UI.Controls.FlowLayoutPanelEx flowLayoutPanel_NewTask;
    private RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox controlCheckBox_AutofillStart;
    private RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox controlCheckBox_AutofillEnd;
    private RenriVel.Common.UI.Controls.SeparatorBox group_Task_TaskDetail;
    private RenriVel.Common.UI.Controls.FlowLayoutPanelEx flowLayoutPanelEx3;
    private RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox check_Task_ShowTagBar;
    private RenriVel.Common.UI.Controls.SeparatorBox group_Calendar_Invitations;
    private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel_Invitations;
    private RenriVel.Common.UI.Controls.LabelEx label_Invitations_behavior;
    private RenriVel.Common.UI.Controls.ComboBoxWithDataGrid combo_Invitations_Behavior;
    private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel_TaskList;
    private RenriVel.Common.UI.Controls.LabelEx label_TaskList_UpcomingTasksWithin;
    private RenriVel.Common.UI.Controls.ComboBoxWithDataGrid combo_UpcomingTasksWithin;
    private RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox check_Tasks_ShowCompletedInAll;
    #endregion
}
