namespace RenriVel.UI.Forms
{
    partial class FormPromptNewPassword
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormPromptNewPassword));
            this.tableLayoutPanel1 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.labelPassword = new RenriVel.Common.UI.Controls.LabelEx();
            this.text_Password1 = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
            this.LabelPassword2 = new RenriVel.Common.UI.Controls.LabelEx();
            this.text_Password2 = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
            this.tableLayoutPanel = new RenriVel.Common.UI.Controls.OkSaveCancelTableLayoutPanel();
            this.button_OK = new RenriVel.Common.UI.Controls.ControlButton();
            this.button_Cancel = new RenriVel.Common.UI.Controls.ControlButton();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.labelPassword, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.text_Password1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.LabelPassword2, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.text_Password2, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel, 0, 4);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // labelPassword
            // 
            resources.ApplyResources(this.labelPassword, "labelPassword");
            this.labelPassword.Name = "labelPassword";
            // 
            // text_Password1
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.text_Password1, 2);
            resources.ApplyResources(this.text_Password1, "text_Password1");
            this.text_Password1.Name = "text_Password1";
            this.text_Password1.UseSystemPasswordChar = true;
            // 
            // LabelPassword2
            // 
            resources.ApplyResources(this.LabelPassword2, "LabelPassword2");
            this.LabelPassword2.Name = "LabelPassword2";
            // 
            // text_Password2
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.text_Password2, 2);
            resources.ApplyResources(this.text_Password2, "text_Password2");
            this.text_Password2.Name = "text_Password2";
            this.text_Password2.UseSystemPasswordChar = true;
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
            this.tableLayoutPanel1.SetColumnSpan(this.tableLayoutPanel, 2);
            this.tableLayoutPanel.Controls.Add(this.button_OK, 1, 0);
            this.tableLayoutPanel.Controls.Add(this.button_Cancel, 2, 0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            // 
            // button_OK
            // 
            resources.ApplyResources(this.button_OK, "button_OK");
            this.button_OK.Name = "button_OK";
            this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
            // 
            // button_Cancel
            // 
            this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.button_Cancel, "button_Cancel");
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Click += new System.EventHandler(this.button_Cancel_Click);
            // 
            // FormPromptNewPassword
            // 
            this.AcceptButton = this.button_OK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.button_Cancel;
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormPromptNewPassword";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel1;
        private RenriVel.Common.UI.Controls.LabelEx labelPassword;
        private RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox text_Password1;
        private RenriVel.Common.UI.Controls.LabelEx LabelPassword2;
        private RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox text_Password2;
        private RenriVel.Common.UI.Controls.OkSaveCancelTableLayoutPanel tableLayoutPanel;
        private RenriVel.Common.UI.Controls.ControlButton button_OK;
        private RenriVel.Common.UI.Controls.ControlButton button_Cancel;
    }
}
