using System.ComponentModel;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls;

namespace RenriVel.UI.Controls.Chat;

partial class BalloonReactionsDetail
{
	#region Component Designer generated code

	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BalloonReactionsDetail));
		this.tableLayoutPanelEx1 = new Common.UI.Controls.TableLayoutPanelEx();
		this.pictureBoxEx1 = new Common.UI.Controls.PictureBoxEx();
		this.labelEx1 = new Common.UI.Controls.LabelEx();
		this.tableLayoutPanelEx1.SuspendLayout();
		this.SuspendLayout();
		// 
		// tableLayoutPanelEx1
		// 
		resources.ApplyResources(this.tableLayoutPanelEx1, "tableLayoutPanelEx1");
		this.tableLayoutPanelEx1.Controls.Add(this.pictureBoxEx1, 0, 0);
		this.tableLayoutPanelEx1.Controls.Add(this.labelEx1, 0, 1);
		this.tableLayoutPanelEx1.Name = "tableLayoutPanelEx1";
		// 
		// pictureBoxEx1
		// 
		resources.ApplyResources(this.pictureBoxEx1, "pictureBoxEx1");
		this.pictureBoxEx1.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
		this.pictureBoxEx1.Name = "pictureBoxEx1";
		// 
		// labelEx1
		// 
		resources.ApplyResources(this.labelEx1, "labelEx1");
		this.labelEx1.Name = "labelEx1";
		// 
		// BalloonReactionsDetail
		// 
		resources.ApplyResources(this, "$this");
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
		this.Controls.Add(this.tableLayoutPanelEx1);
		this.Name = "BalloonReactionsDetail";
		this.tableLayoutPanelEx1.ResumeLayout(false);
		this.tableLayoutPanelEx1.PerformLayout();
		this.ResumeLayout(false);
	}

	#endregion

	private TableLayoutPanelEx tableLayoutPanelEx1;
	private PictureBoxEx pictureBoxEx1;
	private LabelEx labelEx1;
}
