namespace RenriVel.Common.UI.Controls.ControlTreeView
{
	/// <summary>
	/// Event arguments for events that can be canceled
	/// </summary>
	public class TreeViewCancelEventArgs : TreeNodeEventArgs
	{
		/// <summary>
		/// Handlers set this to true to stop the operation; it starts out false.
		/// </summary>
		private bool cancel;

		/// <summary>
		/// Get or set whether operation associated with this event should be cancelled
		/// </summary>
		public bool Cancel
		{
			get { return cancel; }
			set { cancel = value; }
		}

		/// <summary>
		/// TreeViewCancelEventArgs constructor
		/// </summary>
		/// <param name="node">Node on which the event is reported</param>
		public TreeViewCancelEventArgs(TreeNode node) : base(node)
		{}

		/// <summary>
		/// TreeViewCancelEventArgs constructor
		/// </summary>
		/// <param name="node">Node on which the event is reported</param>
		/// <param name="action">Action that is executed on the affected node</param>
		public TreeViewCancelEventArgs(TreeNode node, TreeViewAction action) : base(node, action)
		{}
	}
}
