/*
 * Implements the IMAP-side handlers for deleting folder trees, rewriting child folder paths after
 * a rename or delimiter change, handling sharing invitations and collecting quota information.
 * Subfolder deletion lists the matching server paths, deletes them deepest first and, on Gmail,
 * strips the matching labels from messages stored in the All special folder. The rename helpers
 * walk a folder's subtree recursively, and the repository-writing ones persist each changed folder
 * record as they go. Invitation handlers read parameters from a server-request mail header and
 * report every outcome, including failures, through the caller's completion callback. Quota lookup
 * merges the quota roots of a folder and its descendants.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Mime;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using RenriVel.Accounts;
using RenriVel.Accounts.Quota;
using RenriVel.Attachments;
using RenriVel.Authentication;
using RenriVel.Commands;
using static RenriVel.Extensions;
using RenriVel.Imap.Base;
using Command = RenriVel.Imap.Base.Command;
using RenriVel.Logging;
using RenriVel.Mail;
using RenriVel.Protocols.Common;
using RenriVel.Security;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Data;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Query;
using RenriVel.Storage.Synchronization;
using RenriVel.Streams;

using XmlReader = System.Xml.XmlReader;
using UniqueId = RenriVel.Storage.Data.UniqueId;

namespace RenriVel.Protocols.Imap;

internal partial class ImapFolderSynchronizer : FolderSynchronizer, IAccessControlSynchronizer, ISharingSynchronizer, IQuotaSynchronizer
{
    /// <summary>
    /// Deletes every server subfolder under listPath, then on Gmail clears the matching labels
    /// locally, because on Gmail folders are labels. Individual command failures are not thrown;
    /// they only lower the success count in the trace.
    /// </summary>
    private async Task RunDeleteRequestAsync(Folder folder, ConnectionContext context, string listPath, CancellationToken cancellationToken)
    {
        var response = await context.Connection.RunListCommandAsync(false, listPath).ConfigureAwait(false);
        // Keeps only listed paths that start with listPath minus its final character, and keeps
        // just their path strings.
        var list = response.Where(ln => ln.Path.AsSpan().StartsWith(listPath.AsSpan(0, listPath.Length - 1), StringComparison.Ordinal)).Select(ln => ln.Path).ToList();

        if (loggingEnabled && list.Any())
        {
            TraceLog("Deleting all subfolders", "folder: " + folder.ToLogString(), nameof(DeleteAsync));
        }

        var num = 0;
        var successful = 0;
        // The comparer lowercases ASCII letters and maps the delimiter to '\0', so a parent's
        // descendants sort right after it and before any sibling that shares its prefix. For
        // example, with '/' as the delimiter, "Inbox/Sub" sorts below "Inbox-X" and above "Inbox".
        // A shorter string that is a prefix sorts first.
        var comparer = Comparer<string>.Create((ln0, ln1) =>
        {
            for (int i = Math.Min(ln0.Length, ln1.Length), x = 0; x < i; x++)
            {
                var current0 = ln0[x];
                if (current0 == folder.Delimiter)
                {
                    current0 = '\0';
                }
                else if (current0 is >= 'A' and <= 'Z')
                {
                    current0 = (char)(current0 + 32);
                }
                var current1 = ln1[x];
                if (current1 == folder.Delimiter)
                {
                    current1 = '\0';
                }
                else if (current1 is >= 'A' and <= 'Z')
                {
                    current1 = (char)(current1 + 32);
                }
                var num2 = current0.CompareTo(current1);
                if (num2 != 0)
                {
                    return num2;
                }
            }
            if (ln0.Length > ln1.Length)
            {
                return 1;
            }
            if (ln0.Length < ln1.Length)
            {
                return -1;
            }
            return 0;
        });
        // Descending order makes each child get deleted before its parent, so no DELETE targets a
        // folder that still has children.
        foreach (var item in list.OrderByDescending(s => s, comparer))
        {
            num++;
            // Cancellation is checked between commands, so folders deleted before the cancel stay
            // deleted.
            cancellationToken.ThrowIfCancellationRequested();
            if ((await context.Connection.RunCommandAsync(Command.Delete(item)).ConfigureAwait(false)).IsOK)
            {
                successful++;
                // Unsubscribing is skipped on Gmail and only happens after a successful delete.
                if (!ImapServerTypeExtensions.IsGmail(context!.ServerType))
                {
                    await context.Connection.RunCommandAsync(Command.Unsubscribe(item)).ConfigureAwait(false);
                }
            }
        }
        if (loggingEnabled && num > 0)
        {
            TraceLog($"Deleted {successful}/{num} subfolders", "folder: " + folder.ToLogString(), nameof(DeleteAsync));
        }
        if (ImapServerTypeExtensions.IsGmail(context!.ServerType))
        {
            // Passes false to GetSpecialFolder; when the All folder is absent, no labels are
            // cleaned.
            var specialFolder = ((SynchronizableAccount)ImapAccount).GetSpecialFolder(SpecialFolderType.All, false);
            if (specialFolder != null)
            {
                var category = folder.AssociatedCategoryName;
                if (category != null)
                {
                    var mailRepository = folder.ItemRepositories.MailRepository;
                    // Finds messages in the All folder that carry the deleted folder's own
                    // category, removes that name in memory, and writes the change back with a
                    // single Modify call limited to category names.
                    var collection = mailRepository.Find(BooleanQuery.MatchAll(new FolderIdQuery(specialFolder.dataObject.Oid), new CategoryNameQuery(category)));
                    int num2 = 0;
                    if (loggingEnabled && collection.Any())
                    {
                        TraceLog("Removing label " + category + " from all messages...", null, nameof(DeleteAsync));
                    }
                    foreach (var item2 in collection)
                    {
                        item2.CategoryNames.Remove(category);
                        num2++;
                    }
                    mailRepository.Modify(collection, Consts.MODIFIED_CATEGORYNAMES);
                    if (loggingEnabled && num2 > 0)
                    {
                        TraceLog($"Removed label {category} from {num2} messages", null, nameof(DeleteAsync));
                    }
                }
                // Each listed subfolder path is used directly as a label name, and the same
                // removal is repeated for it.
                foreach (var subPath in list)
                {
                    var mailRepository2 = folder.ItemRepositories.MailRepository;
                    var collection2 = mailRepository2.Find(BooleanQuery.MatchAll(new FolderIdQuery(specialFolder.dataObject.Oid), new CategoryNameQuery(subPath)));
                    int num3 = 0;
                    if (loggingEnabled && collection2.Any())
                    {
                        TraceLog("Removing label " + subPath + " from all messages...", null, nameof(DeleteAsync));
                    }
                    foreach (var item3 in collection2)
                    {
                        item3.CategoryNames.Remove(subPath);
                        num3++;
                    }
                    mailRepository2.Modify(collection2, Consts.MODIFIED_CATEGORYNAMES);
                    if (loggingEnabled && num3 > 0)
                    {
                        TraceLog($"Removed label {subPath} from {num3} messages", null, nameof(DeleteAsync));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Recursively rewrites the delimiter inside each folder's unique id while leaving the personal
    /// namespace prefix untouched. For example, with prefix "INBOX." and '.' changing to '/',
    /// "INBOX.A.B" becomes "INBOX.A/B". The id must be at least as long as the prefix, or Substring
    /// throws. Folders without a unique id are skipped along with their whole subtree.
    /// </summary>
    private void RenameChildFolders(Folder f, char delimiter)
    {
        if (!f.TryGetUniqueId(out var uniqueId))
        {
            return;
        }
        var value = ImapAccount.namespaces?.PersonalNamespace?.Prefix;
        var oldValue = value ?? string.Empty;
        uniqueId = uniqueId.Substring(oldValue.Length);
        uniqueId = uniqueId.Replace(f.Delimiter, delimiter);
        f.dataObject.UniqueId = (UniqueId)(oldValue + uniqueId);
        f.dataObject.Delimiter = delimiter;

        ((SynchronizableAccount)ImapAccount).ItemRepositories.FolderRepository.ModifyItem(f.dataObject, Consts.FIELDS_delimiter);

        foreach (var subfolder in f.Subfolders)
        {
            RenameChildFolders(subfolder, delimiter);
        }
    }

    /// <summary>
    /// Lazily yields old→new category-name pairs for a renamed subtree and assigns the new name as
    /// a side effect, so nothing changes unless the result is enumerated. The new name is newPath
    /// plus the id from startIndex onward; for example, "Old/Child" with startIndex 3 and newPath
    /// "New" gives "New/Child". Recursion stops at any folder without a category or unique id.
    /// </summary>
    private IEnumerable<KeyValuePair<string, string>> FindCategories(Folder f, int startIndex, string newPath)
    {
        if (f != null && f.AssociatedCategoryName != null)
        {
            if (!f.TryGetUniqueId(out var uniqueId))
            {
                yield break;
            }
            var value = string.Concat(newPath, uniqueId.Substring(startIndex));
            // The assignment expression returns the new value, so the pair holds the old name as
            // key and the new name as value.
            yield return KeyValuePair.Create(f.AssociatedCategoryName, f.AssociatedCategoryName = value);
            foreach (var subfolder in f.Subfolders)
            {
                foreach (var item in FindCategories(subfolder, startIndex, newPath))
                {
                    yield return item;
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds unique ids for the subtree in memory only, with the same newPath plus suffix rule
    /// as FindCategories; it does not call the repository.
    /// </summary>
    private void UpdateChildUniqueIds(Folder f, in int startIndex, string newPath)
    {
        if (!f.TryGetUniqueId(out var uniqueId))
        {
            return;
        }
        f.dataObject.UniqueId = (UniqueId)string.Concat(newPath, uniqueId.Substring(startIndex));
        foreach (var subfolder in f.Subfolders)
        {
            UpdateChildUniqueIds(subfolder, in startIndex, newPath);
        }
    }

    /// <summary>
    /// Applies a new delimiter down the subtree and saves only the folders whose delimiter actually
    /// changed.
    /// </summary>
    private void UpdateChildFolders(Folder f, char delimiter)
    {
        // A name that already contains the new delimiter cannot hold children under it, so the
        // folder is flagged NoInferiors and its subtree is not visited.
        if (f.dataObject.Name.Contains(delimiter))
        {
            f.dataObject.Flags |= FolderFlags.NoInferiors;
            return;
        }
        if (f.dataObject.Delimiter != delimiter)
        {
            f.dataObject.Delimiter = delimiter;
            ((SynchronizableAccount)ImapAccount).ItemRepositories.FolderRepository.ModifyItem(f.dataObject, Consts.FIELDS_delimiter);
        }

        foreach (var subfolder in f.Subfolders)
        {
            UpdateChildFolders(subfolder, delimiter);
        }
    }

    /// <summary>
    /// Runs synchronously: it parses the header's parameters and reports the URL-unescaped user and
    /// folder. If the header is missing it reports null info, and any exception is passed through
    /// the completion arguments instead of being thrown.
    /// </summary>
    private void AcceptInvitation(MailItem invitationMessage, Action<CompletionEventArgs, FolderSharingInvitationInfo> completed)
    {
        void RunPendingRequest()
        {
            try
            {
                if (invitationMessage.Headers.ContainsKey("X-IceWarp-Server-Request"))
                {
                    var header = (invitationMessage.Headers["X-IceWarp-Server-Request"] ?? string.Empty).AsSpan();
                    var headerParser = new HeaderParser(ref header);
                    var dictionary = headerParser.ReadParameters();
                    completed.Invoke(CompletionEventArgs.Completed, new FolderSharingInvitationInfo(Uri.UnescapeDataString(dictionary["user"] ?? string.Empty), Uri.UnescapeDataString(dictionary["folder"] ?? string.Empty)));
                }
                else
                {
                    completed.Invoke(CompletionEventArgs.Completed, null);
                }
            }
            catch (Exception completionException)
            {
                completed.Invoke(new CompletionEventArgs(completionException), null);
            }
        }

        RunPendingRequest();
    }

    public void DeclineInvitation(MailItem invitationMessage, Action<CompletionEventArgs, FolderSharingInvitationInfo> completed)
    {
        // Produces the same parsed invitation info as AcceptInvitation; no server request is made.
        AcceptInvitation(invitationMessage, completed);
    }

    /// <summary>
    /// As an async void method, it relies on the local function's catch-all so that exceptions
    /// reach the callback and never escape. The Folder argument of the callback is always null.
    /// </summary>
    public async void AcceptInvitationAsync(MailItem invitationMessage, Action<CompletionEventArgs, Folder> completed, CancellationToken cancellationToken)
    {
        async Task RunPendingRequestAsync()
        {
            try
            {
                if (invitationMessage.Headers.ContainsKey("X-IceWarp-Server-Request"))
                {
                    // Reports an "Offline" error when the account is offline or has no
                    // credentials, before any header parsing or HTTP call.
                    if (!account.IsOnline || ImapAccount.Credentials is not { } credentials)
                    {
                        completed.Invoke(new CompletionEventArgs(new OperationException(account, "Offline")), null);
                        return;
                    }
                    var header = (invitationMessage.Headers["X-IceWarp-Server-Request"] ?? string.Empty).AsSpan();
                    var headerParser = new HeaderParser(ref header);
                    var dictionary = headerParser.ReadParameters();
                    var uri = new Uri(dictionary["url"]);
                    System.Net.ICredentials credentials2 = null;
                    // Credentials are attached only when the invitation URL's host matches the
                    // configured IMAP host, compared case-insensitively; any other host gets an
                    // anonymous request.
                    if (uri.Host.Equals(ImapAccount.IMAPConfiguration.Host, StringComparison.OrdinalIgnoreCase))
                    {
                        credentials2 = credentials.GetCredentials(uri);
                    }
                    using (var httpClient = account.Controller.CreateHttpClient(credentials2, null, false, true, false, null, true))
                    {
                        var httpResponseMessage = await httpClient.GetAsync(uri).ConfigureAwait(false);
                        // A non-success HTTP status is reported with its reason phrase, or an
                        // empty string when there is none.
                        if (!httpResponseMessage.IsSuccessStatusCode)
                        {
                            completed.Invoke(new CompletionEventArgs(new OperationException(account, httpResponseMessage.ReasonPhrase ?? "")), null);
                            return;
                        }
                        ((AccountBase)Account).BindingAccount?.Accounts.OfType<IIceWarpSharingAccount>().FirstOrDefault()?.TryAddSharedAccount(dictionary["user"], cancellationToken);
                        ((IFolderSynchronizer)this).SynchronizeSubfolders(ImapAccount.AccountFolder, SynchronizationPriority.ForegroundForced, c =>
                        {
                            completed.Invoke(c, null);
                        });
                    }
                }
                else
                {
                    // An invitation without the server-request header is reported as not
                    // supported.
                    completed.Invoke(new CompletionEventArgs(new NotSupportedException()), null);
                }
            }
            catch (Exception completionException)
            {
                completed.Invoke(new CompletionEventArgs(completionException), null);
            }
        }

        await RunPendingRequestAsync().ConfigureAwait(false);
    }

    /// <summary>
    /// Failure at any folder yields an empty result for that folder and its descendants, because
    /// the subfolders are then never queried.
    /// </summary>
    private async Task<QuotaInformation[]> RunGetQuotaRequestAsync(Folder folder)
    {
        List<QuotaInformation> list;
        try
        {
            list = (await GetFolderQuotaAsync(folder).ConfigureAwait(continueOnCapturedContext: false)).ToList();
        }
        catch
        {
            return Array.Empty<QuotaInformation>();
        }
        // Subfolders add the quota roots not found yet.
        foreach (var subfolder in folder.Subfolders)
        {
            // Only quota roots not yet present are appended. For example, if the parent returns R1
            // and a child returns R1 and R2, the result is R1, R2.
            list.AddRange(from quota in await RunGetQuotaRequestAsync(subfolder).ConfigureAwait(continueOnCapturedContext: false)
                          where list.All(existing => existing.QuotaRoot != quota.QuotaRoot)
                          select quota);
        }
        return list.ToArray();
    }

    public void GetQuota(Folder folder, Action<CompletionEventArgs, QuotaInformation[]> completed, CancellationToken cancellationToken)
    {
        var quotaInformations = Array.Empty<QuotaInformation>();
        // The worker blocks on the async lookup, and the completion callback reads the captured
        // array, which stays empty if the work fails.
        RunRequest(delegate (WorkerStatus ws, CancellationToken ct)
        {
            quotaInformations = RunGetQuotaRequestAsync(folder).GetAwaiter().GetResult();
        }, cancellationToken, c =>
        {
            completed.Invoke(c, quotaInformations);
        }, Resources.Imap.UnableToGetQuotaError);
    }

    /// <summary>
    /// Completes immediately with an offline error and an empty array, without contacting the
    /// server.
    /// </summary>
    public void GetQuotaOffline(Folder folder, Action<CompletionEventArgs, QuotaInformation[]> completed)
    {
        var quotaInformations = Array.Empty<QuotaInformation>();
        completed.Invoke(new CompletionEventArgs(new OperationException(account, Resources.Imap.UnableToGetQuotaOffline)), quotaInformations);
    }
}
