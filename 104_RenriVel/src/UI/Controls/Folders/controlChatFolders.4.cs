/*
 * Handles the chat folder tree's context menu. Most handlers read menuContext.Tag, which can hold
 * an IM account, a contact item or a group node, and pass it on to a dialog, to IM account state
 * or to contact storage. Renaming or removing a group rewrites PrimaryIMGroup on the matching
 * contacts of the account's first chat home set. A visibility change syncs three check marks,
 * saves the contact's primary IM and re-sorts the group node that holds the contact. A status
 * change clears errors shown for the account, then writes the configuration and then the live
 * status.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Accounts.AutoDiscover;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlTreeView;
using RenriVel.Contact;
using RenriVel.IM;
using RenriVel.Logging;
using RenriVel.Protocols.OnlineMeeting;
using RenriVel.Settings;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application;
using RenriVel.Storage.Views;
using RenriVel.UI.Forms;
using RenriVel.Resources;
using IContact = RenriVel.Contact.IContact;
using MessageBox = RenriVel.Common.UI.MessageBox;
using TreeNode = RenriVel.Common.UI.Controls.ControlTreeView.TreeNode;
using static RenriVel.Contact.ContactIM;

namespace RenriVel.UI.Controls.Folders
{
  using Contact = RenriVel.Storage.Application.Contact;

  public partial class controlChatFolders : ControlFoldersBase, IUIDispatcher
  {
    #region menuContext

    private void menuItem_Context_ShowOnlineUsersOnly_Click(object sender, EventArgs e)
    {
      // The new value is the inverse of the item's current check state, so each click flips the
      // setting.
      IMManager.Instance.ChatShowOnlineUsersOnly = !menuItem_Context_ShowOnlineUsersOnly.Checked;
    }

    private void menuItem_Context_EditChannel_Click(object sender, EventArgs e)
    {
      if (menuContext.Tag is Contact.ContactItem contactItem)
      {
        ContactIM im = contactItem.PrimaryIM;
        if (contactItem.Folder.Account is IIMAccount account)
        {
          // Person contacts open the account's profile view instead of the chat properties dialog.
          // A null primary IM falls through to the dialog.
          if (im?.ContactType == IMContactType.Contact)
          {
            IMManager.ShowProfile(account, contactItem.PrimaryIM.SpecificUin);
            return;
          }

          using (FormChatProperties frm = new FormChatProperties(contactItem))
          {
            frm.StartPosition = FormStartPosition.CenterParent;
            frm.ShowDialog(this);
          }
        }
      }
    }

    private void menuItem_Context_BrowseChannels_Click(object sender, EventArgs e)
    {
      IIMAccount account = menuContext.Tag as IIMAccount;
      if (account == null)
      {
        if (menuContext.Tag is Contact.ContactItem contactItem)
        {
          // The cast assumes the contact's folder belongs to an IM account.
          account = (IIMAccount)contactItem.Folder.Account;
        }
      }

      // All three conditions must hold to browse. Any failure, including not finding an account at
      // all, shows the offline message.
      if (account != null && ParentForm is formMain main && account.Status.Status != OnlineStatus.Offline)
      {
        FormChatChannelsList.ShowChannels(main, account);
        return;
      }

      MessageBox.Show(UI_base.BrowseChannelsAccountOffline);
    }

    private void menuItem_Context_NewChannel_Click(object sender, EventArgs e)
    {
      IIMAccount account = null;
      string remoteMemberUin = null;

      if (menuContext.Tag is IIMAccount imAccount)
      {
        account = imAccount;
      }
      else if (menuContext.Tag is Contact.ContactItem contactItem)
      {
        ContactIM contactIM = contactItem.PrimaryIM.EnsureNotNull();
        account = (IIMAccount)contactItem.Folder.Account;

        // Only a person contact is passed as the initial member. Chats, rooms and other types pass
        // null, so the new channel starts with no preselected member.
        remoteMemberUin = contactIM.ContactType == IMContactType.Contact ? contactIM.Uin : null;
      }

      // The account stays null when the Tag is neither an account nor a contact item.
      UIUtils.ShowNewChannel(this, account, remoteMemberUin, false);
    }

    /// <summary>
    /// Walks up the tree until it finds an account node. For a contact under a group under an
    /// account: the contact's parent is a group, so it recurses on the group, whose parent is the
    /// account node, and that account is returned. Reaching a root with no account node gives null.
    /// </summary>
    private IIMAccount FindParentAccount(TreeNode node)
    {
      if (node is ChatAccountTreeNode accountNode)
      {
        return accountNode.IMAccount;
      }

      if (node.Parent is ChatAccountTreeNode nodeChild)
      {
        return nodeChild.IMAccount;
      }

      if (node.Parent != null)
      {
        return FindParentAccount(node.Parent);
      }

      return null;
    }

    private void menuItem_Context_NewChat_Click(object sender, EventArgs e)
    {
      // Here the node comes from the clicked item's own Tag rather than from menuContext.Tag.
      if (!((sender as ToolStripMenuItem)?.Tag is TreeNode node))
      {
        return;
      }

      IIMAccount account = FindParentAccount(node);

      if (Program.Context.MainForm is formMain main)
      {
        // The account may be null if the node has no account ancestor.
        UIUtils.ShowNewChatMessage(main, account);
      }
    }

    private void menuItem_Context_RenameGroup_Click(object sender, EventArgs e)
    {
      if (menuContext.Tag is ChatGroupTreeNode groupNode)
      {
        // The no-group node stands for contacts whose group name is empty. Its text is only a
        // label, so the old name used for matching is the empty string.
        string oldGroupName = groupNode.NoGroup ? string.Empty : groupNode.Text;
        using (FormInputBox frm = new FormInputBox(Resources.UI.Controls_base.RenameGroup, string.Format(Resources.UI.Controls_base.RenameGroupText, oldGroupName), groupNode.Text, false))
        {
          if (frm.ShowDialog(this) == DialogResult.OK)
          {
            string newGroupName = frm.Result.Trim();
            // Blank or whitespace-only input is ignored. Emptying a group is done by the remove
            // handler instead.
            if (newGroupName != string.Empty)
            {
              RenameGroup(groupNode, oldGroupName, newGroupName);
            }
          }
        }
      }
    }

    private void menuItem_Context_RemoveGroup_Click(object sender, EventArgs e)
    {
      if (menuContext.Tag is ChatGroupTreeNode groupNode)
      {
        // Removing a group renames its contacts' group to the empty string, which moves them under
        // the no-group node.
        RenameGroup(groupNode, groupNode.Text, string.Empty);
      }
    }

    private void menuItem_Context_RenameContact_Click(object sender, EventArgs e)
    {
      if (menuContext.Tag is Contact.ContactItem contactItem)
      {
        IIMAccount account = (IIMAccount)contactItem.Folder.Account;
        // Without this capability flag the click does nothing.
        if (account.Capabilities.HasFlag(IMAccountCapabilities.AllowRenameContactOnInterlocutorSide))
        {
          ContactIM contactIM = contactItem.PrimaryIM.EnsureNotNull();
          using (FormInputBox frm = new FormInputBox(Resources.UI.Controls_base.IMContactRename, Resources.UI.Controls_base.PleaseEnterNewName, contactIM.DisplayName, false))
          {
            if (frm.ShowDialog(this) == DialogResult.OK && frm.Result.Trim() != string.Empty)
            {
              // Only the nickname part of the item's name is replaced. WithNickName builds the new
              // name from the existing one.
              contactItem.Name = contactItem.Name.WithNickName(frm.Result);
            }
          }
        }
      }
    }

    private void RenameGroup(ChatGroupTreeNode groupNode, string oldGroupName, string newgroupName)
    {
      // Matching is by exact string equality on PrimaryIMGroup, and only the first chat home set
      // of the account is searched.
      foreach (Contact.ContactItem contactItem in groupNode.IMAccount.GetHomeSet(FolderType.Chat).First().ContactItems.Where(i =>
        {
          return i.PrimaryIMGroup == oldGroupName;
        }
      ))
      {
        contactItem.PrimaryIMGroup = newgroupName;
      }
    }

    private void menuItem_Context_CollapseAll_Click(object sender, EventArgs e)
    {
      treeView.CollapseAll();
    }

    private void menuItem_Context_ExpandAll_Click(object sender, EventArgs e)
    {
      treeView.ExpandAll();
    }

    private void menuItem_Context_AccountSettings_Click(object sender, EventArgs e)
    {
      if (menuContext.Tag is IAccount account)
      {
        formAccounts.ShowAccountProperties(account);
      }
    }

    private void SetAccountStatus(OnlineStatus status)
    {
      if (menuContext.Tag is IIMAccount account)
      {
        SetAccountStatus(account, status);
      }
    }

    private void SetAccountStatus(IIMAccount account, OnlineStatus status)
    {
      // Errors already shown for the account are hidden before the status changes.
      GUIStatus.Instance.HideErrors(account, null);

      // The chosen status is saved to configuration first. The live status is then built from it
      // together with the saved status text, or an empty string when none is saved.
      account.IMConfiguration.UserStatus = status;
      string statusText = account.IMConfiguration.UserStatusText ?? string.Empty;
      account.Status = new ExtendedOnlineStatus(status, statusText);
    }

    private void menuItem_Context_ShowChannel_Click(object sender, EventArgs e)
    {
      if (menuContext.Tag is Contact.ContactItem contactItem)
      {
        SetChatVisibility(contactItem, ChatVisibility.Show);
      }
    }

    private void menuItem_Context_ShowUnreadChannel_Click(object sender, EventArgs e)
    {
      if (menuContext.Tag is Contact.ContactItem contactItem)
      {
        SetChatVisibility(contactItem, ChatVisibility.ShowIfUnread);
      }
    }
  

    private void menuItem_Context_HideChannel_Click(object sender, EventArgs e)
    {
      if (menuContext.Tag is Contact.ContactItem contactItem)
      {
        SetChatVisibility(contactItem, ChatVisibility.Hide);
      }
    }

    private void menuItem_Context_EnableMoreFeature_Click(object sender, EventArgs e)
    {
      // Flips a global setting, so the change is not tied to the clicked node.
      CommonSettings.AlwaysShowAllFolders = !CommonSettings.AlwaysShowAllFolders;
    }

    private void menuItem_Context_NewContact_Click(object sender, EventArgs e)
    {
      IIMAccount account = null;
      string defGroupName = string.Empty;

      if (menuContext.Tag is ChatGroupTreeNode groupNode)
      {
        account = groupNode.IMAccount;
        // The dialog opens with the clicked group preselected, or with no group for the no-group
        // node.
        defGroupName = groupNode.NoGroup ? string.Empty : groupNode.Text;
      }
      else if (menuContext.Tag is IIMAccount imAccount)
      {
        account = imAccount;
      }

      if (account != null)
      {
        using (FormAddContactToRoster frm = new FormAddContactToRoster(account, defGroupName))
        {
          frm.StartPosition = FormStartPosition.CenterParent;
          frm.ShowDialog(this);
        }
      }
    }

    private void menuItem_Context_DeleteContact_Click(object sender, EventArgs e)
    {
      if (menuContext.Tag is Contact.ContactItem contactItem)
      {
        IIMAccount account = contactItem.Folder.Account as IIMAccount;
        // Deletion needs both an IM account and a primary IM. The contact is removed by revoking
        // authorization through the account.
        if (account != null && contactItem.PrimaryIM != null)
        {
          if (MessageBox.Show(ParentForm as IWin32Window, (string.Format(UI_base.AskRemoveContact, contactItem.FileAs)),
            UI_base.DeleteContact, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
          {
            account.RemoveAuthorization(contactItem.PrimaryIM);
          }
        }
      }
    }
    #endregion

    #region Functions

    private void SetChatVisibility(Contact.ContactItem contact, ChatVisibility visibility)
    {
      ContactIM im = contact.PrimaryIM.EnsureNotNull();

      // The check marks are set before the early return, so the menu shows the chosen value even
      // when nothing changes.
      menuItem_Context_ShowChannel.Checked = visibility == ChatVisibility.Show;
      menuItem_Context_ShowUnreadChannel.Checked = visibility == ChatVisibility.ShowIfUnread;
      menuItem_Context_HideChannel.Checked = visibility == ChatVisibility.Hide;

      // An unchanged visibility skips the save and the re-sort.
      if (im.Visibility == visibility)
      {
        return;
      }

      // Only these contact types are saved and re-sorted. Any other type changes just the check
      // marks.
      switch (im.ContactType)
      {
        case IMContactType.Chat:
        case IMContactType.Room:
        case IMContactType.Contact:
        case IMContactType.Multichat:
        case IMContactType.Meeting:
          {
            // save visibility of a chat
            contact.UpdatePrimaryIM(im.WithVisibility(visibility));

            _ = accountToNodes[(IIMAccount)contact.Folder.Account];

            ChatUserTreeNode userNode = userToNodes.TryGetValue(contact, out userNode) ? userNode : null;
            TreeNodeEx groupNode = userNode?.Parent as TreeNodeEx;
            // "More/less" wrapper nodes are skipped so the real group node is the one re-sorted.
            // If the contact has no user node, groupNode stays null and null is passed to the
            // sort.
            while (groupNode is MoreLessTreeNode)
            {
              groupNode = groupNode.Parent as TreeNodeEx;
            }
            UpdateNodesSort(groupNode);
            break;
          }
      }
    }
    #endregion
  }
}
