/*
 * Shows account folders in a tree and keeps it in step with account status, theme and culture
 * changes. Each account gets a root node, found through accountToRootNode. Progress updates add
 * and remove operation tokens on that node, and timerOperations then animates a circle indicator
 * in DrawTreeNode. A failed connection instead shows a warning icon that opens a balloon on hover.
 * While folderToNode is still null, saved expand and check paths and a requested selection are
 * only stored, and ShouldDisplayFolder decides which folders qualify for the tree.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using RenriVel;
using RenriVel.Accounts;
using RenriVel.UI.Controls.DetailControls;
using RenriVel.UI.BalloonDetail;
using RenriVel.Resources;
using RenriVel.Resources.UI;
using RenriVel.Storage.Category;
using RenriVel.Storage.Application;
using RenriVel.Storage.Rule;
using RenriVel.Utils;
using RenriVel.UI.Controls.Folders;

namespace RenriVel.UI.Controls
{
	public partial class controlFolders : RenriVel.Common.UI.Controls.AutomationViewUserControl
	{
		/// <summary>
		/// Matched bitwise against folder.Type in ShouldDisplayFolder when filterFolderType is on;
		/// changing it reloads loaded nodes.
		/// </summary>
		protected FolderType defaultFolderType;

		protected bool filterFolderType;
		

		/// <summary>
		/// Paths waiting to be expanded; the SelectedFolder setter queues ancestors here when their
		/// nodes cannot be expanded yet, and the serialization setter replaces the list only before
		/// load.
		/// </summary>
		protected List<string> expandPaths;
		protected List<string> checkedPaths;
		
		/// <summary>
		/// Null until nodes are loaded; SelectedFolder, RefreshNodeNames, Folders, CheckedFolders
		/// and the serialization setters all treat null as "not loaded yet".
		/// </summary>
		protected Dictionary<Folder, FolderTreeNode> folderToNode;
		/// <summary>
		/// Status updates and the operations timer reach each account's root node through this map.
		/// </summary>
		protected Dictionary<IAccount, RootFolderTreeNode> accountToRootNode;
		protected Dictionary<string, List<CategorySpecialFolderTreeNode>> categoryNameToNode;
		
		protected Font fontAccount;
		protected Font fontNoSelect;

		protected bool showContextMenu;
		protected bool checkSubfolders;
		protected bool checkingInternal;
		
		protected RenriVel.Common.UI.Controls.ControlTreeView.TreeNode oldSelectedNode;

		protected Folder contextMenuFolder;
		protected RenriVel.Common.UI.Controls.ControlTreeView.TreeNode contextMenuNode;
		/// <summary>
		/// A selection asked for before its node exists; DefaultFolderType and FilterFolderType
		/// fall back to it when nothing is selected.
		/// </summary>
		protected Folder folderToSelect;
		protected List<Folder> foldersToCheck;

		private bool comboBoxMode;

		/// <summary>
		/// Raised through BeginSupressFolderCheckSelect, which Dispose calls before UnloadNodes.
		/// </summary>
		protected int suppressFolderCheckSelect;
		
		protected bool nodesLoaded;
		private bool removingNode;
		
		private Dictionary<Folder, CustomSpecialFolderTreeNode> customFolders;
		protected DummyFolderTreeNode customRootNode;

		protected List<RenriVel.Common.UI.Controls.ControlTreeView.TreeNode> allDummyRootNodes;

		private bool showSearchFolders;
		private bool showArchive = true;
		private bool showTrashInLocalAccounts = true;
		private bool selectableAccountFolders = true;
		private bool selectedFolderAlwaysChecked = true;
		private bool smartNodesUnchecking = true;

		private bool hideCheckboxIfOneNodePresent;
		private FolderTreeNode hiddenCheckboxNode;
		private bool suppressHidingCheckbox;

		private bool selectingNodeByMouse;
		protected RenriVel.UI.BalloonDetail.BalloonManager balloonManager;
		private Image warningImage;
		private Image warningImageHover;
		/// <summary>
		/// Counts operation tokens across all root nodes; it is decremented only when a token was
		/// really removed, so a repeated completion for the same token does not lower it twice.
		/// </summary>
		private int globalOperationsInProgress;
		private FolderTreeNode lastHoveredNode;
		/// <summary>
		/// Extra right padding, subtracted both from the indicator or warning position and from the
		/// node text width.
		/// </summary>
		private int nodeInfoboxRightMargin;
		protected RenriVel.Common.UI.Controls.ControlTreeView.TreeNode dropNode;
		private bool refreshingVisibility;

		private System.ComponentModel.IContainer components;
		protected RenriVel.Common.UI.Controls.ControlTreeView.ControlTreeView treeView;
		protected RenriVel.Common.UI.Controls.ContextMenuStripEx2 menuContext;
		protected RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_NewFolder;
		protected RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Rename;
		protected RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Delete;
		protected RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Mail_EmptyDeleted;
		protected RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Mail_ApplyRule;
		protected RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Mail_MarkAllMessagesAsRead;
		protected ToolStripSeparator menuItem_Context_Event_Separator1;
		protected RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_NewItem;
		protected RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Mail_DeleteJunkMessages;
		protected RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Properties;
		protected RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_CopyFolder;
		protected RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_MoveFolder;
		protected ToolStripSeparator menuItem_Context_FolderSelectSeparator;
		protected RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_SelectSubfolders;
		protected RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_DeselectSubfolders;
		protected RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_NewDistributionList;
		protected System.Windows.Forms.Timer timerDragDrop;
		protected ToolStripSeparator menuItem_Context_GlobalFoldersSeparator;
		protected RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_GlobalFoldersDisplay;
		protected RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_GlobalFoldersHide;
		protected RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_GlobalFoldersDummyItem;
		protected ToolStripSeparator menuItem_Context_CategoriesSeparator;
		protected RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_ManageCategories;
		protected RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_CollapseAll;
		protected RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_ExpandSubtree;
		protected System.Windows.Forms.Timer timerLabelEdit;
		protected RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_ImportHolidays;
		protected RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Delegation;
		protected ToolStripSeparator menuItem_Context_VisibilitySeparator;
		protected RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_VisibilityShow;
		protected RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_VisibilityShowIfUnread;
		protected RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_VisibilityHide;
		protected System.Windows.Forms.Timer timerOperations;
		protected RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_VisibilityShowHide;
		private RenriVel.UI.Controls.ToolStripMenuItems.ToolStripColor menuItem_Context_CalendarColor;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Share;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_PublicFolders;

		public controlFolders()
		{
			InitializeComponent();
			this.balloonManager = new BalloonManager(this);
			this.treeView.ImageList = new ImageList();

			// The comparer receives this control; it is set before Sorted is turned on.
			this.treeView.NodeSorter = new TreeViewItemComparer(this);
			this.treeView.Sorted = true;

			this.treeView.Disposed += new EventHandler(treeView_Disposed);

			this.customFolders = new Dictionary<Folder, CustomSpecialFolderTreeNode>();
			this.allDummyRootNodes = new List<RenriVel.Common.UI.Controls.ControlTreeView.TreeNode>();
			
			this.expandPaths = new List<string>();
			this.checkedPaths = new List<string>();
			
			// Global events are skipped in design mode; Dispose removes the same handlers.
			if (!RenriVel.UI.UIUtils.DesignMode)
			{
				CultureChanger.Instance.CultureChanged += new EventHandler(Instance_CultureChanged);
				GUIStatus.Instance.StatusUpdated += new EventHandler<RenriVel.UI.StatusUpdate>(Instance_StatusUpdated);
				RenriVel.Common.UI.Themes.ThemeManager.Instance.ThemeChanged += ThemeManager_ThemeChanged;
			}
		}

		/// <summary>
		/// Only MoreLessTreeNode children directly under top-level nodes have their colour
		/// refreshed, and the tinted warning images are dropped so the next draw rebuilds them with
		/// the new theme's colours.
		/// </summary>
		private void ThemeManager_ThemeChanged(object sender, System.EventArgs e)
		{
			foreach (RenriVel.Common.UI.Controls.ControlTreeView.TreeNode node in treeView.Nodes)
			{
				if (node.HasChildren)
				{
					foreach (RenriVel.Common.UI.Controls.ControlTreeView.TreeNode n in node.Nodes)
					{
						if (n is MoreLessTreeNode)
							((MoreLessTreeNode)n).RefreshForeColor();
					}
				}
			}
			DestroyWarningIcons();
		}

		private void DestroyWarningIcons()
		{
			warningImage?.Dispose();
			warningImageHover?.Dispose();
			warningImage = warningImageHover = null;
		}

		/// <summary>
		/// Picks an image of the right size for each state, then tints it with the active theme's
		/// AccountWarning or AccountWarningHover colour; DrawTreeNode calls this only when
		/// warningImage is null.
		/// </summary>
		private void LoadWarningIcons(Graphics g, Size size)
		{
			this.warningImage = RenriVel.UI.MultiResImageResources.Warning2.GetSuitableImageForSize(g, size);
			this.warningImageHover = RenriVel.UI.MultiResImageResources.Warning2.GetSuitableImageForSize(g, size);
			this.warningImage = RenriVel.Common.UI.CommonPaintUtils.MakeTintedImage(warningImage, Common.UI.Themes.ThemeManager.Instance.ActiveTheme.AccountWarning);
			this.warningImageHover = RenriVel.Common.UI.CommonPaintUtils.MakeTintedImage(warningImageHover, Common.UI.Themes.ThemeManager.Instance.ActiveTheme.AccountWarningHover);
		}

		private void Instance_StatusUpdated(object sender, RenriVel.UI.StatusUpdate e)
		{
			RootFolderTreeNode node;
			
			// Updates for accounts without a root node, or that arrive before the map exists, are
			// ignored.
			if (this.accountToRootNode != null && e.Account != null && this.accountToRootNode.TryGetValue(e.Account, out node))
			{
				if (e.UpdateType == StatusUpdateType.Exception)
				{
					// Only connection exceptions are recorded on the node; any other exception
					// type leaves it unchanged.
					ConnectionException connEx = e.Exception as ConnectionException;
					if (connEx != null)
					{
						node.LastConnectionException = connEx as ConnectionException;
					}
				}
				else if (e.UpdateType == StatusUpdateType.ProgressUpdate)
				{
					// Completion is tested first, so an update with Progress and ProgressMax both
					// 0 ends a token rather than starting one.
					if (e.Progress == e.ProgressMax)
					{
						if (node.OperationsInProgress.Remove(e.ProcessToken))
							globalOperationsInProgress--;
						UpdateProgressIndicator(node, false);
					}
					else if (e.Progress == 0 && !node.OperationsInProgress.Contains(e.ProcessToken))
					{
						// Fade values are set only for the first token on a node. The fade-in
						// delay restarts only when the node has fully faded out, so an indicator
						// still fading out carries on without a new delay.
						if (node.OperationsInProgress.Count == 0)
						{
							if (node.AnimationFadeOut == 0)
							{
								node.AnimationFadeIn = RootFolderTreeNode.DefaultAnimationFadeIn;
							}
							node.AnimationFadeOut = Math.Max(RootFolderTreeNode.DefaultAnimationFadeOut, node.AnimationFadeOut);
						}
						node.OperationsInProgress.Add(e.ProcessToken);
						globalOperationsInProgress++;
						timerOperations.Start();
						ShowProgressIndicator(node);
					}
				}
			}
		}

		private void ShowProgressIndicator(RootFolderTreeNode node)
		{
			// The indicator becomes a child ControlWaiting only on Mac, and only once per node
			// because cw is checked for null. It is created disabled and placed over the row's
			// circle slot; DrawTreeNode enables it through UpdateProgressIndicator.
			if (RenriVel.Common.UI.ControlExtensions.IsRunningOnMac(this) && node.cw == null)
			{
				RootFolderTreeNode cnd = node;
				var cw = new RenriVel.Common.UI.Controls.ControlWaiting()
				{
						Style = RenriVel.Common.UI.Controls.ControlWaiting.WaitingStyle.CircleGradient,
						Bounds = CircleRectForRowBounds(treeView.RowBoundsForNode(node))
				};
				cw.ForeColor = Color.Black;
				cw.BackColor = Color.Transparent;
				cw.Enabled = false;
				cnd.cw = cw;
				treeView.Controls.Add(node.cw);
				treeView.InvalidateNode(node, true);
			}
		}

		/// <summary>
		/// Rows move on scroll and expand, so the child's bounds are compared with the row's
		/// current circle slot and updated when they differ; enable false only repositions it.
		/// Without a child control this does nothing.
		/// </summary>
		private void UpdateProgressIndicator(RootFolderTreeNode node, bool enable = true)
		{
			if (node != null && node.cw != null)
			{
				Rectangle r = CircleRectForRowBounds(treeView.RowBoundsForNode(node));
				if (node.cw.Bounds != r)
				{
					node.cw.Bounds = r;
				}
				if (enable && !node.cw.Enabled)
				{
					node.cw.Enabled = true;
				}
			}
		}

		private void HideProgressIndicator(RootFolderTreeNode node)
		{
			// Disables, detaches and forgets the Mac child control, then repaints the row so the
			// painted state replaces it.
			if (node.cw != null)
			{
				node.cw.Enabled = false;
				treeView.Controls.Remove(node.cw);
				node.cw = null;
				treeView.InvalidateNode(node, true);
			}
		}

		private void timerOperations_Tick(object sender, EventArgs e)
		{
			bool keepRunning = false;
			// The timer is started only from the status handler, after a root node was found in
			// this map.
			foreach (var node in accountToRootNode.Values)
			{
				// True while the fade-in delay is still counting. The animation frame advances and
				// the row repaints only once the delay has reached zero.
				bool showIndicator = node.AnimationFadeIn != 0;
				// Taken before the counters change, so a node whose fade-out reaches 0 on this
				// tick is still treated as running once more and is hidden on the next tick.
				bool running = node.OperationsInProgress.Count > 0 || node.AnimationFadeOut > 0;
				// With a delay of 3 and a running operation, three ticks count it down to 0 and
				// the fourth starts animating. If the operation ends during the delay, the delay
				// is dropped at once.
				if (node.AnimationFadeIn > 0)
				{
					if (node.OperationsInProgress.Count > 0)
					{
						node.AnimationFadeIn--;
					}
					else
					{
						node.AnimationFadeIn = 0;
					}
				}
				else if (node.OperationsInProgress.Count == 0 && node.AnimationFadeOut > 0)
				{
					node.AnimationFadeOut--;
				}
				if (running)
				{
					keepRunning = true;
					if (!showIndicator)
					{
						node.AnimationProgress++;
						treeView.InvalidateNode(node, false);
						UpdateProgressIndicator(node, false);
					}
				}
				else
				{
					HideProgressIndicator(node);
				}
			}
			// The timer stops once no root node has operations or fade-out left; Update then
			// paints the invalidated rows immediately.
			if (!keepRunning)
				timerOperations.Stop();
			treeView.Update();
		}

		protected virtual void treeView_DrawTreeNode(object sender, RenriVel.Common.UI.Controls.ControlTreeView.DrawTreeNodeEventArgs e)
		{
			FolderTreeNode fNode = e.Node as FolderTreeNode;
			RootFolderTreeNode rNode = e.Node as RootFolderTreeNode;
			if (fNode != null)
			{
				// The null-conditional makes this false for non-root folder nodes; root nodes draw
				// only after the fade-in delay has ended, while operations run or fade-out
				// remains.
				bool drawingProgressIndicator = rNode?.OperationsInProgress != null && rNode.AnimationFadeIn == 0 && (rNode.OperationsInProgress.Count > 0 || rNode.AnimationFadeOut > 0);
				if (drawingProgressIndicator)
				{
					Rectangle circleBounds = CircleRectForRowBounds(e.RowBounds);
					RenriVel.Common.UI.Controls.ControlWaiting.DrawWaitingCircleWithGradient(e.Graphics, circleBounds, RenriVel.Common.UI.Controls.ControlWaiting.ImageAlignmentType.Center, e.Node.ForeColor, null, rNode.AnimationProgress);
					Rectangle bounds = e.TextBounds;
					// The label is narrowed by the circle, a 14-pixel gap and the right margin,
					// and drawn with an ellipsis so it never runs under the indicator.
					bounds.Width -= circleBounds.Width + 14 + nodeInfoboxRightMargin;
					e.TextBounds = bounds;
					e.DrawTextWithEllipsis = true;
					UpdateProgressIndicator(rNode);
				}
				else
				{
					// Once the indicator is no longer painted, an enabled Mac child control is
					// removed.
					if (rNode?.cw != null && rNode.cw.Enabled)
					{
						HideProgressIndicator(rNode);
					}
				}
				// The warning icon shares the indicator's slot, so it is drawn only when no
				// indicator is shown.
				if (!drawingProgressIndicator && fNode.ShowWarning)
				{
					var node = e.Node as FolderTreeNode;
					// Stored on the node so that MouseMove can hit-test the icon.
					node.WarningBounds = CircleRectForRowBounds(e.RowBounds);
					if (warningImage == null)
						LoadWarningIcons(e.Graphics, node.WarningBounds.Size);
					Image img = node.WarningHover ? warningImageHover : warningImage;

					Rectangle bounds = e.TextBounds;
					bounds.Width -= (node.WarningBounds.Width + 14) + nodeInfoboxRightMargin;
					e.TextBounds = bounds;
					e.DrawTextWithEllipsis = true;

					e.Graphics.DrawImage(img, node.WarningBounds);
				}
			}
		}

		internal Rectangle CircleRectForRowBounds(Rectangle bounds)
		{
			// Square side is the row height minus 8, but at least 16. Example: a 24-pixel row at
			// Top 100 and Right 300, unscaled, with a non-slim scrollbar and margin 0 gives x =
			// 300-16-6-2 = 276, y = 100+(24-16)/2 = 104, and so a 16x16 square; a 32-pixel row
			// gives a 24x24 square.
			int size = Math.Max(bounds.Height - 8, 16);
			int scrollBarWidth = !RenriVel.Common.UI.Controls.ControlTreeView.ControlTreeView.VScrollbarIsSlim ? RenriVel.Common.UI.ScaleUtils.Scale(this, 6) : RenriVel.Common.UI.Controls.ControlTreeView.ControlTreeView.VScrollbarSize.Width;
			return new Rectangle(bounds.Right - size - scrollBarWidth - RenriVel.Common.UI.ScaleUtils.Scale(this, 2) - nodeInfoboxRightMargin, bounds.Top + (bounds.Height - size) / 2, size, size);
		}

		private void treeView_MouseLeave(object sender, EventArgs e)
		{
			// Clears the hover flag on every top-level root node and hides the balloon when the
			// pointer leaves the tree.
			foreach (var node in treeView.Nodes)
			{
				RootFolderTreeNode n = node as RootFolderTreeNode;
				if (n != null)
				{
					n.WarningHover = false;
					balloonManager.HideBalloon();
					this.lastHoveredNode = null;
				}
			}
		}

		private void treeView_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			RootFolderTreeNode node = treeView.GetNodeAtPoint(e.Location) as RootFolderTreeNode;
			// Hover is tracked only on root nodes whose folder has no special type and that show a
			// warning.
			if (node != null && node.Folder.SpecialType == SpecialFolderType.None && node.ShowWarning)
			{
				bool oldHover = node.WarningHover;
				node.WarningHover = node.WarningBounds.Contains(e.Location);
				if (node.WarningHover)
				{
					// The balloon opens only as the pointer enters the icon. Its text names the
					// node and says either that a licence restriction applies or that the
					// connection failed, depending on the account's offline reason.
					if (!oldHover)
					{
						OfflineReason reason;
						node.Folder.Account.GetOnlineState(out reason);
						string text = reason == OfflineReason.LicenseRestriction ? String.Format(UI_base.LicenseRestrictionText, node.Text) : String.Format(UI_base.ConnectionFailedText, node.Text);
						balloonManager.ShowBalloon<ControlBalloonAccountDetail>(text, treeView, node.WarningBounds, BalloonAlignment.Right);
					}
					
					// Moving straight from one warning icon to another clears the previous node's
					// hover flag.
					if (this.lastHoveredNode != node && this.lastHoveredNode != null)
						this.lastHoveredNode.WarningHover = false;
					this.lastHoveredNode = node;

					// Returning keeps the hover state; any other position falls through and clears
					// it below.
					return;
				}
			}

			if (this.lastHoveredNode != null)
			{
				this.lastHoveredNode.WarningHover = false;
				balloonManager.HideBalloon();
				this.lastHoveredNode = null;
			}
		}

		public int NodeInfoboxRightMargin
		{
			get { return this.nodeInfoboxRightMargin; }
			set
			{
				// Relayout and repaint happen only on a real change, because the margin shifts
				// both the icon slot and the text width.
				if (this.nodeInfoboxRightMargin != value)
				{
					this.nodeInfoboxRightMargin = value;
					this.treeView.PerformLayout();
					this.treeView.Invalidate();
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			// The IsDisposed check stops a second call from repeating the cleanup. Nodes are
			// unloaded only outside design mode, after check and select handling has been
			// suppressed.
			if (disposing && !IsDisposed)
			{
				this.balloonManager.Dispose();
				DestroyWarningIcons();
				CultureChanger.Instance.CultureChanged -= new EventHandler(Instance_CultureChanged);
				GUIStatus.Instance.StatusUpdated -= new EventHandler<RenriVel.UI.StatusUpdate>(Instance_StatusUpdated);
				RenriVel.Common.UI.Themes.ThemeManager.Instance.ThemeChanged -= ThemeManager_ThemeChanged;
				if (!RenriVel.UI.UIUtils.DesignMode)
				{
					BeginSupressFolderCheckSelect();
					UnloadNodes();
				}
			}

			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		void Instance_CultureChanged(object sender, EventArgs e)
		{
			RefreshNodeNames();
		}

		protected virtual void RefreshNodeNames()
		{
			// Does nothing before nodes are loaded; the batch is wrapped in BeginUpdate and
			// EndUpdate.
			if (this.folderToNode != null)
			{
				this.treeView.BeginUpdate();
				foreach (FolderTreeNode node in this.folderToNode.Values)
				{
					// Only nodes whose display name changed get new text and are resorted;
					// SpecializeFolderNode still runs for every node.
					if (node.OriginalDisplayName != node.Folder.DisplayName)
					{
						node.OriginalDisplayName = node.Text = node.Folder.DisplayName;
						ResortNode(node);
					}
					
					SpecializeFolderNode(node);
				}

				if (this.customRootNode != null)
					this.customRootNode.Text = getCustomRootNodeDisplayName();
		
				this.treeView.EndUpdate();
			}
		}

		#region Properties

		[Category("Custom")]
		public bool ShowCheckboxes
		{
			get { return this.treeView.ShowCheckboxes; }
			set { this.treeView.ShowCheckboxes = value; }
		}

		[Category("Custom")]
		public bool CheckSubfolders
		{
			get
			{
				return this.checkSubfolders;
			}
			set
			{
				this.checkSubfolders = value;
			}
		}

		[DefaultValue(true)]
		[Category("Custom")]
		public bool SelectedFolderAlwaysChecked
		{
			get { return this.selectedFolderAlwaysChecked; }
			set { this.selectedFolderAlwaysChecked = value; }
		}
		

		[Category("Custom")]
		[NotifyParentProperty(true)]
		public bool ShowContextMenu
		{
			get { return this.showContextMenu; }
			set { this.showContextMenu = value; }
		}

		[Category("Custom")]
		public bool AllowDragDrop
		{
			get { return this.treeView.AllowDrop; }
			set { this.treeView.AllowDrop = value; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string ExpandedPathsSerialization
		{
			get { return serializeFolderList(this.expandPaths); }
			set
			{
				// Saved paths can be restored only before nodes load; afterwards the setter throws
				// InvalidOperationException.
				if (this.folderToNode != null)
					throw new InvalidOperationException();
				this.expandPaths = deserializePathList(value);
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string CheckedPathsSerialization
		{
			get { return serializeFolderList(this.checkedPaths); }
			set
			{
				if (this.folderToNode != null)
					throw new InvalidOperationException();
				this.checkedPaths = deserializePathList(value);
			}
		}
		
		[Category("Custom")]
		public bool HideSelection
		{
			get { return this.treeView.HideSelection; }
			set { this.treeView.HideSelection = value; }
		}

		[Category("Custom")]
		public virtual FolderType DefaultFolderType
		{
			get
			{
				return this.defaultFolderType;
			}
			set
			{
				if (this.defaultFolderType != value)
				{
					this.defaultFolderType = value;
					// The current or pending selection is captured before a reload and reassigned
					// afterwards. When nodes are not loaded, the SelectedFolder setter just stores
					// it.
					Folder sel = this.SelectedFolder ?? this.folderToSelect;
					if (this.nodesLoaded)
						this.ReloadNodes();
					this.SelectedFolder = sel;
				}
			}
		}

		[Category("Custom")]
		public virtual bool FilterFolderType
		{
			get
			{
				return this.filterFolderType;
			}
			set
			{
				if (this.filterFolderType != value)
				{
					this.filterFolderType = value;
					Folder sel = this.SelectedFolder ?? this.folderToSelect;
					if (this.nodesLoaded)
						this.ReloadNodes();
					this.SelectedFolder = sel;
				}
			}
		}

		[Category("Custom")]
		[DefaultValue(false)]
		public bool ComboBoxMode
		{
			get { return this.comboBoxMode; }
			set { this.comboBoxMode = value; }
		}

		[Category("Custom")]
		public bool ShowSearchFolders
		{
			get { return showSearchFolders; }
			set
			{
				if (this.showSearchFolders != value)
				{
					this.showSearchFolders = value;
					// When nodes are loaded, search nodes are added or removed in place; otherwise
					// only the flag changes.
					if (this.nodesLoaded)
					{
						if (this.showSearchFolders)
							this.LoadSearchNodes(false);
						else
							this.UnloadSearchNodes(true);
					}
				}
			}
		}

		[Category("Custom")]
		public bool ShowArchive
		{
			get { return showArchive; }
			set
			{
				if (this.showArchive != value)
				{
					this.showArchive = value;
					if (this.nodesLoaded)
					{
						if (this.showArchive)
							this.AddArchiveFolders();
						else
							this.RemoveArchiveFolders(false);
					}
				}
			}
		}

		[Category("Custom")]
		[DefaultValue(true)]
		public bool ShowTrashInLocalAccounts
		{
			get { return showTrashInLocalAccounts; }
			set
			{
				if (this.showTrashInLocalAccounts != value)
				{
					this.showTrashInLocalAccounts = value;
					if (this.nodesLoaded)
					{
						// ShouldDisplayFolder reads this flag, so the whole tree is reloaded.
						this.ReloadNodes();
					}
				}
			}
		}

		[DefaultValue(true)]
		public bool SelectableAccountFolders
		{
			get { return this.selectableAccountFolders; }
			set { this.selectableAccountFolders = value; }
		}

		[DefaultValue(false)]
		public bool HideCheckboxIfOneNodePresent
		{
			get { return this.hideCheckboxIfOneNodePresent; }
			set { this.hideCheckboxIfOneNodePresent = value; }
		}

		protected virtual bool HideCustomRootIfNoSearchFolder { get { return true; } }

		public RenriVel.Common.UI.Controls.ControlTreeView.ControlTreeView TreeView
		{
			get { return this.treeView; }
		}

		[Browsable(false)]
		public IEnumerable<Folder> Folders
		{
			get
			{
				// Yields nothing before nodes load.
				if (this.folderToNode != null)
					foreach (Folder fol in this.folderToNode.Keys)
						yield return fol;
			}
		}

		[Browsable(false)]
		public Folder SelectedFolder
		{
			get {
				FolderTreeNode node = this.treeView.SelectedNode as FolderTreeNode;
				if (node != null)
					return node.Folder;
				else
					return null;
			}
			set
			{
				if (this.folderToNode == null)
				{
					// Before load the request is kept in folderToSelect.
					this.folderToSelect = value;
					return;
				}

				if (value != null)
				{
					FolderTreeNode node = this.FindFolderNode(value);
					// When FindFolderNode finds no node, the request is kept and each ancestor is
					// walked up. An ancestor already in the map with children is expanded; any
					// other path is queued in expandPaths. For folder C under B under A where only
					// A is loaded with children, C's and B's paths are queued and A is expanded.
					if (node == null)
					{
						this.folderToSelect = value;

						Folder f = value;
						do
						{
							if (!this.expandPaths.Contains(f.Path))
							{
								FolderTreeNode n;
								if (this.folderToNode.TryGetValue(f, out n) && n.Nodes.Count > 0)
									n.Expand();
								else
									this.expandPaths.Add(f.Path);
							}
							f = f.ParentFolder;
						} while (f != null);
					}
					else
						this.folderToSelect = null;
					
					
					// In the not-found branch node is null, so the current selection is cleared.
					this.treeView.SelectedNode = node;

					if (node != null)
						node.EnsureVisible();
				}
				else
					this.treeView.SelectedNode = null;
				
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IEnumerable<Folder> CheckedFolders
		{
			get
			{
				// Yields the folder of every checked node, in dictionary order.
				if (this.folderToNode != null)
					foreach (FolderTreeNode node in this.folderToNode.Values)
					{
						if (node.Checked)
							yield return node.Folder;
					}
			}
		}

		[Category("Custom")]
		public event EventHandler<RenriVel.UI.FolderChangeEventArgs> FolderSelecting;

		[Category("Custom")]
		public event EventHandler<RenriVel.UI.FolderChangeEventArgs> FolderSelect;

		[Category("Custom")]
		public event EventHandler<RenriVel.UI.FolderChangeEventArgs> FolderCheck;

		[Category("Custom")]
		public event EventHandler<EventArgs> FoldersReset;
		
		[DefaultValue(true)]
		public bool SmartNodesUnchecking
		{
			get { return smartNodesUnchecking; }
			set { smartNodesUnchecking = value; }
		}

		[Category("Custom")]
		public event EventHandler<FolderEventArgs> FolderAdded;

		[DefaultValue(true)]
		public override bool ShowInAutomationControlView
		{
			get { return false; }
			set { }
		}

		#endregion
		
		
		/// <summary>
		/// A helper method that selects the folder passed if that folder or any parent of the folder is displayed by folder tree (if the folder is allowed by FolderTypes).
		/// Otherwise the method selects default folder (i.e. Inbox).
		/// </summary>
		/// <param name="folder"></param>
		public void SelectFolderOrDefault(Folder folder)
		{
			if (folder != null && this.ShouldDisplayFolder(folder))
				this.SelectedFolder = folder;
			else
				this.SelectDefaultFolder();
		}

		protected virtual void AttachCallbacks() { }

		protected virtual void DetachCallbacks() { }

		protected virtual bool ShouldShowAsParent(Folder folder)
		{
			// A folder counts as a parent only while its OptionHidden flag is clear.
			return (folder.dataObject.Flags & FolderFlags.OptionHidden) == 0;
		}

		protected virtual bool ShouldDisplayFolder(Folder folder)
		{
			// Exclusion checks run first: local Trash when it is switched off, search folders, the
			// archive path, and hidden folders.
			if (folder.Path == "/Local Folders/Trash" && !this.showTrashInLocalAccounts)
				return false;

			if (folder.QueryTextAndFolders != null)	//is search folder?
				return false;
			
			if (folder.Path == "/Archive")	//don't display Archive folders
				return false;

			if ((folder.dataObject.Flags & FolderFlags.OptionHidden) != 0)
				return false;

			//handle type filtering
			if (this.filterFolderType)
			{
				// Under filtering, a root is kept for the fallback mail account, or when any
				// subfolder passes the same test recursively.
				if (folder.Type == FolderType.Root)
				{
					if (folder.Account == Program.AccountManager.FallbackMailAccount)
						return true;
					foreach (Folder subfolder in folder.Subfolders)
					{
						if (ShouldDisplayFolder(subfolder))
							return true;
					}
					return false;
				}

				// The test is a bitwise intersection, so the default type may combine several
				// folder types.
				if ((folder.Type & this.defaultFolderType) != FolderType.Nothing)
					return true;
				
				// A calendar folder whose own type does not match is still kept when its account
				// supports the default type and one of its subfolders passes.
				if (folder.Account.SupportsItemType(this.defaultFolderType) && folder.SpecialType == SpecialFolderType.Calendar)
				{
					foreach (Folder subfolder in folder.Subfolders)
					{
						if (ShouldDisplayFolder(subfolder))
							return true;
					}
					return false;
				}
				else
					return false;
			}

			// Without filtering, every folder that survived the exclusions is displayed.
			return true;
		}
	}
}
