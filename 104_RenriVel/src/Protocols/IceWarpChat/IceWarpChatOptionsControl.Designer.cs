using System;
using System.ComponentModel;
using System.Windows.Forms;

using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlButtons;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.Resources;

namespace RenriVel.Protocols.IceWarpChat {
	/// <summary>
	/// Implements an IceWarp Chat options control.
	/// </summary>
#pragma warning disable CA1001
	public partial class IceWarpChatOptionsControl {
#pragma warning restore CA1001
		/// <inheritdoc />
		protected override void Dispose( bool disposing ) {
			if( disposing && (components != null) ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code

		private IContainer components;
		private SeparatorBox group_Server_Server;
		private TableLayoutPanelEx tableLayoutPanel_Server;
		private SeparatorBox group_Server_Authentication;
		private TableLayoutPanelEx tableLayoutPanel_Authentication;
		private RightAlignedLabel label_Host;
		private ControlTextBox textBox_Host;
		private RightAlignedLabel label_UserName;
		private ControlRadioButton controlRadioButton_IdentityCredentials;
		private ControlRadioButton controlRadioButton_CustomCredentials;
		private RightAlignedLabel labelPassword;
		private ControlTextBox textBox_UserName;
		private ControlTextBox textBox_Password;

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( IceWarpChatOptionsControl ) );
			this.group_Server_Server = new RenriVel.Common.UI.Controls.SeparatorBox();
			this.tableLayoutPanel_Server = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
			this.label_Host = new RenriVel.Common.UI.Controls.RightAlignedLabel();
			this.textBox_Host = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
			this.group_Server_Authentication = new RenriVel.Common.UI.Controls.SeparatorBox();
			this.tableLayoutPanel_Authentication = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
			this.label_UserName = new RenriVel.Common.UI.Controls.RightAlignedLabel();
			this.controlRadioButton_IdentityCredentials = new RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton();
			this.controlRadioButton_CustomCredentials = new RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton();
			this.labelPassword = new RenriVel.Common.UI.Controls.RightAlignedLabel();
			this.textBox_UserName = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
			this.textBox_Password = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
			this.group_Server_Server.SuspendLayout();
			this.tableLayoutPanel_Server.SuspendLayout();
			this.group_Server_Authentication.SuspendLayout();
			this.tableLayoutPanel_Authentication.SuspendLayout();
			this.SuspendLayout();
			//
			// group_Server_Server
			//
			resources.ApplyResources( this.group_Server_Server, "group_Server_Server" );
			this.group_Server_Server.BoxStyle = RenriVel.Common.UI.Controls.SeparatorBox.Style.Singular;
			this.group_Server_Server.Controls.Add( this.tableLayoutPanel_Server );
			this.group_Server_Server.Name = "group_Server_Server";
			//
			// tableLayoutPanel_Server
			//
			resources.ApplyResources( this.tableLayoutPanel_Server, "tableLayoutPanel_Server" );
			this.tableLayoutPanel_Server.Controls.Add( this.label_Host, 0, 0 );
			this.tableLayoutPanel_Server.Controls.Add( this.textBox_Host, 1, 0 );
			this.tableLayoutPanel_Server.Name = "tableLayoutPanel_Server";
			//
			// label_Host
			//
			resources.ApplyResources( this.label_Host, "label_Host" );
			this.label_Host.Name = "label_Host";
			//
			// textBox_Host
			//
			resources.ApplyResources( this.textBox_Host, "textBox_Host" );
			this.textBox_Host.Name = "textBox_Host";
			//
			// group_Server_Authentication
			//
			resources.ApplyResources( this.group_Server_Authentication, "group_Server_Authentication" );
			this.group_Server_Authentication.BoxStyle = RenriVel.Common.UI.Controls.SeparatorBox.Style.Singular;
			this.group_Server_Authentication.Controls.Add( this.tableLayoutPanel_Authentication );
			this.group_Server_Authentication.Name = "group_Server_Authentication";
			//
			// tableLayoutPanel_Authentication
			//
			resources.ApplyResources( this.tableLayoutPanel_Authentication, "tableLayoutPanel_Authentication" );
			this.tableLayoutPanel_Authentication.Controls.Add( this.label_UserName, 0, 2 );
			this.tableLayoutPanel_Authentication.Controls.Add( this.controlRadioButton_IdentityCredentials, 0, 0 );
			this.tableLayoutPanel_Authentication.Controls.Add( this.controlRadioButton_CustomCredentials, 0, 1 );
			this.tableLayoutPanel_Authentication.Controls.Add( this.labelPassword, 0, 3 );
			this.tableLayoutPanel_Authentication.Controls.Add( this.textBox_UserName, 1, 2 );
			this.tableLayoutPanel_Authentication.Controls.Add( this.textBox_Password, 1, 3 );
			this.tableLayoutPanel_Authentication.Name = "tableLayoutPanel_Authentication";
			//
			// label_UserName
			//
			resources.ApplyResources( this.label_UserName, "label_UserName" );
			this.label_UserName.Name = "label_UserName";
			//
			// controlRadioButton_IdentityCredentials
			//
			this.tableLayoutPanel_Authentication.SetColumnSpan( this.controlRadioButton_IdentityCredentials, 2 );
			resources.ApplyResources( this.controlRadioButton_IdentityCredentials, "controlRadioButton_IdentityCredentials" );
			this.controlRadioButton_IdentityCredentials.Name = "controlRadioButton_IdentityCredentials";
			//
			// controlRadioButton_CustomCredentials
			//
			this.tableLayoutPanel_Authentication.SetColumnSpan( this.controlRadioButton_CustomCredentials, 2 );
			resources.ApplyResources( this.controlRadioButton_CustomCredentials, "controlRadioButton_CustomCredentials" );
			this.controlRadioButton_CustomCredentials.Name = "controlRadioButton_CustomCredentials";
			this.controlRadioButton_CustomCredentials.CheckedChanged += new System.EventHandler( this.controlRadioButton_CustomCredentials_CheckedChanged );
			//
			// labelPassword
			//
			resources.ApplyResources( this.labelPassword, "labelPassword" );
			this.labelPassword.Name = "labelPassword";
			//
			// textBox_UserName
			//
			resources.ApplyResources( this.textBox_UserName, "textBox_UserName" );
			this.textBox_UserName.Name = "textBox_UserName";
			//
			// textBox_Password
			//
			resources.ApplyResources( this.textBox_Password, "textBox_Password" );
			this.textBox_Password.Name = "textBox_Password";
			this.textBox_Password.UseSystemPasswordChar = true;
			//
			// $this
			//
			resources.ApplyResources( this, "$this" );
			this.Controls.Add( this.group_Server_Authentication );
			this.Controls.Add( this.group_Server_Server );
			this.Name = "IceWarpChatOptionsControl";
			this.group_Server_Server.ResumeLayout( false );
			this.tableLayoutPanel_Server.ResumeLayout( false );
			this.tableLayoutPanel_Server.PerformLayout();
			this.group_Server_Authentication.ResumeLayout( false );
			this.tableLayoutPanel_Authentication.ResumeLayout( false );
			this.tableLayoutPanel_Authentication.PerformLayout();
			this.ResumeLayout( false );
			this.PerformLayout();

		}

		#endregion
	}
}
