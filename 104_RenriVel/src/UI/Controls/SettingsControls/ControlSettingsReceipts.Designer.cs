using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlButtons;

namespace RenriVel.UI.Controls.SettingsControls;

public partial class ControlSettingsReceipts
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

	#region Windows Form Designer generated code

	/// <summary> 
	/// Required method for Designer support - do not modify 
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlSettingsReceipts));
		tableLayoutPanel23 = new TableLayoutPanelEx();
		group_Receipts_RequestingDelivery = new SeparatorBox();
		tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
		label_Receipts_UseThisOptionDelivery = new LabelEx();
		check_Receipts_AlwaysRequestDeliveryReceipt = new ControlCheckBox();
		group_Receipts_Requesting = new SeparatorBox();
		tableLayoutPanelEx1 = new TableLayoutPanelEx();
		label_Receipts_UseThisOption = new LabelEx();
		check_Receipts_AlwaysRequestReceipt = new ControlCheckBox();
		label_Receipts_Receiving = new LabelEx();
		radio_Receipts_ReadReceiptsNever = new ControlRadioButton();
		radio_Receipts_ReadReceiptsNotify = new ControlRadioButton();
		radio_Receipts_ReadReceiptsAlways = new ControlRadioButton();
		tableLayoutPanel23.SuspendLayout();
		group_Receipts_RequestingDelivery.SuspendLayout();
		tableLayoutPanel1.SuspendLayout();
		group_Receipts_Requesting.SuspendLayout();
		tableLayoutPanelEx1.SuspendLayout();
		SuspendLayout();
		// 
		// tableLayoutPanel23
		// 
		resources.ApplyResources(tableLayoutPanel23, "tableLayoutPanel23");
		tableLayoutPanel23.Controls.Add(group_Receipts_RequestingDelivery, 0, 0);
		tableLayoutPanel23.Controls.Add(group_Receipts_Requesting, 0, 1);
		tableLayoutPanel23.Name = "tableLayoutPanel23";
		// 
		// group_Receipts_RequestingDelivery
		// 
		resources.ApplyResources(group_Receipts_RequestingDelivery, "group_Receipts_RequestingDelivery");
		group_Receipts_RequestingDelivery.BoxStyle = SeparatorBox.Style.MultiBar;
		group_Receipts_RequestingDelivery.Controls.Add(tableLayoutPanel1);
		group_Receipts_RequestingDelivery.Name = "group_Receipts_RequestingDelivery";
		// 
		// tableLayoutPanel1
		// 
		resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
		tableLayoutPanel1.Controls.Add(label_Receipts_UseThisOptionDelivery, 0, 0);
		tableLayoutPanel1.Controls.Add(check_Receipts_AlwaysRequestDeliveryReceipt, 0, 1);
		tableLayoutPanel1.Name = "tableLayoutPanel1";
		// 
		// label_Receipts_UseThisOptionDelivery
		// 
		resources.ApplyResources(label_Receipts_UseThisOptionDelivery, "label_Receipts_UseThisOptionDelivery");
		label_Receipts_UseThisOptionDelivery.Name = "label_Receipts_UseThisOptionDelivery";
		// 
		// check_Receipts_AlwaysRequestDeliveryReceipt
		// 
		resources.ApplyResources(check_Receipts_AlwaysRequestDeliveryReceipt, "check_Receipts_AlwaysRequestDeliveryReceipt");
		check_Receipts_AlwaysRequestDeliveryReceipt.Name = "check_Receipts_AlwaysRequestDeliveryReceipt";
		// 
		// group_Receipts_Requesting
		// 
		resources.ApplyResources(group_Receipts_Requesting, "group_Receipts_Requesting");
		group_Receipts_Requesting.BoxStyle = SeparatorBox.Style.MultiBar;
		group_Receipts_Requesting.Controls.Add(tableLayoutPanelEx1);
		group_Receipts_Requesting.Name = "group_Receipts_Requesting";
		// 
		// tableLayoutPanelEx1
		// 
		resources.ApplyResources(tableLayoutPanelEx1, "tableLayoutPanelEx1");
		tableLayoutPanelEx1.Controls.Add(label_Receipts_UseThisOption, 0, 0);
		tableLayoutPanelEx1.Controls.Add(check_Receipts_AlwaysRequestReceipt, 0, 1);
		tableLayoutPanelEx1.Controls.Add(label_Receipts_Receiving, 0, 2);
		tableLayoutPanelEx1.Controls.Add(radio_Receipts_ReadReceiptsNever, 0, 3);
		tableLayoutPanelEx1.Controls.Add(radio_Receipts_ReadReceiptsNotify, 0, 4);
		tableLayoutPanelEx1.Controls.Add(radio_Receipts_ReadReceiptsAlways, 0, 5);
		tableLayoutPanelEx1.Name = "tableLayoutPanelEx1";
		// 
		// label_Receipts_UseThisOption
		// 
		resources.ApplyResources(label_Receipts_UseThisOption, "label_Receipts_UseThisOption");
		label_Receipts_UseThisOption.Name = "label_Receipts_UseThisOption";
		// 
		// check_Receipts_AlwaysRequestReceipt
		// 
		resources.ApplyResources(check_Receipts_AlwaysRequestReceipt, "check_Receipts_AlwaysRequestReceipt");
		check_Receipts_AlwaysRequestReceipt.Name = "check_Receipts_AlwaysRequestReceipt";
		// 
		// label_Receipts_Receiving
		// 
		resources.ApplyResources(label_Receipts_Receiving, "label_Receipts_Receiving");
		label_Receipts_Receiving.Name = "label_Receipts_Receiving";
		// 
		// radio_Receipts_ReadReceiptsNever
		// 
		resources.ApplyResources(radio_Receipts_ReadReceiptsNever, "radio_Receipts_ReadReceiptsNever");
		radio_Receipts_ReadReceiptsNever.Name = "radio_Receipts_ReadReceiptsNever";
		// 
		// radio_Receipts_ReadReceiptsNotify
		// 
		resources.ApplyResources(radio_Receipts_ReadReceiptsNotify, "radio_Receipts_ReadReceiptsNotify");
		radio_Receipts_ReadReceiptsNotify.Name = "radio_Receipts_ReadReceiptsNotify";
		// 
		// radio_Receipts_ReadReceiptsAlways
		// 
		resources.ApplyResources(radio_Receipts_ReadReceiptsAlways, "radio_Receipts_ReadReceiptsAlways");
		radio_Receipts_ReadReceiptsAlways.Name = "radio_Receipts_ReadReceiptsAlways";
		// 
		// ControlSettingsReceipts
		// 
		Controls.Add(tableLayoutPanel23);
		Name = "ControlSettingsReceipts";
		resources.ApplyResources(this, "$this");
		tableLayoutPanel23.ResumeLayout(false);
		tableLayoutPanel23.PerformLayout();
		group_Receipts_RequestingDelivery.ResumeLayout(false);
		group_Receipts_RequestingDelivery.PerformLayout();
		tableLayoutPanel1.ResumeLayout(false);
		tableLayoutPanel1.PerformLayout();
		group_Receipts_Requesting.ResumeLayout(false);
		group_Receipts_Requesting.PerformLayout();
		tableLayoutPanelEx1.ResumeLayout(false);
		tableLayoutPanelEx1.PerformLayout();
		ResumeLayout(false);
	}

	#endregion

	private TableLayoutPanelEx tableLayoutPanel23;
	private SeparatorBox group_Receipts_Requesting;
	private ControlRadioButton radio_Receipts_ReadReceiptsAlways;
	private Common.UI.Controls.LabelEx label_Receipts_Receiving;
	private ControlRadioButton radio_Receipts_ReadReceiptsNotify;
	private Common.UI.Controls.LabelEx label_Receipts_UseThisOption;
	private ControlRadioButton radio_Receipts_ReadReceiptsNever;
	private ControlCheckBox check_Receipts_AlwaysRequestReceipt;
	private SeparatorBox group_Receipts_RequestingDelivery;
	private ControlCheckBox check_Receipts_AlwaysRequestDeliveryReceipt;
	private Common.UI.Controls.LabelEx label_Receipts_UseThisOptionDelivery;
	private TableLayoutPanelEx tableLayoutPanelEx1;
	private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
}
