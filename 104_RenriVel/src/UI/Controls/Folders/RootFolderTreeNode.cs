using System.Collections.Generic;
using RenriVel.Accounts;
using RenriVel.Storage.Application;

namespace RenriVel.UI.Controls.Folders
{
	/// <summary>
	/// Root node of one account in the folder tree. Besides the folder it keeps the account's
	/// running operations, the last connection error and the fade counters of the progress circle
	/// drawn beside it.
	/// </summary>
	public class RootFolderTreeNode : FolderTreeNode
	{
		/// <summary>
		/// Timer ticks that pass before the progress circle appears for a new operation.
		/// </summary>
		public const int DefaultAnimationFadeIn = 5;

		/// <summary>
		/// Timer ticks the progress circle stays after the last operation ends.
		/// </summary>
		public const int DefaultAnimationFadeOut = 10;

		public RootFolderTreeNode(ControlFoldersBase control, Folder folder) : base(control, folder)
		{
			NodeTopMargin = control.AccountNodesTopMargin;
			NodeFont = control.FontAccount;
		}

		/// <summary>
		/// Process tokens of the account's operations in progress.
		/// </summary>
		public HashSet<int> OperationsInProgress { get; } = new HashSet<int>();

		public int AnimationFadeIn { get; set; }

		public int AnimationFadeOut { get; set; }

		/// <summary>
		/// Frames of the progress circle drawn so far; it turns one step a frame.
		/// </summary>
		public int AnimationProgress { get; set; }

		/// <summary>
		/// The token of the status updates the node raises itself (as when its warning is clicked).
		/// </summary>
		public int ProcessToken { get; } = StatusUpdate.GetNextToken();

		public ConnectionException LastConnectionException { get; set; }

		/// <summary>
		/// The waiting circle shown as a child control where it cannot be painted into the row.
		/// </summary>
		public RenriVel.Common.UI.Controls.ControlWaiting cw;

		public override void ResetAppearance()
		{
			base.ResetAppearance();
			NodeTopMargin = parentControl.AccountNodesTopMargin;
			NodeFont = parentControl.FontAccount;
		}
	}

	/// <summary>
	/// Node grouping the account roots of one account group.
	/// </summary>
	public class AccountGroupTreeNode : DummyFolderTreeNode
	{
		private readonly FolderType folderType;

		public AccountGroupTreeNode(ControlFoldersBase control, FolderType folderType, string groupName)
			: base(control, groupName, "AccountGroup/" + groupName)
		{
			this.folderType = folderType;
			ShowCheckbox = false;
		}

		public FolderType FolderType => folderType;

		public bool Activated { get; private set; }

		/// <summary>
		/// Restores the saved expand state of the group when it joins the tree.
		/// </summary>
		public void Activate()
		{
			if (Activated)
				return;
			ResetAppearance();
			if (parentControl.IsPathExpanded(SettingsKey))
				Expand();
			Activated = true;
		}

		public void Deactivate()
		{
			Activated = false;
		}
	}
}
