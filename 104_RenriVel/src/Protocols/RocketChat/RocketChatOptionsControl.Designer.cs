using RenriVel.Security;
using RenriVel.UI.Forms;

namespace RenriVel.Protocols.RocketChat
{
    partial class RocketChatOptionsControl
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RocketChatOptionsControl));
            this.separatorBoxServer = new RenriVel.Common.UI.Controls.SeparatorBox();
            this.tableLayoutPanelEx1 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.labelHost = new RenriVel.Common.UI.Controls.RightAlignedLabel();
            this.textBoxHost = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
            this.separatorBoxAuthentication = new RenriVel.Common.UI.Controls.SeparatorBox();
            this.tableLayoutPanelEx3 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.textBoxPass = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
            this.labelPass = new RenriVel.Common.UI.Controls.RightAlignedLabel();
            this.textBoxUserName = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
            this.labelUserName = new RenriVel.Common.UI.Controls.RightAlignedLabel();
            this.separatorBoxAccount = new RenriVel.Common.UI.Controls.SeparatorBox();
            this.tableLayoutPanelEx2 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.labelAccountName = new RenriVel.Common.UI.Controls.RightAlignedLabel();
            this.textBoxAccountName = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
            this.labelEnd2endPassword = new RenriVel.Common.UI.Controls.RightAlignedLabel();
            this.textBoxEnd2endPassword = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
            this.separatorBoxServer.SuspendLayout();
            this.tableLayoutPanelEx1.SuspendLayout();
            this.separatorBoxAuthentication.SuspendLayout();
            this.tableLayoutPanelEx3.SuspendLayout();
            this.separatorBoxAccount.SuspendLayout();
            this.tableLayoutPanelEx2.SuspendLayout();
            this.SuspendLayout();
            //
            // separatorBoxServer
            //
            resources.ApplyResources(this.separatorBoxServer, "separatorBoxServer");
            this.separatorBoxServer.BoxStyle = RenriVel.Common.UI.Controls.SeparatorBox.Style.Inset;
            this.separatorBoxServer.Controls.Add(this.tableLayoutPanelEx1);
            this.separatorBoxServer.Name = "separatorBoxServer";
            //
            // tableLayoutPanelEx1
            //
            resources.ApplyResources(this.tableLayoutPanelEx1, "tableLayoutPanelEx1");
            this.tableLayoutPanelEx1.Controls.Add(this.labelHost, 0, 0);
            this.tableLayoutPanelEx1.Controls.Add(this.textBoxHost, 1, 0);
            this.tableLayoutPanelEx1.Name = "tableLayoutPanelEx1";
            //
            // labelHost
            //
            resources.ApplyResources(this.labelHost, "labelHost");
            this.labelHost.Name = "labelHost";
            //
            // textBoxHost
            //
            resources.ApplyResources(this.textBoxHost, "textBoxHost");
            this.textBoxHost.Name = "textBoxHost";
            //
            // separatorBoxAuthentication
            //
            resources.ApplyResources(this.separatorBoxAuthentication, "separatorBoxAuthentication");
            this.separatorBoxAuthentication.BoxStyle = RenriVel.Common.UI.Controls.SeparatorBox.Style.Inset;
            this.separatorBoxAuthentication.Controls.Add(this.tableLayoutPanelEx3);
            this.separatorBoxAuthentication.Name = "separatorBoxAuthentication";
            //
            // tableLayoutPanelEx3
            //
            resources.ApplyResources(this.tableLayoutPanelEx3, "tableLayoutPanelEx3");
            this.tableLayoutPanelEx3.Controls.Add(this.textBoxPass, 1, 1);
            this.tableLayoutPanelEx3.Controls.Add(this.labelPass, 0, 1);
            this.tableLayoutPanelEx3.Controls.Add(this.textBoxUserName, 1, 0);
            this.tableLayoutPanelEx3.Controls.Add(this.labelUserName, 0, 0);
            this.tableLayoutPanelEx3.Name = "tableLayoutPanelEx3";
            //
            // textBoxPass
            //
            resources.ApplyResources(this.textBoxPass, "textBoxPass");
            this.textBoxPass.Name = "textBoxPass";
            //
            // labelPass
            //
            resources.ApplyResources(this.labelPass, "labelPass");
            this.labelPass.Name = "labelPass";
            //
            // textBoxUserName
            //
            resources.ApplyResources(this.textBoxUserName, "textBoxUserName");
            this.textBoxUserName.Name = "textBoxUserName";
            //
            // labelUserName
            //
            resources.ApplyResources(this.labelUserName, "labelUserName");
            this.labelUserName.Name = "labelUserName";
            //
            // separatorBoxAccount
            //
            resources.ApplyResources(this.separatorBoxAccount, "separatorBoxAccount");
            this.separatorBoxAccount.BoxStyle = RenriVel.Common.UI.Controls.SeparatorBox.Style.Inset;
            this.separatorBoxAccount.Controls.Add(this.tableLayoutPanelEx2);
            this.separatorBoxAccount.Name = "separatorBoxAccount";
            //
            // tableLayoutPanelEx2
            //
            resources.ApplyResources(this.tableLayoutPanelEx2, "tableLayoutPanelEx2");
            this.tableLayoutPanelEx2.Controls.Add(this.labelAccountName, 0, 0);
            this.tableLayoutPanelEx2.Controls.Add(this.textBoxAccountName, 1, 0);
            this.tableLayoutPanelEx2.Controls.Add(this.labelEnd2endPassword, 0, 1);
            this.tableLayoutPanelEx2.Controls.Add(this.textBoxEnd2endPassword, 1, 1);
            this.tableLayoutPanelEx2.Name = "tableLayoutPanelEx2";
            //
            // labelAccountName
            //
            resources.ApplyResources(this.labelAccountName, "labelAccountName");
            this.labelAccountName.Name = "labelAccountName";
            //
            // textBoxAccountName
            //
            resources.ApplyResources(this.textBoxAccountName, "textBoxAccountName");
            this.textBoxAccountName.Name = "textBoxAccountName";
            this.textBoxAccountName.TextChanged += new System.EventHandler<RenriVel.Common.UI.Controls.ControlTextBox.TextChangedEventArgs>(this.textBoxAccountName_TextChanged);
            //
            // labelEnd2endPassword
            //
            resources.ApplyResources(this.labelEnd2endPassword, "labelEnd2endPassword");
            this.labelEnd2endPassword.Name = "labelEnd2endPassword";
            //
            // textBoxEnd2endPassword
            //
            resources.ApplyResources(this.textBoxEnd2endPassword, "textBoxEnd2endPassword");
            this.textBoxEnd2endPassword.Name = "textBoxEnd2endPassword";
            //
            // RocketChatOptionsControl
            //
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.separatorBoxAuthentication);
            this.Controls.Add(this.separatorBoxServer);
            this.Controls.Add(this.separatorBoxAccount);
            this.Name = "RocketChatOptionsControl";
            resources.ApplyResources(this, "$this");
            this.separatorBoxServer.ResumeLayout(false);
            this.separatorBoxServer.PerformLayout();
            this.tableLayoutPanelEx1.ResumeLayout(false);
            this.tableLayoutPanelEx1.PerformLayout();
            this.separatorBoxAuthentication.ResumeLayout(false);
            this.separatorBoxAuthentication.PerformLayout();
            this.tableLayoutPanelEx3.ResumeLayout(false);
            this.tableLayoutPanelEx3.PerformLayout();
            this.separatorBoxAccount.ResumeLayout(false);
            this.separatorBoxAccount.PerformLayout();
            this.tableLayoutPanelEx2.ResumeLayout(false);
            this.tableLayoutPanelEx2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private RenriVel.Common.UI.Controls.SeparatorBox separatorBoxServer;
        private RenriVel.Common.UI.Controls.SeparatorBox separatorBoxAuthentication;
        private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanelEx1;
        private RenriVel.Common.UI.Controls.RightAlignedLabel labelHost;
        private RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox textBoxHost;
        private RenriVel.Common.UI.Controls.RightAlignedLabel labelUserName;
        private RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox textBoxUserName;
        private RenriVel.Common.UI.Controls.RightAlignedLabel labelPass;
        private RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox textBoxPass;
        private RenriVel.Common.UI.Controls.SeparatorBox separatorBoxAccount;
        private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanelEx2;
        private RenriVel.Common.UI.Controls.RightAlignedLabel labelAccountName;
        private RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox textBoxAccountName;
        private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanelEx3;
        private RenriVel.Common.UI.Controls.RightAlignedLabel labelEnd2endPassword;
        private RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox textBoxEnd2endPassword;
    }
}
