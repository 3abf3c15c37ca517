using RenriVel.Common.UI.Controls;
using RenriVel.UI.Controls;
using System.Windows.Forms;
using RenriVel.RestoreState;
using System.ComponentModel;

namespace RenriVel.UI.Forms
{
    partial class formCommunicationHistory
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private TableLayoutPanelEx tableLayoutPanel;
        private Common.UI.Controls.ControlToolStrip.ControlToolStripButton toolStripLookButtonShowMails;
        private Common.UI.Controls.ControlToolStrip.ControlToolStripButton toolStripLookButtonShowIM;
        private Common.UI.Controls.ControlToolStrip.ControlToolStripButton toolStripLookButtonShowOutgoing;
        private Common.UI.Controls.ControlToolStrip.ControlToolStripButton toolStripLookButtonShowIncoming;
        private Common.UI.Controls.LabelEx labelFilter;
        private FlowLayoutPanelEx flowLayoutPanelFilter;
        private Panel panelSplit;
        private Common.UI.Controls.ControlToolStrip.ControlToolStripButton toolStripLookButtonContactDetail;
        private RealPosition realPosition1;
        private RenriVel.UI.Controls.TextBox.ControlSearchTextBox textBoxFilter;
        private PictureBox pictureBoxAvatar;

        private UI.Controls.ControlCommunicationHistory controlCommunicationHistory;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(formCommunicationHistory));
            this.tableLayoutPanel = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.pictureBoxAvatar = new System.Windows.Forms.PictureBox();
            this.toolStripLookButtonContactDetail = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
            this.labelFilter = new RenriVel.Common.UI.Controls.LabelEx();
            this.textBoxFilter = new RenriVel.UI.Controls.TextBox.ControlSearchTextBox();
            this.flowLayoutPanelFilter = new RenriVel.Common.UI.Controls.FlowLayoutPanelEx();
            this.toolStripLookButtonShowIncoming = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
            this.toolStripLookButtonShowOutgoing = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
            this.toolStripLookButtonShowIM = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
            this.toolStripLookButtonShowMails = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
            this.panelSplit = new System.Windows.Forms.Panel();
            this.realPosition1 = new RenriVel.RestoreState.RealPosition(this.components);
            this.controlCommunicationHistory = new RenriVel.UI.Controls.ControlCommunicationHistory();
            this.tableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxAvatar)).BeginInit();
            this.flowLayoutPanelFilter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.realPosition1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
            this.tableLayoutPanel.Controls.Add(this.pictureBoxAvatar, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.toolStripLookButtonContactDetail, 1, 0);
            this.tableLayoutPanel.Controls.Add(this.labelFilter, 1, 1);
            this.tableLayoutPanel.Controls.Add(this.textBoxFilter, 2, 1);
            this.tableLayoutPanel.Controls.Add(this.flowLayoutPanelFilter, 3, 1);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            // 
            // pictureBoxAvatar
            // 
            resources.ApplyResources(this.pictureBoxAvatar, "pictureBoxAvatar");
            this.pictureBoxAvatar.Name = "pictureBoxAvatar";
            this.tableLayoutPanel.SetRowSpan(this.pictureBoxAvatar, 2);
            this.pictureBoxAvatar.TabStop = false;
            // 
            // toolStripLookButtonContactDetail
            // 
            this.tableLayoutPanel.SetColumnSpan(this.toolStripLookButtonContactDetail, 3);
            resources.ApplyResources(this.toolStripLookButtonContactDetail, "toolStripLookButtonContactDetail");
            this.toolStripLookButtonContactDetail.Name = "toolStripLookButtonContactDetail";
            this.toolStripLookButtonContactDetail.UseMnemonic = false;
            this.toolStripLookButtonContactDetail.Click += new System.EventHandler(this.toolStripLookButtonContactDetail_ButtonClicked);
            // 
            // labelFilter
            // 
            resources.ApplyResources(this.labelFilter, "labelFilter");
            this.labelFilter.Name = "labelFilter";
            // 
            // textBoxFilter
            // 
            resources.ApplyResources(this.textBoxFilter, "textBoxFilter");
            this.textBoxFilter.AutoSearch = true;
            this.textBoxFilter.AutoselectSuggestion = false;
            this.textBoxFilter.AllowSuggestions = false;
            this.textBoxFilter.DontShowContextMenuIfMouseOutOfPadding = true;
            this.textBoxFilter.Name = "textBoxFilter";
            this.textBoxFilter.SearchedItemType = RenriVel.Storage.Application.ItemType.None;
            this.textBoxFilter.ShowSearchIcon = false;
            this.textBoxFilter.FilterChanged += new System.EventHandler(this.textBoxFilter_FilterChanged);
            this.textBoxFilter.FilterClear += new System.EventHandler<RenriVel.UI.Controls.TextBox.ControlSearchTextBox.FilterClearEventArgs>(this.textBoxFilter_FilterClear);
            // 
            // flowLayoutPanelFilter
            // 
            resources.ApplyResources(this.flowLayoutPanelFilter, "flowLayoutPanelFilter");
            this.flowLayoutPanelFilter.Controls.Add(this.toolStripLookButtonShowIncoming);
            this.flowLayoutPanelFilter.Controls.Add(this.toolStripLookButtonShowOutgoing);
            this.flowLayoutPanelFilter.Controls.Add(this.toolStripLookButtonShowIM);
            this.flowLayoutPanelFilter.Controls.Add(this.toolStripLookButtonShowMails);
            this.flowLayoutPanelFilter.Name = "flowLayoutPanelFilter";
            // 
            // toolStripLookButtonShowIncoming
            // 
            this.toolStripLookButtonShowIncoming.CheckOnClick = true;
            this.toolStripLookButtonShowIncoming.ImageList.AddImage(Resources_MultiResImages.Down_16, RenriVel.Common.UI.ImageList.ImageListSize.Size16x16);
            this.toolStripLookButtonShowIncoming.ImageList.AddImage(Resources_MultiResImages.Down_20, RenriVel.Common.UI.ImageList.ImageListSize.Size20x20);
            this.toolStripLookButtonShowIncoming.ImageList.AddImage(Resources_MultiResImages.Down_24, RenriVel.Common.UI.ImageList.ImageListSize.Size24x24);
            this.toolStripLookButtonShowIncoming.ImageList.AddImage(Resources_MultiResImages.Down_32, RenriVel.Common.UI.ImageList.ImageListSize.Size32x32);
            this.toolStripLookButtonShowIncoming.ImageList.AddImage(Resources_MultiResImages.Down_48, RenriVel.Common.UI.ImageList.ImageListSize.Size48x48);
            this.toolStripLookButtonShowIncoming.ImageList.AddImage(Resources_MultiResImages.Down_64, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);
            this.toolStripLookButtonShowIncoming.ImageList.AddImage(Resources_MultiResImages.Down_128, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
            resources.ApplyResources(this.toolStripLookButtonShowIncoming, "toolStripLookButtonShowIncoming");
            this.toolStripLookButtonShowIncoming.Name = "toolStripLookButtonShowIncoming";
            this.toolStripLookButtonShowIncoming.Style = RenriVel.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
            this.toolStripLookButtonShowIncoming.Click += new System.EventHandler(this.toolStripLookButtonShowIncoming_ButtonClicked);
            // 
            // toolStripLookButtonShowOutgoing
            // 
            this.toolStripLookButtonShowOutgoing.CheckOnClick = true;
            this.toolStripLookButtonShowOutgoing.ImageList.AddImage(Resources_MultiResImages.Up_16, RenriVel.Common.UI.ImageList.ImageListSize.Size16x16);
            this.toolStripLookButtonShowOutgoing.ImageList.AddImage(Resources_MultiResImages.Up_20, RenriVel.Common.UI.ImageList.ImageListSize.Size20x20);
            this.toolStripLookButtonShowOutgoing.ImageList.AddImage(Resources_MultiResImages.Up_24, RenriVel.Common.UI.ImageList.ImageListSize.Size24x24);
            this.toolStripLookButtonShowOutgoing.ImageList.AddImage(Resources_MultiResImages.Up_32, RenriVel.Common.UI.ImageList.ImageListSize.Size32x32);
            this.toolStripLookButtonShowOutgoing.ImageList.AddImage(Resources_MultiResImages.Up_48, RenriVel.Common.UI.ImageList.ImageListSize.Size48x48);
            this.toolStripLookButtonShowOutgoing.ImageList.AddImage(Resources_MultiResImages.Up_64, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);
            this.toolStripLookButtonShowOutgoing.ImageList.AddImage(Resources_MultiResImages.Up_128, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
            resources.ApplyResources(this.toolStripLookButtonShowOutgoing, "toolStripLookButtonShowOutgoing");
            this.toolStripLookButtonShowOutgoing.Name = "toolStripLookButtonShowOutgoing";
            this.toolStripLookButtonShowOutgoing.Style = RenriVel.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
            this.toolStripLookButtonShowOutgoing.Click += new System.EventHandler(this.toolStripLookButtonShowOutgoing_ButtonClicked);
            // 
            // toolStripLookButtonShowIM
            // 
            this.toolStripLookButtonShowIM.CheckOnClick = true;
            this.toolStripLookButtonShowIM.ImageList.AddImage(Resources_MultiResImages.Chat_16, RenriVel.Common.UI.ImageList.ImageListSize.Size16x16);
            this.toolStripLookButtonShowIM.ImageList.AddImage(Resources_MultiResImages.Chat_20, RenriVel.Common.UI.ImageList.ImageListSize.Size20x20);
            this.toolStripLookButtonShowIM.ImageList.AddImage(Resources_MultiResImages.Chat_24, RenriVel.Common.UI.ImageList.ImageListSize.Size24x24);
            this.toolStripLookButtonShowIM.ImageList.AddImage(Resources_MultiResImages.Chat_32, RenriVel.Common.UI.ImageList.ImageListSize.Size32x32);
            this.toolStripLookButtonShowIM.ImageList.AddImage(Resources_MultiResImages.Chat_48, RenriVel.Common.UI.ImageList.ImageListSize.Size48x48);
            this.toolStripLookButtonShowIM.ImageList.AddImage(Resources_MultiResImages.Chat_64, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);
            this.toolStripLookButtonShowIM.ImageList.AddImage(Resources_MultiResImages.Chat_128, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
            resources.ApplyResources(this.toolStripLookButtonShowIM, "toolStripLookButtonShowIM");
            this.toolStripLookButtonShowIM.Name = "toolStripLookButtonShowIM";
            this.toolStripLookButtonShowIM.Style = RenriVel.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
            this.toolStripLookButtonShowIM.Click += new System.EventHandler(this.toolStripLookButtonShowIM_ButtonClicked);
            // 
            // toolStripLookButtonShowMails
            // 
            this.toolStripLookButtonShowMails.CheckOnClick = true;
            this.toolStripLookButtonShowMails.ImageList.AddImage(Resources_MultiResImages.Mail_16, RenriVel.Common.UI.ImageList.ImageListSize.Size16x16);
            this.toolStripLookButtonShowMails.ImageList.AddImage(Resources_MultiResImages.Mail_20, RenriVel.Common.UI.ImageList.ImageListSize.Size20x20);
            this.toolStripLookButtonShowMails.ImageList.AddImage(Resources_MultiResImages.Mail_24, RenriVel.Common.UI.ImageList.ImageListSize.Size24x24);
            this.toolStripLookButtonShowMails.ImageList.AddImage(Resources_MultiResImages.Mail_32, RenriVel.Common.UI.ImageList.ImageListSize.Size32x32);
            this.toolStripLookButtonShowMails.ImageList.AddImage(Resources_MultiResImages.Mail_48, RenriVel.Common.UI.ImageList.ImageListSize.Size48x48);
            this.toolStripLookButtonShowMails.ImageList.AddImage(Resources_MultiResImages.Mail_64, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);
            this.toolStripLookButtonShowMails.ImageList.AddImage(Resources_MultiResImages.Mail_128, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
            resources.ApplyResources(this.toolStripLookButtonShowMails, "toolStripLookButtonShowMails");
            this.toolStripLookButtonShowMails.Name = "toolStripLookButtonShowMails";
            this.toolStripLookButtonShowMails.Style = RenriVel.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
            this.toolStripLookButtonShowMails.Click += new System.EventHandler(this.toolStripLookButtonShowMails_ButtonClicked);
            // 
            // panelSplit
            // 
            this.panelSplit.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            resources.ApplyResources(this.panelSplit, "panelSplit");
            this.panelSplit.Name = "panelSplit";
            // 
            // realPosition1
            // 
            this.realPosition1.Parent = this;
            this.realPosition1.SettingsPath = "formCommunicationHistory";
            // 
            // controlCommunicationHistory
            // 
            resources.ApplyResources(this.controlCommunicationHistory, "controlCommunicationHistory");
            this.controlCommunicationHistory.Name = "controlCommunicationHistory";
            // 
            // formCommunicationHistory
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.controlCommunicationHistory);
            this.Controls.Add(this.panelSplit);
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "formCommunicationHistory";
            this.realPosition1.SetRestoreLocation(this, true);
            this.ShowIcon = false;
            this.Load += new System.EventHandler(this.formCommunicationHistory_Load);
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxAvatar)).EndInit();
            this.flowLayoutPanelFilter.ResumeLayout(false);
            this.flowLayoutPanelFilter.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.realPosition1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
