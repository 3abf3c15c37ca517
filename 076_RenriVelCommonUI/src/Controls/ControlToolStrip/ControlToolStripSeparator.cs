/*
 * Draws a short vertical line through the middle of a small fixed-size tool strip item, to set
 * groups of items apart.
 */
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls.ControlToolStrip
{
	/// <summary>
	/// A thin vertical line between groups of tool strip items.
	/// </summary>
	public class ControlToolStripSeparator : ToolStripItem
	{
		public ControlToolStripSeparator()
		{
			AutoSize = true;
		}

		public Color SeparatorColor { get; set; } = SystemColors.ControlDark;

		protected override Size GetPreferredSizeInternal(Size proposedSize)
		{
			// 7 by 16 pixels, passed through ScaleUtils.Scale for this item. The text and padding
			// do not count, and neither does the proposed size.
			return new Size(ScaleUtils.Scale(this, 7), ScaleUtils.Scale(this, 16));
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			int x = ClientSize.Width / 2;
			// Each end of the line stays a fifth of the height from the edge. For a 7 by 16 item,
			// the line runs at x 3 from y 3 to y 13.
			int margin = ClientSize.Height / 5;
			using var pen = new Pen(SeparatorColor);
			e.Graphics.DrawLine(pen, x, margin, x, ClientSize.Height - margin);
			base.OnPaint(e);
		}

		protected override AccessibleObject CreateAccessibilityInstance()
		{
			return new Accessibility.ControlToolStripSeparatorAccessibleObject(this);
		}
	}
}
