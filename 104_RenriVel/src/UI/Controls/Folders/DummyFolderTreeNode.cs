/*
 * A tree node with no folder behind it that holds a settings key and a freely settable priority.
 * Each appearance reset takes the account-node top margin and font from the parent control.
 */
namespace RenriVel.UI.Controls.Folders
{
	public class DummyFolderTreeNode : TreeNodeEx, IPriorityTreeNode
	{
		private int priority;
		private string settingsKey;

		public DummyFolderTreeNode(ControlFoldersBase control, string displayName, string settingsKey) :
			base(control, displayName)
		{
			parentControl = control;

			this.settingsKey = settingsKey;

			ResetAppearance();
		}

		public virtual int Priority
		{
			get { return priority; }
			set { priority = value; }
		}

		public string SettingsKey
		{
			get { return settingsKey; }
		}

		public override void ResetAppearance()
		{
			base.ResetAppearance();

			NodeTopMargin = parentControl.AccountNodesTopMargin;
			NodeFont = parentControl.FontAccount;
		}
	}
}
