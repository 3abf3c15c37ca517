/*
 * Keeps the folder tree in step with folders and accounts, and handles the tree's context-menu
 * commands. CreateNodeForFolder builds a node for a folder. It records the node in folderToNode,
 * and in categoryNameToNode or accountToRootNode where they apply, then subscribes to the folder's
 * PropertyChanged. RemoveNode undoes each of those steps, children first. Account events are
 * posted through Marshalling.SafeBeginInvoke and then refresh warnings, add missing home-set
 * nodes, or restyle nodes whose special-folder role moved. The menu handlers act on
 * contextMenuFolder and contextMenuNode, and long work runs through a long-operation form or
 * service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Storage.Application;
using RenriVel.UI.Forms;
using System.ComponentModel;
using RenriVel.Accounts;
using RenriVel.Accounts.IM;
using RenriVel.Accounts.Rules;
using RenriVel.Accounts.Mail;
using RenriVel.Accounts.OnlineMeeting;
using RenriVel.Common.UI;
using RenriVel.Common.UI.TaskDialog;
using RenriVel.Resources.UI;
using RenriVel.Storage;
using RenriVel.Storage.Application.Conversation;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Query;
using RenriVel.Storage.Views;
using MessageBox = RenriVel.Common.UI.MessageBox;

namespace RenriVel.UI.Controls.Folders
{
	public partial class controlFolders : ControlFoldersBase
	{
		#region Methods

		/// <summary>
		/// Removes a node depth-first. Real child nodes, including those grouped under a
		/// MoreLessTreeNode, are removed before this node is unregistered from every lookup and
		/// detached from the tree.
		/// </summary>
		protected void RemoveNode(FolderTreeNode node)
		{
			// A node marked hasDummyChildren holds only a placeholder rather than FolderTreeNode
			// children, so there is nothing to unregister below it.
			if (!node.hasDummyChildren)
			{
				// ToList takes a snapshot, because each recursive call detaches nodes from the
				// collection being walked.
				foreach (var child in node.Nodes.ToList())
				{
					if (child is FolderTreeNode ftn)
						RemoveNode(ftn);
					else if (child is MoreLessTreeNode mltn)
					{
						// The cast assumes a MoreLessTreeNode holds only FolderTreeNode children;
						// any other child type would throw InvalidCastException here.
						foreach (FolderTreeNode c in mltn.Nodes.ToList())
							RemoveNode(c);

						mltn.Remove();
					}
				}
			}

			// Pairs with the subscription in CreateNodeForFolder, so a detached node no longer
			// reacts to changes in its folder.
			node.Folder.PropertyChanged -= folder_PropertyChanged;
			// folderToNode holds one node per folder, and CreateNodeForFolder overwrites it on
			// re-creation, so this drops whatever entry is current for the folder.
			folderToNode.Remove(node.Folder);

			var categoryName = node.Folder.AssociatedCategoryName;
			if (categoryName != null)
				categoryNameToNode.Remove(categoryName);

			// Mirrors CreateNodeForFolder, which registers only root nodes whose account is set.
			if (node is RootFolderTreeNode root && node.Folder.Account.IsSet())
			{
				accountToRootNode.Remove(node.Folder.Account);

				HideProgressIndicator(root);
			}

			// Expanded and checked state is keyed by path, so it is forgotten together with the
			// node.
			expandPaths.Remove(node.Folder.Path);
			checkedPaths.Remove(node.Folder.Path);

			// When showing checkboxes we always want to see the contents of some
			// folder, so if we remove the selected node due to unchecking of an account,
			// select another folder.
			if (treeView.SelectedNode == node && ShowCheckboxes)
			{
				// The node itself was already taken out of folderToNode above, so it cannot pick
				// itself. If no node is checked, the selection stays as it is.
				FolderTreeNode ftn = folderToNode.Values.FirstOrDefault(x => x.Checked);
				if (ftn != null)
					treeView.SelectedNode = ftn;
			}

			// Read before node.Remove(), because a removed TreeNode no longer reports its parent.
			var toRemoveLast = node.Parent as MoreLessTreeNode;

			this.beforeRemove(node);

			// removingNode is true only for the duration of the Remove call.
			removingNode = true;
			node.Remove();
			removingNode = false;

			// A grouping node left with no children is removed too, rather than kept as an empty
			// entry.
			if (toRemoveLast != null && toRemoveLast.Nodes.Count == 0)
				toRemoveLast.Remove();

			hideCheckboxIfOnlyOneNodePresent();
		}

		/// <summary>
		/// Picks the node class from the folder. A categorized folder gets a
		/// CategorySpecialFolderTreeNode. A root folder gets a RootFolderTreeNode with Priority
		/// raised by one and is registered by account. The archive root gets a plain node with
		/// Priority raised by one. Anything else gets a plain node.
		/// </summary>
		protected virtual FolderTreeNode CreateNodeForFolder(Folder folder, bool missingParentAddition)
		{
			FolderTreeNode node;
			var category = folder.AssociatedCategoryName;

			if (category != null)
			{
				/// Exchange categorized folders are not hierarchically stored, but are rather
				/// duplicates of whatever folder we found the category listed.
				/// We pass ourselfs as parent, so best we can do is avoid creating an unneeded copy.
				node = new CategorySpecialFolderTreeNode(this, folder);
				// Exchange categorized folders can map one category name to several nodes;
				// categoryNameToNode values are flattened as collections further down.
				AddCategoryNameToNode(category, (CategorySpecialFolderTreeNode)node);
			}
			else if (folder.Type.HasFlag(FolderType.Root))
			{
				node = new RootFolderTreeNode(this, folder);

				// Raises Priority by one above a plain FolderTreeNode.
				node.Priority++;
				if (folder.Account.IsSet())
					accountToRootNode.Add(folder.Account, (RootFolderTreeNode)node);
			}
			else if (folder == Program.AccountManager.GetArchiveFolderRoot(false))
			{
				node = new FolderTreeNode(this, folder);
				node.Priority++;
			}
			else
			{
				node = new FolderTreeNode(this, folder);
			}

			// If the same folder is created multiple times, we just override this value
			// and deal with the cleanups later.
			folderToNode[folder] = node;

			// Runs after the node is registered in folderToNode.
			SpecializeFolderNode(node, null);

			// The placeholder child is added only when all of these hold: the tree is not limited
			// to mail account nodes, the folder has a path, its path is not in expandPaths, it is
			// not a missing-parent addition, and it reports subfolders. Paths that
			// OnNewAccountAdded put into expandPaths therefore get no placeholder.
			if (!ShowOnlyMailAccountTreeNodes && folder.Path != null && !expandPaths.Contains(folder.Path) &&
				!missingParentAddition && folder.HasSubfolders)
				AddDummyChildNode(node);

			// Removed again in RemoveNode.
			folder.PropertyChanged += folder_PropertyChanged;

			return node;
		}

		/// <summary>
		/// The SpecialType of a SpecialFolderTreeNode takes precedence over the folder's own. When
		/// UIUtils has no image list for the type, the base image is used.
		/// </summary>
		internal override RenriVel.Common.UI.ImageList.ImageList GetFolderImage(FolderTreeNode node)
		{
			var type = node.Folder.SpecialType;
			if (node is SpecialFolderTreeNode sptn)
				type = sptn.SpecialType;

			return UIUtils.GetSpecialFolderImageList(type) ??
				base.GetFolderImage(node);
		}

		/// <summary>
		/// Returns true only if the account had a root node. For a DataFileAccount the data-file
		/// root is then disabled once it has no children. If dataFileRootNode is null, the
		/// comparison is null == 0, which is false, so nothing is disabled.
		/// </summary>
		protected override bool RemoveAccountNodes(IAccountWithFolder account)
		{
			if (this.accountToRootNode.TryGetValue(account, out var node))
			{
				this.UnloadFolderNodes(new[] { node });

				if (account is DataFileAccount)
				{
					if (this.dataFileRootNode?.Nodes.Count == 0)
					{
						this.DisableDataFileRoot();
					}
				}
				return true;
			}

			return false;
		}

		/// <summary>
		/// Marks each displayable home set of a new account as expanded by adding its path to
		/// expandPaths. Folders with a null path are skipped, as are paths already present, so no
		/// path is added twice.
		/// </summary>
		protected override void OnNewAccountAdded(IAccount account)
		{
			var folderAccount = getFolderAccount(account);
			if (folderAccount != null)
			{
				foreach (var folder in GetAllHomeSets(folderAccount))
				{
					if (!ShouldDisplayFolder(folder))
						continue;
					if (folder.Path == null || expandPaths.Contains(folder.Path))
						continue;

					expandPaths.Add(folder.Path);
				}
			}
		}

		/// <summary>
		/// Resets the appearance of the root node of each home set's account. Home sets whose
		/// account has no registered root node are skipped.
		/// </summary>
		protected override void OnRefreshAccountNode(IAccountWithFolder account)
		{
			foreach (Folder folder in this.GetAllHomeSets(account))
			{
				if (this.accountToRootNode.TryGetValue(folder.Account, out var rootNode))
				{
					rootNode.ResetAppearance();
				}
			}
		}

		/// <summary>
		/// Re-sorts the node of each home set. A virtual home set without its own node re-sorts the
		/// node of its logical ancestor, if that ancestor has one.
		/// </summary>
		protected override void OnAccountPriorityChanged(IAccountWithFolder account)
		{
			foreach (var folder in GetAllHomeSets(account))
			{
				if (folderToNode.TryGetValue(folder, out FolderTreeNode node))
				{
					ResortNode(node);
				}
				else if (folder.Flags.HasFlag(FolderFlags.Virtual))
				{
					var logicalFolder = GetLogicalAncestor(folder);
					if (logicalFolder != null && folderToNode.TryGetValue(logicalFolder, out node))
					{
						ResortNode(node);
					}
				}
			}
		}

		#region Event Callback Implementations

		/// <summary>
		/// Posts the update through SafeBeginInvoke, then walks up from each home set to the first
		/// folder that ShouldShowAsParent accepts, starting with the home set itself.
		/// </summary>
		private void account_OnlineChanged(object sender, OnlineStatusEventArgs e)
		{
			Marshalling.SafeBeginInvoke(this, () => {
			
				var account = getFolderAccount((IAccount)sender);
				if (account != null)
				{
					foreach (var homeSet in GetAllHomeSets(account))
					{
						var handledSubFolder = homeSet;
						while (handledSubFolder != null && !ShouldShowAsParent(handledSubFolder))
							handledSubFolder = handledSubFolder.ParentFolder;

						if (handledSubFolder != null && folderToNode.TryGetValue(handledSubFolder, out FolderTreeNode node))
						{
							// Offline with AuthenticationError shows the warning and keeps
							// LastConnectionException. Offline with BrokenConnection shows the
							// warning and clears it. Online clears the warning and leaves the
							// exception untouched.
							var accountOnline = ((IAccount)sender).GetOnlineState(out var reason);
							// The warning shows only for an authentication or a connection error.
							// Any other offline reason leaves the node looking normal.
							node.ShowWarning = !accountOnline && (reason == OfflineReason.AuthenticationError || reason == OfflineReason.BrokenConnection);
							node.ResetAppearance();

							// Do not clear the exception if reason is AuthenticationError, not offline because we do not
							// want the auth error to be overridden by the generic ConnectionError.
							if (reason != OfflineReason.AuthenticationError && !accountOnline && node is RootFolderTreeNode rootFolder)
								rootFolder.LastConnectionException = null;
						}
					}
				}
			});
		}

		/// <summary>
		/// Adds a node for every home set that has none yet. Contact home sets of IM accounts are
		/// skipped, and so is LocalFolders. BeginUpdate and EndUpdate bracket the batch so the tree
		/// redraws once.
		/// </summary>
		private void AccountWithFolder_HomeSetChanged(IAccountWithFolder account)
		{
			Marshalling.SafeBeginInvoke(this, () =>
			{
				treeView.BeginUpdate();

				foreach (var homeSet in GetAllHomeSets(account))
				{
					if ((homeSet.Type.HasFlag(FolderType.Contact) && homeSet.Account is IIMAccount))
						continue;

					// The ContainsKey check keeps an existing node from being added a second time.
					if (!homeSet.Equals(Program.AccountManager.LocalFolders) && !folderToNode.ContainsKey(homeSet))
						AddNodeSubfolder(null, homeSet, false);
				}
				
				treeView.EndUpdate();
			});
		}

		/// <summary>
		/// A change of special-folder role can alter a node's name, icon, visibility and sort
		/// position. Both the folder losing the role and the folder gaining it are therefore
		/// refreshed, if they have nodes. A null oldPath means the role had no folder before.
		/// </summary>
		protected virtual void accountWithFolder_SpecialFolderPathChanged(IAccount account, SpecialFolderType type, string oldPath, string newPath)
		{
			Marshalling.SafeBeginInvoke(this, () =>
			{
				if (oldPath != null)
				{
					Folder oldFolder = Program.AccountManager.GetFolder(oldPath);
					if (oldFolder != null && folderToNode.TryGetValue(oldFolder, out var node))
					{
						node.ResetAppearance();

						// These may change:
						node.Text = node.OriginalDisplayName = node.Folder.DisplayName;
						SpecializeFolderNode(node, null);

						RefreshVisibility(node, false);
						this.ResortNode(node);
					}
				}

				if (newPath != null)
				{
					Folder newFolder = Program.AccountManager.GetFolder(newPath);
					if (newFolder != null && folderToNode.TryGetValue(newFolder, out var node))
					{
						node.ResetAppearance();

						// These may change;
						node.Text = node.OriginalDisplayName = node.Folder.DisplayName;
						SpecializeFolderNode(node, null);

						RefreshVisibility(node, false);
						this.ResortNode(node);
					}
				}

				// Tag is cleared before SpecializeFolderNode runs, so the icon is worked out again
				// for every category node, across all the per-category collections.
				if (type == SpecialFolderType.Spam && oldPath == null)
				{
					/// The issue is that the IMAP junk folder is initially set to something unrelated,
					/// and then later replaced with the real Junk folder.
					/// Since we cache the icon in Tag, it is not updated here.
					/// There is no nice and easy workaround, so for the time being we just do a complete cleanup.
					foreach (var node in categoryNameToNode.Values.SelectMany(l => l))
					{
						node.Tag = null;
						SpecializeFolderNode(node, null);
					}
				}
			});
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Undoes the subscriptions made per account. Every item is cast to IAccount, so an item of
		/// another type throws InvalidCastException.
		/// </summary>
		protected override void DetachAccountCallbacks<TItem>(IEnumerable<TItem> accounts)
		{
			base.DetachAccountCallbacks(accounts);

			foreach (var account in accounts)
			{
				((IAccount)account).OnlineChanged -= account_OnlineChanged;
				if (getFolderAccount((IAccount)account) is IAccountWithFolder simpleAccount)
				{
					simpleAccount.SpecialFolderPathChanged -= accountWithFolder_SpecialFolderPathChanged;
					simpleAccount.HomeSetChanged -= AccountWithFolder_HomeSetChanged;

					simpleAccount.FolderCache.NewFolder -= folder_NewFolder;
					simpleAccount.FolderCache.RemoveFolder -= folder_RemoveFolder;
				}
			}
		}

		/// <summary>
		/// For a non-root folder, returns the nearest proper ancestor that ShouldShowAsParent
		/// accepts, or null if there is none. For a root folder of a bindable account whose binding
		/// account is not a MailAccount, returns the first root home set of that binding account. A
		/// null BindingAccount passes the first test but fails the IAccountWithFolder test, so the
		/// result is null.
		/// </summary>
		protected Folder GetLogicalAncestor(Folder folder)
		{
			if (!folder.Type.HasFlag(FolderType.Root))
			{
				Folder handledSubFolder = folder.ParentFolder;
				while (handledSubFolder != null && !ShouldShowAsParent(handledSubFolder))
					handledSubFolder = handledSubFolder.ParentFolder;

				return handledSubFolder;
			}
			else if (folder.Account is IBindableAccount bindableAccount &&
				bindableAccount.BindingAccount is not MailAccount)
			{
				if (bindableAccount.BindingAccount is IAccountWithFolder accountWithFolder)
				{
					return accountWithFolder.GetHomeSet(FolderType.Root).FirstOrDefault();
				}
			}

			/// Bindable accounts bound to mail accounts have their parent
			/// assigned as normal.
			return null;
		}

		/// This method needs to be virtual as there are derived classes that need
		/// to remove a search folder, and then call all the other regular steps.
		protected virtual void menuNewFolder_Click(object sender, EventArgs e)
		{
			// A search folder was selected.
			if (contextMenuNode != null &&
				(contextMenuNode == searchRootNode || contextMenuNode.Parent == searchRootNode))
			{
				// The search-folder dialog handles both the search root and its direct children;
				// other nodes fall through to the normal new-folder path.
				using (FormSearchFolder form = new FormSearchFolder(this.SearchFolderItemType))
				{
					form.IncludeArchive = CommonSettings.IncludeArchiveInSearch;

					if (form.ShowDialog() == DialogResult.OK)
						treeView.SelectedNode = folderToNode[form.SearchFolder];
				}

				return;
			}

			// With no context folder, the new folder is created under LocalFolders.
			Folder parentFolder = contextMenuFolder ??
				Program.AccountManager.LocalFolders;

			Folder newFolder;
			// OK, folder can't contain.
			if (DefaultFolderType == FolderType.None)
			{
				newFolder = formNewFolder.Show(ParentForm, parentFolder);
			}
			// Make sure folder can contain specified type.
			else
			{
				newFolder = formNewFolder.Show(ParentForm, parentFolder, DefaultFolderType);
			}

			if (newFolder != null)
			{
				// Force a reload of this folder.
				newFolder.Visibility = FolderVisibility.Unknown;

				// The tree is expanded down to the new folder only if a node for it already
				// exists.
				FolderTreeNode node = FindFolderNode(newFolder);
				if (node != null)
				{
					treeView.ExpandToNode(node);
				}
			}
		}

		protected virtual void menuRename_Click(object sender, EventArgs e)
		{
			// Renaming only starts when the tree allows label editing.
			if (contextMenuNode != null && this.treeView.LabelEdit)
				this.treeView.EditNodeLabel(contextMenuNode);
		}

		protected virtual void menuDelete_Click(object sender, EventArgs e)
		{
			DeleteFolder(this.contextMenuFolder);
		}

		/// <summary>
		/// A non-physical folder temporarily takes the text its node shows, so the rule dialog
		/// receives that name. The original DisplayName is restored after the dialog closes.
		/// </summary>
		private void menuMailApplyRule_Click(object sender, EventArgs e)
		{
			if (contextMenuFolder == null)
				return;

			string copy = contextMenuFolder.DisplayName;
			if (!contextMenuFolder.IsPhysical && contextMenuNode != null)
				contextMenuFolder.DisplayName = contextMenuNode.Text;

			using (formApplyRule form = new formApplyRule(new[]{ contextMenuFolder }, null, contextMenuFolder.Account, null))
			{
				form.ShowDialog(this);

				if (!contextMenuFolder.IsPhysical)
					contextMenuFolder.DisplayName = copy;
			}
		}

		private void menuMailMarkAllMessagesAsReadToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (contextMenuFolder == null)
				return;

			// Filters the folder to items without the Read flag, inside a long operation. With
			// conversations on, the items are grouped by folder. Without them, the mail view marks
			// each folder's items directly.
			Program.LongOperationService.InitOperation(Controls_base.Read, () => {
				var disco = contextMenuFolder.CreateFilteredFolder(new NotQuery(new ItemFlagsQuery(ItemFlags.Read)), false);
				if (Program.Settings.UseConversations)
				{
					using (var items = disco.CreateConversationView(DiscardingUIDispatcher.Instance, default, ViewModifiers.NoServerSearch))
					{
						// multiple conversations may contain a fragment located in the same folder, so we need to group these by the source folders since they are linked to this specific folder by user, not by actual source mail location.
						foreach (var grp in items.GroupBy(ci => ci.Folder))
						{
							var srcFolder = grp.Key;
							// For example, if two unread conversations have items in folder A and
							// one in folder B, A gets one MarkAsRead call covering two
							// conversation ids and B gets one covering one id. All items of those
							// conversations in that folder are marked.
							srcFolder.MailItems.MarkAsRead(srcFolder.CreateFilteredFolder(new ConversationIdQuery(grp.Select(ci => ci.ConversationId).ToArray()), false).MailItems.ToArray());
						}
					}
				}
				else
				{
					using (var items = disco.CreateMailView(DiscardingUIDispatcher.Instance, default, ViewModifiers.NoServerSearch))
					{
						items.ForEachFolder((f, i) => f.MailItems.MarkAsRead(i));
					}
				}
			});
		}

		/// <summary>
		/// The folder's type is masked with DefaultFolderType, and the first matching flag wins, in
		/// the order Mail, Event, Task, Contact. For example, a folder flagged Event and Task under
		/// a Task-only default creates a task.
		/// </summary>
		protected virtual void menuItem_Context_NewItem_Click(object sender, EventArgs e)
		{
			if (contextMenuFolder is not { } folder)
				return;

			var type = folder.Type & DefaultFolderType;

			// Hook on SendMail so that the new mail is properly (and easily) created and adjusted.
			if (type.HasFlag(FolderType.Mail))
			{
				try
				{
					formSendMail.CreateNew().Show();
				}
				catch (InvalidOperationException) { }
			}
			else if (type.HasFlag(FolderType.Event))
			{
				// WorkDayStart must match "H:mm", or ParseExact throws FormatException. For
				// example, "8:30" yields an event starting today at 08:30:00.
				DateTime time = DateTime.ParseExact(Program.Settings.WorkDayStart, "H:mm",
					System.Globalization.CultureInfo.InvariantCulture);

				if (folder.Account != Program.AccountManager.SearchFolderAccount)
				{
					formEvent.ShowEventForm(ParentForm, folder, new DateTime(
						DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day,
						time.Hour, time.Minute, 0), false);
				}
				else
				{
					UIUtils.ShowNewEvent(ParentForm, false);
				}
			}
			else if (type.HasFlag(FolderType.Task))
			{
				if (folder.Account != Program.AccountManager.SearchFolderAccount)
				{
					formTask.ShowTaskForm(folder);
				}
				else
				{
					UIUtils.ShowNewTask(base.ParentForm, null);
				}
			}
			else if (type.HasFlag(FolderType.Contact))
			{
				if (folder.Account != Program.AccountManager.SearchFolderAccount)
				{
					formContact.ShowContactForm(ParentForm, folder);
				}
				else
				{
					UIUtils.ShowNewContact(base.ParentForm, null);
				}
			}
		}

		private void menuItem_Context_NewDistributionList_Click(object sender, EventArgs e)
		{
			var folder = contextMenuFolder;
			if (folder == null)   // Should not happen
				return;

			if (folder.Type.HasFlag(FolderType.Contact))
			{
				UI.Forms.FormDistributionList.ShowDistributionListForm(ParentForm, folder);
			}
			// Cannot be anything else for now.
		}

		#endregion

		#region Emptying Folders

		/// <summary>
		/// Returns true without asking when AskBeforeEmptyingFolder is off. A Yes returns true and,
		/// if "don't ask again" was ticked, turns the setting off. Any other answer returns false
		/// and leaves the setting unchanged.
		/// </summary>
		protected bool AskUserToDeleteFolderViaDialog(string title, string question)
		{
			if (Program.Settings.AskBeforeEmptyingFolder)
			{
				TaskDialog td = new TaskDialog();
				td.WindowTitle = title ?? string.Empty;
				td.Content = question ?? string.Empty;
				td.CommonButtons = TaskDialogCommonButtons.Yes | TaskDialogCommonButtons.No;
				td.DefaultButton = (int)DialogResult.Yes;
				td.VerificationFlagChecked = false;
				td.VerificationText = Controls_base.DontAskMeAgain;
				td.MainIcon = MessageBoxIcon.Question;

				if (td.Show(ParentForm) != (int)DialogResult.Yes)
				{
					return false;
				}
				else
				{
					Program.Settings.AskBeforeEmptyingFolder = !td.VerificationFlagChecked;
				}
			}

			return true;
		}

		/// <summary>
		/// Returns early for a null folder, or when there are no mail items and no subfolders. The
		/// subfolder probe stops at the first one found. question and longOperationText are
		/// formatted with the folder's display name as argument {0}.
		/// </summary>
		protected virtual void EmptyFolder(Folder folder, string title, string question, string longOperationText,
			bool askUser = true)
		{
			bool hasSubfolders = false;
			if (folder == null)
				return;
			foreach (Folder f in folder.Subfolders)
			{
				hasSubfolders = true;
				break;
			}

			if (folder.MailItems.Count == 0 && !hasSubfolders)
				return;

			// Ask user to delete.
			if (askUser)
			{
				if (!AskUserToDeleteFolderViaDialog(title, string.Format(question ?? string.Empty, folder.DisplayName)))
					return;
			}

			try
			{
				// Inside the operation, undo history is reset first, then mail items are cleared,
				// then subfolders are deleted from a copied list, since deletion changes
				// Subfolders. The node is repopulated on the tree's thread only if subfolders
				// existed and the folder still has a node.
				FormLongOperation.InitOperation(string.Format(longOperationText, folder.DisplayName), cancellationToken =>
				{
					UI.UndoManager.UndoManager.Instance.Reset();

					// Clear mail items
					folder.MailItems.Clear();

					// Delete subfolders
					foreach (var subFolder in new List<Folder>(folder.Subfolders))
						subFolder.Delete(cancellationToken);

					// Run this in UI thread
					Marshalling.SafeBeginInvoke(treeView, () =>
					{
						// Repopulate this node
						if (hasSubfolders && folderToNode.ContainsKey(folder))
							PopulateNode(folderToNode[folder]);
					});
				});
			}
			catch (System.Reflection.TargetInvocationException ex) when (ex.InnerException is OperationException exc)
			{
				// Only an OperationException wrapped in TargetInvocationException is shown as a
				// warning; other exceptions propagate.
				MessageBox.Show(ParentForm, exc.Message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK,
					MessageBoxIcon.Warning);
			}
		}

		private void menuMailEmptyDeleted_Click(object sender, EventArgs e)
		{
			// Shares question and progress text with the junk handler below; only the title
			// differs.
			EmptyFolder(contextMenuFolder, Controls_base.EmptyFolder, Controls_base.AreYouSureYouWantToEmpty,
				Controls_base.EmptyingFolder);
		}

		private void menuItem_Context_Mail_DeleteJunkMessages_Click(object sender, EventArgs e)
		{
			EmptyFolder(contextMenuFolder, Controls_base.DeleteJunkMessages,
				Controls_base.AreYouSureYouWantToEmpty, Controls_base.EmptyingFolder);
		}

		private void menuItem_Context_Delegation_Click(object sender, EventArgs e)
		{
			if (contextMenuFolder == null)
				return;

			// The dialog opens on its delegation tab. The node's appearance is reset afterwards,
			// since the properties may have changed.
			FormFolderProperties.ShowDialog(ParentForm, contextMenuFolder, DefaultFolderType, "tabDelegation");

			FolderTreeNode node = FindFolderNode(contextMenuFolder);
			if (node != null)
				node.ResetAppearance();

		}

		#endregion

		#region Properties

		/// <summary>
		/// A DataFileAccount opens the data-file account properties. A folder for which
		/// ShowDelgatedAccountTab is true opens folder properties on the account tab, then resets
		/// its node. Everything else opens the general account properties.
		/// </summary>
		private void MenuItem_Context_ManageAccount_Click(object sender, EventArgs e)
		{
			var account = contextMenuFolder?.Account;
			if (account == null)
				return;

			if (account is DataFileAccount)
			{
				formDataAccounts.ShowAccountProperties(account);
				return;
			}

			// Show delegated account tab
			if (contextMenuFolder is { } && FormFolderProperties.ShowDelgatedAccountTab(contextMenuFolder))
			{
				FormFolderProperties.ShowDialog(ParentForm, contextMenuFolder, DefaultFolderType, "tabAccount");

				FolderTreeNode node = FindFolderNode(contextMenuFolder);
				if (node != null)
				{
					node.ResetAppearance();
				}
			}
			// Show account properties
			else
			{
				formAccounts.ShowAccountProperties(account);
			}
		}

		/// <summary>
		/// A search-folder node opens the search-folder editor for its source folder. Other nodes
		/// open folder properties and reset the node's appearance afterwards.
		/// </summary>
		protected virtual void menuItem_Context_Properties_Click(object sender, EventArgs e)
		{
			if (contextMenuNode is SearchSpecialFolderTreeNode sfTreeNode)
			{
				using (FormSearchFolder form = new FormSearchFolder(SearchFolderItemType, sfTreeNode.SourceFolder))
				{
					form.ShowDialog();
				}
			}
			else
			{
				if (contextMenuFolder == null)
					return;

				FormFolderProperties.ShowDialog(ParentForm, contextMenuFolder, DefaultFolderType, null);

				FolderTreeNode node = FindFolderNode(contextMenuFolder);
				if (node != null)
				{
					node.ResetAppearance();
				}
			}
		}

		/// <summary>
		/// Menu item "Send to all" - in folder with contacts.
		/// </summary>
		protected virtual void menuItem_Context_SendToAll_Click(object sender, EventArgs e)
		{
			if (contextMenuFolder == null)
				return;

			// The folder's contact view is materialized into a list for the new mail, and the form
			// is restored only if one was created.
			formSendMail form = formSendMail.CreateNew(contextMenuFolder.CreateContactView(
				DiscardingUIDispatcher.Instance, default).ToList());

			if (form != null)
				CommonUIUtils.Restore(form);
		}

		/// <summary>
		/// Asks for a target folder and copies the context folder into it inside a long operation.
		/// An OperationException wrapped in TargetInvocationException is shown as a warning; any
		/// other inner exception is rethrown.
		/// </summary>
		private void menuItem_Context_CopyFolder_Click(object sender, EventArgs e)
		{
			Folder result;
			Folder selectedFolder = null;
			using (formSelectFolder form1 = new formSelectFolder(new formSelectFolder.FormSelectFolderOptions()
			{
				Folder = this.contextMenuFolder,
				FolderType = this.contextMenuFolder.Type,
				ShowArchive = true
			}))
			{
				if (form1.ShowDialog(this) == DialogResult.OK)
					selectedFolder = form1.SelectedFolder;
				if (selectedFolder != null)
				{
					try
					{
						result = this.contextMenuFolder;
						if (result != null)
						{
							FormLongOperation.InitOperation(Resources.UI.Forms.CopyingItems, cancellationToken => result.Copy(selectedFolder, cancellationToken));
						}

						return;
					}
					catch (System.Reflection.TargetInvocationException ex)
					{
						OperationException innerException = ex.InnerException as OperationException;
						if (innerException != null)
						{
							MessageBox.Show(this.ParentForm, innerException.Message, Resources.UI.Forms.ErrorTitle,
								MessageBoxButtons.OK, MessageBoxIcon.Warning);
						}
						else
						{
							throw;
						}

						return;
					}
				}
				else
				{
					return;
				}
			}
		}

		#endregion

		#endregion
	}
}
