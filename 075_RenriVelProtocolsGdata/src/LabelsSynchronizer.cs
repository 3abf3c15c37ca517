/*
 * Keeps Gmail labels and the local category repository in step through the Gmail API. Listing
 * filters out Gmail's built-in labels except Inbox, Sent, Draft and Important, which get
 * client-side names and hidden flags. Uploading creates each label with the nearest standard
 * colour and stores the returned ID. Deleting removes labels by ID, then waits for deletes to stop
 * for five seconds before syncing the bound IMAP account and dropping the deleted items locally.
 * Renamed server labels are re-tagged on IMAP mails, and mail classification is applied through
 * batch modifies of the CATEGORY_ labels.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text.Json;
using Google.Apis.Kiota.Gmail;
using Google.Apis.Kiota.Gmail.Gmail.V1.Users.Item.Messages.BatchModify;
using Google.Apis.Kiota.Gmail.Models;
using RenriVel.Accounts;
using RenriVel.Categories;
using RenriVel.Categories.Common;
using RenriVel.Collections;
using RenriVel.Commands;
using RenriVel.HtmlConversion;
using RenriVel.Mail.Classification;
using RenriVel.Protocols.Common;
using RenriVel.Schedule;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Category;
using RenriVel.Storage.Category.Data;
using RenriVel.Storage.Data;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Query;
using RenriVel.Storage.Synchronization;
using RenriVel.Utils;
using CategoryObjectFlags = RenriVel.Storage.Category.CategoryObjectFlags;
using Label = Google.Apis.Kiota.Gmail.Models.Label;

namespace RenriVel.Protocols.Gdata;

/// <summary>
/// 提供 Gmail 标签(Labels)的本地存储与 Gmail API 之间的双向同步功能。
/// </summary>
internal sealed class LabelsSynchronizer : CategoriesSynchronizer
{
    /// <summary>
    /// Passed to Modify in OnServerItemsRenamed so that only the category-names property is
    /// reported as changed.
    /// </summary>
    private static readonly string[] MODIFIED_CATEGORYNAMES = ["categoryNames"];

    /// <summary>
    /// imapSyncLock guards imapSyncStart and imapSyncTask, and DoImapSync also takes its snapshot
    /// of markedAsDeleted under it; markedAsDeleted collects deleted items until that deferred sync
    /// picks them up.
    /// </summary>
    private readonly Lock imapSyncLock = new();
    private readonly List<ICategoryRepositoryItem> markedAsDeleted = [];

    /// <summary>
    /// imapSyncStart is the earliest UTC time the deferred IMAP sync may proceed; imapSyncTask is
    /// non-null while such a sync is pending, so deletes share one task.
    /// </summary>
    private DateTime imapSyncStart;
    private Task? imapSyncTask;

    /// <summary>
    /// 获取或设置 Gmail API 客户端实例，用于所有与 Google API 交互的请求操作。
    /// </summary>
    internal GmailApiClient GmailApiClient { [return: NotNull] get; set; }
    /// <inheritdoc />
    public override bool DeletedCategoriesAreRemovedFromItems => true;

    /// <summary>
    /// 初始化 <see cref="LabelsSynchronizer"/> 类的新实例。
    /// </summary>
    /// <param name="account">关联的账户，用于操作 Gmail 标签的同步账户。</param>
    public LabelsSynchronizer(SynchronizableAccount account) : base(account)
    {
    }

    /// <inheritdoc />
    protected override Command CreateRequestCommand(Action<WorkerStatus, CancellationToken> action, CancellationToken cancellationToken, string errorFormat, params object[] errorParams)
    {
        // The explicit cast throws InvalidCastException if the account is not a GdataAccount.
        return new GenericGapiCommand((GdataAccount)Account, action, cancellationToken, errorFormat, errorParams);
    }

    /// <inheritdoc />
    protected override async IAsyncEnumerable<SyncResult> DeleteAsync(IEnumerable<ICategoryRepositoryItem> items, [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        // Items with an empty UniqueId are skipped, and the method yields no SyncResult for any
        // item.
        foreach (ICategoryRepositoryItem item in items)
        {
            // Gmail API 的 Labels.Delete 使用标签 ID 而非名称
            if (!string.IsNullOrEmpty(item.UniqueId))
            {
                // Kiota API uses the label ID; delete by ID
                await GmailApiClient.Gmail.V1.Users["me"].Labels[item.UniqueId].DeleteAsync(null, cancellationToken)
                    .ConfigureAwait(false);

                // Queued so the local entry is removed only after the IMAP side has caught up.
                lock (markedAsDeleted)
                    markedAsDeleted.Add(item);

                lock (imapSyncLock)
                {
                    // Each delete pushes the start back, which debounces the sync: deletes at t=0
                    // s and t=3 s mean the sync runs no earlier than t=8 s.
                    imapSyncStart = DateTime.UtcNow.AddSeconds(5);
                    // A new task starts only when none is pending.
                    imapSyncTask ??= DoImapSync();
                }
            }
        }
        yield break;
    }

    /// <summary>
    /// 与IMAP同步
    /// </summary>
    private async Task DoImapSync()
    {
        List<ICategoryRepositoryItem> itemsToRemove;

        // Recomputes the remaining wait under the lock each pass, because later deletes may have
        // moved imapSyncStart while this task slept.
        while (true)
        {
            int delay = 0;

            using (imapSyncLock.EnterScope())
            {
                // For example, a start 4.2 s ahead gives a delay of 4200 ms, and the loop checks
                // again after that sleep.
                delay = (int)(imapSyncStart - DateTime.UtcNow).TotalMilliseconds;

                if (delay < 50)
                {
                    // Only items whose Flags include Deleted are removed; the rest are dropped
                    // from the queue without being removed, and clearing imapSyncTask lets the
                    // next delete start a fresh task.
                    itemsToRemove = [.. markedAsDeleted.Where(i =>
                        (i.Flags & CategoryObjectFlags.Deleted) != 0
                    )];
                    markedAsDeleted.Clear();
                    imapSyncTask = null;
                    break;
                }
            }

            await Task.Delay(delay).ConfigureAwait(false);
        }

        // Uses the first account in the binding whose protocol name is IMAP; if there is none, the
        // snapshot is discarded and nothing is removed locally.
        if (Account?.BindingAccount is { } bindingAccountInstance
            && bindingAccountInstance.Accounts.FirstOrDefault(a => a.Configuration.ProtocolName == "IMAP")
                is SynchronizableAccount { } imapAccount)
        {
            // Waits for the IMAP sync to finish before the local entries are removed.
            await imapAccount.SynchronizeAsync(SynchronizationPriority.Background).ConfigureAwait(false);

            // Removes the items from the repository and the name-keyed categories map under
            // InstanceLock; OnItemsRemoved is raised only for names that were found in the map,
            // and only when there is at least one.
            using (InstanceLock.EnterScope())
            {
                repository.Remove(itemsToRemove);

                var removedItems = new List<CategoryItem>(itemsToRemove.Count);
                foreach (var item in itemsToRemove)
                    if (categories.Remove(item.Name, out var removedItem))
                        removedItems.Add(removedItem);
                if (removedItems.Count > 0)
                    OnItemsRemoved(removedItems);
            }
        }
    }

    /// <inheritdoc />
    protected override async Task<List<ICategoryRepositoryItem>> ListCategoriesAsync(WorkerStatus workerStatus, CancellationToken cancellationToken)
    {
        // Deduplicates by client-side name, so the first label with a given name wins.
        HashSet<string> existingNames = [];

        var response = await GmailApiClient.Gmail.V1.Users["me"].Labels
            .GetAsync(null, cancellationToken).ConfigureAwait(false);

        var labels = response?.Labels;
        if (labels is null || labels.Count <= 0)
            return [];

        var llist = labels
            .Where(l =>
            {
                // Google Api中的一些标签是为邮箱服务器（如再Imap中）是在特定标准化分类下定义的作用，
                // 但我们这里需要客户端自己的标签类型，所以需要排除掉这些标签
                if (l is null) return false;
                // Labels with a blank ID, and those with any of the excluded IDs below, never
                // reach the local repository.
                if (string.IsNullOrWhiteSpace(l.Id)) return false;
                if (l.Id.StartsWith("CATEGORY_", StringComparison.OrdinalIgnoreCase)) return false;
                if (l.Id.Equals("STARRED", StringComparison.OrdinalIgnoreCase)) return false;
                if (l.Id.Equals("TRASH", StringComparison.OrdinalIgnoreCase)) return false;
                if (l.Id.Equals("SPAM", StringComparison.OrdinalIgnoreCase)) return false;
                if (l.Id.Equals("CHAT", StringComparison.OrdinalIgnoreCase)) return false;
                if (l.Id.Equals("UNREAD", StringComparison.OrdinalIgnoreCase)) return false;

                var labelName = l.Name;
                // System labels are kept only for these four IDs, using the same names the Select
                // below assigns, so duplicate checks compare the final names; every other system
                // label is excluded.
                if (l.Type == Label_type.System)
                {
                    if (l.Id.Equals("INBOX", StringComparison.OrdinalIgnoreCase)) labelName = @"\Inbox";
                    else if (l.Id.Equals("SENT", StringComparison.OrdinalIgnoreCase)) labelName = @"\Sent";
                    else if (l.Id.Equals("DRAFT", StringComparison.OrdinalIgnoreCase)) labelName = @"\Draft";
                    else if (l.Id.Equals("IMPORTANT", StringComparison.OrdinalIgnoreCase)) labelName = "Important";
                    else return false;
                }

                // 过滤名称为空的标签
                if (string.IsNullOrWhiteSpace(labelName)) return false;

                if (!existingNames.Add(labelName))
                {
                    // A duplicate is logged only when the name came from Gmail unchanged; a clash
                    // with a mapped system name is dropped silently.
                    if (labelName == l.Name)
                        workerStatus.AddCustomLogEntry($"{nameof(LabelsSynchronizer)}.{nameof(ListCategoriesAsync)}: Google API returned label {l.Id} with duplicate name {l.Name}", string.Empty);
                    return false;
                }
                return true;
            });


        // Second pass over the filtered labels, building one repository item per label with flags
        // and colour.
        return [.. llist
            .Select(l =>
            {
                var name = l.Name;
                var flags = CategoryObjectFlags.Server;

                // A label with no colour, or a blank background colour, is flagged WithoutColor
                // and gets colour 0.
                if (l.Color is null || string.IsNullOrWhiteSpace(l.Color.BackgroundColor))
                    flags |= CategoryObjectFlags.WithoutColor;

                if (l.Type == Label_type.System)
                {
                    // Every kept system label is client-only, and each of the four mapped ones is
                    // also hidden from the user.
                    flags |= CategoryObjectFlags.UseInClientOnly;
                    // Gmail API内置的一些标签，没有在Client端支持。随意修改名称，但保持逻辑内容不变
                    if (l.Id.Equals("INBOX", StringComparison.OrdinalIgnoreCase))
                    {
                        name = "\\Inbox";
                        flags |= CategoryObjectFlags.HiddenFromUser;
                    }
                    else if (l.Id.Equals("SENT", StringComparison.OrdinalIgnoreCase))
                    {
                        name = "\\Sent";
                        flags |= CategoryObjectFlags.HiddenFromUser;
                    }
                    else if (l.Id.Equals("DRAFT", StringComparison.OrdinalIgnoreCase))
                    {
                        name = "\\Draft";
                        flags |= CategoryObjectFlags.HiddenFromUser;
                    }
                    else if (l.Id.Equals("IMPORTANT", StringComparison.OrdinalIgnoreCase))
                    {
                        name = "Important";
                        flags |= CategoryObjectFlags.HiddenFromUser;
                    }
                }

                // 将以 "$MailFlagBit" 开头的标签名称转义（前缀 \0），防止与内部标记冲突
                if (name.StartsWith("$MailFlagBit", StringComparison.OrdinalIgnoreCase)
                    || name.StartsWith("$label", StringComparison.OrdinalIgnoreCase))
                {
                    // UploadAsync strips a leading \0 before sending a name, so an escaped name
                    // goes back to Gmail unchanged, for example "$label1" stored as "\0$label1".
                    name = "\0" + name;
                }

                // The background hex becomes the item's colour; the label ID becomes its UniqueId.
                var foreColor = LabelColorToColor(l.Color?.BackgroundColor);
                return new CategoryRepositoryItem(0, l.Id, flags, name, foreColor, 0, 0);
            })];
    }

    /// <inheritdoc />
    protected override void OnServerItemsRenamed(IReadOnlyList<(CategoryItem LocalItem, ICategoryRepositoryItem ServerItem)> renamedItems)
    {
        // Finds the first IMAP account in the binding; without one, renames have no effect on
        // mail.
        if (Account?.BindingAccount is { } bindingAccountInstance
            && bindingAccountInstance.Accounts.FirstOrDefault(a => a.Configuration.ProtocolName == "IMAP")
                is SynchronizableAccount { } imapAccount)
        {
            var allItemFolder = imapAccount.FolderCache.AllItemFolder;

            // All matching mails are gathered before any change, so a mail tagged by one rename is
            // not picked up again by another label's query, for example when two labels swap
            // names.
            var classifiedMailsList = new List<(string categoryName, string serverId, List<IMailRepositoryItem> mailsToClassify)>(renamedItems.Count);

            foreach (var (item, repositoryItem) in renamedItems)
            {
                List<IMailRepositoryItem> items = [.. (from i in allItemFolder.CreateFilteredFolder(new CategoryNameQuery(item.Name), false).MailItems
                                                       select i.DataObject)];
                // The field called serverId holds the server item's Name, which becomes the new
                // category name on the mails.
                classifiedMailsList.Add((item.Name, repositoryItem.Name, items));
            }

            // Every old name is removed before any new name is added, again so that swapped names
            // end up correct.
            foreach (var (categoryName, _, mailsToClassify) in classifiedMailsList)
                foreach (var mailItem in mailsToClassify)
                    mailItem.CategoryNames.Remove(categoryName);

            foreach (var (_, serverId, mailsToClassify) in classifiedMailsList)
            {
                foreach (var mailItem in mailsToClassify)
                    mailItem.CategoryNames.Add(serverId);
                // Modify runs once per renamed label with its own EventScope; a null
                // MailRepository skips persisting.
                using (var eventScope = new EventScope())
                    imapAccount.ItemRepositories.MailRepository?.Modify(eventScope, mailsToClassify, MODIFIED_CATEGORYNAMES);
                mailsToClassify.Clear();
            }
        }
    }

    /// <inheritdoc />
    protected override IAsyncEnumerable<SyncResult> UploadAsync(WorkerStatus workerStatus, IEnumerable<ICategoryRepositoryItem> items, [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        // Creates one Gmail label per item; the returned label ID is written to the item's
        // UniqueId, finish does nothing, and errors are described with code 0 plus the item's
        // UniqueId and Name.
        return this.ForEachInRepositoryAsync(workerStatus, items,
            (i, st, ct) =>
            {
                // A UniqueId starting with \0 or '!' creates the label hidden from the label list.
                // The first character of UniqueId is read, so it must not be empty here.
                var labelListVisibility = i.UniqueId[0] switch
                {
                    '\u0000' or '!' => Label_labelListVisibility.LabelHide,
                    _ => Label_labelListVisibility.LabelShow,
                };

                // Picks the standard colour whose ARGB integer is numerically closest to the
                // item's colour, comparing whole integers rather than individual channels; the
                // text colour is always white.
                var colors = ColorHelper.StandardColors.OrderBy(c => Math.Abs(c.ToIntArgb() - i.Color));

                var label = new Label
                {
                    Name = i.Name[0] == '\0' ? i.Name[1..] : i.Name,
                    LabelListVisibility = labelListVisibility,
                    MessageListVisibility = Label_messageListVisibility.Show,
                    Color = new LabelColor
                    {
                        TextColor = "#ffffff",
                        BackgroundColor = colors.First().ToHtml(),
                    },
                };

                return GmailApiClient.Gmail.V1.Users["me"].Labels.PostAsync(label, null, ct);
            },
            (p, i, r, ct) => i.UniqueId = r.Id,
            (ct) => default,
            i => ((0x00, "索引: " + i.UniqueId), ("显示名: " + i.Name, null))
        );
    }

    /// <summary>
    /// Sends one request per item in turn; a response is handed to onResponse and the item is
    /// committed, a failure yields an error result described by describe. finish runs at the end.
    /// </summary>
    private async IAsyncEnumerable<SyncResult> ForEachInRepositoryAsync<TResponse>(WorkerStatus workerStatus, IEnumerable<ICategoryRepositoryItem> items,
        Func<ICategoryRepositoryItem, WorkerStatus, CancellationToken, Task<TResponse?>> request,
        Action<WorkerStatus, ICategoryRepositoryItem, TResponse, CancellationToken> onResponse,
        Func<CancellationToken, ValueTask> finish,
        Func<ICategoryRepositoryItem, ((int Code, string Id), (string Name, string? Detail))> describe,
        [EnumeratorCancellation] CancellationToken cancellationToken = default) where TResponse : class
    {
        // Cancellation is checked before each request and propagates as an exception. Any other
        // failure becomes a non-fatal error result, and the loop moves on to the next item.
        foreach (var item in items)
        {
            cancellationToken.ThrowIfCancellationRequested();
            SyncResult result;
            try
            {
                var response = await request(item, workerStatus, cancellationToken).ConfigureAwait(false);
                // A null response still commits the item; onResponse just isn't called.
                if (response != null)
                    onResponse(workerStatus, item, response, cancellationToken);
                result = SyncResult.Commit(item);
            }
            catch (Exception ex) when (ex is not OperationCanceledException)
            {
                var ((code, id), (name, detail)) = describe(item);
                // The code is printed as two hex digits, so 0 appears as "00"; the detail part is
                // appended only when it is not null.
                result = SyncResult.Error(item, $"[{code:X2}] {id}, {name}{(detail != null ? ", " + detail : "")}: {ex.Message}", false);
            }
            yield return result;
        }
        // Runs only after every item has been processed, and only if the caller enumerates to the
        // end.
        await finish(cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// 将 Gmail 十六进制颜色值（如 "#ff0000"）转换为整数颜色值。
    /// </summary>
    /// <param name="htmlColor">HTML 颜色字符串。</param>
    /// <returns>对应的颜色值；如果输入无效则返回 0。</returns>
    private static int LabelColorToColor(string? htmlColor)
    {
        if (string.IsNullOrWhiteSpace(htmlColor))
            return 0;

        // Parses as hex with no alpha: "#16a766" gives 0x16A766 = 1484646. A bare "#" or any
        // non-hex text gives 0.
        htmlColor = htmlColor.TrimStart('#');
        if (int.TryParse(htmlColor, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var argb))
            return argb;

        return 0;
    }

    /// <summary>
    /// 将邮件的 MailClassification 映射为 Gmail 系统 categories。
    /// </summary>
    public Task ChangeClassification(IEnumerable<string> msgIds, MailClassification classification, CancellationToken cancellationToken)
    {
        // Runs as a background request. The same add and remove label lists are applied to every
        // chunk, and msgIds is only enumerated when the request actually runs.
        return RunRequest(async (ws, ct) =>
        {
            var (addLabelIds, removeLabelIds) = ClassificationToLabelId(classification);
            // For example, 2500 IDs produce three BatchModify calls of 1000, 1000 and 500; a
            // failure is rethrown and the remaining chunks are not sent.
            foreach (var batch in msgIds.Chunk(1000)) // Gmail api 的 ids 上限为 1000
            {
                BatchModifyMessagesRequest req = new()
                {
                    Ids = [.. batch],
                    AddLabelIds = [.. addLabelIds],
                    RemoveLabelIds = [.. removeLabelIds]
                };
                try
                {
                    await GmailApiClient.Gmail.V1.Users["me"].Messages.BatchModify
                        .PostAsync(req, null, ct).ConfigureAwait(false);
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }, cancellationToken, OperationPriority.Background, string.Empty);
    }

    /// <summary>
    /// 类别映射为 Gmail 系统标签
    /// </summary>
    /// <returns>
    /// 第1个元素为添加的标签，第2个元素为移除的标签
    /// </returns>
    private static (string[] addLabelIds, string[] removeLabelIds) ClassificationToLabelId(MailClassification classification)
    {
        // Each of the five known classifications adds its one CATEGORY label and removes nothing;
        // any other value adds nothing and removes all five.
        switch (classification)
        {
            case MailClassification.Personal:
                return (["CATEGORY_PERSONAL"], []);
            case MailClassification.Social:
                return (["CATEGORY_SOCIAL"], []);
            case MailClassification.Promotions:
                return (["CATEGORY_PROMOTIONS"], []);
            case MailClassification.Updates:
                return (["CATEGORY_UPDATES"], []);
            case MailClassification.Forums:
                return (["CATEGORY_FORUMS"], []);
        }
        return ([], ["CATEGORY_PERSONAL", "CATEGORY_SOCIAL", "CATEGORY_PROMOTIONS", "CATEGORY_UPDATES", "CATEGORY_FORUMS"]);
    }
}
