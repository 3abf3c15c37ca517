/*
 * Uploads one local message into an IMAP folder with APPEND and brings local state in line with
 * the outcome. ExecuteAsync records the original flags, uses PrepareNoSelectMode to decide whether
 * the connection must select the folder, opens a ConnectionContext, and rejects oversize messages.
 * It then runs RunAppendLoopAsync, which rebuilds the flag mask on each pass and calls
 * DoAppendAsync until a result ends the loop. The public fields are state that is set before
 * ExecuteAsync and changed across attempts. Separate helpers for a message already on the server
 * store labels, flags and snooze state, and start a fast folder resync.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Imap.Base;

namespace RenriVel.Protocols.Imap;

#nullable enable

internal partial class ImapMailSynchronizer
{
    private sealed partial class AppendOperation
    {
        /// <summary>
        /// After a successful append, the complement of this mask is ORed into the kept-flags mask.
        /// As a result, only bits inside this constant can be cleared from the local flags, and
        /// only when the negotiated flagMask lacks them.
        /// </summary>
        private const Storage.MailFlags ServerManagedFlags = (Storage.MailFlags)0x8302102BE;

        // The message being appended, where to, and the state the append steps share.
        public ImapMailSynchronizer synchronizer;
        public UploadItem item;
        public Storage.Application.Folder folder;
        public FolderInfo info;
        public Protocols.Common.IItemUploadContext<Storage.Application.Mail.MailItem> uploadContext;
        public CancellationToken cancellationToken;
        public Storage.MailFlags originalFlags;
        /// <summary>
        /// UID of an earlier server copy to expunge after a successful append. Zero means there is
        /// nothing to delete.
        /// </summary>
        public uint uidToDelete;
        /// <summary>
        /// Local repository item paired with syncedUid. It is removed locally only when syncedUid
        /// equals uidToDelete, before the server copy is deleted.
        /// </summary>
        public Storage.Mail.Data.IMailRepositoryItem? syncedItem;
        public uint syncedUid;
        /// <summary>
        /// Resolved lazily inside the append loop, so a folder created by TryCreateFolderAsync is
        /// resolved after it exists.
        /// </summary>
        public string? selectPath;
        /// <summary>
        /// Passed to ConnectionContext.CreateContextAsync. It is computed once per ExecuteAsync by
        /// PrepareNoSelectMode.
        /// </summary>
        public bool noSelect;
        /// <summary>
        /// Once true, the loop stops computing a flag mask and DoAppendAsync is told to omit
        /// special flags. It is set after an unknown failure and cleared again when a folder is
        /// created.
        /// </summary>
        public bool noFlags;
        /// <summary>
        /// Set after a successful append when tags were dropped from the mask even though the
        /// connection can carry them as custom flags.
        /// </summary>
        public bool removeTags;
        public int attemptCount;
        /// <summary>
        /// Snapshot of the folder's message count, retaken at the start of every attempt by
        /// ResetAppendCommandState.
        /// </summary>
        public uint messageCountPrior;
        public bool existsReceived;
        public bool messageSynchronized;

        private ImapAccount ImapAccount => synchronizer.ImapAccount;

        private Storage.Mail.Data.IMailRepository? mailRepository => synchronizer.MailRepository;

        /// <summary>
        /// Applies only to servers where IsGmail() is true. The item's flags and tags are
        /// translated into label parameters and sent with a UID STORE on the existing message.
        /// </summary>
        private async Task StoreGmailLabelsForExistingServerMessageAsync(uint existingUid, ConnectionContext folderContext)
        {
            if (!folderContext.ServerType.IsGmail()) return;

            List<FolderNameParameter> labels = [.. AdjustOutgoingGmailLabels(item.flags, item.Tags)
                    .Select(l => new FolderNameParameter(l))];

            // With no labels there is nothing to store, so no command is sent.
            if (labels.Count == 0) return;

            Log(() => "Storing GMAIL labels: " + string.Join(", ", labels), nameof(StoreGmailLabelsForExistingServerMessageAsync));
            // The silent variant is chosen when the context reports support for it.
            Command.ItemName cmdName = folderContext.SilentStoreEnabled
                ? Command.ItemName.UidSilentStore
                : Command.ItemName.UidStore;
            await folderContext.Connection.RunCommandAsync(
                    Command.UidStore(existingUid, cmdName, labels),
                    (FetchNotification fn) => info.NotificationProperties.TryGetUidFromFetchNotification(fn, out uint uid, out bool flags, true) && uid == item.uid
                ).ConfigureAwait(false);
        }

        /// <summary>
        /// Starts from the item's standard flags. Tags are added as keywords only when the folder's
        /// permanent flags include SyncHack, the server is not the IsGmail() type, and the item has
        /// at least one tag.
        /// </summary>
        private List<string> BuildExistingServerMessageFlags(ConnectionContext folderContext)
        {
            var flags = ImapFlags.EnumerateMailFlags(item.flags).ToList();
            // IsIceWarp() servers get AdjustOutgoingIceWarpTags formatting, all others get
            // AdjustOutgoingSimpleTags. The item is then marked with SyncHack so later steps know
            // tags were sent.
            if ((info.CommandProperties.PermanentFlags & Storage.MailFlags.SyncHack) != 0 && !folderContext.ServerType.IsGmail() && item.Tags.Count > 0)
            {
                flags.AddRange(folderContext.ServerType.IsIceWarp() ? AdjustOutgoingIceWarpTags(item.Tags) : AdjustOutgoingSimpleTags(item.Tags));
                item.flags |= Storage.MailFlags.SyncHack;
            }
            return flags;
        }

        /// <summary>
        /// Adds snooze/reply state for a message already on the server. Annotations are preferred.
        /// Otherwise the state is appended to the caller's flags list, which this method changes in
        /// place.
        /// </summary>
        private async Task AppendExistingServerMessageSnoozeStateAsync(uint existingUid, ConnectionContext folderContext, List<string> flags)
        {
            if (!item.AppendSnoozeReply) return;

            // Annotation support at NoPrivate or higher stores the state as annotations for just
            // this UID. The flag fallback needs both custom-flag support and unlimited custom
            // flags.
            if (info.CommandProperties.AnnotationsSupportLevel >= AnnotationsResponseCode.SupportLevel.NoPrivate)
                await synchronizer.StoreAnnotations(uploadContext, folderContext, info
                    , new Dictionary<uint, UploadItem> { { item.uid, item } }, null, item.snoozeReply, CancellationToken.None).ConfigureAwait(false);
            else if (info.CommandProperties.SupportsCustomFlags == true && folderContext.SupportsUnlimitedCustomFlags)
                flags.AddRange(item.snoozeReply.ToFlags());
        }

        /// <summary>
        /// Does nothing when fast sync is disabled. Otherwise it picks one of three cases: an
        /// outgoing message, an Inbox or Spam folder, or any other folder for which a pooled folder
        /// connection can be acquired right now.
        /// </summary>
        private async Task RunFastSyncAfterExistingMessageStoreAsync(bool synchronizeSent)
        {
            if (ImapAccount.AdvancedParameters.DisableFastSync) return;

            if (synchronizeSent)
            {
                // RunInPlace is held for the duration of the resync and disposed when the block
                // ends.
                using var _ = ImapAccount.Queue.RunInPlace();
                await synchronizer.SynchronizeFolderFastAsync(folder, "From APPEND - expecting new Outgoing message", cancellationToken).ConfigureAwait(false);
            }
            else if (folder.SpecialType == Storage.Application.SpecialFolderType.Inbox
                     || folder.SpecialType == Storage.Application.SpecialFolderType.Spam)
            {
                using var _ = ImapAccount.Queue.RunInPlace();
                await synchronizer.SynchronizeFolderFastAsync(folder, "From APPEND - expecting new message created by server", cancellationToken).ConfigureAwait(false);
            }
            else if (ImapAccount.ConnectionPool is { } pool && pool.TryAcquireFolderConnection(folder, out ConnectionPoolEntry entry))
            {
                // If no pooled connection is available, the resync is skipped entirely rather than
                // waited for.
                try
                {
                    using var _ = ImapAccount.Queue.RunInPlace();
                    await synchronizer.SynchronizeFolderFastAsync(folder, "From APPEND - expecting new message created by server", cancellationToken).ConfigureAwait(false);
                }
                finally
                {
                    // Releasing in finally returns the pooled entry even when the resync throws or
                    // is cancelled.
                    await pool.ReleaseConnectionAsync(entry).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Appends the item: decides whether the folder is selected (see PrepareNoSelectMode),
        /// checks the server's size limit and runs the append loop on a connection to the folder.
        /// False when the item was not appended.
        /// </summary>
        internal async Task<bool> ExecuteAsync()
        {
            // Captured before the loop, because a successful append later masks
            // item.dataObject.Flags in place.
            originalFlags = item.dataObject.Flags;
            // Must run before the context is created, since noSelect decides how the connection is
            // opened.
            PrepareNoSelectMode();

            var context = await ConnectionContext.CreateContextAsync(ImapAccount, folder, noSelect).ConfigureAwait(false);
            await using (context.ConfigureAwait(false))
            {
                // An oversize message fails here without sending any command.
                if (!TryValidateAppendLimit(context))
                    return false;

                // CompleteAppend runs only when the loop returned true, because && short-circuits.
                return await RunAppendLoopAsync(context).ConfigureAwait(false) && CompleteAppend();
            }
        }

        private void PrepareNoSelectMode()
        {
            // The rules are applied in order and later ones override earlier ones. Non-snooze
            // appends default to noSelect, and snooze appends do too when tags are supported
            // without the Context capability.
            noSelect = !item.AppendSnoozeReply || (ImapAccount.ServerSupportsTags && !ImapAccount.cachedCapabilities.HasCapability(ImapCapabilities.Context));

            // An unknown or IsGmail() server type, a missing CondStore capability, or thread-id
            // use each force selection.
            if (ImapAccount.cachedServerType == ImapServerType.Unknown || ImapAccount.cachedServerType.IsGmail())
                noSelect = false;

            if (!ImapAccount.cachedCapabilities.HasCapability(ImapCapabilities.CondStore))
                noSelect = false;

            if (ImapAccount.IMAPConfiguration.UseThreadId)
                noSelect = false;

            // Checked last so it always wins: a NoSelect folder or one without Read rights can
            // never be selected. For example, even with CondStore present, a folder lacking Read
            // access ends with noSelect true.
            if (folder.Flags.HasFlag(Storage.FolderFlags.NoSelect) || !info.HasAccessRights(ImapAcl.Read))
                noSelect = true;
        }

        /// <summary>
        /// Asks the user first. Declining throws SkipUploadException. Accepting creates the folder
        /// and subscribes to it, and a failed CREATE throws ImapException.
        /// </summary>
        private async Task TryCreateFolderAsync(ConnectionContext context)
        {
            string displayName = folder.DisplayPathWithoutRoot;
            if (AskUserToCreateFolder(displayName) == AskUserResult.CreateFolder)
            {
                if (!await context.RunCreateCommandAsync(folder, cancellationToken).ConfigureAwait(false))
                {
                    // Every exit path clears the account's last-append marker before ending.
                    ImapAccount.SetLastAppendItem(null, out _);
                    Log(() => "End with failure: Failed to create folder", nameof(TryCreateFolderAsync));
                    throw new ImapException(ImapAccount, "Failed to create folder " + displayName);
                }

                // Uses the resolved selectPath when available, otherwise resolves it now for the
                // subscription.
                await context.Connection.RunCommandAsync(Command.Subscribe(selectPath ?? ImapAccount.GetSelectPath(folder)), null).ConfigureAwait(false);
                // A fresh folder gets another attempt with flags included.
                noFlags = false;
            }
            else
            {
                ImapAccount.SetLastAppendItem(null, out _);
                Log(() => "End with failure: User canceled folder creation", nameof(TryCreateFolderAsync));
                throw new SkipUploadException();
            }
        }

        /// <summary>
        /// A per-folder "appendLimit" property wins when it is non-negative and the server supports
        /// per-folder limits. Otherwise the server-wide AppendLimit is used when non-negative, and
        /// failing both it falls back to 0xFFFFFFFF.
        /// </summary>
        private bool TryValidateAppendLimit(ConnectionContext context)
        {
            long limit = folder.dataObject.Properties.TryGetValue("appendLimit", out long folderAppendLimit) && folderAppendLimit >= 0 && context.Capabilities.HasPerFolderAppendLimit
                ? folderAppendLimit
                : context.Capabilities.AppendLimit is { } appendLimit and >= 0 ? appendLimit : unchecked((long)0xFFFFFFFF);

            // Example: a 5,000-byte message against a 4,096 limit reports AppendAboveLimit with
            // both sizes formatted. Against a limit of 0, any message with a non-zero size is
            // reported as AppendNotAllowed.
            if (item.mailItem.Size > limit)
            {
                if (limit > 0)
                {
                    Log(() => $"Message is over server limit {item.mailItem.Size} > {limit}", nameof(TryValidateAppendLimit));
                    uploadContext.Error(item.mailItem, string.Format(Resources.Imap.AppendAboveLimit,
                        Utils.BaseTextHelpers.SizeToString(item.mailItem.Size), Utils.BaseTextHelpers.SizeToString(limit)));
                }
                else
                {
                    Log(() => "Append is not allowed", nameof(TryValidateAppendLimit));
                    uploadContext.Error(item.mailItem, Resources.Imap.AppendNotAllowed);
                }

                ImapAccount.SetLastAppendItem(null, out _);
                Log(() => "End", nameof(TryValidateAppendLimit));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Repeats DoAppendAsync until a result returns or breaks. Folder creation, a temporary
        /// unavailability and a first unknown failure each retry. Results not handled inside the
        /// switch fall through to the error reporting at the end.
        /// </summary>
        private async Task<bool> RunAppendLoopAsync(ConnectionContext context)
        {
            // Counts consecutive temporary-unavailability retries. It is reset whenever a folder
            // is created.
            int unavailableAttempts = 0;
            // Once true, later passes skip the mask computation, and flagMask stays
            // MaskServerSupported.
            bool noSelectFlags = false;
            AppendResult result;

            while (true)
            {
                // Cancellation is checked at the top of each pass, including before retries.
                cancellationToken.ThrowIfCancellationRequested();
                var flagMask = Storage.MailFlags.MaskServerSupported;

                // The mask is narrowed to the folder's permanent flags when they are known.
                // Because && binds tighter than ||, noSelectFlags becomes true when permanent
                // flags are known on a selected folder, or when the item has no flags outside
                // MaskServerSupported.
                if (!noFlags && !noSelectFlags)
                {
                    Storage.MailFlags permanentFlags = info.CommandProperties.PermanentFlags;
                    if (permanentFlags != 0 && context.IsFolderSelected || (item.flags & ~flagMask) == 0)
                    {
                        noSelectFlags = true;
                    }

                    if (permanentFlags != 0)
                    {
                        flagMask = permanentFlags;
                    }

                    // The SyncHack (tags) bit is driven only by whether this connection can carry custom
                    // flags as tags, whatever the previous two steps set.
                    if (context.SupportsCustomFlagsAsTags)
                    {
                        flagMask |= Storage.MailFlags.SyncHack;
                    }
                    else
                    {
                        flagMask &= ~Storage.MailFlags.SyncHack;
                    }
                }

                if (selectPath == null)
                {
                    // Should be called after CreateFolder, in case that we create the folder itself
                    selectPath = ImapAccount.GetSelectPath(folder);
                }

                // The current noFlags value is passed as noSpecialFlags. After the first unknown
                // failure, special flags are therefore omitted.
                result = await DoAppendAsync(context, selectPath, flagMask, noFlags).ConfigureAwait(false);
                if (result is not AppendResultOK)
                {
                    Log(() => "APPEND FAILED", nameof(RunAppendLoopAsync));
                }

                switch (result)
                {
                    case AppendResultOK:
                        // A NoSelect or unreadable folder cannot be synchronized back, so the
                        // local copy is deleted instead of kept.
                        if (folder.Flags.HasFlag(Storage.FolderFlags.NoSelect))
                        {
                            Log(() => "Folder is NoSelect and message will be deleted locally", nameof(RunAppendLoopAsync));
                            return DeleteLocalMessageAndFinish(nameof(RunAppendLoopAsync));
                        }

                        if (!info.HasAccessRights(ImapAcl.Read))
                        {
                            Log(() => "Folder is not readable and message will be deleted locally", nameof(RunAppendLoopAsync));
                            return DeleteLocalMessageAndFinish(nameof(RunAppendLoopAsync));
                        }

                        // Records the new message in the folder's synchronization state before the
                        // old server copy is handled.
                        info.SynchronizationProperties.MessageAdded(item.mailItem);

                        // Deletion needs both a known old UID and a UID for the new message to
                        // compare with it.
                        if (uidToDelete > 0 && item.uid > 0)
                        {
                            // An equal UID means the append replaced the old message itself.
                            // Expunging it would then remove the new upload.
                            if (item.uid != uidToDelete)
                            {
                                Log(() => "Deleting server sent message", nameof(RunAppendLoopAsync));
                                if (syncedItem != null && syncedUid == uidToDelete)
                                {
                                    // Remove the local sent message because synchronizer would see it as new message when it is deleted on server
                                    // It would RE-ADD it as a SENT item
                                    // => Received data will want to be added, but item is invalid in this case
                                    mailRepository.Remove([syncedItem]);
                                }

                                // Deletion is best-effort and uses CancellationToken.None, so a
                                // failure here does not turn a successful append into an error.
                                try
                                {
                                    await synchronizer.DeleteAsync(folder,
                                        [new Storage.Application.Mail.MailItem(item.mailItem, item.mailItem.AccountId, item.mailItem.ReceivedDate, uidToDelete, 0, [], item.mailItem.Classification)],
                                        CancellationToken.None)
                                        .ConfigureAwait(false);
                                }
                                catch
                                {
                                    // No action needed, possibly raced with StoreFlags or SynchronizeAllAsync deletion, since we no longer hold Connection.Lock
                                }
                            }
                            else
                            {
                                Log(() => $"Server has overwritten it's own message, do not expunge original UID {uidToDelete}", nameof(RunAppendLoopAsync));
                            }
                        }

                        // Cleanup is done to ensure that custom tags do not stay on local item
                        var flags = flagMask | ~ServerManagedFlags;
                        // Labels on IsGmail() servers carry tags, so SyncHack is kept even when
                        // the mask lacks it.
                        if (context.ServerType.IsGmail())
                        {
                            // Gmail does not support Tags custom flag, but supports GMail Labels instead
                            flags |= Storage.MailFlags.SyncHack;
                        }

                        if ((flags & Storage.MailFlags.SyncHack) == 0 && context.SupportsCustomFlagsAsTags)
                        {
                            removeTags = true;
                        }

                        // flags equals flagMask OR the complement of ServerManagedFlags. For
                        // example, a bit that is in ServerManagedFlags but not in flagMask is
                        // cleared from the local item, while every bit outside ServerManagedFlags
                        // is kept.
                        item.dataObject.Flags &= flags;

                        // Returns true, so ExecuteAsync goes on to CompleteAppend.
                        ImapAccount.Telemetry?.ReportAppendNoFlags();
                        return true;


                    // Succeeded without a UID. The old copy can only be identified by uidToDelete,
                    // so a comparison like the one in the OK case is impossible.
                    case AppendResultNoUid:
                        if (folder.Flags.HasFlag(Storage.FolderFlags.NoSelect))
                        {
                            Log(() => "Failed to receive UID for appended message, but folder is NoSelect and message will be deleted locally anyway", nameof(RunAppendLoopAsync));
                            return DeleteLocalMessageAndFinish(nameof(RunAppendLoopAsync));
                        }

                        if (uidToDelete > 0)
                        {
                            // IsYahoo() servers skip deletion, because the old UID may now be the
                            // new message.
                            if (!context.ServerType.IsYahoo())
                            {
                                Log(() => "Deleting server sent message", nameof(RunAppendLoopAsync));
                                if (syncedItem != null && syncedUid == uidToDelete)
                                {
                                    // Remove the local sent message because synchronizer would see it as new message when it is deleted on server
                                    // It would RE-ADD it as a SENT item
                                    // => Received data will want to be added, but item is invalid in this case
                                    mailRepository.Remove([syncedItem]);
                                }

                                try
                                {
                                    await synchronizer.DeleteAsync(folder,
                                        [new Storage.Application.Mail.MailItem(item.mailItem, item.mailItem.AccountId, item.mailItem.ReceivedDate, uidToDelete, 0, [], item.mailItem.Classification)],
                                        CancellationToken.None)
                                        .ConfigureAwait(false);
                                }
                                catch
                                {
                                    // No action needed, possibly raced with StoreFlags or SynchronizeAllAsync deletion, since we no longer hold Connection.Lock
                                }
                            }
                            else
                            {
                                Log(() => $"Failed to receive UID for APPENDEDed message, but on this server we cannot be sure the original message has not been overwritten, do not expunge original UID {uidToDelete}", nameof(RunAppendLoopAsync));
                            }
                        }
                        return true;

                    // This case does not match for NoSelect folders, so those results break out
                    // and are reported as the default "Unknown failure", marked transient.
                    case AppendResultTryCreate when !folder.Flags.HasFlag(Storage.FolderFlags.NoSelect):
                        // Folder creation starts a new unavailability budget.
                        unavailableAttempts = 0;
                        await TryCreateFolderAsync(context).ConfigureAwait(false);
                        continue;

                    // The append reached the server, but its result could not be synchronized, so
                    // the local copy is dropped.
                    case AppendResultFailedToSynchronize:
                        Log(() => "End with failure: Failed to synchronize appended message", nameof(RunAppendLoopAsync));
                        return DeleteLocalMessageAndFinish(nameof(RunAppendLoopAsync));

                    case AppendResultTemporarilyUnavailable temporarilyUnavailable:
                        // Retries 15 times with one-second waits. The 16th consecutive unavailable
                        // result increments the counter to 16 and is reported as a transient
                        // error.
                        if (++unavailableAttempts <= 15)
                        {
                            await Task.Delay(1000, cancellationToken).ConfigureAwait(false);
                            continue;
                        }

                        // On later successful upload attempt should be Outgoing folder flattened outgoing item with new ConversationId 
                        // remain the same as in other messages when replying
                        item.dataObject.ConversationId = item.dataObject.PersistedConversationId;
                        // The third argument marks this error as transient.
                        uploadContext.Error(item.mailItem, temporarilyUnavailable.Message, true);
                        ImapAccount.SetLastAppendItem(null, out _);
                        Log(() => "End with unknown failure", nameof(RunAppendLoopAsync));
                        return false;

                    // Retries once without flags. A second unknown failure, or one on a closing
                    // connection, breaks out with the result's own message and transient flag.
                    case AppendResultUnknownFailure when !noFlags && !context.Connection.Closing:
                        noFlags = true;
                        continue;
                }

                // Reached only by results the switch did not return on or continue.
                break;
            }

            // This result is handled without an error: a warning naming the account is shown and
            // the local copy is deleted.
            if (result is AppendResultQQMail_MailHasSavedBySMTP)
            {
                // Show user warning for QQMail.com
                var account = (Protocols.Common.AccountBase)synchronizer.ImapAccount;
                account.Controller.DisplayWarning(
                    Resources.Imap.QQMailMessageAlreadyUPloadedBySmtpTitle,
                    string.Format(Resources.Imap.QQMailMessageAlreadyUPloadedBySmtpMessage, account.Configuration.AccountName)
                );
                return DeleteLocalMessageAndFinish(nameof(RunAppendLoopAsync));
            }

            // AppendResultTooBig is reported as permanent. An unknown failure keeps its own
            // message and transient flag, and anything else becomes a transient "Unknown failure".
            var (msg, isTransient) = result switch
            {
                AppendResultTooBig => (Resources.Imap.AppendTooBig, false),
                AppendResultUnknownFailure x => (x.Message, x.Transient),
                _ => ("Unknown failure", true)
            };

            // Restores the persisted conversation id before reporting, the same as in the
            // unavailability branch.
            item.dataObject.ConversationId = item.dataObject.PersistedConversationId;
            uploadContext.Error(item.mailItem, msg, isTransient);
            ImapAccount.SetLastAppendItem(null, out _);
            Log(() => "End", nameof(RunAppendLoopAsync));
            return false;
        }

        /// <summary>
        /// A single APPEND attempt. An early result from the send step wins. A missing response is
        /// a transient unknown failure, a non-OK response is turned into a failure result, and an
        /// OK response is passed on for post-append handling.
        /// </summary>
        private async Task<AppendResult> DoAppendAsync(ConnectionContext context, string selectPath, Storage.MailFlags flagMask, bool noSpecialFlags)
        {
            Log(() => "Start", nameof(DoAppendAsync));
            // Must run before sending, so EXISTS and synchronization signals from an earlier
            // attempt do not count toward this one.
            ResetAppendCommandState();

            // The annotation comes back through the out parameter, and its presence decides
            // whether snooze flags were added to the list.
            var flags = BuildAppendFlags(context, flagMask, noSpecialFlags, out ListParameter? annotation);
            (BasicResponse? response, AppendResult? earlyResult) = await SendAppendCommandAsync(context, selectPath, flags, annotation).ConfigureAwait(false);
            if (earlyResult != null)
            {
                return earlyResult;
            }

            // Occurs when the send step returned neither a response nor an early result.
            if (response == null)
            {
                Log(() => "End: Error - Unknown transient failure", nameof(DoAppendAsync));
                return AppendResult.UnknownFailure("No server response received.", transient: true);
            }

            if (!response.IsOK)
            {
                return await CreateFailedAppendResultAsync(context, response).ConfigureAwait(false);
            }

            return await HandleSuccessfulAppendResponseAsync(context, response, flagMask, noSpecialFlags).ConfigureAwait(false);
        }

        private void ResetAppendCommandState()
        {
            // The count before the append is the baseline for detecting the new message.
            messageCountPrior = info.GetMessageCount();
            existsReceived = false;
            messageSynchronized = false;
        }

        /// <summary>
        /// Filters the item's flags through flagMask, adds tags when SyncHack survived the mask,
        /// and adds snooze flags only as a fallback when no annotation is sent.
        /// </summary>
        private List<string> BuildAppendFlags(
            ConnectionContext context,
            Storage.MailFlags flagMask,
            bool noSpecialFlags,
            out ListParameter? annotation)
        {
            var flags = ImapFlags.EnumerateMailFlags(item.flags & flagMask).ToList();
            // IsGmail() servers never receive tags as keywords here.
            if ((flagMask & Storage.MailFlags.SyncHack) != 0
                && !context.ServerType.IsGmail()
                && item.Tags.Count > 0)
            {
                // Unlike BuildExistingServerMessageFlags, the tag formatting here follows
                // context.UseSimpleCustomTags and not the server type.
                flags.AddRange(context.UseSimpleCustomTags ? AdjustOutgoingSimpleTags(item.Tags) : AdjustOutgoingIceWarpTags(item.Tags));
                // SyncHack is set on item.flags, not on the mask, so it persists into later
                // attempts.
                item.flags |= Storage.MailFlags.SyncHack;
            }

            annotation = CreateAppendAnnotation();
            // Snooze flags need: no annotation, a snooze append, special flags allowed, tags or
            // custom flags available, and unlimited custom flags.
            if (annotation == null
                && item.AppendSnoozeReply
                && !noSpecialFlags
                && ((flagMask & Storage.MailFlags.SyncHack) != 0 || info.CommandProperties.SupportsCustomFlags == true)
                && context.SupportsUnlimitedCustomFlags)
            {
                flags.AddRange(item.snoozeReply.ToFlags());
            }

            return flags;
        }

        /// <summary>
        /// Returns null when annotations are below NoPrivate, when this is not a snooze append, or
        /// when no snooze field is set. A non-null list always contains at least one entry.
        /// </summary>
        private ListParameter? CreateAppendAnnotation()
        {
            if (info.CommandProperties.AnnotationsSupportLevel < AnnotationsResponseCode.SupportLevel.NoPrivate || !item.AppendSnoozeReply)
            {
                return null;
            }

            // The list alternates an entry path with an attribute/value array, which is the shape
            // ListParameter receives.
            var annotation = new List<object>();
            // Dates use the sortable "s" pattern and are quoted by ToQuotedAnnotationValue.
            if (item.snoozeReply.snoozedUntil.HasValue)
            {
                annotation.Add("/vendor/zaltavik/snooze/snoozed");
                annotation.Add(new string[] { "value.shared", "\"true\"" });
                annotation.Add("/vendor/zaltavik/snooze/until");
                annotation.Add(new object[] { "value.shared", ToQuotedAnnotationValue(item.snoozeReply.snoozedUntil?.ToString("s")) });
            }

            if (item.snoozeReply.notifyWhenNotRepliedUntil.HasValue)
            {
                annotation.Add("/vendor/zaltavik/reply/notifyWhenNotReplied");
                annotation.Add(new string[] { "value.shared", "\"true\"" });
                annotation.Add("/vendor/zaltavik/reply/notifyWhenNotRepliedUntil");
                annotation.Add(new object[] { "value.shared", ToQuotedAnnotationValue(item.snoozeReply.notifyWhenNotRepliedUntil?.ToString("s")) });
            }

            if (item.snoozeReply.notifyWhenReplied)
            {
                annotation.Add("/vendor/zaltavik/reply/notifyWhenReplied");
                annotation.Add(new string[] { "value.shared", "\"true\"" });
            }

            // An empty list becomes null, so the caller can fall back to flags.
            return annotation.Count > 0 ? new ListParameter(annotation) : null;
        }

        /// <summary>
        /// Returns either a response or an early failure, never both.
        /// </summary>
        private async Task<(BasicResponse? Response, AppendResult? EarlyResult)> SendAppendCommandAsync(
            ConnectionContext context,
            string selectPath,
            List<string> flags,
            ListParameter? annotation)
        {
            // The first attempt is TryCatenateAppendIfSupportedAsync. A failure from it ends this
            // attempt immediately.
            var catenateResult = await TryCatenateAppendIfSupportedAsync(context, selectPath, flags, annotation).ConfigureAwait(false);
            if (catenateResult.failure != null)
            {
                return (null, catenateResult.failure);
            }

            // When the first step does not ask for a regular append, its response is the result,
            // even if it is null.
            if (!catenateResult.tryAppend)
            {
                return (catenateResult.response, null);
            }

            // Fallback path: the regular append uses the same flags and annotation.
            return await TryRegularAppendAsync(context, selectPath, flags, annotation).ConfigureAwait(false);
        }
    }
}
