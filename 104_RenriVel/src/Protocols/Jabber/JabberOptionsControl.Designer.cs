using System;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlButtons;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.UI.Controls;

namespace RenriVel.Protocols.Jabber
{
	partial class JabberOptionsControl
	{
		#region Designer

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Disposes resources.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();

			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JabberOptionsControl));
			this.group_Server_Authentication = new RenriVel.Common.UI.Controls.SeparatorBox();
			this.check_UseSSL = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
			this.tableLayoutPanel2 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
			this.label_LoginName = new RenriVel.Common.UI.Controls.RightAlignedLabel();
			this.text_LoginName = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
			this.label_Password = new RenriVel.Common.UI.Controls.RightAlignedLabel();
			this.text_Password = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
			this.flowLayoutPanel1 = new RenriVel.Common.UI.Controls.FlowLayoutPanelEx();
			this.radio_UseIdentityCredentials = new RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton();
			this.radio_UseAccountCredentials = new RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton();
			this.group_Servers_OutgoingServer = new RenriVel.Common.UI.Controls.SeparatorBox();
			this.tableLayoutPanel1 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
			this.label_Host = new RenriVel.Common.UI.Controls.RightAlignedLabel();
			this.text_Host = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
			this.label_Port = new RenriVel.Common.UI.Controls.RightAlignedLabel();
			this.text_Port = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
			this.label_Domain = new RenriVel.Common.UI.Controls.RightAlignedLabel();
			this.text_Domain = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
			this.check_disableMessageArchive = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
			this.group_Miscellaneous = new RenriVel.Common.UI.Controls.SeparatorBox();
			this.flowLayoutPanel_Misc = new RenriVel.Common.UI.Controls.FlowLayoutPanelEx();
			this.group_Server_Authentication.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
			this.flowLayoutPanel1.SuspendLayout();
			this.group_Servers_OutgoingServer.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.group_Miscellaneous.SuspendLayout();
			this.flowLayoutPanel_Misc.SuspendLayout();
			this.SuspendLayout();
			// 
			// group_Server_Authentication
			// 
			resources.ApplyResources(this.group_Server_Authentication, "group_Server_Authentication");
			this.group_Server_Authentication.BoxStyle = RenriVel.Common.UI.Controls.SeparatorBox.Style.Etched;
			this.group_Server_Authentication.Controls.Add(this.check_UseSSL);
			this.group_Server_Authentication.Controls.Add(this.tableLayoutPanel2);
			this.group_Server_Authentication.Controls.Add(this.flowLayoutPanel1);
			this.group_Server_Authentication.Name = "group_Server_Authentication";
			// 
			// check_UseSSL
			// 
			resources.ApplyResources(this.check_UseSSL, "check_UseSSL");
			this.check_UseSSL.Name = "check_UseSSL";
			this.check_UseSSL.CheckedChanged += new System.EventHandler(this.check_UseSSL_CheckedChanged);
			// 
			// tableLayoutPanel2
			// 
			resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
			this.tableLayoutPanel2.Controls.Add(this.label_LoginName, 0, 0);
			this.tableLayoutPanel2.Controls.Add(this.text_LoginName, 1, 0);
			this.tableLayoutPanel2.Controls.Add(this.label_Password, 0, 1);
			this.tableLayoutPanel2.Controls.Add(this.text_Password, 1, 1);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			// 
			// label_LoginName
			// 
			resources.ApplyResources(this.label_LoginName, "label_LoginName");
			this.label_LoginName.Name = "label_LoginName";
			// 
			// text_LoginName
			// 
			resources.ApplyResources(this.text_LoginName, "text_LoginName");
			this.text_LoginName.Name = "text_LoginName";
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
			this.text_Password.UseSystemPasswordChar = true;
			// 
			// flowLayoutPanel1
			// 
			resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
			this.flowLayoutPanel1.Controls.Add(this.radio_UseIdentityCredentials);
			this.flowLayoutPanel1.Controls.Add(this.radio_UseAccountCredentials);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			this.flowLayoutPanel1.SetFlowBreak(this.radio_UseIdentityCredentials, true);
			// 
			// radio_UseIdentityCredentials
			// 
			resources.ApplyResources(this.radio_UseIdentityCredentials, "radio_UseIdentityCredentials");
			this.radio_UseIdentityCredentials.Name = "radio_UseIdentityCredentials";
			this.radio_UseIdentityCredentials.CheckedChanged += new System.EventHandler(this.radio_Authentication_CheckChanged);
			// 
			// radio_UseAccountCredentials
			// 
			resources.ApplyResources(this.radio_UseAccountCredentials, "radio_UseAccountCredentials");
			this.radio_UseAccountCredentials.Name = "radio_UseAccountCredentials";
			this.flowLayoutPanel1.SetFlowBreak(this.radio_UseAccountCredentials, true);
			this.radio_UseAccountCredentials.CheckedChanged += new System.EventHandler(this.radio_Authentication_CheckChanged);
			// 
			// group_Servers_OutgoingServer
			// 
			resources.ApplyResources(this.group_Servers_OutgoingServer, "group_Servers_OutgoingServer");
			this.group_Servers_OutgoingServer.BoxStyle = RenriVel.Common.UI.Controls.SeparatorBox.Style.Etched;
			this.group_Servers_OutgoingServer.Controls.Add(this.tableLayoutPanel1);
			this.group_Servers_OutgoingServer.Name = "group_Servers_OutgoingServer";
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.label_Host, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.text_Host, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.label_Port, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.text_Port, 1, 1);
			this.tableLayoutPanel1.Controls.Add(this.label_Domain, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.text_Domain, 1, 2);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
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
			// 
			// label_Port
			// 
			resources.ApplyResources(this.label_Port, "label_Port");
			this.label_Port.Name = "label_Port";
			// 
			// text_Port
			// 
			this.text_Port.AllowOnlyNumericInput = true;
			resources.ApplyResources(this.text_Port, "text_Port");
			this.text_Port.Name = "text_Port";
			// 
			// label_Domain
			// 
			resources.ApplyResources(this.label_Domain, "label_Domain");
			this.label_Domain.Name = "label_Domain";
			// 
			// text_Domain
			// 
			resources.ApplyResources(this.text_Domain, "text_Domain");
			this.text_Domain.Name = "text_Domain";
			// 
			// check_disableMessageArchive
			// 
			resources.ApplyResources(this.check_disableMessageArchive, "check_disableMessageArchive");
			this.check_disableMessageArchive.Name = "check_disableMessageArchive";
			// 
			// group_Miscellaneous
			// 
			resources.ApplyResources(this.group_Miscellaneous, "group_Miscellaneous");
			this.group_Miscellaneous.BoxStyle = RenriVel.Common.UI.Controls.SeparatorBox.Style.Etched;
			this.group_Miscellaneous.Controls.Add(this.flowLayoutPanel_Misc);
			this.group_Miscellaneous.Name = "group_Miscellaneous";
			// 
			// flowLayoutPanel_Misc
			// 
			resources.ApplyResources(this.flowLayoutPanel_Misc, "flowLayoutPanel_Misc");
			this.flowLayoutPanel_Misc.Controls.Add(this.check_disableMessageArchive);
			this.flowLayoutPanel_Misc.Name = "flowLayoutPanel_Misc";
			// 
			// JabberOptionsControl
			// 
			this.Controls.Add(this.group_Miscellaneous);
			this.Controls.Add(this.group_Server_Authentication);
			this.Controls.Add(this.group_Servers_OutgoingServer);
			this.Name = "JabberOptionsControl";
			resources.ApplyResources(this, "$this");
			this.group_Server_Authentication.ResumeLayout(false);
			this.group_Server_Authentication.PerformLayout();
			this.tableLayoutPanel2.ResumeLayout(false);
			this.tableLayoutPanel2.PerformLayout();
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			this.group_Servers_OutgoingServer.ResumeLayout(false);
			this.group_Servers_OutgoingServer.PerformLayout();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.group_Miscellaneous.ResumeLayout(false);
			this.group_Miscellaneous.PerformLayout();
			this.flowLayoutPanel_Misc.ResumeLayout(false);
			this.flowLayoutPanel_Misc.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		#region Data members

		private SeparatorBox group_Servers_OutgoingServer;
		private TableLayoutPanelEx tableLayoutPanel1;
		private ControlTextBox text_Host;
		private RightAlignedLabel label_Host;
		private RightAlignedLabel label_Port;
		private ControlTextBox text_Port;
		private SeparatorBox group_Server_Authentication;
		private TableLayoutPanelEx tableLayoutPanel2;
		private RightAlignedLabel label_LoginName;
		private RightAlignedLabel label_Password;
		private ControlTextBox text_Password;
		private ControlTextBox text_LoginName;
		private FlowLayoutPanelEx flowLayoutPanel1;
		private ControlRadioButton radio_UseIdentityCredentials;
		private ControlRadioButton radio_UseAccountCredentials;
		private ControlCheckBox check_UseSSL;
		private RightAlignedLabel label_Domain;
		private ControlTextBox text_Domain;
		private ControlCheckBox check_disableMessageArchive;
		private SeparatorBox group_Miscellaneous;
		private FlowLayoutPanelEx flowLayoutPanel_Misc;

		#endregion
	}
}
