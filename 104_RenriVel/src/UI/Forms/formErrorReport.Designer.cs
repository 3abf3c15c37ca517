namespace RenriVel.UI.Forms
{
    partial class formErrorReport
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private RenriVel.Common.UI.Controls.LabelEx labelErrorHasOccurred;
        private RenriVel.Common.UI.Controls.PictureBoxEx pictureBox1;
        private RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox checkSendReport;
        private RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox textError;
        private RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox textDescription;
        private RenriVel.Common.UI.Controls.LabelEx labelPleaseDescribe;
        private RenriVel.Common.UI.Controls.LabelEx labelErrorDetail;
        private RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox textEmail;
        private RenriVel.Common.UI.Controls.LabelEx labelEmail;
        private RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox checkRestart;
        private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private RenriVel.Common.UI.Controls.LabelEx labelStoppedWorking;
        private RenriVel.Common.UI.Controls.FlowLayoutPanelEx flowLayoutPanel1;
        private RenriVel.Common.UI.Controls.ControlButton buttonContinue;
        private RenriVel.Common.UI.Controls.ControlButton buttonShowError;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(formErrorReport));
            this.labelErrorHasOccurred = new RenriVel.Common.UI.Controls.LabelEx();
            this.pictureBox1 = new RenriVel.Common.UI.Controls.PictureBoxEx();
            this.checkSendReport = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
            this.textError = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
            this.textDescription = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
            this.labelPleaseDescribe = new RenriVel.Common.UI.Controls.LabelEx();
            this.labelErrorDetail = new RenriVel.Common.UI.Controls.LabelEx();
            this.textEmail = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
            this.labelEmail = new RenriVel.Common.UI.Controls.LabelEx();
            this.checkRestart = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
            this.tableLayoutPanel1 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.labelStoppedWorking = new RenriVel.Common.UI.Controls.LabelEx();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanel1 = new RenriVel.Common.UI.Controls.FlowLayoutPanelEx();
            this.buttonContinue = new RenriVel.Common.UI.Controls.ControlButton();
            this.buttonShowError = new RenriVel.Common.UI.Controls.ControlButton();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // labelErrorHasOccurred
            // 
            resources.ApplyResources(this.labelErrorHasOccurred, "labelErrorHasOccurred");
            this.labelErrorHasOccurred.Name = "labelErrorHasOccurred";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.pictureBox1.ImageList.AddImage(Resources_MultiResImages.Error_red_16, RenriVel.Common.UI.ImageList.ImageListSize.Size16x16);
            this.pictureBox1.ImageList.AddImage(Resources_MultiResImages.Error_red_20, RenriVel.Common.UI.ImageList.ImageListSize.Size20x20);
            this.pictureBox1.ImageList.AddImage(Resources_MultiResImages.Error_red_24, RenriVel.Common.UI.ImageList.ImageListSize.Size24x24);
            this.pictureBox1.ImageList.AddImage(Resources_MultiResImages.Error_red_32, RenriVel.Common.UI.ImageList.ImageListSize.Size32x32);
            this.pictureBox1.ImageList.AddImage(Resources_MultiResImages.Error_red_48, RenriVel.Common.UI.ImageList.ImageListSize.Size48x48);
            this.pictureBox1.ImageList.AddImage(Resources_MultiResImages.Error_red_64, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);
            this.pictureBox1.ImageList.AddImage(Resources_MultiResImages.Error_red_128, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
            this.pictureBox1.ImageListDefaultSize = new System.Drawing.Size(64, 64);
            this.pictureBox1.Name = "pictureBox1";
            this.tableLayoutPanel2.SetRowSpan(this.pictureBox1, 4);
            this.pictureBox1.TabStop = false;
            // 
            // checkSendReport
            // 
            this.checkSendReport.Checked = true;
            this.checkSendReport.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.checkSendReport, "checkSendReport");
            this.checkSendReport.Name = "checkSendReport";
            this.checkSendReport.CheckedChanged += new System.EventHandler(this.checkSendReport_CheckedChanged);
            // 
            // textError
            // 
            this.textError.AllowEnterKey = true;
            this.textError.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.textError, "textError");
            this.textError.Multiline = true;
            this.textError.Name = "textError";
            this.textError.ReadOnly = true;
            // 
            // textDescription
            // 
            this.textDescription.AllowEnterKey = true;
            resources.ApplyResources(this.textDescription, "textDescription");
            this.textDescription.Multiline = true;
            this.textDescription.Name = "textDescription";
            // 
            // labelPleaseDescribe
            // 
            resources.ApplyResources(this.labelPleaseDescribe, "labelPleaseDescribe");
            this.labelPleaseDescribe.Name = "labelPleaseDescribe";
            // 
            // labelErrorDetail
            // 
            resources.ApplyResources(this.labelErrorDetail, "labelErrorDetail");
            this.labelErrorDetail.Name = "labelErrorDetail";
            // 
            // textEmail
            // 
            resources.ApplyResources(this.textEmail, "textEmail");
            this.textEmail.Name = "textEmail";
            // 
            // labelEmail
            // 
            resources.ApplyResources(this.labelEmail, "labelEmail");
            this.labelEmail.Name = "labelEmail";
            // 
            // checkRestart
            // 
            resources.ApplyResources(this.checkRestart, "checkRestart");
            this.checkRestart.Checked = true;
            this.checkRestart.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkRestart.Name = "checkRestart";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.labelPleaseDescribe, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.textDescription, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.labelEmail, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.textEmail, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.labelErrorDetail, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.textError, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.labelErrorHasOccurred, 1, 2);
            this.tableLayoutPanel2.Controls.Add(this.pictureBox1, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.labelStoppedWorking, 1, 1);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // labelStoppedWorking
            // 
            resources.ApplyResources(this.labelStoppedWorking, "labelStoppedWorking");
            this.labelStoppedWorking.Name = "labelStoppedWorking";
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Controls.Add(this.checkRestart, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.checkSendReport, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.flowLayoutPanel1, 1, 2);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.buttonContinue);
            this.flowLayoutPanel1.Controls.Add(this.buttonShowError);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // buttonContinue
            // 
            this.buttonContinue.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.buttonContinue, "buttonContinue");
            this.buttonContinue.Name = "buttonContinue";
            // 
            // buttonShowError
            // 
            resources.ApplyResources(this.buttonShowError, "buttonShowError");
            this.buttonShowError.Name = "buttonShowError";
            this.buttonShowError.Click += new System.EventHandler(this.buttonShowError_Click);
            // 
            // formErrorReport
            // 
            this.AcceptButton = this.buttonContinue;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.tableLayoutPanel3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "formErrorReport";
            this.ShowIcon = false;
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.formErrorReport_FormClosing);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
