/*
 * Carries the clicked box info; setting Cancel stops ControlSidebarBoxesSelector making it active.
 */
using System;

namespace RenriVel.UI.Controls.ControlSidebar
{
	public class SidebarBoxInfoEventArgs : EventArgs
	{
		#region Public Properties

		public SidebarBoxInfo BoxInfo { get; private set; }
		public bool Cancel { get; set; }

		#endregion

		#region Constructors

		public SidebarBoxInfoEventArgs(SidebarBoxInfo boxInfo)
		{
			BoxInfo = boxInfo;
		}

		#endregion
	}
}
