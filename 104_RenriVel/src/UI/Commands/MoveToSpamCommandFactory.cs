/*
 * Creates a MoveToSpamCommand through BaseMoveToSpamCommandFactory, passing false, a new
 * LongOperationService, the application's user rules and null for the last argument.
 */
using System.Collections.Generic;

namespace RenriVel.UI.Commands
{ 
    public static class MoveToSpamCommandFactory
    {
        public static MoveToSpamCommand Create(IEnumerable<Storage.Application.Mail.MailItem> items, MoveToSpamCommand.MoveToSpamType type)
        {
            return BaseMoveToSpamCommandFactory.Create(items, type, false, new LongOperationService(), Program.MailFilterManager.UserRules, null);
        }
    }
}
