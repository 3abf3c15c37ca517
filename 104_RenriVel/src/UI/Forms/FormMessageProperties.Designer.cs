namespace RenriVel.UI.Forms
{
    partial class FormMessageProperties
    {
        private System.ComponentModel.IContainer components = null;
        private Common.UI.Controls.RightAlignedLabel labelUnreadCount;
        private Common.UI.Controls.RightAlignedLabel labelMessagesCount;
        private Common.UI.Controls.FlowLayoutPanelEx flowLayoutPanelButtons;
        private Common.UI.Controls.ControlButton buttonClose;
        private Common.UI.Controls.ControlPanelSwitcher.ControlPanelTabSwitcher tabSwitcher;
        private Common.UI.Controls.ControlPanelSwitcher.SwitchPanel tabGeneral;
        private Common.UI.Controls.ControlPanelSwitcher.SwitchPanel tabRepair;
        private Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel1;
        private Common.UI.Controls.LabelEx repairLabel;
        private Common.UI.Controls.ControlButton repairButton;
        private Common.UI.Controls.TableLayoutPanelEx tablePanel_General;
        private Common.UI.Controls.RightAlignedLabel labelSubject;
        private Common.UI.Controls.SelectableLabel textSubject;
        private Common.UI.Controls.RightAlignedLabel labelFrom;
        private Common.UI.Controls.SelectableLabel textFrom;
        private Common.UI.Controls.RightAlignedLabel labelReceived;
        private Common.UI.Controls.SelectableLabel textReceived;
        private Common.UI.Controls.RightAlignedLabel labelSent;
        private Common.UI.Controls.SelectableLabel textSent;
        private Common.UI.Controls.RightAlignedLabel labelSize;
        private Common.UI.Controls.SelectableLabel textSize;
        private Common.UI.Controls.RightAlignedLabel labelFolder;
        private Common.UI.Controls.SelectableLabel textFolder;
        private Common.UI.Controls.RightAlignedLabel labelAccount;
        private Common.UI.Controls.SelectableLabel textAccount;
        private Common.UI.Controls.RightAlignedLabel labelUid;
        private Common.UI.Controls.SelectableLabel textUid;
        private Common.UI.Controls.RightAlignedLabel labelModSeq;
        private Common.UI.Controls.SelectableLabel textModSeq;
        private Common.UI.Controls.LabelEx onlineWarningLabel;
        private Common.UI.Controls.SelectableLabel textClassification;
        private Common.UI.Controls.RightAlignedLabel labelClassification;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMessageProperties));
            this.labelUnreadCount = new RenriVel.Common.UI.Controls.RightAlignedLabel();
            this.labelMessagesCount = new RenriVel.Common.UI.Controls.RightAlignedLabel();
            this.flowLayoutPanelButtons = new RenriVel.Common.UI.Controls.FlowLayoutPanelEx();
            this.buttonClose = new RenriVel.Common.UI.Controls.ControlButton();
            this.tabSwitcher = new RenriVel.Common.UI.Controls.ControlPanelSwitcher.ControlPanelTabSwitcher();
            this.tabGeneral = new RenriVel.Common.UI.Controls.ControlPanelSwitcher.SwitchPanel();
            this.tablePanel_General = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.labelSubject = new RenriVel.Common.UI.Controls.RightAlignedLabel();
            this.textSubject = new RenriVel.Common.UI.Controls.SelectableLabel();
            this.labelFrom = new RenriVel.Common.UI.Controls.RightAlignedLabel();
            this.textFrom = new RenriVel.Common.UI.Controls.SelectableLabel();
            this.labelReceived = new RenriVel.Common.UI.Controls.RightAlignedLabel();
            this.textReceived = new RenriVel.Common.UI.Controls.SelectableLabel();
            this.labelSent = new RenriVel.Common.UI.Controls.RightAlignedLabel();
            this.textSent = new RenriVel.Common.UI.Controls.SelectableLabel();
            this.labelSize = new RenriVel.Common.UI.Controls.RightAlignedLabel();
            this.textSize = new RenriVel.Common.UI.Controls.SelectableLabel();
            this.labelFolder = new RenriVel.Common.UI.Controls.RightAlignedLabel();
            this.textFolder = new RenriVel.Common.UI.Controls.SelectableLabel();
            this.labelAccount = new RenriVel.Common.UI.Controls.RightAlignedLabel();
            this.textAccount = new RenriVel.Common.UI.Controls.SelectableLabel();
            this.labelUid = new RenriVel.Common.UI.Controls.RightAlignedLabel();
            this.textUid = new RenriVel.Common.UI.Controls.SelectableLabel();
            this.labelModSeq = new RenriVel.Common.UI.Controls.RightAlignedLabel();
            this.textModSeq = new RenriVel.Common.UI.Controls.SelectableLabel();
            this.tabRepair = new RenriVel.Common.UI.Controls.ControlPanelSwitcher.SwitchPanel();
            this.tableLayoutPanel1 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.repairLabel = new RenriVel.Common.UI.Controls.LabelEx();
            this.onlineWarningLabel = new RenriVel.Common.UI.Controls.LabelEx();
            this.repairButton = new RenriVel.Common.UI.Controls.ControlButton();
            this.labelClassification = new RenriVel.Common.UI.Controls.RightAlignedLabel();
            this.textClassification = new RenriVel.Common.UI.Controls.SelectableLabel();
            this.flowLayoutPanelButtons.SuspendLayout();
            this.tabSwitcher.SuspendLayout();
            this.tabGeneral.SuspendLayout();
            this.tablePanel_General.SuspendLayout();
            this.tabRepair.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // labelUnreadCount
            // 
            resources.ApplyResources(this.labelUnreadCount, "labelUnreadCount");
            this.labelUnreadCount.Name = "labelUnreadCount";
            // 
            // labelMessagesCount
            // 
            resources.ApplyResources(this.labelMessagesCount, "labelMessagesCount");
            this.labelMessagesCount.Name = "labelMessagesCount";
            // 
            // flowLayoutPanelButtons
            // 
            resources.ApplyResources(this.flowLayoutPanelButtons, "flowLayoutPanelButtons");
            this.flowLayoutPanelButtons.Controls.Add(this.buttonClose);
            this.flowLayoutPanelButtons.Name = "flowLayoutPanelButtons";
            // 
            // buttonClose
            // 
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // tabSwitcher
            // 
            this.tabSwitcher.Controls.Add(this.tabGeneral);
            this.tabSwitcher.Controls.Add(this.tabRepair);
            resources.ApplyResources(this.tabSwitcher, "tabSwitcher");
            this.tabSwitcher.Name = "tabSwitcher";
            this.tabSwitcher.TabDisplayStyle = RenriVel.Common.UI.Controls.ControlPanelSwitcher.TabDisplayStyle.DropDown;
            this.tabSwitcher.TabSize = new System.Drawing.Size(0, 0);
            // 
            // tabGeneral
            // 
            resources.ApplyResources(this.tabGeneral, "tabGeneral");
            this.tabGeneral.Controls.Add(this.tablePanel_General);
            this.tabGeneral.Name = "tabGeneral";
            this.tabGeneral.TabStop = true;
            // 
            // tablePanel_General
            // 
            resources.ApplyResources(this.tablePanel_General, "tablePanel_General");
            this.tablePanel_General.Controls.Add(this.labelSubject, 0, 0);
            this.tablePanel_General.Controls.Add(this.textSubject, 1, 0);
            this.tablePanel_General.Controls.Add(this.labelFrom, 0, 1);
            this.tablePanel_General.Controls.Add(this.textFrom, 1, 1);
            this.tablePanel_General.Controls.Add(this.labelReceived, 0, 2);
            this.tablePanel_General.Controls.Add(this.textReceived, 1, 2);
            this.tablePanel_General.Controls.Add(this.labelSent, 0, 3);
            this.tablePanel_General.Controls.Add(this.textSent, 1, 3);
            this.tablePanel_General.Controls.Add(this.labelSize, 0, 4);
            this.tablePanel_General.Controls.Add(this.textSize, 1, 4);
            this.tablePanel_General.Controls.Add(this.labelFolder, 0, 5);
            this.tablePanel_General.Controls.Add(this.textFolder, 1, 5);
            this.tablePanel_General.Controls.Add(this.labelAccount, 0, 6);
            this.tablePanel_General.Controls.Add(this.textAccount, 1, 6);
            this.tablePanel_General.Controls.Add(this.labelUid, 0, 7);
            this.tablePanel_General.Controls.Add(this.textUid, 1, 7);
            this.tablePanel_General.Controls.Add(this.labelModSeq, 0, 8);
            this.tablePanel_General.Controls.Add(this.textModSeq, 1, 8);
            this.tablePanel_General.Controls.Add(this.labelClassification, 0, 9);
            this.tablePanel_General.Controls.Add(this.textClassification, 1, 9);
            this.tablePanel_General.Name = "tablePanel_General";
            // 
            // labelSubject
            // 
            resources.ApplyResources(this.labelSubject, "labelSubject");
            this.labelSubject.Name = "labelSubject";
            // 
            // textSubject
            // 
            this.textSubject.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.textSubject, "textSubject");
            this.textSubject.Name = "textSubject";
            this.textSubject.UseMnemonic = false;
            // 
            // labelFrom
            // 
            resources.ApplyResources(this.labelFrom, "labelFrom");
            this.labelFrom.Name = "labelFrom";
            // 
            // textFrom
            // 
            this.textFrom.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.textFrom, "textFrom");
            this.textFrom.Name = "textFrom";
            this.textFrom.UseMnemonic = false;
            // 
            // labelReceived
            // 
            resources.ApplyResources(this.labelReceived, "labelReceived");
            this.labelReceived.Name = "labelReceived";
            // 
            // textReceived
            // 
            this.textReceived.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.textReceived, "textReceived");
            this.textReceived.Name = "textReceived";
            this.textReceived.UseMnemonic = false;
            // 
            // labelSent
            // 
            resources.ApplyResources(this.labelSent, "labelSent");
            this.labelSent.Name = "labelSent";
            // 
            // textSent
            // 
            this.textSent.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.textSent, "textSent");
            this.textSent.Name = "textSent";
            this.textSent.UseMnemonic = false;
            // 
            // labelSize
            // 
            resources.ApplyResources(this.labelSize, "labelSize");
            this.labelSize.Name = "labelSize";
            // 
            // textSize
            // 
            this.textSize.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.textSize, "textSize");
            this.textSize.Name = "textSize";
            this.textSize.UseMnemonic = false;
            // 
            // labelFolder
            // 
            resources.ApplyResources(this.labelFolder, "labelFolder");
            this.labelFolder.Name = "labelFolder";
            // 
            // textFolder
            // 
            this.textFolder.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.textFolder, "textFolder");
            this.textFolder.Name = "textFolder";
            this.textFolder.UseMnemonic = false;
            // 
            // labelAccount
            // 
            resources.ApplyResources(this.labelAccount, "labelAccount");
            this.labelAccount.Name = "labelAccount";
            // 
            // textAccount
            // 
            this.textAccount.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.textAccount, "textAccount");
            this.textAccount.Name = "textAccount";
            this.textAccount.UseMnemonic = false;
            // 
            // labelUid
            // 
            resources.ApplyResources(this.labelUid, "labelUid");
            this.labelUid.Name = "labelUid";
            // 
            // textUid
            // 
            this.textUid.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.textUid, "textUid");
            this.textUid.Name = "textUid";
            this.textUid.UseMnemonic = false;
            // 
            // labelModSeq
            // 
            resources.ApplyResources(this.labelModSeq, "labelModSeq");
            this.labelModSeq.Name = "labelModSeq";
            // 
            // textModSeq
            // 
            this.textModSeq.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.textModSeq, "textModSeq");
            this.textModSeq.Name = "textModSeq";
            this.textModSeq.UseMnemonic = false;
            // 
            // tabRepair
            // 
            resources.ApplyResources(this.tabRepair, "tabRepair");
            this.tabRepair.Controls.Add(this.tableLayoutPanel1);
            this.tabRepair.Name = "tabRepair";
            this.tabRepair.TabStop = true;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.repairLabel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.onlineWarningLabel, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.repairButton, 0, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // repairLabel
            // 
            resources.ApplyResources(this.repairLabel, "repairLabel");
            this.repairLabel.Name = "repairLabel";
            // 
            // onlineWarningLabel
            // 
            resources.ApplyResources(this.onlineWarningLabel, "onlineWarningLabel");
            this.onlineWarningLabel.ForeColor = System.Drawing.Color.Red;
            this.onlineWarningLabel.Name = "onlineWarningLabel";
            // 
            // repairButton
            // 
            resources.ApplyResources(this.repairButton, "repairButton");
            this.repairButton.Name = "repairButton";
            this.repairButton.Click += new System.EventHandler(this.repairButton_Click);
            // 
            // labelClassification
            // 
            resources.ApplyResources(this.labelClassification, "labelClassification");
            this.labelClassification.Name = "labelClassification";
            // 
            // textClassification
            // 
            this.textClassification.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.textClassification, "textClassification");
            this.textClassification.Name = "textClassification";
            this.textClassification.UseMnemonic = false;
            // 
            // FormMessageProperties
            // 
            this.AcceptButton = this.buttonClose;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.buttonClose;
            this.Controls.Add(this.tabSwitcher);
            this.Controls.Add(this.flowLayoutPanelButtons);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormMessageProperties";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.FormMessageProperties_Paint);
            this.flowLayoutPanelButtons.ResumeLayout(false);
            this.flowLayoutPanelButtons.PerformLayout();
            this.tabSwitcher.ResumeLayout(false);
            this.tabGeneral.ResumeLayout(false);
            this.tabGeneral.PerformLayout();
            this.tablePanel_General.ResumeLayout(false);
            this.tablePanel_General.PerformLayout();
            this.tabRepair.ResumeLayout(false);
            this.tabRepair.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
