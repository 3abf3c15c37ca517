namespace RenriVel.Jabber
{
    using RenriVel.Resources.UI;
    using RenriVel.UI.Controls;
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Resources;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;
    using RenriVel.Common.UI.Controls;
    using RenriVel.Common.UI.Controls.TextBoxEx;

    [GeneratedCode("System.Windows.Forms.Design", "2.0.0.0")]
    partial class OptionsControl
    {
        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        [CompilerGenerated, GeneratedCode("System.Windows.Forms.Design", "2.0.0.0")]
        private void InitializeComponent()
        {
            ComponentResourceManager manager = new ComponentResourceManager(typeof(OptionsControl));
            this.group_Servers_OutgoingServer = new SeparatorBox();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.label_Domain = new Label();
            this.text_Port = new TextBoxEx();
            this.label_Port = new Label();
            this.label_Host = new Label();
            this.text_Host = new TextBoxEx();
            this.text_Domain = new TextBoxEx();
            this.group_Server_Authentication = new SeparatorBox();
            this.check_UseSSL = new CheckBox();
            this.tableLayoutPanel2 = new TableLayoutPanel();
            this.label_LoginName = new Label();
            this.label_Password = new Label();
            this.text_Password = new TextBoxEx();
            this.text_LoginName = new TextBoxEx();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.radio_UseIdentityCredentials = new RadioButton();
            this.radio_UseAccountCredentials = new RadioButton();
            this.check_EnableService = new CheckBox();
            this.group_Servers_OutgoingServer.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.group_Server_Authentication.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            base.SuspendLayout();
            manager.ApplyResources(this.group_Servers_OutgoingServer, "group_Servers_OutgoingServer");
            this.group_Servers_OutgoingServer.Controls.Add(this.tableLayoutPanel1);
            this.group_Servers_OutgoingServer.Name = "group_Servers_OutgoingServer";
            this.group_Servers_OutgoingServer.TabStop = false;
            manager.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.label_Domain, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.text_Port, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.label_Port, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.label_Host, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.text_Host, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.text_Domain, 1, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            manager.ApplyResources(this.label_Domain, "label_Domain");
            this.label_Domain.Name = "label_Domain";
            manager.ApplyResources(this.text_Port, "text_Port");
            this.text_Port.Name = "text_Port";
            this.text_Port.TextChanged += new EventHandler(this.inputValueChanged);
            this.text_Port.KeyPress += new KeyPressEventHandler(this.text_Port_KeyPress);
            manager.ApplyResources(this.label_Port, "label_Port");
            this.label_Port.Name = "label_Port";
            manager.ApplyResources(this.label_Host, "label_Host");
            this.label_Host.Name = "label_Host";
            manager.ApplyResources(this.text_Host, "text_Host");
            this.text_Host.Name = "text_Host";
            this.text_Host.TextChanged += new EventHandler(this.inputValueChanged);
            manager.ApplyResources(this.text_Domain, "text_Domain");
            this.text_Domain.Name = "text_Domain";
            this.text_Domain.TextChanged += new EventHandler(this.inputValueChanged);
            manager.ApplyResources(this.group_Server_Authentication, "group_Server_Authentication");
            this.group_Server_Authentication.Controls.Add(this.check_UseSSL);
            this.group_Server_Authentication.Controls.Add(this.tableLayoutPanel2);
            this.group_Server_Authentication.Controls.Add(this.flowLayoutPanel1);
            this.group_Server_Authentication.Name = "group_Server_Authentication";
            this.group_Server_Authentication.TabStop = false;
            manager.ApplyResources(this.check_UseSSL, "check_UseSSL");
            this.check_UseSSL.Name = "check_UseSSL";
            this.check_UseSSL.UseVisualStyleBackColor = true;
            this.check_UseSSL.CheckedChanged += new EventHandler(this.check_UseSSL_CheckedChanged);
            manager.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.label_LoginName, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.label_Password, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.text_Password, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.text_LoginName, 1, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            manager.ApplyResources(this.label_LoginName, "label_LoginName");
            this.label_LoginName.Name = "label_LoginName";
            manager.ApplyResources(this.label_Password, "label_Password");
            this.label_Password.Name = "label_Password";
            manager.ApplyResources(this.text_Password, "text_Password");
            this.text_Password.Name = "text_Password";
            this.text_Password.TextChanged += new EventHandler(this.inputValueChanged);
            manager.ApplyResources(this.text_LoginName, "text_LoginName");
            this.text_LoginName.Name = "text_LoginName";
            this.text_LoginName.TextChanged += new EventHandler(this.inputValueChanged);
            manager.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.radio_UseIdentityCredentials);
            this.flowLayoutPanel1.Controls.Add(this.radio_UseAccountCredentials);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            manager.ApplyResources(this.radio_UseIdentityCredentials, "radio_UseIdentityCredentials");
            this.flowLayoutPanel1.SetFlowBreak(this.radio_UseIdentityCredentials, true);
            this.radio_UseIdentityCredentials.Name = "radio_UseIdentityCredentials";
            this.radio_UseIdentityCredentials.TabStop = true;
            this.radio_UseIdentityCredentials.UseVisualStyleBackColor = true;
            this.radio_UseIdentityCredentials.CheckedChanged += new EventHandler(this.radio_Authentication_CheckChanged);
            manager.ApplyResources(this.radio_UseAccountCredentials, "radio_UseAccountCredentials");
            this.flowLayoutPanel1.SetFlowBreak(this.radio_UseAccountCredentials, true);
            this.radio_UseAccountCredentials.Name = "radio_UseAccountCredentials";
            this.radio_UseAccountCredentials.TabStop = true;
            this.radio_UseAccountCredentials.UseVisualStyleBackColor = true;
            this.radio_UseAccountCredentials.CheckedChanged += new EventHandler(this.radio_Authentication_CheckChanged);
            manager.ApplyResources(this.check_EnableService, "check_EnableService");
            this.check_EnableService.Name = "check_EnableService";
            this.check_EnableService.UseVisualStyleBackColor = true;
            this.check_EnableService.CheckedChanged += new EventHandler(this.check_EnableService_CheckedChanged);
            manager.ApplyResources(this, "$this");
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.group_Server_Authentication);
            base.Controls.Add(this.group_Servers_OutgoingServer);
            base.Controls.Add(this.check_EnableService);
            base.Name = "OptionsControl";
            base.Load += new EventHandler(this.OptionsControl_Load);
            this.group_Servers_OutgoingServer.ResumeLayout(false);
            this.group_Servers_OutgoingServer.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.group_Server_Authentication.ResumeLayout(false);
            this.group_Server_Authentication.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        private SeparatorBox group_Servers_OutgoingServer;
        private TableLayoutPanel tableLayoutPanel1;
        private TextBoxEx text_Host;
        private Label label_Host;
        private Label label_Port;
        private TextBoxEx text_Port;
        private SeparatorBox group_Server_Authentication;
        private TableLayoutPanel tableLayoutPanel2;
        private Label label_LoginName;
        private Label label_Password;
        private TextBoxEx text_Password;
        private TextBoxEx text_LoginName;
        private FlowLayoutPanel flowLayoutPanel1;
        private RadioButton radio_UseIdentityCredentials;
        private RadioButton radio_UseAccountCredentials;
        private CheckBox check_UseSSL;
        private CheckBox check_EnableService;
        private Label label_Domain;
        private TextBoxEx text_Domain;
    }
}
