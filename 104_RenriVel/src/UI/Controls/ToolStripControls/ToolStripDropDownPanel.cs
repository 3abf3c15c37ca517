/*
 * Hosts a single control in a panel that fills its parent, sizes to its content, and surrounds the
 * control with a one-pixel inset.
 */
#region Using Directives

using System.Windows.Forms;

#endregion

namespace RenriVel.UI.Controls.ToolStripControls
{
	public class ToolStripDropDownPanel : Panel
	{
		public ToolStripDropDownPanel(Control control)
		{
			base.SetStyle(ControlStyles.ResizeRedraw, true);
			base.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			base.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			base.SetStyle(ControlStyles.Selectable, false);
			// The margin, position and panel padding together leave a one-pixel gap around the
			// hosted control.
			control.Margin = new Padding(1);
			control.Left = 1;
			control.Top = 1;
			// Layout is suspended while the properties are set and the control is added, then
			// performed once at ResumeLayout.
			base.SuspendLayout();
			base.BorderStyle = BorderStyle.None;
			base.Margin = Padding.Empty;
			base.Padding = new Padding(1);
			this.Dock = DockStyle.Fill;
			this.AutoSize = true;
			base.Controls.Add(control);
			base.ResumeLayout();
		}
	}
}
