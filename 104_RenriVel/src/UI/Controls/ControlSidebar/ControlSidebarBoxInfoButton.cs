/*
 * Toolstrip button that mirrors one SidebarBoxInfo: assigning BoxInfo copies the info's image,
 * image list, text and name onto the button and repaints it, so the value assigned must not be
 * null.
 */
using RenriVel.Common.UI.Controls.ControlToolStrip;
using System.ComponentModel;

namespace RenriVel.UI.Controls.ControlSidebar
{
	public class ControlSidebarBoxInfoButton : ControlSidebarToolStripButtonBase
	{
		#region Variables
		
		private SidebarBoxInfo boxInfo;

		#endregion

		#region Public Properties

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SidebarBoxInfo BoxInfo
		{
			get { return boxInfo; }
			set
			{
				boxInfo = value;

				Image = boxInfo.Image;
				// A null image list on the info is replaced by a new empty ImageList.
				ImageList = boxInfo.ImageList ?? new Common.UI.ImageList.ImageList();
				Text = BoxInfo.Text;
				Name = BoxInfo.Name;

				Invalidate();
			}
		}

		#endregion

		#region Constructors

		public ControlSidebarBoxInfoButton()
		{
		}

		#endregion
	}
}
