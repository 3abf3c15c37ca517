/*
 * Builds a MoveToArchiveCommand for mail items from the caller's markAsRead choice and service,
 * with the two other flags fixed at true.
 */
using System.Collections.Generic;
using RenriVel.Storage.Application.Mail;

namespace RenriVel.UI.Commands
{
    public static class BaseMoveToArchiveCommandFactory
    {
        public static MoveToArchiveCommand Create(IEnumerable<MailItem> items, bool markAsRead, ILongOperationService longOperationService)
            => new(items, true, markAsRead, true, longOperationService);
    }
}
