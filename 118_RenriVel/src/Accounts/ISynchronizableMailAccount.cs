/*
 * Mail-specific synchronization contract: flags for offline classification and inbox prefetch,
 * storing reply-notification settings for a mail item, and classifying a folder's items with
 * optional int progress and cancellation.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Mail;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail.Data;

namespace RenriVel.Accounts {
    public interface ISynchronizableMailAccount : ISynchronizableAccount {
        bool ClassifyOffline { get; }
        bool PrefetchNewMailsInInbox { get; }
        bool StoreMessageIdReplyNotificationSettings(MailItem mailItem, MessageId providedId = null);
        Task ClassifyAsync(Folder folder, IEnumerable<IMailRepositoryItem> items, IProgress<int>? progress, CancellationToken cancellationToken);
    }
}
