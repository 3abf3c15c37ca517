/*
 * Renames an IMAP folder on the server and brings a folder's server-side access control list in
 * line with a requested list. A rename first closes the folder in the connection pool and opens a
 * connection context. It then sends RENAME and moves the subscription from the old path to the new
 * one. After that it updates local state: child delimiters for top-level folders, category names
 * on mail items for category-bound folders, and child unique ids. The ACL update reads the current
 * ACL and compares it with the request. It sends DELETEACL for principals no longer wanted, then
 * SETACL for new or changed ones. Both methods dispose their connection context whether they
 * succeed, return early or throw.
 */
using RenriVel.Accounts.AccessControl;
using RenriVel.Accounts.Quota;
using RenriVel.Imap.Base;
using RenriVel.Logging;

using RenriVel.Protocols.Common;

using RenriVel.Protocols.Imap.Resources;

using RenriVel.Storage.Application;
using RenriVel.Storage.Data;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Query;
using RenriVel.Storage.Synchronization;

using RenriVel.Utils.Text;


using System.Runtime.ExceptionServices;

namespace RenriVel.Protocols.Imap
{
    internal partial class ImapFolderSynchronizer : FolderSynchronizer, IAccessControlSynchronizer, ISharingSynchronizer, IQuotaSynchronizer
    {
        /// <summary>
        /// Rename folder
        /// </summary>
        /// <param name="folder">Folder to rename</param>
        /// <param name="newPath">New path</param>
        /// <returns>True if renaming was a success, otherwise false</returns>
        public async Task<(bool, string)> RenameFolderAsync(Folder folder, string newPath)
        {
            // Bad input is reported as (false, reason) rather than thrown; only a missing
            // connection pool or missing special folder or FolderInfo raise exceptions.
            if (string.IsNullOrWhiteSpace(newPath))
                return (false, "New path was empty");

            // The folder's unique id is used as its current server path, and its length later
            // marks the prefix to replace in child ids and category names.
            if (!folder.TryGetUniqueId(out string? oldPath))
                return (false, "Missing unique id");

            if (loggingEnabled)
                TraceLog("Start", $"folder: {folder.ToLogString()}, oldPath: {oldPath}, newPath: {newPath}", nameof(RenameFolderAsync));

            // Read only by the outer finally, so the closing trace says whether the method reached
            // its successful return.
            bool success = false;
            try
            {
                if (ImapAccount.ConnectionPool is null)
                    throw new InvalidOperationException("ImapAccount is offline or not properly initialized");

                await ImapAccount.ConnectionPool.CloseFolderAsync(folder).ConfigureAwait(false);

                // A folder with an associated category name gets a context built on the All
                // special folder with noSelect set; if that special folder is absent, the rename
                // throws instead of returning false.
                ConnectionContext context = await (folder.AssociatedCategoryName is null ?
                    ConnectionContext.CreateContextAsync(ImapAccount) :
                    ConnectionContext.CreateContextAsync(ImapAccount, ImapAccount.GetSpecialFolder(SpecialFolderType.All, false) ??
                        throw new InvalidOperationException("AllMail folder was not found"), noSelect: true)).ConfigureAwait(false);

                try
                {
                    // Captured here because the category branch below needs info.Folder and throws
                    // when it is null.
                    var info = context.FolderInfo;

                    var command = Command.Rename(oldPath, newPath);

                    // Only the RENAME response decides failure; the UNSUBSCRIBE and SUBSCRIBE
                    // responses are not checked.
                    var response = await context.Connection.RunCommandAsync(command).ConfigureAwait(false);
                    if (!response)
                        return (false, response.Message);

                    var command2 = Command.Unsubscribe(oldPath);

                    await context.Connection.RunCommandAsync(command2).ConfigureAwait(false);

                    var command3 = Command.Subscribe(newPath);

                    await context.Connection.RunCommandAsync(command3).ConfigureAwait(false);

                    // For top-level folders only, a LIST on the new path finds an entry whose path
                    // plus delimiter prefixes newPath, e.g. path "A" with '/' matches newPath
                    // "A/B". Children are renamed only if that delimiter is known and differs from
                    // the folder's stored one.
                    if (ImapAccount.AccountFolder.Equals(folder.ParentFolder))
                    {
                        char delimiter = char.MinValue;

                        var list = await context.Connection.RunListCommandAsync(false, newPath).ConfigureAwait(false);
                        var item = list.FirstOrDefault(item => newPath.StartsWith($"{item.Path}{item.Delimiter}", StringComparison.Ordinal));
                        if (item is not null)
                        {
                            delimiter = item.Delimiter;
                            if (delimiter != folder.Delimiter && delimiter != char.MinValue)
                                RenameChildFolders(folder, delimiter);
                        }
                    }

                    if (folder.AssociatedCategoryName is not null)
                    {
                        if (info is null)
                            throw new InvalidOperationException("FolderInfo was not available");

                        // FindCategories is given the old path length and the new path; its result
                        // becomes an old-to-new name map that ignores case, so its keys also drive
                        // the query below.
                        Dictionary<string, string> categoryNames = FindCategories(folder, oldPath.Length, newPath).ToDictionary(kv => kv.Key, kv => kv.Value, StringComparer.OrdinalIgnoreCase);

                        var mailRepository = folder.ItemRepositories.MailRepository;

                        // Selects mail items in the FolderInfo's folder that carry at least one of
                        // the old category names.
                        var items = mailRepository.Find(BooleanQuery.MatchAll(new FolderIdQuery(((IRepositoryItem)info.Folder.dataObject).Oid),
                            new CategoryNameQuery(categoryNames.Keys)));

                        List<string> remove = new List<string>();
                        List<string> add = new List<string>();
                        foreach (var item in items)
                        {
                            // A CategoryNameSet does the swap itself, using the two scratch lists,
                            // which are cleared for each item; other collections swap only the
                            // first name found in the map.
                            if (item.CategoryNames is CategoryNameSet set)
                            {
                                remove.Clear();
                                add.Clear();

                                set.Replace(categoryNames, remove, add);
                            }
                            else
                            {
                                string? fromName = null;
                                string? toName = null;
                                foreach (var name in item.CategoryNames)
                                    if (categoryNames.TryGetValue(name, out toName))
                                    {
                                        fromName = name;
                                        break;
                                    }

                                item.CategoryNames.Remove(fromName);
                                item.CategoryNames.Add(toName);
                            }
                        }

                        // All matched items are saved in one call, flagged as a category-name
                        // change.
                        mailRepository.Modify(items, Consts.MODIFIED_CATEGORYNAMES);
                    }

                    // Runs only after the server rename succeeded, so local child ids never point
                    // at paths the server did not accept.
                    UpdateChildUniqueIds(folder, oldPath.Length, newPath);

                    success = true;
                    return (true, string.Empty);
                }
                finally
                {
                    // Also runs on the early return after a failed RENAME and when any step
                    // throws.
                    await context.DisposeAsync();
                }
            }
            finally
            {
                if (loggingEnabled)
                    TraceLog($"End: {(success ? "Success" : "Failure")}", $"folder: {folder.ToLogString()}, oldPath: {oldPath}, newPath: {newPath}", nameof(RenameFolderAsync));
            }
        }

        /// <summary>
        /// The caller's accessControlList is changed by this method: entries whose principal
        /// already has a server entry are removed from it.
        /// </summary>
        public async Task SetAclAsync(Folder folder, AccessControlList accessControlList, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();

            if (loggingEnabled)
                TraceLog("executing", $"folder: {ImapAccount.GetSelectPath(folder)}", nameof(SetAclAsync));

            Exception? exception = null;

            ConnectionContext? context = null;
            try
            {
                context = await ConnectionContext.CreateContextAsync(ImapAccount).ConfigureAwait(false);

                cancellationToken.ThrowIfCancellationRequested();

                // Without the ACL capability nothing is sent and the method returns normally.
                if (context.Capabilities.HasCapability(ImapCapabilities.Acl))
                {
                    var (acl, info) = await GetAclAsync(folder, cancellationToken).ConfigureAwait(false);

                    List<AccessControlEntry> addEntries = new List<AccessControlEntry>();
                    List<AccessControlEntry> removeEntries = new List<AccessControlEntry>();

                    foreach (var original in acl!)
                    {
                        // Example: server {anyone: lr, u1: lrw}, request {u1: lr, u2: lrs}. u1's
                        // rights differ, so u1 is added to addEntries and dropped from the
                        // request; anyone is not requested, so it goes to removeEntries; the
                        // leftover u2 is added too. The commands sent are DELETEACL anyone, SETACL
                        // u1 lr, SETACL u2 lrs.
                        int index = accessControlList.FindIndex(a => a.Principal.Equals(original.Principal));
                        if (index != -1)
                        {
                            var modified = accessControlList[index];
                            // The rights are compared as letter strings built in privilege order,
                            // so an entry with unchanged rights sends no command.
                            if (GetAccessRights(modified) != GetAccessRights(original))
                                addEntries.Add(modified);

                            accessControlList.Remove(modified);
                        }
                        else
                            removeEntries.Add(original);
                    }

                    foreach (var entry in accessControlList)
                        addEntries.Add(entry);

                    string path = ImapAccount.GetSelectPath(folder);
                    // All deletions are sent before any SETACL; the first rejected command throws
                    // ImapException, and later commands are not sent.
                    foreach (var entry in removeEntries)
                    {
                        cancellationToken.ThrowIfCancellationRequested();

                        var command = Command.DeleteAcl(path, GetPrincipalName(entry));
                        var response = await context.Connection.RunCommandAsync(command).ConfigureAwait(false);
                        if (!response)
                            throw new ImapException(account, Resources.Imap.FailedToUpdateAcl, response.ToString());
                    }

                    foreach (var entry in addEntries)
                    {
                        cancellationToken.ThrowIfCancellationRequested();

                        var command = Command.SetAcl(path, GetPrincipalName(entry), GetAccessRights(entry));
                        var response = await context.Connection.RunCommandAsync(command).ConfigureAwait(false);
                        if (!response)
                            throw new ImapException(account, Resources.Imap.FailedToUpdateAcl, response.ToString());
                    }
                }
            }
            catch (Exception exception2)
            {
                // The exception is held until the context is disposed. Cancellation is handled the
                // same way, so the connection is released on every path.
                exception = exception2;
            }

            if (context is not null)
                await context.DisposeAsync();

            if (exception is not null)
            {
                // Rethrows with the original stack trace kept, rather than wrapping or resetting
                // it.
                ExceptionDispatchInfo.Capture(exception).Throw();
            }
        }

        /// <summary>The ACL identifier of the entry's principal: "anyone" for everybody, else the principal's id.</summary>
        private static string GetPrincipalName(AccessControlEntry entry)
            => entry.Principal.Type == PrincipalReferenceType.All ? "anyone" : entry.Principal.ReferencedPrincipal.UniqueId;

        /// <summary>The entry's rights as IMAP ACL letters, one per privilege that has one (see Consts.ImapAclToPriviledgeMap).</summary>
        private static string GetAccessRights(AccessControlEntry entry)
            => new string(entry.Privileges.Select(p => p.Name[0]).Where(Consts.ImapAclToPriviledgeMap.ContainsKey).Distinct().ToArray());
    }
}
