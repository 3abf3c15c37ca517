/*
 * Online mail search. Besides the item search from its base interface, it finds matching ids as
 * query conditions up to a limit, and downloads or verifies unread state for given unique ids in
 * one folder.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Synchronization;

public interface IMailSearchSynchronizer : IOnlineSearchSynchronizer<MailItem> {
    Task<IReadOnlyList<QueryCondition>> SearchForIdsAsync(IReadOnlyList<Folder> folders, QueryCondition condition, int limit, bool notifyIfServerSearchIsSlow, CancellationToken cancellationToken);
    Task<IReadOnlyCollection<MailItem>> SearchAndDownloadOrVerifyUnreadAsync(Folder folder, object[] uniqueIds, CancellationToken cancellationToken);
}
