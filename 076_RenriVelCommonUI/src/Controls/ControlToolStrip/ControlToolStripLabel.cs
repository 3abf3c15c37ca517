/*
 * Draws one line of text as a tool strip item, sized to fit that text and greyed when the item is
 * disabled.
 */
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls.ControlToolStrip
{
	/// <summary>
	/// A piece of text on a tool strip.
	/// </summary>
	public class ControlToolStripLabel : ToolStripItem
	{
		public ControlToolStripLabel()
		{
			AutoSize = true;
		}

		/// <summary>
		/// The preferred size is the text measured in the item's font plus the horizontal and
		/// vertical padding. The proposed size plays no part, so a longer text asks for a wider
		/// item.
		/// </summary>
		protected override Size GetPreferredSizeInternal(Size proposedSize)
		{
			Size text = TextRenderer.MeasureText(Text, Font);
			return new Size(text.Width + Padding.Horizontal, text.Height + Padding.Vertical);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// The flags centre the text both ways, and EndEllipsis cuts it with an ellipsis when
			// the strip gives the item less width than it asked for.
			TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, Enabled ? ForeColor : SystemColors.GrayText,
				TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter | TextFormatFlags.EndEllipsis);
			base.OnPaint(e);
		}

		protected override AccessibleObject CreateAccessibilityInstance()
		{
			return new Accessibility.ControlToolStripLabelAccessibleObject(this);
		}
	}
}
