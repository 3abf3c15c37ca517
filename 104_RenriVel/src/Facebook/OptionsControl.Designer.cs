using System;
using System.Windows.Forms;

namespace RenriVel.Facebook
{
	partial class OptionsControl : Accounts.OptionsControl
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsControl));
			this.group_Servers_OutgoingServer = new Common.UI.Controls.SeparatorBox();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.text_Port = new RenriVel.Common.UI.Controls.TextBoxEx.TextBoxEx();
			this.label_Port = new System.Windows.Forms.Label();
			this.label_Host = new System.Windows.Forms.Label();
			this.text_Host = new RenriVel.Common.UI.Controls.TextBoxEx.TextBoxEx();
			this.check_EnableService = new System.Windows.Forms.CheckBox();
			this.group_Servers_OutgoingServer.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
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
			// check_EnableService
			// 
			resources.ApplyResources(this.check_EnableService, "check_EnableService");
			this.check_EnableService.Name = "check_EnableService";
			this.check_EnableService.UseVisualStyleBackColor = true;
			this.check_EnableService.CheckedChanged += new System.EventHandler(this.check_EnableService_CheckedChanged);
			// 
			// OptionsControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.group_Servers_OutgoingServer);
			this.Controls.Add(this.check_EnableService);
			this.Name = "OptionsControl";
			this.group_Servers_OutgoingServer.ResumeLayout(false);
			this.group_Servers_OutgoingServer.PerformLayout();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private Common.UI.Controls.SeparatorBox group_Servers_OutgoingServer;
		private TableLayoutPanel tableLayoutPanel1;
		private RenriVel.Common.UI.Controls.TextBoxEx.TextBoxEx text_Host;
		private Label label_Host;
		private Label label_Port;
		private RenriVel.Common.UI.Controls.TextBoxEx.TextBoxEx text_Port;
		private CheckBox check_EnableService;
	}
}
