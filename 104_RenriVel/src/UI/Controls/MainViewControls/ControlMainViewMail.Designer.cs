namespace RenriVel.UI.Controls.MainViewControls
{
    using System.Collections.Immutable;
    using System.Windows.Forms;
    using RenriVel.Common.UI.Controls.ControlToolStrip;
    using RenriVel.Common.UI.Themes;
    using RenriVel.Storage.Application;
    using RenriVel.Storage.Application.Mail;
    using RenriVel.UI.Forms;
    using RenriVel.UI.Mail.Classification;

    partial class ControlMainViewMail
    {
        private System.ComponentModel.IContainer components = null;

        private RenriVel.UI.Controls.ControlMessageDetail.ControlMailDetail controlMessageDetail;
        private RenriVel.Common.UI.Controls.SplitterEx.SlimSplitter splitterMail;
        private RenriVel.Common.UI.Controls.AutomationViewPanel panelMessages;
        private RenriVel.UI.Mail.Classification.ControlToolStripUnderlinedClassificationButton stripButton_Classification_All;
        private RenriVel.UI.Mail.Classification.ControlToolStripUnderlinedClassificationButton stripButton_Classification_Primary;
        private RenriVel.UI.Mail.Classification.ControlToolStripUnderlinedClassificationButton stripButton_Classification_Promotions;
        private RenriVel.UI.Mail.Classification.ControlToolStripUnderlinedClassificationButton stripButton_Classification_Social;
        private RenriVel.UI.Mail.Classification.ControlToolStripUnderlinedClassificationButton stripButton_Classification_Updates;
        private RenriVel.UI.Mail.Classification.ControlToolStripUnderlinedClassificationButton stripButton_Classification_Forums;
        private RenriVel.UI.Mail.Classification.ControlToolStripUnderlinedClassificationButton stripButton_Classification_Others;
        private controlMessagesContainer controlMessages;
        private ControlFilterAndFolderHeader filterAndFolderHeader;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlMainViewMail));
            this.stripButton_Classification_All = new RenriVel.UI.Mail.Classification.ControlToolStripUnderlinedClassificationButton();
            this.stripButton_Classification_Primary = new RenriVel.UI.Mail.Classification.ControlToolStripUnderlinedClassificationButton();
            this.stripButton_Classification_Promotions = new RenriVel.UI.Mail.Classification.ControlToolStripUnderlinedClassificationButton();
            this.stripButton_Classification_Social = new RenriVel.UI.Mail.Classification.ControlToolStripUnderlinedClassificationButton();
            this.stripButton_Classification_Updates = new RenriVel.UI.Mail.Classification.ControlToolStripUnderlinedClassificationButton();
            this.stripButton_Classification_Forums = new RenriVel.UI.Mail.Classification.ControlToolStripUnderlinedClassificationButton();
            this.stripButton_Classification_Others = new RenriVel.UI.Mail.Classification.ControlToolStripUnderlinedClassificationButton();
            this.controlMessageDetail = new RenriVel.UI.Controls.ControlMessageDetail.ControlMailDetail();
            this.splitterMail = new RenriVel.Common.UI.Controls.SplitterEx.SlimSplitter();
            this.panelMessages = new RenriVel.Common.UI.Controls.AutomationViewPanel();
            this.controlMessages = new RenriVel.UI.Controls.MainViewControls.controlMessagesContainer();
            this.filterAndFolderHeader = new RenriVel.UI.Controls.ControlFilterAndFolderHeader();
            this.panelMessages.SuspendLayout();
            this.filterAndFolderHeader.SuspendLayout();
            this.SuspendLayout();
            //
            // stripButton_Classification_All
            //
            this.stripButton_Classification_All.AllowRoundedCorners = false;
            resources.ApplyResources(this.stripButton_Classification_All, "stripButton_Classification_All");
            this.stripButton_Classification_All.FocusRingPadding = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this.stripButton_Classification_All.Name = "stripButton_Classification_All";
            this.stripButton_Classification_All.PreviewMode = false;
            this.stripButton_Classification_All.Style = RenriVel.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
            //
            // stripButton_Classification_Primary
            //
            this.stripButton_Classification_Primary.AllowRoundedCorners = false;
            resources.ApplyResources(this.stripButton_Classification_Primary, "stripButton_Classification_Primary");
            this.stripButton_Classification_Primary.FocusRingPadding = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this.stripButton_Classification_Primary.Name = "stripButton_Classification_Primary";
            this.stripButton_Classification_Primary.PreviewMode = false;
            this.stripButton_Classification_Primary.Style = RenriVel.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
            //
            // stripButton_Classification_Promotions
            //
            this.stripButton_Classification_Promotions.AllowRoundedCorners = false;
            resources.ApplyResources(this.stripButton_Classification_Promotions, "stripButton_Classification_Promotions");
            this.stripButton_Classification_Promotions.FocusRingPadding = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this.stripButton_Classification_Promotions.Name = "stripButton_Classification_Promotions";
            this.stripButton_Classification_Promotions.PreviewMode = false;
            this.stripButton_Classification_Promotions.Style = RenriVel.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
            //
            // stripButton_Classification_Social
            //
            this.stripButton_Classification_Social.AllowRoundedCorners = false;
            resources.ApplyResources(this.stripButton_Classification_Social, "stripButton_Classification_Social");
            this.stripButton_Classification_Social.FocusRingPadding = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this.stripButton_Classification_Social.Name = "stripButton_Classification_Social";
            this.stripButton_Classification_Social.PreviewMode = false;
            this.stripButton_Classification_Social.Style = RenriVel.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
            //
            // stripButton_Classification_Updates
            //
            this.stripButton_Classification_Updates.AllowRoundedCorners = false;
            resources.ApplyResources(this.stripButton_Classification_Updates, "stripButton_Classification_Updates");
            this.stripButton_Classification_Updates.FocusRingPadding = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this.stripButton_Classification_Updates.Name = "stripButton_Classification_Updates";
            this.stripButton_Classification_Updates.PreviewMode = false;
            this.stripButton_Classification_Updates.Style = RenriVel.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
            //
            // stripButton_Classification_Forums
            //
            this.stripButton_Classification_Forums.AllowRoundedCorners = false;
            resources.ApplyResources(this.stripButton_Classification_Forums, "stripButton_Classification_Forums");
            this.stripButton_Classification_Forums.FocusRingPadding = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this.stripButton_Classification_Forums.Name = "stripButton_Classification_Forums";
            this.stripButton_Classification_Forums.PreviewMode = false;
            this.stripButton_Classification_Forums.Style = RenriVel.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
            //
            // stripButton_Classification_Others
            //
            this.stripButton_Classification_Others.AllowRoundedCorners = false;
            resources.ApplyResources(this.stripButton_Classification_Others, "stripButton_Classification_Others");
            this.stripButton_Classification_Others.FocusRingPadding = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this.stripButton_Classification_Others.Name = "stripButton_Classification_Others";
            this.stripButton_Classification_Others.PreviewMode = false;
            this.stripButton_Classification_Others.Style = RenriVel.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
            //
            // controlMessageDetail
            //
            this.controlMessageDetail.AutoMarkAsRead = true;
            resources.ApplyResources(this.controlMessageDetail, "controlMessageDetail");
            this.controlMessageDetail.ExpandUnread = false;
            this.controlMessageDetail.HeaderRightPadding = 12;
            this.controlMessageDetail.IsSeparateWindow = false;
            this.controlMessageDetail.LeftPadding = 16;
            this.controlMessageDetail.Name = "controlMessageDetail";
            this.controlMessageDetail.ShowHeader = false;
            this.controlMessageDetail.ShowInAutomationControlView = false;
            this.controlMessageDetail.ZoomChanged += this.controlMessageDetail_ZoomChanged;
            //
            // splitterMail
            //
            resources.ApplyResources(this.splitterMail, "splitterMail");
            this.splitterMail.Name = "splitterMail";
            this.splitterMail.TabStop = false;
            //
            // panelMessages
            //
            this.panelMessages.Controls.Add(this.controlMessages);
            this.panelMessages.Controls.Add(this.filterAndFolderHeader);
            resources.ApplyResources(this.panelMessages, "panelMessages");
            this.panelMessages.Name = "panelMessages";
            this.panelMessages.Paint += this.tableLayoutMessages_Paint;
            //
            // controlMessages
            //
            this.controlMessages.AllowDrop = true;
            this.controlMessages.AllowFlagUndo = false;
            this.controlMessages.BoundMessageDetail = this.controlMessageDetail;
            resources.ApplyResources(this.controlMessages, "controlMessages");
            this.controlMessages.ForceMailView = false;
            this.controlMessages.HandleShortcuts = false;
            this.controlMessages.Name = "controlMessages";
            this.controlMessages.ShowInAutomationControlView = false;
            this.controlMessages.ItemsCountChanged += this.controlMessages_ItemsCountChanged;
            //
            // filterAndFolderHeader
            //
            this.filterAndFolderHeader.Controls.Add(this.stripButton_Classification_All);
            this.filterAndFolderHeader.Controls.Add(this.stripButton_Classification_Primary);
            this.filterAndFolderHeader.Controls.Add(this.stripButton_Classification_Promotions);
            this.filterAndFolderHeader.Controls.Add(this.stripButton_Classification_Social);
            this.filterAndFolderHeader.Controls.Add(this.stripButton_Classification_Updates);
            this.filterAndFolderHeader.Controls.Add(this.stripButton_Classification_Forums);
            this.filterAndFolderHeader.Controls.Add(this.stripButton_Classification_Others);
            resources.ApplyResources(this.filterAndFolderHeader, "filterAndFolderHeader");
            this.filterAndFolderHeader.Name = "filterAndFolderHeader";
            //
            // $this
            //
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.splitterMail);
            this.Controls.Add(this.controlMessageDetail);
            this.Controls.Add(this.panelMessages);
            this.Name = "ControlMainViewMail";
            this.panelMessages.ResumeLayout(false);
            this.filterAndFolderHeader.ResumeLayout(false);
            this.filterAndFolderHeader.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
