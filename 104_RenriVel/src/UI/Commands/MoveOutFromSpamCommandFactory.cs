using RenriVel.Resources.UI;
using System.Collections.Generic;

namespace RenriVel.UI.Commands
{    
    /// <summary>
    /// Builds the command for the UI thread with its own long-operation service.
    /// </summary>
    public static class MoveOutFromSpamCommandFactory
    {
        public static MoveOutFromSpamCommand CreateForMoveToInbox(IEnumerable<Storage.Application.Mail.MailItem> items, MoveOutFromSpamCommand.MoveToInboxType type)
        {
            // MoveToInbox computes target folders itself, so no map is passed.
            return new MoveOutFromSpamCommand(items, type, MoveOutFromSpamCommand.TargetLocation.MoveToInbox, null, true, new LongOperationService(), Forms.MovingItems);
        }
    }
}
