namespace RenriVel.UI.Forms;

partial class FormIMIncomingFileTransfer
{
	private System.ComponentModel.IContainer components;

	#region Windows Form Designer generated code

	private void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormIMIncomingFileTransfer));
		this.pictureOnlineStatus = new System.Windows.Forms.PictureBox();
		this.labelUIN = new RenriVel.Common.UI.Controls.LabelEx();
		this.labelFromLabel = new RenriVel.Common.UI.Controls.LabelEx();
		this.labelFrom = new RenriVel.Common.UI.Controls.LabelEx();
		this.labelDate = new RenriVel.Common.UI.Controls.LabelEx();
		this.labelDateLabel = new RenriVel.Common.UI.Controls.LabelEx();
		this.labelFileLabel = new RenriVel.Common.UI.Controls.LabelEx();
		this.labelDescriptionLabel = new RenriVel.Common.UI.Controls.LabelEx();
		this.textDescription = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
		this.tableLayoutPanel = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
		this.selectableLabelFile = new RenriVel.Common.UI.Controls.SelectableLabel();
		this.tableLayoutPanel1 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
		this.labelSaveToLabel = new RenriVel.Common.UI.Controls.LabelEx();
		this.textFileName = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
		this.buttonBrowse = new RenriVel.Common.UI.Controls.ControlButton();
		this.flowLayoutPanel1 = new RenriVel.Common.UI.Controls.OkSaveCancelFlowLayoutPanel();
		this.buttonDecline = new RenriVel.Common.UI.Controls.ControlButton();
		this.buttonAccept = new RenriVel.Common.UI.Controls.ControlButton();
		this.toolStripLookButtonProfile = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
		this.tableLayoutPanel2 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
		this.tableLayoutPanel3 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
		((System.ComponentModel.ISupportInitialize)(this.pictureOnlineStatus)).BeginInit();
		this.tableLayoutPanel.SuspendLayout();
		this.tableLayoutPanel1.SuspendLayout();
		this.flowLayoutPanel1.SuspendLayout();
		this.tableLayoutPanel2.SuspendLayout();
		this.tableLayoutPanel3.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
		this.SuspendLayout();
		// 
		// pictureOnlineStatus
		// 
		resources.ApplyResources(this.pictureOnlineStatus, "pictureOnlineStatus");
		this.pictureOnlineStatus.Name = "pictureOnlineStatus";
		this.pictureOnlineStatus.TabStop = false;
		// 
		// labelUIN
		// 
		resources.ApplyResources(this.labelUIN, "labelUIN");
		this.labelUIN.Name = "labelUIN";
		// 
		// labelFromLabel
		// 
		resources.ApplyResources(this.labelFromLabel, "labelFromLabel");
		this.labelFromLabel.Name = "labelFromLabel";
		// 
		// labelFrom
		// 
		this.labelFrom.AutoEllipsis = true;
		resources.ApplyResources(this.labelFrom, "labelFrom");
		this.labelFrom.Name = "labelFrom";
		// 
		// labelDate
		// 
		this.labelDate.AutoEllipsis = true;
		resources.ApplyResources(this.labelDate, "labelDate");
		this.labelDate.Name = "labelDate";
		// 
		// labelDateLabel
		// 
		resources.ApplyResources(this.labelDateLabel, "labelDateLabel");
		this.labelDateLabel.Name = "labelDateLabel";
		// 
		// labelFileLabel
		// 
		resources.ApplyResources(this.labelFileLabel, "labelFileLabel");
		this.labelFileLabel.Name = "labelFileLabel";
		// 
		// labelDescriptionLabel
		// 
		resources.ApplyResources(this.labelDescriptionLabel, "labelDescriptionLabel");
		this.labelDescriptionLabel.Name = "labelDescriptionLabel";
		// 
		// textDescription
		// 
		resources.ApplyResources(this.textDescription, "textDescription");
		this.textDescription.Multiline = true;
		this.textDescription.Name = "textDescription";
		this.textDescription.ReadOnly = true;
		// 
		// tableLayoutPanel
		// 
		resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
		this.tableLayoutPanel.Controls.Add(this.labelFromLabel, 0, 0);
		this.tableLayoutPanel.Controls.Add(this.labelFrom, 1, 0);
		this.tableLayoutPanel.Controls.Add(this.labelDateLabel, 0, 1);
		this.tableLayoutPanel.Controls.Add(this.labelDate, 1, 1);
		this.tableLayoutPanel.Controls.Add(this.labelFileLabel, 0, 2);
		this.tableLayoutPanel.Controls.Add(this.selectableLabelFile, 1, 2);
		this.tableLayoutPanel.Name = "tableLayoutPanel";
		// 
		// selectableLabelFile
		// 
		this.selectableLabelFile.Cursor = System.Windows.Forms.Cursors.IBeam;
		resources.ApplyResources(this.selectableLabelFile, "selectableLabelFile");
		this.selectableLabelFile.Name = "selectableLabelFile";
		this.selectableLabelFile.ShowCaret = false;
		this.selectableLabelFile.UseMnemonic = false;
		// 
		// tableLayoutPanel1
		// 
		resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
		this.tableLayoutPanel1.Controls.Add(this.labelSaveToLabel, 0, 0);
		this.tableLayoutPanel1.Controls.Add(this.textFileName, 1, 0);
		this.tableLayoutPanel1.Controls.Add(this.buttonBrowse, 2, 0);
		this.tableLayoutPanel1.Name = "tableLayoutPanel1";
		// 
		// labelSaveToLabel
		// 
		resources.ApplyResources(this.labelSaveToLabel, "labelSaveToLabel");
		this.labelSaveToLabel.Name = "labelSaveToLabel";
		// 
		// textFileName
		// 
		resources.ApplyResources(this.textFileName, "textFileName");
		this.textFileName.Name = "textFileName";
		// 
		// buttonBrowse
		// 
		resources.ApplyResources(this.buttonBrowse, "buttonBrowse");
		this.buttonBrowse.Name = "buttonBrowse";
		this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
		// 
		// flowLayoutPanel1
		// 
		resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
		this.flowLayoutPanel1.Controls.Add(this.buttonDecline);
		this.flowLayoutPanel1.Controls.Add(this.buttonAccept);
		this.flowLayoutPanel1.Name = "flowLayoutPanel1";
		// 
		// buttonDecline
		// 
		this.buttonDecline.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		resources.ApplyResources(this.buttonDecline, "buttonDecline");
		this.buttonDecline.Name = "buttonDecline";
		this.buttonDecline.Click += new System.EventHandler(this.buttonDecline_Click);
		// 
		// buttonAccept
		// 
		this.buttonAccept.DialogResult = System.Windows.Forms.DialogResult.OK;
		resources.ApplyResources(this.buttonAccept, "buttonAccept");
		this.buttonAccept.Name = "buttonAccept";
		this.buttonAccept.Click += new System.EventHandler(this.buttonAccept_Click);
		// 
		// toolStripLookButtonProfile
		// 
		resources.ApplyResources(this.toolStripLookButtonProfile, "toolStripLookButtonProfile");
		this.toolStripLookButtonProfile.Name = "toolStripLookButtonProfile";
		this.toolStripLookButtonProfile.Style = RenriVel.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.Image;
		this.toolStripLookButtonProfile.Click += new System.EventHandler(this.toolStripLookButtonProfile_ButtonClicked);
		// 
		// tableLayoutPanel2
		// 
		resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
		this.tableLayoutPanel2.Controls.Add(this.pictureOnlineStatus, 0, 0);
		this.tableLayoutPanel2.Controls.Add(this.labelUIN, 1, 0);
		this.tableLayoutPanel2.Controls.Add(this.toolStripLookButtonProfile, 2, 0);
		this.tableLayoutPanel2.Name = "tableLayoutPanel2";
		// 
		// tableLayoutPanel3
		// 
		resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
		this.tableLayoutPanel3.Controls.Add(this.tableLayoutPanel2, 0, 0);
		this.tableLayoutPanel3.Controls.Add(this.tableLayoutPanel, 0, 1);
		this.tableLayoutPanel3.Controls.Add(this.labelDescriptionLabel, 0, 2);
		this.tableLayoutPanel3.Controls.Add(this.textDescription, 0, 3);
		this.tableLayoutPanel3.Controls.Add(this.tableLayoutPanel1, 0, 4);
		this.tableLayoutPanel3.Controls.Add(this.flowLayoutPanel1, 0, 5);
		this.tableLayoutPanel3.Name = "tableLayoutPanel3";
		// 
		// FormIMIncomingFileTransfer
		// 
		this.AcceptButton = this.buttonAccept;
		resources.ApplyResources(this, "$this");
		this.CancelButton = this.buttonDecline;
		this.Controls.Add(this.tableLayoutPanel3);
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		this.IconLight = ((System.Drawing.Icon)(resources.GetObject("$this.IconLight")));
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "FormIMIncomingFileTransfer";
		((System.ComponentModel.ISupportInitialize)(this.pictureOnlineStatus)).EndInit();
		this.tableLayoutPanel.ResumeLayout(false);
		this.tableLayoutPanel.PerformLayout();
		this.tableLayoutPanel1.ResumeLayout(false);
		this.tableLayoutPanel1.PerformLayout();
		this.flowLayoutPanel1.ResumeLayout(false);
		this.flowLayoutPanel1.PerformLayout();
		this.tableLayoutPanel2.ResumeLayout(false);
		this.tableLayoutPanel2.PerformLayout();
		this.tableLayoutPanel3.ResumeLayout(false);
		this.tableLayoutPanel3.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(this)).EndInit();
		this.ResumeLayout(false);
	}

	#endregion

	private System.Windows.Forms.PictureBox pictureOnlineStatus;
	private RenriVel.Common.UI.Controls.LabelEx labelUIN;
	private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton toolStripLookButtonProfile;
	private RenriVel.Common.UI.Controls.LabelEx labelFromLabel;
	private RenriVel.Common.UI.Controls.LabelEx labelFrom;
	private RenriVel.Common.UI.Controls.LabelEx labelDate;
	private RenriVel.Common.UI.Controls.LabelEx labelDateLabel;
	private RenriVel.Common.UI.Controls.LabelEx labelFileLabel;
	private RenriVel.Common.UI.Controls.SelectableLabel selectableLabelFile;
	private RenriVel.Common.UI.Controls.LabelEx labelDescriptionLabel;
	private RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox textDescription;
	private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel;
	private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel1;
	private RenriVel.Common.UI.Controls.OkSaveCancelFlowLayoutPanel flowLayoutPanel1;
	private RenriVel.Common.UI.Controls.ControlButton buttonDecline;
	private RenriVel.Common.UI.Controls.ControlButton buttonAccept;
	private RenriVel.Common.UI.Controls.LabelEx labelSaveToLabel;
	private RenriVel.Common.UI.Controls.ControlButton buttonBrowse;
	private RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox textFileName;
	private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel2;
	private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel3;
}
