using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.UI.Controls
{
	partial class ControlAccountDiagnostics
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlAccountDiagnostics));
			labelDescription = new RenriVel.Common.UI.Controls.LabelEx();
			tableLayoutMain = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
			controlAccountTester = new RenriVel.UI.Controls.ControlAccountTester();
			tableLayoutMain.SuspendLayout();
			SuspendLayout();
			//
			// labelDescription
			//
			resources.ApplyResources(labelDescription, "labelDescription");
			labelDescription.BackColor = Color.Transparent;
			labelDescription.Name = "labelDescription";
			//
			// tableLayoutMain
			//
			resources.ApplyResources(tableLayoutMain, "tableLayoutMain");
			tableLayoutMain.Controls.Add(controlAccountTester, 0, 1);
			tableLayoutMain.Controls.Add(labelDescription, 0, 0);
			tableLayoutMain.Name = "tableLayoutMain";
			tableLayoutMain.Dock = DockStyle.Top;
			//
			// controlAccountTester
			//
			resources.ApplyResources(controlAccountTester, "controlAccountTester");
			controlAccountTester.Autostart = false;
			controlAccountTester.BackColor = Color.Transparent;
			controlAccountTester.Name = "controlAccountTester";
			controlAccountTester.Source = null;
			controlAccountTester.Dock = DockStyle.Top;
			//
			// ControlAccountDiagnostics
			//
			resources.ApplyResources(this, "$this");
			Controls.Add(tableLayoutMain);
			Name = "ControlAccountDiagnostics";
			tableLayoutMain.ResumeLayout(false);
			tableLayoutMain.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}

		#endregion

		private RenriVel.Common.UI.Controls.LabelEx labelDescription;
		private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutMain;
		private ControlAccountTester controlAccountTester;
	}
}
