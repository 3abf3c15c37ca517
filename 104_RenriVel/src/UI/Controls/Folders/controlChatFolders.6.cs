using RenriVel.Accounts;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlTreeView;
using RenriVel.Contact;
using RenriVel.IM;
using RenriVel.Logging;
using RenriVel.Mail;
using RenriVel.Resources.UI;
using RenriVel.Security;
using RenriVel.Security.Authentication;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Contact;
using RenriVel.Storage.Contact.Data;
using RenriVel.Storage.Views;
using RenriVel.UI.Folders;
using System.Collections.Concurrent;
using System.Drawing.Imaging;
using System.Net.Http;
using System.Windows.Forms;
using InternetProtocol.IM.Consts;
using RenriVel.Users.Client;
using WinApi.User32;

namespace RenriVel.UI.Controls.Folders
{
    /// <summary>
    /// Объект, отображающий список папок Чат
    /// </summary>
    public partial class controlChatFolders : ControlFoldersBase, IUIDispatcher
    {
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
    }
}
