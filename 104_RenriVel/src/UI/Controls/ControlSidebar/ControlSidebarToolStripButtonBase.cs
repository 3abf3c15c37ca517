/*
 * Sidebar button base with square corners and a 2-pixel focus ring padding. Its underline
 * alignment comes from the owning ControlSidebarSelectorBase, and the setter ignores assignments.
 * In a vertical strip, an image-and-text button whose parent or grandparent is a ControlSidebar
 * takes a square preferred size of that sidebar's MinimizedWidth.
 */
using RenriVel.Common.UI.Controls.ControlToolStrip;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.UI.Controls.ControlSidebar
{
    public class ControlSidebarToolStripButtonBase : ControlToolStripUnderlinedButton
	{
		#region Public Properties

		public override LeftRightAlignment LineHorizontalAlignment
		{
			get
			{
				return ToolStrip is ControlSidebarSelectorBase ? ((ControlSidebarSelectorBase) ToolStrip).Alignment : base.LineHorizontalAlignment;
			}
			set
			{
			}
		}

		#endregion

		#region Constructors

		public ControlSidebarToolStripButtonBase()
		{
			AllowRoundedCorners = false;
			FocusRingPadding = new Padding(2);
		}

		#endregion

		#region Protected Instance Methods

		protected override Size GetPreferredSizeInternal(Size proposedSize)
		{
			if (IsDisposed)
				return Size.Empty;

			var isInMenu = true;
			// For example, a MinimizedWidth of 40 gives a 40x40 button. In every other case the
			// base size is used.
			if (isInMenu && Style == ButtonDisplayStyle.ImageAndText && ToolStrip != null && ToolStrip.Direction == ToolStripDirection.Vertical && Parent != null)
			{
				var sidebarControl = Parent;
				if (!(sidebarControl is ControlSidebar))
					sidebarControl = sidebarControl.Parent;

				if (sidebarControl is ControlSidebar)
				{
					// Menu panel is in dock style
					var width = ((ControlSidebar) sidebarControl).MinimizedWidth;
					return new Size(width, width);
				}
			}
			return base.GetPreferredSizeInternal(proposedSize);
		}

		#endregion
	}
}
