/*
 * Builds the tree view's right-click menu each time it opens and carries out the commands chosen
 * from it: account status and snooze, status-message presets, profile editing and opening a chat
 * in a new window. menuContext_Opening first hides nearly every item, then shows the ones that fit
 * the focused node, which may be a chat contact, an account, a group, a team, a folder under an
 * account or the more/less node. It stores the command's target in menuContext.Tag and the focused
 * node in menuItem_Context_NewChat.Tag, and the click handlers read those later, so they depend on
 * the opening having run first. authorizationMenuItemPosition is shared between the opening
 * handler and CreateGroups; it records where authorization items were inserted, and -1 means none.
 * The class also implements IUIDispatcher by running delegates through the control's own invoke
 * helpers.
 */
using RenriVel;
using RenriVel.Accounts;
using RenriVel.Accounts.IM;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Contact;
using RenriVel.IM;
using RenriVel.Storage.Views;
using RenriVel.UI.Controls.Contact;
using RenriVel.UI.Forms;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ControlTreeView = RenriVel.Common.UI.Controls.ControlTreeView;
namespace RenriVel.UI.Controls.Folders;
/// <summary>
/// USer interface control displays chat accounts and folders (groups of chat accounts with the same group name)
/// </summary>
public partial class controlChatFolders : ControlFoldersBase, RenriVel.Storage.Views.IUIDispatcher
{
    #region Internal methods
    /// <summary>
    /// The context menu opening.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The CancelEventArgs.</param>
    private void menuContext_Opening(object? sender, CancelEventArgs e)
    {
        // hide on menus
        menuItem_Context_BrowseChannels.Visible = menuItem_Context_AccountSettings.Visible = false;

        // The chained assignment hides each listed item, and every local here ends up false. Each
        // branch below therefore starts with these items hidden and only turns on what applies to
        // the focused node.
        var menuItem_Context_NewChatVisible = menuItem_Context_NewChat.Visible = false;
        var menuItem_Context_RenameContactVisible = menuItem_Context_RenameContact.Visible = menuItem_Context_NewChatVisible;
        var menuItem_Context_RemoveGroupVisible = menuItem_Context_RemoveGroup.Visible = menuItem_Context_RenameContactVisible;
        var menuItem_Context_RenameGroupVisible = menuItem_Context_RenameGroup.Visible = menuItem_Context_RemoveGroupVisible;
        var menuItem_Context_SnoozeVisible = menuItem_Context_Snooze.Visible = menuItem_Context_RenameGroupVisible;
        var menuItem_Context_GroupVisible = menuItem_Context_Group.Visible = menuItem_Context_SnoozeVisible;
        var menuItem_Context_NewChannelVisible = menuItem_Context_NewChannel.Visible = menuItem_Context_GroupVisible;
        var menuItem_Context_EnableMoreFeatureVisible = menuItem_Context_EnableMoreFeature.Visible = menuItem_Context_NewChannelVisible;
        var menuItem_Context_HideChannelVisible = menuItem_Context_HideChannel.Visible = menuItem_Context_EnableMoreFeatureVisible;
        var menuItem_Context_ShowVisible = menuItem_Context_ShowUnreadChannel.Visible = menuItem_Context_HideChannelVisible;
        var menuItem_Context_ShowChannelVisible = menuItem_Context_ShowChannel.Visible = menuItem_Context_ShowVisible;
        var menuItem_Context_EditChannelVisible = menuItem_Context_EditChannel.Visible = menuItem_Context_ShowChannelVisible;
        var menuItem_Context_ChangeStatusVisible = menuItem_Context_ChangeStatus.Visible = menuItem_Context_EditChannelVisible;
        var menuItem_Context_ChangeProfileVisible = menuItem_Context_ChangeProfile.Visible = menuItem_Context_ChangeStatusVisible;
        var menuItem_Context_DeleteContactVisible = menuItem_Context_DeleteContact.Visible = menuItem_Context_ChangeProfileVisible;
        var menuItem_Context_NewContactVisible = menuItem_Context_NewContact.Visible = menuItem_Context_DeleteContactVisible;
        var menuItem_Context_StatusVisible = menuItem_Context_Status.Visible = menuItem_Context_NewContactVisible;
        toolStripMenuItemSeparator5.Visible = false;

        // Separators 1 to 4 start visible and the branches hide the ones they don't need.
        // Separator 5 starts hidden and only the contact branch can show it.
        toolStripMenuItemSeparator1.Visible = toolStripMenuItemSeparator2.Visible = toolStripMenuItemSeparator3.Visible = toolStripMenuItemSeparator4.Visible = true;

        // The node focused when the menu opens is kept here, and
        // menuItem_Context_ShowInNewWindow_Click reads it back later.
        menuItem_Context_NewChat.Tag = treeView.FocusedNode;

        // The authorization item is hidden by default. Only the contact branch shows it again, and
        // only when the account supports the AllContacts folder.
        if (authorizationMenuItemPosition >= 0)
            menuContext.Items[authorizationMenuItemPosition].Visible = false;

        if (treeView.FocusedNode is ChatUserTreeNode chatUserTreeNode)
        {
            var contact = chatUserTreeNode.Contact.PrimaryIM.EnsureNotNull();
            // Support for the AllContacts special folder controls the group submenu, separator 5,
            // contact deletion and the authorization item.
            var canBeRenamed = chatUserTreeNode.IMAccount.SupportedSpecialFolderTypes.HasFlag(ChatSpecialFolderType.AllContacts);

            //chat
            menuContext.Tag = chatUserTreeNode.Contact;

            //visibility
            menuItem_Context_EditChannel.Visible = true;
            toolStripMenuItemSeparator3.Visible = false;
            toolStripMenuItemSeparator5.Visible = canBeRenamed;
            // Shown only when AlwaysShowAllFolders is off, so these three items act as per-contact
            // visibility choices.
            menuItem_Context_ShowChannel.Visible = !CommonSettings.AlwaysShowAllFolders;
            menuItem_Context_ShowUnreadChannel.Visible = !CommonSettings.AlwaysShowAllFolders;
            menuItem_Context_HideChannel.Visible = !CommonSettings.AlwaysShowAllFolders;
            menuItem_Context_ShowChannel.Checked = contact.Visibility == ChatVisibility.Show;
            // Favorite contacts count as "show if unread" for the check mark.
            menuItem_Context_ShowUnreadChannel.Checked = contact.Visibility == ChatVisibility.ShowIfUnread || contact.Visibility == ChatVisibility.Favorite;
            menuItem_Context_HideChannel.Checked = contact.Visibility == ChatVisibility.Hide;

            // With AlwaysShowAllFolders on, this item is shown and Checked becomes !true, which is
            // false. With the setting off, it stays hidden, and the three visibility items above
            // appear instead.
            menuItem_Context_EnableMoreFeature.Visible = CommonSettings.AlwaysShowAllFolders;
            menuItem_Context_EnableMoreFeature.Checked = !CommonSettings.AlwaysShowAllFolders;

            //change group
            menuItem_Context_Group.Visible = canBeRenamed;
            // Renaming needs ManageChatContacts and the absence of NoTeams. It does not depend on
            // canBeRenamed.
            menuItem_Context_RenameContact.Visible = !chatUserTreeNode.IMAccount.Capabilities.HasFlag(IMAccountCapabilities.NoTeams) && chatUserTreeNode.IMAccount.Capabilities.HasFlag(IMAccountCapabilities.ManageChatContacts);
            menuItem_Context_DeleteContact.Visible = canBeRenamed && chatUserTreeNode.IMAccount.Capabilities.HasFlag(IMAccountCapabilities.ManageChatContacts);

            // The group submenu is cleared on every opening so items from the previous contact
            // don't pile up. CreateGroups refills it below.
            menuItem_Context_Group.DropDownItems.Clear();

            if (canBeRenamed)
            {
                if (authorizationMenuItemPosition >= 0)
                    menuContext.Items[authorizationMenuItemPosition].Visible = true;

                // Groups are built against the first folder of the account's chat home set.
                // First() throws InvalidOperationException when that set is empty.
                CreateGroups(menuItem_Context_Group, chatUserTreeNode.IMAccount, chatUserTreeNode.Contact, chatUserTreeNode.IMAccount.GetHomeSet(Storage.Application.FolderType.Chat).First());
            }
            else if (authorizationMenuItemPosition >= 0)
            {
                // For accounts without AllContacts support, the authorization item is removed from
                // the menu entirely. The position is reset to -1, so the next contact that needs
                // the item gets it inserted again by CreateGroups.
                menuContext.Items.RemoveAt(authorizationMenuItemPosition);
                authorizationMenuItemPosition = -1;
            }
        }
        else if (treeView.FocusedNode is ChatAccountTreeNode chatAccountTreeNode)
        {
            // Putting the account in Tag lets the status, snooze, profile and status-message
            // handlers match it as IIMAccount.
            menuContext.Tag = chatAccountTreeNode.IMAccount;

            //change profile/status
            menuItem_Context_ChangeStatus.Visible = menuItem_Context_ChangeProfile.Visible = chatAccountTreeNode.IMAccount.Capabilities.HasFlag(IMAccountCapabilities.ChangeUserInformations);
            toolStripMenuItemSeparator4.Visible = true;
            menuItem_Context_AccountSettings.Visible = true;
            menuItem_Context_AccountSettings.Text = RenriVel.Resources.UI.Controls.ControlSidebar_base.AccountSettingsMenuItem;

            //status
            var supportedStates = chatAccountTreeNode.IMAccount.SupportedStates;
            // ChannelInfo.Empty asks for the account-level actions, not the actions of a
            // particular channel.
            var supportedActions = chatAccountTreeNode.IMAccount.GetSupportedChannelActions(ChannelInfo.Empty, null);
            // This also sets the Snooze item from SupportedStates and Status.Snoozed, the same
            // values as the two lines after it.
            ShowStatusOnlineMenu(chatAccountTreeNode.IMAccount);
            menuItem_Context_Snooze.Visible = supportedStates.Contains(OnlineStatus.Snooze);
            menuItem_Context_Snooze.Checked = chatAccountTreeNode.IMAccount.Status.Snoozed;

            //new
            menuItem_Context_NewChannel.Visible = supportedActions.HasFlag(ChatChannelActionType.CreateChannel);
            menuItem_Context_BrowseChannels.Visible = chatAccountTreeNode.IMAccount.Capabilities.HasFlag(IMAccountCapabilities.NoTeams);
            menuItem_Context_NewContact.Visible = !chatAccountTreeNode.IMAccount.Capabilities.HasFlag(IMAccountCapabilities.NoTeams) && chatAccountTreeNode.IMAccount.Capabilities.HasFlag(IMAccountCapabilities.ManageChatContacts);
            menuItem_Context_NewChat.Visible = chatAccountTreeNode.IMAccount.Capabilities.HasFlag(IMAccountCapabilities.ConnectWithChatGPT);

            //disable if offline
            menuItem_Context_Snooze.Enabled = chatAccountTreeNode.IMAccount.IsOnline;
            menuItem_Context_NewChannel.Enabled = chatAccountTreeNode.IMAccount.IsOnline;
            menuItem_Context_BrowseChannels.Enabled = chatAccountTreeNode.IMAccount.IsOnline;
            menuItem_Context_NewContact.Enabled = chatAccountTreeNode.IMAccount.IsOnline;
            menuItem_Context_ChangeProfile.Enabled = chatAccountTreeNode.IMAccount.IsOnline;
            menuItem_Context_ChangeStatus.Enabled = chatAccountTreeNode.IMAccount.IsOnline;
        }
        else if (treeView.FocusedNode is ChatGroupTreeNode chatGroupTreeNode)
        {
            // Tag holds the group node itself, so handlers that look for an IIMAccount in Tag do
            // nothing for groups.
            menuContext.Tag = chatGroupTreeNode;

            // The NoGroup node cannot be renamed or removed, and its separator is hidden as well.
            menuItem_Context_RenameGroup.Visible = !chatGroupTreeNode.NoGroup;
            menuItem_Context_RemoveGroup.Visible = !chatGroupTreeNode.NoGroup;

            toolStripMenuItemSeparator1.Visible = !chatGroupTreeNode.NoGroup;
            menuItem_Context_NewContact.Visible = chatGroupTreeNode.IMAccount.Capabilities.HasFlag(IMAccountCapabilities.ManageChatContacts);
        }
        else if (treeView.FocusedNode is ChatTeamTreeNode chatTeamTreeNode)
        {
            menuContext.Tag = chatTeamTreeNode.Contact;

            menuItem_Context_EditChannel.Visible = true;
            // Channel creation is checked against this team's own channel info, not
            // ChannelInfo.Empty.
            menuItem_Context_NewChannel.Visible = chatTeamTreeNode.IMAccount.GetSupportedChannelActions(chatTeamTreeNode.Contact.GetChannelInfoOrEmpty(), null).HasFlag(ChatChannelActionType.CreateChannel);
            menuItem_Context_BrowseChannels.Visible = true;

            ShowStatusOnlineMenu(chatTeamTreeNode.IMAccount);

            menuItem_Context_ChangeStatus.Visible = chatTeamTreeNode.IMAccount.Capabilities.HasFlag(IMAccountCapabilities.ChangeUserInformations);
            menuItem_Context_ChangeStatus.Enabled = chatTeamTreeNode.IMAccount.IsOnline;
        }
        else if (treeView.FocusedNode?.Parent is ChatAccountTreeNode chatAccountTreeNode2)
        {
            // Reached for other nodes directly under an account node, such as its special folders.
            // The commands then use the parent's account.
            var account = chatAccountTreeNode2.IMAccount;
            menuContext.Tag = account;
            var supportedActions = account.GetSupportedChannelActions(ChannelInfo.Empty, null);

            //change profile/status
            menuItem_Context_ChangeProfile.Visible = account.Capabilities.HasFlag(IMAccountCapabilities.ChangeUserInformations);
            // Separators 3 and 4 swap compared with the account branch, so the divider sits in a
            // different place for child folders.
            toolStripMenuItemSeparator4.Visible = false;
            toolStripMenuItemSeparator3.Visible = true;

            //new
            menuItem_Context_NewChannel.Visible = supportedActions.HasFlag(ChatChannelActionType.CreateChannel);

            //status
            ShowStatusOnlineMenu(account);
            menuItem_Context_ChangeStatus.Visible = account.Capabilities.HasFlag(IMAccountCapabilities.ChangeUserInformations);

            //disable if offline
            menuItem_Context_Snooze.Enabled = account.IsOnline;
            menuItem_Context_NewChannel.Enabled = account.IsOnline;
            menuItem_Context_NewContact.Enabled = account.IsOnline;
            menuItem_Context_ChangeProfile.Enabled = account.IsOnline;
            menuItem_Context_ChangeStatus.Enabled = account.IsOnline;

            // For chat folders the earlier settings are refined by folder type. New channel and
            // browse are offered only under Team folders, and new chat only under DirectMessages
            // or Bots when the account has ConnectWithChatGPT.
            if (treeView.FocusedNode is ChatTreeNode chatTreeNode)
            {
                menuItem_Context_NewChannel.Visible = chatTreeNode.Type == ChatSpecialFolderType.Team && supportedActions.HasFlag(ChatChannelActionType.CreateChannel);
                menuItem_Context_NewChat.Visible = (chatTreeNode.Type == ChatSpecialFolderType.DirectMessages || chatTreeNode.Type == ChatSpecialFolderType.Bots) && account.Capabilities.HasFlag(IMAccountCapabilities.ConnectWithChatGPT);
                menuItem_Context_BrowseChannels.Visible = chatTreeNode.Type == ChatSpecialFolderType.Team;
                toolStripMenuItemSeparator4.Visible = chatTreeNode.Type == ChatSpecialFolderType.Team;
            }
        }
        else if (treeView.FocusedNode is MoreLessTreeNode)
        {
            // The more/less node offers only the EnableMoreFeature toggle. It is checked while
            // AlwaysShowAllFolders is off.
            toolStripMenuItemSeparator4.Visible = toolStripMenuItemSeparator3.Visible = false;
            menuItem_Context_EnableMoreFeature.Visible = true;
            menuItem_Context_EnableMoreFeature.Checked = !CommonSettings.AlwaysShowAllFolders;
        }
        else
        {
            // Any other node, or no focused node, keeps everything hidden except separators 1 and
            // 2, which the checks below may still remove.
            toolStripMenuItemSeparator3.Visible = toolStripMenuItemSeparator4.Visible = false;
        }

        // Available is the item's own visible flag, whether or not the menu is shown yet. If
        // separator 1 is the last available item, it would trail with nothing after it, so it is
        // hidden.
        if (menuContext.Items.OfType<ToolStripItem>().LastOrDefault(i => i.Available) == toolStripMenuItemSeparator1)
            toolStripMenuItemSeparator1.Visible = false;

        // Same check for separator 2, run after separator 1 may have been hidden.
        if (menuContext.Items.OfType<ToolStripItem>().LastOrDefault(i => i.Available) == toolStripMenuItemSeparator2)
            toolStripMenuItemSeparator2.Visible = false;

        //show status
        void ShowStatusOnlineMenu(IIMAccount account)
        {
            // Every state item appears only when the account lists that state in SupportedStates.
            // For example, an account without DoNotDisturb gets no such item.
            menuItem_Context_Status.Visible = true;

            var supportedStates = account.SupportedStates;
            menuItem_Context_Online.Visible = supportedStates.Contains(OnlineStatus.Online);
            menuItem_Context_FreeForChat.Visible = supportedStates.Contains(OnlineStatus.FreeForChat);
            menuItem_Context_Away.Visible = supportedStates.Contains(OnlineStatus.Away);
            menuItem_Context_NotAvailable.Visible = supportedStates.Contains(OnlineStatus.NotAvailable);
            menuItem_Context_DoNotDisturb.Visible = supportedStates.Contains(OnlineStatus.DoNotDisturb);
            menuItem_Context_Snooze.Visible = supportedStates.Contains(OnlineStatus.Snooze);
            menuItem_Context_Snooze.Checked = account.Status.Snoozed;
            menuItem_Context_Offline.Visible = supportedStates.Contains(OnlineStatus.Offline);
        }
    }

    /// <summary>
    /// Builds the group submenu for the contact through ContactContextMenuBuilder. It inserts the
    /// authorization items into menuContext only once, directly after menuItem, and records that
    /// index in authorizationMenuItemPosition.
    /// </summary>
    private void CreateGroups(ToolStripMenuItemEx menuItem, IIMAccount account, Storage.Application.Contact.ContactItem contact, Storage.Application.Folder folder)
    {
        var tag = new ContactContextMenuBuilder.ContactIMTag(account, contact);
        var contextMenuBuilder = new ContactContextMenuBuilder(this.menuContext);

        contextMenuBuilder.FocusedContact = contact;
        contextMenuBuilder.CreateGroupsMenu(menuItem, tag, folder);

        // Authorization items are already in the menu, so only the group submenu needed
        // refreshing.
        if (authorizationMenuItemPosition >= 0)
            return;

        var imIndex = menuContext.Items.IndexOf(menuItem);
        if (imIndex >= 0)
        {
            // The items go after the group item. If the group item is at index 4, insertion starts
            // at 5 and the position recorded is 5. The builder receives the index by ref and may
            // advance it, but the field keeps the start.
            imIndex++;
            authorizationMenuItemPosition = imIndex;
            contextMenuBuilder.addIMAuthorizationContextMenu(tag, menuContext.Items, ref imIndex);

            return;
        }

        // Only reached when IndexOf returned -1 because menuItem is not a top-level item. The
        // field stays -1 and nothing is inserted.
        authorizationMenuItemPosition = imIndex;
    }

    void IUIDispatcher.Dispatch(Delegate methodDelegate, params object?[] parameters)
    {
        // The delegate is invoked late-bound through DynamicInvoke, so the parameters must match
        // its signature at run time. Exceptions it throws arrive wrapped in
        // TargetInvocationException.
        this.SafeBeginInvoke(() => methodDelegate.DynamicInvoke(parameters));
    }

    /// <summary>
    /// True when SafeInvokeRequired reports that no marshaling is needed for this control.
    /// </summary>
    bool IUIDispatcher.CheckAccess()
        => !this.SafeInvokeRequired();

    /// <summary>
    /// The menu item online click.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The EventArgs.</param>
    private void menuItem_Context_Online_Click(object? sender, EventArgs e)
    {
        // Each status item passes its fixed OnlineStatus to SetAccountStatus. The handlers for the
        // other states below follow the same pattern.
        SetAccountStatus(OnlineStatus.Online);
    }

    /// <summary>
    /// The menu item free for chat click.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The EventArgs.</param>
    private void menuItem_Context_FreeForChat_Click(object? sender, EventArgs e)
    {
        SetAccountStatus(OnlineStatus.FreeForChat);
    }

    /// <summary>
    /// The menu item away click.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The EventArgs.</param>
    private void menuItem_Context_Away_Click(object? sender, EventArgs e)
    {
        SetAccountStatus(OnlineStatus.Away);
    }

    /// <summary>
    /// The menu item not available click.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The EventArgs.</param>
    private void menuItem_Context_NotAvailable_Click(object? sender, EventArgs e)
    {
        SetAccountStatus(OnlineStatus.NotAvailable);
    }

    /// <summary>
    /// The menu item do not disturb click.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The EventArgs.</param>
    private void menuItem_Context_DoNotDisturb_Click(object? sender, EventArgs e)
    {
        SetAccountStatus(OnlineStatus.DoNotDisturb);
    }

    /// <summary>
    /// The menu item offline click.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The EventArgs.</param>
    private void menuItem_Context_Offline_Click(object? sender, EventArgs e)
    {
        SetAccountStatus(OnlineStatus.Offline);
    }

    /// <summary>
    /// The menu item snooze click.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The EventArgs.</param>
    private async void menuItem_Context_Snooze_Click(object? sender, EventArgs e)
    {
        // Tag holds an IIMAccount only after the menu opened on an account node or on a folder
        // under one. For any other node the handler returns without doing anything.
        if (menuContext.Tag is not IIMAccount account)
            return;

        var now = DateTime.Now;

        // An unchecked item turns snooze off, passing the same instant as both start and end.
        if (!menuItem_Context_Snooze.Checked)
        {
            await account.Snooze(false, now, now, CancellationToken.None);

            return;
        }

        using var form = new formDateTimeSelect(RenriVel.UI.Forms.formDateTimeSelect.DateTimeSelectFormMode.ChatSnooze);

        form.StartPosition = FormStartPosition.CenterParent;
        // The proposed end is rounded up to the next half hour. At 14:10 this gives 14:00 plus 30
        // minutes, 14:30. At 14:30 or 14:45 it gives 14:00 plus 60 minutes, 15:00.
        form.SelectedDate = new DateTime(now.Year, now.Month, now.Day, now.Hour, 0, 0).AddMinutes(now.Minute < 30 ? 30 : 60);

        form.ShowDialog(this);
        // The snooze starts at DateTime.Now read when the dialog closes, not at the earlier now. A
        // cancelled dialog leaves the snooze state unchanged.
        if (form.DialogResult == DialogResult.OK)
            await account.Snooze(true, DateTime.Now, form.SelectedDate, CancellationToken.None);
    }

    /// <summary>
    /// The menu item change profile click.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The EventArgs.</param>
    private void menuItem_Context_ChangeProfile_Click(object? sender, EventArgs e)
    {
        // IMManager.ShowProfile is called only when Tag holds an account.
        if (menuContext.Tag is IIMAccount account)
            IMManager.ShowProfile(account, null);
    }

    /// <summary>
    /// The menu item change status in meeting click.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The EventArgs.</param>
    private void menuItem_Context_ChangeStatus_InMeeting_Click(object? sender, EventArgs e)
    {
        // Each preset passes its localized status text and a matching emoji to
        // ChangeChatStatusMessage, which opens the message dialog with them filled in.
        ChangeChatStatusMessage(menuContext.Tag as IIMAccount, RenriVel.Resources.UI.Chat.StatusTextInMeeting, "🗓️");
    }

    /// <summary>
    /// The menu item change status commuting click.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The EventArgs.</param>
    private void menuItem_Context_ChangeStatus_Commuting_Click(object? sender, EventArgs e)
    {
        ChangeChatStatusMessage(menuContext.Tag as IIMAccount, RenriVel.Resources.UI.Chat.StatusTextCommuting, "🚌");
    }

    /// <summary>
    /// The menu item change status sick click.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The EventArgs.</param>
    private void menuItem_Context_ChangeStatus_Sick_Click(object? sender, EventArgs e)
    {
        ChangeChatStatusMessage(menuContext.Tag as IIMAccount, RenriVel.Resources.UI.Chat.StatusTextSick, "🤒");
    }

    /// <summary>
    /// The menu item change status vacationing click.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The EventArgs.</param>
    private void menuItem_Context_ChangeStatus_Vacationing_Click(object? sender, EventArgs e)
    {
        ChangeChatStatusMessage(menuContext.Tag as IIMAccount, RenriVel.Resources.UI.Chat.StatusTextVacationing, "🌴");
    }

    /// <summary>
    /// The menu item working remotely click.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The EventArgs.</param>
    private void menuItem_Context_ChangeStatus_WorkingRemotely_Click(object? sender, EventArgs e)
    {
        ChangeChatStatusMessage(menuContext.Tag as IIMAccount, RenriVel.Resources.UI.Chat.StatusTextWorkingRemotely, "🏡");
    }

    /// <summary>
    /// The menu item change status custom click.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The EventArgs.</param>
    private void menuItem_Context_ChangeStatus_Custom_Click(object? sender, EventArgs e)
    {
        // Null text and emoji leave the dialog's own starting values untouched, so the user writes
        // a custom message.
        ChangeChatStatusMessage(menuContext.Tag as IIMAccount, null, null);
    }

    private void ChangeChatStatusMessage(IIMAccount? account, string? statusText, string? emoji)
    {
        // No dialog opens when Tag held no account, or when the account's status is Offline.
        if (account is null || account.Status.Status == OnlineStatus.Offline)
            return;

        // The dialog is built with the account's current status, which stays as it is while the
        // message changes.
        using var form = new FormIMChangeStatusMessage(account, account.Status.Status);
        if (statusText is not null)
            form.StatusText = statusText;
        if (emoji is not null)
        {
            form.SelectedEmoji = emoji;
            // The same emoji string is used for both the emoji and its short name.
            form.SelectedEmojiShortName = emoji;
        }

        form.StartPosition = FormStartPosition.CenterParent;
        // The dialog is modal and its result is not read here. The using declaration disposes the
        // form when the method returns.
        form.ShowDialog(this);
    }

    /// <summary>
    /// The menu item show in new window click.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The EventArgs.</param>
    private void menuItem_Context_ShowInNewWindow_Click(object? sender, EventArgs e)
    {
        // This is the node saved during menuContext_Opening. The as cast yields null if the menu
        // opened with no ControlTreeView.TreeNode focused.
        var node = menuItem_Context_NewChat.Tag as ControlTreeView.TreeNode;

        // The node's settings key decides which view the new window opens.
        var mainForm = formMain.CreateNewChat(GetNodeSettingsKey(node));
        // The new window always starts with its left sidebar expanded.
        mainForm.LeftSidebarForceMinimized = false;

        mainForm.Show();
    }
    #endregion
}
