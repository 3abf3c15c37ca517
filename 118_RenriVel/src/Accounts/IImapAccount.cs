/*
 * IMAP account contract that combines mail sync, binding, categories and limited sync with repair,
 * folder resync and server lookups. The Gmail calls work within the given All Mail folder and move
 * between items and Gmail message ids, and SearchForItemsAsync finds items by IMAP UID.
 */
namespace RenriVel.Accounts;

public interface IImapAccount : ISynchronizableMailAccount, ISynchronizableAccountWithoutFolder, IBindingAccount, ICategoryAccount, ILimitedSyncAccount
{
    /// <summary>
    /// Awaiting this gives another Task, which the caller must also await to observe the inner
    /// work.
    /// </summary>
    Task<Task> RepairAsync(IEnumerable<Storage.Application.Mail.MailItem> items, bool resyncRaw = true);
    Task<bool> ReSynchronizeAsync(Storage.Application.Folder folder);
    Task SearchForGmailIdsAsync(Storage.Application.Folder allMail, Dictionary<Storage.Application.Mail.MailItem, string> itemToMsgId, CancellationToken cancellationToken);
    Task<IReadOnlyList<Storage.Application.Mail.MailItem>> SearchForGmailItemsAsync(Storage.Application.Folder allMail, IEnumerable<string> x_gm_msgids, CancellationToken cancellationToken);
    Task<IReadOnlyList<Storage.Application.Mail.MailItem>> SearchForItemsAsync(Storage.Application.Folder folder, IEnumerable<uint> uids, CancellationToken cancellationToken);
}
