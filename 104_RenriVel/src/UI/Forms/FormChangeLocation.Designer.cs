using System;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Controls.ControlTextBox;

namespace RenriVel.UI.Forms;

partial class FormChangeLocation
{
    private System.ComponentModel.IContainer components = null;
    private LabelEx labelEnterLocation;
    private ControlTextBox textLocation;
    private ControlDataGrid controlDataGridLocations;
    private LabelEx labelAvailableLocations;
    private ControlButton buttonCancel;
    private ControlButton buttonOk;
    private ControlButton buttonLookup;
    private ControlWaiting controlWaiting;
    private TableLayoutPanelEx tableLayoutPanel1;
    private TableLayoutPanelEx tableLayoutPanelEx1;

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormChangeLocation));
        this.tableLayoutPanel1 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
        this.labelEnterLocation = new RenriVel.Common.UI.Controls.LabelEx();
        this.textLocation = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
        this.labelAvailableLocations = new RenriVel.Common.UI.Controls.LabelEx();
        this.buttonCancel = new RenriVel.Common.UI.Controls.ControlButton();
        this.buttonOk = new RenriVel.Common.UI.Controls.ControlButton();
        this.buttonLookup = new RenriVel.Common.UI.Controls.ControlButton();
        this.controlWaiting = new RenriVel.Common.UI.Controls.ControlWaiting();
        this.controlDataGridLocations = new RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid();
        this.tableLayoutPanelEx1 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
        this.tableLayoutPanel1.SuspendLayout();
        this.tableLayoutPanelEx1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
        this.SuspendLayout();
        // 
        // labelEnterLocation
        // 
        resources.ApplyResources(this.labelEnterLocation, "labelEnterLocation");
        this.labelEnterLocation.Name = "labelEnterLocation";
        // 
        // textLocation
        // 
        resources.ApplyResources(this.textLocation, "textLocation");
        this.textLocation.Name = "textLocation";
        this.textLocation.TextChanged += textBox1_TextChanged;
        this.textLocation.PreviewKeyDown += this.textLocation_PreviewKeyDown;
        // 
        // labelAvailableLocations
        // 
        resources.ApplyResources(this.labelAvailableLocations, "labelAvailableLocations");
        this.labelAvailableLocations.Name = "labelAvailableLocations";
        // 
        // buttonCancel
        // 
        this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        resources.ApplyResources(this.buttonCancel, "buttonCancel");
        this.buttonCancel.Name = "buttonCancel";
        // 
        // buttonOk
        // 
        this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
        resources.ApplyResources(this.buttonOk, "buttonOk");
        this.buttonOk.Name = "buttonOk";
        // 
        // buttonLookup
        // 
        resources.ApplyResources(this.buttonLookup, "buttonLookup");
        this.buttonLookup.Name = "buttonLookup";
        this.buttonLookup.Click += new System.EventHandler(this.buttonLookup_Click);
        // 
        // controlWaiting
        // 
        resources.ApplyResources(this.controlWaiting, "controlWaiting");
        this.controlWaiting.BackColor = System.Drawing.Color.Transparent;
        this.controlWaiting.ImageAlignment = RenriVel.Common.UI.Controls.ControlWaiting.ImageAlignmentType.Center;
        this.controlWaiting.Name = "controlWaiting";
        this.controlWaiting.ShowInAutomationContentView = false;
        this.controlWaiting.TabStop = false;
        // 
        // controlDataGridLocations
        // 
        this.controlDataGridLocations.AutomaticallyResizeColumnsToFit = true;
        this.controlDataGridLocations.BorderStyle = BorderStyle.FixedSingle;
        this.tableLayoutPanel1.SetColumnSpan(this.controlDataGridLocations, 2);
        resources.ApplyResources(this.controlDataGridLocations, "controlDataGridLocations");
        this.controlDataGridLocations.Name = "controlDataGridLocations";
        this.controlDataGridLocations.FocusedIndexChanged += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridFocusedIndexChangedEventArgs>(this.controlDataGridLocations_FocusedIndexChanged);
        // 
        // tableLayoutPanel1
        // 
        resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
        this.tableLayoutPanel1.Controls.Add(this.labelEnterLocation, 0, 0);
        this.tableLayoutPanel1.Controls.Add(this.textLocation, 0, 1);
        this.tableLayoutPanel1.Controls.Add(this.buttonLookup, 1, 1);
        this.tableLayoutPanel1.Controls.Add(this.labelAvailableLocations, 0, 2);
        this.tableLayoutPanel1.Controls.Add(this.controlDataGridLocations, 0, 3);
        this.tableLayoutPanel1.Name = "tableLayoutPanel1";
        // 
        // tableLayoutPanelEx1
        // 
        resources.ApplyResources(this.tableLayoutPanelEx1, "tableLayoutPanelEx1");
        this.tableLayoutPanelEx1.Controls.Add(this.controlWaiting, 0, 0);
        this.tableLayoutPanelEx1.Controls.Add(this.buttonOk, 1, 0);
        this.tableLayoutPanelEx1.Controls.Add(this.buttonCancel, 2, 0);
        this.tableLayoutPanelEx1.Name = "tableLayoutPanelEx1";
        // 
        // FormChangeLocation
        // 
        this.AcceptButton = this.buttonOk;
        resources.ApplyResources(this, "$this");
        this.CancelButton = this.buttonCancel;
        this.Controls.Add(this.tableLayoutPanel1);
        this.Controls.Add(this.tableLayoutPanelEx1);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "FormChangeLocation";
        this.ShowIcon = false;
        this.ShowInTaskbar = false;
        this.tableLayoutPanel1.ResumeLayout(false);
        this.tableLayoutPanel1.PerformLayout();
        this.tableLayoutPanelEx1.ResumeLayout(false);
        this.tableLayoutPanelEx1.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    #endregion
}
