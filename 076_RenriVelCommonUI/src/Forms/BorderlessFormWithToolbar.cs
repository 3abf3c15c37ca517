using System;
using System.ComponentModel;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Common.UI.Themes;

namespace RenriVel.Common.UI.Forms
{
	/// <summary>
	/// Borderless form with a toolbar row under the caption: a left tool strip sized to its items
	/// and a centre tool strip filling the rest of the row.
	/// </summary>
	public class BorderlessFormWithToolbar : BorderlessForm
	{
		protected Panel panel_Toolbar;
		protected ControlToolStrip toolStrip_Left;
		protected ControlToolStrip toolStrip_Center;

		public BorderlessFormWithToolbar()
		{
			panel_Toolbar = new Panel();
			toolStrip_Left = new ControlToolStrip();
			toolStrip_Center = new ControlToolStrip();

			panel_Toolbar.SuspendLayout();
			SuspendLayout();

			toolStrip_Left.Name = "toolStrip_Left";
			toolStrip_Left.Dock = DockStyle.Left;
			toolStrip_Left.AutoSize = true;

			toolStrip_Center.Name = "toolStrip_Center";
			toolStrip_Center.Dock = DockStyle.Fill;

			panel_Toolbar.Name = "panel_Toolbar";
			panel_Toolbar.Dock = DockStyle.Top;
			panel_Toolbar.Height = 32;
			panel_Toolbar.Controls.Add(toolStrip_Center);
			panel_Toolbar.Controls.Add(toolStrip_Left);

			Controls.Add(panel_Toolbar);

			panel_Toolbar.ResumeLayout(false);
			ResumeLayout(false);
		}

		/// <summary>Toolbar row holding the left and centre tool strips.</summary>
		[Browsable(false)]
		public Panel ToolbarPanel
		{
			get { return panel_Toolbar; }
		}

		/// <summary>Centres the buttons of the centre tool strip on the whole toolbar row.</summary>
		[DefaultValue(false)]
		public bool HorizontallyCenteredButtons
		{
			get => toolStrip_Center.ItemsAlignment == ToolStripAlignment.Center;
			set
			{
				toolStrip_Center.ItemsAlignment = value ? ToolStripAlignment.Center : ToolStripAlignment.LeftOrTop;
				toolStrip_Center.CenterItemsOnWholeToolbar = value;
			}
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			// The toolbar row sits under the caption band drawn in the client area.
			if (panel_Toolbar != null)
				Padding = new Padding(Padding.Left, CaptionHeight, Padding.Right, Padding.Bottom);
			base.OnLayout(levent);
		}

		protected override void setTheme(IColorTheme theme)
		{
			base.setTheme(theme);
			panel_Toolbar.BackColor = theme.FormBackground;
		}
	}
}
