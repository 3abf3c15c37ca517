/*
 * Maintains a lazily loaded folder tree. A node whose children are not yet loaded holds a
 * placeholder child and has `hasDummyChildren` set; the real subfolder nodes replace it on demand.
 * `folderToNode` maps folders to their nodes, and lookups that miss it fall back to the nearest
 * displayed ancestor, populating it first. Storage add, remove and property-change events are
 * queued onto the tree view, and then nodes are added, removed, renamed or resorted. Selection and
 * check events pass through the `suppressFolderCheckSelect` counter, while click handling covers
 * warning icons, Ctrl/Shift checkbox ranges and redirecting clicks on account folders.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Media;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlTreeView;
using RenriVel.Common.UI.TaskDialog;
using RenriVel.Resources.UI;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.UI.Forms;
using RenriVel.Utils;
using MessageBox = RenriVel.Common.UI.MessageBox;
using TreeNode = RenriVel.Common.UI.Controls.ControlTreeView.TreeNode;
using TreeViewCancelEventArgs = RenriVel.Common.UI.Controls.ControlTreeView.TreeViewCancelEventArgs;

namespace RenriVel.UI.Controls
{
	public partial class controlFolders : Common.UI.Controls.AutomationViewUserControl
	{
		protected virtual bool ShouldTraverseSubfolders(Folder folder)
		{
			// Subfolders are traversed when no type filter is active, or when the folder's account
			// supports the default folder type; `NewFolderEvent` uses this to decide whether to
			// look below a folder that is not itself displayed.
			return !filterFolderType || folder.Account.SupportsItemType(defaultFolderType);
		}

		protected virtual bool ShouldHide(Folder folder)
		{
			// Only the `Hidden` visibility value hides a folder; every other value keeps it.
			if (folder.Visibility == FolderVisibility.Hidden)
				return true;
			return false;
		}

		/// <summary>
		/// Empty hook for derived controls; `folder_PropertyChanged` calls it after the node's icon
		/// and text have been refreshed.
		/// </summary>
		protected virtual void SpecializeFolderNode(FolderTreeNode folderNode)
		{
		}

		void PopulateNode(FolderTreeNode node)
		{
			// The flag is cleared before rebuilding, so a second call finds it false and does
			// nothing; the children are therefore built only once per placeholder.
			if (node.hasDummyChildren)
			{
				node.hasDummyChildren = false;
				// Drops the placeholder node so only real subfolder nodes remain.
				node.Nodes.Clear();

				foreach (var childFolder in node.Folder.Subfolders)
					AddNodeSubfolder(node, childFolder, false);

				// Runs after the children are added because the number of nodes has just changed.
				hideCheckboxIfOnlyOneNodePresent();
			}
		}

		/// <summary>
		/// Unlike `PopulateNode`, this adds children even when the node had no placeholder and then
		/// descends into the whole subtree.
		/// </summary>
		void PopulateNodeRecursive(FolderTreeNode node)
		{
			if (node.hasDummyChildren)
			{
				node.hasDummyChildren = false;
				node.Nodes.Clear();
			}

			foreach (var childFolder in node.Folder.Subfolders)
			{
				AddNodeSubfolder(node, childFolder, false);
				FolderTreeNode childNode;
				// Recurses only into children that ended up in `folderToNode`; a child that got no
				// node there is not descended.
				if (folderToNode.TryGetValue(childFolder, out childNode))
					PopulateNodeRecursive(childNode);
			}

			hideCheckboxIfOnlyOneNodePresent();
		}

		/// <summary>
		/// Walks up past ancestors that are not displayed. For example, with A (shown) &gt; B (not
		/// shown) &gt; C, the result for C is A. Null means no displayed ancestor, i.e. the folder
		/// belongs at the root.
		/// </summary>
		Folder FindNearestParent(Folder folder)
		{
			var parentFolder = folder.ParentFolder;
			while (parentFolder != null && !ShouldDisplayFolder(parentFolder))
				parentFolder = parentFolder.ParentFolder;
			return parentFolder;
		}

		/// <summary>
		/// Same upward walk as `FindNearestParent`, but maps the ancestor to its node through
		/// `FindFolderNode`, which may itself climb further and populate nodes.
		/// </summary>
		FolderTreeNode FindNearestParentNode(Folder folder)
		{
			var parentFolder = folder.ParentFolder;
			while (parentFolder != null && !ShouldDisplayFolder(parentFolder))
				parentFolder = parentFolder.ParentFolder;

			if (parentFolder == null)
				return null;

			return FindFolderNode(parentFolder);
		}

		/// <summary>
		/// On a map miss, gets the nearest displayed ancestor's node, populates it, then scans its
		/// direct children. Because `FindNearestParentNode` calls back into this method, a chain of
		/// unloaded ancestors is populated from the top down. Returns null if the folder is still
		/// not found.
		/// </summary>
		protected FolderTreeNode FindFolderNode(Folder folder)
		{
			FolderTreeNode node;
			if (folderToNode.TryGetValue(folder, out node))
				return node;

			node = FindNearestParentNode(folder);
			if (node != null)
			{
				PopulateNode(node);
				foreach (TreeNode childNode in node.Nodes)
				{
					var childFolderNode = childNode as FolderTreeNode;
					if (childFolderNode != null && childFolderNode.Folder == folder)
						return childFolderNode;

					// Children grouped under a more/less node are searched one level deeper.
					var moreLessNode = childNode as MoreLessTreeNode;
					if (moreLessNode != null)
						foreach (FolderTreeNode moreLessChildNode in moreLessNode.Nodes)
							if (moreLessChildNode.Folder == folder)
								return moreLessChildNode;
				}
			}

			return null;
		}

		/// <summary>
		/// For telemetry: describe the node under the point clicked
		/// </summary>
		public virtual string TelemetryGetPointDescription(Point point)
		{
			var node = treeView.GetNodeAtPoint(point);
			if (node == null)
				return "NoNode";
			var folderNode = node as FolderTreeNode;
			// A folder with Oid 0 is classified before the account check; otherwise the folder's
			// account is compared with the search-folder account.
			if (folderNode?.Folder != null)
			{
				if (folderNode.Folder.Oid == 0)
				{
					return "UnknownVirtualFolder";
				}

				return Program.AccountManager.SearchFolderAccount.Equals(folderNode.Folder.Account) ?
					"UserSearchFolder"
					: "UserFolder";
			}
			return "NodeWithoutFolder";
		}

		protected virtual void DeleteFolder(Folder folder)
		{
			var td = new TaskDialog();

			// The folder is first resolved to its physical folder and then to the substitute for
			// the default type; if either step yields null, nothing is deleted and no dialog
			// appears.
			folder = GetPhysicalFolder(folder);

			if (folder != null)
				folder = folder.GetSubstituteFolder(defaultFolderType);

			if (folder != null)
			{
				// Folders with query text and folders are deleted directly, with no mixed-type
				// warning and no move to the trash.
				if (folder.QueryTextAndFolders != null)
				{
					td.Content = string.Format(Controls_base.AreYouSureYouWantToDelete, folder.DisplayName);
					td.MainIcon = MessageBoxIcon.Question;
					// The prompt appears only while the `AskBeforeDeletingFolder` setting is true
					// (true by default). The setting is written only after Yes, storing false when
					// "don't ask again" was ticked.
					if (Program.Settings.GetValue("AskBeforeDeletingFolder", true))
					{
						td.WindowTitle = Controls_base.DeleteFolder;
						td.CommonButtons = TaskDialogCommonButtons.Yes | TaskDialogCommonButtons.No;
						td.DefaultButton = (int)DialogResult.Yes;
						td.VerificationFlagChecked = false;
						td.VerificationText = Controls_base.DontAskMeAgain;
						if (td.Show() != (int)DialogResult.Yes)
							return;
						Program.Settings.SetValue("AskBeforeDeletingFolder", !td.VerificationFlagChecked);
					}

					// An `OperationException` is reported to the user whether it is thrown
					// directly or wrapped in a `TargetInvocationException`; any other wrapped
					// exception is rethrown.
					try
					{
						folder.Delete();
					}
					catch (System.Reflection.TargetInvocationException ex)
					{
						var operationException = ex.InnerException as RenriVel.Storage.Application.OperationException;
						if (operationException != null)
						{
							MessageBox.Show(string.Format(Controls_base.DeletingTheFolderFailed, operationException.Message), Controls_base.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
						else
						{
							throw;
						}
					}
					catch (RenriVel.Storage.Application.OperationException ex)
					{
						MessageBox.Show(string.Format(Controls_base.DeletingTheFolderFailed, ex.Message), Controls_base.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
				else
				{
					// Read at delete time: holding Shift makes message folders skip the trash and
					// be deleted outright.
					bool hardDelete = (Control.ModifierKeys & Keys.Shift) != 0;

					// Combines the folder's own type with the types of all its descendants.
					var allTypes = folder.Type | GetAllSubfoldersTypes(folder);
					// The `Storage` bit is masked out before counting. For example,
					// `Message|Contact` gives 2 bits and shows the warning listing both, while
					// `Message|Storage` gives 1 bit and shows the plain question.
					if (((uint)(allTypes & (~FolderType.Storage))).BitCount() > 1)
					{
						var sb = new StringBuilder();
						if ((allTypes & FolderType.Contact) != 0)
							sb.Append(Controls_base.contacts);
						if ((allTypes & FolderType.Appointment) != 0)
							sb.Append(Controls_base.events);
						if ((allTypes & FolderType.Task) != 0)
							sb.Append(Controls_base.tasks);
						if ((allTypes & FolderType.Message) != 0)
							sb.Append(Controls_base.emails);
						sb.Remove(sb.Length - 2, 2); // remove ", " on the end
						td.Content = string.Format(Controls_base.TheFolderYouAreAboutToDelete, folder.DisplayName, sb.ToString());
						td.MainIcon = MessageBoxIcon.Warning;
					}
					else
					{
						td.Content = string.Format(Controls_base.AreYouSureYouWantToDelete, folder.DisplayName);
						td.MainIcon = MessageBoxIcon.Question;
					}
					if (Program.Settings.GetValue("AskBeforeDeletingFolder", true))
					{
						td.WindowTitle = Controls_base.DeleteFolder;
						td.CommonButtons = TaskDialogCommonButtons.Yes | TaskDialogCommonButtons.No;
						td.DefaultButton = (int)DialogResult.Yes;
						td.VerificationFlagChecked = false;
						td.VerificationText = Controls_base.DontAskMeAgain;
						if (td.Show() != (int)DialogResult.Yes)
							return;
						Program.Settings.SetValue("AskBeforeDeletingFolder", !td.VerificationFlagChecked);
					}

					try
					{
						// Message folders without Shift are moved to the trash inside a
						// long-operation form that supplies a cancellation token; every other case
						// calls `Delete`.
						if (folder.Type.HasFlag(FolderType.Message) && !hardDelete)
							FormLongOperation.InitOperation(Resources.UI.Forms.MovingItems,
								cancellationToken
									=> { folder.MoveFolderToTrash(cancellationToken: cancellationToken); });
						else
							folder.Delete();
					}
					catch (System.Reflection.TargetInvocationException ex)
					{
						var operationException = ex.InnerException as RenriVel.Storage.Application.OperationException;
						if (operationException != null)
						{
							MessageBox.Show(string.Format(Controls_base.DeletingTheFolderFailed, operationException.Message), Controls_base.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
						else
						{
							throw;
						}
					}
					catch (RenriVel.Storage.Application.OperationException ex)
					{
						MessageBox.Show(string.Format(Controls_base.DeletingTheFolderFailed, ex.Message), Controls_base.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
			}
		}

		/// <summary>
		/// Returns the OR of the types of all descendants, excluding the folder itself; a folder
		/// without subfolders yields 0.
		/// </summary>
		protected FolderType GetAllSubfoldersTypes(Folder folder)
		{
			var type = (FolderType)0;
			foreach (Folder f in folder.Subfolders)
			{
				type |= f.Type | GetAllSubfoldersTypes(f);
			}
			return type;
		}

		protected virtual void CreateFolder(Folder parentFolder)
		{
			// A null parent does nothing, so no dialog opens.
			if (parentFolder != null)
				formNewFolder.Show(ParentForm, parentFolder);
		}

		public void EnsureVisible()
		{
			if (treeView.SelectedNode != null)
				treeView.SelectedNode.EnsureVisible();
		}

		/// <summary>
		/// The first pass accepts only special folder nodes; the second also accepts
		/// `DummyFolderTreeNode`. Roots are tried in order and the first success ends the search.
		/// </summary>
		public virtual void SelectDefaultFolder()
		{
			foreach (TreeNode node in RootCollection)
				if (trySelectNode(node, true))
					return;

			foreach (TreeNode node in RootCollection)
				if (trySelectNode(node, false))
					return;
		}

		protected bool trySelectNode(TreeNode node, bool folderOnly)
		{
			var folderNode = node as FolderTreeNode;
			if (folderNode != null)
			{
				var folder = folderNode.Folder;
				// Any special folder except conversation history counts as a default target.
				if (folder.SpecialType != SpecialFolderType.None && folder.SpecialType != SpecialFolderType.ConversationHistory)
				{
					treeView.SelectedNode = node;
					return true;
				}
				else if (node.IsExpanded && !folderNode.hasDummyChildren)
				{
					// Only expanded nodes whose children are already loaded are searched, so
					// choosing a default never triggers lazy population.
					foreach (TreeNode child in node.Nodes)
					{
						if (trySelectNode(child, folderOnly))
							return true;
					}
				}
			}
			else if (!folderOnly && node is DummyFolderTreeNode)
			{
				treeView.SelectedNode = node;
				return true;
			}
			else
			{
				// Non-folder nodes are descended regardless of their expanded state.
				foreach (TreeNode child in node.Nodes)
				{
					if (trySelectNode(child, folderOnly))
						return true;
				}
			}

			return false;
		}

		public void ExpandToNode(TreeNode node)
		{
			// Expands every ancestor of the node, but not the node itself.
			treeView.SuspendLayout();
			while (node.Parent != null)
			{
				node.Parent.Expand();
				node = node.Parent;
			}
			treeView.ResumeLayout();
		}

		public void ExpandToFolder(Storage.Application.Folder folder)
		{
			FolderTreeNode node;
			// Acts only on folders already in the map; unlike `FindFolderNode`, this does not
			// populate nodes to find one.
			if (folderToNode.TryGetValue(folder, out node))
				ExpandToNode(node);
		}

		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter(e);
			if (treeView.SelectedNode == null && RootCollection.Count > 0)
			{
				// Posting defers the default selection until after the current enter handling.
				// Inside the callback the selection is checked again, since it may have been set
				// in the meantime. A single root is expanded first because `trySelectNode`
				// searches only expanded nodes.
				SynchronizationContext.Current.Post((a) =>
				{
					if (treeView.SelectedNode == null)
					{
						if (treeView.Nodes.Count == 1)
							treeView.Nodes[0].Expand();
						SelectDefaultFolder();
					}
				}, null);
			}
		}

		protected void BeginSupressFolderCheckSelect()
		{
			// A counter rather than a flag, so nested begin/end pairs work; selection and check
			// events resume only when it returns to zero.
			++suppressFolderCheckSelect;
		}

		protected void EndSupressFolderCheckSelect()
		{
			--suppressFolderCheckSelect;
		}

		protected virtual void OnFolderSelectingChanged(bool selectedByMouse)
		{
			// Raised only when the control is not being disposed, suppression is off and there is
			// a subscriber.
			if (!this.Disposing && !IsDisposed && suppressFolderCheckSelect == 0 && FolderSelecting != null)
			{
				// Placeholder, more/less and empty selections are reported as no folder and not
				// checked.
				if (treeView.SelectedNode == null || treeView.SelectedNode is DummyFolderTreeNode ||  treeView.SelectedNode is MoreLessTreeNode)
				{
					OnFolderSelecting(new UI.FolderChangeEventArgs(null, false, selectedByMouse));
				}
				else
				{
					OnFolderSelecting(new UI.FolderChangeEventArgs((treeView.SelectedNode as FolderTreeNode).Folder, treeView.SelectedNode.Checked, selectedByMouse));
				}
			}
		}

		protected virtual void OnFolderSelectChanged(bool selectedByMouse, ref bool focusAfterSelect)
		{
			if (!this.Disposing && !IsDisposed && suppressFolderCheckSelect == 0 && FolderSelect != null)
			{
				if (treeView.SelectedNode == null || treeView.SelectedNode is DummyFolderTreeNode ||  treeView.SelectedNode is MoreLessTreeNode)
				{
					OnFolderSelect(new UI.FolderChangeEventArgs(null, false, selectedByMouse));
				}
				else if (!(treeView.SelectedNode is FolderTreeNode) || (treeView.SelectedNode as FolderTreeNode).Folder.IsGhost)
				{
					// Selecting a ghost folder clears the selection instead of raising
					// `FolderSelect`.
					treeView.SelectedNode = null;
				}
				else
				{
					// Handlers may change `FocusAfterSelect`; the value is copied back through the
					// `ref` parameter to the caller.
					var args = new UI.FolderChangeEventArgs((treeView.SelectedNode as FolderTreeNode).Folder, treeView.SelectedNode.Checked, selectedByMouse, focusAfterSelect);
					OnFolderSelect(args);
					focusAfterSelect = args.FocusAfterSelect;
				}
			}
		}

		protected virtual void OnFolderSelecting(UI.FolderChangeEventArgs e)
		{
			FolderSelecting?.Invoke(this, e);
		}

		protected virtual void OnFolderSelect(UI.FolderChangeEventArgs e)
		{
			FolderSelect?.Invoke(this, e);
		}

		protected virtual void OnFolderCheck(UI.FolderChangeEventArgs args)
		{
			// Check notifications obey the same suppression counter as selection.
			if (suppressFolderCheckSelect == 0)
				FolderCheck?.Invoke(this, args);
		}

		protected virtual void OnFoldersReset()
		{
			FoldersReset?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Several nodes can share one category name, so each name maps to a list, created on first
		/// use.
		/// </summary>
		void AddCategoryNameToNode(string categoryName, CategorySpecialFolderTreeNode categoryNode)
		{
			List<CategorySpecialFolderTreeNode> nodes;
			if (!categoryNameToNode.TryGetValue(categoryName, out nodes))
				categoryNameToNode[categoryName] = nodes = new List<CategorySpecialFolderTreeNode>();
			nodes.Add(categoryNode);
		}

		void RemoveCategoryNameToNode(string categoryName, CategorySpecialFolderTreeNode categoryNode)
		{
			List<CategorySpecialFolderTreeNode> nodes;
			if (categoryNameToNode.TryGetValue(categoryName, out nodes))
			{
				nodes.Remove(categoryNode);
				// Empty lists are removed, so the map only holds names that still have nodes.
				if (nodes.Count == 0)
					categoryNameToNode.Remove(categoryName);
			}
		}

		protected virtual void NewFolderEvent(object sender, FolderEventArgs e)
		{
			Folder parentFolder = null;

			if (ShouldDisplayFolder(e.Folder))
			{
				treeView.BeginUpdate();
				try
				{
					var folder = e.Folder;
					Folder lastFolder;
					FolderTreeNode node;
					// Each pass climbs from the new folder to the closest displayed ancestor that
					// has a node and acts on the folder just below it (`lastFolder`). Example: A
					// has an expanded node, and B and then C are new below it. If
					// `AddNodeSubfolder` registers each added node, pass one adds B under A, pass
					// two adds C under B, and pass three finds C and stops.
					while (true)
					{
						folder = e.Folder;
						lastFolder = null;
						node = null;
						while (folder != null && !folderToNode.TryGetValue(folder, out node))
						{
							lastFolder = folder;
							folder = FindNearestParent(folder);
						}
						// Null here means the new folder already has a node.
						if (lastFolder == null)
							break;
						else if (folder == null)
						{
							// No displayed ancestor has a node, so the folder becomes a top-level
							// node; storage folders with an account have their path recorded for
							// expansion.
							if ((lastFolder.Type & FolderType.Storage) != 0 && lastFolder.Account != null)
								expandPaths.Add(lastFolder.Path);
							AddNodeSubfolder(null, lastFolder, false);
							break;
						}
						else if (node.Nodes.Count == 0 && !node.IsExpanded)
						{
							// A collapsed parent with no children gets a placeholder, so it shows
							// an expander and loads its real children later in `PopulateNode`. A
							// parent that already has a placeholder is likewise left to load
							// later.
							var dummyNode = new TreeNode() { Tag = "dummy" };
							node.hasDummyChildren = true;
							node.Nodes.Add(dummyNode);
							break;
						}
						else if (node.hasDummyChildren)
							break;
						else
							AddNodeSubfolder(node, lastFolder, false);
					}

					parentFolder = FindNearestParent(e.Folder);
					// If the new folder's displayed parent has a recorded path, its node is
					// expanded so the new child is visible.
					if (parentFolder != null && expandPaths.Contains(parentFolder.Path))
					{
						if (folderToNode.TryGetValue(parentFolder, out FolderTreeNode parentNode))
							parentNode.Expand();
					}
					FolderAdded?.Invoke(this, e);
				}
				finally
				{
					treeView.EndUpdate();
				}
			}
			else if (!e.Folder.dataObject.Flags.HasFlag(StorageDataObject.Flag.NotLoaded) && ShouldTraverseSubfolders(e.Folder))
			{
				// A folder that is not displayed but is loaded and traversable has each subfolder
				// processed as if newly added, so its displayed descendants still appear.
				foreach (var subfolder in e.Folder.Subfolders)
					NewFolderEvent(this, new FolderEventArgs(subfolder));
			}
		}

		protected virtual void RemoveFolderEvent(object sender, FolderEventArgs e)
		{
			FolderTreeNode node;
			// Folders without a node are ignored.
			if (!folderToNode.TryGetValue(e.Folder, out node))
				return;

			UnloadFolderNodes(new[] { node });
		}

		private void UnloadFolderNodes(IEnumerable<FolderTreeNode> nodes)
		{
			treeView.BeginUpdate();
			foreach (var node in nodes)
			{
				var n = node;
				// After a node is removed, its parent is removed too if that parent is not
				// displayed and now has no children; this repeats upward. For example, removing
				// the only shown child under a hidden folder also removes the hidden folder's
				// node.
				while (true)
				{
					var parentNode = n.Parent as FolderTreeNode;
					RemoveNode(n);
					if (parentNode != null && !ShouldDisplayFolder(parentNode.Folder) && parentNode.Nodes.Count == 0)
						n = parentNode;
					else
						break;
				}
			}
			treeView.EndUpdate();
		}

		protected virtual void folder_NewFolder(object sender, FolderEventArgs e)
		{
			// The handler is queued to the tree view via `SafeBeginInvoke`, so tree changes run
			// later on the control's thread rather than inside the raising call.
			if (e.Folder != null)
				this.treeView.SafeBeginInvoke((MethodInvoker)delegate { NewFolderEvent(sender, e); });
		}

		protected virtual void folder_RemoveFolder(object sender, FolderEventArgs e)
		{
			if (e.Folder != null)
				this.treeView.SafeBeginInvoke((MethodInvoker)delegate { RemoveFolderEvent(sender, e); });
		}

		protected void folder_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			this.treeView.SafeBeginInvoke((MethodInvoker)delegate
			{
				// A parent change is handled as a removal followed by a re-add, which moves the
				// node under its new parent.
				if (e.PropertyName == "parentFolderId")
				{
					RemoveFolderEvent(sender, new FolderEventArgs(sender as Folder));
					NewFolderEvent(sender, new FolderEventArgs(sender as Folder));
				}
				else
				{
					var folder = sender as Folder;

					if (!folderToNode.TryGetValue(folder, out var node))
						return;

					treeView.BeginUpdate();
					node.ResetIcon(this);
					// When the display name changed, a category node is re-keyed in
					// `categoryNameToNode` from its previous name to the new one. The text is then
					// updated and the node resorted; otherwise only a stale text is synchronized.
					if (node.OriginalDisplayName != node.DisplayName)
					{
						var specialNode = node as CategorySpecialFolderTreeNode;
						if (specialNode != null)
						{
							RemoveCategoryNameToNode(specialNode.originalCategoryName, specialNode);
							AddCategoryNameToNode(specialNode.CategoryName, specialNode);
							specialNode.originalCategoryName = specialNode.CategoryName;
						}
						node.OriginalDisplayName = node.Text = node.DisplayName;
						ResortNode(node);
					}
					else if (node.Text != node.DisplayName)
						node.Text = node.DisplayName;
					SpecializeFolderNode(node);
					if (e.PropertyName == nameof(Folder.Visibility)) // If folder visibility is changed
						RefreshVisibility(node);
					treeView.EndUpdate();
				}
			});
		}

		private void treeView_Disposed(object sender, EventArgs e)
		{
			// Nodes are not unloaded in design mode.
			if (!UIUtils.DesignMode)
				UnloadNodes();
		}

		bool IsWarningClick(bool byMouse, TreeViewCancelEventArgs e)
		{
			// A warning click requires a mouse action on a root node of a non-special folder that
			// shows a warning, with the click inside `WarningBounds`.
			var node = e.Node as RootFolderTreeNode;
			if (node != null && byMouse)
				if (node.Folder.SpecialType == SpecialFolderType.None && node.ShowWarning)
				{
					if (node.WarningBounds.Contains(e.Action.MouseArgs.Location))
						return true;
				}

			return false;
		}

		private void treeView_NodeClicked(object sender, TreeViewCancelEventArgs e)
		{
			var node = e.Node as FolderTreeNode;

			if (node != null && IsWarningClick(e.Action.Method == TreeViewActionMethod.Mouse, e))
			{
				//manually download messages
				var root = node as RootFolderTreeNode;
				if (root != null)
				{
					// Two progress updates (0 of 100, then 100 of 100) are fed through the status
					// handler, with fade values set on the root in between. Then a bound mail
					// account receives, or else a synchronizable account synchronizes.
					var status = new StatusUpdate(StatusUpdateType.ProgressUpdate, DateTime.UtcNow, root, root.Folder.Account, "", "", 0, 100);
					Instance_StatusUpdated(null, status);
					root.AnimationFadeIn = 0;
					status = new StatusUpdate(StatusUpdateType.ProgressUpdate, DateTime.UtcNow, root, root.Folder.Account, "", "", 100, 100);
					Instance_StatusUpdated(null, status);
					root.AnimationFadeOut = 10;

					var account = root.Folder.Account.GetBindingAccount<MailAccount>();
					if (account != null)
					{
						account.Receive();
					}
					else
					{
						var syncAccount = root.Folder.Account as ISynchronizableAccount;
						if (syncAccount != null)
							syncAccount.Synchronize();
					}
				}
			}

			if (node != null && treeView.ShowCheckboxes)
			{
				// Only Ctrl alone toggles the clicked node's checkbox; the selection change is
				// cancelled.
				if (Control.ModifierKeys == Keys.Control)
				{
					if (e.Node.ShowCheckbox)
					{
						e.Node.Checked = !e.Node.Checked;
						e.Cancel = true;
					}
				}
				else if (Control.ModifierKeys == Keys.Shift)
				{
					// Shift with a different selected node checks the range between the selected
					// and clicked nodes, walking forward or backward by comparing `Bounds.Top`.
					// Example: if the selected node is above the clicked node, nodes are added
					// downward until the clicked one is reached. Every other checked node is
					// unchecked, and `checkingInternal` is set during these changes.
					if (e.Node != treeView.SelectedNode && treeView.SelectedNode != null)
					{
						var checkedNodes = new List<TreeNode>();
						foreach (TreeNode n in treeView.Nodes)
							getCheckedNodes(n, checkedNodes);

						Rectangle selectedNodeBounds = treeView.SelectedNode.Bounds;
						Rectangle currentNodeBounds = e.Node.Bounds;

						List<TreeNode> nodesToCheck = new List<TreeNode>();
						nodesToCheck.Add(treeView.SelectedNode);

						if (selectedNodeBounds.Top < currentNodeBounds.Top)
						{
							TreeNode nextNode = this.treeView.SelectedNode;

							while ((nextNode = this.treeView.FindNextNodeFrom(nextNode)) != null)
							{
								nodesToCheck.Add(nextNode);
								if (nextNode == e.Node)
									break;
							}
						}
						else if (selectedNodeBounds.Top > currentNodeBounds.Top)
						{
							TreeNode previousNode = this.treeView.SelectedNode;

							while ((previousNode = this.treeView.FindPreviousNodeFrom(previousNode)) != null)
							{
								nodesToCheck.Add(previousNode);
								if (previousNode == e.Node)
									break;
							}
						}
						checkingInternal = true;
						foreach (TreeNode nodeToCheck in nodesToCheck)
							if (nodeToCheck.ShowCheckbox)
							{
								nodeToCheck.Checked = true;
								checkedNodes.Remove(nodeToCheck);
							}
						foreach (TreeNode uncheck in checkedNodes)
						{
							if (uncheck.ShowCheckbox)
								uncheck.Checked = false;
						}
						checkingInternal = false;
						e.Cancel = true;
					}
				}
			}
		}

		protected virtual void treeView_NodeSelecting(object sender, TreeViewCancelEventArgs e)
		{
			// `selectingNodeByMouse` makes selections made by the nested `trySelectNode` call
			// below count as mouse selections.
			var byMaouse = e.Action.Method == TreeViewActionMethod.Mouse || selectingNodeByMouse;

			if (IsWarningClick(byMaouse, e))
			{
				e.Cancel = true;
				return;
			}
			// When account folders are not selectable, clicking a non-special folder without a
			// checkbox expands it and moves the selection to its first special descendant; the
			// original selection is cancelled.
			if (!selectableAccountFolders && (byMaouse || removingNode))
			{
				var node = e.Node as FolderTreeNode;
				var dummy = e.Node as DummyFolderTreeNode;

				if (node != null || dummy != null)
				{
					if (node != null)
					{
						if (node.Folder.SpecialType != SpecialFolderType.None && node.Folder.SpecialType != SpecialFolderType.ConversationHistory)
							return;
						if (node.ShowCheckbox || hiddenCheckboxNode == node)
							return;
					}
					if (dummy != null && dummy.ShowCheckbox)
						return;

					if (!e.Node.IsExpanded && e.Node.Nodes.Count > 0)
						e.Node.Expand();

					// Set only around `trySelectNode`, so a `NodeSelecting` raised while it sets
					// the selection sees the mouse origin; it is reset immediately afterwards.
					selectingNodeByMouse = byMaouse;
					if (e.Node.Nodes.Count > 0)
					{
						trySelectNode(e.Node, true);
						treeView.EnsureVisible();
					}
					selectingNodeByMouse = false;

					e.Cancel = true;
				}
			}
		}
	}
}
