using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Accounts.IM;
using RenriVel.Abstractions;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Contact;
using RenriVel.IM;
using RenriVel.Resources.UI;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Contact;
using RenriVel.Storage.Contact.Data;
using RenriVel.Storage.Contact.Query;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Query;
using RenriVel.Storage.Task;
using RenriVel.Storage.Views;
using IMUtils = RenriVel.IM.Utils;
using TreeNode = RenriVel.Common.UI.Controls.ControlTreeView.TreeNode;

namespace RenriVel.UI.Controls.Folders
{
    public partial class controlChatFolders : ControlFoldersBase, IUIDispatcher
	{
		private async void ImAccount_IMStatusChanged(object sender, IMContactAndStatusEventArgs e)
		{
			if (e.Contact is not ContactItem contact)
			{
				return;
			}

			IIMAccount account = (IIMAccount)contact.Folder.Account;
			bool showNode = CanShowContact(contact);
			if (userToNodes.TryGetValue(contact, out ChatUserTreeNode? node))
			{
				if (node != null)
				{
					await EnsureCustomImage(account, e.Status);
					this.SafeBeginInvoke(() =>
					{
						if (showNode)
						{
							node.Tag = e.Status;
							treeView.InvalidateNode(node);
						}
						else
						{
							userToNodes.Remove(contact);
							node.Remove();
						}
					});
				}
			}
			else if (showNode)
			{
				this.SafeBeginInvoke(() =>
				{
					AddContactTreeNodesForAccount(account, [contact]);
				});
			}
		}

		private void ImAccount_ChatShowOnlineUsersOnlyChanged(object? sender, EventArgs e)
		{
			menuItem_Context_ShowOnlineUsersOnly.Checked = IMManager.Instance.ChatShowOnlineUsersOnly;
			foreach (IIMAccount account in Program.AccountManager.LocalIMAccounts)
			{
				RemoveRootAccount(account);
				AddRootAccount(account);
			}
		}

		private void SpecialFolderUnreadCount_CollectionChanged(object sender, NotifyCollectionChangedEventArgs<KeyValuePair<ChatSpecialFolderType, int>> e)
		{
			if (e.NewItems == null)
			{
				return;
			}

			foreach (KeyValuePair<ChatSpecialFolderType, int> item in e.NewItems)
			{
				var nodes = treeView.Nodes.SelectMany(n => n.Nodes).OfType<ChatTreeNode>().Where(n => n.Type == item.Key);
				foreach (ChatTreeNode node in nodes)
				{
					this.SafeBeginInvoke(() =>
					{
						node.ResetAppearance();
						treeView.InvalidateNode(node);
					});
				}
			}
		}
        private async Task EnsureCustomImage(IIMAccount account, ExtendedOnlineStatus status)
        {
            if (!IMAccountImagesManager.Of(account).ContainsKey(Constants.IMAccountImages.CustomParticipant))
            {
                await IMAccountImagesManager.Of(account).Fetch();
                this.SafeBeginInvoke(() =>
                {
                    AddAccountCustomImageResources(account, "participant");
                });
            }
            if (status.IsCustomIMParticipantStatus && !IMAccountImagesManager.Of(account).ContainsKey(status.CustomIMParticipantStatus.ImageURI))
            {
                await IMAccountImagesManager.Of(account).Fetch(status.CustomIMParticipantStatus.ImageURI, CustomFetch.ImageURI);
                this.SafeBeginInvoke(() =>
                {
                    AddAccountCustomImageResources(account, status.CustomIMParticipantStatus.ImageURI);
                });
            }
        }

        /// <summary>
        /// Makes the account's image kept under <paramref name="key"/> available to the views
        /// (image:ACCOUNTUID/KEY) and repaints the tree.
        /// </summary>
        private void AddAccountCustomImageResources(IIMAccount account, string key)
        {
            System.Drawing.Image? image = IMAccountImagesManager.Of(account).GetImage(key);
            if (image != null)
            {
                InternetProtocol.ImageProtocol.AddOrReplaceImage(((IAccount)account).Configuration.ConfigurationUID + "/" + key, image);
                treeView.Invalidate();
            }
        }

        private ChatAccountTreeNode? FindNode(IIMAccount account)
		{
			return treeView.Nodes.OfType<ChatAccountTreeNode>().FirstOrDefault(n => ((IAccount)n.IMAccount).Configuration.ConfigurationUID == ((IAccount)account).Configuration.ConfigurationUID && ((IAccount)n.IMAccount).Configuration.ProtocolName == ((IAccount)account).Configuration.ProtocolName);
		}

		[SuppressMessage("Usage", "VSTHRD101:Avoid unsupported async delegates", Justification = "Queries don't use async.")]
		[SuppressMessage("ReSharper", "AccessToDisposedClosure", Justification = "Queries don't use async.")]
		private void ContactView_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs<ContactItem> e)
		{
			IIMAccount? account = accountContactViews.FirstOrDefault(kvp => kvp.Value == sender).Key;
			if (account == null)
			{
				return;
			}

			Dictionary<TreeNodeEx, List<ContactItem>> itemsToAdd = new();

			// The view tells of a changed contact as Replace: its node is updated in place (removed and added
			// again, the group losing its only node collapsed).
			if ((e.Action == NotifyCollectionChangedAction.Add || e.Action == NotifyCollectionChangedAction.Replace) && e.NewItems != null)
			{
				treeView.BeginUpdate();
				ContactItem? selectedContact = null;
				foreach (ContactItem contact in e.NewItems)
				{
					if (userToNodes.TryGetValue(contact, out var treeNode))
					{
						UpdateNodeOnChange(account, treeNode, contact, itemsToAdd, out selectedContact);
					}
					else if (contact.PrimaryIM?.ContactType == IMContactType.Team)
					{
						ContactIM im = contact.PrimaryIM!;
						
						if (!(im.Flags).HasFlag(ContactChatFlags.IsHidden))
						{
							if (im.Flags.HasFlag(ContactChatFlags.Starred))
							{
								ChatAccountTreeNode accountNode = accountToNodes[account];
								ChatTreeNode nodeFavorites = FindNodeByType(accountNode, ChatSpecialFolderType.Favourites) ?? AddSubNode(accountNode, ChatSpecialFolderType.Favourites)!;
								if (nodeFavorites != null)
								{
									itemsToAdd[nodeFavorites] = [contact];
								}
							}
							else
							{
								if (accountToNodes.ContainsKey(account))
								{
									ChatTeamTreeNode teamNode = accountToNodes[account].Nodes.OfType<ChatTeamTreeNode>().FirstOrDefault(n => n.Contact.PrimaryIM?.Uin == im.Uin)!;
									if (teamNode != null)
									{
										if (IMUtils.IsChatDisabled(contact))
										{
											teamNode.Remove();
										}
										else
										{
											teamNode.Text = contact.FileAs;
										}
									}
								}
								

								CheckTeamChannels(account, contact);
							}
						}
					}
					else
					{
						CheckShouldAddToTreeView(contact, account, itemsToAdd);
					}
				}

				foreach (KeyValuePair<TreeNodeEx, List<ContactItem>> items in itemsToAdd)
				{
					List<ContactItem> itemsToAdd2 = new List<ContactItem>();
					foreach (ContactItem item in items.Value)
					{
						userToNodes.TryGetValue(item, out ChatUserTreeNode? node);
						if (node is null || node is TempTreeNode)
						{
							itemsToAdd2.Add(item);
						}
					}

					AddContactTreeNodes(items.Key, itemsToAdd2);
				}

				if (selectedContact != null)
				{
					SelectContact(selectedContact);
				}
				
				treeView.EndUpdate();
			}
			else
			{
				UpdateTreeViewNodes(account, e);
			}
		}
		
		/// <summary>
		/// If after the update the node can not be placed where it was before removes it and places it correctly
		/// </summary>
		private void UpdateNodeOnChange(IIMAccount account, ChatUserTreeNode treeNode, ContactItem contact, Dictionary<TreeNodeEx, List<ContactItem>> itemsToAdd, out ContactItem? selectedContact)
		{
			selectedContact = null;
			if (treeNode is TempTreeNode)
			{
				selectedContact = treeNode.Contact;
				userToNodes.Remove(treeNode.Contact);
				treeNode.Remove();
				treeNode = null!;
			}

			if (treeNode == null)
			{
				CheckShouldAddToTreeView(contact, account, itemsToAdd);
				return;
			}

			if (account.SupportedSpecialFolderTypes.HasFlag(ChatSpecialFolderType.GroupBy))
			{
				TreeNode oldParent = treeNode.Parent!;
				UpdateGroupNode(contact, treeNode, account);
				if (oldParent != treeNode.Parent)
					UpdateNodesSort((TreeNodeEx)oldParent);
				UpdateNodesSort((TreeNodeEx)treeNode.Parent);

			}
			if (accountToNodes.ContainsKey(account))
			{
				ChatAccountTreeNode accountTreeNode = accountToNodes[account];
				ChatSpecialFolderType currentParentType = ChatSpecialFolderType.None;

				ChatSpecialFolderType currentNodeType = GetSpecialFolderType(treeNode.IMAccount, treeNode.Contact);
				if (treeNode.Parent is MoreLessTreeNode)
				{
					ChatTreeNode? parentNode = (treeNode.Parent.Parent as ChatTreeNode);
					if (parentNode != null)
					{
						currentParentType = parentNode.Type;
					}
				}
				else if (treeNode.Parent is ChatTreeNode parentNode)
				{
					currentParentType = parentNode.Type;
				}
				bool shouldUnselect = false;

				if (IMUtils.IsChatDisabled(treeNode.Contact))
				{
					shouldUnselect = treeView.SelectedNode == treeNode;
					userToNodes.Remove(treeNode.Contact);
					TreeNode? parent = treeNode.Parent;
					treeNode.Remove();
					if (parent?.Nodes.Count == 0 && !(parent is IEmptyChatNode))
					{
						parent.Remove();
					}
				}
				else if (treeNode.Contact.PrimaryIM?.ContactType == IMContactType.Room && currentParentType != ChatSpecialFolderType.Team)
				{
					UpdateNodeParentTeam(treeNode);
				}
				else if (treeNode.Contact.PrimaryIM is ContactIM im && im.ContactType != IMContactType.Room && currentParentType == ChatSpecialFolderType.Team && !im.Flags.HasFlag(ContactChatFlags.JoinedChannelsOnly))
				{
					treeNode.Remove();
					userToNodes.Remove(treeNode.Contact);

					ChatTreeNode nodeFavorites = FindNodeByType(accountTreeNode, currentNodeType) ?? AddSubNode(accountTreeNode, currentNodeType)!;
					AddContactTreeNodes(nodeFavorites, [treeNode.Contact]);
				}
				else if (IsParentChanged(currentParentType, currentNodeType, treeNode))
				{
					if (currentNodeType == ChatSpecialFolderType.Team && treeNode != null)
					{
						ChatUserTreeNode changedToTeamNode = treeNode;
						ChatTeamTreeNode newTeamNode = new ChatTeamTreeNode(this, changedToTeamNode.IMAccount, changedToTeamNode.Contact)!;
						userToNodes.Remove(treeNode.Contact);
						changedToTeamNode.Remove();
						accountTreeNode.Nodes.Add(newTeamNode);
					}
					else
					{
						bool shouldSelect = treeView.SelectedNode == treeNode;
						TreeNode? nodeInsertTo;
						if (currentNodeType != ChatSpecialFolderType.Team)
						{
							nodeInsertTo = FindNodeByType(accountTreeNode, currentNodeType);
							if (nodeInsertTo == null)
							{
								nodeInsertTo = AddSubNode(accountTreeNode, currentNodeType);
							}
						}
						else
						{
							nodeInsertTo = accountTreeNode;
						}
						TreeNode? parentNode = treeNode.Parent;
						treeNode.Remove();
						ChatUserTreeNode newNode = (ChatUserTreeNode)treeNode.Clone();
						newNode.ResetAppearance();

						if (nodeInsertTo != null)
						{
							nodeInsertTo.Nodes.Add(newNode);
						}
						
						if (parentNode?.Nodes.Count == 0 && !(parentNode is IEmptyChatNode))
						{
							accountTreeNode.Nodes.Remove(parentNode);
						}
						userToNodes[treeNode.Contact] = newNode;
						if (shouldSelect)
						{
							treeView.SelectedNode = newNode;
						}
					}
				}
				
				if (shouldUnselect)
				{
					ContactItem? newContact = FindFirstContact((IIMAccount)treeNode.Contact.Folder.Account);
					if (newContact != null)
					{
						SelectContact(newContact);
					}
				}

				UpdateNodesSort(accountTreeNode, currentParentType);
			}

			treeNode.ResetAppearance();
		}

		private void UpdateTreeViewNodes(IIMAccount account, NotifyCollectionChangedEventArgs<ContactItem> e)
		{
			treeView.BeginUpdate();
			if (e.OldItems != null && e.OldItems.Count > 0)
			{
				TreeNode? selected = treeView.SelectedNode;
				RemoveContactTreeNodesFromAccount(account, e.OldItems.ToList());

				if (selected is ChatUserTreeNode treeNode && e.OldItems.Contains(treeNode.Contact))
				{
					ContactItem? contact = FindFirstContact((treeNode.Contact.Folder.Account as IIMAccount)!);
					if (contact != null)
					{
						SelectContact(contact);
					}
				}
			}

			if (e.NewItems != null && e.NewItems.Count > 0)
			{
				AddContactTreeNodesForAccount(account, e.NewItems.ToList());
			}
			treeView.EndUpdate();
		}

		private bool IsParentChanged(ChatSpecialFolderType currentParentType, ChatSpecialFolderType currentNodeType, ChatUserTreeNode treeNode)
		{
			if ((treeNode.Contact.PrimaryIM?.Flags.HasFlag(ContactChatFlags.JoinedChannelsOnly) == true || treeNode.Contact.PrimaryIM?.ContactType == IMContactType.Room) && currentParentType == ChatSpecialFolderType.Team)
				return false;
			else if ((treeNode.Contact.Folder.Account as IIMAccount)?.SupportsChannels() == false)
				return false;

			return currentParentType != currentNodeType && currentNodeType != ChatSpecialFolderType.None;
		}

		/// <summary>
		/// Updates team via which we joined the room
		/// </summary>
		private void UpdateNodeParentTeam(ChatUserTreeNode treeNode)
		{
			void ChangeParent(TreeNode parent, ChatUserTreeNode node)
			{
				node.Remove();
				ChatUserTreeNode newNode = (ChatUserTreeNode)node.Clone();
				parent.Nodes.Add(newNode);
				userToNodes[node.Contact] = newNode;
			}

			IContactRepositoryItem? contactRepositoryItem = treeNode.Contact.Folder.ContactItems.ItemRepository.Find(new HomepageQuery("CHANNEL", treeNode.Contact.ComponentUid, true)).FirstOrDefault();
			if (contactRepositoryItem is null)
			{
				return;
			}
			ContactItem contact = treeNode.Contact.Folder.ContactItems.FindItemByComponentUid(contactRepositoryItem.ComponentUid)!;
			ChatTeamTreeNode? parentNode = FindTeamNode(contact);

			if (parentNode == null)
			{
				return;
			}

			if (treeNode.Parent is MoreLessTreeNode && treeNode.Parent.Parent is ChatTreeNode moreLessParent)
			{
				if ((TreeNode)moreLessParent != parentNode)
				{
					ChangeParent(parentNode, treeNode);
				}
			}
			else if (treeNode.Parent is ChatTreeNode parent)
			{
				if ((TreeNode)parent != parentNode)
				{
					ChangeParent(parentNode, treeNode);
				}
			}
			else
			{
				ChangeParent(parentNode, treeNode);
			}
		}

		private ChatTeamTreeNode? FindTeamNode(ContactItem contact)
		{
			if (contact.PrimaryIM?.ContactType != IMContactType.Team)
			{
				return null;
			}

			ChatAccountTreeNode? accountTreeNode = FindNode((IIMAccount)contact.Folder.Account);
			if (accountTreeNode == null)
			{
				return null;
			}

			return accountTreeNode.Nodes.OfType<ChatTeamTreeNode>().FirstOrDefault(n => n.Contact.ComponentUid == contact.ComponentUid);
		}
		
		private void CheckShouldAddToTreeView(ContactItem contact, IIMAccount account, Dictionary<TreeNodeEx, List<ContactItem>> itemsToAdd)
		{
			if (!IMUtils.IsChatDisabled(contact) && contact.PrimaryIM?.ContactType == IMContactType.Chat)
			{
				ChatSpecialFolderType cat = GetSpecialFolderType(account, contact);
				if (cat != ChatSpecialFolderType.None)
				{
					ChatAccountTreeNode accountNode = accountToNodes[account];
					ChatTreeNode? nodeToAdd = FindNodeByType(accountNode, cat);
					if (nodeToAdd != null)
					{
						if (itemsToAdd.TryGetValue(nodeToAdd, out var contactToAdd))
						{
							contactToAdd.Add(contact);
						}
						else
						{
							itemsToAdd.Add(nodeToAdd, [contact]);
						}
					}
					else if (contact.PrimaryIM.Flags.HasFlag(ContactChatFlags.Starred))
					{
						nodeToAdd = AddSubNode(accountNode, ChatSpecialFolderType.Favourites);
						if (nodeToAdd != null)
						{
							nodeToAdd.Expand();
							itemsToAdd[nodeToAdd] = [contact];
						}
					}
				}
			}
		}
		
		private void CheckTeamChannels(IIMAccount account, ContactItem team)
		{
			//Check if team has channels that are not in the list
			List<ContactItem> channelsToAdd = new List<ContactItem>();
			Folder contactFolder = team.Folder.Account.GetHomeSet(FolderType.Contact).First();
			foreach (ContactHomepage contactHomepage in team.URIs.Where(u =>u.Purpose == "MEMBER" ||u.Purpose == "CHANNEL"))
			{
				ContactItem? childContact = contactFolder.ContactItems.FindItemByComponentUid(contactHomepage.Url);
				if (childContact != null && !childContact.IsChatDisabled() && !userToNodes.ContainsKey(childContact))
				{
					channelsToAdd.Add(childContact);
				}
				else if (childContact != null && userToNodes.ContainsKey(childContact))
				{
					ChatUserTreeNode node = userToNodes[childContact];
					if (node != null)
					{
						UpdateNodeParentTeam(node);
					}
				}
			}

			if (channelsToAdd.Count > 0)
			{
				AddContactTreeNodesForAccount(account, channelsToAdd!);
			}
		}

		private void UpdateGroupNode(ContactItem contact, ChatUserTreeNode treeNode, IIMAccount account)
		{
			ContactIM im = contact.PrimaryIM!.EnsureNotNull();
			bool isNoGroup = string.IsNullOrEmpty(im.Group);
			string group = isNoGroup ? Controls_base.NoGroup : im.Group!;
			ChatGroupTreeNode? groupTreeNode = GetGroupNode(treeNode);
			ChatAccountTreeNode? accountTreeNode = GetAccountNode(treeNode);
			bool groupChanged = treeNode.Name != group;
			bool isSelectedNode = treeNode == treeView.SelectedNode;
			if (accountTreeNode != null && (groupTreeNode == null || groupTreeNode.Text != group) && groupChanged)
			{
				ChatGroupTreeNode? groupNode = accountTreeNode.Nodes.OfType<ChatGroupTreeNode>().FirstOrDefault(n => n.Text == group);
				if (groupNode != null)
				{
					treeNode.Parent?.Nodes.Remove(treeNode);
					groupNode.Nodes.Add(treeNode);
				}
				else
				{
					ChatGroupTreeNode newGroupNode = new ChatGroupTreeNode(this, account, group, isNoGroup);
					treeNode.Parent?.Nodes.Remove(treeNode);
					newGroupNode.Nodes.Add(treeNode);
					accountTreeNode.Nodes.Add(newGroupNode);
					newGroupNode.Expand();
				}

				RemoveEmptyGroups(groupTreeNode!, accountTreeNode);
				if (isSelectedNode)
				{
					treeView.SelectedNode = treeNode;
				}
			}
			else if (accountTreeNode != null)
			{
				RemoveEmptyGroups(groupTreeNode!, accountTreeNode);
			}
		}
    }
}
