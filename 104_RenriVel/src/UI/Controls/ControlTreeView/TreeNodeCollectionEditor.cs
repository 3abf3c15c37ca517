/*
 * Design-time collection editor for TreeNodeCollection whose new-item list offers exactly one
 * type, TreeNode, built once in the constructor and returned by CreateNewItemTypes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;

namespace RenriVel.Common.UI.Controls.ControlTreeView
{
	public class TreeNodeCollectionEditor : CollectionEditor
	{
		private Type[] types;

		public TreeNodeCollectionEditor() : base(typeof(TreeNodeCollection))
		{
			List<Type> typeList = new List<Type>();
			typeList.Add(typeof(TreeNode));
			types = typeList.ToArray();
		}

		protected override Type[] CreateNewItemTypes()
		{
			return types;
		}
	}
}
