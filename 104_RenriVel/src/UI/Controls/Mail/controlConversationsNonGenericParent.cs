/*
 * Fixes the generic list base to conversation rows with mail sub-rows, giving a concrete
 * non-generic class that adds no members of its own.
 */
#region Imports
using System.Windows.Forms;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Conversation;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Query;
using RenriVel.UI.Forms;

using RenriVel.QuickActions;
using RenriVel.Protocols;
#endregion
#region NameSpaces
namespace RenriVel.UI.Controls.Mail
{
    #region Reused
    public class controlConversationsNonGenericParent : controlCategorizableItemListWithSubItem<ConversationItem, MailItem>
    {
        #region Ctor

        /// <summary>
        /// Runs only the base constructor, so the type can be created without arguments.
        /// </summary>
        public controlConversationsNonGenericParent()
        {
        }
        #endregion
    }
    #endregion
}
#endregion
