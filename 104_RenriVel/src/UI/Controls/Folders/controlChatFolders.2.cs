/*
 * Builds and maintains the per-account chat contact tree. Each incoming batch of contacts is
 * sorted into buckets by flags and contact type, then attached under special folder nodes, team
 * nodes or named group nodes beneath each account node; removal runs the same sorting. Account and
 * contact nodes are looked up in the shared accountToNodes and userToNodes maps, and folder nodes
 * are found among an account node's direct children by their special folder type.
 * RemoveEmptyGroups tidies the tree afterwards by flattening or creating the NoGroup group and
 * dropping empty group and more/less nodes. Drag and drop lets a plain contact be moved onto a
 * group node of its own account, which rewrites its PrimaryIMGroup.
 */
using RenriVel.Accounts;
using RenriVel.Contact;
using RenriVel.IM;
using RenriVel.Security;
using RenriVel.Storage.Application.Contact;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using RenriVel.Common.UI.Controls.ControlTreeView;
using TreeNode = RenriVel.Common.UI.Controls.ControlTreeView.TreeNode;

namespace RenriVel.UI.Controls.Folders;

/// <summary>
/// Provides a folder control for Chat accounts.
/// </summary>
public partial class controlChatFolders : ControlFoldersBase, RenriVel.Storage.Views.IUIDispatcher
{
	/// <summary>
	/// Removes empty stub nodes e.g. groups or folders, which are visible but not 
	/// useful because we don't put items in them.
	/// </summary>
	private void RemoveEmptyGroups(ChatGroupTreeNode? groupNode, ChatAccountTreeNode accountNode)
	{
		// Only groups that already hold nodes count here; empty ones are dropped by the cleanup
		// loop further down.
		var groups = accountNode.Nodes
			.OfType<ChatGroupTreeNode>()
			.Where(g => g.Nodes.Count > 0)
			.ToList();

		// If there is exactly 1 group, and that group is the NoGroup group, it means all
		// folders are empty. Replace the NoGroup group with the account root node.
		if (groups.Count == 1 && groups.First().NoGroup)
		{
			var noGroup = groups.First();
			// Snapshot the children with ToList so the loop does not enumerate the collection it
			// is changing. Example: NoGroup holding three contacts while a 'Sales' group is empty
			// leaves three contacts directly under the account node, and 'Sales' is removed below.
			foreach (var group in noGroup.Nodes.ToList())
			{
				group.Remove();
				accountNode.Nodes.Add(group);
			}

			noGroup.Remove();
		}
		// If there are more than 1 groups, we need a group for the root nodes. 
		// Make this a NoGroup group. Move the nodes that are directly on the account node,
		// to this group.
		else if (groups.Count > 0)
		{
			// Create NoGroup group for root nodes
			var noGroup = groups.FirstOrDefault(n => n.NoGroup);
			if (noGroup is null)
			{
				// The final true marks the node as the NoGroup group, the same flag
				// AddGroupContactTreeNodes passes for contacts with an empty group name.
				noGroup = new ChatGroupTreeNode(this, accountNode.Account, Resources.UI.Controls_base.NoGroup, true);
				accountNode.Nodes.Add(noGroup);

				noGroup.Expand();
			}

			// Re-parent root nodes
			foreach (var node in accountNode.Nodes.Where(n => n is not ChatGroupTreeNode).ToList())
			{
				// When at least one named group holds nodes, every direct child of the account
				// node that is not a group node moves into NoGroup, so nothing sits beside the
				// groups at root level.
				node.Remove();
				noGroup.Nodes.Add(node);
			}
		}

		// Remove any remaining empty group with 0 nodes
		foreach (var group in accountNode.Nodes.OfType<ChatGroupTreeNode>().Where(g => g.Nodes.Count == 0).ToList())
		{
			group.Remove();
		}

		// The given group node is dropped when it has no children or holds only more/less nodes
		// that are themselves empty; a more/less node with children keeps it.
		if (groupNode is not null && !groupNode.Nodes.Any(n => n is not MoreLessTreeNode more || more.Nodes.Any()))
		{
			accountNode.Nodes.Remove(groupNode);
		}

		var allNodes = accountNode.Nodes as IEnumerable<TreeNode>;
		if (groupNode is not null)
		{
			// Union merges the account's children with the group node's children without
			// duplicates, so empty more/less nodes are cleared at both levels.
			allNodes = allNodes.Union(groupNode.Nodes);
		}

		foreach (var node in allNodes.Where(n => n is MoreLessTreeNode && n.Nodes.Count == 0).ToList())
		{
			node.Remove();
		}
	}

	/// <summary>
	/// Sorts a contact batch into nine lists. The team-channel and invited flags win over
	/// everything else, and the rest are placed by GetSpecialFolderType; a type with no case here,
	/// such as None, puts the contact in no list.
	/// </summary>
	private void SpecializeContactTypes(
		IIMAccount account,
		IReadOnlyCollection<ContactItem> contacts, 
		out List<ContactItem> channels, 
		out List<ContactItem> users, 
		out List<ContactItem> multichats, 
		out List<ContactItem> external, 
		out List<ContactItem> teams, 
		out List<ContactItem> groups, 
		out List<ContactItem> teamChannel,
		out List<ContactItem> starred,
		out List<ContactItem> invited)
	{
		channels = new List<ContactItem>();
		users = new List<ContactItem>();
		multichats = new List<ContactItem>();
		external = new List<ContactItem>();
		teams = new List<ContactItem>();
		groups = new List<ContactItem>();
		teamChannel = new List<ContactItem>();
		starred = new List<ContactItem>();
		invited = new List<ContactItem>();

		foreach (var contact in contacts)
		{
			// Contacts currently shown by a temporary node are left out of every list, so neither
			// adding nor removing touches them.
			if (userToNodes.TryGetValue(contact, out var userNode) && userNode is TempTreeNode)
			{
				continue;
			}

			// Checked before GetSpecialFolderType, so a flagged contact lands in teamChannel
			// whatever its ContactType, and a flagged contact with chat disabled is dropped
			// instead of falling through to another bucket.
			if (contact.PrimaryIM?.Flags.HasFlag(ContactChatFlags.TeamChannel) == true)
			{
				if (!global::RenriVel.IM.Utils.IsChatDisabled(contact))
				{
					teamChannel.Add(contact);
				}

				continue;
			}

			if (contact.PrimaryIM?.Flags.HasFlag(ContactChatFlags.IsInvited) == true)
			{
				if (!global::RenriVel.IM.Utils.IsChatDisabled(contact))
				{
					invited.Add(contact);
				}

				continue;
			}

			switch (GetSpecialFolderType(account, contact))
			{
				case ChatSpecialFolderType.DirectMessages:
					{
						users.Add(contact);
						break;
					}
				case ChatSpecialFolderType.Multichat:
					{
						multichats.Add(contact);
						break;
					}
				case ChatSpecialFolderType.Channels:
					{
						channels.Add(contact);
						break;
					}
				case ChatSpecialFolderType.Stars:
					{
						starred.Add(contact);
						break;
					}
				case ChatSpecialFolderType.External:
					{
						external.Add(contact);
						break;
					}
				case ChatSpecialFolderType.Team:
					{
						teams.Add(contact);
						break;
					}
				case ChatSpecialFolderType.Groups:
					{
						groups.Add(contact);
						break;
					}
				case ChatSpecialFolderType.TeamChannel:
					{
						teamChannel.Add(contact);
						break;
					}
			}
		}
	}

	/// <summary>
	/// Flags are tested before contact type and the first match wins. When the account supports a
	/// Groups folder, every remaining enabled contact becomes Groups regardless of type; for
	/// example, a Room contact maps to Groups on such an account and to Channels otherwise. A null
	/// PrimaryIM or a disabled chat yields None.
	/// </summary>
	private static ChatSpecialFolderType GetSpecialFolderType(IIMAccount account, ContactItem contact)
	{
		var im = contact.PrimaryIM;
		if (im is not null && !global::RenriVel.IM.Utils.IsChatDisabled(contact))
		{
			// Guest users
			if (im.Flags.HasFlag(ContactChatFlags.IsInvited))
			{
				return ChatSpecialFolderType.Invited;
			}
			// Starred contacts
			else if (im.Flags.HasFlag(ContactChatFlags.Starred))
			{
				return ChatSpecialFolderType.Stars;
			}
			// Federated contacts
			else if (im.Flags.HasFlag(ContactChatFlags.BeyondOrg))
			{
				return ChatSpecialFolderType.External;
			}
			else if (account.SupportedSpecialFolderTypes.HasFlag(ChatSpecialFolderType.Groups))
			{
				return ChatSpecialFolderType.Groups;
			}
			// Regular contacts
			else if (im.ContactType == IMContactType.Contact)
			{
				return ChatSpecialFolderType.DirectMessages;
			}
			// Multi-chats
			else if (im.ContactType == IMContactType.Multichat)
			{
				return ChatSpecialFolderType.Multichat;
			}
			// Teams
			else if (im.ContactType == IMContactType.Team)
			{
				return ChatSpecialFolderType.Team;
			}
			// Channels
			else if (im.ContactType == IMContactType.Room)
			{
				return ChatSpecialFolderType.Channels;
			}
			// Team channels
			else if (im.ContactType == IMContactType.TeamChannel)
			{
				return ChatSpecialFolderType.TeamChannel;
			}
		}

		return ChatSpecialFolderType.None;
	}

	/// <summary>
	/// Adds contacts from the Chat account to the contacts of the Chat account node.
	/// </summary>
	/// <param name="account">Related Chat account.</param>
	/// <param name="contacts">Contact items.</param>
	private void AddContactTreeNodesForAccount(IIMAccount account, IReadOnlyCollection<ContactItem> contacts)
	{
		// Accounts without a node in the tree are ignored.
		if (!accountToNodes.TryGetValue(account, out var accountNode))
		{
			return;
		}

		// When the account has no Channels, DirectMessages or Multichat folder, those contacts are
		// added straight under the account node.
		var channelsNode = (TreeNodeEx?)FindNodeByType(accountNode, ChatSpecialFolderType.Channels) ?? accountNode;
		var contactNode = (TreeNodeEx?)FindNodeByType(accountNode, ChatSpecialFolderType.DirectMessages) ?? accountNode;
		var multichatNode = (TreeNodeEx?)FindNodeByType(accountNode, ChatSpecialFolderType.Multichat) ?? accountNode;

		// Split out contacts into channels, users, groups, multichats, and teams
		SpecializeContactTypes(account, contacts, out var specialists, out var users, out var multichats, out var externals, out var teams, out var groups, out var teamChannels, out var starred, out var invited);

		AddContactTreeNodes(contactNode, users);
		AddContactTreeNodes(multichatNode, multichats);
		AddContactTreeNodes(channelsNode, specialists);

		// Stars, External and Invited folders are created on demand, and only when the batch has
		// contacts for them.
		if (starred.Count > 0)
		{
			var starredNode = FindNodeByType(accountNode, ChatSpecialFolderType.Stars) ?? AddSubNode(accountNode, ChatSpecialFolderType.Stars);
			AddContactTreeNodes(starredNode, starred);
		}

		if (externals.Count > 0)
		{
			var externalNode = FindNodeByType(accountNode, ChatSpecialFolderType.External) ?? AddSubNode(accountNode, ChatSpecialFolderType.External);
			AddContactTreeNodes(externalNode, externals);
		}

		if (invited.Count > 0)
		{
			var invitedNode = FindNodeByType(accountNode, ChatSpecialFolderType.Invited) ?? AddSubNode(accountNode, ChatSpecialFolderType.Invited);
			AddContactTreeNodes(invitedNode, invited);

			invitedNode?.Expand();
		}

		// A team channel is attached only to a team node already under the account node whose Uin
		// equals the team id from GetTeamId; with no such node this loop does not add it.
		foreach (var teamChannel in teamChannels)
		{
			var channelTeamId = GetTeamId(account, teamChannel.ComponentUid) ?? string.Empty;
			// Find new teams, they're not in the contact cache yet.
			if (accountNode.Nodes.FirstOrDefault(n => n is ChatTeamTreeNode team && team.Contact.PrimaryIM?.Uin == channelTeamId) is TreeNodeEx teamNode)
			{
				AddContactTreeNodes(teamNode, [teamChannel]);
			}
		}

		// The whole batch is passed so AddTeamContactTreeNodes can resolve channels from it before
		// searching the contact folder; teams created there get their channels that way rather
		// than through the loop above.
		AddTeamContactTreeNodes(accountNode, account, teams, contacts);
		AddGroupContactTreeNodes(accountNode, account, groups);
	}

	private void RemoveContactTreeNodesFromAccount(IIMAccount account, IReadOnlyCollection<ContactItem> contacts)
	{
		if (!accountToNodes.TryGetValue(account, out var accountNode))
		{
			return;
		}

		// Unlike when adding, there is no fallback to the account node here, so a missing folder
		// yields null.
		var channelsNode = FindNodeByType(accountNode, ChatSpecialFolderType.Channels);
		var contactNode = FindNodeByType(accountNode, ChatSpecialFolderType.DirectMessages);
		var multichatNode = FindNodeByType(accountNode, ChatSpecialFolderType.Multichat);
		var externalNode = FindNodeByType(accountNode, ChatSpecialFolderType.External);
		var starredNode = FindNodeByType(accountNode, ChatSpecialFolderType.Stars);
		var invitedNode = FindNodeByType(accountNode, ChatSpecialFolderType.Invited);

		// Split out contacts into channels, users, groups, multichats, and teams
		SpecializeContactTypes(account, contacts, out var specialists, out var users, out var multichats, out var externals, out var teams, out var groups, out var teamChannels, out var starred, out var invited);

		RemoveContactTreeNodes(contactNode, users);
		RemoveContactTreeNodes(multichatNode, multichats);
		RemoveContactTreeNodes(channelsNode, specialists);
		RemoveContactTreeNodes(externalNode, externals);
		// Team nodes hang directly under the account node.
		RemoveContactTreeNodes(accountNode, teams);
		RemoveContactTreeNodes(starredNode, starred);
		RemoveContactTreeNodes(invitedNode, invited);

		// Group contacts and team channels sit under group or team nodes that vary per contact, so
		// they are removed through each contact's current parent instead.
		RemoveContactTreeNodesFromAccountNode(accountNode, groups);
		RemoveContactTreeNodesFromAccountNode(accountNode, teamChannels);
	}

	/// <summary>
	/// For each contact with a parented node in userToNodes, removes it from that parent, then
	/// removes the parent too once it has no children left, for example a group whose last contact
	/// went away.
	/// </summary>
	private void RemoveContactTreeNodesFromAccountNode(TreeNode accountNode, List<ContactItem> contacts)
	{
		foreach (var contact in contacts)
		{
			if (userToNodes.TryGetValue(contact, out var node) && node.Parent != null)
			{
				var parentNode = node.Parent;

				RemoveContactTreeNodes(parentNode, [contact]);

				if (!parentNode.Nodes.Any())
				{
					parentNode.Remove();
				}
			}
		}
	}

	protected override void StartDrag(TreeNodeDragEventArgs e)
	{
		base.StartDrag(e);

		// Only plain contacts start a drag, carrying the ContactItem as a Move; multichats,
		// channels and teams cannot be dragged.
		if (e.Node is ChatUserTreeNode userNode &&
			userNode.Contact.PrimaryIM?.ContactType == IMContactType.Contact)
		{
			DoDragDrop(userNode.Contact, DragDropEffects.Move);
		}
	}

	protected override bool IsAccountRootNode(TreeNode node) => node is ChatAccountTreeNode;

	/// <summary>
	/// Only account root nodes can be reordered, and only relative to other account roots.
	/// </summary>
	protected override bool AllowNodeReorder(TreeNode node, TreeNode targetNode) =>
		IsAccountRootNode(node) && IsAccountRootNode(targetNode);

	protected override void OnAccountPriorityChanged(IAccountWithFolder account)
	{
		// Only IM accounts that already have a node in the tree are resorted.
		if (account is IIMAccount im && accountToNodes.TryGetValue(im, out var node))
		{
			ResortNode(node);
		}
	}

	private void treeView_DragOver(object sender, DragEventArgs drgevent)
	{
		// Drag event coordinates are in screen space, hence PointToClient before hit-testing.
		var point = new Point(drgevent.X, drgevent.Y);
		var dragAndDropTarget = treeView.GetNodeAtPoint(treeView.PointToClient(point));
		var dragAndDropObject = drgevent.Data?.GetData(typeof(ContactItem)) as ContactItem;

		// Move is offered only onto a group node of the same account as the dragged contact's
		// folder, and not onto the group it is already in; anything else shows no drop.
		if (dragAndDropObject is not null && dragAndDropObject?.PrimaryIM is not null &&
			dragAndDropTarget is ChatGroupTreeNode node && 
			node.IMAccount == dragAndDropObject.Folder.Account)
		{
			var imGroup = dragAndDropObject.PrimaryIM.Group;

			drgevent.Effect = node.Text != imGroup ? DragDropEffects.Move : DragDropEffects.None;
		}
		else
		{
			drgevent.Effect = DragDropEffects.None;
		}
	}

	private void treeView_DragDrop(object sender, DragEventArgs drgevent)
	{
		var point = new Point(drgevent.X, drgevent.Y);
		var dragAndDropTarget = treeView.GetNodeAtPoint(treeView.PointToClient(point));
		var dragAndDropObject = drgevent.Data?.GetData(typeof(ContactItem)) as ContactItem;

		if (dragAndDropObject is not null && dragAndDropTarget is ChatGroupTreeNode aclTarget)
		{
			// Dropping on NoGroup clears the group to an empty string; otherwise the group node's
			// text becomes the contact's new group.
			dragAndDropObject.PrimaryIMGroup = aclTarget.NoGroup ? string.Empty : dragAndDropTarget.Text;
		}
	}

	/// <summary>
	/// Searches only the account node's direct children and returns the first node of the given
	/// special folder type, or null.
	/// </summary>
	private static ChatTreeNode? FindNodeByType(ChatAccountTreeNode accountNode, ChatSpecialFolderType type)
	{
		return (ChatTreeNode?)accountNode.Nodes.FirstOrDefault(n => n is ChatTreeNode ctn && ctn.Type == type);
	}

	/// <summary>
	/// Creates a team node per visible team, ordered by FileAs, and fills it with its channels.
	/// Each non-USER URI of the team is a channel ComponentUid, looked up first in the given batch
	/// and then in the first folder of the account's contact home set; channels not found or with
	/// chat disabled are left out.
	/// </summary>
	private void AddTeamContactTreeNodes(TreeNodeEx? parentNode, IIMAccount account, IReadOnlyCollection<ContactItem> teams, IReadOnlyCollection<ContactItem> contacts)
	{
		if (parentNode is null || !teams.Any())
		{
			return;
		}

		foreach (var contact in teams.OrderBy(t => t.FileAs).Where(c => CanShowContact(c)))
		{
			var teamNode = new ChatTeamTreeNode(this, account, contact);
			parentNode.Nodes.Add(teamNode);

			var channels = new List<ContactItem>();
			foreach (var homepage in contact.URIs.Where(u => u.Purpose != "USER"))
			{
				var channel = contacts
					.FirstOrDefault(c => c.ComponentUid == homepage.Url) ?? 
						account.GetHomeSet(RenriVel.Storage.Application.FolderType.Contact).First().ContactItems.FindItemByComponentUid(homepage.Url);

				if (channel != null && global::RenriVel.IM.Utils.IsChatDisabled(channel))
				{
					continue;
				}

				if (channel is not null)
				{
					channels.Add(channel);
				}
			}

			AddContactTreeNodes(teamNode, channels);
		}
	}

	private void AddGroupContactTreeNodes(TreeNodeEx? parentNode, IIMAccount account, IReadOnlyCollection<ContactItem> groups)
	{
		if (parentNode is null)
		{
			return;
		}

		// Flat layout: when no visible contact has a group name and the parent has no group nodes
		// yet, contacts go straight under the parent with no group nodes at all.
		if (groups.Where(c => CanShowContact(c)).All(c => c.PrimaryIMGroup.IsNullOrEmpty()) &&
			!parentNode.Nodes.Any(n => n is ChatGroupTreeNode))
		{
			AddContactTreeNodes(parentNode, groups);
			return;
		}

		// Otherwise one group node per group name, in name order. Example: contacts with groups
		// '', 'Sales' and 'Sales' give a NoGroup node holding one contact and a 'Sales' node
		// holding two.
		foreach (var contactGroup in groups.Where(c => CanShowContact(c)).GroupBy(c => c.PrimaryIMGroup).OrderBy(g => g.Key))
		{
			var noName = contactGroup.Key.IsNullOrEmpty();
			var name = noName ? Resources.UI.Controls_base.NoGroup : contactGroup.Key;

			// Existing group nodes are matched by their displayed text, so repeated batches reuse
			// the same node.
			var groupNode = parentNode.Nodes.OfType<ChatGroupTreeNode>().FirstOrDefault(n => n.Text == name);
			if (groupNode is null)
			{
				groupNode = new ChatGroupTreeNode(this, account, name, noName);
			}

			// A newly created node has no parent yet and is attached under the parent here.
			if (groupNode.Parent != parentNode)
			{
				groupNode?.Parent?.Nodes.Remove(groupNode);
				parentNode.Nodes.Add(groupNode);
			}

			AddContactTreeNodes(groupNode, contactGroup.ToList());
		}
	}

	/// <summary>
	/// Visibility filter applied to teams and group contacts.
	/// </summary>
	private bool CanShowContact(ContactItem contact)
	{
		// With the online-only setting off, every contact is shown.
		if (!IMManager.Instance.ChatShowOnlineUsersOnly)
		{
			return true;
		}

		// Under the online-only setting, a contact whose primary IM is not a ContactIM is hidden,
		// while accounts with DisableChatOnlinePresence show all their contacts.
		if (contact.PrimaryIM is not ContactIM im)
		{
			return false;
		}

		// Unmanaged chat account
		if (((IIMAccount)contact.Folder.Account).Capabilities.HasFlag(IMAccountCapabilities.DisableChatOnlinePresence))
		{
			return true;
		}

		// Only direct contacts are filtered by status: Offline, NotSupported and Invisible hide
		// them and any other status shows them; multichats, rooms, teams and other types always
		// show.
		return im.ContactType switch
		{
			IMContactType.Contact => ((IIMAccount)contact.Folder.Account).GetUinOnlineStatus(im).Status switch
			{
				OnlineStatus.Offline => false,
				OnlineStatus.NotSupported => false,
				OnlineStatus.Invisible => false,
				_ => true,
			},
			_ => true,
		};
	}

	/// <summary>
	/// Uin of the team that lists the channel among its URIs (every purpose but USER), or null.
	/// </summary>
	private static string GetTeamId(IIMAccount account, string channelComponentUid)
	{
		// Searches every folder of the contact home set, not just the first. HasFlag on
		// ContactType means any contact type with the Team bit set qualifies.
		return account.GetHomeSet(RenriVel.Storage.Application.FolderType.Contact)
			.SelectMany(folder => folder.ContactItems)
			.FirstOrDefault(c => c.PrimaryIM != null && c.PrimaryIM.ContactType.HasFlag(IMContactType.Team) && c.URIs.Any(u => u.Purpose != "USER" && u.Url == channelComponentUid))
			?.PrimaryIM.Uin;
	}
}
