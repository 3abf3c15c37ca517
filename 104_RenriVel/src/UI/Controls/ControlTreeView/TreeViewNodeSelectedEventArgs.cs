namespace RenriVel.Common.UI.Controls.ControlTreeView
{
	/// <summary>
	/// Event arguments for events concerning one tree node
	/// </summary>
	public class TreeViewNodeSelectedEventArgs : TreeNodeEventArgs
	{
		/// <summary>
		/// Defaults to false unless the three-argument constructor is used.
		/// </summary>
		private bool setFocusAfterSelect;

		/// <summary>
		/// Gets or sets whether the TreeView should try to transfer the focus after receiving selection event
		/// </summary>
		public bool SetFocusAfterSelect
		{
			get { return setFocusAfterSelect; }
			set { setFocusAfterSelect = value; }
		}

		/// <summary>
		/// TreeNodeEventArgs constructor
		/// </summary>
		/// <param name="node">Node on which the event is reported</param>
		public TreeViewNodeSelectedEventArgs(TreeNode node, TreeViewAction action) : base(node, action)
		{}

		public TreeViewNodeSelectedEventArgs(TreeNode node, TreeViewAction action, bool setFocus) : base(node, action)
		{
			setFocusAfterSelect = setFocus;
		}
	}
}
