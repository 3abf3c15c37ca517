namespace RenriVel.UI.Controls.SettingsControls;

partial class ControlSettingsSigningEncryption
{
    /// <summary>
    ///     Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    ///     Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
    ///     Required method for Designer support.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlSettingsSigningEncryption));
        this.separatorBox2 = new RenriVel.Common.UI.Controls.SeparatorBox();
        this.tableLayoutPanel2 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
        this.label_Signing_RememberPassphrase = new RenriVel.Common.UI.Controls.LabelEx();
        this.combo_Signing_PassphraseRemember = new RenriVel.Common.UI.Controls.ComboBoxWithDataGrid();
        this.label2 = new RenriVel.Common.UI.Controls.LabelEx();
        this.combo_Signing_PGPFormat = new RenriVel.Common.UI.Controls.ComboBoxWithDataGrid();
        this.group_AccountSetup = new RenriVel.Common.UI.Controls.SeparatorBox();
        this.check_Signing_ShowEncryptionPageDuringAccountSetup = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
        this.flow_Signing_AccountSetup = new RenriVel.Common.UI.Controls.FlowLayoutPanelEx();
        this.separatorBox2.SuspendLayout();
        this.tableLayoutPanel2.SuspendLayout();
        this.group_AccountSetup.SuspendLayout();
        this.flow_Signing_AccountSetup.SuspendLayout();
        this.SuspendLayout();
        // 
        // separatorBox2
        // 
        resources.ApplyResources(this.separatorBox2, "separatorBox2");
        this.separatorBox2.BoxStyle = RenriVel.Common.UI.Controls.SeparatorBox.Style.Header;
        this.separatorBox2.Controls.Add(this.tableLayoutPanel2);
        this.separatorBox2.Name = "separatorBox2";
        // 
        // tableLayoutPanel2
        // 
        resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
        this.tableLayoutPanel2.Controls.Add(this.label_Signing_RememberPassphrase, 0, 0);
        this.tableLayoutPanel2.Controls.Add(this.combo_Signing_PassphraseRemember, 1, 0);
        this.tableLayoutPanel2.Controls.Add(this.label2, 0, 1);
        this.tableLayoutPanel2.Controls.Add(this.combo_Signing_PGPFormat, 1, 1);
        this.tableLayoutPanel2.Name = "tableLayoutPanel2";
        // 
        // label_Signing_RememberPassphrase
        // 
        resources.ApplyResources(this.label_Signing_RememberPassphrase, "label_Signing_RememberPassphrase");
        this.label_Signing_RememberPassphrase.Name = "label_Signing_RememberPassphrase";
        // 
        // combo_Signing_PassphraseRemember
        // 
        resources.ApplyResources(this.combo_Signing_PassphraseRemember, "combo_Signing_PassphraseRemember");
        this.combo_Signing_PassphraseRemember.Name = "combo_Signing_PassphraseRemember";
        // 
        // label2
        // 
        resources.ApplyResources(this.label2, "label2");
        this.label2.Name = "label2";
        // 
        // combo_Signing_PGPFormat
        // 
        resources.ApplyResources(this.combo_Signing_PGPFormat, "combo_Signing_PGPFormat");
        this.combo_Signing_PGPFormat.Name = "combo_Signing_PGPFormat";
        // 
        // group_AccountSetup
        // 
        resources.ApplyResources(this.group_AccountSetup, "group_AccountSetup");
        this.group_AccountSetup.BoxStyle = RenriVel.Common.UI.Controls.SeparatorBox.Style.Header;
        this.group_AccountSetup.Controls.Add(this.flow_Signing_AccountSetup);
        this.group_AccountSetup.Name = "group_AccountSetup";
        // 
        // check_Signing_ShowEncryptionPageDuringAccountSetup
        // 
        resources.ApplyResources(this.check_Signing_ShowEncryptionPageDuringAccountSetup, "check_Signing_ShowEncryptionPageDuringAccountSetup");
        this.check_Signing_ShowEncryptionPageDuringAccountSetup.Name = "check_Signing_ShowEncryptionPageDuringAccountSetup";
        // 
        // flow_Signing_AccountSetup
        // 
        resources.ApplyResources(this.flow_Signing_AccountSetup, "flow_Signing_AccountSetup");
        this.flow_Signing_AccountSetup.Controls.Add(this.check_Signing_ShowEncryptionPageDuringAccountSetup);
        this.flow_Signing_AccountSetup.Name = "flow_Signing_AccountSetup";
        // 
        // ControlSettingsSigningEncryption
        // 
        this.Controls.Add(this.group_AccountSetup);
        this.Controls.Add(this.separatorBox2);
        this.Name = "ControlSettingsSigningEncryption";
        resources.ApplyResources(this, "$this");
        this.separatorBox2.ResumeLayout(false);
        this.separatorBox2.PerformLayout();
        this.tableLayoutPanel2.ResumeLayout(false);
        this.tableLayoutPanel2.PerformLayout();
        this.group_AccountSetup.ResumeLayout(false);
        this.group_AccountSetup.PerformLayout();
        this.flow_Signing_AccountSetup.ResumeLayout(false);
        this.flow_Signing_AccountSetup.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    #endregion

    private RenriVel.Common.UI.Controls.SeparatorBox separatorBox2;
    private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel2;
    private RenriVel.Common.UI.Controls.LabelEx label2;
    private RenriVel.Common.UI.Controls.LabelEx label_Signing_RememberPassphrase;
    private RenriVel.Common.UI.Controls.ComboBoxWithDataGrid combo_Signing_PGPFormat;
    private RenriVel.Common.UI.Controls.ComboBoxWithDataGrid combo_Signing_PassphraseRemember;
    private RenriVel.Common.UI.Controls.SeparatorBox group_AccountSetup;
    private RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox check_Signing_ShowEncryptionPageDuringAccountSetup;
    private RenriVel.Common.UI.Controls.FlowLayoutPanelEx flow_Signing_AccountSetup;
}
