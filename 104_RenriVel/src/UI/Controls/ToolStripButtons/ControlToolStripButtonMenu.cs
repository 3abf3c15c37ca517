/*
 * Toolbar button that uses the shared menu images and opens its drop-down when Enter is pressed.
 */
using System.Windows.Forms;
using RenriVel.Common.UI.Controls.ControlTreeView;
using RenriVel.Storage.Application;

namespace RenriVel.UI.Controls.ToolStripButtons
{
	public class ControlToolStripButtonMenu : Common.UI.Controls.ControlToolStrip.ControlToolStripButton
	{
		public ControlToolStripButtonMenu() : base()
		{
			this.ImageList = MultiResImageResources.Menu;
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			KeyEventArgs e = new KeyEventArgs(keyData);
			// Tab > Enter must open the menu
			if (e.KeyCode == Keys.Enter) // VK_RETURN
			{
				this.ShowDropDown();

				return true;
			}

			return base.ProcessCmdKey(ref msg, keyData);
		}
	}
}
