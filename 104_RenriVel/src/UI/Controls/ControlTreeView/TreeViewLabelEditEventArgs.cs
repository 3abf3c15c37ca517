using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls.ControlTreeView
{
	public class TreeViewLabelEditEventArgs : TreeViewCancelEventArgs
	{
		private string text;

		/// <summary>
		/// Gets or sets the text of the node label for Editing event and the edited text for Edited event
		/// </summary>
		public string Text
		{
			get { return text; }
			set { text = value; }
		}

		public TreeViewLabelEditEventArgs(TreeNode node) : base(node)
		{
			// Starts from the node's current text so an editing handler can see or replace it.
			text = node.Text;
		}

		public TreeViewLabelEditEventArgs(TreeNode node, string text) : base(node)
		{
			this.text = text;
		}
	}
}
