using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using RenriVel.Accounts;
using RenriVel.Protocols.Pop3;
using RenriVel.Resources.UI;
using RenriVel.UI;
using RenriVel.Common.UI.Controls;
using OptionsControl = RenriVel.Common.UI.OptionsControl;
using TextBoxEx = RenriVel.Common.UI.Controls.TextBoxEx.TextBoxEx;

namespace RenriVel.Pop3
{
    public partial class Pop3OptionsControl : OptionsControl
    {
        private Pop3Account account;
        private bool updatingEnabled = false;
        private bool wasEnabled;
        private bool updatingComboFromCode;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private SeparatorBox group_Servers_OutgoingServer;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private TextBoxEx text_Port;
        private System.Windows.Forms.ComboBox combo_Security;
        private System.Windows.Forms.Label label_Security;
        private System.Windows.Forms.Label label_Port;
        private System.Windows.Forms.Label label_Host;
        private TextBoxEx text_Host;
        private SeparatorBox group_Advanced_POP3;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel_Advanced_RemoveFromServer;
        private System.Windows.Forms.CheckBox check_RemoveFromServer;
        private System.Windows.Forms.NumericUpDown numeric_RemoveFromServer;
        private System.Windows.Forms.Label label_Advanced_Days;
        private System.Windows.Forms.CheckBox check_RemoveWhenDeleted;
        private System.Windows.Forms.CheckBox check_LeaveACopy;
        private SeparatorBox group_Server_Authentication;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Label label_LoginName;
        private System.Windows.Forms.Label label_Password;
        private TextBoxEx text_Password;
        private TextBoxEx text_LoginName;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.RadioButton radio_UseIdentityCredentials;
        private System.Windows.Forms.RadioButton radio_UseAccountCredentials;
        private System.Windows.Forms.CheckBox check_EnableService;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Pop3OptionsControl));
            this.group_Servers_OutgoingServer = new RenriVel.Common.UI.Controls.SeparatorBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.text_Port = new RenriVel.Common.UI.Controls.TextBoxEx.TextBoxEx();
            this.combo_Security = new System.Windows.Forms.ComboBox();
            this.label_Security = new System.Windows.Forms.Label();
            this.label_Port = new System.Windows.Forms.Label();
            this.label_Host = new System.Windows.Forms.Label();
            this.text_Host = new RenriVel.Common.UI.Controls.TextBoxEx.TextBoxEx();
            this.group_Advanced_POP3 = new RenriVel.Common.UI.Controls.SeparatorBox();
            this.flowLayoutPanel_Advanced_RemoveFromServer = new System.Windows.Forms.FlowLayoutPanel();
            this.check_RemoveFromServer = new System.Windows.Forms.CheckBox();
            this.numeric_RemoveFromServer = new System.Windows.Forms.NumericUpDown();
            this.label_Advanced_Days = new System.Windows.Forms.Label();
            this.check_RemoveWhenDeleted = new System.Windows.Forms.CheckBox();
            this.check_LeaveACopy = new System.Windows.Forms.CheckBox();
            this.group_Server_Authentication = new RenriVel.Common.UI.Controls.SeparatorBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.label_LoginName = new System.Windows.Forms.Label();
            this.label_Password = new System.Windows.Forms.Label();
            this.text_Password = new RenriVel.Common.UI.Controls.TextBoxEx.TextBoxEx();
            this.text_LoginName = new RenriVel.Common.UI.Controls.TextBoxEx.TextBoxEx();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.radio_UseIdentityCredentials = new System.Windows.Forms.RadioButton();
            this.radio_UseAccountCredentials = new System.Windows.Forms.RadioButton();
            this.check_EnableService = new System.Windows.Forms.CheckBox();
            this.group_Servers_OutgoingServer.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.group_Advanced_POP3.SuspendLayout();
            this.flowLayoutPanel_Advanced_RemoveFromServer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numeric_RemoveFromServer)).BeginInit();
            this.group_Server_Authentication.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // group_Servers_OutgoingServer
            // 
            resources.ApplyResources(this.group_Servers_OutgoingServer, "group_Servers_OutgoingServer");
            this.group_Servers_OutgoingServer.Controls.Add(this.tableLayoutPanel1);
            this.group_Servers_OutgoingServer.Name = "group_Servers_OutgoingServer";
            this.group_Servers_OutgoingServer.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.text_Port, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.combo_Security, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.label_Security, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.label_Port, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.label_Host, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.text_Host, 1, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // text_Port
            // 
            resources.ApplyResources(this.text_Port, "text_Port");
            this.text_Port.Name = "text_Port";
            this.text_Port.TextChanged += new System.EventHandler(this.inputValueChanged);
            this.text_Port.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.text_Port_KeyPress);
            // 
            // combo_Security
            // 
            resources.ApplyResources(this.combo_Security, "combo_Security");
            this.combo_Security.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.combo_Security.FormattingEnabled = true;
            this.combo_Security.Items.AddRange(new object[] {
            resources.GetString("combo_Security.Items"),
            resources.GetString("combo_Security.Items1"),
            resources.GetString("combo_Security.Items2"),
            resources.GetString("combo_Security.Items3")});
            this.combo_Security.Name = "combo_Security";
            this.combo_Security.SelectedIndexChanged += new System.EventHandler(this.combo_Security_SelectedIndexChanged);
            // 
            // label_Security
            // 
            resources.ApplyResources(this.label_Security, "label_Security");
            this.label_Security.Name = "label_Security";
            // 
            // label_Port
            // 
            resources.ApplyResources(this.label_Port, "label_Port");
            this.label_Port.Name = "label_Port";
            // 
            // label_Host
            // 
            resources.ApplyResources(this.label_Host, "label_Host");
            this.label_Host.Name = "label_Host";
            // 
            // text_Host
            // 
            resources.ApplyResources(this.text_Host, "text_Host");
            this.text_Host.Name = "text_Host";
            this.text_Host.TextChanged += new System.EventHandler(this.inputValueChanged);
            // 
            // group_Advanced_POP3
            // 
            resources.ApplyResources(this.group_Advanced_POP3, "group_Advanced_POP3");
            this.group_Advanced_POP3.Controls.Add(this.flowLayoutPanel_Advanced_RemoveFromServer);
            this.group_Advanced_POP3.Controls.Add(this.check_LeaveACopy);
            this.group_Advanced_POP3.Name = "group_Advanced_POP3";
            this.group_Advanced_POP3.TabStop = false;
            // 
            // flowLayoutPanel_Advanced_RemoveFromServer
            // 
            resources.ApplyResources(this.flowLayoutPanel_Advanced_RemoveFromServer, "flowLayoutPanel_Advanced_RemoveFromServer");
            this.flowLayoutPanel_Advanced_RemoveFromServer.Controls.Add(this.check_RemoveFromServer);
            this.flowLayoutPanel_Advanced_RemoveFromServer.Controls.Add(this.numeric_RemoveFromServer);
            this.flowLayoutPanel_Advanced_RemoveFromServer.Controls.Add(this.label_Advanced_Days);
            this.flowLayoutPanel_Advanced_RemoveFromServer.Controls.Add(this.check_RemoveWhenDeleted);
            this.flowLayoutPanel_Advanced_RemoveFromServer.Name = "flowLayoutPanel_Advanced_RemoveFromServer";
            // 
            // check_RemoveFromServer
            // 
            resources.ApplyResources(this.check_RemoveFromServer, "check_RemoveFromServer");
            this.check_RemoveFromServer.Name = "check_RemoveFromServer";
            this.check_RemoveFromServer.CheckedChanged += new System.EventHandler(this.check_RemoveFromServer_CheckedChanged);
            // 
            // numeric_RemoveFromServer
            // 
            resources.ApplyResources(this.numeric_RemoveFromServer, "numeric_RemoveFromServer");
            this.numeric_RemoveFromServer.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.numeric_RemoveFromServer.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numeric_RemoveFromServer.Name = "numeric_RemoveFromServer";
            this.numeric_RemoveFromServer.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numeric_RemoveFromServer.ValueChanged += new System.EventHandler(this.inputValueChanged);
            // 
            // label_Advanced_Days
            // 
            resources.ApplyResources(this.label_Advanced_Days, "label_Advanced_Days");
            this.flowLayoutPanel_Advanced_RemoveFromServer.SetFlowBreak(this.label_Advanced_Days, true);
            this.label_Advanced_Days.Name = "label_Advanced_Days";
            // 
            // check_RemoveWhenDeleted
            // 
            resources.ApplyResources(this.check_RemoveWhenDeleted, "check_RemoveWhenDeleted");
            this.check_RemoveWhenDeleted.Checked = true;
            this.check_RemoveWhenDeleted.CheckState = System.Windows.Forms.CheckState.Checked;
            this.check_RemoveWhenDeleted.Name = "check_RemoveWhenDeleted";
            this.check_RemoveWhenDeleted.CheckedChanged += new System.EventHandler(this.inputValueChanged);
            // 
            // check_LeaveACopy
            // 
            resources.ApplyResources(this.check_LeaveACopy, "check_LeaveACopy");
            this.check_LeaveACopy.Name = "check_LeaveACopy";
            this.check_LeaveACopy.CheckedChanged += new System.EventHandler(this.check_LeaveACopy_CheckedChanged);
            // 
            // group_Server_Authentication
            // 
            resources.ApplyResources(this.group_Server_Authentication, "group_Server_Authentication");
            this.group_Server_Authentication.Controls.Add(this.tableLayoutPanel2);
            this.group_Server_Authentication.Controls.Add(this.flowLayoutPanel1);
            this.group_Server_Authentication.Name = "group_Server_Authentication";
            this.group_Server_Authentication.TabStop = false;
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.label_LoginName, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.label_Password, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.text_Password, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.text_LoginName, 1, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // label_LoginName
            // 
            resources.ApplyResources(this.label_LoginName, "label_LoginName");
            this.label_LoginName.Name = "label_LoginName";
            // 
            // label_Password
            // 
            resources.ApplyResources(this.label_Password, "label_Password");
            this.label_Password.Name = "label_Password";
            // 
            // text_Password
            // 
            resources.ApplyResources(this.text_Password, "text_Password");
            this.text_Password.Name = "text_Password";
            this.text_Password.TextChanged += new System.EventHandler(this.inputValueChanged);
            // 
            // text_LoginName
            // 
            resources.ApplyResources(this.text_LoginName, "text_LoginName");
            this.text_LoginName.Name = "text_LoginName";
            this.text_LoginName.TextChanged += new System.EventHandler(this.inputValueChanged);
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.radio_UseIdentityCredentials);
            this.flowLayoutPanel1.Controls.Add(this.radio_UseAccountCredentials);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // radio_UseIdentityCredentials
            // 
            resources.ApplyResources(this.radio_UseIdentityCredentials, "radio_UseIdentityCredentials");
            this.flowLayoutPanel1.SetFlowBreak(this.radio_UseIdentityCredentials, true);
            this.radio_UseIdentityCredentials.Name = "radio_UseIdentityCredentials";
            this.radio_UseIdentityCredentials.TabStop = true;
            this.radio_UseIdentityCredentials.UseVisualStyleBackColor = true;
            this.radio_UseIdentityCredentials.CheckedChanged += new System.EventHandler(this.radio_Authentication_CheckChanged);
            // 
            // radio_UseAccountCredentials
            // 
            resources.ApplyResources(this.radio_UseAccountCredentials, "radio_UseAccountCredentials");
            this.flowLayoutPanel1.SetFlowBreak(this.radio_UseAccountCredentials, true);
            this.radio_UseAccountCredentials.Name = "radio_UseAccountCredentials";
            this.radio_UseAccountCredentials.TabStop = true;
            this.radio_UseAccountCredentials.UseVisualStyleBackColor = true;
            this.radio_UseAccountCredentials.CheckedChanged += new System.EventHandler(this.radio_Authentication_CheckChanged);
            // 
            // check_EnableService
            // 
            resources.ApplyResources(this.check_EnableService, "check_EnableService");
            this.check_EnableService.Name = "check_EnableService";
            this.check_EnableService.UseVisualStyleBackColor = true;
            this.check_EnableService.CheckedChanged += new System.EventHandler(this.check_EnableService_CheckedChanged);
            // 
            // Pop3OptionsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.group_Advanced_POP3);
            this.Controls.Add(this.group_Server_Authentication);
            this.Controls.Add(this.check_EnableService);
            this.Controls.Add(this.group_Servers_OutgoingServer);
            this.Name = "Pop3OptionsControl";
            this.group_Servers_OutgoingServer.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.group_Advanced_POP3.ResumeLayout(false);
            this.group_Advanced_POP3.PerformLayout();
            this.flowLayoutPanel_Advanced_RemoveFromServer.ResumeLayout(false);
            this.flowLayoutPanel_Advanced_RemoveFromServer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numeric_RemoveFromServer)).EndInit();
            this.group_Server_Authentication.ResumeLayout(false);
            this.group_Server_Authentication.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
