using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Categories;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Themes;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Utils;
using RenriVel.UI.BalloonDetail;
using RenriVel.UI.Controls.DetailControls;
using RenriVel.UI.Controls.ToolStripMenuItems;
using ControlTreeView = RenriVel.Common.UI.Controls.ControlTreeView;

namespace RenriVel.UI.Controls.Folders
{
	/// <summary>
	/// Folder tree view control.
	/// </summary>
	public partial class controlFolders : ControlFoldersBase
	{
		protected readonly Dictionary<Folder, FolderTreeNode> folderToNode;
		protected readonly Dictionary<IAccount, RootFolderTreeNode> accountToRootNode;
		protected readonly Dictionary<string, List<CategorySpecialFolderTreeNode>> categoryNameToNode;
		protected readonly Dictionary<string, AccountGroupTreeNode> accountGroupToNode;

		protected bool showContextMenu;
		protected Folder contextMenuFolder;
		protected ControlTreeView.TreeNode contextMenuNode;
		protected List<Folder> foldersToCheck;

		protected bool showCategoryFolders;
		protected readonly Dictionary<CategoryItem, CategorySpecialFolderTreeNode> categoryFolders;
		protected DummyFolderTreeNode categoryRootNode;
		protected readonly Dictionary<Folder, SearchSpecialFolderTreeNode> searchFolders;
		protected DummyDropFolderTreeNode searchRootNode;
		protected List<ControlTreeView.TreeNode> allDummyRootNodes;
		private bool showSearchFolders;
		private bool showAllCompatibleAccounts;
		protected DummyDropFolderTreeNode dataFileRootNode;

		protected IDropTreeNode dropNode;
		protected List<IDropTreeNode> nodesToCollapseAfterDrop;
		private bool refreshingVisibility;

		private IContainer components;
		protected ContextMenuStripEx menuContext;
		protected ToolStripMenuItemEx menuItem_Context_NewFolder;
		protected ToolStripMenuItemEx menuItem_Context_Rename;
		protected ToolStripMenuItemEx menuItem_Context_Delete;
		protected ToolStripMenuItemEx menuItem_Context_Mail_EmptyDeleted;
		protected ToolStripMenuItemEx menuItem_Context_Mail_ApplyRule;
		protected ToolStripMenuItemEx menuItem_Context_Mail_MarkAllMessagesAsRead;
		protected ToolStripSeparator menuItem_Context_Event_Separator1;
		protected ToolStripMenuItemEx menuItem_Context_NewItem;
		protected ToolStripMenuItemEx menuItem_Context_Mail_DeleteJunkMessages;
		protected ToolStripMenuItemEx menuItem_Context_Properties;
		protected ToolStripMenuItemEx menuItem_Context_CopyFolder;
		protected ToolStripMenuItemEx menuItem_Context_MoveFolder;
		protected ToolStripSeparator menuItem_Context_FolderSelectSeparator;
		protected ToolStripMenuItemEx menuItem_Context_SelectSubfolders;
		protected ToolStripMenuItemEx menuItem_Context_DeselectSubfolders;
		protected ToolStripMenuItemEx menuItem_Context_SelectAll;
		protected ToolStripMenuItemEx menuItem_Context_DeselectAll;
		protected ToolStripMenuItemEx menuItem_Context_NewDistributionList;
		protected System.Windows.Forms.Timer timerDragDrop;
		protected ToolStripSeparator menuItem_Context_GlobalFoldersSeparator;
		protected ToolStripMenuItemEx menuItem_Context_Display;
		protected ToolStripMenuItemEx menuItem_Context_GlobalFoldersHide;
		protected ToolStripMenuItemEx menuItem_Context_GlobalFoldersDummyItem;
		protected ToolStripSeparator menuItem_Context_CategoriesSeparator;
		protected ToolStripSeparator menuItem_Context_ExpandSelectSeparator;
		protected ToolStripSeparator menuItem_Context_SelectSeparator;
		protected ToolStripMenuItemEx menuItem_Context_ManageCategories;
		protected ToolStripMenuItemEx menuItem_Context_CollapseAll;
		protected ToolStripMenuItemEx menuItem_Context_ExpandSubtree;
		protected System.Windows.Forms.Timer timerLabelEdit;
		protected ToolStripMenuItemEx menuItem_Context_ImportHolidays;
		protected ToolStripMenuItemEx menuItem_Context_Delegation;
		protected ToolStripSeparator menuItem_Context_VisibilitySeparator;
		protected ToolStripMenuItemEx menuItem_Context_VisibilityShow;
		protected ToolStripMenuItemEx menuItem_Context_VisibilityShowIfUnread;
		protected ToolStripMenuItemEx menuItem_Context_VisibilityHide;
		protected System.Windows.Forms.Timer timerOperations;
		protected ToolStripMenuItemEx menuItem_Context_VisibilityShowHide;
		protected ToolStripMenuItemEx menuItem_Context_EnableMoreFeature;
		protected ToolStripColor menuItem_Context_FolderColor;
		protected ToolStripMenuItemEx menuItem_Context_Share;
		protected ToolStripMenuItemEx menuItem_Context_PublicFolders;
		protected ToolStripMenuItemEx menuItem_Context_ManageAccount;
		protected ToolStripMenuItem menuItem_Context_ShowInNewWindow;
		protected ToolStripSeparator menuITem_Context_ShowInNewSeparator;
		protected ToolStripSeparator menuItem_Context_FavoritesSeparator;
		protected ToolStripMenuItemEx menuItem_Context_AddToFavorites;
		protected ToolStripMenuItemEx menuItem_Context_RemoveFromFavorites;
		private ToolStripMenuItemEx menuItem_Context_ExpandAll;
		protected ToolStripMenuItemEx menuItem_Context_SendToAll;
		protected ToolStripMenuItemEx menuItem_Context_CreateNewDataFile;
		protected ToolStripMenuItemEx menuItem_Context_MountDataFile;
		protected ToolStripMenuItemEx menuItem_Context_UnmountDataFile;
		protected ToolStripSeparator menuItem_Context_AccountGroupSeparator;
		protected ToolStripMenuItemEx menuItem_Context_AddAccountGroup;
		protected ToolStripMenuItemEx menuItem_Context_RemoveAccountGroup;
		protected ToolStripMenuItemEx menuItem_Context_RemoveFromAccountGroup;

		private protected readonly System.Threading.Lock searchFoldersLock = new System.Threading.Lock();
		private bool showArchive = true;
		private bool showAccountGroups = true;
		private bool showTrashInLocalAccounts = true;

		/// <summary>
		/// Initializes a new instance of the <see cref="controlFolders"/>
		/// class.
		/// </summary>
		public controlFolders()
		{
			this.InitializeComponent();
			this.balloonManager = new BalloonManager(this);

			this.treeView.NodeSorter = new TreeViewItemComparer(this);
			this.treeView.Sorted = true;
			this.treeView.Scroll += this.treeView_Scroll;
			this.searchFolders = new Dictionary<Folder, SearchSpecialFolderTreeNode>();
			this.categoryFolders = new Dictionary<CategoryItem, CategorySpecialFolderTreeNode>();
			this.allDummyRootNodes = new List<ControlTreeView.TreeNode>();
			this.folderToNode = new Dictionary<Folder, FolderTreeNode>();
			this.accountToRootNode = new Dictionary<IAccount, RootFolderTreeNode>();
			this.categoryNameToNode = new Dictionary<string, List<CategorySpecialFolderTreeNode>>();
			this.accountGroupToNode = new Dictionary<string, AccountGroupTreeNode>();

			// Register for control events
			if (!UIUtils.DesignMode)
			{
				CultureChanger.Instance.CultureChanged += this.Instance_CultureChanged;
				GUIStatus.Instance.StatusUpdated += this.Instance_StatusUpdated;
				ThemeManager.Instance.ThemeChanged += this.ThemeManager_ThemeChanged;
				Program.CategoryManager.NewItems += this.CategoryManager_NewItems;
				Program.CategoryManager.RemoveItems += this.CategoryManager_RemoveItems;
				Program.CategoryManager.RefreshItems += this.CategoryManager_RefreshItems;
				CommonSettings.AlwaysShowAllFoldersChanged += this.CommonSettings_AlwaysShowAllFoldersChanged;
			}
		}

		/// <summary>
		/// Gets or sets the border style for the control.
		/// </summary>
		[DefaultValue(BorderStyle.None)]
		public BorderStyle BorderStyle
		{
			get { return this.treeView.BorderStyle; }
			set { this.treeView.BorderStyle = value; }
		}

		[DefaultValue(false)]
		public virtual bool AllowRoundedCorners
		{
			get { return this.treeView.AllowRoundedCorners; }
			set { this.treeView.AllowRoundedCorners = value; }
		}

		/// <summary>
		/// Gets or sets whether account groups are displayed 
		/// (when there are any). Set the property before <see cref="ControlFoldersBase.Load()"/>
		/// is called.
		/// </summary>
		[Browsable(false)]
		[DefaultValue(true)]
		public bool ShowAccountGroups
		{
			get
			{
				return this.showAccountGroups;
			}

			set
			{
				if (this.showAccountGroups != value)
				{
					this.showAccountGroups = value;

					// Selection will be lost after ReloadNodes,
					// remember it                   
					Folder lastSelectedFolder = this.SelectedFolder ?? this.folderToSelect;

					if (this.nodesLoaded)
					{
						this.ReloadNodes();
					}

					// Reselect the older folder
					this.SelectedFolder = lastSelectedFolder;
				}
			}
		}

		/// <summary>
		/// Gets or sets the item type of the search folders
		/// loaded into the tree view.
		/// </summary>
		[DefaultValue(ItemType.None)]
		public virtual ItemType SearchFolderItemType
		{
			get;
			set;
		}

		/// <summary>
		/// These item types are used to create and fill
		/// special category folders and its subfolders
		/// besides regular local category folders in root node
		/// </summary>
		[DefaultValue(ItemType.None)]
		public virtual ItemType CategoryTypes
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets whether the tree view shows expand and collapse arrows.
		/// </summary>
		[DefaultValue(true)]
		public bool ShowExpandCollapseArrows
		{
			get { return this.treeView.ShowExpandCollapseArrows; }
			set { this.treeView.ShowExpandCollapseArrows = value; }
		}

		/// <summary>
		/// Gets or sets whether the control allows to show error balloons.
		/// </summary>
		[DefaultValue(true)]
		public bool AllowErrorBalloons 
		{ 
			get; 
			set; 
		} = true;

		/// <summary>
		/// Gets or sets whether the context menu offers creating a new item.
		/// </summary>
		[DefaultValue(true)]
		public bool AllowNewItemContextMenu
		{
			get;
			set;
		} = true;

		/// <summary>
		/// Gets or sets whether the control shows the context menu.
		/// </summary>
		[Category("Custom")]
		[NotifyParentProperty(true)]
		[DefaultValue(false)]
		public bool ShowContextMenu
		{
			get { return this.showContextMenu; }
			set { this.showContextMenu = value; }
		}

		/// <summary>
		/// Gets or sets whether the control displays search folders
		/// in the root node.
		/// </summary>
		[Category("Custom")]
		[DefaultValue(false)]
		public virtual bool ShowSearchFolders
		{
			get { return this.showSearchFolders; }
			set
			{
				if (this.showSearchFolders != value)
				{
					this.showSearchFolders = value;
					if (this.nodesLoaded)
					{
						if (this.showSearchFolders)
						{
							// Load search folders
							this.LoadSearchNodes();
						}
						else
						{
							// Unload search folders
							this.UnloadSearchNodes(false);
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets whether archive folders are shown
		/// in the tree view control.
		/// </summary>
		[Category("Custom")]
		[DefaultValue(false)]
		public bool ShowArchive
		{
			get { return this.showArchive; }
			set
			{
				if (this.showArchive != value)
				{
					this.showArchive = value;
					if (this.nodesLoaded)
					{
						if (this.showArchive)
						{
							// Add internal archive folders
							this.AddArchiveFolders();
						}
						else
						{
							// Remove internal archive folders
							this.RemoveArchiveFolders(false);
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets whether trash folder in local accounts is shown
		/// in the tree view control.
		/// </summary>
		[Category("Custom")]
		[DefaultValue(true)]
		public bool ShowTrashInLocalAccounts
		{
			get { return this.showTrashInLocalAccounts; }
			set
			{
				if (this.showTrashInLocalAccounts != value)
				{
					this.showTrashInLocalAccounts = value;
					if (this.nodesLoaded)
						this.ReloadNodes();
				}
			}
		}

		/// <summary>
		/// Should <see cref="controlFolders"/> also show all accounts with type
		/// listed in <see cref="Account.CompatibleTypes"/>?
		/// </summary>
		[Category("Custom")]
		[DefaultValue(false)]
		public virtual bool ShowAllCompatibleAccounts
		{
			get
			{
				return this.showAllCompatibleAccounts;
			}
			set
			{
				if (this.showAllCompatibleAccounts != value)
				{
					this.showAllCompatibleAccounts = value;

					// Selection will be lost after ReloadNodes,
					// remember it                   
					Folder lastSelectedFolder = this.SelectedFolder ?? this.folderToSelect;

					if (this.nodesLoaded)
					{
						this.ReloadNodes();
					}

					// Reselect the older folder
					this.SelectedFolder = lastSelectedFolder;
				}
			}
		}

		/// <summary>
		/// Gets or sets whether data files root node should be hidden when there is no folder in it or
		/// some folder is in it but all are direct data files (not all are IMAP folders that are separated
		/// in the IMAP root node.
		/// </summary>
		protected virtual bool HideCustomRootIfNoSearchFolder => true;


		/// <summary>
		/// Refreshes tree node names if culture has been changed.
		/// </summary>
		/// <param name="sender">Event source.</param>
		/// <param name="e">Event arguments.</param>
		private void Instance_CultureChanged(object sender, EventArgs e)
		{
			this.RefreshNodeNames();
		}

		/// <summary>
		/// Refreshes names of all folder nodes. Use after the culture
		/// has been changed.
		/// </summary>
		protected virtual void RefreshNodeNames()
		{
			// Guards against being called before the dictionaries are set, since they are created
			// after InitializeComponent.
			if (this.folderToNode == null)
			{
				return;
			}

			this.treeView.BeginUpdate();

			foreach (FolderTreeNode node in this.folderToNode.Values)
			{
				// Resorts only nodes whose display name changed. Special nodes are re-specialized
				// every time because their look may depend on the culture.
				if (node.OriginalDisplayName != node.Folder.DisplayName)
				{
					node.OriginalDisplayName = node.Text = node.Folder.DisplayName;
					this.ResortNode(node);
				}
				this.SpecializeFolderNode(node, null);
			}

			// Refresh special
			if (this.searchRootNode != null)
			{
				this.searchRootNode.Text = this.getSearchRootNodeDisplayName();
			}

			if (this.categoryRootNode != null)
			{
				this.categoryRootNode.Text = this.CategoryRootNodeDisplayName();
			}

			this.treeView.EndUpdate();
		}

		/// <summary>
		/// Gets an enumerable of all shown folders.
		/// </summary>
		[Browsable(false)]
		public override IEnumerable<Folder> Folders
		{
			get
			{
				if (this.folderToNode != null)
				{
					foreach (Folder folder in this.folderToNode.Keys)
					{
						yield return folder;
					}
				}
			}
		}

		private void ThemeManager_ThemeChanged(object sender, EventArgs e)
		{
			foreach (ControlTreeView.TreeNode node in this.treeView.Nodes)
			{
				if (node.HasChildren)
				{
					foreach (ControlTreeView.TreeNode subnode in node.Nodes)
					{
						if (subnode is MoreLessTreeNode)
						{
							((MoreLessTreeNode)subnode).RefreshForeColor();
						}
					}
				}
			}

			this.DestroyWarningIcons();
		}

		private void DestroyWarningIcons()
		{
			this.warningImage = null;
			this.warningImageHover = null;
		}

		private void LoadWarningIcons(Graphics g, Size size)
		{
			this.warningImage = MultiResImageResources.ErrorRed.GetSuitableImageForSize(g, size, false);
			this.warningImageHover = MultiResImageResources.ErrorRed.GetSuitableImageForSize(g, size, false);
		}

		private Image warningImage;
		private Image warningImageHover;

		private void Instance_StatusUpdated(object sender, StatusUpdate e)
		{
			// Status updates may arrive after disposal or before the handle exists. Touching nodes
			// or timers then is skipped.
			if (this.IsDisposed || !this.IsHandleCreated)
			{
				return;
			}

			RootFolderTreeNode account;

			if (this.accountToRootNode != null && e.Account != null)
			{
				if (this.accountToRootNode.TryGetValue(e.Account, out account))
				{
					// Keeps the last connection error on the account's root node. Other exception
					// types are not stored on the node.
					if (e.UpdateType == StatusUpdateType.Exception)
					{
						if (e.Exception is ConnectionException connectionException)
						{
							account.LastConnectionException = connectionException;
						}
					}
					else if (e.UpdateType == StatusUpdateType.Progress)
					{
						// Progress update
						if (e.Progress >= e.ProgressMax)
						{
							if (account.OperationsInProgress.Remove(e.ProcessToken))
							{
								this.globalOperationsInProgress--;
							}
							this.UpdateProgressIndicator(account, false);
						}
						else if (!account.OperationsInProgress.Contains(e.ProcessToken))
						{
							// The first operation on an idle account restarts the fade-in only
							// when no fade-out is running. The fade-out is reset to at least its
							// default, so the spinner stays up for a minimum time after the work
							// ends.
							if (account.OperationsInProgress.Count == 0)
							{
								// If there are no updates in progress and we're
								// now showing a sync animation fade out then fade in
								if (account.AnimationFadeOut == 0)
								{
									account.AnimationFadeIn = RootFolderTreeNode.DefaultAnimationFadeIn;
								}
								account.AnimationFadeOut = Math.Max(RootFolderTreeNode.DefaultAnimationFadeOut, account.AnimationFadeOut);
							}

							account.OperationsInProgress.Add(e.ProcessToken);
							this.globalOperationsInProgress++;

							// Starting an already running Windows Forms timer has no effect, so
							// this is done on every new operation.
							this.timerOperations.Start();

							this.ShowProgressIndicator(account);
						}
					}			
				}
			}

			// Subclasses see every update, including those for accounts that are not in the tree.
			this.HandleStatusUpdate(e);
		}

		/// <summary>
		/// Handle the status update.
		/// </summary>
		/// <param name="e">Status update.</param>
		protected virtual void HandleStatusUpdate(StatusUpdate e)
		{ }

		private void ShowProgressIndicator(RootFolderTreeNode node)
		{
			// The overlay control is created only on macOS and only once per node. Elsewhere, the
			// spinner is drawn purely in treeView_DrawTreeNode.
			if (OperatingSystem.IsMacOS() && node.cw == null)
			{
				node.cw = new ControlWaiting()
				{
					Style = ControlWaiting.WaitingStyle.Circleline,
					IgnoreTheme = true,
					ForeColor = node.ForeColor,
					BackColor = Color.Transparent,
					Visible = false,
					Enabled = false
				};

				this.treeView.SuspendLayout();
				this.treeView.Controls.Add(node.cw);
				this.treeView.ResumeLayout(false);
				this.treeView.InvalidateNode(node, true);
			}
		}
		private void UpdateProgressIndicator(RootFolderTreeNode node, bool enable = true)
		{
			if (node?.cw != null)
			{
				// Only perform the fake overlay when any of the parents are collapsed
				ControlTreeView.TreeNode parent = node.Parent;
				while (parent is not null && parent.IsExpanded) parent = parent.Parent;
				if (parent is null || parent.Level > 0) return;
					
				var bounds = this.treeView.RowBoundsForNode(node);
				var circleRect = this.CircleRectForRowBounds(bounds);

				this.treeView.SuspendLayout();
				node.cw.Bounds = circleRect;
				// A zero-height row bounds means the node is not laid out visibly, so the overlay
				// is hidden.
				node.cw.Visible = bounds.Height != 0;
				if (enable && !node.cw.Enabled)
				{
					// When the control is re-enabled, we need to re-draw the node to properly remove the custom drawing
					this.treeView.InvalidateNode(node, true);
					node.cw.Enabled = true;
				}
				this.treeView.ResumeLayout(false);
			}
		}
		private void treeView_Scroll(object sender, ScrollEventArgs e)
		{
			//Update all progress indicators
			foreach (var node in this.accountToRootNode.Values)
			{
				// Only repositions overlays on scroll. It passes enable: false so scrolling never
				// switches an overlay on.
				this.UpdateProgressIndicator(node, enable: false);
			}
		}
		private void HideProgressIndicator(RootFolderTreeNode node)
		{
			if (node.cw != null)
			{
				// The field is cleared before the control is disposed, so re-entrant paints see no
				// overlay.
				var control = node.cw;
				node.cw = null;
				this.SuspendLayout();
				this.Controls.Remove(control);
				this.ResumeLayout(false);
				control.Dispose();
				this.treeView.InvalidateNode(node, true);
			}
		}

		private void timerOperations_Tick(object sender, EventArgs e)
		{
			bool isAnimating = false;

			// We don't iterate over OperationsInProgress because that might be empty which
			// would prevent us from stopping the animation.
			foreach (RootFolderTreeNode account in this.accountToRootNode.Values)
			{
				// This might change the properties so remember them.
				bool wasFadingIn = account.AnimationFadeIn != 0;
				bool isRunning = account.OperationsInProgress.Count > 0 || account.AnimationFadeOut > 0;

				// Okay so if we are fading in then decrease the fade in value,
				// otherwise animate fade out if there are no operations left.
				if (account.AnimationFadeIn > 0)
				{
					// Fade-in counts down only while work is pending. If the work finished during
					// fade-in, it is cut to 0 at once.
					if (account.OperationsInProgress.Count > 0)
					{
						account.AnimationFadeIn--;
					}
					else
					{
						account.AnimationFadeIn = 0;
					}
				}
				else if (account.OperationsInProgress.Count == 0 && account.AnimationFadeOut > 0)
				{
					account.AnimationFadeOut--;
				}

				// Only redraw if we were animating or we are going to animate.
				if (isRunning)
				{
					isAnimating = true;
					// Nothing is drawn during fade-in. In treeView_DrawTreeNode the circle needs
					// AnimationFadeIn == 0.
					if (!wasFadingIn)
					{
						account.AnimationProgress++;
						this.treeView.InvalidateNode(account, false);
						this.UpdateProgressIndicator(account);
					}
				}
				else
				{
					this.HideProgressIndicator(account);
				}
			}

			// The timer stops itself once no account is busy or fading. Instance_StatusUpdated
			// restarts it.
			if (!isAnimating)
			{
				this.timerOperations.Stop();
				return;
			}

			// Actually update
			this.treeView.Update();
		}

		/// <summary>
		/// Draws the tree node.
		/// </summary>
		/// <param name="sender">Event source.</param>
		/// <param name="e">Event arguments.</param>
		protected virtual void treeView_DrawTreeNode(object sender,
			ControlTreeView.DrawTreeNodeEventArgs e)
		{
			FolderTreeNode node = e.Node as FolderTreeNode;
			RootFolderTreeNode rootNode = e.Node as RootFolderTreeNode;

			if (node != null)
			{
				// Draw operations indicator.
				bool drewWaitingCircle = rootNode != null && rootNode.AnimationFadeIn == 0 &&
					(rootNode.OperationsInProgress.Count > 0 || rootNode.AnimationFadeOut > 0);

				if (drewWaitingCircle)
				{
					Rectangle circleRect = this.CircleRectForRowBounds(e.RowBounds);
					ControlWaiting.DrawWaitingCircle(this.treeView,
						e.Graphics, circleRect, ControlWaiting.ImageAlignmentType.TopLeft,
						e.Node.ForeColor, rootNode.AnimationProgress);

					// Adjust text width to prevent from drawing
					// over the circle icon
					Rectangle bounds = e.TextBounds;
					// Reserves room for the circle, a 14 px gap and the infobox margin, so the
					// text is cut with an ellipsis before the badge. With a 16 px circle and a
					// margin of 0, the text loses 30 px.
					bounds.Width -= circleRect.Width + 14 + this.nodeInfoboxRightMargin;
					e.TextBounds = bounds;
					e.DrawTextWithEllipsis = true;
					this.UpdateProgressIndicator(rootNode);
				}
				else if(rootNode != null && !drewWaitingCircle && rootNode.cw != null && rootNode.cw.Enabled)
				{
					this.HideProgressIndicator(rootNode);
				}

				// Draw warning indicator.
				if (!drewWaitingCircle && node.ShowWarning)
				{
					FolderTreeNode warningNode = e.Node as FolderTreeNode;
					warningNode.WarningBounds = this.CircleRectForRowBounds(e.RowBounds);

					// The icons are built lazily at the first drawn badge size. They are cleared
					// on theme change and then rebuilt at the next paint.
					if (this.warningImage == null)
					{
						this.LoadWarningIcons(e.Graphics, warningNode.WarningBounds.Size);
					}

					Image image = warningNode.WarningHover ? this.warningImageHover : this.warningImage;

					// Adjust text width to prevent from drawing
					// over the circle icon
					Rectangle bounds = e.TextBounds;
					bounds.Width -= warningNode.WarningBounds.Width + 14 + this.nodeInfoboxRightMargin;
					e.TextBounds = bounds;
					e.DrawTextWithEllipsis = true;

					e.Graphics.DrawImage(image, warningNode.WarningBounds);
				}
			}
		}

		/// <summary>
		/// Constructs the circled badge rect for the given row bounds
		/// </summary>
		/// <param name="bounds">The row bounds to scale relative to</param>
		/// <returns>The fixed size rectangle for the circled badge</returns>
		internal Rectangle CircleRectForRowBounds(Rectangle bounds)
		{
			var scaleFactor = ScaleUtils.GetScaleFactor(this);

			var circleSize = ScaleUtils.Scale(scaleFactor, 16);
			// A slim scrollbar overlays the rows, so its width is kept clear. Otherwise a fixed
			// scaled 6 px margin is used.
			var marginRight = !RenriVel.Common.UI.Controls.ControlTreeView.ControlTreeView.VScrollbarIsSlim ? ScaleUtils.Scale(scaleFactor, 6) : RenriVel.Common.UI.Controls.ControlTreeView.ControlTreeView.VScrollbarSize.Width;

			// Right-aligned 16 px (scaled) square, vertically centred. At scale 1 with a normal
			// scrollbar and a margin of 0, a row ending at x = 200 gives a left edge of 200 - 16 -
			// 6 - 2 = 176.
			return new Rectangle(bounds.Right - circleSize - marginRight - ScaleUtils.Scale(scaleFactor, 2) - this.nodeInfoboxRightMargin,
								bounds.Top + (bounds.Height - circleSize) / 2,
								circleSize,
								circleSize);
		}

		/// <summary>
		/// Handles the MouseLeave event of the tree view.
		/// </summary>
		/// <param name="sender">Event source.</param>
		/// <param name="e">Event arguments.</param>
		private void treeView_MouseLeave(object sender, EventArgs e)
		{
			foreach (ControlTreeView.TreeNode folderNode in this.treeView.Nodes)
			{
				RootFolderTreeNode rootNode = folderNode as RootFolderTreeNode;
				if (rootNode != null)
				{
					rootNode.WarningHover = false;
					this.balloonManager.HideBalloon();
					this.lastHoveredNode = null;
					this.lastFolderCountNode = null;
				}
			}
		}

		private void TreeView_MouseWheel(object sender, MouseEventArgs e)
		{
			// Check if mouse is over folder node
			Point location = this.treeView.PointToClient(MousePosition);
			this.checkMousePositionChange(location);
		}

		/// <summary>
		/// Handles mouse moving over the treeView.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event data.</param>
		private void treeView_MouseMove(object sender, MouseEventArgs e)
		{
			// Check if mouse is over folder node
			this.checkMousePositionChange(e.Location);
		}

		private void TreeView_NeedCustomTooltip(object sender, ControlTreeView.CustomTooltipEventArgs e)
		{
			// Returning HandleDefault = false for the node with the count balloon stops the tree
			// from also showing its own tooltip over the balloon.
			if (e.Node == this.lastFolderCountNode)
			{
				e.HandleDefault = false;
				return;
			}

			e.HandleDefault = true;
		}

		private FolderTreeNode lastHoveredNode;
		private FolderTreeNode lastFolderCountNode;
		/// <summary>
		/// async void so mouse moves can start the delayed count balloon without blocking. Every
		/// await resumes on the UI thread, so the fields it reads stay consistent with the tree.
		/// </summary>
		private async void checkMousePositionChange(Point mouseLocation)
		{
			FolderTreeNode node = this.treeView.GetNodeAtPoint(mouseLocation) as FolderTreeNode;
			if (node != null)
			{
				// Check if we are hovering the sync error indicator
				bool handled = false; 
				// Only account root nodes of normal folder type carry the sync-error icon.
				// WarningBounds is set when the node is drawn, so the hit test uses the last
				// painted position.
				if (node is RootFolderTreeNode && node.Folder.SpecialType == SpecialFolderType.Undefined && node.ShowWarning)
				{
					bool wasWarningHover = node.WarningHover;
					node.WarningHover = node.WarningBounds.Contains(mouseLocation);
					if (node.WarningHover && this.AllowErrorBalloons)
					{
						// The balloon is shown only on the transition into the icon. Later moves
						// inside the icon keep it up without rebuilding it.
						if (!wasWarningHover)
						{
							node.Folder.Account.GetOnlineState(out OfflineReason reason);
							var errorMsg = reason == OfflineReason.Restriction
								? string.Format(Resources.UI_base.LicenseRestrictionText, node.Text)
								: string.Format(Resources.UI_base.ConnectionFailedText, node.Text);
							this.balloonManager.DetailPadding = new Padding(14);
							this.balloonManager.ShowPopupArrow = true;
							this.balloonManager.ShowWithoutFading = false;
							this.balloonManager.ShowBalloon<ControlBalloonAccountDetail>(errorMsg, this.treeView, node.WarningBounds, BalloonAlignment.Right);
						}
						handled = true;
					}
				}

				if (!handled && this.SupportsCountBalloon(node) && Program.Settings.AllowTootipsWithItemCounts)
				{
					if (this.lastFolderCountNode != node)
					{
						this.balloonManager.HideBalloon();
						this.lastFolderCountNode = node;

						// Present after a delay
						await Task.Delay(1000);

						if (this.lastFolderCountNode != node)
						{
							return;
						}
						// The counters are handed to the balloon without being awaited here. The
						// balloon receives the pending result together with the node.
						var counters = this.GetFolderItemCountAsync(node);
						var rect = node.Bounds;
						// The anchor is a zero-width strip starting at the node's bottom edge,
						// with three quarters of the row height. With a 20 px row, Height becomes
						// 20 - 5 = 15.
						rect.Y = node.Bounds.Bottom;
						rect.Width = 0;
						rect.Height -= rect.Height / 4;

						this.balloonManager.DetailPadding = new Padding(5, 3, 5, 3);
						this.balloonManager.ShowPopupArrow = false;
						this.balloonManager.ShowWithoutFading = true;

						this.balloonManager.ShowBalloon<ControlBalloonFolderCount>((counters, node), this.treeView,
							rect,
							BalloonAlignment.Right);
					}
				}
				else
				{
					this.balloonManager.HideBalloon();
				}

				// Disable hover for the previous node if different
				if (this.lastHoveredNode != node && this.lastHoveredNode != null)
				{
					this.lastHoveredNode.WarningHover = false;
				}
				
				this.lastHoveredNode = node;
			}
			else
			{
				if (this.lastHoveredNode != null)
				{
					this.lastFolderCountNode = null;
					this.lastHoveredNode.WarningHover = false;
					this.balloonManager.HideBalloon();
					this.lastHoveredNode = null;
				}
			}
		}

		/// <summary>
		/// Override for nodes that can't show count balloons.
		/// </summary>
		protected virtual bool SupportsCountBalloon(FolderTreeNode node)
        {
	        // Root nodes use the hover area for the sync-error balloon instead of a count balloon.
	        return node is not RootFolderTreeNode;
        }

		protected BalloonManager balloonManager;
		private int globalOperationsInProgress;
		private int nodeInfoboxRightMargin;

        [DefaultValue(0)]
        public int NodeInfoboxRightMargin
        {
            get
            {
                return this.nodeInfoboxRightMargin;
            }
            set
            {
                if (this.nodeInfoboxRightMargin != value)
                {
                    this.nodeInfoboxRightMargin = value;
                    this.treeView.PerformLayout();
                    this.treeView.Invalidate();
                }
            }
		}

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="controlFolders"/> and optionally
		/// releases the managed resources.
		/// </summary>
		/// <param name="disposing">
		/// true to release both managed and unmanaged resources; false to
		/// release only unmanaged resources.
		/// </param>
		protected override void Dispose(bool disposing)
		{
			// Guarded by IsDisposed so the unsubscribe and the balloon disposal run at most once.
			if (disposing && !this.IsDisposed)
			{
				this.balloonManager.Dispose();
				this.DestroyWarningIcons();

				CultureChanger.Instance.CultureChanged -= this.Instance_CultureChanged;
				GUIStatus.Instance.StatusUpdated -= this.Instance_StatusUpdated;
				ThemeManager.Instance.ThemeChanged -= this.ThemeManager_ThemeChanged;

				Program.CategoryManager.NewItems -= this.CategoryManager_NewItems;
				Program.CategoryManager.RemoveItems -= this.CategoryManager_RemoveItems;
				Program.CategoryManager.RefreshItems -= this.CategoryManager_RefreshItems;
				CommonSettings.AlwaysShowAllFoldersChanged -= this.CommonSettings_AlwaysShowAllFoldersChanged;
			}
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
