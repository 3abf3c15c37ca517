/*
 * Wraps a single contact folder tree that fills the panel and is configured once in the
 * constructor. The panel hands the tree out both as its concrete type and as ControlFoldersBase.
 */
using System.Drawing;
using System.Windows.Forms;
using RenriVel.UI.Controls.Folders;

namespace RenriVel.UI.Controls.ToolStripControls
{
	/// <summary>
	/// The panel of the contacts drop-down of the left spine: the tree of contact folders.
	/// </summary>
	public class ContactsCompositePanel : Common.UI.Controls.AutomationViewUserControl, IControlFoldersContainer
	{
		private readonly controlContactFolders controlContactFolders;

		public ContactsCompositePanel()
		{
			controlContactFolders = new controlContactFolders
			{
				Dock = DockStyle.Fill,
				DefaultFolderType = RenriVel.Storage.Application.FolderType.Contact,
				FilterFolderType = true,
				HideSelection = false,
				SelectableAccountFolders = false,
				Name = "controlContactFolders",
			};
			// This padding keeps the tree's content 4 pixels in from the left and right edges of
			// the panel.
			controlContactFolders.TreeView.Padding = new Padding(4, 0, 4, 0);
			Controls.Add(controlContactFolders);
			Name = "ContactsCompositePanel";
			Size = new Size(272, 279);
		}

		public controlContactFolders ControlContactFolders => controlContactFolders;

		public ControlFoldersBase ControlFolders => controlContactFolders;

		public override Color BackColor
		{
			get => base.BackColor;
			// The colour is also set on the tree itself, so the tree and the panel around it keep
			// the same background.
			set
			{
				base.BackColor = value;
				controlContactFolders.TreeView.BackColor = value;
			}
		}
	}
}
