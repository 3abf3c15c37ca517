/*
 * Passes spam-move requests for mail to MoveToSpamCommand's own factory methods, fixing two flags
 * at true and moving the type argument after userRules.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using RenriVel.Storage.Application.Mail;
using RenriVel.Filters.UserRules;

namespace RenriVel.UI.Commands
{
    public static class BaseMoveToSpamCommandFactory
    {
        /// <summary>
        /// Synchronous form: the no-spam-folder callback takes two strings and returns its bool
        /// directly.
        /// </summary>
        public static MoveToSpamCommand Create(IEnumerable<MailItem> items, MoveToSpamCommand.MoveToSpamType type, bool markAsRead, ILongOperationService longOperationService, RuleManager userRules, Func<string, string, bool> noSpamFolderFound)
            => MoveToSpamCommand.Create(items, true, markAsRead, true, longOperationService, userRules, type, noSpamFolderFound);

        /// <summary>
        /// Async form awaits MoveToSpamCommand.CreateAsync so that the callback can return
        /// Task&lt;bool&gt;.
        /// </summary>
        public static async Task<MoveToSpamCommand> CreateAsync(IEnumerable<MailItem> items, MoveToSpamCommand.MoveToSpamType type, bool markAsRead, ILongOperationService longOperationService, RuleManager userRules, Func<string, string, Task<bool>> noSpamFolderFoundAsync)
            => await MoveToSpamCommand.CreateAsync(items, true, markAsRead, true, longOperationService, userRules, type, noSpamFolderFoundAsync);
    }
}
