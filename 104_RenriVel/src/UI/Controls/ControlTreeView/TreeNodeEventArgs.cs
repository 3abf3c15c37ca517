using System;

namespace RenriVel.Common.UI.Controls.ControlTreeView
{
	/// <summary>
	/// Event arguments for events concerning one tree node
	/// </summary>
	public class TreeNodeEventArgs : EventArgs
	{
		private TreeNode node;
	
		/// <summary>
		/// Node on which the event is reported
		/// </summary>
		public TreeNode Node
		{
			get { return node; }
		}

		/// <summary>
		/// Defaults to an Unknown action when the constructor is given none.
		/// </summary>
		private TreeViewAction action = new TreeViewAction(TreeViewActionMethod.Unknown);
		
		/// <summary>
		/// Action that is being executed on the affected node
		/// </summary>
		public TreeViewAction Action
		{
			get { return action; }
		}

		/// <summary>
		/// TreeNodeEventArgs constructor
		/// </summary>
		/// <param name="node">Node on which the event is reported</param>
		public TreeNodeEventArgs(TreeNode node)
		{
			this.node = node;
		}

		/// <summary>
		/// TreeNodeEventArgs constructor
		/// </summary>
		/// <param name="node">Node on which the event is reported</param>
		/// <param name="action">Action that is executed on the affected node</param>
		public TreeNodeEventArgs(TreeNode node, TreeViewAction action)
		{
			this.node = node;
			this.action = action;
		}
	}
}
