/*
 * Event data for laying out one box in a minimized sidebar; the info is fixed at construction,
 * while a handler can replace Bounds.
 */
using System;
using System.Drawing;

namespace RenriVel.UI.Controls.ControlSidebar
{
	public class MinimizedSidebarBoxLayoutEventArgs : EventArgs
	{
		#region Variables

		private SidebarBoxInfo boxInfo;
		private Rectangle bounds;

		#endregion

		#region Public Properties

		public SidebarBoxInfo BoxInfo
		{
			get { return boxInfo; }
		}

		public Rectangle Bounds
		{
			get { return bounds; }
			set { bounds = value; }
		}

		#endregion

		#region Constructors

		public MinimizedSidebarBoxLayoutEventArgs(SidebarBoxInfo boxInfo, Rectangle bounds)
		{
			this.bounds = bounds;
			this.boxInfo = boxInfo;
		}

		#endregion
	}
}
