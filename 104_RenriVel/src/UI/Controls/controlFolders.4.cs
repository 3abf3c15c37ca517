/*
 * Builds and tears down the folder tree's nodes, handles its context-menu commands and manages
 * custom search-folder nodes under customRootNode. AddNodeSubfolder places folders recursively,
 * creating missing logical ancestors first, and records them in folderToNode. RemoveNode undoes
 * this depth first, clearing folderToNode, categoryNameToNode, accountToRootNode, expandPaths and
 * checkedPaths before detaching each node. The menu handlers act on contextMenuFolder or
 * contextMenuNode. Long-running work goes through FormLongOperation or
 * Program.LongOperationService, and tree updates from that work are marshalled back with
 * SafeInvoke or SafeBeginInvoke.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.TaskDialog;
using RenriVel.Filters.UserRules;
using RenriVel.HtmlConversion;
using RenriVel.Protocols.Exchange;
using RenriVel.Resources.UI;
using RenriVel.Schedule;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application.Schedule;
using RenriVel.Storage.Query;
using RenriVel.Storage.Views;
using RenriVel.UI.Forms;
using RenriVel.HtmlOperations;
using RenriVel.Storage.Mail.Data;
using FolderType = RenriVel.Storage.Application.FolderType;
using TreeNode = RenriVel.Common.UI.Controls.ControlTreeView.TreeNode;
using TreeNodeCollection = RenriVel.Common.UI.Controls.ControlTreeView.TreeNodeCollection;
using MessageBox = RenriVel.Common.UI.MessageBox;
using FormResources = RenriVel.Resources.UI.Forms;
using RenriVel.UI.Controls.Folders;

namespace RenriVel.UI.Controls
{
	public partial class controlFolders : AutomationViewUserControl
	{
		/// <summary>
		/// Adds a node for subfolder under node, or under RootCollection when no parent can be
		/// found. When missingParentAddition is true the folder is added even if
		/// ShouldDisplayFolder rejects it, so a shown descendant gets a chain of parent nodes. A
		/// folder that is not shown but may be traversed has its subfolders attached to node
		/// itself, one level up.
		/// </summary>
		protected void AddNodeSubfolder(FolderTreeNode node, Folder subfolder, bool missingParentAddition)
		{
			// A folder may already have been added as an ancestor on behalf of a descendant, so a
			// second call for it does nothing.
			if (folderToNode.ContainsKey(subfolder))
			{
				return;
			}

			// Supports addition of items which will be displayed (if they exist) even if their parent doesn't.

			if (ShouldDisplayFolder(subfolder) || missingParentAddition)
			{
				// The logical ancestor decides the real parent, and a passed-in node that does not
				// hold that ancestor is replaced.
				var logicalAncestor = GetLogicalAncestor(subfolder);
				if (logicalAncestor != null)
				{
					if (node == null)
					{
						folderToNode.TryGetValue(logicalAncestor, out node);
					}

					// If the ancestor has no node yet, the recursive call creates it (and its own
					// ancestors in turn) with missingParentAddition set, and the indexer then
					// expects it to be registered in folderToNode.
					if (node == null || !node.Folder.Equals(logicalAncestor))
					{
						AddNodeSubfolder(null, logicalAncestor, true);

						node = folderToNode[logicalAncestor];
					}
				}

				var newNode = CreateNodeForFolder(subfolder, missingParentAddition);
				if (node == null)
				{
					RootCollection.Add(newNode);
				}
				else if (!(node is RootFolderTreeNode) || !ShouldHide(subfolder))
				{
					node.Nodes.Add(newNode);
				}
				else
				{
					// Hidden folders under a root node are gathered into one MoreLessTreeNode kept
					// as the root's last child; it is created for the first hidden folder and
					// reused while it stays last.
					var hiddenNode = node.LastNode as MoreLessTreeNode;
					if (hiddenNode == null)
					{
						node.Nodes.Add(hiddenNode = new MoreLessTreeNode());
					}
					hiddenNode.Nodes.Add(newNode);
				}
				 
				// Only folders whose path is in expandPaths are filled and expanded here. Ancestor
				// nodes added for a descendant are expanded but not filled with their other
				// subfolders.
				if (expandPaths.Contains(subfolder.Path))
				{
					if (!missingParentAddition)
					{
						foreach (var item in subfolder.Subfolders)
						{
							AddNodeSubfolder(newNode, item, false);
						}
					}

					newNode.Expand();
				}
			}
			else if (ShouldTraverseSubfolders(subfolder))
			{
				foreach (var item in subfolder.Subfolders)
				{
					AddNodeSubfolder(node, item, false);
				}
			}

			// The parent is re-expanded after its children are added, through the tree view's
			// SafeInvoke.
			if (node != null && node.Folder != null && expandPaths.Contains(node.Folder.Path))
				treeView.SafeInvoke(new MethodInvoker(() => {node.Expand();}));

			// folderToSelect holds a pending selection; it is cleared once its folder arrives, so
			// the selection is made only once.
			if (subfolder == folderToSelect)
			{
				folderToSelect = null;
				SelectedFolder = subfolder;
			}
		}

		/// <summary>
		/// Removes node and its whole subtree. Children are removed before their parent, so every
		/// descendant is unsubscribed and dropped from the maps. The child walk is skipped when
		/// hasDummyChildren is set.
		/// </summary>
		protected void RemoveNode(FolderTreeNode node)
		{
			if (!node.hasDummyChildren)
			{
				// The list is copied because each RemoveNode call detaches a child from node.Nodes
				// during the loop.
				foreach (var childNode in node.Nodes.ToList())
				{
					var subfolderNode = childNode as FolderTreeNode;
					if (subfolderNode != null)
					{
						RemoveNode(subfolderNode);
					}
					else
					{
						var moreLessNode = childNode as MoreLessTreeNode;
						if (moreLessNode != null)
						{
							// A MoreLess group is emptied through its folder nodes and then
							// removed itself.
							foreach (FolderTreeNode n in moreLessNode.Nodes.ToList())
							{
								RemoveNode(n);
							}
							moreLessNode.Remove();
						}
					}
				}
			}

			// After unsubscribing, property changes of the removed folder no longer reach this
			// control.
			node.Folder.PropertyChanged -= folder_PropertyChanged;

			folderToNode.Remove(node.Folder);

			var categoryName = node.Folder.AssociatedCategoryName;
			if (categoryName != null)
			{
				categoryNameToNode.Remove(categoryName);
			}

			// Account root nodes also own an accountToRootNode entry and a progress indicator.
			var rootNode = node as RootFolderTreeNode;
			if (rootNode != null && node.Folder.Account != null)
			{
				accountToRootNode.Remove(node.Folder.Account);
				HideProgressIndicator(rootNode);
			}

			// Dropping the stored expand and check state means a later re-add starts collapsed and
			// unchecked.
			expandPaths.Remove(node.Folder.Path);
			checkedPaths.Remove(node.Folder.Path);

			if (treeView.SelectedNode == node && ShowCheckboxes)
			{
				// Reset the TreeView.SelectedNode, because it may contain an invalid node. We may want to select something that is still checked if possible.

				var checkedNode = folderToNode.Values.FirstOrDefault(x => x.Checked);
				if (checkedNode != null)
				{
					treeView.SelectedNode = checkedNode;
				}
			}

			// The parent is read before node.Remove(), which detaches the node from it.
			var moreLessTreeNodeParent = node.Parent as MoreLessTreeNode;

			// beforeRemove runs while the node is still attached to the tree.
			beforeRemove(node);

			// ReSharper disable once PossibleNullReferenceException
			removingNode = true;
			node.Remove();
			removingNode = false;

			// A MoreLess group left empty by this removal is removed as well.
			if (moreLessTreeNodeParent != null && moreLessTreeNodeParent.Nodes.Count == 0)
			{
				moreLessTreeNodeParent.Remove();
			}

			// A removal can leave one node, so checkbox hiding is checked again.
			hideCheckboxIfOnlyOneNodePresent();
		}

		/// <summary>
		/// Apply the checkbox to children
		/// </summary>
		private void SwitchSubnodes(TreeNode node, bool check)
		{
			foreach (TreeNode childNode in node.Nodes)
			{
				// The setter is called only when the value differs, but the recursion goes through
				// every level regardless.
				if (childNode.Checked != check)
					childNode.Checked = check;
				SwitchSubnodes(childNode, check);
			}
		}

		/// <summary>
		/// Hide checkboxes of the nodes if there is only a single item.
		/// </summary>
		private void hideCheckboxIfOnlyOneNodePresent()
		{
			// Hides the checkbox of a lone folder node and restores the one hidden earlier. From
			// the single top node, the walk descends only through single-child nodes that are not
			// folder nodes or whose checkbox is already hidden. It stops without a result at a
			// node with several children or at a checkbox-showing single-child folder node.
			if (hideCheckboxIfOneNodePresent && treeView.ShowCheckboxes && !suppressHidingCheckbox)
			{
				FolderTreeNode singleNode = null;

				if (treeView.Nodes.Count == 1)
				{
					// We're going to walk the branch until either:
					// A) we find a node with multiple children.
					// B) we find a node with zero children - which means only one item.

					var currentNode = treeView.Nodes[0];

					// Example: an account root without a checkbox whose only child is a leaf
					// folder; the loop steps down to the leaf and picks it.
					TreeNode singleNodeCollection;
					do
					{
						// Reset to default value.
						singleNodeCollection = null;

						if (currentNode.Nodes.Count == 1)
						{
							var item = currentNode as FolderTreeNode;
							if (item == null || !item.ShowCheckbox)
							{
								// Traverse downwards.
								currentNode = currentNode.Nodes[0];
								singleNodeCollection = currentNode;
							}
						}
						else if (currentNode.Nodes.Count == 0)
						{
							// Node to hide.
							singleNode = currentNode as FolderTreeNode;
						}
						else
						{
							// Multiple nodes.
						}
					} while (singleNodeCollection != null);
				}

				// Check if this is what we have now.
				if (singleNode == hiddenCheckboxNode)
					return;

				// Maybe it was just enabled.
				if (hiddenCheckboxNode != null)
				{
					var allNodes = new List<TreeNode>();

					// The whole tree is collected so the earlier hidden node gets its checkbox
					// back only if it is still in the tree; the field is cleared either way.
					foreach (TreeNode nodeCollection in treeView.Nodes)
					{
						getAllNodes(nodeCollection, allNodes);
					}

					if (allNodes.Contains(hiddenCheckboxNode))
					{
						hiddenCheckboxNode.ShowCheckbox = true;
					}
					hiddenCheckboxNode = null;
				}

				if (singleNode != null)
				{
					// Hides if it shows.
					if (singleNode.ShowCheckbox)
					{
						// The node is remembered so its checkbox can be restored when the tree
						// changes.
						hiddenCheckboxNode = singleNode;
						// Hide it.
						hiddenCheckboxNode.ShowCheckbox = false;
					}
				}
			}
		}

		/// <summary>
		/// Creates a list of all nodes in a collection.
		/// </summary>
		private void getAllNodes(TreeNode node, List<TreeNode> nodes)
		{
			// Collects nodes in pre-order: each node before its children.
			nodes.Add(node);

			foreach (TreeNode child in node.Nodes)
			{
				getAllNodes(child, nodes);
			}
		}
		
		/// <summary>
		/// Appends checked nodes in pre-order, visiting every child whether or not its parent is
		/// checked.
		/// </summary>
		private void getCheckedNodes(TreeNode node, List<TreeNode> nodes)
		{
			if (node != null && node.Checked)
				nodes.Add(node);

			foreach (TreeNode child in node.Nodes)
			{
				getCheckedNodes(child, nodes);
			}
		}

		protected virtual void menuNewFolder_Click(object sender, EventArgs e)
		{
			// On the custom search root a new search folder is defined, seeded with the
			// IncludeArchiveInSearch setting. On OK the new folder's node is selected through
			// folderToNode.
			if (contextMenuNode != null && contextMenuNode == customRootNode)
			{
				using (var searchFolder = new FormSearchFolder(SearchFolderItemType)
				{
					IncludeArchive = CommonSettings.IncludeArchiveInSearch
				})
				{
					if (searchFolder.ShowDialog() == DialogResult.OK)
					{
						treeView.SelectedNode = folderToNode[searchFolder.SearchFolder];
					}
				}
			}
			else
			{
				// Other folders get a new subfolder under the clicked folder, or under
				// LocalFolders when none was clicked, with defaultFolderType passed unless it is
				// None.
				var defaultFolder = contextMenuFolder ?? Program.AccountManager.LocalFolders;
				if (defaultFolderType == FolderType.None)
				{
					formNewFolder.Show(ParentForm, defaultFolder);
				}
				else
				{
					formNewFolder.Show(ParentForm, defaultFolder, defaultFolderType);
				}
			}
		}

		private void menuRename_Click(object sender, EventArgs e)
		{
			// Renaming works only while label editing is enabled, and starts editing on the
			// clicked folder's node.
			if (contextMenuFolder != null && treeView.LabelEdit)
				treeView.EditNodeLabel(folderToNode[contextMenuFolder]);
		}

		private void menuDelete_Click(object sender, EventArgs e)
		{
			DeleteFolder(contextMenuFolder);
		}

		private void menuMailApplyRule_Click(object sender, EventArgs e)
		{
			if (contextMenuFolder != null)
			{
				using (var frm = new formApplyRule(new[] { contextMenuFolder }, null))
				{
					frm.ShowDialog();
				}
			}
		}

		private void menuMailMarkAllMessagesAsReadToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (contextMenuFolder != null)
			{
				// Runs as a long operation: a filtered folder of items without the Read flag is
				// viewed with a discarding dispatcher and no cancellation. Items are grouped by
				// their own Folder so each folder's MailItems marks its own items, and ToList
				// builds the groups before any item is marked.
				Program.LongOperationService.InitOperation(Controls_base.Read, () =>
				{
					using (var unreadMail = contextMenuFolder.CreateFilteredFolder(new QueryDefinition(new NotQuery(new ItemFlagsQuery(ItemFlags.Read)))).CreateMailView(DiscardingUIDispatcher.Instance, CancellationToken.None))
					{
						unreadMail
							.GroupBy(i => i.Folder)
							.ToList()
							.ForEach(g => g.Key.MailItems.MarkAsRead(g));
					}
				});
			}
		}

		protected virtual void menuItem_Context_NewItem_Click(object sender, EventArgs e)
		{
			Folder folder = contextMenuFolder;
			// The folder's type is masked with DefaultFolderType, and the first matching flag in
			// the order Mail, Calendar, Task, Contact picks the form; with no match nothing opens.
			FolderType folderType = folder.Type & DefaultFolderType;

			// ReSharper disable once InvertIf
			if ((folderType & FolderType.Mail) != 0)
			{
				try
				{
					// An InvalidOperationException from creating or showing the mail form is
					// swallowed.
					formSendMail.CreateNew().Show();
				}
				catch (InvalidOperationException) { }
			}
			else if ((folderType & FolderType.Calendar) != 0)
			{
				// WorkDayStart is parsed as "H:mm" (default "8:00"); a value of "9:30" opens an
				// event today at 09:30.
				var workDayStart = DateTime.ParseExact(Program.Settings.GetValue("WorkDayStart", "8:00"), "H:mm", CultureInfo.InvariantCulture);
				var now = DateTime.Now;
				formEvent.ShowEventForm(folder, new DateTime(now.Year, now.Month, now.Day, workDayStart.Hour, workDayStart.Minute, 0), false);
			}
			else if ((folderType & FolderType.Task) != 0)
			{
				formTask.ShowTaskForm(folder, DateTime.Now);
			}
			else if ((folderType & FolderType.Contact) != 0)
			{
				formContact.ShowContactForm(folder);
			}
		}

		private void menuItem_Context_NewDistributionList_Click(object sender, EventArgs e)
		{
			var folder = contextMenuFolder;

			// Distribution lists are offered only for contact folders.
			if (((folder.Type & FolderType.Contact)) != 0)
			{
				FormDistributionList.ShowDistributionListForm(folder);
			}
		}



		#region Folder removals (empty and delete)
		/// <summary>
		/// Shows an dialog whether the user really would like to permanently empty a folder.
		/// </summary>
		/// <param name="owner">A Win32 element which will own the dialog box (for positioning reasons)</param>
		/// <param name="title">A dialog title</param>
		/// <param name="question">An question text in a dialog content</param>
		/// <returns>True if the user has confirmed the question, False otherwise.</returns>
		protected bool AskUserToDeleteFolderViaDialog(IWin32Window owner, string title, string question)
		{
			// Asks only while AskBeforeEmptyingFolder is true, otherwise returns true at once. Yes
			// with the verification box ticked stores false so later calls skip the dialog; any
			// answer other than Yes returns false and leaves the setting untouched.
			if (Program.Settings.GetValue("AskBeforeEmptyingFolder", true))
			{
				var taskDialog = new TaskDialog
				{
					WindowTitle = title,
					Content = question,
					CommonButtons = TaskDialogCommonButtons.YesNo,
					DefaultButton = (int)DialogResult.Yes,
					VerificationFlagChecked = false,
					VerificationText = Controls_base.DontAskMeAgain,
					MainIcon = MessageBoxIcon.Question
				};

				var result = taskDialog.Show(owner);
				if (result != (int)DialogResult.Yes)
				{
					return false;
				}

				Program.Settings.SetValue("AskBeforeEmptyingFolder", !taskDialog.VerificationFlagChecked);
			}
			return true;
		}

		/// <summary>
		/// Permanently deletes all items within a folder, while asking an user for the permission.
		/// </summary>
		/// <param name="owner">A Win32 element which will own the dialog box (for positioning reasons)</param>
		/// <param name="folder">A folder to delete items in</param>
		/// <param name="title">A dialog title</param>
		/// <param name="question">An question text in a dialog content</param>
		/// <param name="longOperationText">An operation description</param>
		/// <param name="askUser">User will be asked whether he really wants to empty a folder</param>
		protected void EmptyFolder(IWin32Window owner, Folder folder, string title, string question, string longOperationText, bool askUser = true)
		{
			// question and longOperationText are format strings that receive the folder's display
			// name. The loop stops at the first subfolder, since only the presence of one matters.
			// A null folder, or one with no mail items and no subfolders, returns at once.
			var hasSubfolders = false;
			if (folder == null)
			{
				return;
			}
			foreach (var s in folder.Subfolders)
			{
				hasSubfolders = true;
				break;
			}
			if ((folder.MailItems.Count == 0 && !hasSubfolders))
			{
				return;
			}
			if (askUser)
			{
				if (!AskUserToDeleteFolderViaDialog(owner, title, string.Format(question, folder.DisplayName)))
				{
					return;
				}
			}
			FormLongOperation.InitOperation(string.Format(longOperationText, folder.DisplayName), cancellationToken =>
			{
				// Mail items are cleared before the subfolders are deleted. Subfolders are copied
				// first because deletions change the live collection.
				folder.MailItems.Clear(cancellationToken);
				var subfolders = new List<Folder>(folder.Subfolders);

				foreach (var folderId in subfolders)
				{
					folderId.Delete(cancellationToken);
				}

				// The node is repopulated on the tree's thread only when subfolders existed and
				// the folder still has a node.
				treeView.SafeBeginInvoke(new MethodInvoker(delegate
				{
					if (hasSubfolders)
					{
						if (folderToNode.ContainsKey(folder))
						{
							PopulateNode(folderToNode[folder]);
						}
					}
				}));
			});
		}
		#endregion

		private void menuMailEmptyDeleted_Click(object sender, EventArgs e)
		{
			EmptyFolder(ParentForm, contextMenuFolder, Controls_base.EmptyFolder, Controls_base.AreYouSureYouWantToEmpty, Controls_base.EmptyingFolder);
		}

		private void menuItem_Context_Mail_DeleteJunkMessages_Click(object sender, EventArgs e)
		{
			EmptyFolder(ParentForm, contextMenuFolder, Controls_base.DeleteJunkMessages, Controls_base.AreYouSureYouWantToEmpty, Controls_base.EmptyingFolder);
		}

		private void menuItem_Context_Delegation_Click(object sender, EventArgs e)
		{
			FormFolderProperties.ShowDialog(ParentForm, contextMenuFolder, defaultFolderType, "tabDelegation");
			// The folder's icon is refreshed after the dialog closes, if the folder still has a
			// node.
			FolderTreeNode node = FindFolderNode(contextMenuFolder);
			if (node != null)
				node.ResetIcon(this);
		}

		protected virtual void menuItem_Context_Properties_Click(object sender, EventArgs e)
		{
			// Special custom search folder part
			var customNode = contextMenuNode as CustomSpecialFolderTreeNode;
			// Custom search nodes open the search folder editor for their SourceFolder instead of
			// the properties dialog.
			if (customNode != null)
			{
				using (var frm = new FormSearchFolder(SearchFolderItemType, customNode.SourceFolder))
					frm.ShowDialog();
			}
			else
			{
				// Regular folders
				FormFolderProperties.ShowDialog(ParentForm, contextMenuFolder, defaultFolderType, null);
				FolderTreeNode node = FindFolderNode(contextMenuFolder);
				if (node != null)
					node.ResetIcon(this);
			}
		}

		private void menuItem_Context_CopyFolder_Click(object sender, EventArgs e)
		{
			Folder selectedFolder = null;

			// New selection code
			using (var frm = new formSelectFolder(contextMenuFolder, contextMenuFolder.Type))
			{
				if (frm.ShowDialog(this) == DialogResult.OK)
					selectedFolder = frm.SelectedFolder;
			}

			if (selectedFolder != null)
			{
				try
				{
					var sourceFolder = contextMenuFolder;
					if (sourceFolder != null)
					{
						FormLongOperation.InitOperation(FormResources.CopyingItems, cancellationToken => sourceFolder.Copy(selectedFolder, cancellationToken));
					}
				}
				catch (TargetInvocationException ex) //OperationException are probably to be thrown by synchronous calls from FormlongOperation
				{
					var opEx = ex.InnerException as OperationException;
					if (opEx != null)
						MessageBox.Show(opEx.Message, FormResources.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					else
						throw;
				}
			}
		}

		private void menuItem_Context_MoveFolder_Click(object sender, EventArgs e)
		{
			Folder selectedFolder = null;

			// New selection code
			using (var frm = new formSelectFolder(contextMenuFolder, contextMenuFolder.Type))
			{
				if (frm.ShowDialog(this) == DialogResult.OK)
					selectedFolder = frm.SelectedFolder;
			}

			if (selectedFolder != null)
			{
				try
				{
					var sourceFolder = contextMenuFolder;
					if (sourceFolder != null)
					{
						FormLongOperation.InitOperation(FormResources.MovingItems, cancellationToken => sourceFolder.Move(selectedFolder, cancellationToken));
					}
				}
				catch (TargetInvocationException ex) //OperationException are probably to be thrown by synchronous calls from FormlongOperation
				{
					var opEx = ex.InnerException as OperationException;
					if (opEx != null)
						MessageBox.Show(opEx.Message, FormResources.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					else
						throw;
				}
			}
		}

		private void menuItem_Context_SelectSubfolders_Click(object sender, EventArgs e)
		{
			// BeginUpdate and EndUpdate wrap the recursive check so the tree repaints once.
			TreeView.BeginUpdate();
			FolderTreeNode node = FindFolderNode(contextMenuFolder);
			if (node != null)
				setSubtreeChecked(node, true);
			TreeView.EndUpdate();
		}

		private void menuItem_Context_DeselectSubfolders_Click(object sender, EventArgs e)
		{
			TreeView.BeginUpdate();
			FolderTreeNode node = FindFolderNode(contextMenuFolder);
			if (node != null)
				setSubtreeChecked(node, false);
			TreeView.EndUpdate();
		}

		protected virtual void menuItem_Context_GlobalFoldersHide_Click(object sender, EventArgs e)
		{

		}

		protected virtual void menuItem_Context_GlobalFoldersDisplay_DropDownOpening(object sender, EventArgs e)
		{

		}

		private void menuItem_Context_ManageCategories_Click(object sender, EventArgs e)
		{
			using (FormCategories frm = new FormCategories())
				frm.ShowDialog(this);
		}

		protected virtual void menuItem_Context_CollapseAll_Click(object sender, EventArgs e)
		{
			TreeView.CollapseAll();
		}

		private void menuItem_Context_ExpandSubtree_Click(object sender, EventArgs e)
		{
			var node = contextMenuNode;

			if (node != null)
				ExpandSubtree(node);
		}

		private void menuItem_Context_importHolidays_Click(object sender, EventArgs e)
		{
			// Holiday import needs the account manager online; the chosen holiday is subscribed
			// under "Holidays" with its English name, localized name and URL.
			if (!Program.AccountManager.IsOnline)
			{
				MessageBox.Show(Notifications.HolidaysUserOffline, Notifications.HolidaysUserOfflineTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			using (var holidayDialog = new FormSelectHolidayEvent())
			{
				holidayDialog.ShowDialog(UIUtils.GetMainInvokeControl());
				if (holidayDialog.DialogResult == DialogResult.OK && holidayDialog.SelectedHoliday != null)
				{
					InternetCalendars.Subscribe(Program.AccountManager, "Holidays", holidayDialog.SelectedHoliday.EnglishName, holidayDialog.SelectedHoliday.LocalizedName, holidayDialog.SelectedHoliday.Url);
				}
			}
		}

		/// <summary>
		/// Expands every node that has children, recursively; each level makes its own
		/// SuspendLayout and ResumeLayout pair.
		/// </summary>
		private void ExpandSubtree(TreeNode node)
		{
			treeView.SuspendLayout();

			if (node.Nodes.Count > 0)
			{
				node.Expand();
				foreach (TreeNode childNode in node.Nodes)
				{
					this.ExpandSubtree(childNode);
				}
			}

			treeView.ResumeLayout();
		}

		private void menuItem_Context_Visibility_Click(object sender, EventArgs e)
		{
			FolderVisibility visibility;

			// The sender picks the visibility; any sender other than the two named items sets
			// Never.
			if (sender == menuItem_Context_VisibilityShow) visibility = FolderVisibility.Always;
			else if (sender == menuItem_Context_VisibilityShowIfUnread) visibility = FolderVisibility.NewItems;
			else visibility = FolderVisibility.Never;

			contextMenuFolder.Visibility = visibility;
		}

		private void menuItem_Context_VisibilityShowHide_Click(object sender, EventArgs e)
		{
			// The dialog receives the folders of direct children, including those inside a
			// MoreLess group; Union drops duplicates.
			using (var frm = new FormFolderVisibility(
				contextMenuNode.Nodes.OfType<FolderTreeNode>().Select(n => n.Folder)
				.Union(contextMenuNode.Nodes.OfType<MoreLessTreeNode>().SelectMany(n => n.Nodes.OfType<FolderTreeNode>().Select(sn => sn.Folder)))))
				frm.ShowDialog();
		}

		private void menuItem_Context_CalendarColor_ColorChanged(object sender, EventArgs e)
		{
			Schedule.CommonOperations.SetFolderColorWithWarning(contextMenuFolder, menuItem_Context_CalendarColor.Color);
		}

		private void menuItem_Context_Share_Click(object sender, EventArgs e)
		{
			using (FormShareFolder frm = new FormShareFolder(contextMenuFolder))
				frm.ShowDialog();
		}

		private void menuItem_Context_PublicFolders_Click(object sender, EventArgs e)
		{
			using (FormPublicFolders frm = new FormPublicFolders((ExchangeAccount)contextMenuFolder.Account))
				frm.ShowDialog();
		}


		#region Dynamic custom folders and roots
		/// <summary>
		/// Item type used for search folders.
		/// </summary>
		protected virtual ItemType SearchFolderItemType
		{
			get
			{
				return ItemType.Mail;
			}
		}

		/// <summary>
		/// Root of folder tree, usually just TreeView.Nodes.
		/// </summary>
		public virtual TreeNodeCollection RootCollection
		{
			get
			{
				return TreeView.Nodes;
			}
		}

		/// <summary>
		/// Parent collection for search folders.
		/// Some applications rely on this being TreeView.Nodes when starting from a previous state.
		/// </summary>
		public virtual TreeNodeCollection SearchFoldersParentCollection
		{
			get
			{
				return RootCollection;
			}
		}

		/// <summary>
		/// Gets the stored folder that a filtered folder is based on.
		/// </summary>
		protected virtual Folder GetPhysicalFolder(Folder folder)
		{
			// Follows FilterParent up to the stored folder. Example: a filtered view whose
			// FilterParent is an inbox with a nonzero Oid returns that inbox. A null folder or an
			// Oid of 0 at any step yields null.
			if (folder != null && folder.Oid != 0)
			{
				return folder.FilterParent != null ? GetPhysicalFolder(folder.FilterParent) : folder;
			}
			return null;
		}

		/// <summary>
		/// Gives active nodes which track special folders (dynamic, non-allocated).
		/// Must at least include custom root node and custom folders.
		/// </summary>
		protected virtual SpecialFolderTreeNode[] allActiveSpecialTreeNodes
		{
			get
			{
				List<SpecialFolderTreeNode> list = new List<SpecialFolderTreeNode>();

				// Custom folder nodes count as active only while customRootNode is in
				// RootCollection.
				if (RootCollection.Contains(customRootNode))
					list.AddRange(customFolders.Values);

				return list.ToArray();
			}
		}

		protected string getCustomRootNodeDisplayName()
		{
			return Controls_base.CustomRootNode;
		}

		#region Custom folders
		private void enableCustomFolder(Folder folder)
		{
			// customFolders is keyed by source folder, so a folder that already has a custom node
			// is ignored.
			if (customFolders.ContainsKey(folder))
			{
				return;
			}

			CustomSpecialFolderTreeNode folderNode = new CustomSpecialFolderTreeNode(this, folder);
			enableCustomFolder(folderNode);
		}

		private void enableCustomFolder(CustomSpecialFolderTreeNode node)
		{
			if (customFolders.ContainsKey(node.SourceFolder))
			{
				return;
			}

			// The custom root is enabled first so it exists as the parent of the new node.
			enableCustomRoot();

			enableSpecialFolder(node);
			customFolders.Add(node.SourceFolder, node);
			customRootNode.Nodes.Add(node);
		}

		private void disableCustomFolder(Folder folder)
		{
			CustomSpecialFolderTreeNode node;
			if (customFolders.TryGetValue(folder, out node))
			{
				disableCustomFolder(node);
			}
		}

		private void disableCustomFolder(CustomSpecialFolderTreeNode node)
		{
			if (!customFolders.ContainsKey(node.SourceFolder))
			{
				return;
			}

			// The node stops being tracked as special and leaves customFolders before beforeRemove
			// runs and it is detached.
			disableSpecialFolder(node);

			customFolders.Remove(node.SourceFolder);
			beforeRemove(node);
			customRootNode.Nodes.Remove(node);
			// The custom root is dropped once empty, only when HideCustomRootIfNoSearchFolder is
			// set.
			if (HideCustomRootIfNoSearchFolder && customRootNode.Nodes.Count == 0)
			{
				disableCustomRoot();
			}
		}
		#endregion
		#endregion
	}
}
