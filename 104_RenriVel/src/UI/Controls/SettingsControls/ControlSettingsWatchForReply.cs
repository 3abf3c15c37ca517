/*
 * A settings panel with one drop-down of seven localized choices for when a watch-for-reply item
 * is removed from its folder, stored as a MailNotificationNotifyWhenRepliedClearFolderOptions
 * value. The list position is cast directly to and from that enum, so the list order must match
 * the enum's order. LoadSettings selects the stored option, SaveSettingsInternal writes the
 * selection back, and Reload rebuilds the texts in the current language while keeping the
 * selection.
 */
using System;
using RenriVel.Settings;

namespace RenriVel.UI.Controls.SettingsControls;

public class ControlSettingsWatchForReply : ControlSettingsBase
{
    private System.ComponentModel.IContainer components;
    private RenriVel.Common.UI.Controls.SeparatorBox separatorBox2;
    private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel2;
    private RenriVel.Common.UI.Controls.LabelEx label_WatchForReply_RemoveFromFolder;
    private RenriVel.Common.UI.Controls.ComboBoxWithDataGrid combo_WatchForReply_RemoveFromWatchForReply;

    public ControlSettingsWatchForReply()
    {
        InitializeComponent();

        // Items are filled only at run time, not in the designer.
        if (!UIUtils.DesignMode)
        {
            // Fill ComboBox's when control is created, so user language is changed for combo box items.
            setComboBoxItems();
        }
    }

    public override void LoadSettings()
    {
        base.LoadSettings();

        // Clamps the stored value to the last item, so a stored 9 with 7 items selects index 6
        // ("Never").
        combo_WatchForReply_RemoveFromWatchForReply.SelectedIndex = Math.Min(combo_WatchForReply_RemoveFromWatchForReply.Items.Count - 1, (int)Program.Settings.RemoveWatchForReplyFromUnrepliedFolderSelectedOption);
    }

    public override void SaveSettingsInternal()
    {
        // The index is cast straight to the enum, relying on the order in which setComboBoxItems
        // adds the items.
        Program.Settings.RemoveWatchForReplyFromUnrepliedFolderSelectedOption = (MailNotificationNotifyWhenRepliedClearFolderOptions)combo_WatchForReply_RemoveFromWatchForReply.SelectedIndex;
    }

    public override void Reload()
    {
        setComboBoxItems();
    }

    #region Helpers

    private void setComboBoxItems()
    {
        // Backup currently selected items.

        int currentSelectIndex = combo_WatchForReply_RemoveFromWatchForReply.SelectedIndex;

        // Clear items because we re-enter this method when UI language is changed.

        combo_WatchForReply_RemoveFromWatchForReply.Items.Clear();

        // This order defines the index-to-enum mapping; reordering these lines changes what saved
        // values mean.
        combo_WatchForReply_RemoveFromWatchForReply.Items.Add(Resources.UI.Forms.WatchForReplyRemoveFromFolderWhenReceived);
        combo_WatchForReply_RemoveFromWatchForReply.Items.Add(Resources.UI.Forms.WatchForReplyRemoveFromFolderIn1Day);
        combo_WatchForReply_RemoveFromWatchForReply.Items.Add(Resources.UI.Forms.WatchForReplyRemoveFromFolderIn3Days);
        combo_WatchForReply_RemoveFromWatchForReply.Items.Add(Resources.UI.Forms.WatchForReplyRemoveFromFolderIn1Week);
        combo_WatchForReply_RemoveFromWatchForReply.Items.Add(Resources.UI.Forms.WatchForReplyRemoveFromFolderIn2Weeks);
        combo_WatchForReply_RemoveFromWatchForReply.Items.Add(Resources.UI.Forms.WatchForReplyRemoveFromFolderIn1Month);
        combo_WatchForReply_RemoveFromWatchForReply.Items.Add(Resources.UI.Forms.WatchForReplyRemoveFromFolderNever);

        // Restore selected values.

        if (currentSelectIndex < combo_WatchForReply_RemoveFromWatchForReply.Items.Count)
        {
            combo_WatchForReply_RemoveFromWatchForReply.SelectedIndex = currentSelectIndex;
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components is not null))
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }
    #endregion

    /// <summary>
    /// Places the label and drop-down in one table row inside the separator box, with texts and
    /// sizes taken from the form resources.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlSettingsWatchForReply));
        this.separatorBox2 = new RenriVel.Common.UI.Controls.SeparatorBox();
        this.tableLayoutPanel2 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
        this.label_WatchForReply_RemoveFromFolder = new RenriVel.Common.UI.Controls.LabelEx();
        this.combo_WatchForReply_RemoveFromWatchForReply = new RenriVel.Common.UI.Controls.ComboBoxWithDataGrid();
        this.separatorBox2.SuspendLayout();
        this.tableLayoutPanel2.SuspendLayout();
        this.SuspendLayout();
        // 
        // separatorBox2
        // 
        resources.ApplyResources(this.separatorBox2, "separatorBox2");
        this.separatorBox2.BoxStyle = RenriVel.Common.UI.Controls.SeparatorBox.Style.Attention;
        this.separatorBox2.Controls.Add(this.tableLayoutPanel2);
        this.separatorBox2.Name = "separatorBox2";
        // 
        // tableLayoutPanel2
        // 
        resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
        this.tableLayoutPanel2.Controls.Add(this.label_WatchForReply_RemoveFromFolder, 0, 0);
        this.tableLayoutPanel2.Controls.Add(this.combo_WatchForReply_RemoveFromWatchForReply, 1, 0);
        this.tableLayoutPanel2.Name = "tableLayoutPanel2";
        // 
        // label_WatchForReply_RemoveFromFolder
        // 
        resources.ApplyResources(this.label_WatchForReply_RemoveFromFolder, "label_WatchForReply_RemoveFromFolder");
        this.label_WatchForReply_RemoveFromFolder.Name = "label_WatchForReply_RemoveFromFolder";
        // 
        // combo_WatchForReply_RemoveFromWatchForReply
        // 
        resources.ApplyResources(this.combo_WatchForReply_RemoveFromWatchForReply, "combo_WatchForReply_RemoveFromWatchForReply");
        this.combo_WatchForReply_RemoveFromWatchForReply.Name = "combo_WatchForReply_RemoveFromWatchForReply";
        // 
        // ControlSettingsWatchForReply
        // 
        this.Controls.Add(this.separatorBox2);
        this.Name = "ControlSettingsWatchForReply";
        resources.ApplyResources(this, "$this");
        this.separatorBox2.ResumeLayout(false);
        this.separatorBox2.PerformLayout();
        this.tableLayoutPanel2.ResumeLayout(false);
        this.tableLayoutPanel2.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
