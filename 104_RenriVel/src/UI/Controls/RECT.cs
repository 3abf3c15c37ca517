/*
 * Holds a rectangle as left, top, right and bottom edges and converts to and from
 * System.Drawing.Rectangle, which uses a position plus width and height.
 */
using System.Windows.Forms;

namespace RenriVel.UI.Controls
{
	public struct RECT
	{
		public int left, top, right, bottom;

		public RECT(int left, int top, int right, int bottom)
		{
			this.left = left;
			this.top = top;
			this.right = right;
			this.bottom = bottom;
		}

		public RECT(System.Drawing.Rectangle r)
		{
			this.left = r.Left;
			this.top = r.Top;
			this.right = r.Right;
			this.bottom = r.Bottom;
		}

		public System.Drawing.Size Size
		{
			// Width and height are edge differences, e.g. left 10 and right 30 give width 20; a
			// right edge left of the left edge gives a negative width.
			get { return new System.Drawing.Size(right - left, bottom - top); }
		}

		public System.Drawing.Rectangle ToRectangle()
		{
			return new System.Drawing.Rectangle(left, top, right - left, bottom - top);
		}
	}
}
