using System.Collections.Generic;
using RenriVel.Accounts;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using Controls_base = RenriVel.Resources.UI.Controls_base;
using TreeNode = RenriVel.Common.UI.Controls.ControlTreeView.TreeNode;

namespace RenriVel.UI.Controls.Folders;

public partial class controlChatFolders
{
	/// <summary>
	/// Adds a node for the special folder <paramref name="type"/> at the end of the account's nodes.
	/// </summary>
	private ChatTreeNode AddSubNode(ChatAccountTreeNode accountNode, ChatSpecialFolderType type)
	{
		ChatTreeNode node = new ChatTreeNode(this, accountNode.IMAccount, type, GetSpecialFolderText(type));
		accountNode.Nodes.Add(node);
		return node;
	}

	/// <summary>
	/// Marks an account node's warning icon as hovered while <paramref name="location"/> is over
	/// it (by its last painted bounds); a node hovered before is cleared when the mouse leaves it.
	/// </summary>
	private void UpdateWarningHover(TreeNode node, System.Drawing.Point location)
	{
		if (lastHoveredNode != null && lastHoveredNode != node)
		{
			lastHoveredNode.WarningHover = false;
			lastHoveredNode = null;
		}

		if (node is ChatAccountTreeNode accountNode && accountNode.ShowWarning)
		{
			accountNode.WarningHover = accountNode.WarningBounds.Contains(location);
			lastHoveredNode = accountNode.WarningHover ? accountNode : null;
		}
	}

	/// <summary>The caption of a special folder node.</summary>
	private static string GetSpecialFolderText(ChatSpecialFolderType type) => type switch
	{
		ChatSpecialFolderType.Threads => Controls_base.ChatNodeThreads,
		ChatSpecialFolderType.MentionsReactions => Controls_base.ChatNodeMentionsReactions,
		ChatSpecialFolderType.Drafts => Controls_base.ChatNodeDrafts,
		ChatSpecialFolderType.Channels => Controls_base.ChatNodeChannels,
		ChatSpecialFolderType.DirectMessages => Controls_base.ChatNodeMessages,
		ChatSpecialFolderType.Multichat => Controls_base.ChatNodeMultichat,
		ChatSpecialFolderType.Stars => Controls_base.ChatNodeStars,
		ChatSpecialFolderType.SpamInvitations => Controls_base.ChatNodeSpamInvitations,
		ChatSpecialFolderType.WaitingInvitations => Controls_base.ChatNodeWaitingInvitations,
		ChatSpecialFolderType.Invited => Controls_base.ChatNodeInvited,
		ChatSpecialFolderType.Questions => Controls_base.ChatNodeQuestions,
		ChatSpecialFolderType.NonHuman => Controls_base.ChatNodeNonHuman,
		_ => type.ToString()
	};

	/// <summary>
	/// Adds a node for each contact under <paramref name="parentNode"/>; contacts already shown or
	/// not to be shown are skipped. Each new node is registered in userToNodes.
	/// </summary>
	private void AddContactTreeNodes(TreeNode? parentNode, IEnumerable<ContactItem> contacts)
	{
		if (parentNode == null)
		{
			return;
		}

		foreach (ContactItem contact in contacts)
		{
			if (userToNodes.ContainsKey(contact) || !CanShowContact(contact))
			{
				continue;
			}

			ChatUserTreeNode node = new ChatUserTreeNode(this, (IIMAccount)contact.Folder.Account, contact);
			parentNode.Nodes.Add(node);
			userToNodes[contact] = node;
		}
	}

	/// <summary>
	/// The contact of the first contact node in the tree's order, of <paramref name="account"/> when
	/// one is given; null when there is none.
	/// </summary>
	internal ContactItem? FindFirstContact(IIMAccount? account = null)
	{
		return FindFirstContactNode(treeView.Nodes, account)?.Contact;
	}

	private static ChatUserTreeNode? FindFirstContactNode(RenriVel.Common.UI.Controls.ControlTreeView.TreeNodeCollection nodes, IIMAccount? account)
	{
		foreach (TreeNode node in nodes)
		{
			if (node is ChatUserTreeNode user && (account == null || user.IMAccount == account))
				return user;

			var found = FindFirstContactNode(node.Nodes, account);
			if (found != null)
				return found;
		}
		return null;
	}

	/// <summary>The group node <paramref name="node"/> stands under; null when none.</summary>
	private static ChatGroupTreeNode? GetGroupNode(TreeNode node)
	{
		for (var parent = node.Parent; parent != null; parent = parent.Parent)
		{
			if (parent is ChatGroupTreeNode group)
				return group;
		}
		return null;
	}

	/// <summary>The account node <paramref name="node"/> stands under; null when none.</summary>
	private static ChatAccountTreeNode? GetAccountNode(TreeNode node)
	{
		for (var parent = node.Parent; parent != null; parent = parent.Parent)
		{
			if (parent is ChatAccountTreeNode account)
				return account;
		}
		return null;
	}

	/// <summary>The contacts that have a node in the tree.</summary>
	internal IEnumerable<ContactItem> Contacts => userToNodes.Keys;

	/// <summary>
	/// Selects the node stored under the settings key <paramref name="key"/> (a new window's
	/// start node), loading the nodes first; nothing is selected when no node has the key.
	/// </summary>
	internal void OpenNode(string key)
	{
		ForceLoadNodes();
		FolderTreeNode node = GetNodeFromVirtualPath(key);
		if (node != null)
		{
			ExpandToNode(node);
			treeView.SelectedNode = node;
		}
	}

	/// <summary>
	/// Selects the node of <paramref name="contact"/>, when it has one in the tree.
	/// </summary>
	internal void SelectContact(ContactItem contact)
	{
		if (userToNodes.TryGetValue(contact, out ChatUserTreeNode node))
		{
			treeView.SelectedNode = node;
		}
	}

	/// <summary>
	/// Removes the nodes of the contacts that stand under <paramref name="parentNode"/> and
	/// forgets them in userToNodes.
	/// </summary>
	private void RemoveContactTreeNodes(TreeNode? parentNode, IEnumerable<ContactItem> contacts)
	{
		if (parentNode == null)
		{
			return;
		}

		foreach (ContactItem contact in contacts)
		{
			if (userToNodes.TryGetValue(contact, out ChatUserTreeNode node) && node.Parent == parentNode)
			{
				node.Remove();
				userToNodes.Remove(contact);
			}
		}
	}
}
