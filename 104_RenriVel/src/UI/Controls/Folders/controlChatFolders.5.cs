/*
 * Builds the right-click menu for the chat folder tree and provides static helpers that walk the
 * tree's nodes. InitializeComponent creates the menu items, nests the presence entries and the
 * status-message entries under two submenus, loads their text and images from the control's
 * resources, hooks up the Click and Opening handlers, and attaches the menu to the tree view. The
 * helpers look upward through parent links for an owning account or group, or downward through
 * child nodes for a user node.
 */
using RenriVel.Accounts;
using RenriVel.Common.UI.Controls;
using RenriVel.Contact;
using RenriVel.Abstractions;
using RenriVel.IM;
using RenriVel.Interop;
using RenriVel.Security;
using RenriVel.Settings;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Contact;
using RenriVel.Storage.Contact.Data;
using RenriVel.Storage.Contact.Query;
using RenriVel.Storage.Data;
using RenriVel.Storage.Event.Data;
using RenriVel.Storage.Query;
using RenriVel.Utils.Threading;
using RenriVel.Storage.Views;
using Microsoft.Extensions.DependencyInjection;
using RenriVel.Logging;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ControlTreeView = RenriVel.Common.UI.Controls.ControlTreeView;

namespace RenriVel.UI.Controls.Folders
{
    public partial class controlChatFolders : ControlFoldersBase, IUIDispatcher
    {
        /// <summary>
        /// Passed to the context menu's constructor so the menu is registered with this container.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private ContextMenuStripEx menuContext;
        private ToolStripMenuItemEx menuItem_Context_ShowInNewWindow;
        private ToolStripMenuItemEx menuItem_Context_ShowOnlineUsersOnly;
        private ToolStripMenuItemEx menuItem_Context_Status;
        private ToolStripMenuItemEx menuItem_Context_Online;
        private ToolStripMenuItemEx menuItem_Context_FreeForChat;
        private ToolStripMenuItemEx menuItem_Context_Away;
        private ToolStripMenuItemEx menuItem_Context_NotAvailable;
        private ToolStripMenuItemEx menuItem_Context_DoNotDisturb;
        private ToolStripMenuItemEx menuItem_Context_Offline;
        private ToolStripMenuItemEx menuItem_Context_Snooze;
        private ToolStripMenuItemEx menuItem_Context_NewContact;
        private ToolStripMenuItemEx menuItem_Context_DeleteContact;
        private ToolStripMenuItemEx menuItem_Context_ChangeProfile;
        private ToolStripMenuItemEx menuItem_Context_ChangeStatus;
        private ToolStripMenuItemEx menuItem_Context_ChangeStatus_InMeeting;
        private ToolStripMenuItemEx menuItem_Context_ChangeStatus_Commuting;
        private ToolStripMenuItemEx menuItem_Context_ChangeStatus_Sick;
        private ToolStripMenuItemEx menuItem_Context_ChangeStatus_Vacationing;
        private ToolStripMenuItemEx menuItem_Context_ChangeStatus_WorkingRemotely;
        private ToolStripSeparator menuItem_Context_ChangeStatus_Separator;
        private ToolStripMenuItemEx menuItem_Context_ChangeStatus_Custom;
        private ToolStripMenuItemEx menuItem_Context_BrowseChannels;
        private ToolStripMenuItemEx menuItem_Context_NewChannel;
        private ToolStripMenuItemEx menuItem_Context_NewChat;
        private ToolStripMenuItemEx menuItem_Context_ShowChannel;
        private ToolStripMenuItemEx menuItem_Context_ShowUnreadChannel;
        private ToolStripMenuItemEx menuItem_Context_HideChannel;
        private ToolStripMenuItemEx menuItem_Context_EnableMoreFeature;
        private ToolStripSeparator toolStripMenuItemSeparator1;
        private ToolStripMenuItemEx menuItem_Context_EditChannel;
        private ToolStripMenuItemEx menuItem_Context_Group;
        private ToolStripMenuItemEx menuItem_Context_RenameGroup;
        private ToolStripMenuItemEx menuItem_Context_RemoveGroup;
        private ToolStripMenuItemEx menuItem_Context_RenameContact;
        private ToolStripMenuItemEx menuItem_Context_CollapseAll;
        private ToolStripMenuItemEx menuItem_Context_ExpandAll;
        private ToolStripMenuItemEx menuItem_Context_AccountSettings;
        private ToolStripSeparator toolStripMenuItemSeparator2;
        private ToolStripSeparator toolStripMenuItemSeparator3;
        private ToolStripSeparator toolStripMenuItemSeparator4;
        private ToolStripSeparator toolStripMenuItemSeparator5;

        /// <summary>
        /// Layout is suspended on both the menu and the control while items are added, then resumed
        /// without an immediate layout pass. The order of the Items array sets the on-screen order,
        /// with separators splitting it into sections; EditChannel comes last, after
        /// AccountSettings. Snooze has CheckOnClick set, so each click flips its checked state.
        /// SetChildIndex puts the tree view at index 0, the front of the z-order.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(controlChatFolders));
            menuContext = new ContextMenuStripEx(components);
            this.menuItem_Context_ShowInNewWindow = new ToolStripMenuItemEx();
            this.menuItem_Context_ShowOnlineUsersOnly = new ToolStripMenuItemEx();
            this.menuItem_Context_Status = new ToolStripMenuItemEx();
            this.menuItem_Context_Online = new ToolStripMenuItemEx();
            this.menuItem_Context_FreeForChat = new ToolStripMenuItemEx();
            this.menuItem_Context_Away = new ToolStripMenuItemEx();
            this.menuItem_Context_NotAvailable = new ToolStripMenuItemEx();
            this.menuItem_Context_DoNotDisturb = new ToolStripMenuItemEx();
            this.menuItem_Context_Offline = new ToolStripMenuItemEx();
            this.menuItem_Context_Snooze = new ToolStripMenuItemEx();
            this.menuItem_Context_NewContact = new ToolStripMenuItemEx();
            this.menuItem_Context_DeleteContact = new ToolStripMenuItemEx();
            this.menuItem_Context_ChangeProfile = new ToolStripMenuItemEx();
            this.menuItem_Context_ChangeStatus = new ToolStripMenuItemEx();
            this.menuItem_Context_ChangeStatus_InMeeting = new ToolStripMenuItemEx();
            this.menuItem_Context_ChangeStatus_Commuting = new ToolStripMenuItemEx();
            this.menuItem_Context_ChangeStatus_Sick = new ToolStripMenuItemEx();
            this.menuItem_Context_ChangeStatus_Vacationing = new ToolStripMenuItemEx();
            this.menuItem_Context_ChangeStatus_WorkingRemotely = new ToolStripMenuItemEx();
            this.menuItem_Context_ChangeStatus_Separator = new ToolStripSeparator();
            this.menuItem_Context_ChangeStatus_Custom = new ToolStripMenuItemEx();
            this.menuItem_Context_BrowseChannels = new ToolStripMenuItemEx();
            this.menuItem_Context_NewChannel = new ToolStripMenuItemEx();
            this.menuItem_Context_NewChat = new ToolStripMenuItemEx();
            this.menuItem_Context_ShowChannel = new ToolStripMenuItemEx();
            this.menuItem_Context_ShowUnreadChannel = new ToolStripMenuItemEx();
            this.menuItem_Context_HideChannel = new ToolStripMenuItemEx();
            this.menuItem_Context_EnableMoreFeature = new ToolStripMenuItemEx();
            this.toolStripMenuItemSeparator1 = new ToolStripSeparator();
            this.menuItem_Context_EditChannel = new ToolStripMenuItemEx();
            this.menuItem_Context_Group = new ToolStripMenuItemEx();
            this.menuItem_Context_RenameGroup = new ToolStripMenuItemEx();
            this.menuItem_Context_RemoveGroup = new ToolStripMenuItemEx();
            this.menuItem_Context_RenameContact = new ToolStripMenuItemEx();
            this.menuItem_Context_CollapseAll = new ToolStripMenuItemEx();
            this.menuItem_Context_ExpandAll = new ToolStripMenuItemEx();
            this.menuItem_Context_AccountSettings = new ToolStripMenuItemEx();
            this.toolStripMenuItemSeparator2 = new ToolStripSeparator();
            this.toolStripMenuItemSeparator3 = new ToolStripSeparator();
            this.toolStripMenuItemSeparator4 = new ToolStripSeparator();
            this.toolStripMenuItemSeparator5 = new ToolStripSeparator();
            this.menuContext.SuspendLayout();
            this.SuspendLayout();
            this.treeView.ContextMenuStrip = this.menuContext;
            // 
            // menuContext
            // 
            this.menuContext.ImageScalingSize = new System.Drawing.Size(24, 24);
            menuContext.Items.AddRange(new ToolStripItem[] {
            this.menuItem_Context_ShowInNewWindow,
            this.menuItem_Context_ShowOnlineUsersOnly,
            this.toolStripMenuItemSeparator3,
            this.menuItem_Context_NewContact,
            this.menuItem_Context_NewChat,
            this.menuItem_Context_NewChannel,
            this.menuItem_Context_BrowseChannels,
            this.toolStripMenuItemSeparator4,
            this.menuItem_Context_RenameContact,
            this.menuItem_Context_Group,
            this.menuItem_Context_RenameGroup,
            this.menuItem_Context_RemoveGroup,
            this.menuItem_Context_ChangeProfile,
            this.menuItem_Context_DeleteContact,
            this.menuItem_Context_Status,
            this.menuItem_Context_ChangeStatus,
            this.menuItem_Context_Snooze,
            this.toolStripMenuItemSeparator5,
            this.menuItem_Context_ShowChannel,
            this.menuItem_Context_ShowUnreadChannel,
            this.menuItem_Context_HideChannel,
            this.menuItem_Context_EnableMoreFeature,
            this.toolStripMenuItemSeparator1,
            this.menuItem_Context_CollapseAll,
            this.menuItem_Context_ExpandAll,
            this.toolStripMenuItemSeparator2,
            this.menuItem_Context_AccountSettings,
            this.menuItem_Context_EditChannel});
            this.menuContext.Name = "contextMenuStrip";
            resources.ApplyResources(this.menuContext, "menuContext");
            this.menuContext.Opening += new System.ComponentModel.CancelEventHandler(this.menuContext_Opening);
            // 
            // menuItem_Context_ShowInNewWindow
            // 
            this.menuItem_Context_ShowInNewWindow.Name = "menuItem_Context_ShowInNewWindow";
            resources.ApplyResources(this.menuItem_Context_ShowInNewWindow, "menuItem_Context_ShowInNewWindow");
            this.menuItem_Context_ShowInNewWindow.Click += new EventHandler(menuItem_Context_ShowInNewWindow_Click);
            // 
            // menuItem_Context_ShowOnlineUsersOnly
            // 
            this.menuItem_Context_ShowOnlineUsersOnly.Name = "menuItem_Context_ShowOnlineUsersOnly";
            resources.ApplyResources(this.menuItem_Context_ShowOnlineUsersOnly, "menuItem_Context_ShowOnlineUsersOnly");
            this.menuItem_Context_ShowOnlineUsersOnly.Click += new EventHandler(menuItem_Context_ShowOnlineUsersOnly_Click);
            // 
            // menuItem_Context_Status
            // 
            this.menuItem_Context_Status.DropDownItems.AddRange(new ToolStripItem[] {
                this.menuItem_Context_Online,
                this.menuItem_Context_FreeForChat,
                this.menuItem_Context_Away,
                this.menuItem_Context_NotAvailable,
                this.menuItem_Context_DoNotDisturb,
                this.menuItem_Context_Offline});
            this.menuItem_Context_Status.Name = "menuItem_Context_Status";
            resources.ApplyResources(this.menuItem_Context_Status, "menuItem_Context_Status");
            // 
            // menuItem_Context_Online
            // 
            this.menuItem_Context_Online.AllowImageInvert = false;
            this.menuItem_Context_Online.Name = "menuItem_Context_Online";
            resources.ApplyResources(this.menuItem_Context_Online, "menuItem_Context_Online");
            this.menuItem_Context_Online.Click += new EventHandler(menuItem_Context_Online_Click);
            // 
            // menuItem_Context_FreeForChat
            // 
            this.menuItem_Context_FreeForChat.AllowImageInvert = false;
            this.menuItem_Context_FreeForChat.Name = "menuItem_Context_FreeForChat";
            resources.ApplyResources(this.menuItem_Context_FreeForChat, "menuItem_Context_FreeForChat");
            this.menuItem_Context_FreeForChat.Click += new EventHandler(menuItem_Context_FreeForChat_Click);
            // 
            // menuItem_Context_Away
            // 
            this.menuItem_Context_Away.AllowImageInvert = false;
            this.menuItem_Context_Away.Name = "menuItem_Context_Away";
            resources.ApplyResources(this.menuItem_Context_Away, "menuItem_Context_Away");
            this.menuItem_Context_Away.Click += new EventHandler(menuItem_Context_Away_Click);
            // 
            // menuItem_Context_NotAvailable
            // 
            this.menuItem_Context_NotAvailable.AllowImageInvert = false;
            this.menuItem_Context_NotAvailable.Name = "menuItem_Context_NotAvailable";
            resources.ApplyResources(this.menuItem_Context_NotAvailable, "menuItem_Context_NotAvailable");
            this.menuItem_Context_NotAvailable.Click += new EventHandler(menuItem_Context_NotAvailable_Click);
            // 
            // menuItem_Context_DoNotDisturb
            // 
            this.menuItem_Context_DoNotDisturb.AllowImageInvert = false;
            this.menuItem_Context_DoNotDisturb.Name = "menuItem_Context_DoNotDisturb";
            resources.ApplyResources(this.menuItem_Context_DoNotDisturb, "menuItem_Context_DoNotDisturb");
            this.menuItem_Context_DoNotDisturb.Click += new EventHandler(menuItem_Context_DoNotDisturb_Click);
            // 
            // menuItem_Context_Offline
            // 
            this.menuItem_Context_Offline.AllowImageInvert = false;
            this.menuItem_Context_Offline.Name = "menuItem_Context_Offline";
            resources.ApplyResources(this.menuItem_Context_Offline, "menuItem_Context_Offline");
            this.menuItem_Context_Offline.Click += new EventHandler(menuItem_Context_Offline_Click);
            // 
            // menuItem_Context_Snooze
            // 
            this.menuItem_Context_Snooze.AllowImageInvert = false;
            this.menuItem_Context_Snooze.Name = "menuItem_Context_Snooze";
            ((ToolStripMenuItem)this.menuItem_Context_Snooze).CheckOnClick = true;
            resources.ApplyResources(this.menuItem_Context_Snooze, "menuItem_Context_Snooze");
            this.menuItem_Context_Snooze.Click += new EventHandler(this.menuItem_Context_Snooze_Click);
            // 
            // menuItem_Context_NewContact
            // 
            this.menuItem_Context_NewContact.Name = "menuItem_Context_NewContact";
            resources.ApplyResources(this.menuItem_Context_NewContact, "menuItem_Context_NewContact");
            this.menuItem_Context_NewContact.Click += new EventHandler(menuItem_Context_NewContact_Click);
            // 
            // menuItem_Context_DeleteContact
            // 
            this.menuItem_Context_DeleteContact.Name = "menuItem_Context_DeleteContact";
            resources.ApplyResources(this.menuItem_Context_DeleteContact, "menuItem_Context_DeleteContact");
            this.menuItem_Context_DeleteContact.Click += new EventHandler(menuItem_Context_DeleteContact_Click);
            // 
            // menuItem_Context_ChangeProfile
            // 
            this.menuItem_Context_ChangeProfile.Name = "menuItem_Context_ChangeProfile";
            resources.ApplyResources(this.menuItem_Context_ChangeProfile, "menuItem_Context_ChangeProfile");
            this.menuItem_Context_ChangeProfile.Click += new EventHandler(menuItem_Context_ChangeProfile_Click);
            // 
            // menuItem_Context_ChangeStatus
            // 
            this.menuItem_Context_ChangeStatus.DropDownItems.AddRange(new ToolStripItem[] {
                this.menuItem_Context_ChangeStatus_InMeeting,
                this.menuItem_Context_ChangeStatus_Commuting,
                this.menuItem_Context_ChangeStatus_Sick,
                this.menuItem_Context_ChangeStatus_Vacationing,
                this.menuItem_Context_ChangeStatus_WorkingRemotely,
                this.menuItem_Context_ChangeStatus_Separator,
                this.menuItem_Context_ChangeStatus_Custom});
            this.menuItem_Context_ChangeStatus.Name = "menuItem_Context_ChangeStatus";
            resources.ApplyResources(this.menuItem_Context_ChangeStatus, "menuItem_Context_ChangeStatus");
            // 
            // menuItem_Context_ChangeStatus_InMeeting
            // 
            this.menuItem_Context_ChangeStatus_InMeeting.AllowImageInvert = false;
            this.menuItem_Context_ChangeStatus_InMeeting.CanUseImageAsTemplate = false;
            this.menuItem_Context_ChangeStatus_InMeeting.Name = "menuItem_Context_ChangeStatus_InMeeting";
            resources.ApplyResources(this.menuItem_Context_ChangeStatus_InMeeting, "menuItem_Context_ChangeStatus_InMeeting");
            this.menuItem_Context_ChangeStatus_InMeeting.Click += new EventHandler(menuItem_Context_ChangeStatus_InMeeting_Click);
            // 
            // menuItem_Context_ChangeStatus_Commuting
            // 
            this.menuItem_Context_ChangeStatus_Commuting.AllowImageInvert = false;
            this.menuItem_Context_ChangeStatus_Commuting.CanUseImageAsTemplate = false;
            this.menuItem_Context_ChangeStatus_Commuting.Name = "menuItem_Context_ChangeStatus_Commuting";
            resources.ApplyResources(this.menuItem_Context_ChangeStatus_Commuting, "menuItem_Context_ChangeStatus_Commuting");
            this.menuItem_Context_ChangeStatus_Commuting.Click += new EventHandler(menuItem_Context_ChangeStatus_Commuting_Click);
            // 
            // menuItem_Context_ChangeStatus_Sick
            // 
            this.menuItem_Context_ChangeStatus_Sick.AllowImageInvert = false;
            this.menuItem_Context_ChangeStatus_Sick.CanUseImageAsTemplate = false;
            this.menuItem_Context_ChangeStatus_Sick.Name = "menuItem_Context_ChangeStatus_Sick";
            resources.ApplyResources(this.menuItem_Context_ChangeStatus_Sick, "menuItem_Context_ChangeStatus_Sick");
            this.menuItem_Context_ChangeStatus_Sick.Click += new EventHandler(menuItem_Context_ChangeStatus_Sick_Click);
            // 
            // menuItem_Context_ChangeStatus_Vacationing
            // 
            this.menuItem_Context_ChangeStatus_Vacationing.AllowImageInvert = false;
            this.menuItem_Context_ChangeStatus_Vacationing.CanUseImageAsTemplate = false;
            this.menuItem_Context_ChangeStatus_Vacationing.Name = "menuItem_Context_ChangeStatus_Vacationing";
            resources.ApplyResources(this.menuItem_Context_ChangeStatus_Vacationing, "menuItem_Context_ChangeStatus_Vacationing");
            this.menuItem_Context_ChangeStatus_Vacationing.Click += new EventHandler(menuItem_Context_ChangeStatus_Vacationing_Click);
            // 
            // menuItem_Context_ChangeStatus_WorkingRemotely
            // 
            this.menuItem_Context_ChangeStatus_WorkingRemotely.AllowImageInvert = false;
            this.menuItem_Context_ChangeStatus_WorkingRemotely.CanUseImageAsTemplate = false;
            this.menuItem_Context_ChangeStatus_WorkingRemotely.Name = "menuItem_Context_ChangeStatus_WorkingRemotely";
            resources.ApplyResources(this.menuItem_Context_ChangeStatus_WorkingRemotely, "menuItem_Context_ChangeStatus_WorkingRemotely");
            this.menuItem_Context_ChangeStatus_WorkingRemotely.Click += new EventHandler(menuItem_Context_ChangeStatus_WorkingRemotely_Click);
            // 
            // menuItem_Context_ChangeStatus_Separator
            // 
            this.menuItem_Context_ChangeStatus_Separator.Name = "menuItem_Context_ChangeStatus_Separator";
            resources.ApplyResources(this.menuItem_Context_ChangeStatus_Separator, "menuItem_Context_ChangeStatus_Separator");
            // 
            // menuItem_Context_ChangeStatus_Custom
            // 
            this.menuItem_Context_ChangeStatus_Custom.Name = "menuItem_Context_ChangeStatus_Custom";
            resources.ApplyResources(this.menuItem_Context_ChangeStatus_Custom, "menuItem_Context_ChangeStatus_Custom");
            this.menuItem_Context_ChangeStatus_Custom.Click += new EventHandler(menuItem_Context_ChangeStatus_Custom_Click);
            // 
            // menuItem_Context_BrowseChannels
            // 
            this.menuItem_Context_BrowseChannels.Name = "menuItem_Context_BrowseChannels";
            resources.ApplyResources(this.menuItem_Context_BrowseChannels, "menuItem_Context_BrowseChannels");
            this.menuItem_Context_BrowseChannels.Click += new EventHandler(menuItem_Context_BrowseChannels_Click);
            // 
            // menuItem_Context_NewChannel
            // 
            this.menuItem_Context_NewChannel.Name = "menuItem_Context_NewChannel";
            resources.ApplyResources(this.menuItem_Context_NewChannel, "menuItem_Context_NewChannel");
            this.menuItem_Context_NewChannel.Click += new EventHandler(menuItem_Context_NewChannel_Click);
            // 
            // menuItem_Context_NewChat
            // 
            this.menuItem_Context_NewChat.Name = "menuItem_Context_NewChat";
            resources.ApplyResources(this.menuItem_Context_NewChat, "menuItem_Context_NewChat");
            this.menuItem_Context_NewChat.Click += new EventHandler(menuItem_Context_NewChat_Click);
            // 
            // menuItem_Context_ShowChannel
            // 
            this.menuItem_Context_ShowChannel.Name = "menuItem_Context_ShowChannel";
            resources.ApplyResources(this.menuItem_Context_ShowChannel, "menuItem_Context_ShowChannel");
            this.menuItem_Context_ShowChannel.Click += new EventHandler(menuItem_Context_ShowChannel_Click);
            // 
            // menuItem_Context_ShowUnreadChannel
            // 
            this.menuItem_Context_ShowUnreadChannel.Name = "menuItem_Context_ShowUnreadChannel";
            resources.ApplyResources(this.menuItem_Context_ShowUnreadChannel, "menuItem_Context_ShowUnreadChannel");
            this.menuItem_Context_ShowUnreadChannel.Click += new EventHandler(menuItem_Context_ShowUnreadChannel_Click);
            // 
            // menuItem_Context_HideChannel
            // 
            this.menuItem_Context_HideChannel.Name = "menuItem_Context_HideChannel";
            resources.ApplyResources(this.menuItem_Context_HideChannel, "menuItem_Context_HideChannel");
            this.menuItem_Context_HideChannel.Click += new EventHandler(menuItem_Context_HideChannel_Click);
            // 
            // menuItem_Context_EnableMoreFeature
            // 
            this.menuItem_Context_EnableMoreFeature.Name = "menuItem_Context_EnableMoreFeature";
            resources.ApplyResources(this.menuItem_Context_EnableMoreFeature, "menuItem_Context_EnableMoreFeature");
            this.menuItem_Context_EnableMoreFeature.Click += new EventHandler(menuItem_Context_EnableMoreFeature_Click);
            // 
            // toolStripMenuItemSeparator1
            // 
            this.toolStripMenuItemSeparator1.Name = "toolStripMenuItemSeparator1";
            resources.ApplyResources(this.toolStripMenuItemSeparator1, "toolStripMenuItemSeparator1");
            // 
            // menuItem_Context_EditChannel
            // 
            this.menuItem_Context_EditChannel.Name = "menuItem_Context_EditChannel";
            resources.ApplyResources(this.menuItem_Context_EditChannel, "menuItem_Context_EditChannel");
            this.menuItem_Context_EditChannel.Click += new EventHandler(menuItem_Context_EditChannel_Click);
            // 
            // menuItem_Context_Group
            // 
            this.menuItem_Context_Group.Name = "menuItem_Context_Group";
            resources.ApplyResources(this.menuItem_Context_Group, "menuItem_Context_Group");
            // 
            // menuItem_Context_RenameGroup
            // 
            this.menuItem_Context_RenameGroup.Name = "menuItem_Context_RenameGroup";
            resources.ApplyResources(this.menuItem_Context_RenameGroup, "menuItem_Context_RenameGroup");
            this.menuItem_Context_RenameGroup.Click += new EventHandler(menuItem_Context_RenameGroup_Click);
            // 
            // menuItem_Context_RemoveGroup
            // 
            this.menuItem_Context_RemoveGroup.Name = "menuItem_Context_RemoveGroup";
            resources.ApplyResources(this.menuItem_Context_RemoveGroup, "menuItem_Context_RemoveGroup");
            this.menuItem_Context_RemoveGroup.Click += new EventHandler(menuItem_Context_RemoveGroup_Click);
            // 
            // menuItem_Context_RenameContact
            // 
            this.menuItem_Context_RenameContact.Name = "menuItem_Context_RenameContact";
            resources.ApplyResources(this.menuItem_Context_RenameContact, "menuItem_Context_RenameContact");
            this.menuItem_Context_RenameContact.Click += new EventHandler(menuItem_Context_RenameContact_Click);
            // 
            // menuItem_Context_CollapseAll
            // 
            this.menuItem_Context_CollapseAll.Name = "menuItem_Context_CollapseAll";
            resources.ApplyResources(this.menuItem_Context_CollapseAll, "menuItem_Context_CollapseAll");
            this.menuItem_Context_CollapseAll.Click += new EventHandler(menuItem_Context_CollapseAll_Click);
            // 
            // menuItem_Context_ExpandAll
            // 
            this.menuItem_Context_ExpandAll.Name = "menuItem_Context_ExpandAll";
            resources.ApplyResources(this.menuItem_Context_ExpandAll, "menuItem_Context_ExpandAll");
            this.menuItem_Context_ExpandAll.Click += new EventHandler(menuItem_Context_ExpandAll_Click);
            // 
            // menuItem_Context_AccountSettings
            // 
            this.menuItem_Context_AccountSettings.Name = "menuItem_Context_AccountSettings";
            resources.ApplyResources(this.menuItem_Context_AccountSettings, "menuItem_Context_AccountSettings");
            this.menuItem_Context_AccountSettings.Click += new EventHandler(menuItem_Context_AccountSettings_Click);
            // 
            // toolStripMenuItemSeparator2
            // 
            this.toolStripMenuItemSeparator2.Name = "toolStripMenuItemSeparator2";
            resources.ApplyResources(this.toolStripMenuItemSeparator2, "toolStripMenuItemSeparator2");
            // 
            // toolStripMenuItemSeparator3
            // 
            this.toolStripMenuItemSeparator3.Name = "toolStripMenuItemSeparator3";
            resources.ApplyResources(this.toolStripMenuItemSeparator3, "toolStripMenuItemSeparator3");
            // 
            // toolStripMenuItemSeparator4
            // 
            this.toolStripMenuItemSeparator4.Name = "toolStripMenuItemSeparator4";
            resources.ApplyResources(this.toolStripMenuItemSeparator4, "toolStripMenuItemSeparator4");
            // 
            // toolStripMenuItemSeparator5
            // 
            this.toolStripMenuItemSeparator5.Name = "toolStripMenuItemSeparator5";
            resources.ApplyResources(this.toolStripMenuItemSeparator5, "toolStripMenuItemSeparator5");
            // 
            // this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Name = "controlChatFolders";
            this.Controls.SetChildIndex(this.treeView, 0);
            this.menuContext.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Returns the nearest ancestor that is a ChatAccountTreeNode, never the node itself. For a
        /// user under a group under an account, the group does not match, so the method recurses on
        /// the group and returns its parent.
        /// </summary>
        internal static ChatAccountTreeNode? GetOwnerAccount(ControlTreeView.TreeNode node)
        {
            if (node.Parent == null)
            {
                // A root node, or a chain that reaches the root without passing an account node,
                // ends here.
                return null;
            }

            var accountNode = node.Parent as ChatAccountTreeNode;
            if (accountNode != null)
            {
                return accountNode;
            }
            return GetOwnerAccount(node.Parent);
        }

        /// <summary>
        /// Unlike GetOwnerAccount, this looks at most two levels up: the direct parent, or the
        /// grandparent when the parent is a MoreLessTreeNode. A node nested deeper than that gets
        /// null.
        /// </summary>
        internal static ChatGroupTreeNode? GetOwnerGroup(ControlTreeView.TreeNode node)
        {
            if (node.Parent == null)
            {
                return null;
            }

            var groupNode = node.Parent as ChatGroupTreeNode;
            if (groupNode != null)
            {
                return groupNode;
            }
            var moreLessNode = node.Parent as MoreLessTreeNode;
            if (moreLessNode != null)
            {
                // Yields null when the MoreLess node does not sit directly under a group.
                return moreLessNode.Parent as ChatGroupTreeNode;
            }
            return null;
        }

        /// <summary>
        /// Searches the repository of the account's first contact home set and takes the first
        /// contact whose homepage matches the "MEMBER" query for the given uid. It returns that
        /// contact's UniqueId, or null if nothing matches. The account must have at least one
        /// contact home set, because First throws on an empty sequence.
        /// </summary>
        private static string? GetChannelNameFromContactHomepage(string teamChannelComponentUid, IAccountWithFolder account)
        {
            IContactRepositoryItem? item = ((ItemCollection<ContactItem, IContactRepositoryItem>)account.GetHomeSet(FolderType.Contact)!.First().ContactItems).ItemRepository
                .Find(new HomepageQuery("MEMBER", teamChannelComponentUid, true), null, null).FirstOrDefault();
            if (item != null)
            {
                return item.UniqueId;
            }
            return null;
        }

        /// <summary>
        /// Depth-first, pre-order search of the descendants only; the node passed in is not tested.
        /// For children [A containing user U1, user U2], A's subtree is searched before U2 is
        /// reached, so U1 is returned.
        /// </summary>
        internal static ChatUserTreeNode? GetUserFromNode(ControlTreeView.TreeNode node)
        {
            foreach (ControlTreeView.TreeNode childNode in node.Nodes)
            {
                var userNode = childNode as ChatUserTreeNode;
                if (userNode != null)
                {
                    return userNode;
                }

                // 找 node 的 chat user
                ChatUserTreeNode? n = GetUserFromNode(childNode);
                // The first match found in a child's subtree stops the whole search.
                if (n != null)
                {
                    return n;
                }
            }

            return null;
        }
    }
}
