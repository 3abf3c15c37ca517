namespace RenriVel.UI.Controls.DetailControls
{
    partial class ControlBalloonDetailMember
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlBalloonDetailMember));
            this.borderPanelAvatar = new BorderPanel();
            this.labelLocalTimeTitle = new RenriVel.Common.UI.Controls.RightAlignedLabel();
            this.labelEmailTitle = new RenriVel.Common.UI.Controls.RightAlignedLabel();
            this.labelMobileTitle = new RenriVel.Common.UI.Controls.RightAlignedLabel();
            this.labelStatus = new RenriVel.Common.UI.Controls.LabelEx();
            this.labelLocalTime = new RenriVel.Common.UI.Controls.LabelEx();
            this.labelEmail = new RenriVel.Common.UI.Controls.LabelEx();
            this.labelMobile = new RenriVel.Common.UI.Controls.LabelEx();
            this.tableLayoutPanelExMain = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.tableLayoutPanelEx2 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.labelContactName = new RenriVel.Common.UI.Controls.SingleLineLabel();
            this.pictureBoxStatus = new RenriVel.Common.UI.Controls.PictureBoxEx();
            this.pictureBoxEmoji = new RenriVel.Common.UI.Controls.PictureBoxEx();
            this.labelStatusText = new RenriVel.Common.UI.Controls.LabelEx();
            this.tableLayoutPanelEx3 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.buttonCopyEmail = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
            this.buttonCopyMobile = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
            this.slimSplitter1 = new RenriVel.Common.UI.Controls.SplitterEx.SlimSplitter();
            this.tableLayoutPanelExMain.SuspendLayout();
            this.tableLayoutPanelEx2.SuspendLayout();
            this.tableLayoutPanelEx3.SuspendLayout();
            this.SuspendLayout();
            // 
            // borderPanelAvatar
            // 
            resources.ApplyResources(this.borderPanelAvatar, "borderPanelAvatar");
            this.borderPanelAvatar.Name = "borderPanelAvatar";
            this.tableLayoutPanelEx2.SetRowSpan(this.borderPanelAvatar, 3);
            // 
            // labelLocalTimeTitle
            // 
            resources.ApplyResources(this.labelLocalTimeTitle, "labelLocalTimeTitle");
            this.labelLocalTimeTitle.Name = "labelLocalTimeTitle";
            // 
            // labelEmailTitle
            // 
            resources.ApplyResources(this.labelEmailTitle, "labelEmailTitle");
            this.labelEmailTitle.Name = "labelEmailTitle";
            // 
            // labelMobileTitle
            // 
            resources.ApplyResources(this.labelMobileTitle, "labelMobileTitle");
            this.labelMobileTitle.Name = "labelMobileTitle";
            // 
            // labelStatus
            // 
            resources.ApplyResources(this.labelStatus, "labelStatus");
            this.labelStatus.Name = "labelStatus";
            // 
            // labelLocalTime
            // 
            resources.ApplyResources(this.labelLocalTime, "labelLocalTime");
            this.labelLocalTime.Name = "labelLocalTime";
            // 
            // labelEmail
            // 
            resources.ApplyResources(this.labelEmail, "labelEmail");
            this.labelEmail.Name = "labelEmail";
            // 
            // labelMobile
            // 
            resources.ApplyResources(this.labelMobile, "labelMobile");
            this.labelMobile.Name = "labelMobile";
            // 
            // tableLayoutPanelExMain
            // 
            resources.ApplyResources(this.tableLayoutPanelExMain, "tableLayoutPanelExMain");
            this.tableLayoutPanelExMain.Controls.Add(this.tableLayoutPanelEx2, 0, 0);
            this.tableLayoutPanelExMain.Controls.Add(this.tableLayoutPanelEx3, 0, 2);
            this.tableLayoutPanelExMain.Controls.Add(this.slimSplitter1, 0, 1);
            this.tableLayoutPanelExMain.Name = "tableLayoutPanelExMain";
            // 
            // tableLayoutPanelEx2
            // 
            resources.ApplyResources(this.tableLayoutPanelEx2, "tableLayoutPanelEx2");
            this.tableLayoutPanelEx2.Controls.Add(this.borderPanelAvatar, 0, 0);
            this.tableLayoutPanelEx2.Controls.Add(this.labelStatus, 2, 1);
            this.tableLayoutPanelEx2.Controls.Add(this.labelContactName, 1, 0);
            this.tableLayoutPanelEx2.Controls.Add(this.pictureBoxStatus, 1, 1);
            this.tableLayoutPanelEx2.Controls.Add(this.pictureBoxEmoji, 1, 2);
            this.tableLayoutPanelEx2.Controls.Add(this.labelStatusText, 2, 2);
            this.tableLayoutPanelEx2.Name = "tableLayoutPanelEx2";
            // 
            // labelContactName
            // 
            resources.ApplyResources(this.labelContactName, "labelContactName");
            this.tableLayoutPanelEx2.SetColumnSpan(this.labelContactName, 2);
            this.labelContactName.Name = "labelContactName";
            // 
            // pictureBoxStatus
            // 
            this.pictureBoxStatus.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            resources.ApplyResources(this.pictureBoxStatus, "pictureBoxStatus");
            this.pictureBoxStatus.Name = "pictureBoxStatus";
            // 
            // pictureBoxEmoji
            // 
            resources.ApplyResources(this.pictureBoxEmoji, "pictureBoxEmoji");
            this.pictureBoxEmoji.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.pictureBoxEmoji.ImageListDefaultSize = new System.Drawing.Size(16, 16);
            this.pictureBoxEmoji.Name = "pictureBoxEmoji";
            // 
            // labelStatusText
            // 
            resources.ApplyResources(this.labelStatusText, "labelStatusText");
            this.labelStatusText.Name = "labelStatusText";
            // 
            // tableLayoutPanelEx3
            // 
            resources.ApplyResources(this.tableLayoutPanelEx3, "tableLayoutPanelEx3");
            this.tableLayoutPanelEx3.Controls.Add(this.labelLocalTimeTitle, 0, 0);
            this.tableLayoutPanelEx3.Controls.Add(this.labelMobile, 1, 2);
            this.tableLayoutPanelEx3.Controls.Add(this.labelLocalTime, 1, 0);
            this.tableLayoutPanelEx3.Controls.Add(this.labelMobileTitle, 0, 2);
            this.tableLayoutPanelEx3.Controls.Add(this.labelEmail, 1, 1);
            this.tableLayoutPanelEx3.Controls.Add(this.labelEmailTitle, 0, 1);
            this.tableLayoutPanelEx3.Controls.Add(this.buttonCopyEmail, 2, 1);
            this.tableLayoutPanelEx3.Controls.Add(this.buttonCopyMobile, 2, 2);
            this.tableLayoutPanelEx3.Name = "tableLayoutPanelEx3";
            // 
            // buttonCopyEmail
            // 
            resources.ApplyResources(this.buttonCopyEmail, "buttonCopyEmail");
            this.buttonCopyEmail.Name = "buttonCopyEmail";
            this.buttonCopyEmail.Click += new System.EventHandler(this.buttonCopyEmail_Click);
            // 
            // buttonCopyMobile
            // 
            resources.ApplyResources(this.buttonCopyMobile, "buttonCopyMobile");
            this.buttonCopyMobile.Name = "buttonCopyMobile";
            this.buttonCopyMobile.Click += new System.EventHandler(this.buttonCopyMobile_Click);
            // 
            // slimSplitter1
            // 
            this.slimSplitter1.SplitterMode = RenriVel.Common.UI.Controls.SplitterEx.SplitterEx.SplitterModes.Horizontal;
            resources.ApplyResources(this.slimSplitter1, "slimSplitter1");
            this.slimSplitter1.Name = "slimSplitter1";
            this.slimSplitter1.TabStop = false;
            this.slimSplitter1.Paint += new System.Windows.Forms.PaintEventHandler(this.slimSplitter1_Paint);
            // 
            // ControlBalloonDetailMember
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayoutPanelExMain);
            resources.ApplyResources(this, "$this");
            this.Name = "ControlBalloonDetailMember";
            this.tableLayoutPanelExMain.ResumeLayout(false);
            this.tableLayoutPanelExMain.PerformLayout();
            this.tableLayoutPanelEx2.ResumeLayout(false);
            this.tableLayoutPanelEx2.PerformLayout();
            this.tableLayoutPanelEx3.ResumeLayout(false);
            this.tableLayoutPanelEx3.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private BorderPanel borderPanelAvatar;
        private RenriVel.Common.UI.Controls.RightAlignedLabel labelLocalTimeTitle;
        private RenriVel.Common.UI.Controls.RightAlignedLabel labelEmailTitle;
        private RenriVel.Common.UI.Controls.RightAlignedLabel labelMobileTitle;
        private RenriVel.Common.UI.Controls.LabelEx labelStatus;
        private RenriVel.Common.UI.Controls.LabelEx labelLocalTime;
        private RenriVel.Common.UI.Controls.LabelEx labelEmail;
        private RenriVel.Common.UI.Controls.LabelEx labelMobile;
        private RenriVel.Common.UI.Controls.SingleLineLabel labelContactName;
        private Common.UI.Controls.TableLayoutPanelEx tableLayoutPanelEx2;
        private Common.UI.Controls.TableLayoutPanelEx tableLayoutPanelExMain;
        private Common.UI.Controls.TableLayoutPanelEx tableLayoutPanelEx3;
        private Common.UI.Controls.SplitterEx.SlimSplitter slimSplitter1;
        private Common.UI.Controls.ControlToolStrip.ControlToolStripButton buttonCopyEmail;
        private Common.UI.Controls.ControlToolStrip.ControlToolStripButton buttonCopyMobile;
        private Common.UI.Controls.PictureBoxEx pictureBoxStatus;
        private Common.UI.Controls.PictureBoxEx pictureBoxEmoji;
        private Common.UI.Controls.LabelEx labelStatusText;
    }
}
