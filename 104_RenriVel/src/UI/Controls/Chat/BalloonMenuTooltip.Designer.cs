using System.ComponentModel;
using RenriVel.Common.UI.Controls;

namespace RenriVel.UI.Controls.Chat;

partial class BalloonMenuTooltip
{
	/// <summary> 
	/// Required designer variable.
	/// </summary>
	private IContainer components = null;

	#region Component Designer generated code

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

	private void InitializeComponent()
	{
		this.labelEx1 = new Common.UI.Controls.LabelEx();
		this.SuspendLayout();
		// 
		// labelEx1
		// 
		this.labelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
		this.labelEx1.Location = new System.Drawing.Point(1, 1);
		this.labelEx1.Name = "labelEx1";
		this.labelEx1.Size = new System.Drawing.Size(198, 48);
		this.labelEx1.TabIndex = 0;
		this.labelEx1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
		// 
		// BalloonMenuTooltip
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
		this.Controls.Add(this.labelEx1);
		this.Name = "BalloonMenuTooltip";
		this.Size = new System.Drawing.Size(200, 50);
		this.ResumeLayout(false);
	}
	#endregion

	private LabelEx labelEx1;
}
