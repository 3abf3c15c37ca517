/*
 * Event data for drawing one box in a minimized sidebar. It carries the box info and the Graphics,
 * which are both fixed, plus a font and bounds a handler may replace, and a settable Handled flag
 * that starts false.
 */
using System;
using System.Drawing;

namespace RenriVel.UI.Controls.ControlSidebar
{
	public class MinimizedSidebarBoxDrawEventArgs : EventArgs
	{
		#region Variables

		private SidebarBoxInfo boxInfo;

		private bool handled;
		private Rectangle bounds;
		private Font font;
		private Graphics graphics;

		#endregion

		#region Public Properties

		public SidebarBoxInfo BoxInfo
		{
			get { return boxInfo; }
		}

		public bool Handled
		{
			get { return handled; }
			set { handled = value; }
		}

		public Rectangle Bounds
		{
			get { return bounds; }
			set { bounds = value; }
		}

		public Font Font
		{
			get { return font; }
			set { font = value; }
		}

		public Graphics Graphics
		{
			get { return graphics; }
		}

		#endregion

		#region Constructors

		public MinimizedSidebarBoxDrawEventArgs(SidebarBoxInfo boxInfo, Graphics graphics, Font font, Rectangle bounds)
		{
			this.bounds = bounds;
			this.graphics = graphics;
			this.boxInfo = boxInfo;
			this.font = font;
		}

		#endregion
	}
}
