using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using RenriVel.Commands;
using RenriVel.Imap.Base;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Mail;
using RenriVel.Storage.Mail.Data;

namespace RenriVel.Protocols.Imap;

/// <summary>
/// The mail synchronizer's construction and the state its operations share: the account, the
/// trace log, the request command, the pending store diffs and the flags last stored per uid.
/// </summary>
internal partial class ImapMailSynchronizer
{
    private readonly bool loggingEnabled;

    /// <summary>Store diffs not yet sent, per message; locked while they are read or changed.</summary>
    private readonly Dictionary<IMailRepositoryItem, IStoreDiff> storeDiffs = new Dictionary<IMailRepositoryItem, IStoreDiff>();

    /// <summary>
    /// The flags, tags and snooze state last stored per uid, so that a repeated store within a
    /// short time (see lastUploadTimestamp) sends only what changed.
    /// </summary>
    private readonly Dictionary<uint, (MailFlags Flags, IReadOnlyList<string> Tags, SnoozeReplyInfo? SnoozeReply)> lastUploadCache =
        new Dictionary<uint, (MailFlags Flags, IReadOnlyList<string> Tags, SnoozeReplyInfo? SnoozeReply)>();

    /// <summary>Environment.TickCount of the last store.</summary>
    private int lastUploadTimestamp;

    // State of the server search that SearchForIdsAsync runs: the query and the folders to
    // search, the hit limit left, the hits found and the folders whose hits are not stored yet.
    private RenriVel.Imap.Base.IImapSearchQuery searchQuery;
    private IReadOnlyList<Folder>? folders;
    private int limit;
    private int originalLimit;
    private bool limitReachedReported;
    private List<RenriVel.Storage.Query.QueryCondition>? result;
    private List<Folder>? foldersToSynchronize;
    private List<Folder>? onlyAccountFolderList;
    private List<Folder>? onlyGmailFoldersList;

    /// <summary>Set once CATENATE failed; appends then go without it for the rest of the session.</summary>
    private bool catenateDisabled;

    /// <summary>Guards the running downloads.</summary>
    private readonly Lock downloadsLock = new Lock();

    public ImapMailSynchronizer(ImapAccount account)
        : base(account)
    {
        ImapAccount = account;
        loggingEnabled = account.Logger is not null;
    }

    internal ImapAccount ImapAccount { get; }

    internal CacheContainer Cache { get; } = new CacheContainer();

    private IMailRepository? MailRepository => ImapAccount.MailRepository;

    private FolderInfo GetFolderInfo(Folder folder) => ImapAccount.GetFolderInfo(folder);

    /// <summary>
    /// Synchronizes the folder again after an inconsistency or a server notification, logging the
    /// reason. With waitForAccountToGoOffline, nothing is started while the account goes offline.
    /// </summary>
    internal Task ResynchronizeFolder(Folder folder, string reason, bool waitForAccountToGoOffline)
    {
        if (loggingEnabled)
            TraceLog(reason, $"folder: {folder.ToLogString()}");

        if (waitForAccountToGoOffline && ImapAccount.GoingOffline)
            return Task.CompletedTask;

        return ImapAccount.ReSynchronizeAsync(folder);
    }

    /// <summary>
    /// Fast synchronizes the folder and completes when that sync has run, logging the reason (the
    /// server notification or operation that asked for it).
    /// </summary>
    internal Task SynchronizeFolderFastAsync(Folder folder, string reason, CancellationToken cancellationToken = default)
    {
        if (loggingEnabled)
            TraceLog(reason, $"folder: {folder.ToLogString()}");

        return SynchronizeFastAsync(folder, cancellationToken);
    }

    /// <summary>
    /// The uids in the folder (Gmail's All Mail) of the messages with the given Gmail message ids
    /// (X-GM-MSGID), from one UID SEARCH; null when there is no id or the search failed.
    /// </summary>
    internal async Task<RenriVel.Imap.Base.SequenceSet?> SearchForGmailUidsAsync(Folder folder, IEnumerable<string> msgIds, CancellationToken cancellationToken)
    {
        var ids = msgIds.ToList();
        if (ids.Count == 0)
            return null;

        // IMAP's OR takes two keys, so n ids need n - 1 leading ORs: "OR OR X-GM-MSGID a X-GM-MSGID b X-GM-MSGID c".
        var query = string.Concat(Enumerable.Repeat("OR ", ids.Count - 1)) + string.Join(" ", ids.Select(id => "X-GM-MSGID " + id));

        var context = await GetFolderInfo(folder).CreateConnectionContextAsync().ConfigureAwait(false);
        await using (context.ConfigureAwait(false))
        {
            cancellationToken.ThrowIfCancellationRequested();
            var (response, uids) = await context.RunUidSearchCommandAsync(query).ConfigureAwait(false);
            return response ? uids : null;
        }
    }

    /// <summary>Fills in Gmail's message id (X-GM-MSGID) of each uid of the folder, from one UID FETCH.</summary>
    internal async Task GetGmailMsgIds(Folder folder, Dictionary<uint, string?> uidToMsgId, CancellationToken cancellationToken)
    {
        if (uidToMsgId.Count == 0)
            return;

        var context = await GetFolderInfo(folder).CreateConnectionContextAsync().ConfigureAwait(false);
        await using (context.ConfigureAwait(false))
        {
            cancellationToken.ThrowIfCancellationRequested();
            await context.Connection.RunCommandAsync<RenriVel.Imap.Base.FetchNotification>(
                RenriVel.Imap.Base.Command.UidFetch(new RenriVel.Imap.Base.SequenceSet(uidToMsgId.Keys.ToList()), ["UID", "X-GM-MSGID"]),
                fn =>
                {
                    if (fn.Uid is not uint uid || !uidToMsgId.ContainsKey(uid) || !fn.TryGetMsgId(out var msgId))
                        return false;

                    uidToMsgId[uid] = msgId;
                    return true;
                }).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Counts in j the folders after the first of the list that lie below parent (their path starts
    /// with parent's path and delimiter); false at the first one that does not.
    /// </summary>
    private static bool TryIsPrefixOfAll(Folder parent, IReadOnlyList<Folder> folders, ref int j)
    {
        var prefix = parent.Path + parent.Delimiter;
        for (var i = 1; i < folders.Count; i++)
        {
            if (parent.Path is null || folders[i].Path is not string path || !path.StartsWith(prefix, StringComparison.Ordinal))
                return false;

            j++;
        }

        return true;
    }

    /// <summary>
    /// The order in which a server search handles the folders it found messages in (lower first),
    /// so the shared hit limit goes to the folders looked at most: the Inbox, sent mail, the
    /// user's own folders, then archives, drafts, spam and trash.
    /// </summary>
    private static int GetFolderPriority(Folder folder) => folder.SpecialType switch
    {
        SpecialFolderType.Inbox => 0,
        SpecialFolderType.Sent => 1,
        SpecialFolderType.Archive or SpecialFolderType.All => 3,
        SpecialFolderType.Draft => 4,
        SpecialFolderType.Spam => 5,
        SpecialFolderType.Trash => 6,
        _ => 2,
    };

    /// <summary>Fast synchronizes the folder as part of the account's background synchronization.</summary>
    internal Task SynchronizeFastInBackground(Folder folder) => SynchronizeFastAsync(folder, CancellationToken.None);

    /// <summary>
    /// The connection that kept an activated folder selected (IDLE) was dropped unexpectedly: the
    /// folder is synchronized again, which opens a new connection for it.
    /// </summary>
    internal void IdleConnectionDied(Folder folder)
    {
        _ = ResynchronizeFolder(folder, "IDLE connection died", true);
    }

    private void TraceLog(string message, string? parameters = null, [CallerMemberName] string? method = null)
    {
        ImapAccount.Logger?.EnqueueMessage($">>> {nameof(ImapMailSynchronizer)}.{method}({parameters}): {message}");
    }

    protected override RenriVel.Commands.Command CreateRequestCommand(Action<WorkerStatus, CancellationToken> action, CancellationToken cancellationToken, string errorFormat, params object?[] errorParams)
    {
        return new ImapActionCommand(ImapAccount, action, cancellationToken, true, errorFormat, errorParams!);
    }

    /// <summary>
    /// The message's authorized (GENURLAUTH) IMAP URL, asked of the server through the queue; null
    /// when the message is not on the server, the account is offline or the server has no URLAUTH.
    /// </summary>
    public Uri GetItemUri(Folder folder, IMailRepositoryItem item)
    {
        return RunRequest((ws, ct) => GetGlobalUrlAsync(item, folder), CancellationToken.None, OperationPriority.Foreground, "{0}")
            .GetAwaiter().GetResult();
    }

    /// <summary>The IMAP URL of one part (section) of a message on the server; null when it is not there.</summary>
    public Uri GetItemUri(Folder folder, IMailRepositoryItem item, IMimePart basePart, string partName)
    {
        if (item.UniqueId == null)
            return null!;

        var uriBuilder = new UriBuilder("imap", ImapAccount.IMAPConfiguration.Host, ImapAccount.IMAPConfiguration.Port, ImapAccount.GetSelectPath(folder));
        uriBuilder.Path += $"/;uid={item.UniqueId}/;section={partName}";
        uriBuilder.UserName = Uri.EscapeDataString(ImapAccount.IMAPConfiguration.Credentials.Username);
        return uriBuilder.Uri;
    }

    /// <summary>Items are stored as they are: message parts are fetched by their IMAP section on demand.</summary>
    public IMailRepositoryItem CreateStorageObjectHook(Folder folder, IMailRepositoryItem item) => item;
}
