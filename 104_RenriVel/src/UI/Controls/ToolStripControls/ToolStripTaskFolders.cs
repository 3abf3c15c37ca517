/*
 * Wraps a controlTaskFolders in an expandable tool strip or status strip button, showing
 * checkboxes and a context menu. Its folder settings and checked state are kept under the
 * "LeftSpineTaskFolders" keys.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using RenriVel.UI.Controls.Folders;

namespace RenriVel.UI.Controls.ToolStripControls
{
	/// <summary>
	/// ToolStrip adapter for TaskFolders
	/// </summary>
	[ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.ToolStrip | ToolStripItemDesignerAvailability.StatusStrip)]
	[DesignerCategory("code")]
	public class ToolStripTaskFolders : ToolStripExpandableButton
	{
		public ToolStripTaskFolders()
			: base(new controlTaskFolders())
		{
			(Control as controlTaskFolders).ShowCheckboxes = true;
			(Control as controlTaskFolders).ShowContextMenu = true;
			
			(Control as controlTaskFolders).SettingsKey = "LeftSpineTaskFolders";
			(Control as controlTaskFolders).SettingsKeyChecked = "LeftSpineTaskFoldersChecked";
		}
	}
}
