using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.Metrics;
using System.Drawing;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Accounts.AutoDiscover;
using RenriVel.Accounts.IM;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlTreeView;
using RenriVel.Common.UI.Themes;
using RenriVel.Contact;
using RenriVel.Import;
using RenriVel.IM;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Contact.Query;
using RenriVel.Storage.Query;
using RenriVel.Storage.Views;
using RenriVel.Streams;
using RenriVel.UI.Forms;
using RenriVel.Utils;
using RenriVel.Utils.Text;
using Xilium.CefGlue;
using TreeNode = RenriVel.Common.UI.Controls.ControlTreeView.TreeNode;
using TreeViewCancelEventArgs = RenriVel.Common.UI.Controls.ControlTreeView.TreeViewCancelEventArgs;

namespace RenriVel.UI.Controls.Folders;

public partial class controlChatFolders : ControlFoldersBase, IUIDispatcher
{
	protected override void Dispose(bool disposing)
	{
		base.Dispose(disposing);
		if (disposing)
		{
			timer?.Dispose();
			components?.Dispose();
			customEmojiHttpClient?.Dispose();
			semaphore.Dispose();
			CultureChanger.Instance.CultureChanged -= Instance_CultureChanged;
			if (imManager != null)
			{
				imManager.IMStatusChanged -= ImAccount_IMStatusChanged;
				imManager.ChatShowOnlineUsersOnlyChanged -= ImAccount_ChatShowOnlineUsersOnlyChanged;
			}
			ThemeManager.Instance.ThemeChanged -= ThemeManager_ThemeChanged;
			GUIStatus.Instance.StatusUpdated -= GuiStatus_StatusUpdated;
			CommonSettings.AlwaysShowAllFoldersChanged -= CommonSettings_AlwaysShowAllFoldersChanged;
		}
	}

	protected override void LoadNodes(IAccount account, bool initialLoad)
	{
		base.LoadNodes(account, initialLoad);
		IAccountWithFolder folderAccount = getFolderAccount(account);
		if (folderAccount != null && ShouldDisplay(folderAccount))
		{
			AddRootAccount(folderAccount);
		}
	}

	protected override void UnloadNodesInternal(bool onlyDetachCallbacks)
	{
		base.UnloadNodesInternal(onlyDetachCallbacks);
		List<IIMAccount> list = accountToNodes.Keys.ToList();
		foreach (IAccountWithFolder item in list)
		{
			if (item == null)
			{
				continue;
			}
			if (!onlyDetachCallbacks)
			{
				RemoveRootAccount(item);
				continue;
			}
			// When only detaching callbacks, the nodes stay in the tree and just the account event
			// handlers are removed.
			if (item.GetHomeSet(FolderType.Chat).FirstOrDefault()?.Account is IIMAccount imAccount)
			{
				RemoveAccountEvents(imAccount);
			}
		}
	}

	protected override bool RemoveAccountNodes(IAccountWithFolder account)
	{
		return RemoveRootAccount(account);
	}

	protected override void AccountConfigurationChanged(object sender, PropertyChangedEventArgs e)
	{
		base.AccountConfigurationChanged(sender, e);
		// Only account renames change what this control displays.
		if (!(e.PropertyName == "AccountName"))
		{
			return;
		}
		foreach (IIMAccount acc in accountToNodes.Keys)
		{
			if (acc.Configuration == sender)
			{
				this.SafeBeginInvoke(delegate
				{
					accountToNodes[acc].Text = AccountUtils.GetLocalizedAccountName(acc.Configuration);
				});
			}
		}
	}

	public bool IsControlMessageEditorActive()
	{
		Form form = FindForm();
		for (Control control = (form != null) ? CommonUIUtils.GetMostDeeplyNestedActiveControl(form) : null; control != null; control = control.Parent)
		{
			if (control is controlMessageEditor)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Contact, special-folder and group nodes hold no folder; their selection is raised without
	/// one, and the chat view takes the node from the tree.
	/// </summary>
	protected override void OnFolderSelectChanged(bool selectedByMouse, ref bool focusAfterSelect)
	{
		if (treeView.SelectedNode is FolderTreeNode || treeView.SelectedNode is MoreLessTreeNode || treeView.SelectedNode == null)
		{
			base.OnFolderSelectChanged(selectedByMouse, ref focusAfterSelect);
		}
		else if (!Disposing && !IsDisposed && suppressFolderCheckSelect == 0 && !removingNode)
		{
			var args = new FolderChangeEventArgs(null, false, selectedByMouse, focusAfterSelect);
			OnFolderSelect(args);
			focusAfterSelect = args.FocusAfterSelect;
		}
	}

	protected override void OnFolderSelect(FolderChangeEventArgs e)
	{
		// Keyboard selection moves focus into the chat, unless a message editor is active, so the
		// user's typing is not interrupted. Mouse selection does not move focus.
		e.FocusAfterSelect = !e.SelectByMouse && !IsControlMessageEditorActive();
		base.OnFolderSelect(e);
	}

	/// <summary>
	/// The one-second delay lets the new selection settle before the group whose re-sort was
	/// postponed for the old selection is sorted.
	/// </summary>
	private async void TreeView_NodeSelected(object sender, TreeViewNodeSelectedEventArgs e)
	{
		// The field is cleared before sorting because UpdateNodesSort may set it again if the
		// selected contact still has to be held back.
		if ((object)nodeToResortAfterSelection != null)
		{
			await Task.Delay(1000);
			TreeNodeEx treeNode = nodeToResortAfterSelection;
			nodeToResortAfterSelection = null;
			UpdateNodesSort(treeNode);
		}
	}

	private void TreeView_NodeClicked(object sender, TreeViewCancelEventArgs e)
	{
		// A mouse click on the warning icon of an account that went offline with an error sets
		// that account to Offline. Any other click on a collapsed account, group or "more" node
		// expands it.
		if (e.Node is ChatAccountTreeNode node && IsWarningClick(e, node))
		{
			SetAccountStatus(node.IMAccount, OnlineStatus.Offline);
		}
		else if ((e.Node is ChatTreeNode || e.Node is MoreLessTreeNode || e.Node is ChatAccountTreeNode) && !e.Node.IsExpanded)
		{
			e.Node.Expand();
		}
	}

	private void TreeView_MouseLeave(object sender, EventArgs e)
	{
		if (lastHoveredNode != null)
		{
			lastHoveredNode.WarningHover = false;
			lastHoveredNode = null;
		}
	}

	private void TreeView_MouseWheel(object sender, MouseEventArgs e)
	{
		Point point = treeView.PointToClient(MousePosition);
		TreeNode nodeAtPoint = treeView.GetNodeAtPoint(point);
		if (nodeAtPoint != null)
		{
			UpdateWarningHover(nodeAtPoint, point);
		}
	}

	private void TreeView_NodeExpanding(object sender, TreeViewCancelEventArgs e)
	{
		if (e.Node is ChatTreeNode chatTreeNode)
		{
			chatTreeNode.SetUnreadCount(0);
		}
	}

	private void TreeView_NodeCollapsing(object sender, TreeViewCancelEventArgs e)
	{
		// A collapsed group that still contains unread chats is marked with -1 instead of a count.
		// Expanding the group resets the mark to 0.
		if (e.Node is ChatTreeNode chatTreeNode && ChatTreeNode.HasUnreadNode(chatTreeNode.Nodes))
		{
			chatTreeNode.SetUnreadCount(-1);
		}
	}

	private bool IsWarningClick(TreeViewCancelEventArgs e, ChatAccountTreeNode node)
	{
		if (e.Action.Method == TreeViewActionMethod.ByMouse && node.ShowWarning)
		{
			return node.WarningBounds.Contains(e.Action.MouseArgs.EnsureNotNull().Location);
		}
		return false;
	}

	private Rectangle GetStatusRectangle(TreeNode node, Graphics graphics, Rectangle textBounds, int statusSize)
	{
		Size size = RenriVel.Common.UI.ScaleUtils.Scale(this, new Size(statusSize, statusSize));
		Font font = node.NodeFont ?? treeView.Font;
		SizeF sizeF = graphics.MeasureString(node.Text, font);
		// The presence dot is placed right after the measured node text and centred vertically on
		// the text bounds.
		Point point = new Point((int)sizeF.Width + textBounds.X, textBounds.Y + textBounds.Height / 2 - size.Height / 2);
		return new Rectangle(point, size);
	}

	private Rectangle GetAvatarRectangle(TreeNode node, Rectangle textBounds)
	{
		SizeF scaleFactor = this.GetScaleFactor();
		Size size = ((node.ImageSize != Size.Empty) ? ScaleUtils.Scale(this, node.ImageSize) : scaleFactor.Scale(new Size(AVATAR_SIZE, AVATAR_SIZE)));
		return new Rectangle(new Point(textBounds.X, textBounds.Top + (textBounds.Height - size.Height) / 2), size);
	}

	private Image getWarningImage(Graphics g, bool hover)
	{
		if (warningImg != null && warningImgHover != null)
		{
			if (!hover)
			{
				return warningImg;
			}
			return warningImgHover;
		}
		// Both images are built once and then cached. They come from the same resource, so hover
		// looks the same as normal.
		Size size = ScaleUtils.Scale(this, new Size(AVATAR_SIZE, AVATAR_SIZE));
		warningImg = MultiResImageResources.ErrorRed.GetSuitableImageForSize(g, size);
		warningImgHover = MultiResImageResources.ErrorRed.GetSuitableImageForSize(g, size);
		if (!hover)
		{
			return warningImg;
		}
		return warningImgHover;
	}

	private void Instance_CultureChanged(object sender, EventArgs e)
	{
		treeView.BeginUpdate();
		foreach (TreeNode node in treeView.Nodes)
		{
			RefreshNodesText(node);
		}
		treeView.EndUpdate();
	}

	private void RefreshNodesText(TreeNode node)
	{
		foreach (TreeNode child in node.Nodes)
		{
			if (child is ChatTreeNode chatTreeNode)
			{
				chatTreeNode.RefreshText();
			}
			RefreshNodesText(child);
		}
	}

	internal bool ShouldDisplay(IAccountWithFolder account)
	{
		return account.AccountType.HasFlag(AccountType.Chat);
	}

	private FolderTreeNode CreateNodeForAccount(IIMAccount imAccount)
	{
		treeView.BeginUpdate();
		IEnumerable<Folder> homeSet = imAccount.GetHomeSet(FolderType.Chat);
		Folder folder = homeSet.First();
		ChatAccountTreeNode chatAccountTreeNode = new ChatAccountTreeNode(this, folder, imAccount)
		{
			Tag = imAccount.Status
		};
		accountToNodes[imAccount] = chatAccountTreeNode;
		AddSubNode(chatAccountTreeNode, ChatSpecialFolderType.SpamInvitations);
		AddSubNode(chatAccountTreeNode, ChatSpecialFolderType.WaitingInvitations);
		AddSubNode(chatAccountTreeNode, ChatSpecialFolderType.Invited);
		AddSubNode(chatAccountTreeNode, ChatSpecialFolderType.Questions);
		AddSubNode(chatAccountTreeNode, ChatSpecialFolderType.NonHuman);
		AddSubNode(chatAccountTreeNode, ChatSpecialFolderType.Channels);
		AddSubNode(chatAccountTreeNode, ChatSpecialFolderType.DirectMessages);
		AddSubNode(chatAccountTreeNode, ChatSpecialFolderType.Multichat);
		// When the account supports channels, channel contacts are filtered out of this view.
		QueryCondition filter = ((!imAccount.SupportsChannels()) ? ((QueryCondition)new TrueQuery()) : new NotQuery(new ImContactTypeQuery(IMContactType.Room)));
		ICollectionView<ContactItem> collectionView = folder.CreateFilteredFolder(filter).CreateContactView(this, System.Threading.CancellationToken.None);
		if (collectionView != null)
		{
			accountContactViews[imAccount] = collectionView;
			collectionView.CollectionChanged += ContactView_CollectionChanged;
			AddContactTreeNodesForAccount(imAccount, collectionView.AsReadOnlyList());
		}
		treeView.EndUpdate();
		return chatAccountTreeNode;
	}

	private void AddRootAccount(IAccountWithFolder rootAccount)
	{
		IEnumerable<Folder> homeSet = rootAccount.GetHomeSet(FolderType.Chat);
		IIMAccount imAccount = homeSet.FirstOrDefault()?.Account as IIMAccount;
		// An empty tree means every account was unloaded, so leftover contact views are discarded.
		// Otherwise the duplicate check below would skip accounts that are being re-added.
		if (treeView.Nodes.Count == 0)
		{
			accountContactViews.Clear();
		}
		// Accounts that are already shown are skipped, so their events are never subscribed twice.
		if (imAccount == null || accountContactViews.ContainsKey(imAccount))
		{
			return;
		}
		imAccount.InitialSyncCompleted += ImAccount_InitialSyncCompleted;
		imAccount.PresenceChanged += ImAccount_PresenceChanged;
		imAccount.OnlineChanged += ImAccount_OnlineChanged;
		imAccount.OwnAvatarChanged += ImAccount_OwnAvatarChanged;
		imAccount.IMConfiguration.SpecialFolderUnreadCount.CollectionChanged += SpecialFolderUnreadCount_CollectionChanged;
		FolderTreeNode folderTreeNode = CreateNodeForAccount(imAccount);
		RootCollection.Add(folderTreeNode);
		string nodeSettingsKey = GetNodeSettingsKey(folderTreeNode);
		// The account is expanded when its key was stored in the saved expand paths, or when the
		// account was just created. A new account also has all of its groups expanded.
		if ((nodeSettingsKey != null && (expandPaths?.Contains(nodeSettingsKey)).GetValueOrDefault()) || imAccount.IMConfiguration.AccountCreated)
		{
			folderTreeNode.Expand();
			if (imAccount.IMConfiguration.AccountCreated)
			{
				foreach (TreeNode node in folderTreeNode.Nodes.ToList())
				{
					node.Expand();
				}
			}
		}
	}

	private bool RemoveRootAccount(IAccountWithFolder rootAccount)
	{
		IEnumerable<Folder> homeSet = rootAccount.GetHomeSet(FolderType.Chat);
		if (!(homeSet.FirstOrDefault()?.Account is IIMAccount imAccount))
		{
			return false;
		}
		RemoveAccountEvents(imAccount);
		// Contacts are removed from the contact-to-node map before the view is disposed, so no
		// stale node references remain.
		if (accountContactViews.TryGetValue(imAccount, out var contactView))
		{
			contactView.CollectionChanged -= ContactView_CollectionChanged;
			foreach (ContactItem item in contactView)
			{
				userToNodes.Remove(item);
			}
			contactView.Dispose();
			accountContactViews.Remove(imAccount);
		}
		if (accountToNodes.TryGetValue(imAccount, out var accountNode))
		{
			// If a chat is selected, the selection is moved to the first remaining contact, or to
			// the default folder, before the account node is removed.
			if (treeView.SelectedNode is ChatTreeNode)
			{
				ContactItem contactItem = FindFirstContact();
				if (contactItem != null)
				{
					SelectContact(contactItem);
				}
				else
				{
					SelectDefaultFolder();
				}
			}
			accountToNodes.Remove(imAccount);
			RootCollection.Remove(accountNode);
			return true;
		}
		return false;
	}

	private void RemoveAccountEvents(IIMAccount imAccount)
	{
		imAccount.InitialSyncCompleted -= ImAccount_InitialSyncCompleted;
		imAccount.PresenceChanged -= ImAccount_PresenceChanged;
		imAccount.OnlineChanged -= ImAccount_OnlineChanged;
		imAccount.OwnAvatarChanged -= ImAccount_OwnAvatarChanged;
		imAccount.IMConfiguration.SpecialFolderUnreadCount.CollectionChanged -= SpecialFolderUnreadCount_CollectionChanged;
	}

	private void ImAccount_InitialSyncCompleted(object sender, IIMAccount account)
	{
		if (accountToNodes.TryGetValue(account, out var accountNode))
		{
			UpdateNodesSort(accountNode, ChatSpecialFolderType.DirectMessages);
			UpdateNodesSort(accountNode, ChatSpecialFolderType.Channels);
			UpdateNodesSort(accountNode, ChatSpecialFolderType.Multichat);
			UpdateNodesSort(accountNode, ChatSpecialFolderType.Archive);
			UpdateNodesSort(accountNode, ChatSpecialFolderType.Muted);
			UpdateNodesSort(accountNode, ChatSpecialFolderType.Groups);
		}
	}

	private void UpdateNodesSort(ChatAccountTreeNode accountNode, ChatSpecialFolderType type)
	{
		foreach (ChatTreeNode item in accountNode.Nodes.OfType<ChatTreeNode>().Where((ChatTreeNode n) => n.Type == type).ToList())
		{
			UpdateNodesSort(item);
		}
	}

	/// <summary>
	/// Re-buckets one chat group's contacts: favourites, chats with unread messages and the most
	/// recently used chats stay directly under the group, and everything else moves under a single
	/// "more" node. The "more" node itself is never re-sorted, so nested calls on it return at
	/// once.
	/// </summary>
	private void UpdateNodesSort(TreeNodeEx treeNode)
	{
		if (treeNode == null || treeNode is MoreLessTreeNode)
		{
			return;
		}
		bool alwaysShowAllFolders = CommonSettings.AlwaysShowAllFolders;
		// At most this many non-favourite, read chats stay visible under the group. Favourites and
		// unread chats are added without counting against it, so the visible list can be longer
		// than ten.
		int limit = 10;
		TreeNode selectedNode = treeView.SelectedNode;
		MoreLessTreeNode moreNode = treeNode.Nodes.OfType<MoreLessTreeNode>().FirstOrDefault();
		List<ChatUserTreeNode> mainNodes = new List<ChatUserTreeNode>(limit);
		List<ChatUserTreeNode> moreNodes = new List<ChatUserTreeNode>();
		// Contacts already tucked under the "more" node are candidates too, so a chat that became
		// active again can move back up.
		List<ChatUserTreeNode> candidates = treeNode.Nodes.OfType<ChatUserTreeNode>().Concat(moreNode?.Nodes.OfType<ChatUserTreeNode>() ?? Array.Empty<ChatUserTreeNode>())
			.ToList();
		// The selected contact is left where it is so it does not jump away under the cursor. One
		// visible slot is reserved for it, and the group is remembered so TreeView_NodeSelected
		// can re-sort it once the selection changes.
		if (selectedNode is ChatUserTreeNode selectedUserNode && candidates.Contains(selectedUserNode) && (HasUnread(selectedUserNode) || !(selectedUserNode.Parent is MoreLessTreeNode) || (object)nodeToResortAfterSelection == treeNode))
		{
			candidates.Remove(selectedUserNode);
			nodeToResortAfterSelection = treeNode;
			limit--;
		}
		foreach (ChatUserTreeNode node in candidates)
		{
			ContactIM contactIM = node.Contact.PrimaryIM.EnsureNotNull();
			// With the "always show all folders" setting on, every contact stays visible and no
			// "more" node is filled.
			if (alwaysShowAllFolders)
			{
				mainNodes.Add(node);
				continue;
			}
			switch (contactIM.Visibility)
			{
			case ChatVisibility.Favorite:
				mainNodes.Add(node);
				continue;
			case ChatVisibility.Hide:
				moreNodes.Add(node);
				continue;
			// Visibility values not listed here are neither shown nor moved. A contact already
			// under one of the two parents keeps its place.
			default:
				continue;
			case ChatVisibility.Unknown:
			case ChatVisibility.FriendsOnly:
				break;
			}
			// Default and FriendsOnly chats with unread messages are always visible. Read ones are
			// placed by the recency pass below.
			if (contactIM.UnreadCount != 0)
			{
				mainNodes.Add(node);
			}
		}
		// The most recently used read chats fill the remaining slots first. For example, with
		// limit 10 and 14 such chats, the 10 newest stay visible and 4 go under "more". If a
		// selected contact took a slot, only 9 stay.
		foreach (ChatUserTreeNode node in candidates.Where((ChatUserTreeNode n) => n.Contact.PrimaryIM.EnsureNotNull().Visibility is ChatVisibility.Unknown or ChatVisibility.FriendsOnly && n.Contact.PrimaryIM.EnsureNotNull().UnreadCount == 0).OrderByDescending((ChatUserTreeNode n) => n.Contact.LastSend))
		{
			if (!mainNodes.Contains(node))
			{
				if (mainNodes.Count < limit)
				{
					mainNodes.Add(node);
				}
				else
				{
					moreNodes.Add(node);
				}
			}
		}
		// Buckets are computed on the calling thread, while the nodes are moved on the UI thread.
		// The lists are captured by the delegate, so they must not be reused after this point.
		this.SafeBeginInvoke(delegate
		{
			try
			{
				treeView.BeginUpdate();
				// There may be no "more" node yet, or more than one. This merges them so the moves
				// below always have exactly one target.
				moreNode = EnsureSingleMoreLessNode(treeNode, moreNode);
				CheckExpand(moreNode);
				foreach (ChatUserTreeNode node in mainNodes.Where((ChatUserTreeNode n) => (object)n.Parent != treeNode).ToList())
				{
					moreNode.Nodes.Remove(node);
					treeNode.Nodes.Add(node);
				}
				foreach (ChatUserTreeNode node in moreNodes.Where((ChatUserTreeNode n) => (object)n.Parent != moreNode).ToList())
				{
					treeNode.Nodes.Remove(node);
					moreNode.Nodes.Add(node);
				}
				// An empty "more" node is removed again, so a group with few chats shows no "more"
				// entry.
				if (!moreNode.Nodes.Any())
				{
					treeNode.Nodes.Remove(moreNode);
				}
				// Removing and re-adding nodes can change the selection, so the node that was
				// selected before is put back.
				treeView.SelectedNode = selectedNode;
			}
			finally
			{
				treeView.EndUpdate();
			}
		});
		// The unread text shown on the node is checked first. The contact's stored unread count is
		// used only when that text is empty.
		bool HasUnread(ChatUserTreeNode n)
		{
			if (string.IsNullOrEmpty(n.UnreadCount))
			{
				return n.Contact.PrimaryIM.EnsureNotNull().UnreadCount != 0;
			}
			return true;
		}
	}

	/// <summary>
	/// Opens the node when its expanded state was saved (see ControlFoldersBase.IsPathExpanded).
	/// </summary>
	private void CheckExpand(TreeNode node)
	{
		if (IsPathExpanded(GetNodeSettingsKey(node)) && !node.IsExpanded)
		{
			node.Expand();
		}
	}

	/// <summary>
	/// Returns the one "more" node under the parent, creating it when none exists. Children of any
	/// extra "more" nodes are moved into the kept one, and the extras are removed. The preferred
	/// node is kept when it is still attached.
	/// </summary>
	private MoreLessTreeNode EnsureSingleMoreLessNode(TreeNodeEx parentNode, MoreLessTreeNode preferredNode)
	{
		void MoveChildren(MoreLessTreeNode from, MoreLessTreeNode to)
		{
			// Takes the first child each time because removing a child shifts the indexes of the
			// others.
			while (from.Nodes.Count > 0)
			{
				TreeNode item = from.Nodes[0];
				from.Nodes.RemoveAt(0);
				to.Nodes.Add(item);
			}
		}
		List<MoreLessTreeNode> list = parentNode.Nodes.OfType<MoreLessTreeNode>().ToList();
		if (list.Count == 0)
		{
			MoreLessTreeNode newNode = preferredNode ?? new MoreLessTreeNode(this);
			parentNode.Nodes.Add(newNode);
			return newNode;
		}
		MoreLessTreeNode primary = ((preferredNode != null && list.Contains(preferredNode)) ? preferredNode : list[0]);
		if (preferredNode != null && primary != preferredNode)
		{
			MoveChildren(preferredNode, primary);
		}
		foreach (MoreLessTreeNode item in list.Where((MoreLessTreeNode n) => n != primary))
		{
			MoveChildren(item, primary);
			item.Remove();
		}
		return primary;
	}

	private void ImAccount_OwnAvatarChanged(object sender, EventArgs e)
	{
		this.SafeBeginInvoke(delegate
		{
			if (sender is IIMAccount key && accountToNodes.TryGetValue(key, out var accountNode))
			{
				if (accountNode.IMAccount.OwnAvatar == null)
				{
					AccountAvatarCache.SetAccountImage((AccountConfiguration)(((IAccount)accountNode.Account).Configuration));
				}
				else
				{
					try
					{
						using ScatteredMemoryStream stream = new ScatteredMemoryStream(accountNode.IMAccount.OwnAvatar);
						using Image image = Image.FromStream(stream);
						AccountAvatarCache.SetAccountImage((AccountConfiguration)(((IAccount)accountNode.Account).Configuration), image);
					}
					catch (Exception)
					{
					}
				}
				accountNode.ResetAppearance();
				treeView.InvalidateNode(accountNode, redrawNow: true);
			}
		});
	}

	private void ImAccount_OnlineChanged(object sender, OnlineStatusEventArgs e)
	{
		this.SafeBeginInvoke(delegate
		{
			if (sender is IIMAccount key && accountToNodes.TryGetValue(key, out var accountNode))
			{
				// The warning is shown only when the account is offline because of an error, and
				// not when it was taken offline on purpose.
				accountNode.ShowWarning = !((IAccount)key).GetOnlineState(out var offlineReason) && offlineReason == OfflineReason.BrokenConnection;
				accountNode.ResetAppearance();
			}
		});
	}

	private async void ImAccount_PresenceChanged(object sender, PresenceStatusEventArgs e)
	{
		// The custom status image is loaded before the node's Tag is swapped, so the repaint can
		// use it.
		if (sender is IIMAccount account && accountToNodes.TryGetValue(account, out var treeNode) && FindNode(account) != null)
		{
			await EnsureCustomImage(account, account.Status);
			this.SafeBeginInvoke(delegate
			{
				treeNode.Tag = account.Status;
				treeView.InvalidateNode(treeNode, redrawNow: true);
			});
		}
	}
}
