/*
 * Creates a MoveOutFromSpamCommand for the move-to-Inbox case by delegating to
 * BaseMoveOutFromSpamCommandFactory with a new LongOperationService and the application's user
 * rules.
 */
using RenriVel.Resources.UI;
using System.Collections.Generic;

namespace RenriVel.UI.Commands
{    
    public static class MoveOutFromSpamCommandFactory
    {
        public static MoveOutFromSpamCommand CreateForMoveToInbox(IEnumerable<Storage.Application.Mail.MailItem> items, MoveOutFromSpamCommand.MoveToInboxType type)
        {
            return BaseMoveOutFromSpamCommandFactory.CreateForMoveToInbox(items, type, new LongOperationService(), Program.MailFilterManager.UserRules);
        }
    }
}
