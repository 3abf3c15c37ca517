using System.ComponentModel;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.RestoreState;
using RenriVel.UI.Controls;

namespace RenriVel.UI.Forms
{
	partial class formDataAccounts
	{
		private IContainer components;
		private DoubleBufferPanel panel_Details;
		private ControlDataGrid dataGridAccounts;
		private ControlToolStripButton stripButton_NewDataFile;
		private ControlToolStripButton stripButton_MoveDown;
		private ControlToolStripButton stripButton_MoveUp;
		private ControlToolStripButton stripButton_Mount;
		private AutomationViewPanel panelPadding;
		private ControlToolStripButton stripButton_Unmount;
		private TableLayoutPanelEx tableLayoutPanelEx1;
		RealPosition realPosition;
		private SeparatorBox group_Properties;
		private TableLayoutPanelEx tableLayout_Properties;
		private RightAlignedLabel label_Properties_FileLocation;
		private RightAlignedLabel label_Properties_DisplayName;
		private RightAlignedLabel label_Properties_FileSize;
		private RightAlignedLabel label_Properties_Identifier;
		private ControlChooseAccountAvatar controlChooseAccountAvatar;
		private LabelEx label_Properties_Identifier_Value;
		private LabelEx label_Properties_FileSize_Value;
		private LabelEx label_Properties_FileLocation_Value;
		private ControlTextBox textBox_DisplayName;

		private void InitializeComponent()
		{
			components = new Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(formDataAccounts));
			panel_Details = new DoubleBufferPanel();
			group_Properties = new SeparatorBox();
			tableLayout_Properties = new TableLayoutPanelEx();
			controlChooseAccountAvatar = new ControlChooseAccountAvatar();
			label_Properties_FileLocation = new RightAlignedLabel();
			label_Properties_DisplayName = new RightAlignedLabel();
			label_Properties_FileSize = new RightAlignedLabel();
			label_Properties_Identifier = new RightAlignedLabel();
			label_Properties_Identifier_Value = new LabelEx();
			label_Properties_FileSize_Value = new LabelEx();
			label_Properties_FileLocation_Value = new LabelEx();
			textBox_DisplayName = new ControlTextBox();
			dataGridAccounts = new ControlDataGrid();
			stripButton_NewDataFile = new ControlToolStripButton();
			stripButton_Mount = new ControlToolStripButton();
			stripButton_MoveUp = new ControlToolStripButton();
			stripButton_MoveDown = new ControlToolStripButton();
			panelPadding = new AutomationViewPanel();
			stripButton_Unmount = new ControlToolStripButton();
			tableLayoutPanelEx1 = new TableLayoutPanelEx();
			realPosition = new global::RenriVel.RestoreState.RealPosition(components);
			toolStrip_Center.SuspendLayout();
			panel_Content.SuspendLayout();
			panel_Details.SuspendLayout();
			group_Properties.SuspendLayout();
			tableLayout_Properties.SuspendLayout();
			panelPadding.SuspendLayout();
			tableLayoutPanelEx1.SuspendLayout();
			((ISupportInitialize)(realPosition)).BeginInit();
			((ISupportInitialize)this).BeginInit();
			SuspendLayout();
			// 
			// stripButton_ActionButton
			// 
			resources.ApplyResources(stripButton_ActionButton, "stripButton_ActionButton");
			stripButton_ActionButton.Click += stripButton_ActionButton_Click;
			// 
			// toolStrip_Center
			// 
			toolStrip_Center.Items.Add(stripButton_NewDataFile);
			toolStrip_Center.Items.Add(stripButton_Mount);
			toolStrip_Center.Items.Add(stripButton_Unmount);
			toolStrip_Center.Items.Add(stripButton_MoveUp);
			toolStrip_Center.Items.Add(stripButton_MoveDown);
			resources.ApplyResources(toolStrip_Center, "toolStrip_Center");
			// 
			// panel_Content
			// 
			panel_Content.Controls.Add(panelPadding);
			panel_Content.Controls.Add(tableLayoutPanelEx1);
			resources.ApplyResources(panel_Content, "panel_Content");
			// 
			// panel_Details
			// 
			panel_Details.Controls.Add(group_Properties);
			resources.ApplyResources(panel_Details, "panel_Details");
			panel_Details.Name = "panel_Details";
			panel_Details.ShowInAutomationContentView = false;
			panel_Details.Paint += panel_Details_Paint;
			// 
			// group_Properties
			// 
			resources.ApplyResources(group_Properties, "group_Properties");
			group_Properties.BoxStyle = SeparatorBox.Style.LinePlusText;
			group_Properties.Controls.Add(tableLayout_Properties);
			group_Properties.Name = "group_Properties";
			// 
			// tableLayout_Properties
			// 
			resources.ApplyResources(tableLayout_Properties, "tableLayout_Properties");
			tableLayout_Properties.Controls.Add(controlChooseAccountAvatar, 2, 0);
			tableLayout_Properties.Controls.Add(label_Properties_FileLocation, 0, 0);
			tableLayout_Properties.Controls.Add(label_Properties_DisplayName, 0, 1);
			tableLayout_Properties.Controls.Add(label_Properties_FileSize, 0, 2);
			tableLayout_Properties.Controls.Add(label_Properties_Identifier, 0, 3);
			tableLayout_Properties.Controls.Add(label_Properties_Identifier_Value, 1, 3);
			tableLayout_Properties.Controls.Add(label_Properties_FileSize_Value, 1, 2);
			tableLayout_Properties.Controls.Add(label_Properties_FileLocation_Value, 1, 0);
			tableLayout_Properties.Controls.Add(textBox_DisplayName, 1, 1);
			tableLayout_Properties.Name = "tableLayout_Properties";
			// 
			// controlChooseAccountAvatar
			// 
			resources.ApplyResources(controlChooseAccountAvatar, "controlChooseAccountAvatar");
			controlChooseAccountAvatar.AvatarLookupEmail = "";
			controlChooseAccountAvatar.Name = "controlChooseAccountAvatar";
			tableLayout_Properties.SetRowSpan(controlChooseAccountAvatar, 3);
			// 
			// label_Properties_FileLocation
			// 
			resources.ApplyResources(label_Properties_FileLocation, "label_Properties_FileLocation");
			label_Properties_FileLocation.Name = "label_Properties_FileLocation";
			// 
			// label_Properties_DisplayName
			// 
			resources.ApplyResources(label_Properties_DisplayName, "label_Properties_DisplayName");
			label_Properties_DisplayName.Name = "label_Properties_DisplayName";
			// 
			// label_Properties_FileSize
			// 
			resources.ApplyResources(label_Properties_FileSize, "label_Properties_FileSize");
			label_Properties_FileSize.Name = "label_Properties_FileSize";
			// 
			// label_Properties_Identifier
			// 
			resources.ApplyResources(label_Properties_Identifier, "label_Properties_Identifier");
			label_Properties_Identifier.Name = "label_Properties_Identifier";
			// 
			// label_Properties_Identifier_Value
			// 
			resources.ApplyResources(label_Properties_Identifier_Value, "label_Properties_Identifier_Value");
			label_Properties_Identifier_Value.Name = "label_Properties_Identifier_Value";
			// 
			// label_Properties_FileSize_Value
			// 
			resources.ApplyResources(label_Properties_FileSize_Value, "label_Properties_FileSize_Value");
			label_Properties_FileSize_Value.Name = "label_Properties_FileSize_Value";
			// 
			// label_Properties_FileLocation_Value
			// 
			resources.ApplyResources(label_Properties_FileLocation_Value, "label_Properties_FileLocation_Value");
			label_Properties_FileLocation_Value.Name = "label_Properties_FileLocation_Value";
			// 
			// textBox_DisplayName
			// 
			resources.ApplyResources(textBox_DisplayName, "textBox_DisplayName");
			textBox_DisplayName.Name = "textBox_DisplayName";
			// 
			// dataGridAccounts
			// 
			dataGridAccounts.AllowRoundedCorners = false;
			dataGridAccounts.AutomaticallyResizeColumnsToFit = true;
			dataGridAccounts.ContentTooltipMode = ControlDataGrid.ToolTipMode.UseCallback;
			resources.ApplyResources(dataGridAccounts, "dataGridAccounts");
			dataGridAccounts.MultiLine = true;
			dataGridAccounts.MultilineLineHeight = 21;
			dataGridAccounts.MultiSelect = true;
			dataGridAccounts.Name = "dataGridAccounts";
			dataGridAccounts.NoItemsImage = null;
			dataGridAccounts.ShowColumnHeader = false;
			dataGridAccounts.UseRoundCorners = false;
			dataGridAccounts.FocusedIndexChanged += listAccounts_SelectedIndexChanged;
			dataGridAccounts.CellNeedText += dataGridAccounts_CellNeedText;
			dataGridAccounts.CellNeedImage += dataGridAccounts_CellNeedImage;
			dataGridAccounts.RefreshMultilineContentPosition += DataGridAccounts_RefreshMultilineContentPosition;
			dataGridAccounts.CellNeedForegroundColor += dataGridAccounts_CellNeedForegroundColor;
			dataGridAccounts.CellNeedToolTip += dataGridAccounts_CellNeedToolTip;
			dataGridAccounts.CellNeedFont += dataGridAccounts_CellNeedFont;
			dataGridAccounts.BackColorChanged += dataGridAccounts_BackColorChanged;
			// 
			// stripButton_NewDataFile
			// 
			resources.ApplyResources(stripButton_NewDataFile, "stripButton_NewDataFile");
			stripButton_NewDataFile.Name = "stripButton_NewDataFile";
			stripButton_NewDataFile.Click += buttonNewDataFile_Click;
			// 
			// stripButton_Mount
			// 
			resources.ApplyResources(stripButton_Mount, "stripButton_Mount");
			stripButton_Mount.Name = "stripButton_Mount";
			stripButton_Mount.Click += buttonMount_Click;
			// 
			// stripButton_MoveUp
			// 
			resources.ApplyResources(stripButton_MoveUp, "stripButton_MoveUp");
			stripButton_MoveUp.Name = "stripButton_MoveUp";
			stripButton_MoveUp.Style = ButtonDisplayStyle.Text;
			stripButton_MoveUp.Click += buttonMoveUp_Click;
			// 
			// stripButton_MoveDown
			// 
			resources.ApplyResources(stripButton_MoveDown, "stripButton_MoveDown");
			stripButton_MoveDown.Name = "stripButton_MoveDown";
			stripButton_MoveDown.Style = ButtonDisplayStyle.Text;
			stripButton_MoveDown.Click += buttonMoveDown_Click;
			// 
			// panelPadding
			// 
			panelPadding.Controls.Add(panel_Details);
			resources.ApplyResources(panelPadding, "panelPadding");
			panelPadding.Name = "panelPadding";
			panelPadding.ShowInAutomationContentView = false;
			panelPadding.ShowInAutomationControlView = false;
			panelPadding.Paint += panelPadding_Paint;
			// 
			// stripButton_Unmount
			// 
			resources.ApplyResources(stripButton_Unmount, "stripButton_Unmount");
			stripButton_Unmount.Name = "stripButton_Unmount";
			stripButton_Unmount.Click += stripButton_Remove_Click;
			// 
			// tableLayoutPanelEx1
			// 
			resources.ApplyResources(tableLayoutPanelEx1, "tableLayoutPanelEx1");
			tableLayoutPanelEx1.Controls.Add(dataGridAccounts, 0, 1);
			tableLayoutPanelEx1.Name = "tableLayoutPanelEx1";
			// 
			// realPosition
			// 
			realPosition.Parent = this;
			realPosition.SettingsPath = "formDataAccounts";
			resources.ApplyResources(this, "$this");
			DoubleBuffered = true;
			KeyPreview = true;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "formDataAccounts";
			realPosition.SetRestoreLocation(this, true);
			ShowIcon = false;
			FormClosing += formDataAccounts_FormClosing;
			Controls.SetChildIndex(panel_Content, 0);
			toolStrip_Center.ResumeLayout(false);
			toolStrip_Center.PerformLayout();
			panel_Content.ResumeLayout(false);
			panel_Details.ResumeLayout(false);
			panel_Details.PerformLayout();
			group_Properties.ResumeLayout(false);
			group_Properties.PerformLayout();
			tableLayout_Properties.ResumeLayout(false);
			tableLayout_Properties.PerformLayout();
			panelPadding.ResumeLayout(false);
			tableLayoutPanelEx1.ResumeLayout(false);
			((ISupportInitialize)(realPosition)).EndInit();
			((ISupportInitialize)this).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
