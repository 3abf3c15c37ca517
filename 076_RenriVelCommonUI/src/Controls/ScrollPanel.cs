using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls
{
	/// <summary>
	/// A panel that scrolls its content; children may ask it to bring a part of themselves into view.
	/// </summary>
	public class ScrollPanel : Panel
	{
		public ScrollPanel()
		{
			AutoScroll = true;
		}

		/// <summary>
		/// The width left for the content: the client width (without a shown scrollbar) less the padding.
		/// </summary>
		public int InnerWidth => ClientSize.Width - Padding.Horizontal;

		/// <summary>
		/// Scrolls so that <paramref name="rect"/>, given in the client coordinates of
		/// <paramref name="control"/> (a child at any depth), is visible.
		/// </summary>
		public void EnsureVisible(Control control, Rectangle rect)
		{
			Rectangle r = RectangleToClient(control.RectangleToScreen(rect));
			// Scroll by the overflow past the far edge, but never so far that the near edge leaves view.
			int dx = r.Right > ClientSize.Width ? r.Right - ClientSize.Width : 0;
			int dy = r.Bottom > ClientSize.Height ? r.Bottom - ClientSize.Height : 0;
			if (r.Left - dx < 0)
				dx = r.Left;
			if (r.Top - dy < 0)
				dy = r.Top;
			int x = -AutoScrollPosition.X + dx, y = -AutoScrollPosition.Y + dy;
			AutoScrollPosition = new Point(x, y);
		}
	}
}
