/*
 * Lays out and paints a tree of TreeNode rows by itself. RefreshLayout flattens the expanded or
 * filter-matching nodes into visibleNodes and gives each one its bounds; painting, hit tests,
 * keyboard moves and row navigation all read that list. Nodes report their changes through
 * NodePropertyChanging and NodePropertyChanged, which raise the cancelable and the after events
 * and then lay out again. Nested BeginUpdate and EndUpdate calls hold layout off during a batch.
 * Selection goes through SelectNode, which can be cancelled and which scrolls the node into view.
 * A TextBox placed over a row edits labels until EndEdit removes it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

using RenriVel.Common.UI.Controls.Renderer;
using CheckBoxRenderer = RenriVel.Common.UI.Controls.Renderer.CheckBoxRenderer;
using RenriVel.Common.UI.Themes;

namespace RenriVel.Common.UI.Controls.ControlTreeView
{
	/// <summary>
	/// The kit's owner-drawn tree view over <see cref="TreeNode"/>s: rows with an expand arrow, an
	/// optional check box, an image and the text; selection, keyboard navigation, label editing,
	/// dragging, and events around each change (the "-ing" events can cancel it). A handler of
	/// <see cref="DrawTreeNode"/> can draw rows itself.
	/// </summary>
	public class ControlTreeView : AutomationViewUserControl
	{
		/// <summary>
		/// A hidden node that holds the top-level nodes. AddVisible starts at its children, and the
		/// change callbacks raise no events for it.
		/// </summary>
		private readonly TreeNode root;
		/// <summary>
		/// The shown rows in display order, rebuilt by RefreshLayout. A node's index here is its
		/// row number for keyboard moves and for FindNextNodeFrom and FindPreviousNodeFrom.
		/// </summary>
		private readonly List<TreeNode> visibleNodes = new List<TreeNode>();
		private TreeNode? selectedNode;
		private TreeNode? hoveredNode;
		/// <summary>
		/// The node pressed on mouse down. It is cleared on mouse up, on an arrow or check box hit
		/// and once a drag starts. Together with mouseDownLocation it decides when a move becomes a
		/// drag.
		/// </summary>
		private TreeNode? mouseDownNode;
		private Point mouseDownLocation;
		/// <summary>
		/// Nesting depth of BeginUpdate. RefreshLayout returns at once while this is above zero.
		/// </summary>
		private int updateCount;
		private bool sorted;
		private IComparer<TreeNode>? nodeSorter;
		/// <summary>
		/// Fixed room inside every row. Its Left is part of the indent, and its Vertical is part of
		/// RowHeight.
		/// </summary>
		private Padding nodePadding = new Padding(2);
		/// <summary>
		/// The public NodePadding. RowHeight adds it twice, once above the text and once below.
		/// </summary>
		private int extraNodePadding;
		private TextBox? editBox;
		private TreeNode? editedNode;
		/// <summary>
		/// Empty means no filter. FilterNodes turns null into empty, so this is never null.
		/// </summary>
		private string nodeFilter = string.Empty;
		private readonly ToolTip toolTip = new ToolTip();
		private Color selectedNodeForeColor = SystemColors.HighlightText;
		private Color selectedInactiveNodeForeColor = SystemColors.ControlText;
		private Color selectedNodeBackColor1 = SystemColors.Highlight;
		private Color selectedNodeBackColor2 = SystemColors.Highlight;
		private Color selectedNodeBorderColor = Color.Empty;
		private Color selectedInactiveNodeBackColor1 = SystemColors.ControlLight;
		private Color selectedInactiveNodeBackColor2 = SystemColors.ControlLight;
		private Color selectedInactiveNodeBorderColor = Color.Empty;
		private Color firstLevelNodeForeColor = Color.Empty;
		private Color editingTextBoxForeColor = SystemColors.WindowText;
		private Color editingTextBoxBackColor = SystemColors.Window;

		public ControlTreeView()
		{
			// The root is made with this tree as its owner and is expanded before any node is
			// added.
			root = new TreeNode(this);
			root.Expand();
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
			AutoScroll = true;
			BackColor = SystemColors.Window;
		}

		#region Static

		/// <summary>
		/// Whether the vertical scroll bar is drawn slim (over the rows); the WinForms scroll bar is not.
		/// </summary>
		public static bool VScrollbarIsSlim => false;

		/// <summary>
		/// Width of the system vertical scroll bar, and height of its arrow button.
		/// </summary>
		public static Size VScrollbarSize => new Size(SystemInformation.VerticalScrollBarWidth, SystemInformation.VerticalScrollBarArrowHeight);

		#endregion

		#region Events

		public event EventHandler<TreeViewCancelEventArgs>? NodeSelecting;
		public event EventHandler<TreeViewNodeSelectedEventArgs>? NodeSelected;
		public event EventHandler<TreeViewCancelEventArgs>? NodeClicked;
		public event EventHandler<TreeNodeEventArgs>? NodeDoubleClicked;
		public event EventHandler<TreeViewCancelEventArgs>? NodeExpanding;
		public event EventHandler<TreeNodeEventArgs>? NodeExpanded;
		public event EventHandler<TreeViewCancelEventArgs>? NodeCollapsing;
		public event EventHandler<TreeNodeEventArgs>? NodeCollapsed;
		public event EventHandler<TreeViewCancelEventArgs>? NodeCheckedChanging;
		public event EventHandler<TreeNodeEventArgs>? NodeCheckedChanged;
		public event EventHandler<TreeViewLabelEditEventArgs>? LabelEditing;
		public event EventHandler<TreeViewLabelEditEventArgs>? LabelEdited;
		public event EventHandler<TreeNodeEventArgs>? ItemDrag;
		public event EventHandler<DrawTreeNodeEventArgs>? DrawTreeNode;
		public event EventHandler<TreeViewColorChangedEventArgs>? ColorChanged;
		public event EventHandler<CustomTooltipEventArgs>? CustomTooltip;
		public event EventHandler? NodePreferredHeightChanged;
		/// <summary>Command keys pressed in the tree, offered to a listener first; a handled key stops there.</summary>
		public event EventHandler<KeyEventArgs>? ProcessCommandKeys;

		#endregion

		#region Properties

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TreeNodeCollection Nodes => root.Nodes;

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TreeNode? SelectedNode
		{
			get => selectedNode;
			// A set goes through SelectNode with an Unknown action and without focusing, so a
			// NodeSelecting handler can refuse a set from code too.
			set => SelectNode(value, new TreeViewAction(TreeViewActionMethod.Unknown), false);
		}

		/// <summary>
		/// The node the keyboard and the context menu act on: the selected node (a click of any
		/// button selects the node under the mouse).
		/// </summary>
		[Browsable(false)]
		public TreeNode? FocusedNode => selectedNode;

		/// <summary>
		/// Whether a node is being moved to another place in the tree by dragging; this tree moves
		/// no nodes itself, so a drag is always a drag of the node's content.
		/// </summary>
		[Browsable(false)]
		public bool ReorderingNodes { get; private set; }

		[Browsable(false)]
		public bool VScrollVisible => VerticalScroll.Visible;

		[DefaultValue(true)]
		public bool ShowExpandCollapseArrows { get; set; } = true;

		[DefaultValue(false)]
		public bool ShowCheckboxes { get; set; }

		[DefaultValue(false)]
		public bool LabelEdit { get; set; }

		[DefaultValue(false)]
		public bool ShowNodeToolTips { get; set; }

		[DefaultValue(true)]
		public bool HideSelection { get; set; } = true;

		[DefaultValue(false)]
		public bool AllowHScroll { get; set; }

		[DefaultValue(true)]
		public bool AllowNodeImageInvert { get; set; } = true;

		[DefaultValue(false)]
		public bool UseRoundCorners { get; set; }

		[DefaultValue(false)]
		public bool AllowRoundedCorners { get; set; }

		[DefaultValue("\\")]
		public string PathSeparator { get; set; } = "\\";

		[DefaultValue(null)]
		public System.Windows.Forms.ImageList? ImageList { get; set; }

		[DefaultValue(-1)]
		public int DefaultImageIndex { get; set; } = -1;

		[DefaultValue("")]
		public string DefaultImageKey { get; set; } = "";

		public ICheckBoxColors CheckBoxColors { get; set; } = new SystemColorTheme().CheckBoxColors;

		/// <summary>
		/// Whether expanding a node may be animated; this tree lays the new rows out at once either way.
		/// </summary>
		[DefaultValue(true)]
		public bool AnimatedNodesExpanding { get; set; } = true;

		/// <summary>
		/// Extra space above and below the text of every row, in pixels (more for touch input).
		/// </summary>
		[DefaultValue(0)]
		public int NodePadding
		{
			get => extraNodePadding;
			set { extraNodePadding = value; RefreshLayout(); }
		}

		[DefaultValue(false)]
		public bool Sorted
		{
			get => sorted;
			set
			{
				sorted = value;
				if (sorted)
				{
					// Turning Sorted on sorts the whole tree at once. Turning it off leaves the
					// current order.
					SortAll(root);
				}
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IComparer<TreeNode>? NodeSorter
		{
			get => nodeSorter;
			set
			{
				nodeSorter = value;
				if (sorted)
				{
					// A new comparer re-sorts everything only while Sorted is on.
					SortAll(root);
				}
			}
		}

		public Color SelectedNodeForeColor { get => selectedNodeForeColor; set => SetColor(ref selectedNodeForeColor, value, nameof(SelectedNodeForeColor)); }
		public Color SelectedInactiveNodeForeColor { get => selectedInactiveNodeForeColor; set => SetColor(ref selectedInactiveNodeForeColor, value, nameof(SelectedInactiveNodeForeColor)); }
		public Color SelectedNodeBackColor1 { get => selectedNodeBackColor1; set => SetColor(ref selectedNodeBackColor1, value, nameof(SelectedNodeBackColor1)); }
		public Color SelectedNodeBackColor2 { get => selectedNodeBackColor2; set => SetColor(ref selectedNodeBackColor2, value, nameof(SelectedNodeBackColor2)); }
		public Color SelectedNodeBorderColor { get => selectedNodeBorderColor; set => SetColor(ref selectedNodeBorderColor, value, nameof(SelectedNodeBorderColor)); }
		public Color SelectedInactiveNodeBackColor1 { get => selectedInactiveNodeBackColor1; set => SetColor(ref selectedInactiveNodeBackColor1, value, nameof(SelectedInactiveNodeBackColor1)); }
		public Color SelectedInactiveNodeBackColor2 { get => selectedInactiveNodeBackColor2; set => SetColor(ref selectedInactiveNodeBackColor2, value, nameof(SelectedInactiveNodeBackColor2)); }
		public Color SelectedInactiveNodeBorderColor { get => selectedInactiveNodeBorderColor; set => SetColor(ref selectedInactiveNodeBorderColor, value, nameof(SelectedInactiveNodeBorderColor)); }
		public Color FirstLevelNodeForeColor { get => firstLevelNodeForeColor; set => SetColor(ref firstLevelNodeForeColor, value, nameof(FirstLevelNodeForeColor)); }
		public Color EditingTextBoxForeColor { get => editingTextBoxForeColor; set => SetColor(ref editingTextBoxForeColor, value, nameof(EditingTextBoxForeColor)); }
		public Color EditingTextBoxBackColor { get => editingTextBoxBackColor; set => SetColor(ref editingTextBoxBackColor, value, nameof(EditingTextBoxBackColor)); }

		private TreeViewUseTintedColorFor useTintedColorFor;

		/// <summary>Which parts of the nodes take their tinted (folder) colour; the tree is drawn again on a change.</summary>
		public TreeViewUseTintedColorFor UseTintedColorFor
		{
			get => useTintedColorFor;
			set { useTintedColorFor = value; Invalidate(); }
		}

		/// <summary>
		/// An equal colour does nothing. A changed one repaints and raises ColorChanged with the
		/// property's name.
		/// </summary>
		private void SetColor(ref Color field, Color value, string name)
		{
			if (field != value)
			{
				field = value;
				Invalidate();
				ColorChanged?.Invoke(this, new TreeViewColorChangedEventArgs(name));
			}
		}

		/// <summary>
		/// Example: Font.Height 15 and no ImageList with NodePadding 0 give 15 + 4 + 0 + Scale(4).
		/// When Scale returns 4 unchanged, that is 23 pixels. A taller image sets the base instead
		/// of the font.
		/// </summary>
		private int RowHeight => Math.Max(Font.Height, ImageList?.ImageSize.Height ?? 0) + nodePadding.Vertical + 2 * extraNodePadding + ScaleUtils.Scale(this, 4);

		/// <summary>
		/// Width of one tree level. It is also the width of the expand arrow column.
		/// </summary>
		private int Indent => ScaleUtils.Scale(this, 16);

		#endregion

		#region Updates from the nodes

		public void BeginUpdate()
		{
			updateCount++;
		}

		public void EndUpdate()
		{
			// A surplus EndUpdate with the count already at zero is ignored. Only the outermost
			// EndUpdate lays the rows out.
			if (updateCount > 0 && --updateCount == 0)
			{
				RefreshLayout();
			}
		}

		/// <summary>
		/// Asks whether <paramref name="node"/> may change <paramref name="property"/>: raises the
		/// cancelable event of the change, if it has one.
		/// </summary>
		internal bool NodePropertyChanging(TreeNode node, string property)
		{
			// Changes to the hidden root pass without raising any event.
			if (node == root)
			{
				return true;
			}

			switch (property)
			{
				case "Expanded":
					var expandArgs = new TreeViewCancelEventArgs(node);
					(node.IsExpanded ? NodeCollapsing : NodeExpanding)?.Invoke(this, expandArgs);
					return !expandArgs.Cancel;
				case "Checked":
					var checkArgs = new TreeViewCancelEventArgs(node);
					NodeCheckedChanging?.Invoke(this, checkArgs);
					return !checkArgs.Cancel;
				default:
					return true;
			}
		}

		/// <summary>
		/// Takes note that <paramref name="node"/> changed <paramref name="property"/>: raises the
		/// event of the change and lays the rows out again.
		/// </summary>
		internal void NodePropertyChanged(TreeNode node, string property)
		{
			if (node != root)
			{
				switch (property)
				{
					case "Expanded":
						(node.IsExpanded ? NodeExpanded : NodeCollapsed)?.Invoke(this, new TreeNodeEventArgs(node));
						// Collapsing an ancestor of the selected node would hide the selected row,
						// so the selection moves to the collapsed node. NodeSelecting may still
						// refuse this.
						if (!node.IsExpanded && selectedNode != null && IsDescendant(selectedNode, node))
						{
							SelectNode(node, new TreeViewAction(TreeViewActionMethod.Unknown), false);
						}
						break;
					case "Checked":
						NodeCheckedChanged?.Invoke(this, new TreeNodeEventArgs(node));
						break;
				}
			}

			// A selected node that no longer reports this tree as its TreeView has left it. The
			// field is dropped so painting and keyboard moves do not use it.
			if ((property == "ChildNodesCount" || property == "ChildNode") && selectedNode != null && selectedNode.TreeView != this)
			{
				// The selected node was removed from the tree.
				selectedNode = null;
			}

			RefreshLayout();
		}

		public void EnsureNodeVisible(TreeNode node)
		{
			// Expands every ancestor up to, but not including, the hidden root.
			for (TreeNode? parent = node.Parent; parent != null && parent != root; parent = parent.Parent)
			{
				parent.Expand();
			}

			RefreshLayout();
			Rectangle bounds = RowBoundsForNode(node);
			// The row is scrolled into view only when it is cut off at the top or the bottom.
			if (bounds.Top < 0 || bounds.Bottom > ClientSize.Height)
			{
				// The result is the scroll offset to set. AutoScrollPosition.Y is zero or
				// negative, so its negation is the current offset. A row above the view goes to
				// the top; a row below goes to the bottom. Example: offset 100, row top 300,
				// height 20, client height 200 gives 100 + 300 - 180 = 220, which puts the row at
				// y 180 to 200.
				int y = -AutoScrollPosition.Y + bounds.Top - (bounds.Top < 0 ? 0 : ClientSize.Height - bounds.Height);
				AutoScrollPosition = new Point(-AutoScrollPosition.X, Math.Max(0, y));
				// Row bounds hold scrolled coordinates, so they are recomputed after the scroll.
				RefreshLayout();
			}
		}

		/// <summary>
		/// Expands the parents of <paramref name="node"/> so that its row is shown.
		/// </summary>
		public void ExpandToNode(TreeNode node)
		{
			// The update bracket lays the rows out once for all the expansions, not once per
			// ancestor.
			BeginUpdate();
			for (TreeNode? parent = node.Parent; parent != null && parent != root; parent = parent.Parent)
			{
				parent.Expand();
			}
			EndUpdate();
		}

		public void ExpandAll()
		{
			BeginUpdate();
			foreach (TreeNode node in root.Nodes)
			{
				node.ExpandAll();
			}
			EndUpdate();
		}

		public void CollapseAll()
		{
			BeginUpdate();
			foreach (TreeNode node in root.Nodes)
			{
				node.CollapseAll();
			}
			EndUpdate();
		}

		/// <summary>
		/// Shows only the nodes whose text contains <paramref name="text"/> (ignoring case), with
		/// their parents, expanded; an empty text shows every node again.
		/// </summary>
		public void FilterNodes(string text)
		{
			nodeFilter = text ?? string.Empty;
			RefreshLayout();
		}

		/// <summary>Whether a filter text of <see cref="FilterNodes"/> is in force.</summary>
		public bool IsFiltered => nodeFilter.Length > 0;

		/// <summary>Whether several nodes can be selected at once; this tree selects one node at a time.</summary>
		public bool MultiSelect => false;

		/// <summary>
		/// Whether <paramref name="node"/> passes the filter of <see cref="FilterNodes"/>: its text
		/// or the text of one of its descendants contains the filter text.
		/// </summary>
		public bool ShouldDisplayNode(TreeNode node)
		{
			// The test uses the current culture and ignores case. A node whose own text does not
			// match still shows when any descendant matches, so it stays as the path down to that
			// match.
			if (nodeFilter.Length == 0 || (node.Text ?? string.Empty).IndexOf(nodeFilter, StringComparison.CurrentCultureIgnoreCase) >= 0)
			{
				return true;
			}

			foreach (TreeNode child in node.Nodes)
			{
				if (ShouldDisplayNode(child))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>Starts editing the label of <paramref name="node"/>.</summary>
		public void EditNodeLabel(TreeNode node)
		{
			BeginEdit(node);
		}

		private static bool IsDescendant(TreeNode node, TreeNode ancestor)
		{
			// The walk starts at the parent, so a node is not its own descendant. It goes up
			// through the hidden root as well.
			for (TreeNode? parent = node.Parent; parent != null; parent = parent.Parent)
			{
				if (parent == ancestor)
				{
					return true;
				}
			}

			return false;
		}

		private void SortAll(TreeNode node)
		{
			// The recursive calls nest BeginUpdate, so only the outermost call lays the rows out
			// once sorting ends.
			BeginUpdate();
			node.SortChildren();
			foreach (TreeNode child in node.Nodes)
			{
				SortAll(child);
			}
			EndUpdate();
		}

		#endregion

		#region Layout

		private void RefreshLayout()
		{
			// Layout is deferred here; the EndUpdate that brings the count back to zero calls this
			// again.
			if (updateCount > 0)
			{
				return;
			}

			visibleNodes.Clear();
			AddVisible(root.Nodes);

			int rowHeight = RowHeight;
			// Rows start at the scroll offset, which is zero or negative. Rows scrolled above the
			// view get negative tops, so Bounds are in client coordinates.
			int y = AutoScrollPosition.Y;
			foreach (TreeNode node in visibleNodes)
			{
				// Bounds.Left is where the text starts; text drawing, the edit box and the tooltip
				// use it. Whole-row work uses RowBoundsForNode instead.
				node.Bounds = new Rectangle(TextLeft(node), y, ClientSize.Width, rowHeight);
				y += rowHeight;
			}

			// The scroll range is the number of rows times the row height. Its width is zero, so
			// layout sets no horizontal scroll range.
			AutoScrollMinSize = new Size(0, visibleNodes.Count * rowHeight);
			Invalidate();
		}

		private void AddVisible(TreeNodeCollection nodes)
		{
			foreach (TreeNode node in nodes)
			{
				if (!ShouldDisplayNode(node))
				{
					continue;
				}

				visibleNodes.Add(node);
				// While a filter is set, children are listed whether or not their parent is
				// expanded, so matches deep in collapsed branches still show.
				if (node.IsExpanded || nodeFilter.Length > 0)
				{
					AddVisible(node.Nodes);
				}
			}
		}

		/// <summary>
		/// Top-level nodes get no indent, since one is subtracted from Level. Example: Padding.Left
		/// 0, nodePadding.Left 2, Indent 16 and Level 3 give 2 + 32 = 34.
		/// </summary>
		private int ArrowLeft(TreeNode node) => Padding.Left + nodePadding.Left + (node.Level - 1) * Indent;

		private int CheckBoxLeft(TreeNode node) => ArrowLeft(node) + Indent;

		private bool ShowsCheckBox(TreeNode node) => ShowCheckboxes || node.ShowCheckbox;

		/// <summary>
		/// Moves right past the arrow column, then the check box and a 4-pixel gap, then the image
		/// and a 4-pixel gap.
		/// </summary>
		private int TextLeft(TreeNode node)
		{
			int x = CheckBoxLeft(node);
			if (ShowsCheckBox(node))
			{
				x += CheckBoxRenderer.GetGlyphSize(this).Width + ScaleUtils.Scale(this, 4);
			}

			// Room for an image is kept whenever an ImageList is set, even for a node without an
			// image, so the text of sibling rows lines up.
			if (ImageList != null)
			{
				x += ImageList.ImageSize.Width + ScaleUtils.Scale(this, 4);
			}

			return x;
		}

		/// <summary>
		/// The bounds of the whole row of <paramref name="node"/> in client coordinates.
		/// </summary>
		public Rectangle RowBoundsForNode(TreeNode node)
		{
			return new Rectangle(0, node.Bounds.Top, ClientSize.Width, node.Bounds.Height);
		}

		/// <summary>
		/// Whether <paramref name="node"/> is shown (its parents are expanded) and its row lies at
		/// least partly in the visible client area.
		/// </summary>
		internal bool isNodeVisible(TreeNode node)
		{
			// The node must be in the row list and its row must overlap the client area. A node
			// that is merely scrolled out of view counts as not visible.
			return visibleNodes.Contains(node) && RowBoundsForNode(node).IntersectsWith(ClientRectangle);
		}

		protected override System.Windows.Automation.Provider.IRawElementProviderSimple? GetUIAutomationProvider()
		{
			return new Automation.ControlTreeViewAutomationProvider(this);
		}

		public TreeNode? GetNodeAtPoint(Point point)
		{
			foreach (TreeNode node in visibleNodes)
			{
				// Only the Y coordinate is compared. A point anywhere across the row matches,
				// including the indent to the left of the text.
				if (point.Y >= node.Bounds.Top && point.Y < node.Bounds.Bottom)
				{
					return node;
				}
			}

			return null;
		}

		/// <summary>
		/// The first node shown in the tree (the top row).
		/// </summary>
		public TreeNode? FindFirstNode()
		{
			// Reads the row list, so nodes that are collapsed away or filtered out are never
			// returned.
			return visibleNodes.Count > 0 ? visibleNodes[0] : null;
		}

		/// <summary>
		/// The last node shown in the tree (the bottom row).
		/// </summary>
		public TreeNode? FindLastNode()
		{
			return visibleNodes.Count > 0 ? visibleNodes[visibleNodes.Count - 1] : null;
		}

		/// <summary>
		/// The node shown in the row below <paramref name="node"/>, or null at the bottom row.
		/// </summary>
		public TreeNode? FindNextNodeFrom(TreeNode? node)
		{
			int index = node == null ? -1 : visibleNodes.IndexOf(node);
			// A null node, or one not in the row list, gives an index of -1 and therefore null.
			return index >= 0 && index + 1 < visibleNodes.Count ? visibleNodes[index + 1] : null;
		}

		/// <summary>
		/// The node shown in the row above <paramref name="node"/>, or null at the top row.
		/// </summary>
		public TreeNode? FindPreviousNodeFrom(TreeNode? node)
		{
			int index = node == null ? -1 : visibleNodes.IndexOf(node);
			return index > 0 ? visibleNodes[index - 1] : null;
		}

		public void InvalidateNode(TreeNode node)
		{
			Invalidate(RowBoundsForNode(node));
		}

		/// <summary>Invalidates the row of <paramref name="node"/>; with <paramref name="redrawNow"/> it is painted at once.</summary>
		public void InvalidateNode(TreeNode node, bool redrawNow)
		{
			InvalidateNode(node);
			if (redrawNow)
			{
				// Update paints the invalidated area now instead of waiting for the next paint
				// message.
				Update();
			}
		}

		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);
			// Row bounds depend on the client size and the scroll offset. Layout, scrolling and
			// the wheel all recompute them for that reason.
			RefreshLayout();
		}

		protected override void OnScroll(ScrollEventArgs se)
		{
			base.OnScroll(se);
			RefreshLayout();
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			RefreshLayout();
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			RefreshLayout();
			// The row height follows the font, so listeners hear of a new preferred height.
			NodePreferredHeightChanged?.Invoke(this, EventArgs.Empty);
		}

		#endregion

		#region Selection

		private void SelectNode(TreeNode? node, TreeViewAction action, bool setFocus)
		{
			// Selecting the node that is already selected does nothing: no events and no
			// scrolling.
			if (node == selectedNode)
			{
				return;
			}

			// Clearing the selection to null raises neither NodeSelecting nor NodeSelected, and it
			// cannot be refused.
			if (node != null)
			{
				var args = new TreeViewCancelEventArgs(node, action);
				NodeSelecting?.Invoke(this, args);
				if (args.Cancel)
				{
					return;
				}
			}

			if (selectedNode != null)
			{
				// The old row is repainted so that its highlight goes away.
				InvalidateNode(selectedNode);
			}

			selectedNode = node;

			if (node != null)
			{
				// Expands the node's parents if needed and scrolls its row into view before
				// NodeSelected is raised.
				EnsureNodeVisible(node);
				InvalidateNode(node);
				var selectedArgs = new TreeViewNodeSelectedEventArgs(node, action, setFocus);
				NodeSelected?.Invoke(this, selectedArgs);
				// Focus is taken only if the event arguments still ask for it after the handlers
				// have run, and only if the tree can take focus.
				if (selectedArgs.SetFocusAfterSelect && CanFocus)
				{
					Focus();
				}
			}
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			Invalidate();
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			Invalidate();
		}

		#endregion

		#region Mouse

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			// A press anywhere first commits an open label edit.
			EndEdit(false);

			TreeNode? node = GetNodeAtPoint(e.Location);
			mouseDownNode = node;
			mouseDownLocation = e.Location;
			if (node == null)
			{
				return;
			}

			if (CanFocus)
			{
				Focus();
			}

			// A left press in the arrow column, one Indent wide, of a node with children toggles
			// it without selecting it. Clearing mouseDownNode stops this press from starting a
			// drag.
			if (e.Button == MouseButtons.Left && node.Nodes.Count > 0 && e.X >= ArrowLeft(node) && e.X < CheckBoxLeft(node))
			{
				node.Toggle();
				mouseDownNode = null;
				return;
			}

			// A left press on the check box flips Checked, which the node can refuse through
			// NodeCheckedChanging. The row is not selected.
			if (e.Button == MouseButtons.Left && ShowsCheckBox(node) && e.X >= CheckBoxLeft(node) && e.X < CheckBoxLeft(node) + CheckBoxRenderer.GetGlyphSize(this).Width)
			{
				node.Checked = !node.Checked;
				mouseDownNode = null;
				return;
			}

			// Every other press, including right clicks, offers NodeClicked a chance to refuse and
			// then selects the node with focus.
			var action = new TreeViewAction(e);
			var clickArgs = new TreeViewCancelEventArgs(node, action);
			NodeClicked?.Invoke(this, clickArgs);
			if (!clickArgs.Cancel)
			{
				SelectNode(node, action, true);
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			// While the left button is held on a pressed node, hover tracking pauses; the only
			// question is whether the move is a drag yet.
			if (e.Button == MouseButtons.Left && mouseDownNode != null)
			{
				Size drag = SystemInformation.DragSize;
				// A move past SystemInformation.DragSize on either axis starts the drag. ItemDrag
				// is raised once, because mouseDownNode is cleared first.
				if (Math.Abs(e.X - mouseDownLocation.X) > drag.Width || Math.Abs(e.Y - mouseDownLocation.Y) > drag.Height)
				{
					TreeNode dragged = mouseDownNode;
					mouseDownNode = null;
					ItemDrag?.Invoke(this, new TreeNodeEventArgs(dragged, new TreeViewAction(e)));
				}
				return;
			}

			TreeNode? node = GetNodeAtPoint(e.Location);
			// Hover only changes, and the tooltip is only worked out again, when the mouse crosses
			// into another row or off the rows.
			if (node != hoveredNode)
			{
				if (hoveredNode != null)
				{
					InvalidateNode(hoveredNode);
				}

				hoveredNode = node;
				if (node != null)
				{
					InvalidateNode(node);
				}

				ShowToolTip(node, e.Location);
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			mouseDownNode = null;
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			if (hoveredNode != null)
			{
				InvalidateNode(hoveredNode);
				hoveredNode = null;
			}
			toolTip.Hide(this);
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			base.OnMouseDoubleClick(e);
			TreeNode? node = GetNodeAtPoint(e.Location);
			// Double clicks on the arrow column and the indent are left out, because a press there
			// has already toggled the node.
			if (node != null && e.X >= CheckBoxLeft(node))
			{
				NodeDoubleClicked?.Invoke(this, new TreeNodeEventArgs(node, new TreeViewAction(e)));
				node.Toggle();
			}
		}

		private void ShowToolTip(TreeNode? node, Point location)
		{
			if (node == null)
			{
				toolTip.Hide(this);
				return;
			}

			var args = new CustomTooltipEventArgs(node, location);
			CustomTooltip?.Invoke(this, args);
			// A handler's CustomTooltip text wins. Otherwise the node's ToolTipText is shown, but
			// only when ShowNodeToolTips is on.
			string text = !string.IsNullOrEmpty(args.CustomTooltip) ? args.CustomTooltip : ShowNodeToolTips ? node.ToolTipText : "";
			if (string.IsNullOrEmpty(text))
			{
				toolTip.Hide(this);
			}
			else
			{
				// Without a custom location, the tip appears just below the row at the mouse's x.
				Point at = args.CustomTooltipLocation.IsEmpty ? new Point(location.X, node.Bounds.Bottom) : args.CustomTooltipLocation;
				toolTip.Show(text, this, at);
			}
		}

		#endregion

		#region Keyboard

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			var e = new KeyEventArgs(keyData);
			ProcessCommandKeys?.Invoke(this, e);
			// A listener that sets Handled takes the key before any base processing.
			return e.Handled || base.ProcessCmdKey(ref msg, keyData);
		}

		protected override bool IsInputKey(Keys keyData)
		{
			// The modifiers are masked off, so Shift or Ctrl with an arrow, Home or End also
			// counts as an input key.
			switch (keyData & Keys.KeyCode)
			{
				case Keys.Up:
				case Keys.Down:
				case Keys.Left:
				case Keys.Right:
				case Keys.Home:
				case Keys.End:
					return true;
			}

			return base.IsInputKey(keyData);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			// A key already handled by a KeyDown handler is left alone, as is any key when no rows
			// are shown.
			if (e.Handled || visibleNodes.Count == 0)
			{
				return;
			}

			var action = new TreeViewAction(TreeViewActionMethod.ByKeyboard);
			// With no selection the index is -1, so both Up (Max(0, -2)) and Down (Min(n - 1, 0))
			// select the first row.
			int index = selectedNode != null ? visibleNodes.IndexOf(selectedNode) : -1;

			switch (e.KeyCode)
			{
				case Keys.Up:
					SelectNode(visibleNodes[Math.Max(0, index - 1)], action, true);
					break;
				case Keys.Down:
					SelectNode(visibleNodes[Math.Min(visibleNodes.Count - 1, index + 1)], action, true);
					break;
				case Keys.Home:
					SelectNode(visibleNodes[0], action, true);
					break;
				case Keys.End:
					SelectNode(visibleNodes[visibleNodes.Count - 1], action, true);
					break;
				case Keys.Left:
					if (selectedNode != null)
					{
						// Left first collapses an expanded node. Otherwise it moves to the parent,
						// unless the node is top-level.
						if (selectedNode.IsExpanded && selectedNode.Nodes.Count > 0)
						{
							selectedNode.Collapse();
						}
						else if (selectedNode.Parent != null && selectedNode.Parent != root)
						{
							SelectNode(selectedNode.Parent, action, true);
						}
					}
					break;
				case Keys.Right:
					// Right expands a collapsed node. A second press moves into its first child.
					if (selectedNode != null && selectedNode.Nodes.Count > 0)
					{
						if (!selectedNode.IsExpanded)
						{
							selectedNode.Expand();
						}
						else
						{
							SelectNode(selectedNode.Nodes[0], action, true);
						}
					}
					break;
				case Keys.Space:
					if (selectedNode != null && ShowsCheckBox(selectedNode))
					{
						selectedNode.Checked = !selectedNode.Checked;
					}
					break;
				case Keys.F2:
					if (selectedNode != null)
					{
						BeginEdit(selectedNode);
					}
					break;
				default:
					// Keys not listed return here with Handled still false.
					return;
			}

			e.Handled = true;
		}

		#endregion

		#region Label editing

		/// <summary>
		/// Opens the text box to edit the label of <paramref name="node"/>.
		/// </summary>
		public void BeginEdit(TreeNode node)
		{
			// Editing needs both the tree-wide LabelEdit and the node's own AllowEdit.
			if (!LabelEdit || !node.AllowEdit)
			{
				return;
			}

			var args = new TreeViewLabelEditEventArgs(node, node.Text);
			LabelEditing?.Invoke(this, args);
			if (args.Cancel)
			{
				return;
			}

			EnsureNodeVisible(node);
			editedNode = node;
			// A LabelEditing handler can replace the starting text through args.Text.
			editBox = new TextBox
			{
				Text = args.Text ?? node.Text,
				Font = node.NodeFont ?? Font,
				ForeColor = editingTextBoxForeColor,
				BackColor = editingTextBoxBackColor,
				BorderStyle = BorderStyle.FixedSingle,
			};
			Rectangle bounds = node.Bounds;
			// The box runs from the text's left edge to the right edge of the client area, but is
			// never narrower than Scale(60).
			editBox.SetBounds(bounds.Left, bounds.Top, Math.Max(ScaleUtils.Scale(this, 60), ClientSize.Width - bounds.Left), bounds.Height);
			editBox.KeyDown += (sender, e) =>
			{
				if (e.KeyCode == Keys.Enter)
				{
					EndEdit(false);
					e.Handled = e.SuppressKeyPress = true;
				}
				else if (e.KeyCode == Keys.Escape)
				{
					EndEdit(true);
					e.Handled = e.SuppressKeyPress = true;
				}
			};
			// Losing focus commits the edit, just like Enter.
			editBox.LostFocus += (sender, e) => EndEdit(false);
			Controls.Add(editBox);
			editBox.Focus();
			editBox.SelectAll();
		}

		/// <summary>
		/// Closes the label editor; unless <paramref name="cancel"/>, the node takes the new text when
		/// no <see cref="LabelEdited"/> handler cancels it.
		/// </summary>
		public void EndEdit(bool cancel)
		{
			// The fields are cleared before the event and the removal. A LostFocus raised while
			// the focused box is removed calls back in here, finds them null and returns.
			if (editBox == null || editedNode == null)
			{
				return;
			}

			TextBox box = editBox;
			TreeNode node = editedNode;
			editBox = null;
			editedNode = null;

			if (!cancel)
			{
				var args = new TreeViewLabelEditEventArgs(node, box.Text);
				LabelEdited?.Invoke(this, args);
				// A LabelEdited handler can cancel the edit or change args.Text, and the node
				// takes whatever text is left.
				if (!args.Cancel)
				{
					node.Text = args.Text;
				}
			}

			Controls.Remove(box);
			box.Dispose();
			if (CanFocus)
			{
				Focus();
			}
		}

		#endregion

		#region Painting

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics g = e.Graphics;

			foreach (TreeNode node in visibleNodes)
			{
				Rectangle row = RowBoundsForNode(node);
				// Rows wholly outside the area being painted are skipped.
				if (row.Bottom < e.ClipRectangle.Top || row.Top > e.ClipRectangle.Bottom)
				{
					continue;
				}

				bool selected = node == selectedNode;
				// A selection shows as active while the tree has focus, or always when
				// HideSelection is off.
				bool active = Focused || !HideSelection;
				TreeNodeStates state = TreeNodeStates.Default;
				if (selected)
				{
					state |= TreeNodeStates.Selected;
					if (Focused)
					{
						state |= TreeNodeStates.Focused;
					}
				}
				if (node == hoveredNode)
				{
					state |= TreeNodeStates.Hot;
				}

				CheckBoxState checkState = node.Checked ? CheckBoxState.CheckedNormal : CheckBoxState.UncheckedNormal;
				Rectangle textBounds = new Rectangle(node.Bounds.Left, row.Top, Math.Max(0, row.Width - node.Bounds.Left), row.Height);

				var args = new DrawTreeNodeEventArgs(g, e.ClipRectangle, node, row, textBounds, state, checkState,
					false, true, false, false);
				DrawTreeNode?.Invoke(this, args);
				// When DrawDefault comes back false, the handler's drawing stands and the default
				// row is skipped.
				if (!args.DrawDefault)
				{
					continue;
				}

				DrawRow(g, node, row, args.TextBounds, selected, active, checkState);
			}
		}

		private void DrawRow(Graphics g, TreeNode node, Rectangle row, Rectangle textBounds, bool selected, bool active, CheckBoxState checkState)
		{
			// The text colour is the node's own colour if set. Otherwise top-level nodes take
			// FirstLevelNodeForeColor when set, and all other nodes take the tree's ForeColor.
			Color fore = node.ForeColor.IsEmpty ? (node.Level == 1 && !firstLevelNodeForeColor.IsEmpty ? firstLevelNodeForeColor : ForeColor) : node.ForeColor;

			if (selected && (active || !HideSelection))
			{
				// A focused tree uses the selected colours; an unfocused one with HideSelection
				// off uses the inactive ones.
				Color back1 = Focused ? selectedNodeBackColor1 : selectedInactiveNodeBackColor1;
				Color back2 = Focused ? selectedNodeBackColor2 : selectedInactiveNodeBackColor2;
				Color border = Focused ? selectedNodeBorderColor : selectedInactiveNodeBorderColor;
				fore = Focused ? selectedNodeForeColor : selectedInactiveNodeForeColor;

				// The highlight is inset one pixel on each side. The border is drawn one pixel
				// smaller so that its right and bottom lines stay inside.
				Rectangle back = Rectangle.Inflate(row, -1, 0);
				if (back.Width > 0 && back.Height > 0)
				{
					using var brush = new LinearGradientBrush(back, back1, back2, LinearGradientMode.Vertical);
					g.FillRectangle(brush, back);
					if (!border.IsEmpty)
					{
						using var pen = new Pen(border);
						g.DrawRectangle(pen, back.X, back.Y, back.Width - 1, back.Height - 1);
					}
				}
			}
			else if (node == hoveredNode)
			{
				// Hover tints the row with the tree's ForeColor at alpha 24 of 255.
				using var hover = new SolidBrush(Color.FromArgb(24, ForeColor));
				g.FillRectangle(hover, row);
			}

			if (node.Nodes.Count > 0 && ShowExpandCollapseArrows)
			{
				int size = ScaleUtils.Scale(this, 4);
				int cx = ArrowLeft(node) + Indent / 2;
				int cy = row.Top + row.Height / 2;
				// An expanded node's arrow points down and a collapsed one points right. With size
				// 4 the triangle is 8 pixels across its base.
				Point[] arrow = node.IsExpanded
					? new[] { new Point(cx - size, cy - size / 2), new Point(cx + size, cy - size / 2), new Point(cx, cy + size / 2 + 1) }
					: new[] { new Point(cx - size / 2, cy - size), new Point(cx + size / 2 + 1, cy), new Point(cx - size / 2, cy + size) };
				// Anti-aliasing is turned on just for the arrow and then set back, so the text and
				// images are drawn as before.
				var mode = g.SmoothingMode;
				g.SmoothingMode = SmoothingMode.AntiAlias;
				using var arrowBrush = new SolidBrush(fore);
				g.FillPolygon(arrowBrush, arrow);
				g.SmoothingMode = mode;
			}

			int x = CheckBoxLeft(node);
			if (ShowsCheckBox(node))
			{
				Size glyph = CheckBoxRenderer.GetGlyphSize(this);
				var box = new Rectangle(x, row.Top + (row.Height - glyph.Height) / 2, glyph.Width, glyph.Height);
				CheckBoxRenderer.DrawCheckBox(g, box, CheckBoxColors, checkState);
				x += glyph.Width + ScaleUtils.Scale(this, 4);
			}

			if (ImageList != null)
			{
				// When the node has no image, the gap kept by TextLeft stays blank.
				Image? image = GetNodeImage(node, node == selectedNode);
				Size size = ImageList.ImageSize;
				if (image != null)
				{
					g.DrawImage(image, new Rectangle(x, row.Top + (row.Height - size.Height) / 2, size.Width, size.Height));
				}
			}

			TextRenderer.DrawText(g, node.Text, node.NodeFont ?? Font, textBounds, fore,
				TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
		}

		private Image? GetNodeImage(TreeNode node, bool selected)
		{
			if (ImageList == null)
			{
				return null;
			}

			// The key is tried before the index. The selected key or index is used only for the
			// selected node and only when it is set.
			string key = selected && !string.IsNullOrEmpty(node.SelectedImageKey) ? node.SelectedImageKey : node.ImageKey;
			if (!string.IsNullOrEmpty(key) && ImageList.Images.ContainsKey(key))
			{
				return ImageList.Images[key];
			}

			int index = selected && node.SelectedImageIndex >= 0 ? node.SelectedImageIndex : node.ImageIndex;
			// An index out of range, including -1 and DefaultImageIndex's -1, draws no image.
			return index >= 0 && index < ImageList.Images.Count ? ImageList.Images[index] : null;
		}

		#endregion

		protected override AccessibleObject CreateAccessibilityInstance()
		{
			return new ControlTreeViewAccessibleObject(this);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The tooltip and any label editor still open are disposed with the tree.
				toolTip.Dispose();
				editBox?.Dispose();
			}

			base.Dispose(disposing);
		}
	}
}
