/*
 * Builds a MoveOutFromSpamCommand that always targets MoveToInbox, forwarding the caller's items,
 * move type, long-operation service and rule manager, with the UI_base.MovingItems resource as its
 * last argument.
 */
using System.Collections.Generic;
using RenriVel.Storage.Application.Mail;
using RenriVel.Filters.UserRules;
using RenriVel.Resources;

namespace RenriVel.UI.Commands
{
    public static class BaseMoveOutFromSpamCommandFactory
    {
        public static MoveOutFromSpamCommand CreateForMoveToInbox(IEnumerable<MailItem> items, MoveOutFromSpamCommand.MoveToInboxType type, ILongOperationService longOperationService, RuleManager userRules)
            => new(items, null, type, MoveOutFromSpamCommand.TargetLocation.MoveToInbox, null, true, longOperationService, userRules, UI_base.MovingItems);
    }
}
