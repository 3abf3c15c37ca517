/*
 * Stacks two folder trees in one panel: controlMailFolders for account folders and
 * controlMailUserFolders for global folders, divided by a splitter. The panel tracks which tree is
 * active. It forwards that tree's selections through FolderSelect and switches the active tree
 * when the other one gets focus or a real selection. The global tree's height is saved in
 * Program.Settings under "<Name>_SplitterPosition". Collapsing its root node shrinks the tree to
 * splitter.MinSize and records GlobalFoldersCollapsed. The nodeCollapseChanging, splittermoved and
 * suppressFolderChangeEvent flags keep programmatic height, expand and selection changes from
 * re-entering these handlers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Common.UI.Themes;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlTreeView;
using RenriVel.Resources.UI;
using TreeNode = RenriVel.Common.UI.Controls.ControlTreeView.TreeNode;

using RenriVel.Storage.Application;
using RenriVel.Protocols.OfflineAddressBook;
using RenriVel.VObject;
using RenriVel.UI.Controls.Folders;

namespace RenriVel.UI.Controls {
	/// <summary>
	/// Contains both global and mail account folders.
	/// </summary>
	public class controlMailCompositePanel : AutomationViewUserControl
    {
        /// <summary>
        /// The account tree starts out active, so HideSelection and SelectedFolder have a target
        /// before any Enter event arrives. Only the account tree gets a scaled top inset in its
        /// padding.
        /// </summary>
        public controlMailCompositePanel() {
			InitializeComponent();

			activeControlFolders = controlMailFolders;
			controlMailUserFolders.TreeView.NodePaddingChanged += TreeView_NodePaddingChanged;
            controlMailUserFolders.TreeView.NodePreferredHeightChanged += TreeView_NodePreferredHeightChanged;

			if (!UIUtils.DesignMode) {
				controlMailUserFolders.RootNodeFont = FontCache.TryCreateSemiboldFont(SystemFonts.MessageBoxFont.Name, SystemFonts.MessageBoxFont.SizeInPoints);
				DisplaySettingsManager.Instance.TouchInputEnabledChanging += DisplaySettingsManager_TouchInputEnabledChanging;
			}

			controlMailFolders.TreeView.InnerPadding = new System.Windows.Forms.Padding(DisplaySettingsManager.Instance.Scale(4), DisplaySettingsManager.Instance.Scale(3), DisplaySettingsManager.Instance.Scale(4), 0);
            controlMailUserFolders.TreeView.InnerPadding = new System.Windows.Forms.Padding(DisplaySettingsManager.Instance.Scale(4), 0, DisplaySettingsManager.Instance.Scale(4), 0);
		}

		private int splitterUpdating = 0;
		private controlMailFolders activeControlFolders;
		private bool nodeCollapseChanging = false;
		private bool resizeUserFolders = false;
		/// <summary>
		/// These record the bottom-most visible global node and the gap below it before touch mode
		/// changes the padding. TreeView_NodePaddingChanged uses them to keep that node in view.
		/// </summary>
		private TreeNode lastVisibleTreeNode = null;
        private int lastVisibleTreeNodeOffset = 0;

		private controlMailFolders controlMailFolders;
		private controlMailUserFolders controlMailUserFolders;
		private RenriVel.Common.UI.Controls.SplitterEx.TransparentSplitter splitter;

		public event EventHandler<FolderChangeEventArgs> FolderSelect;
		public event EventHandler<EventArgs> FoldersReset;

		/// <summary>
		/// Twice the height of the root row. For example, with a 20-pixel row the boundary is 40,
		/// and a global tree shorter than that is treated as collapsed. It requires at least one
		/// node.
		/// </summary>
		private int CollapseBoundary {
			get {
				return 2 * controlMailUserFolders.TreeView.Nodes[0].Bounds.Height;
			}
		}

		#region Public properties

		public bool ShowGlobalFolders {
			get {
				return controlMailUserFolders.Visible;
			}
			// newvisible is true only on a change from hidden to shown; that is the case in which
			// the root node is expanded. Search folders appear in the account tree only while the
			// global tree is hidden.
			set {
				bool newvisible = !controlMailUserFolders.Visible & value;
				controlMailUserFolders.Visible = value;
				splitter.Visible = value;
				controlMailFolders.ShowSearchFolders = !value;
				if (newvisible && controlMailUserFolders.RootNode != null && !controlMailUserFolders.RootNode.IsExpanded)
					controlMailUserFolders.RootNode.Expand();
			}
		}

		public controlMailUserFolders UserFolders {
			get {
				return controlMailUserFolders;
			}
		}

		public controlMailFolders MailFolders {
			get {
				return controlMailFolders;
			}
		}

		public controlMailFolders ActiveControlFolders {
			get {
				return activeControlFolders;
			}
		}

		/// <summary>
		/// Non-physical, non-category folders go to the global tree when it is shown. A null folder
		/// and every other folder go to the account tree.
		/// </summary>
		public void SelectFolderOrDefault(RenriVel.Storage.Application.Folder folder) {
			if (folder != null && !folder.IsPhysicalOrCategory && ShowGlobalFolders)
				controlMailUserFolders.SelectFolderOrDefault(folder);
			else
				controlMailFolders.SelectFolderOrDefault(folder);
		}

		public RenriVel.Storage.Application.Folder SelectedFolder {
			get {
                return activeControlFolders.SelectedFolder;
			}
			// Folders without the Email type bit are ignored. The tree that takes the folder is
			// focused, which can raise Enter and make it the active tree.
			set {
				if ((value.Type & AbstractFolderType.Email) != 0) {
					if (!value.IsPhysical && ShowGlobalFolders) {
						controlMailUserFolders.SelectedFolder = value;
						if (controlMailUserFolders.CanFocus)
							controlMailUserFolders.Focus();
					} else {
						controlMailFolders.SelectedFolder = value;
						if (controlMailFolders.CanFocus)
							controlMailFolders.Focus();
					}
				}
			}
		}

		public bool HideSelection {
			get {
				return activeControlFolders.HideSelection;
			}
			set {
				activeControlFolders.HideSelection = value;
			}
		}

		#endregion

		#region Public methods

		/// <summary>
		/// The global tree gets a default selection only when it has nodes and its root is
		/// expanded, so a collapsed global section stays unselected.
		/// </summary>
		public void SelectDefaultFolders() {
			controlMailFolders.SelectDefaultFolder();
            if (controlMailUserFolders.TreeView.Nodes.Count > 0 && controlMailUserFolders.RootNode.IsExpanded)
				controlMailUserFolders.SelectDefaultFolder();
		}

		/// <summary>
		/// If the account tree is not focused yet, the Select call below will raise Enter, and
		/// controlFolders_Enter reports the folder. Suppressing FolderSelect during SelectInbox
		/// prevents a second report. If the tree is already focused, no Enter fires, so the event
		/// is let through.
		/// </summary>
		public void SelectInbox() {
			if (controlMailFolders.CanSelect && !controlMailFolders.Focused)
				suppressFolderChangeEvent = true;

			controlMailFolders.SelectInbox();

			suppressFolderChangeEvent = false;

			if (controlMailFolders.CanSelect)
				controlMailFolders.Select();
		}

		/// <summary>
		/// When the global tree is hidden, this falls back to the account Inbox.
		/// </summary>
		public void SelectGlobalInbox() {
			if (controlMailUserFolders.Visible) {
				controlMailUserFolders.SelectInbox();
				if (controlMailUserFolders.CanSelect)
					controlMailUserFolders.Select();
			} else {
				SelectInbox();
			}
		}

		/// <summary>
		/// While the global tree is hidden, the path is ignored and the account Inbox is selected
		/// instead.
		/// </summary>
		public void SelectMailUserFolder(string path) {
			if (controlMailUserFolders.Visible) {
				controlMailUserFolders.SelectPath(path);
				if (controlMailUserFolders.CanSelect)
					controlMailUserFolders.Select();
			} else {
				SelectInbox();
			}
		}

		public void SelectGlobalUnread() {
			if (controlMailUserFolders.Visible) {
				controlMailUserFolders.SelectUnread();
				if (controlMailUserFolders.CanSelect)
					controlMailUserFolders.Select();
			} else {
				SelectInbox();
			}
		}

		public void EmptyDeletedFolder() {
			activeControlFolders.EmptyDeletedFolder();
		}

		#endregion

		#region Private methods

		/// <summary>
		/// The colour is copied to both trees and to the splitter, which is created with a
		/// transparent background.
		/// </summary>
		public override System.Drawing.Color BackColor {
			get {
				return base.BackColor;
			}
			set {
				base.BackColor = value;
				controlMailFolders.TreeView.BackColor = value;
				controlMailUserFolders.TreeView.BackColor = value;
				splitter.BackColor = value;
			}
		}

		protected virtual void OnFolderChange(FolderChangeEventArgs e) {
			if (FolderSelect != null)
				FolderSelect(this, e);
		}

		protected virtual void OnFoldersReset() {
			if (FoldersReset != null)
				FoldersReset(this, EventArgs.Empty);
		}

        #endregion

        /// <summary>
        /// Unsubscribing here stops ThemeManager.Instance from holding a reference to this panel
        /// after it is disposed.
        /// </summary>
        protected override void Dispose(bool disposing) {
            ThemeManager.Instance.ThemeChanged -= Instance_ThemeChanged;

			if (disposing && (components != null)) {
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// The collapsed state or saved height is restored before the NodeExpanded and
		/// NodeCollapsed handlers are attached, so the CollapseAll here neither rewrites the
		/// setting nor changes the selection. loaded is set last, so node changes before load never
		/// resize the global tree.
		/// </summary>
		protected override void OnLoad(EventArgs e) {
			base.OnLoad(e);

			if (!UIUtils.DesignMode) {
				updateSplitterMinSize();

				if (Program.Settings.GetValue<bool>("GlobalFoldersCollapsed", false)) {
					controlMailUserFolders.RootNode.CollapseAll();
					controlMailUserFolders.Height = splitter.MinSize;
				} else
					loadSplitterPosition();
			}

			controlMailUserFolders.TreeView.NodeExpanded += new EventHandler<TreeNodeEventArgs>(TreeView_NodeExpanded);
            controlMailUserFolders.TreeView.NodeCollapsed += new EventHandler<TreeNodeEventArgs>(TreeView_NodeCollapsed);
            controlMailFolders.TreeView.ScrollbarVisibilityChanged += TreeView_ScrollbarVisibilityChanged;
            controlMailUserFolders.TreeView.ScrollbarVisibilityChanged += TreeView_ScrollbarVisibilityChanged;
            setTreeViewRightMargin();

            ThemeManager.Instance.ThemeChanged += Instance_ThemeChanged;
			loaded = true;
        }

        private void Instance_ThemeChanged(object sender, EventArgs e) {
            setTreeViewRightMargin();
        }

        private bool loaded = false;

		protected override void OnFontChanged(EventArgs e) {
			base.OnFontChanged(e);
			updateSplitterMinSize();
		}

		/// <summary>
		/// Re-applying the saved height clamps it against the new panel Height. This is skipped
		/// while the tree is collapsed, so it stays at MinSize.
		/// </summary>
		protected override void OnResize(EventArgs e) {
			if (!UIUtils.DesignMode && !Program.Settings.GetValue<bool>("GlobalFoldersCollapsed", false)) {
				loadSplitterPosition();
			}

			base.OnResize(e);
		}

		/// <summary>
		/// splittermoved is set only by SplitterMoving during a drag. This means SplitterMoved
		/// events caused by programmatic height changes are ignored.
		/// </summary>
		private bool splittermoved = false;
		private void splitter_SplitterMoved(object sender, SplitterEventArgs e) {

            if (nodeCollapseChanging || !splittermoved) return;

            splittermoved = false;

            // For example, with a boundary of 40, dragging to 30 collapses the tree to MinSize,
            // while dragging to 60 saves 60 and expands the root.
            if (controlMailUserFolders.Height < CollapseBoundary) {
                controlMailUserFolders.RootNode.CollapseAll();
                controlMailUserFolders.Height = splitter.MinSize;
            } else {
                saveSplitterPosition();
                controlMailUserFolders.RootNode.Expand();
            }
		}

		private void splitter_SplitterMoving(object sender, SplitterEventArgs e) {
			splittermoved = true;
		}

		private bool suppressFolderChangeEvent = false;

		/// <summary>
		/// Events from the active tree are forwarded unchanged. An event from the other tree counts
		/// only if it selected a real node other than the global root. In that case that tree
		/// becomes active, a new event is raised for its folder, and the handler's FocusAfterSelect
		/// answer is copied back to the sender's args.
		/// </summary>
		private void controlFolders_FolderSelect(object sender, FolderChangeEventArgs e) {
			if (suppressFolderChangeEvent)
				return;

			if (activeControlFolders == sender)
				OnFolderChange(e);
			else if (((controlMailFolders)sender).TreeView.SelectedNode != controlMailUserFolders.RootNode && ((controlMailFolders)sender).TreeView.SelectedNode != null) {
				activateControlFolders((controlMailFolders)sender);
				var eSecondary = new FolderChangeEventArgs(activeControlFolders.SelectedFolder, false);
				OnFolderChange(eSecondary);
				e.FocusAfterSelect = eSecondary.FocusAfterSelect;
			}
		}

		private void controlFolders_FolderReset(object sender, EventArgs e) {
			OnFoldersReset();
		}

		private void controlFolders_Enter(object sender, EventArgs e) {
			activateControlFolders((controlMailFolders)sender);
			OnFolderChange(new FolderChangeEventArgs(((controlMailFolders)sender).SelectedFolder, false));
		}

		/// <summary>
		/// Only the active tree keeps the caller's HideSelection value. For example, if the account
		/// tree is active with false, switching sets the account tree to true and the global tree
		/// to false.
		/// </summary>
		private void activateControlFolders(controlMailFolders activatedControlFolders) {
			if (activeControlFolders != activatedControlFolders) {
				bool prevHideSelection = activeControlFolders.HideSelection;
				activeControlFolders.HideSelection = true;
				activeControlFolders = activatedControlFolders;
				activeControlFolders.HideSelection = prevHideSelection;
				activatedControlFolders.Focus();
			}
		}

		/// <summary>
		/// Only a Yes answer hides the global tree and stores ShowGlobalFolders as false.
		/// </summary>
		private void controlMailUserFolders_HideMe(object sender, EventArgs e) {
			if( RenriVel.Common.UI.MessageBox.Show(
                base.ParentForm,
                RenriVel.Resources.UI.Controls_base.DisablingLastGlobalFolder,
                RenriVel.Resources.UI.Controls_base.DisablingLastGlobalFolderCaption,
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question,
                MessageBoxDefaultButton.Button1
            ) == DialogResult.Yes) {
				ShowGlobalFolders = false;
				Program.Settings.SetValue<bool>("ShowGlobalFolders", false);
			}
		}

		/// <summary>
		/// Records, before the nodes change, whether the global tree should grow to fit them
		/// afterwards. That is true only when it is loaded, its first node is expanded and it has
		/// no horizontal scrollbar.
		/// </summary>
		private void controlMailUserFolders_NodesChanging(object sender, EventArgs e) {
			resizeUserFolders = controlMailUserFolders.TreeView.Nodes.Count > 0 && controlMailUserFolders.TreeView.Nodes[0].IsExpanded && !controlMailUserFolders.HorizontalScroll.Visible && loaded;
		}

		private void controlMailUserFolders_NodesChanged(object sender, EventArgs e) {
			if (resizeUserFolders) {
				// Uses the same PreferredHeight + 3 as the default in loadSplitterPosition.
				safeSetSplitterPosition(controlMailUserFolders.PreferredHeight + 3);
				saveSplitterPosition();
			}
		}
		/// <summary>
		/// The flag blocks recursion while the tree shrinks. The global selection is cleared
		/// without raising an event, and then the account tree is activated and its folder is
		/// reported exactly once.
		/// </summary>
		private void TreeView_NodeCollapsed(object sender, TreeNodeEventArgs e) {
			if (e.Node == controlMailUserFolders.RootNode && !nodeCollapseChanging) {
				nodeCollapseChanging = true;
				controlMailUserFolders.Height = splitter.MinSize;
				Program.Settings.SetValue<bool>("GlobalFoldersCollapsed", true);
				suppressFolderChangeEvent = true;		
				controlMailUserFolders.SelectedFolder = null;
				suppressFolderChangeEvent = false;
				activateControlFolders(controlMailFolders);
				controlMailFolders.Focus();
				OnFolderChange(new FolderChangeEventArgs(controlMailFolders.SelectedFolder, false));
				nodeCollapseChanging = false;
			}
		}

		/// <summary>
		/// The flag matters because loadSplitterPosition calls RootNode.Expand through
		/// safeSetSplitterPosition.
		/// </summary>
		private void TreeView_NodeExpanded(object sender, TreeNodeEventArgs e) {
			if (e.Node == controlMailUserFolders.RootNode && !nodeCollapseChanging) {
				nodeCollapseChanging = true;
				Program.Settings.SetValue<bool>("GlobalFoldersCollapsed", false);				
				loadSplitterPosition();
				nodeCollapseChanging = false;
			}
		}

		/// <summary>
		/// For example, with a tree height of 200 and the last visible node ending at 190, the
		/// stored offset is 10.
		/// </summary>
		private void DisplaySettingsManager_TouchInputEnabledChanging(object sender, EventArgs e) {
			if (controlMailUserFolders.RootNode.IsExpanded) {
				lastVisibleTreeNode = controlMailUserFolders.TreeView.GetNodeAtPoint(new Point(0, controlMailUserFolders.TreeView.Height));
				lastVisibleTreeNodeOffset = (lastVisibleTreeNode != null) ? controlMailUserFolders.TreeView.Height - lastVisibleTreeNode.Bounds.Bottom : 0;
			}
		}

		/// <summary>
		/// When the tree has no vertical scrollbar, the splitter is fitted to the bottom of the
		/// root's last child. Otherwise the remembered node is kept at its old distance from the
		/// bottom.
		/// </summary>
		private void TreeView_NodePaddingChanged(object sender, EventArgs e) {
			if (controlMailUserFolders.TreeView.Nodes.Count > 0) {
				splitter.MinSize = controlMailUserFolders.TreeView.Nodes[0].Bounds.Height;

				if (controlMailUserFolders.RootNode.IsExpanded) {
					if (!controlMailUserFolders.TreeView.VScrollVisible) {
						TreeNode height = controlMailUserFolders.RootNode.LastNode;
						if (height != null)
							splitter.SplitPosition = height.Bounds.Bottom;
					} else if (lastVisibleTreeNode != null) {
						splitter.SplitPosition = lastVisibleTreeNode.Bounds.Bottom + lastVisibleTreeNodeOffset;
					}
				} else {
					controlMailUserFolders.Height = splitter.MinSize;
				}
			}
		}

		/// <summary>
		/// A new row height can leave an expanded tree shorter than two rows, so the tree is grown
		/// to CollapseBoundary and that height is saved.
		/// </summary>
		private void TreeView_NodePreferredHeightChanged(object sender, EventArgs e) {
            updateSplitterMinSize();

			if (controlMailUserFolders.RootNode.IsExpanded && controlMailUserFolders.Height < CollapseBoundary) {
				safeSetSplitterPosition(CollapseBoundary);
				saveSplitterPosition();
			}
		}

		/// <summary>
		/// A missing setting reads as -1. Any value below CollapseBoundary, such as 25 when the
		/// boundary is 40, is replaced by the tree's preferred height.
		/// </summary>
		private void loadSplitterPosition() {
            if (controlMailUserFolders.TreeView.Nodes.Count == 0)
                return;
			int position = Program.Settings.GetValue<int>(string.Format("{0}_SplitterPosition", Name), -1);
            if (position < CollapseBoundary)
                position = UserFolders.PreferredHeight + 3;
			safeSetSplitterPosition(position);
		}

		private void saveSplitterPosition() {
			// Saving happens only while splitterUpdating is zero.
			if (splitterUpdating == 0)
				Program.Settings.SetValue<int>(string.Format("{0}_SplitterPosition", Name), controlMailUserFolders.Height);
		}

		/// <summary>
		/// The position is clamped between MinSize and Height minus MinExtra. For example, with
		/// Height 500, MinExtra 100 and MinSize 20, a request of 450 gives 400. If the panel is too
		/// small for that range, nothing changes.
		/// </summary>
		private void safeSetSplitterPosition(int position) {
			int min = splitter.MinSize;
			int max = Height - splitter.MinExtra;

            if (max < min)
                return;

			controlMailUserFolders.Height = Math.Max(min, Math.Min(max, position));
            controlMailUserFolders.RootNode.Expand();
		}

		private void TreeView_ScrollbarVisibilityChanged(object sender, EventArgs e) {
			setTreeViewRightMargin();
		}

		/// <summary>
		/// When exactly one tree shows a full-width vertical scrollbar, the other tree gets a right
		/// margin equal to that scrollbar's width, so their node infoboxes line up. With slim
		/// scrollbars, or when both trees match, both margins are zero.
		/// </summary>
		private void setTreeViewRightMargin() {
            if (controlMailFolders.IsDisposed || controlMailUserFolders.IsDisposed)
                return;

			if (!controlMailFolders.TreeView.VScrollbarIsSlim) {									
				if (controlMailFolders.TreeView.VScrollVisible == controlMailUserFolders.TreeView.VScrollVisible)
					controlMailFolders.NodeInfoboxRightMargin = controlMailUserFolders.NodeInfoboxRightMargin = 0;
				else if (controlMailFolders.TreeView.VScrollVisible) {
					controlMailFolders.NodeInfoboxRightMargin = 0;
					controlMailUserFolders.NodeInfoboxRightMargin = controlMailFolders.TreeView.VScrollbarSize.Width;
				} else if (controlMailUserFolders.TreeView.VScrollVisible) {
					controlMailFolders.NodeInfoboxRightMargin = controlMailUserFolders.TreeView.VScrollbarSize.Width;
					controlMailUserFolders.NodeInfoboxRightMargin = 0;
				}
			} else
				controlMailFolders.NodeInfoboxRightMargin = controlMailUserFolders.NodeInfoboxRightMargin = 0;
		}

		/// <summary>
		/// MinSize is one root row, so a collapsed global tree still shows its root.
		/// </summary>
		private void updateSplitterMinSize() {
            if (controlMailUserFolders.TreeView.Nodes.Count > 0) {
                splitter.MinSize = controlMailUserFolders.TreeView.Nodes[0].Bounds.Height;
            }
		}

		#region Component Designer generated code

		private System.ComponentModel.IContainer components = null;

		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(controlMailCompositePanel));
			this.controlMailFolders = new controlMailFolders();
			this.splitter = new RenriVel.Common.UI.Controls.SplitterEx.TransparentSplitter();
			this.controlMailUserFolders = new controlMailUserFolders();
			this.SuspendLayout();
			// 
			// controlMailFolders
			// 
			this.controlMailFolders.AllowDragDrop = true;
			this.controlMailFolders.CheckSubfolders = false;
			resources.ApplyResources(this.controlMailFolders, "controlMailFolders");
			this.controlMailFolders.HideSelection = true;
			this.controlMailFolders.Name = "controlMailFolders";
			this.controlMailFolders.SelectableAccountFolders = false;
			this.controlMailFolders.SelectedFolder = null;
			this.controlMailFolders.ShowCheckboxes = false;
			this.controlMailFolders.ShowContextMenu = false;
			this.controlMailFolders.ShowSearchFolders = false;
			this.controlMailFolders.FolderSelect += new EventHandler<FolderChangeEventArgs>(this.controlFolders_FolderSelect);
			this.controlMailFolders.FoldersReset += new EventHandler<EventArgs>(this.controlFolders_FolderReset);
			this.controlMailFolders.Enter += new EventHandler(this.controlFolders_Enter);
			// 
			// splitter
			// 
			this.splitter.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.splitter, "splitter");
			this.splitter.Name = "splitter";
			this.splitter.TabStop = false;
			this.splitter.SplitterMoved += new SplitterEventHandler(this.splitter_SplitterMoved);
			this.splitter.SplitterMoving += new SplitterEventHandler(this.splitter_SplitterMoving);
			// 
			// controlMailUserFolders
			// 
			this.controlMailUserFolders.AllowDragDrop = true;
			this.controlMailUserFolders.AllowDrop = true;
			this.controlMailUserFolders.CheckSubfolders = false;
			resources.ApplyResources(this.controlMailUserFolders, "controlMailUserFolders");
			this.controlMailUserFolders.HideSelection = true;
			this.controlMailUserFolders.Name = "controlMailUserFolders";
			this.controlMailUserFolders.SelectableAccountFolders = false;
			this.controlMailUserFolders.SelectedFolder = null;
			this.controlMailUserFolders.ShowCheckboxes = false;
			this.controlMailUserFolders.ShowContextMenu = false;
			this.controlMailUserFolders.ShowSearchFolders = true;
			this.controlMailUserFolders.HideMe += new EventHandler<EventArgs>(this.controlMailUserFolders_HideMe);
			this.controlMailUserFolders.NodesChanging += new EventHandler<EventArgs>(this.controlMailUserFolders_NodesChanging);
			this.controlMailUserFolders.NodesChanged += new EventHandler<EventArgs>(this.controlMailUserFolders_NodesChanged);
			this.controlMailUserFolders.FolderSelect += new EventHandler<FolderChangeEventArgs>(this.controlFolders_FolderSelect);
			this.controlMailUserFolders.FoldersReset += new EventHandler<EventArgs>(this.controlFolders_FolderReset);
			this.controlMailUserFolders.Enter += new EventHandler(this.controlFolders_Enter);
			// 
			// controlMailCompositePanel
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.controlMailFolders);
			this.Controls.Add(this.splitter);
			this.Controls.Add(this.controlMailUserFolders);
			this.Name = "controlMailCompositePanel";
			this.ResumeLayout(false);
		}

		#endregion
    }
}
