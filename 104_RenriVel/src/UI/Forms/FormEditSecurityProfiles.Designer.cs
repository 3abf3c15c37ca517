using System.Windows.Forms;

namespace RenriVel.UI.Forms
{
	partial class FormEditSecurityProfiles
	{
		private System.ComponentModel.IContainer components = null;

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormEditSecurityProfiles));
			tableLayoutProperties = new TableLayoutPanel();
			labelName = new Label();
			checkEncryptMessages = new CheckBox();
			checkSignMessages = new CheckBox();
			textName = new RenriVel.Common.UI.Controls.TextBoxEx.TextBoxEx();
			labelSignSettings = new Label();
			buttonDetailEncryptingCertificate = new Button();
			checkIncludeCertificates = new CheckBox();
			labelEncryptSettings = new Label();
			comboAlgorithmEncryption = new ComboBox();
			comboAlgorithmSign = new ComboBox();
			buttonClearEncryptingCertificate = new Button();
			buttonDetailSigningCertificate = new Button();
			buttonSelectEncryptingCertificate = new Button();
			textCertificateEncryption = new RenriVel.Common.UI.Controls.TextBoxEx.TextBoxEx();
			buttonSelectSigningCertificate = new Button();
			buttonClearSigningCertificate = new Button();
			textCertificateSign = new RenriVel.Common.UI.Controls.TextBoxEx.TextBoxEx();
			groupProfileProperties = new GroupBox();
			flowFormOperations = new FlowLayoutPanel();
			button_Close = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
			buttonOk = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
			listSecurityProfiles = new ListBox();
			buttonAddProfile = new Button();
			buttonRemoveProfile = new Button();
			panelProfiles = new Panel();
			tableLayoutProfileActions = new TableLayoutPanel();
			tableLayoutProperties.SuspendLayout();
			groupProfileProperties.SuspendLayout();
			flowFormOperations.SuspendLayout();
			panelProfiles.SuspendLayout();
			tableLayoutProfileActions.SuspendLayout();
			SuspendLayout();
			// 
			// tableLayoutProperties
			// 
			resources.ApplyResources(tableLayoutProperties, "tableLayoutProperties");
			tableLayoutProperties.Controls.Add(labelName, 0, 0);
			tableLayoutProperties.Controls.Add(checkEncryptMessages, 1, 2);
			tableLayoutProperties.Controls.Add(checkSignMessages, 1, 1);
			tableLayoutProperties.Controls.Add(textName, 1, 0);
			tableLayoutProperties.Controls.Add(labelSignSettings, 0, 5);
			tableLayoutProperties.Controls.Add(buttonDetailEncryptingCertificate, 3, 8);
			tableLayoutProperties.Controls.Add(checkIncludeCertificates, 1, 3);
			tableLayoutProperties.Controls.Add(labelEncryptSettings, 0, 7);
			tableLayoutProperties.Controls.Add(comboAlgorithmEncryption, 4, 8);
			tableLayoutProperties.Controls.Add(comboAlgorithmSign, 4, 6);
			tableLayoutProperties.Controls.Add(buttonClearEncryptingCertificate, 2, 8);
			tableLayoutProperties.Controls.Add(buttonDetailSigningCertificate, 3, 6);
			tableLayoutProperties.Controls.Add(buttonSelectEncryptingCertificate, 1, 8);
			tableLayoutProperties.Controls.Add(textCertificateEncryption, 1, 7);
			tableLayoutProperties.Controls.Add(buttonSelectSigningCertificate, 1, 6);
			tableLayoutProperties.Controls.Add(buttonClearSigningCertificate, 2, 6);
			tableLayoutProperties.Controls.Add(textCertificateSign, 1, 5);
			tableLayoutProperties.Name = "tableLayoutProperties";
			// 
			// labelName
			// 
			resources.ApplyResources(labelName, "labelName");
			labelName.Name = "labelName";
			// 
			// checkEncryptMessages
			// 
			resources.ApplyResources(checkEncryptMessages, "checkEncryptMessages");
			tableLayoutProperties.SetColumnSpan(checkEncryptMessages, 4);
			checkEncryptMessages.Name = "checkEncryptMessages";
			checkEncryptMessages.UseVisualStyleBackColor = true;
			// 
			// checkSignMessages
			// 
			resources.ApplyResources(checkSignMessages, "checkSignMessages");
			tableLayoutProperties.SetColumnSpan(checkSignMessages, 4);
			checkSignMessages.Name = "checkSignMessages";
			checkSignMessages.UseVisualStyleBackColor = true;
			// 
			// textName
			// 
			resources.ApplyResources(textName, "textName");
			tableLayoutProperties.SetColumnSpan(textName, 4);
			textName.Name = "textName";
			textName.TextChanged += new System.EventHandler(textName_TextChanged);
			// 
			// labelSignSettings
			// 
			resources.ApplyResources(labelSignSettings, "labelSignSettings");
			labelSignSettings.Name = "labelSignSettings";
			// 
			// buttonDetailEncryptingCertificate
			// 
			resources.ApplyResources(buttonDetailEncryptingCertificate, "buttonDetailEncryptingCertificate");
			buttonDetailEncryptingCertificate.Name = "buttonDetailEncryptingCertificate";
			buttonDetailEncryptingCertificate.UseVisualStyleBackColor = true;
			buttonDetailEncryptingCertificate.Click += new System.EventHandler(buttonDetailEncryptingCertificate_Click);
			// 
			// checkIncludeCertificates
			// 
			resources.ApplyResources(checkIncludeCertificates, "checkIncludeCertificates");
			tableLayoutProperties.SetColumnSpan(checkIncludeCertificates, 4);
			checkIncludeCertificates.Name = "checkIncludeCertificates";
			checkIncludeCertificates.UseVisualStyleBackColor = true;
			// 
			// labelEncryptSettings
			// 
			resources.ApplyResources(labelEncryptSettings, "labelEncryptSettings");
			labelEncryptSettings.Name = "labelEncryptSettings";
			// 
			// comboAlgorithmEncryption
			// 
			resources.ApplyResources(comboAlgorithmEncryption, "comboAlgorithmEncryption");
			comboAlgorithmEncryption.DropDownStyle = ComboBoxStyle.DropDownList;
			comboAlgorithmEncryption.FormattingEnabled = true;
			comboAlgorithmEncryption.Items.AddRange(new object[] {
				resources.GetString("comboAlgorithmEncryption.Items"),
				resources.GetString("comboAlgorithmEncryption.Items1"),
				resources.GetString("comboAlgorithmEncryption.Items2"),
				resources.GetString("comboAlgorithmEncryption.Items3"),
				resources.GetString("comboAlgorithmEncryption.Items4")});
			comboAlgorithmEncryption.Name = "comboAlgorithmEncryption";
			// 
			// comboAlgorithmSign
			// 
			resources.ApplyResources(comboAlgorithmSign, "comboAlgorithmSign");
			comboAlgorithmSign.DropDownStyle = ComboBoxStyle.DropDownList;
			comboAlgorithmSign.FormattingEnabled = true;
			comboAlgorithmSign.Items.AddRange(new object[] {
				resources.GetString("comboAlgorithmSign.Items"),
				resources.GetString("comboAlgorithmSign.Items1")});
			comboAlgorithmSign.Name = "comboAlgorithmSign";
			// 
			// buttonClearEncryptingCertificate
			// 
			resources.ApplyResources(buttonClearEncryptingCertificate, "buttonClearEncryptingCertificate");
			buttonClearEncryptingCertificate.Name = "buttonClearEncryptingCertificate";
			buttonClearEncryptingCertificate.UseVisualStyleBackColor = true;
			buttonClearEncryptingCertificate.Click += new System.EventHandler(buttonClearEncryptingCertificate_Click);
			// 
			// buttonDetailSigningCertificate
			// 
			resources.ApplyResources(buttonDetailSigningCertificate, "buttonDetailSigningCertificate");
			buttonDetailSigningCertificate.Name = "buttonDetailSigningCertificate";
			buttonDetailSigningCertificate.UseVisualStyleBackColor = true;
			buttonDetailSigningCertificate.Click += new System.EventHandler(buttonDetailSigningCertificate_Click);
			// 
			// buttonSelectEncryptingCertificate
			// 
			resources.ApplyResources(buttonSelectEncryptingCertificate, "buttonSelectEncryptingCertificate");
			buttonSelectEncryptingCertificate.Name = "buttonSelectEncryptingCertificate";
			buttonSelectEncryptingCertificate.UseVisualStyleBackColor = true;
			buttonSelectEncryptingCertificate.Click += new System.EventHandler(buttonSelectEncryptingCertificate_Click);
			// 
			// textCertificateEncryption
			// 
			resources.ApplyResources(textCertificateEncryption, "textCertificateEncryption");
			tableLayoutProperties.SetColumnSpan(textCertificateEncryption, 4);
			textCertificateEncryption.Name = "textCertificateEncryption";
			textCertificateEncryption.ReadOnly = true;
			// 
			// buttonSelectSigningCertificate
			// 
			resources.ApplyResources(buttonSelectSigningCertificate, "buttonSelectSigningCertificate");
			buttonSelectSigningCertificate.Name = "buttonSelectSigningCertificate";
			buttonSelectSigningCertificate.UseVisualStyleBackColor = true;
			buttonSelectSigningCertificate.Click += new System.EventHandler(buttonSelectSigningCertificate_Click);
			// 
			// buttonClearSigningCertificate
			// 
			resources.ApplyResources(buttonClearSigningCertificate, "buttonClearSigningCertificate");
			buttonClearSigningCertificate.Name = "buttonClearSigningCertificate";
			buttonClearSigningCertificate.UseVisualStyleBackColor = true;
			buttonClearSigningCertificate.Click += new System.EventHandler(buttonClearSigningCertificate_Click);
			// 
			// textCertificateSign
			// 
			resources.ApplyResources(textCertificateSign, "textCertificateSign");
			tableLayoutProperties.SetColumnSpan(textCertificateSign, 4);
			textCertificateSign.Name = "textCertificateSign";
			textCertificateSign.ReadOnly = true;
			// 
			// groupProfileProperties
			// 
			resources.ApplyResources(groupProfileProperties, "groupProfileProperties");
			groupProfileProperties.Controls.Add(tableLayoutProperties);
			groupProfileProperties.Name = "groupProfileProperties";
			groupProfileProperties.TabStop = false;
			// 
			// flowFormOperations
			// 
			resources.ApplyResources(flowFormOperations, "flowFormOperations");
			flowFormOperations.Controls.Add(button_Close);
			flowFormOperations.Controls.Add(buttonOk);
			flowFormOperations.Name = "flowFormOperations";
			// 
			// button_Close
			// 
			button_Close.DialogResult = DialogResult.Cancel;
			resources.ApplyResources(button_Close, "button_Close");
			button_Close.Name = "button_Close";
			button_Close.Style = RenriVel.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.Text;
			button_Close.ToolStripStyle = false;
			// 
			// buttonOk
			// 
			buttonOk.DialogResult = DialogResult.OK;
			buttonOk.IsHighlighted = true;
			resources.ApplyResources(buttonOk, "buttonOk");
			buttonOk.Name = "buttonOk";
			buttonOk.Style = RenriVel.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.Text;
			buttonOk.ToolStripStyle = false;
			buttonOk.Click += new System.EventHandler(buttonOk_Click);
			// 
			// listSecurityProfiles
			// 
			resources.ApplyResources(listSecurityProfiles, "listSecurityProfiles");
			listSecurityProfiles.DrawMode = DrawMode.OwnerDrawFixed;
			listSecurityProfiles.FormattingEnabled = true;
			listSecurityProfiles.Name = "listSecurityProfiles";
			listSecurityProfiles.DrawItem += new DrawItemEventHandler(listSecurityProfiles_DrawItem);
			listSecurityProfiles.SelectedIndexChanged += new System.EventHandler(checkedListSecurityProfiles_SelectedIndexChanged);
			// 
			// buttonAddProfile
			// 
			resources.ApplyResources(buttonAddProfile, "buttonAddProfile");
			buttonAddProfile.Name = "buttonAddProfile";
			buttonAddProfile.UseVisualStyleBackColor = true;
			buttonAddProfile.Click += new System.EventHandler(buttonAddProfile_Click);
			// 
			// buttonRemoveProfile
			// 
			resources.ApplyResources(buttonRemoveProfile, "buttonRemoveProfile");
			buttonRemoveProfile.Name = "buttonRemoveProfile";
			buttonRemoveProfile.UseVisualStyleBackColor = true;
			buttonRemoveProfile.Click += new System.EventHandler(buttonRemoveProfile_Click);
			// 
			// panelProfiles
			// 
			panelProfiles.Controls.Add(listSecurityProfiles);
			panelProfiles.Controls.Add(tableLayoutProfileActions);
			resources.ApplyResources(panelProfiles, "panelProfiles");
			panelProfiles.Name = "panelProfiles";
			// 
			// tableLayoutProfileActions
			// 
			resources.ApplyResources(tableLayoutProfileActions, "tableLayoutProfileActions");
			tableLayoutProfileActions.Controls.Add(buttonAddProfile, 0, 0);
			tableLayoutProfileActions.Controls.Add(buttonRemoveProfile, 0, 1);
			tableLayoutProfileActions.Name = "tableLayoutProfileActions";
			// 
			// FormEditSecurityProfiles
			// 
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Dpi;
			Controls.Add(panelProfiles);
			Controls.Add(groupProfileProperties);
			Controls.Add(flowFormOperations);
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "FormEditSecurityProfiles";
			ShowIcon = false;
			ShowInTaskbar = false;
			FormClosed += new FormClosedEventHandler(FormEditSecurityProfiles_FormClosed);
			tableLayoutProperties.ResumeLayout(false);
			tableLayoutProperties.PerformLayout();
			groupProfileProperties.ResumeLayout(false);
			groupProfileProperties.PerformLayout();
			flowFormOperations.ResumeLayout(false);
			flowFormOperations.PerformLayout();
			panelProfiles.ResumeLayout(false);
			panelProfiles.PerformLayout();
			tableLayoutProfileActions.ResumeLayout(false);
			tableLayoutProfileActions.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}

		#endregion

		private TableLayoutPanel tableLayoutProperties;
		private ComboBox comboAlgorithmEncryption;
		private ComboBox comboAlgorithmSign;
		private RenriVel.Common.UI.Controls.TextBoxEx.TextBoxEx textCertificateEncryption;
		private RenriVel.Common.UI.Controls.TextBoxEx.TextBoxEx textCertificateSign;
		private Button buttonSelectSigningCertificate;
		private Button buttonSelectEncryptingCertificate;
		private CheckBox checkIncludeCertificates;
		private CheckBox checkEncryptMessages;
		private CheckBox checkSignMessages;
		private GroupBox groupProfileProperties;
		private FlowLayoutPanel flowFormOperations;
		private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton button_Close;
		private Label labelSignSettings;
		private Label labelEncryptSettings;
		private Label labelName;
		private Button buttonAddProfile;
		private Button buttonRemoveProfile;
		private RenriVel.Common.UI.Controls.TextBoxEx.TextBoxEx textName;
		private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton buttonOk;
		private ListBox listSecurityProfiles;
		private Button buttonClearSigningCertificate;
		private Button buttonClearEncryptingCertificate;
		private Button buttonDetailSigningCertificate;
		private Button buttonDetailEncryptingCertificate;
		private Panel panelProfiles;
		private TableLayoutPanel tableLayoutProfileActions;
	}
}
