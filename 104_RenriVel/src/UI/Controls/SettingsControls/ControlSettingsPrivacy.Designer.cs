namespace RenriVel.UI.Controls.SettingsControls
{
    partial class ControlSettingsPrivacy
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlSettingsPrivacy));
            this.group_ExternalImages = new RenriVel.Common.UI.Controls.SeparatorBox();
            this.tableLayoutPanel33 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.radio_ExternalImages_Block = new RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton();
            this.check_ExternalImages_Block_Whitelist = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
            this.check_ExternalImages_Block_ContactList = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
            this.check_ExternalImages_Block_TrackingDetected = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
            this.radio_ExternalImages_DisplayUnsafeContent = new RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton();
            this.check_ExternalImages_DisplayUnsafeContent_Whitelist = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
            this.radio_ExternalImages_DisplayAllUnsafeContent = new RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton();
            this.btn_ExternalImages_Block_ManageWhitelist = new RenriVel.Common.UI.Controls.ControlButton();
            this.linkLabel_ExternalImages_MoreInfo = new RenriVel.Common.UI.Controls.LinkLabelEx();
            this.check_AvatarLookup_Enabled = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
            this.check_Confirmations_AskComposeBeforeDownloadingExternalContent = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
            this.group_EmailTracking = new RenriVel.Common.UI.Controls.SeparatorBox();
            this.tableLayoutPanel_EmailTracking = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.radio_EmailTracking_AlwaysAsk = new RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton();
            this.radio_EmailTracking_AlwaysBlock = new RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton();
            this.radio_EmailTracking_AlwaysAllow = new RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton();
            this.linkLabel_EmailTracking_MoreInfo = new RenriVel.Common.UI.Controls.LinkLabelEx();
            this.group_ExternalContentConfirmations = new RenriVel.Common.UI.Controls.SeparatorBox();
            this.flowLayoutPanel_ExternalContentConfirmations = new RenriVel.Common.UI.Controls.FlowLayoutPanelEx();
            this.group_Avatars = new RenriVel.Common.UI.Controls.SeparatorBox();
            this.flowLayoutPanel_Avatars = new RenriVel.Common.UI.Controls.FlowLayoutPanelEx();
            this.group_ExternalImages.SuspendLayout();
            this.tableLayoutPanel33.SuspendLayout();
            this.group_EmailTracking.SuspendLayout();
            this.tableLayoutPanel_EmailTracking.SuspendLayout();
            this.group_ExternalContentConfirmations.SuspendLayout();
            this.flowLayoutPanel_ExternalContentConfirmations.SuspendLayout();
            this.group_Avatars.SuspendLayout();
            this.flowLayoutPanel_Avatars.SuspendLayout();
            this.SuspendLayout();
            // 
            // group_ExternalImages
            // 
            resources.ApplyResources(this.group_ExternalImages, "group_ExternalImages");
            this.group_ExternalImages.BoxStyle = RenriVel.Common.UI.Controls.SeparatorBox.Style.Header;
            this.group_ExternalImages.Controls.Add(this.tableLayoutPanel33);
            this.group_ExternalImages.Name = "group_ExternalImages";
            // 
            // tableLayoutPanel33
            // 
            resources.ApplyResources(this.tableLayoutPanel33, "tableLayoutPanel33");
            this.tableLayoutPanel33.Controls.Add(this.radio_ExternalImages_Block, 0, 0);
            this.tableLayoutPanel33.Controls.Add(this.check_ExternalImages_Block_Whitelist, 0, 1);
            this.tableLayoutPanel33.Controls.Add(this.check_ExternalImages_Block_ContactList, 0, 2);
            this.tableLayoutPanel33.Controls.Add(this.check_ExternalImages_Block_TrackingDetected, 0, 3);
            this.tableLayoutPanel33.Controls.Add(this.radio_ExternalImages_DisplayUnsafeContent, 0, 4);
            this.tableLayoutPanel33.Controls.Add(this.check_ExternalImages_DisplayUnsafeContent_Whitelist, 0, 5);
            this.tableLayoutPanel33.Controls.Add(this.radio_ExternalImages_DisplayAllUnsafeContent, 0, 6);
            this.tableLayoutPanel33.Controls.Add(this.btn_ExternalImages_Block_ManageWhitelist, 0, 7);
            this.tableLayoutPanel33.Controls.Add(this.linkLabel_ExternalImages_MoreInfo, 0, 8);
            this.tableLayoutPanel33.Name = "tableLayoutPanel33";
            // 
            // radio_ExternalImages_Block
            // 
            this.tableLayoutPanel33.SetColumnSpan(this.radio_ExternalImages_Block, 2);
            this.radio_ExternalImages_Block.Group = "ExternalImages";
            resources.ApplyResources(this.radio_ExternalImages_Block, "radio_ExternalImages_Block");
            this.radio_ExternalImages_Block.Name = "radio_ExternalImages_Block";
            this.radio_ExternalImages_Block.CheckedChanged += new System.EventHandler(this.radio_ExternalImages_Block_CheckedChanged);
            // 
            // check_ExternalImages_Block_Whitelist
            // 
            this.tableLayoutPanel33.SetColumnSpan(this.check_ExternalImages_Block_Whitelist, 2);
            resources.ApplyResources(this.check_ExternalImages_Block_Whitelist, "check_ExternalImages_Block_Whitelist");
            this.check_ExternalImages_Block_Whitelist.Name = "check_ExternalImages_Block_Whitelist";
            // 
            // check_ExternalImages_Block_ContactList
            // 
            this.tableLayoutPanel33.SetColumnSpan(this.check_ExternalImages_Block_ContactList, 2);
            resources.ApplyResources(this.check_ExternalImages_Block_ContactList, "check_ExternalImages_Block_ContactList");
            this.check_ExternalImages_Block_ContactList.Name = "check_ExternalImages_Block_ContactList";
            // 
            // check_ExternalImages_Block_TrackingDetected
            // 
            this.tableLayoutPanel33.SetColumnSpan(this.check_ExternalImages_Block_TrackingDetected, 2);
            resources.ApplyResources(this.check_ExternalImages_Block_TrackingDetected, "check_ExternalImages_Block_TrackingDetected");
            this.check_ExternalImages_Block_TrackingDetected.Name = "check_ExternalImages_Block_TrackingDetected";
            this.check_ExternalImages_Block_TrackingDetected.CheckedChanged += new System.EventHandler(this.ValidateFeatureBlocked);
            // 
            // radio_ExternalImages_DisplayUnsafeContent
            // 
            this.tableLayoutPanel33.SetColumnSpan(this.radio_ExternalImages_DisplayUnsafeContent, 2);
            this.radio_ExternalImages_DisplayUnsafeContent.Group = "ExternalImages";
            resources.ApplyResources(this.radio_ExternalImages_DisplayUnsafeContent, "radio_ExternalImages_DisplayUnsafeContent");
            this.radio_ExternalImages_DisplayUnsafeContent.Name = "radio_ExternalImages_DisplayUnsafeContent";
            this.radio_ExternalImages_DisplayUnsafeContent.CheckedChanged += new System.EventHandler(this.ValidateFeatureBlocked);
            // 
            // check_ExternalImages_DisplayUnsafeContent_Whitelist
            // 
            resources.ApplyResources(this.check_ExternalImages_DisplayUnsafeContent_Whitelist, "check_ExternalImages_DisplayUnsafeContent_Whitelist");
            this.check_ExternalImages_DisplayUnsafeContent_Whitelist.Name = "check_ExternalImages_DisplayUnsafeContent_Whitelist";
            // 
            // radio_ExternalImages_DisplayAllUnsafeContent
            // 
            this.tableLayoutPanel33.SetColumnSpan(this.radio_ExternalImages_DisplayAllUnsafeContent, 2);
            this.radio_ExternalImages_DisplayAllUnsafeContent.Group = "ExternalImages";
            resources.ApplyResources(this.radio_ExternalImages_DisplayAllUnsafeContent, "radio_ExternalImages_DisplayAllUnsafeContent");
            this.radio_ExternalImages_DisplayAllUnsafeContent.Name = "radio_ExternalImages_DisplayAllUnsafeContent";
            // 
            // btn_ExternalImages_Block_ManageWhitelist
            // 
            this.tableLayoutPanel33.SetColumnSpan(this.btn_ExternalImages_Block_ManageWhitelist, 2);
            resources.ApplyResources(this.btn_ExternalImages_Block_ManageWhitelist, "btn_ExternalImages_Block_ManageWhitelist");
            this.btn_ExternalImages_Block_ManageWhitelist.Name = "btn_ExternalImages_Block_ManageWhitelist";
            this.btn_ExternalImages_Block_ManageWhitelist.Click += new System.EventHandler(this.btn_ExternalImages_Block_ManageWhitelist_Click);
            // 
            // linkLabel_ExternalImages_MoreInfo
            // 
            resources.ApplyResources(this.linkLabel_ExternalImages_MoreInfo, "linkLabel_ExternalImages_MoreInfo");
            this.tableLayoutPanel33.SetColumnSpan(this.linkLabel_ExternalImages_MoreInfo, 2);
            this.linkLabel_ExternalImages_MoreInfo.Name = "linkLabel_ExternalImages_MoreInfo";
            this.linkLabel_ExternalImages_MoreInfo.TabStop = true;
            this.linkLabel_ExternalImages_MoreInfo.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_ExternalImages_MoreInfo_LinkClicked);
            // 
            // check_AvatarLookup_Enabled
            // 
            this.flowLayoutPanel_Avatars.SetFlowBreak(this.check_AvatarLookup_Enabled, true);
            resources.ApplyResources(this.check_AvatarLookup_Enabled, "check_AvatarLookup_Enabled");
            this.check_AvatarLookup_Enabled.Name = "check_AvatarLookup_Enabled";
            // 
            // check_Confirmations_AskComposeBeforeDownloadingExternalContent
            // 
            this.flowLayoutPanel_ExternalContentConfirmations.SetFlowBreak(this.check_Confirmations_AskComposeBeforeDownloadingExternalContent, true);
            resources.ApplyResources(this.check_Confirmations_AskComposeBeforeDownloadingExternalContent, "check_Confirmations_AskComposeBeforeDownloadingExternalContent");
            this.check_Confirmations_AskComposeBeforeDownloadingExternalContent.Name = "check_Confirmations_AskComposeBeforeDownloadingExternalContent";
            // 
            // group_EmailTracking
            // 
            resources.ApplyResources(this.group_EmailTracking, "group_EmailTracking");
            this.group_EmailTracking.BoxStyle = RenriVel.Common.UI.Controls.SeparatorBox.Style.Header;
            this.group_EmailTracking.Controls.Add(this.tableLayoutPanel_EmailTracking);
            this.group_EmailTracking.Name = "group_EmailTracking";
            // 
            // tableLayoutPanel_EmailTracking
            // 
            resources.ApplyResources(this.tableLayoutPanel_EmailTracking, "tableLayoutPanel_EmailTracking");
            this.tableLayoutPanel_EmailTracking.Controls.Add(this.radio_EmailTracking_AlwaysAsk, 0, 0);
            this.tableLayoutPanel_EmailTracking.Controls.Add(this.radio_EmailTracking_AlwaysBlock, 0, 1);
            this.tableLayoutPanel_EmailTracking.Controls.Add(this.radio_EmailTracking_AlwaysAllow, 0, 2);
            this.tableLayoutPanel_EmailTracking.Controls.Add(this.linkLabel_EmailTracking_MoreInfo, 0, 3);
            this.tableLayoutPanel_EmailTracking.Name = "tableLayoutPanel_EmailTracking";
            // 
            // radio_EmailTracking_AlwaysAsk
            // 
            this.radio_EmailTracking_AlwaysAsk.Group = "EmailTracking";
            resources.ApplyResources(this.radio_EmailTracking_AlwaysAsk, "radio_EmailTracking_AlwaysAsk");
            this.radio_EmailTracking_AlwaysAsk.Name = "radio_EmailTracking_AlwaysAsk";
            this.radio_EmailTracking_AlwaysAsk.CheckedChanged += new System.EventHandler(this.ValidateFeatureBlocked);
            // 
            // radio_EmailTracking_AlwaysBlock
            // 
            this.radio_EmailTracking_AlwaysBlock.Group = "EmailTracking";
            resources.ApplyResources(this.radio_EmailTracking_AlwaysBlock, "radio_EmailTracking_AlwaysBlock");
            this.radio_EmailTracking_AlwaysBlock.Name = "radio_EmailTracking_AlwaysBlock";
            this.radio_EmailTracking_AlwaysBlock.CheckedChanged += new System.EventHandler(this.ValidateFeatureBlocked);
            // 
            // radio_EmailTracking_AlwaysAllow
            // 
            this.radio_EmailTracking_AlwaysAllow.Group = "EmailTracking";
            resources.ApplyResources(this.radio_EmailTracking_AlwaysAllow, "radio_EmailTracking_AlwaysAllow");
            this.radio_EmailTracking_AlwaysAllow.Name = "radio_EmailTracking_AlwaysAllow";
            this.radio_EmailTracking_AlwaysAllow.CheckedChanged += new System.EventHandler(this.ValidateFeatureBlocked);
            // 
            // linkLabel_EmailTracking_MoreInfo
            // 
            resources.ApplyResources(this.linkLabel_EmailTracking_MoreInfo, "linkLabel_EmailTracking_MoreInfo");
            this.linkLabel_EmailTracking_MoreInfo.Name = "linkLabel_EmailTracking_MoreInfo";
            this.linkLabel_EmailTracking_MoreInfo.TabStop = true;
            this.linkLabel_EmailTracking_MoreInfo.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_EmailTracking_MoreInfo_LinkClicked);
            // 
            // group_ExternalContentConfirmations
            // 
            resources.ApplyResources(this.group_ExternalContentConfirmations, "group_ExternalContentConfirmations");
            this.group_ExternalContentConfirmations.BoxStyle = RenriVel.Common.UI.Controls.SeparatorBox.Style.Header;
            this.group_ExternalContentConfirmations.Controls.Add(this.flowLayoutPanel_ExternalContentConfirmations);
            this.group_ExternalContentConfirmations.Name = "group_ExternalContentConfirmations";
            // 
            // flowLayoutPanel_ExternalContentConfirmations
            // 
            resources.ApplyResources(this.flowLayoutPanel_ExternalContentConfirmations, "flowLayoutPanel_ExternalContentConfirmations");
            this.flowLayoutPanel_ExternalContentConfirmations.Controls.Add(this.check_Confirmations_AskComposeBeforeDownloadingExternalContent);
            this.flowLayoutPanel_ExternalContentConfirmations.Name = "flowLayoutPanel_ExternalContentConfirmations";
            // 
            // group_Avatars
            // 
            resources.ApplyResources(this.group_Avatars, "group_Avatars");
            this.group_Avatars.BoxStyle = RenriVel.Common.UI.Controls.SeparatorBox.Style.Header;
            this.group_Avatars.Controls.Add(this.flowLayoutPanel_Avatars);
            this.group_Avatars.Name = "group_Avatars";
            // 
            // flowLayoutPanel_Avatars
            // 
            resources.ApplyResources(this.flowLayoutPanel_Avatars, "flowLayoutPanel_Avatars");
            this.flowLayoutPanel_Avatars.Controls.Add(this.check_AvatarLookup_Enabled);
            this.flowLayoutPanel_Avatars.Name = "flowLayoutPanel_Avatars";
            // 
            // ControlSettingsPrivacy
            // 
            this.Controls.Add(this.group_EmailTracking);
            this.Controls.Add(this.group_ExternalContentConfirmations);
            this.Controls.Add(this.group_Avatars);
            this.Controls.Add(this.group_ExternalImages);
            this.Name = "ControlSettingsPrivacy";
            resources.ApplyResources(this, "$this");
            this.group_ExternalImages.ResumeLayout(false);
            this.group_ExternalImages.PerformLayout();
            this.tableLayoutPanel33.ResumeLayout(false);
            this.tableLayoutPanel33.PerformLayout();
            this.group_EmailTracking.ResumeLayout(false);
            this.group_EmailTracking.PerformLayout();
            this.tableLayoutPanel_EmailTracking.ResumeLayout(false);
            this.tableLayoutPanel_EmailTracking.PerformLayout();
            this.group_ExternalContentConfirmations.ResumeLayout(false);
            this.group_ExternalContentConfirmations.PerformLayout();
            this.flowLayoutPanel_ExternalContentConfirmations.ResumeLayout(false);
            this.flowLayoutPanel_ExternalContentConfirmations.PerformLayout();
            this.group_Avatars.ResumeLayout(false);
            this.group_Avatars.PerformLayout();
            this.flowLayoutPanel_Avatars.ResumeLayout(false);
            this.flowLayoutPanel_Avatars.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private RenriVel.Common.UI.Controls.SeparatorBox group_ExternalImages;
        private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel33;
        private RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton radio_ExternalImages_DisplayAllUnsafeContent;
        private RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton radio_ExternalImages_DisplayUnsafeContent;
        private RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton radio_ExternalImages_Block;
        private RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox check_ExternalImages_Block_Whitelist;
        private RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox check_ExternalImages_Block_ContactList;
        private RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox check_ExternalImages_Block_TrackingDetected;
        private RenriVel.Common.UI.Controls.ControlButton btn_ExternalImages_Block_ManageWhitelist;
        private RenriVel.Common.UI.Controls.LinkLabelEx linkLabel_ExternalImages_MoreInfo;
        private RenriVel.Common.UI.Controls.SeparatorBox group_EmailTracking;
        private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel_EmailTracking;
        private RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton radio_EmailTracking_AlwaysAsk;
        private RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton radio_EmailTracking_AlwaysBlock;
        private RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton radio_EmailTracking_AlwaysAllow;
        private RenriVel.Common.UI.Controls.LinkLabelEx linkLabel_EmailTracking_MoreInfo;
        private RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox check_Confirmations_AskComposeBeforeDownloadingExternalContent;
        private RenriVel.Common.UI.Controls.SeparatorBox group_ExternalContentConfirmations;
        private RenriVel.Common.UI.Controls.FlowLayoutPanelEx flowLayoutPanel_ExternalContentConfirmations;
        private RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox check_AvatarLookup_Enabled;
        private RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox check_ExternalImages_DisplayUnsafeContent_Whitelist;
        private RenriVel.Common.UI.Controls.SeparatorBox group_Avatars;
        private RenriVel.Common.UI.Controls.FlowLayoutPanelEx flowLayoutPanel_Avatars;
    }
}
