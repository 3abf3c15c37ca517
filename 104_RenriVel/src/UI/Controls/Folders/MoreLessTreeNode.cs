/*
 * A "show more" node that is not a folder. Its text always reads the localized show-more string,
 * and assignments to Text and Priority are ignored. It has no checkbox, takes its fore color from
 * the parent's active theme, and allows no drop.
 */
using System;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Themes;
using RenriVel.Storage.Application;
using RenriVel.Resources.UI;
using RenriVel.UI.Forms;
using RenriVel.Utils;

namespace RenriVel.UI.Controls.Folders
{
	public class MoreLessTreeNode : TreeNodeEx, IPriorityTreeNode, IDropTreeNode
	{
		public override string Text
		{
			get { return Controls_base.ShowMore; }
			set {}
		}

		public MoreLessTreeNode(ControlFoldersBase control) : base(control, String.Empty)
		{
			RefreshForeColor();

			ShowCheckbox = false;
			ImageList = ImageResources.More;
		}

		public void RefreshForeColor()
		{
			ForeColor = ThemeManager.Instance.GetActiveTheme(parentControl).MainFormTreeViewColors.
				NodeShowMoreForeground;
		}

		#region IPriorityTreeNode Members

		public int Priority
		{
			get { return 3276; }
			set {}
		}

		#endregion

		#region IDropTreeNode Members

		public void DragOver(DragEventArgs e)
		{
			// With the effect set to None, nothing can be dropped here, and DragDrop does nothing.
			e.Effect = DragDropEffects.None;
		}

		public void DragDrop(DragEventArgs e)
		{
		}

		#endregion
	}
}
