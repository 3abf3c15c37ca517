/*
 * Tool strip whose overflow button is an underlined "»" button with no drop-down arrow, no margin
 * and the Dots image list.
 */
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlToolStrip;

namespace RenriVel.UI.Controls
{
	public class ControlToolStripWithUnderlinedMoreButton : ControlToolStrip
	{
		public class ControlToolStripMoreButton : ControlToolStripUnderlinedButton
		{
		}

		protected override ControlToolStripButton CreateMoreButton()
			{
				return new ControlToolStripMoreButton()
				{
					Text = "»",
					DropDownArrowVisible = false
				};
			}

		protected override void CustomizeMoreButton(ControlToolStripButton button)
		{
			base.CustomizeMoreButton(button);

			// The base customization runs first, and then the dot images and zero margin are
			// applied on top.
			button.ImageList = ImageResources.Dots;
			button.Margin = new Padding(0);
		}
	}
}
