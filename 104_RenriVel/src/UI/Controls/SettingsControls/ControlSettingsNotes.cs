/*
 * Shows note reading and composing options. LoadSettings copies each value from Program.Settings
 * or CommonSettings into its control. It enables each control only when ServerSettings allows
 * editing that setting by name. SaveSettingsInternal writes every value back, whatever the enabled
 * state. The compact-width checkbox governs the width box and both layout radios, and the
 * auto-save checkbox governs the interval box.
 */
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlButtons;
using RenriVel.UI.Note;
using RenriVel.Utils;
using System;

namespace RenriVel.UI.Controls.SettingsControls;

public class ControlSettingsNotes : ControlSettingsBase
{
    private System.ComponentModel.IContainer? components = null;
    private ControlRadioButton radio_AlwaysUseCompactLayout;
    private ControlRadioButton radio_AlwaysUseSingleLineLayout;
    private ControlCheckBox check_UseCompactLayoutIfSmaller;
    private ControlNumericUpDown numeric_CompactLayoutWidth;
    private LabelEx label__CompactLayoutPixels;
    private System.Windows.Forms.TableLayoutPanel tableLayoutMain;
    private SeparatorBox group_Read;
    private System.Windows.Forms.TableLayoutPanel tableLayoutRead;
    private System.Windows.Forms.FlowLayoutPanel flowLayoutCompactWidth;
    private SeparatorBox group_Compose;
    private FlowLayoutPanelEx flowLayoutPanelAutoSave;
    private ControlCheckBox check_Compose_AutoSave;
    private ControlNumericUpDown numeric_Compose_AutoSaveInterval;
    private LabelEx label_Compose_Minutes;
    private ControlCheckBox check_Read_ShowTagBar;
    private ControlCheckBox check_Read_ShowGroups;
    private ControlCheckBox check_Read_ShowFullDate;

    public ControlSettingsNotes()
    {
        InitializeComponent();
    }

    public override void LoadSettings()
    {
        check_Read_ShowTagBar.Checked = CommonSettings.ShowNoteTagBar;
        // A setting the server refuses still shows its value, but its control is locked.
        check_Read_ShowTagBar.Enabled = RenriVel.ServerSettings.Instance.IsSettingAllowedToEdit(nameof(CommonSettings.ShowNoteTagBar));

        // "Notes" settings
        check_Read_ShowGroups.Checked = Program.Settings.UseGroupsInNotesView;
        check_Read_ShowGroups.Enabled = RenriVel.ServerSettings.Instance.IsSettingAllowedToEdit(nameof(Settings.Settings.UseGroupsInNotesView));

        check_Read_ShowFullDate.Checked = Program.Settings.ShowCompleteDateInNotes;
        check_Read_ShowFullDate.Enabled = RenriVel.ServerSettings.Instance.IsSettingAllowedToEdit(nameof(Settings.Settings.ShowCompleteDateInNotes));

        bool checked_UseCompactWidth = Program.Settings.UseCompactLayoutInNoteViewForSmallWidth;

        // Checked is set before the dependent Enabled lines, so if the change handler fires, the
        // permission checks below still win.
        check_UseCompactLayoutIfSmaller.Checked = checked_UseCompactWidth;
        check_UseCompactLayoutIfSmaller.Enabled = RenriVel.ServerSettings.Instance.IsSettingAllowedToEdit(nameof(Settings.Settings.UseCompactLayoutInNoteViewForSmallWidth));

        numeric_CompactLayoutWidth.Value = Program.Settings.NoteViewCompactLayoutWidth;
        // Enabled only when the compact option is on and editing is permitted.
        numeric_CompactLayoutWidth.Enabled = checked_UseCompactWidth && RenriVel.ServerSettings.Instance.IsSettingAllowedToEdit(nameof(Settings.Settings.NoteViewCompactLayoutWidth));

        radio_AlwaysUseCompactLayout.Checked = Program.Settings.AlwaysUseCompactLayoutInNoteView;
        radio_AlwaysUseCompactLayout.Enabled = checked_UseCompactWidth && RenriVel.ServerSettings.Instance.IsSettingAllowedToEdit(nameof(Settings.Settings.AlwaysUseCompactLayoutInNoteView));

        // The single-line radio mirrors the compact radio and shares its enabled state, so exactly
        // one is checked.
        radio_AlwaysUseSingleLineLayout.Checked = !radio_AlwaysUseCompactLayout.Checked;
        radio_AlwaysUseSingleLineLayout.Enabled = radio_AlwaysUseCompactLayout.Enabled;

        check_Compose_AutoSave.Checked = Program.Settings.NoteAutoSave;
        check_Compose_AutoSave.Enabled = RenriVel.ServerSettings.Instance.IsSettingAllowedToEdit(nameof(Settings.Settings.NoteAutoSave));

        numeric_Compose_AutoSaveInterval.Value = Program.Settings.GetNoteAutoSaveInterval(3);
        // Enablement here rests only on permission for the literal key NoteAutoSaveInterval, not
        // on the auto-save checkbox.
        numeric_Compose_AutoSaveInterval.Enabled = RenriVel.ServerSettings.Instance.IsSettingAllowedToEdit("NoteAutoSaveInterval");
    }

    /// <summary>
    /// Builds a new dictionary on each call. The compact key covers the checkbox, the width box and
    /// both radios. The auto-save key covers the checkbox and the interval box.
    /// </summary>
    protected override System.Collections.Generic.Dictionary<string, System.Windows.Forms.Control[]> GetAllowedControls()
    {
        return new System.Collections.Generic.Dictionary<string, System.Windows.Forms.Control[]>
        {
            { NoteConstants.SettingUseCompactLayoutInNoteViewForSmallWidth, [check_UseCompactLayoutIfSmaller, numeric_CompactLayoutWidth, radio_AlwaysUseCompactLayout, radio_AlwaysUseSingleLineLayout] },
            { NoteConstants.SettingAutoSave, [check_Compose_AutoSave, numeric_Compose_AutoSaveInterval] }
        };
    }

    private void check_UseCompactLayoutIfSmaller_CheckedChanged(object? sender, EventArgs e)
    {
        // Unlike LoadSettings, this follows the checkbox alone and ignores server permission.
        radio_AlwaysUseSingleLineLayout.Enabled = radio_AlwaysUseCompactLayout.Enabled = numeric_CompactLayoutWidth.Enabled = check_UseCompactLayoutIfSmaller.Checked;
    }

    private void check_Compose_AutoSave_CheckedChanged(object? sender, EventArgs e)
    {
        numeric_Compose_AutoSaveInterval.Enabled = check_Compose_AutoSave.Checked;
    }

    public override void SaveSettingsInternal()
    {
        CommonSettings.ShowNoteTagBar = check_Read_ShowTagBar.Checked;

        Program.Settings.UseGroupsInNotesView = check_Read_ShowGroups.Checked;
        Program.Settings.ShowCompleteDateInNotes = check_Read_ShowFullDate.Checked;
        Program.Settings.UseCompactLayoutInNoteViewForSmallWidth = check_UseCompactLayoutIfSmaller.Checked;
        // The decimal value is cast to int, dropping any fraction.
        Program.Settings.NoteViewCompactLayoutWidth = (int)numeric_CompactLayoutWidth.Value;
        // Only the compact radio is stored; the single-line choice is its negation.
        Program.Settings.AlwaysUseCompactLayoutInNoteView = radio_AlwaysUseCompactLayout.Checked;

        Program.Settings.NoteAutoSave = check_Compose_AutoSave.Checked;
        Program.Settings.SetNoteAutoSaveInterval((int)numeric_Compose_AutoSaveInterval.Value);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    /// The Read group sits in row 0 and the Compose group in row 1 of tableLayoutMain. The width
    /// box accepts 0 to 10000 and the interval box 1 to 99. Each decimal is built from {lo, mid,
    /// hi, flags}, so {10000,0,0,0} is 10000. LoadSettings overwrites the start values of 200 and
    /// 1.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlSettingsNotes));
        this.tableLayoutMain = new System.Windows.Forms.TableLayoutPanel();
        this.group_Read = new Common.UI.Controls.SeparatorBox();
        this.tableLayoutRead = new System.Windows.Forms.TableLayoutPanel();
        this.check_Read_ShowFullDate = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
        this.check_Read_ShowTagBar = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
        this.check_Read_ShowGroups = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
        this.flowLayoutCompactWidth = new System.Windows.Forms.FlowLayoutPanel();
        this.check_UseCompactLayoutIfSmaller = new Common.UI.Controls.ControlButtons.ControlCheckBox();
        this.numeric_CompactLayoutWidth = new Common.UI.Controls.ControlNumericUpDown();
        this.label__CompactLayoutPixels = new Common.UI.Controls.LabelEx();
        this.radio_AlwaysUseCompactLayout = new Common.UI.Controls.ControlButtons.ControlRadioButton();
        this.radio_AlwaysUseSingleLineLayout = new Common.UI.Controls.ControlButtons.ControlRadioButton();
        this.group_Compose = new Common.UI.Controls.SeparatorBox();
        this.flowLayoutPanelAutoSave = new RenriVel.Common.UI.Controls.FlowLayoutPanelEx();
        this.check_Compose_AutoSave = new Common.UI.Controls.ControlButtons.ControlCheckBox();
        this.numeric_Compose_AutoSaveInterval = new Common.UI.Controls.ControlNumericUpDown();
        this.label_Compose_Minutes = new Common.UI.Controls.LabelEx();
        this.tableLayoutMain.SuspendLayout();
        this.group_Read.SuspendLayout();
        this.tableLayoutRead.SuspendLayout();
        this.flowLayoutCompactWidth.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.numeric_CompactLayoutWidth)).BeginInit();
        this.group_Compose.SuspendLayout();
        this.flowLayoutPanelAutoSave.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.numeric_Compose_AutoSaveInterval)).BeginInit();
        this.SuspendLayout();
        //
        // tableLayoutMain
        //
        resources.ApplyResources(this.tableLayoutMain, "tableLayoutMain");
        this.tableLayoutMain.Controls.Add(this.group_Read, 0, 0);
        this.tableLayoutMain.Controls.Add(this.group_Compose, 0, 1);
        this.tableLayoutMain.Name = "tableLayoutMain";
        //
        // group_Read
        //
        resources.ApplyResources(this.group_Read, "group_Read");
        this.group_Read.BoxStyle = Common.UI.Controls.SeparatorBox.Style.DoubleLine;
        this.group_Read.Controls.Add(this.tableLayoutRead);
        this.group_Read.Name = "group_Read";
        //
        // tableLayoutRead
        //
        resources.ApplyResources(this.tableLayoutRead, "tableLayoutRead");
        this.tableLayoutRead.Controls.Add(this.check_Read_ShowTagBar, 0, 0);
        this.tableLayoutRead.Controls.Add(this.check_Read_ShowGroups, 0, 1);
        this.tableLayoutRead.Controls.Add(this.check_Read_ShowFullDate, 0, 2);
        this.tableLayoutRead.Controls.Add(this.flowLayoutCompactWidth, 0, 3);
        this.tableLayoutRead.Controls.Add(this.radio_AlwaysUseCompactLayout, 0, 4);
        this.tableLayoutRead.Controls.Add(this.radio_AlwaysUseSingleLineLayout, 0, 5);
        this.tableLayoutRead.Name = "tableLayoutRead";
        //
        // check_Read_ShowFullDate
        //
        resources.ApplyResources(this.check_Read_ShowFullDate, "check_Read_ShowFullDate");
        this.check_Read_ShowFullDate.Name = "check_Read_ShowFullDate";
        //
        // check_Read_ShowTagBar
        //
        resources.ApplyResources(this.check_Read_ShowTagBar, "check_Read_ShowTagBar");
        this.check_Read_ShowTagBar.Name = "check_Read_ShowTagBar";
        //
        // check_Read_ShowGroups
        //
        resources.ApplyResources(this.check_Read_ShowGroups, "check_Read_ShowGroups");
        this.check_Read_ShowGroups.Name = "check_Read_ShowGroups";
        //
        // flowLayoutCompactWidth
        //
        resources.ApplyResources(this.flowLayoutCompactWidth, "flowLayoutCompactWidth");
        this.flowLayoutCompactWidth.Controls.Add(this.check_UseCompactLayoutIfSmaller);
        this.flowLayoutCompactWidth.Controls.Add(this.numeric_CompactLayoutWidth);
        this.flowLayoutCompactWidth.Controls.Add(this.label__CompactLayoutPixels);
        this.flowLayoutCompactWidth.Name = "flowLayoutCompactWidth";
        //
        // check_UseCompactLayoutIfSmaller
        //
        resources.ApplyResources(this.check_UseCompactLayoutIfSmaller, "check_UseCompactLayoutIfSmaller");
        this.check_UseCompactLayoutIfSmaller.Name = "check_UseCompactLayoutIfSmaller";
        this.check_UseCompactLayoutIfSmaller.CheckedChanged += new System.EventHandler(this.check_UseCompactLayoutIfSmaller_CheckedChanged);
        //
        // numeric_CompactLayoutWidth
        //
        this.numeric_CompactLayoutWidth.Increment = new decimal(new int[] { 1, 0, 0, 0 });
        resources.ApplyResources(this.numeric_CompactLayoutWidth, "numeric_CompactLayoutWidth");
        this.numeric_CompactLayoutWidth.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
        this.numeric_CompactLayoutWidth.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
        this.numeric_CompactLayoutWidth.Name = "numeric_CompactLayoutWidth";
        this.numeric_CompactLayoutWidth.Value = new decimal(new int[] { 200, 0, 0, 0 });
        //
        // label__CompactLayoutPixels
        //
        resources.ApplyResources(this.label__CompactLayoutPixels, "label__CompactLayoutPixels");
        this.label__CompactLayoutPixels.Name = "label__CompactLayoutPixels";
        //
        // radio_AlwaysUseCompactLayout
        //
        resources.ApplyResources(this.radio_AlwaysUseCompactLayout, "radio_AlwaysUseCompactLayout");
        this.radio_AlwaysUseCompactLayout.Name = "radio_AlwaysUseCompactLayout";
        //
        // radio_AlwaysUseSingleLineLayout
        //
        resources.ApplyResources(this.radio_AlwaysUseSingleLineLayout, "radio_AlwaysUseSingleLineLayout");
        this.radio_AlwaysUseSingleLineLayout.Name = "radio_AlwaysUseSingleLineLayout";
        //
        // group_Compose
        //
        resources.ApplyResources(this.group_Compose, "group_Compose");
        this.group_Compose.BoxStyle = Common.UI.Controls.SeparatorBox.Style.DoubleLine;
        this.group_Compose.Controls.Add(this.flowLayoutPanelAutoSave);
        this.group_Compose.Name = "group_Compose";
        //
        // flowLayoutPanelAutoSave
        //
        resources.ApplyResources(this.flowLayoutPanelAutoSave, "flowLayoutPanelAutoSave");
        this.flowLayoutPanelAutoSave.Controls.Add(this.check_Compose_AutoSave);
        this.flowLayoutPanelAutoSave.Controls.Add(this.numeric_Compose_AutoSaveInterval);
        this.flowLayoutPanelAutoSave.Controls.Add(this.label_Compose_Minutes);
        this.flowLayoutPanelAutoSave.Name = "flowLayoutPanelAutoSave";
        //
        // check_Compose_AutoSave
        //
        resources.ApplyResources(this.check_Compose_AutoSave, "check_Compose_AutoSave");
        this.check_Compose_AutoSave.Name = "check_Compose_AutoSave";
        this.check_Compose_AutoSave.CheckedChanged += new System.EventHandler(this.check_Compose_AutoSave_CheckedChanged);
        //
        // numeric_Compose_AutoSaveInterval
        //
        resources.ApplyResources(this.numeric_Compose_AutoSaveInterval, "numeric_Compose_AutoSaveInterval");
        this.numeric_Compose_AutoSaveInterval.Increment = new decimal(new int[] { 1, 0, 0, 0 });
        this.numeric_Compose_AutoSaveInterval.Maximum = new decimal(new int[] { 99, 0, 0, 0 });
        this.numeric_Compose_AutoSaveInterval.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
        this.numeric_Compose_AutoSaveInterval.Name = "numeric_Compose_AutoSaveInterval";
        this.numeric_Compose_AutoSaveInterval.Value = new decimal(new int[] { 1, 0, 0, 0 });
        //
        // label_Compose_Minutes
        //
        resources.ApplyResources(this.label_Compose_Minutes, "label_Compose_Minutes");
        this.label_Compose_Minutes.Name = "label_Compose_Minutes";
        //
        // ControlSettingsNotes
        //
        resources.ApplyResources(this, "$this");
        this.Controls.Add(this.tableLayoutMain);
        this.Name = "ControlSettingsNotes";
        this.tableLayoutMain.ResumeLayout(false);
        this.tableLayoutMain.PerformLayout();
        this.group_Read.ResumeLayout(false);
        this.group_Read.PerformLayout();
        this.tableLayoutRead.ResumeLayout(false);
        this.tableLayoutRead.PerformLayout();
        this.flowLayoutCompactWidth.ResumeLayout(false);
        this.flowLayoutCompactWidth.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.numeric_CompactLayoutWidth)).EndInit();
        this.group_Compose.ResumeLayout(false);
        this.group_Compose.PerformLayout();
        this.flowLayoutPanelAutoSave.ResumeLayout(false);
        this.flowLayoutPanelAutoSave.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.numeric_Compose_AutoSaveInterval)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    #endregion
}
