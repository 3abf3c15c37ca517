using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace RenriVel.Common.UI.Controls.ControlTreeView
{
	/// <summary>
	/// Node in a tree view
	/// </summary>
	[DefaultProperty("Text")]
	public class TreeNode
	{
		private string text;
		private string toolTipText;
		private string name;
		private string imageKey;
		private string selectedImageKey;
		private bool sorting;

		private TreeNodeCollection nodes;
		private ControlTreeView treeView;
		internal TreeNode parent;

		private bool isExpanded;
		private int imageIndex = -1;
		private int selectedImageIndex = -1;
		private bool showCheckbox = true;
		private bool check = false;
		private bool allowEdit = true;
		private Rectangle bounds = Rectangle.Empty;
		private Font nodeFont;
		private Color foreColor;
		private Color checkColor = Color.Transparent;

		/// <summary>
		/// Gets or sets the name of the node
		/// </summary>
		[Localizable(false)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string Name
		{
			// Never returns null, so key lookups and comparisons can use the name without a null
			// check.
			get { return name ?? ""; }
			set { name = value; }
		}

		/// <summary>
		/// Gets or sets the node text
		/// </summary>
		[Localizable(true)]
		public virtual string Text
		{
			get { return text; }
			set 
			{
				if (text != value)
				{
					// The tooltip follows the first text assigned and then stays fixed, because
					// once it is non-null later text changes leave it alone.
					if (toolTipText == null)
					{
						toolTipText = value;
					}

					text = value;
					ReportPropertyChanged("Text");
				}
			}
		}

		[Localizable(true)]
		public string ToolTipText
		{
			get { return toolTipText; }
			set { toolTipText = value; }
		}

		/// <summary>
		/// Gets or sets node tag object
		/// </summary>
		public object Tag
		{
			get { return tag; }
			set { tag = value; }
		}

		private object tag;

		/// <summary>
		/// Gets the TreeNode that is the parent of the current node
		/// </summary>
		[Browsable(false)]
		public TreeNode Parent
		{
			get { return parent; }
		}

		/// <summary>
		/// Gets the TreeView that the node is assigned to
		/// </summary>
		[Browsable(false)]
		public ControlTreeView TreeView
		{
			// Resolved lazily by walking up to the root and then cached; a node not yet attached
			// caches nothing and is looked up again next time.
			get
			{
				if (treeView == null)
				{
					treeView = findTreeView();
				}
				return treeView;
			}
		}

		/// <summary>
		/// Gets the TreeNodeCollection that contains all child nodes
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public TreeNodeCollection Nodes
		{
			get
			{
				if (nodes == null)
				{
					nodes = new TreeNodeCollection(this);
				}
				return nodes;
			}
		}
		
		/// <summary>
		/// Gets whether child nodes are defined
		/// </summary>
		[Browsable(false)]
		public bool HasChildren
		{
			// Reads the field rather than Nodes, so asking does not create an empty child
			// collection.
			get { return nodes != null && nodes.Count > 0; }
		}
		
		/// <summary>
		/// Gets the first child TreeNode
		/// </summary>
		[Browsable(false)]
		public TreeNode FirstNode
		{
			get
			{
				if (!HasChildren)
				{
					return null;
				}
				return Nodes[0];
			}
		}
		
		/// <summary>
		/// Gets the last child TreeNode
		/// </summary>
		[Browsable(false)]
		public TreeNode LastNode
		{
			get
			{
				if (!HasChildren)
				{
					return null;
				}
				return Nodes[Nodes.Count-1];
			}
		}

		/// <summary>
		/// Gets the node immediately before this node
		/// </summary>
		[Browsable(false)]
		public TreeNode PrevNode
		{
			get
			{
				// Root nodes have no siblings, so PrevNode and NextNode throw rather than return
				// null.
				if (parent == null)
				{
					throw new InvalidOperationException("Tree node has no parent");
				}

				int idx = parent.Nodes.IndexOf(this);
				if (idx > 0)
				{
					return parent.Nodes[idx - 1];
				}

				return null;
			}
		}

		/// <summary>
		/// Gets the node immediately following this node
		/// </summary>
		[Browsable(false)]
		public TreeNode NextNode
		{
			get
			{
				if (parent == null)
				{
					throw new InvalidOperationException("Tree node has no parent");
				}

				int idx = parent.Nodes.IndexOf(this);
				if (idx < parent.Nodes.Count - 1)
				{
					return parent.Nodes[idx + 1];
				}

				return null;
			}
		}

		/// <summary>
		/// Size the node's own image is drawn at; empty means the tree view's default size.
		/// </summary>
		public Size ImageSize { get; set; }

		/// <summary>
		/// Gets or sets the normal image index
		/// </summary>
		[DefaultValue(-1)]
		public int ImageIndex
		{
			// A negative stored index falls back to the tree's default, so this getter needs an
			// attached tree or it throws.
			get
			{
				if (imageIndex >= 0)
				{
					return imageIndex;
				}
				return TreeView.DefaultImageIndex;
			}
			set
			{
				if (imageIndex != value)
				{
					imageIndex = value;
					// Index and key exclude each other: setting a real index clears the key, and
					// setting a non-empty key resets the index to -1.
					if (imageIndex != -1)
					{
						imageKey = "";
					}
					ReportPropertyChanged("ImageIndex");
				}
			}
		}

		/// <summary>
		/// Gets or sets the selected image index
		/// </summary>
		[DefaultValue(-1)]
		public int SelectedImageIndex
		{
			get { return selectedImageIndex; }
			set
			{
				if (selectedImageIndex != value)
				{
					selectedImageIndex = value;
					if (selectedImageIndex != -1)
					{
						selectedImageKey = "";
					}
					ReportPropertyChanged("SelectedImageIndex");
				}
			}
		}

		/// <summary>
		/// Gets or sets the key of the image to display when the TreeNode is in an unselected state
		/// </summary>
		[DefaultValue(null)]
		public string ImageKey
		{
			get
			{
				if (!String.IsNullOrEmpty(imageKey))
				{
					return imageKey;
				}
				return TreeView.DefaultImageKey;
			}
			set
			{
				if (imageKey != value)
				{
					imageKey = value;
					if (!String.IsNullOrEmpty(imageKey))
					{
						imageIndex = -1;
					}
					ReportPropertyChanged("ImageKey");
				}
			}
		}

		/// <summary>
		/// Gets or sets the key of the image displayed when the tree node is in a selected state
		/// </summary>
		[DefaultValue(null)]
		public string SelectedImageKey
		{
			get { return selectedImageKey; }
			set
			{
				if (selectedImageKey != value)
				{
					selectedImageKey = value;
					// This tests imageKey, not selectedImageKey, so it does not mirror the
					// ImageKey setter.
					if (!String.IsNullOrEmpty(imageKey))
					{
						selectedImageIndex = -1;
					}
					ReportPropertyChanged("SelectedImageKey");
				}
			}
		}

		/// <summary>
		/// Gets or sets whether checkbox should be displayed at the node
		/// </summary>
		[DefaultValue(true)]
		public bool ShowCheckbox
		{
			get { return showCheckbox; }
			set
			{
				if (showCheckbox != value)
				{
					showCheckbox = value;
					ReportPropertyChanged("ShowCheckbox");
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the node is checked
		/// </summary>
		[DefaultValue(false)]
		public bool Checked
		{
			get { return check; }
			set
			{
				if (check != value)
				{
					// The tree may veto the change; if it does, the checked state stays as it was
					// and no change is reported.
					if (ReportPropertyChanging("Checked"))
					{
						check = value;
						ReportPropertyChanged("Checked");
					}
				}
			}
		}

		[DefaultValue(null)]
		public Color CheckColor
		{
			get { return checkColor; }
			set
			{
				if (checkColor != value)
				{
					checkColor = value;
					ReportPropertyChanged("CheckColor");
				}
			}
		}

		/// <summary>
		/// Gets whether the node children are displayed
		/// </summary>
		[Browsable(false)]
		public bool IsExpanded
		{
			get { return isExpanded; }
		}

		/// <summary>
		/// Gets or sets whether the node can be edited using inplace mode
		/// </summary>
		[DefaultValue(true)]
		public bool AllowEdit
		{
			get { return allowEdit; }
			set { allowEdit = value; }
		}

		/// <summary>
		/// Gets the bounding rectangle of this node
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Rectangle Bounds
		{
			get { return bounds; }
			internal set { bounds = value; }
		}

		/// <summary>
		/// Gets the node level
		/// </summary>
		[Browsable(false)]
		public int Level
		{
			get
			{
				// Depth is counted by recursing up through the parents, so the root is level 0.
				if (Parent == null)
				{
					return 0;
				}
				return Parent.Level + 1;
			}
		}

		/// <summary>
		/// Gets or sets the font to use for the tree node label
		/// </summary>
		[DefaultValue((string)null)]
		public Font NodeFont
		{
			get
			{
				return nodeFont;
			}
			set
			{
				if (nodeFont != value)
				{
					nodeFont = value;
					ReportPropertyChanged("NodeFont");
				}
			}
		}

		public Color ForeColor
		{
			get
			{
				return foreColor;
			}
			set
			{
				if (foreColor != value)
				{
					foreColor = value;
					ReportPropertyChanged("ForeColor");
				}
			}
		}

		/// <summary>
		/// Gets the path from the root node to this node
		/// </summary>
		[Browsable(false)]
		public string FullPath
		{
			get
			{
				// The path needs the tree's separator, so a detached node throws.
				ControlTreeView tree = TreeView;
				if (tree == null)
				{
					throw new InvalidOperationException("Tree node has no parent");
				}

				System.Text.StringBuilder path = new System.Text.StringBuilder();
				getFullPath(path, tree.PathSeparator);
				return path.ToString();
			}
		}

		/// <summary>
		/// TreeNode constructor
		/// </summary>
		public TreeNode()
		{
		}

		/// <summary>
		/// Only the tree builds its root through this constructor; every other node finds the tree
		/// through its parent chain.
		/// </summary>
		internal TreeNode(ControlTreeView treeView) : this()
		{
			this.treeView = treeView;
		}

		/// <summary>
		/// TreeNode constructor
		/// </summary>
		/// <param name="text">Node text</param>
		public TreeNode(string text) : this()
		{
			this.text = text;
		}

		/// <summary>
		/// TreeNode constructor
		/// </summary>
		/// <param name="text">Node text</param>
		/// <param name="children">Array of child nodes</param>
		public TreeNode(string text, TreeNode[] children) : this()
		{
			this.text = text;
			this.Nodes.AddRange(children);
		}

		/// <summary>
		/// TreeNode constructor
		/// </summary>
		/// <param name="text">Node text</param>
		/// <param name="imageIndex">Image index</param>
		/// <param name="selectedImageIndex">Selected image index</param>
		public TreeNode(string text, int imageIndex, int selectedImageIndex) : this()
		{
			this.text = text;
			ImageIndex = imageIndex;
			SelectedImageIndex = selectedImageIndex;
		}

		/// <summary>
		/// TreeNode constructor
		/// </summary>
		/// <param name="text">Node text</param>
		/// <param name="imageIndex">Image index</param>
		/// <param name="selectedImageIndex">Selected image index</param>
		/// <param name="children">Array of child nodes</param>
		public TreeNode(string text, int imageIndex, int selectedImageIndex, TreeNode[] children) : this()
		{
			this.text = text;
			ImageIndex = imageIndex;
			SelectedImageIndex = selectedImageIndex;
			this.Nodes.AddRange(children);
		}

		/// <summary>
		/// Expand this node
		/// </summary>
		public void Expand()
		{
			doExpand();
		}

		/// <summary>
		/// Expand this node and all descendant nodes
		/// </summary>
		public void ExpandAll()
		{
			doExpand();
			foreach (TreeNode child in Nodes)
			{
				child.ExpandAll();
			}
		}

		/// <summary>
		/// Collapse this node
		/// </summary>
		public void Collapse()
		{
			doCollapse();
		}

		/// <summary>
		/// Collapse this node and all descendant nodes
		/// </summary>
		public void CollapseAll()
		{
			doCollapse();
			foreach (TreeNode child in Nodes)
			{
				child.CollapseAll();
			}
		}

		/// <summary>
		/// Toggle the node state between collapsed and extended
		/// </summary>
		public void Toggle()
		{
			if (IsExpanded)
			{
				Collapse();
			}
			else
			{
				Expand();
			}
		}

		/// <summary>
		/// Remove this TreeNode from its containing TreeView and parent collection
		/// </summary>
		public void Remove()
		{
			if (parent != null)
			{
				parent.Nodes.Remove(this);
			}
		}

		/// <summary>
		/// Ensure this node is visible, scrolling the TreeView if necessary
		/// </summary>
		public void EnsureVisible()
		{
			TreeView.EnsureNodeVisible(this);
		}

		internal void ReportPropertyChanged(string property)
		{
			// A node that loses its last child collapses itself, except during a re-sort, where
			// the list is empty only for a moment.
			if (property == "ChildNodesCount" && Nodes.Count == 0 && !sorting)
			{
				doCollapse();
			}

			if (TreeView != null)
			{
				TreeView.NodePropertyChanged(this, property);
			}
		}

		internal bool ReportPropertyChanging(string property)
		{
			return TreeView == null || TreeView.NodePropertyChanging(this, property);
		}

		internal void SortChildren()
		{
			if (TreeView != null)
			{
				// Batching the updates keeps the tree from redrawing once for each node that is
				// added back.
				TreeView.BeginUpdate();
			}

			sorting = true;

			// Re-adding every child goes through AddInternal, which puts each node in sorted
			// position when the tree is sorted.
			List<TreeNode> copy = new List<TreeNode>(Nodes);
			Nodes.Clear();
			foreach(TreeNode node in copy)
			{
				Nodes.Add(node);
			}

			sorting = false;

			if (TreeView != null)
			{
				TreeView.EndUpdate();
			}
		}

		private ControlTreeView findTreeView()
		{
			TreeNode node = this;

			while(node.parent != null)
			{
				node = node.parent;
			}

			return node.treeView;
		}

		private void getFullPath(System.Text.StringBuilder path, string pathSeparator)
		{
			if (parent != null)
			{
				parent.getFullPath(path, pathSeparator);
				// The root's text is left out, so children of the root start the path without a
				// leading separator, for example "Inbox\Work".
				if (parent.parent != null)
				{
					path.Append(pathSeparator);
				}
				path.Append(Text);
			}
		}

		private void doExpand()
		{
			if (!isExpanded)
			{
				// Expanding and collapsing can be vetoed by the tree through
				// ReportPropertyChanging.
				if (ReportPropertyChanging("Expanded"))
				{
					isExpanded = true;
					ReportPropertyChanged("Expanded");
				}
			}
		}

		private void doCollapse()
		{
			if (isExpanded)
			{
				if (ReportPropertyChanging("Expanded"))
				{
					isExpanded = false;
					ReportPropertyChanged("Expanded");
				}
			}
		}
	}
}
