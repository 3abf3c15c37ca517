using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlToolStrip;

namespace RenriVel.UI.Forms;

partial class formAccounts
{
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private global::RenriVel.Common.UI.Controls.AutomationViewPanel panel_Details;
    private global::RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid dataGridAccounts;
    private global::RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton stripButton_NewAccount;
    private global::RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton stripButton_MoveDown;
    private global::RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton stripButton_MoveUp;
    private global::RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton stripButton_SetAsDefault;
    private global::RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton stripButton_SaveAs;
    private global::RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton stripButton_QRExport;
    private global::RenriVel.Common.UI.Controls.AutomationViewPanel panelPadding;
    private global::RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton stripButton_Remove;
    private global::RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanelEx1;
    private global::RenriVel.RestoreState.RealPosition realPosition;
    private global::RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton stripButton_Apply;


    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        var resources = new System.ComponentModel.ComponentResourceManager(typeof(formAccounts));
        this.panel_Details = new RenriVel.Common.UI.Controls.AutomationViewPanel();
        this.dataGridAccounts = new RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid();
        this.stripButton_NewAccount = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
        this.stripButton_SetAsDefault = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
        this.stripButton_MoveUp = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
        this.stripButton_MoveDown = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
        this.stripButton_SaveAs = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
        this.stripButton_QRExport = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
        this.panelPadding = new RenriVel.Common.UI.Controls.AutomationViewPanel();
        this.stripButton_Remove = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
        this.tableLayoutPanelEx1 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
        this.realPosition = new RenriVel.RestoreState.RealPosition(this.components);
        this.stripButton_Apply = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
        this.toolStrip_Center.SuspendLayout();
        this.panel_Content.SuspendLayout();
        this.panelPadding.SuspendLayout();
        this.tableLayoutPanelEx1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.realPosition)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
        this.SuspendLayout();
        //
        // stripButton_ActionButton
        //
        resources.ApplyResources(this.stripButton_ActionButton, "stripButton_ActionButton");
        this.stripButton_ActionButton.Click += new System.EventHandler(this.stripButton_ActionButton_Click);
        //
        // toolStrip_Center
        //
        this.toolStrip_Center.Items.Add(this.stripButton_NewAccount);
        this.toolStrip_Center.Items.Add(this.stripButton_Apply);
        this.toolStrip_Center.Items.Add(this.stripButton_SetAsDefault);
        this.toolStrip_Center.Items.Add(this.stripButton_SaveAs);
        this.toolStrip_Center.Items.Add(this.stripButton_QRExport);
        this.toolStrip_Center.Items.Add(this.stripButton_Remove);
        this.toolStrip_Center.Items.Add(this.stripButton_MoveUp);
        this.toolStrip_Center.Items.Add(this.stripButton_MoveDown);
        this.toolStrip_Center.ItemsWithoutTextPadding = new System.Windows.Forms.Padding(5);
        resources.ApplyResources(this.toolStrip_Center, "toolStrip_Center");
        //
        // panel_Content
        //
        this.panel_Content.Controls.Add(this.panelPadding);
        this.panel_Content.Controls.Add(this.tableLayoutPanelEx1);
        resources.ApplyResources(this.panel_Content, "panel_Content");
        //
        // panel_Details
        //
        resources.ApplyResources(this.panel_Details, "panel_Details");
        this.panel_Details.Name = "panel_Details";
        this.panel_Details.ShowInAutomationContentView = false;
        this.panel_Details.ShowInAutomationControlView = false;
        //
        // dataGridAccounts
        //
        this.dataGridAccounts.AllowRoundedCorners = false;
        this.dataGridAccounts.AutomaticallyResizeColumnsToFit = true;
        this.dataGridAccounts.ContentTooltipMode = ControlDataGrid.ToolTipMode.UseCallback;
        resources.ApplyResources(this.dataGridAccounts, "dataGridAccounts");
        this.dataGridAccounts.MultiLine = true;
        this.dataGridAccounts.MultilineLineHeight = 21;
        this.dataGridAccounts.MultiSelect = true;
        this.dataGridAccounts.Name = "dataGridAccounts";
        this.dataGridAccounts.ShowColumnHeader = false;
        this.dataGridAccounts.UseRoundCorners = false;
        this.dataGridAccounts.FocusedIndexChanged += new EventHandler<DataGridFocusedIndexChangedEventArgs>(this.listAccounts_SelectedIndexChanged);
        this.dataGridAccounts.CellClicked += new EventHandler<DataGridCellClickedEventArgs>(this.dataGridAccounts_CellClicked);
        this.dataGridAccounts.CellNeedText += this.dataGridAccounts_CellNeedText;
        this.dataGridAccounts.CellNeedImage += this.dataGridAccounts_CellNeedImage;
        this.dataGridAccounts.RefreshMultilineContentPosition += this.DataGridAccounts_RefreshMultilineContentPosition;
        this.dataGridAccounts.CellNeedForegroundColor += this.dataGridAccounts_CellNeedForegroundColor;
        this.dataGridAccounts.CellNeedToolTip += this.dataGridAccounts_CellNeedToolTip;
        this.dataGridAccounts.CellNeedFont += this.dataGridAccounts_CellNeedFont;
        this.dataGridAccounts.BackColorChanged += this.dataGridAccounts_BackColorChanged;
        //
        // stripButton_NewAccount
        //
        resources.ApplyResources(this.stripButton_NewAccount, "stripButton_NewAccount");
        this.stripButton_NewAccount.Name = "stripButton_NewAccount";
        this.stripButton_NewAccount.Click += new System.EventHandler(this.buttonNewAccount_Click);
        //
        // stripButton_SetAsDefault
        //
        resources.ApplyResources(this.stripButton_SetAsDefault, "stripButton_SetAsDefault");
        this.stripButton_SetAsDefault.Name = "stripButton_SetAsDefault";
        this.stripButton_SetAsDefault.Click += new System.EventHandler(this.buttonSetAsDefault_Click);
        //
        // stripButton_MoveUp
        //
        resources.ApplyResources(this.stripButton_MoveUp, "stripButton_MoveUp");
        this.stripButton_MoveUp.Name = "stripButton_MoveUp";
        this.stripButton_MoveUp.Style = ButtonDisplayStyle.Image;
        this.stripButton_MoveUp.Click += new System.EventHandler(this.buttonMoveUp_Click);
        //
        // stripButton_MoveDown
        //
        resources.ApplyResources(this.stripButton_MoveDown, "stripButton_MoveDown");
        this.stripButton_MoveDown.Name = "stripButton_MoveDown";
        this.stripButton_MoveDown.Style = ButtonDisplayStyle.Image;
        this.stripButton_MoveDown.Click += new System.EventHandler(this.buttonMoveDown_Click);
        //
        // stripButton_SaveAs
        //
        resources.ApplyResources(this.stripButton_SaveAs, "stripButton_SaveAs");
        this.stripButton_SaveAs.Name = "stripButton_SaveAs";
        this.stripButton_SaveAs.Click += new System.EventHandler(this.stripButton_SaveAs_Click);
        //
        // stripButton_QRExport
        //
        resources.ApplyResources(this.stripButton_QRExport, "stripButton_QRExport");
        this.stripButton_QRExport.Name = "stripButton_QRExport";
        this.stripButton_QRExport.Click += new System.EventHandler(this.stripButton_QRExport_Click);
        //
        // panelPadding
        //
        this.panelPadding.Controls.Add(this.panel_Details);
        resources.ApplyResources(this.panelPadding, "panelPadding");
        this.panelPadding.Name = "panelPadding";
        this.panelPadding.ShowInAutomationContentView = false;
        this.panelPadding.ShowInAutomationControlView = false;
        this.panelPadding.Paint += new System.Windows.Forms.PaintEventHandler(this.panelPadding_Paint);
        //
        // stripButton_Remove
        //
        resources.ApplyResources(this.stripButton_Remove, "stripButton_Remove");
        this.stripButton_Remove.Name = "stripButton_Remove";
        this.stripButton_Remove.Click += new System.EventHandler(this.stripButton_Remove_Click);
        //
        // tableLayoutPanelEx1
        //
        resources.ApplyResources(this.tableLayoutPanelEx1, "tableLayoutPanelEx1");
        this.tableLayoutPanelEx1.Controls.Add(this.dataGridAccounts, 0, 1);
        this.tableLayoutPanelEx1.Name = "tableLayoutPanelEx1";
        //
        // realPosition
        //
        this.realPosition.Parent = this;
        this.realPosition.SettingsPath = "formAccounts";
        //
        // stripButton_Apply
        //
        resources.ApplyResources(this.stripButton_Apply, "stripButton_Apply");
        this.stripButton_Apply.Name = "stripButton_Apply";
        this.stripButton_Apply.Click += new System.EventHandler(this.buttonApply_Click);
        //
        // formAccounts
        //
        resources.ApplyResources(this, "$this");
        this.KeyPreview = true;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "formAccounts";
        this.realPosition.SetRestoreLocation(this, true);
        this.ShowIcon = false;
        this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.formAccounts_FormClosing);
        this.toolStrip_Center.ResumeLayout(false);
        this.toolStrip_Center.PerformLayout();
        this.panel_Content.ResumeLayout(false);
        this.panelPadding.ResumeLayout(false);
        this.tableLayoutPanelEx1.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.realPosition)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    #endregion
}
