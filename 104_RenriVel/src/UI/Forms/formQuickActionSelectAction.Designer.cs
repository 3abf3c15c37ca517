using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace RenriVel.UI.Forms
{
	public partial class formQuickActionSelectAction
	{
		private IContainer components;

		protected ControlDataGrid controlDataGridActions;

		protected OkSaveCancelTableLayoutPanel tableLayoutPanel1;

		protected LabelEx labelPleaseSelect;

		protected ControlButton buttonOk;

		protected ControlButton buttonCancel;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(formQuickActionSelectAction));
			controlDataGridActions = new ControlDataGrid();
			tableLayoutPanel1 = new OkSaveCancelTableLayoutPanel();
			labelPleaseSelect = new LabelEx();
			buttonOk = new ControlButton();
			buttonCancel = new ControlButton();
			tableLayoutPanel1.SuspendLayout();
			((ISupportInitialize)this).BeginInit();
			SuspendLayout();
			controlDataGridActions.AutomaticallyResizeColumnsToFit = true;
			componentResourceManager.ApplyResources(controlDataGridActions, "controlDataGridActions");
			controlDataGridActions.BorderStyle = BorderStyle.FixedSingle;
			tableLayoutPanel1.SetColumnSpan(controlDataGridActions, 3);
			controlDataGridActions.HandleGroupsAutomatically = true;
			controlDataGridActions.FullRowSelect = true;
			((System.Windows.Forms.Control)(object)controlDataGridActions).Name = "controlDataGridActions";
			controlDataGridActions.ShowColumnHeader = false;
			controlDataGridActions.SortGroups = false;
			controlDataGridActions.UseGroups = true;
			controlDataGridActions.UseVirtualModeForAccessibility = true;
			controlDataGridActions.CellDoubleClicked += controlDataGridActions_CellDoubleClicked;
			controlDataGridActions.CellNeedImage += controlDataGridActions_CellNeedImage;
			componentResourceManager.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
			tableLayoutPanel1.Controls.Add((System.Windows.Forms.Control)(object)labelPleaseSelect, 0, 1);
			tableLayoutPanel1.Controls.Add((System.Windows.Forms.Control)(object)controlDataGridActions, 0, 2);
			tableLayoutPanel1.Controls.Add((System.Windows.Forms.Control)(object)buttonOk, 1, 3);
			tableLayoutPanel1.Controls.Add((System.Windows.Forms.Control)(object)buttonCancel, 2, 3);
			((System.Windows.Forms.Control)(object)tableLayoutPanel1).Name = "tableLayoutPanel1";
			componentResourceManager.ApplyResources(labelPleaseSelect, "labelPleaseSelect");
			tableLayoutPanel1.SetColumnSpan(labelPleaseSelect, 3);
			((System.Windows.Forms.Control)(object)labelPleaseSelect).Name = "labelPleaseSelect";
			componentResourceManager.ApplyResources(buttonOk, "buttonOk");
			buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			((System.Windows.Forms.Control)(object)buttonOk).Name = "buttonOk";
			((System.Windows.Forms.Control)(object)buttonOk).Click += new System.EventHandler(buttonOk_Click);
			componentResourceManager.ApplyResources(buttonCancel, "buttonCancel");
			buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			((System.Windows.Forms.Control)(object)buttonCancel).Name = "buttonCancel";
			AcceptButton = buttonOk;
			componentResourceManager.ApplyResources(this, "$this");
			CancelButton = buttonCancel;
			base.Controls.Add((System.Windows.Forms.Control)(object)tableLayoutPanel1);
			DoubleBuffered = true;
			MaximizeBox = false;
			MinimizeBox = false;
			base.Name = "formQuickActionSelectAction";
			base.ShowIcon = false;
			base.ShowInTaskbar = false;
			tableLayoutPanel1.ResumeLayout(false);
			tableLayoutPanel1.PerformLayout();
			((ISupportInitialize)this).EndInit();
			ResumeLayout(false);
		}
	}
}
