/*
 * Builds a MoveToArchiveCommand for the given mail with undo enabled, passing the setting for
 * marking archived messages read and a new LongOperationService.
 */
using System.Collections.Generic;

namespace RenriVel.UI.Commands
{
    public static class MoveToArchiveCommandFactory
    {
        public static MoveToArchiveCommand Create(IEnumerable<Storage.Application.Mail.MailItem> items)
        {
            return new MoveToArchiveCommand(items, true, Program.Settings.MarkMessagesReadMovedToArchive, true, new LongOperationService());
        }
    }
}
