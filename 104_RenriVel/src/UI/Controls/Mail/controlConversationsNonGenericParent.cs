#region Imports
using System.Windows.Forms;
using RenriVel.Extensions;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Conversation;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Query;
using RenriVel.Storage.Queue;
using RenriVel.Storage.Queue.Requests.Mail;
using RenriVel.UI.Components.Mail;
using RenriVel.UI.Forms;
using RenriVel.UI.Menus;

using ApiUIMail;
using ApiMetadata;
using ApiMetadata.Settings;
using RenriVel.UI.Controls.HTML;
using Xilium.CefGlue.WindowsForms.Internals;
using RenriVel.QuickActions;
using RenriVel.UI.Forms.Mail;
using RenriVel.UI.Forms.General;
using RenriVel.Protocols.Base;
using RenriVel.Abstractions.Interop;
using RenriVel.Protocols;
using RenriVel.UI.Controls.DataGrid;
using RenriVel.UI.Controls.HTML.BrowserBase;
using CefGlue.Interop;
using RenriVel.Mail.Body;
using CommonControls.Extensions;
using RenriVel.UI.Categories.MailList;
using RenriVel.UI.Popups;
using RenriVel.Storage.Mail.ServerCommands;
#endregion
#region NameSpaces
namespace RenriVel.UI.Controls.Mail
{
    #region Reused
    /// <summary>
    /// Fixes the generic list base to conversation rows with mail sub-items, so conversation
    /// controls can share a base type that takes no type arguments.
    /// </summary>
    public class controlConversationsNonGenericParent : controlCategorizableItemListWithSubItem<ConversationItem, MailItem>
    {
        #region Ctor

        public controlConversationsNonGenericParent()
        {
        }
        #endregion
    }
    #endregion
}
#endregion
