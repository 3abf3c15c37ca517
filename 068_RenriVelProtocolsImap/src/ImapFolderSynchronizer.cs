/*
 * Handles the folder entries that an IMAP LIST command returns during a folder listing, and
 * decides for each entry whether it becomes a folder of this account. TryFilterOutSubaccountsAsync
 * and the two Check methods sort entries that belong to delegated, public or archive subaccounts
 * into lists created on first use, and report those entries as filtered out. DuplicatePathDetected
 * and its helper resolve two adjacent entries in the shared notifications list whose paths
 * collide: they remove the losing entry by index and return the path that survives.
 * ProcessListNotification drops entries that cannot be used, strips the namespace, trims the
 * delimiter, splits the path into parent and name, and passes the result to CreateFolder.
 */
using RenriVel.Imap.Base;
using RenriVel.Logging;
using RenriVel.Mail;
using RenriVel.Protocols.Common;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;
using RenriVel.Storage.Mail;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenriVel.Storage.Synchronization;
using RenriVel.Utils.Threading;

namespace RenriVel.Protocols.Imap
{
    internal partial class ImapFolderSynchronizer : FolderSynchronizer, IAccessControlSynchronizer, ISharingSynchronizer, IQuotaSynchronizer
    {
        private sealed partial class ListOperation
        {
            /// <summary>
            /// Returns true when the entry belongs to another account and must not become a folder
            /// here. The branches are tried in order and the first match wins, so an entry with
            /// both the Archive and Shared flags goes only into iwArchiveFolders. Flag-based checks
            /// need topLevelIwAccount. Namespace-based checks need topLevelAccount and the matching
            /// autodetect setting. Configured paths are checked last.
            /// </summary>
            private async Task<bool> TryFilterOutSubaccountsAsync(string path, ListNotification n)
            {
                if (topLevelIwAccount && ((n.Flags & ListResponseFlags.Archive) == ListResponseFlags.Archive))
                {
                    Log(() => $"IW \\Archive folder {n.Path} detected - ignored for this account");
                    (iwArchiveFolders ??= new List<ListNotification>()).Add(n);
                    return true;
                }
                else if (autodetectDelegatedSubaccounts && topLevelIwAccount && ((n.Flags & ListResponseFlags.Shared) == ListResponseFlags.Shared))
                {
                    Log(() => $"IW \\Shared folder {n.Path} auto-detected - ignored for this account");
                    (iwDelegatedAccountFolders ??= new List<ListNotification>()).Add(n);
                    return true;
                }
                else if (autodetectPublicFolderSubaccounts && topLevelIwAccount && ((n.Flags & ListResponseFlags.Public) == ListResponseFlags.Public))
                {
                    Log(() => $"IW \\Public folder {n.Path} auto-detected - ignored for this account");
                    (iwPublicFolders ??= new List<ListNotification>()).Add(n);
                    return true;
                }
                else if (autodetectDelegatedSubaccounts && topLevelAccount && (namespaces?.OtherUserNamespaces?.Any(ns => path.StartsWith(ns.Prefix) && path.Length > ns.Prefix.Length) ?? false))
                {
                    Log(() => $"Delegated account folder {n.Path} auto-detected - ignored for this account");
                    (delegatedAccountFolders ??= new List<ListNotification>()).Add(n);
                    return true;
                }
                else if (autodetectPublicFolderSubaccounts && topLevelAccount && (namespaces?.SharedNamespaces?.Any(ns => path.StartsWith(ns.Prefix) && path.Length > ns.Prefix.Length) ?? false))
                {
                    Log(() => $"Public folder {n.Path} auto-detected - ignored for this account");
                    (publicFolders ??= new List<ListNotification>()).Add(n);
                    return true;
                }
                else if (topLevelAccount && (CheckForDelegatedAccount(n) || CheckForPublicFolder(n)))
                {
                    return true;
                }

                return false;
            }

            /// <summary>
            /// Resolves a collision between the entry n at index, holding path, and its neighbour
            /// at index + 1, holding lastPath. It returns the path that survives, or an empty
            /// string when both entries are dropped. One or two entries are removed from
            /// notifications, so the caller's view of the list changes.
            /// </summary>
            private async Task<string> DuplicatePathDetected(string lastPath, string path, int index, ListNotification n)
            {
                (duplicates ??= new List<string>()).Add(path);
                if (!duplicates.Contains(lastPath))
                {
                    duplicates.Add(lastPath);
                }

                // The entry with the higher GetSpecialFlagRank wins outright, before any database
                // lookup is made.
                int specialFlagRank = GetSpecialFlagRank(n.Flags);
                int specialFlagRank2 = GetSpecialFlagRank(notifications[index + 1].Flags);
                if (specialFlagRank > specialFlagRank2)
                {
                    Log(() => $"WARNING: Detected duplicate folder paths {path} and {lastPath} but {path} has more important flags and will take precedence");
                    notifications.RemoveAt(index + 1);
                }
                else if (specialFlagRank < specialFlagRank2)
                {
                    Log(() => $"WARNING: Detected duplicate folder paths {path} and {lastPath} but {lastPath} has more important flags and will take precedence");
                    notifications.RemoveAt(index);
                }
                else
                {
                    // When the ranks are equal, the folder already stored for this select path
                    // decides: its stored UniqueId string is compared with both paths, and the
                    // entry that equals it is kept.
                    Folder folderForSelectPath = ImapAccount.GetFolderForSelectPath(path);
                    if (folderForSelectPath != null && ((ISynchronizableRepositoryItem)folderForSelectPath.dataObject).UniqueId?.StringValue is { } existingPath)
                    {
                        if (path == existingPath)
                        {
                            Log(() => $"WARNING: Detected duplicate folder paths {path} and {lastPath} but {existingPath} is already present in DB and will take precedence");
                            notifications.RemoveAt(index + 1);
                        }
                        else if (lastPath == existingPath)
                        {
                            Log(() => $"WARNING: Detected duplicate folder paths {path} and {lastPath} but {existingPath} is already present in DB and will take precedence");
                            notifications.RemoveAt(index);
                            // The entry for path was removed, so the caller continues with
                            // lastPath.
                            path = lastPath;
                        }
                        else
                        {
                            var dupe = false;
                            // Neither neighbour equals the stored path. Earlier entries are
                            // scanned backward for as long as their path equals path ignoring
                            // case; if one of them is the stored path, both current entries are
                            // redundant.
                            for (int i = index - 1; i >= 0 && notifications[i].Path.Equals(path, StringComparison.OrdinalIgnoreCase); i--)
                            {
                                if (notifications[i].Path == existingPath)
                                {
                                    dupe = true;
                                    break;
                                }
                            }

                            if (dupe)
                            {
                                // Removing index + 1 before index keeps index valid. In the other
                                // order, the second removal would hit the entry that slid down
                                // into the freed slot.
                                notifications.RemoveAt(index + 1);
                                notifications.RemoveAt(index);
                                path = string.Empty;
                                Log(() => $"WARNING: Detected duplicate folder paths {path} and {lastPath} but {existingPath} is already present in DB and will take precedence");
                            }
                            else
                            {
                                path = await DuplicatePathDetected_PickOneAsync(lastPath, path, index).ConfigureAwait(false);
                            }
                        }
                    }
                    else
                    {
                        // No stored folder exists to decide by, so both folders are examined on
                        // the server.
                        path = await DuplicatePathDetected_PickOneAsync(lastPath, path, index).ConfigureAwait(false);
                    }
                }

                return path;
            }

            /// <summary>
            /// Opens each colliding folder read-only with EXAMINE and keeps the one that looks more
            /// used. More messages wins, and on a tie the higher UIDNEXT wins. Example: lastPath
            /// has 10 messages and UIDNEXT 50, while path has 10 and UIDNEXT 40, so the path entry
            /// at index is removed and lastPath is returned. Both counters stay zero if the server
            /// sends no EXISTS or UIDNEXT, and a full tie keeps path.
            /// </summary>
            private async Task<string> DuplicatePathDetected_PickOneAsync(string lastPath, string path, int index)
            {
                Log(() =>
                    $"WARNING: Detected duplicate folder paths {path} and {lastPath}, examinig both in order to pick one");
                uint lastFolderMessageCount = 0U;
                uint lastFolderUidNext = 0U;
                await context.Connection.RunCommandAsync(
                    Command.Examine(lastPath),
                    n =>
                    {
                        // The EXISTS response gives the folder's message count; a later EXISTS in
                        // the same command overwrites an earlier one.
                        if (n is MessageNumberNotification { IsEXISTS: true } it)
                        {
                            lastFolderMessageCount = it.MessageNumber;
                        }

                        // UIDNEXT arrives as a response code inside an OK response and is matched
                        // here with a property pattern.
                        if (n is OkNotification
                            {
                                ResponseCode: UidNextResponseCode
                                {
                                    UidNext: var uid
                                }
                            })
                        {
                            lastFolderUidNext = uid;
                        }
                    }).ConfigureAwait(false);
                // Runs the same probe for path, with its own counters so that the two results stay
                // separate.
                uint currentFolderMessageCount = 0U;
                uint currentFolderUidNext = 0U;
                await context.Connection.RunCommandAsync(
                    Command.Examine(path),
                    n =>
                    {
                        if (n is MessageNumberNotification { IsEXISTS: true } it)
                        {
                            currentFolderMessageCount = it.MessageNumber;
                        }

                        if (n is OkNotification
                            {
                                ResponseCode: UidNextResponseCode
                                {
                                    UidNext: var uid
                                }
                            })
                        {
                            currentFolderUidNext = uid;
                        }
                    }).ConfigureAwait(false);

                if (lastFolderMessageCount > currentFolderMessageCount ||
                    (lastFolderMessageCount == currentFolderMessageCount &&
                     lastFolderUidNext > currentFolderUidNext))
                {
                    Log(() => $"WARNING: duplicate {path} was skipped");
                    notifications.RemoveAt(index);
                    path = lastPath;
                }
                else
                {
                    Log(() => $"WARNING: duplicate {lastPath} was skipped");
                    notifications.RemoveAt(index + 1);
                }

                return path;
            }

            /// <summary>
            /// Returns true when the entry is a configured public folder or lies beneath one. Only
            /// exact matches and direct children of wildcard paths are added to publicFolders;
            /// deeper subfolders are skipped without being recorded.
            /// </summary>
            private bool CheckForPublicFolder(ListNotification n)
            {
                if (publicFolderPaths != null)
                {
                    if (publicFolderPaths.Contains(n.Path, StringComparer.OrdinalIgnoreCase))
                    {
                        Log(() => $"Public folder {n.Path} matched - ignored for this account");
                        (publicFolders ??= new List<ListNotification>()).Add(n);
                        return true;
                    }

                    // A subfolder matches when the configured path is a case-insensitive prefix,
                    // followed by the entry's delimiter and at least one more character. Example:
                    // with "Public" and delimiter '/', "Public/Sales" matches, but "PublicSales"
                    // and "Public/" do not.
                    var publicFolderPath = publicFolderPaths.FirstOrDefault(p =>
                        n.Path.StartsWith(p, StringComparison.OrdinalIgnoreCase) && n.Path.Length > p.Length + 1 &&
                        n.Path[p.Length] == n.Delimiter);
                    if (publicFolderPath != null)
                    {
                        Log(() =>
                            $"Subfolder {n.Path} of Public folder {publicFolderPath} matched - ignored for this account");
                        return true;
                    }
                }

                if (publicFolderWildcardPaths != null)
                {
                    foreach (var wcp in publicFolderWildcardPaths)
                    {
                        // exact is true when the wildcard equals one of the server's namespace
                        // prefixes. In that case, any longer path starting with the wildcard
                        // qualifies without needing a delimiter right after it.
                        var exact = namespaces?.PersonalNamespace?.Prefix == wcp ||
                                    namespaces?.OtherUserNamespaces?.Any(_ => _.Prefix == wcp) == true ||
                                    namespaces?.SharedNamespaces?.Any(_ => _.Prefix == wcp) == true;
                        // This prefix test uses the default StartsWith overload, not the
                        // case-insensitive comparison used for the configured exact paths above.
                        if (n.Path.Length > wcp.Length + 1 && n.Path.StartsWith(wcp))
                        {
                            if (exact || n.Path[wcp.Length] == n.Delimiter)
                            {
                                // If no further delimiter follows the first child segment, the
                                // entry is a direct child and is recorded; anything deeper is only
                                // logged. Example: with wildcard "Shared" and delimiter '/',
                                // "Shared/Team" is recorded, while "Shared/Team/Q1" is only
                                // ignored.
                                if (n.Path.AsSpan(wcp.Length + 1).IndexOf(n.Delimiter) < 0)
                                {
                                    (publicFolders ??= new List<ListNotification>()).Add(n);
                                    Log(() => $"Public folder {n.Path} detected - ignored for this account");
                                }
                                else
                                {
                                    Log(() =>
                                        $"Public folder\'s sub-folder {n.Path} detected - ignored for this account");
                                }

                                // The first wildcard that matches ends the search. A wildcard
                                // whose prefix matches but whose delimiter check fails lets the
                                // loop try the next one.
                                return true;
                            }
                        }
                    }
                }

                return false;
            }

            /// <summary>
            /// Applies the same matching as CheckForPublicFolder to the configured delegated
            /// account paths. Exact matches and direct wildcard children go into
            /// delegatedAccountFolders; deeper subfolders are only filtered out.
            /// </summary>
            private bool CheckForDelegatedAccount(ListNotification n)
            {
                if (delegatedAccountPaths != null)
                {
                    if (delegatedAccountPaths.Contains(n.Path, StringComparer.OrdinalIgnoreCase))
                    {
                        Log(() => $"Delegated account folder {n.Path} matched - ignored for this account");
                        (delegatedAccountFolders ??= new List<ListNotification>()).Add(n);
                        return true;
                    }

                    // Example: with "Bob" and delimiter '.', "Bob.Inbox" is treated as a
                    // subfolder, but "Bobby" is not.
                    var delegatedAccountPath = delegatedAccountPaths.FirstOrDefault(p =>
                        n.Path.StartsWith(p, StringComparison.OrdinalIgnoreCase) && n.Path.Length > p.Length + 1 &&
                        n.Path[p.Length] == n.Delimiter);
                    if (delegatedAccountPath != null)
                    {
                        Log(() =>
                            $"Subfolder {n.Path} of Delegated account folder {delegatedAccountPath} matched - ignored for this account");
                        return true;
                    }
                }

                if (delegatedAccountWildcardPaths != null)
                {
                    foreach (var wcp in delegatedAccountWildcardPaths)
                    {
                        var exact = namespaces?.PersonalNamespace?.Prefix == wcp ||
                                    namespaces?.OtherUserNamespaces?.Any(_ => _.Prefix == wcp) == true ||
                                    namespaces?.SharedNamespaces?.Any(_ => _.Prefix == wcp) == true;
                        if (n.Path.Length > wcp.Length + 1 && n.Path.StartsWith(wcp))
                        {
                            if (exact || n.Path[wcp.Length] == n.Delimiter)
                            {
                                if (n.Path.AsSpan(wcp.Length + 1).IndexOf(n.Delimiter) < 0)
                                {
                                    (delegatedAccountFolders ??= new List<ListNotification>()).Add(n);
                                    Log(() => $"Delegated account folder {n.Path} detected - ignored for this account");
                                }
                                else
                                {
                                    Log(() =>
                                        $"Delegated account subfolder {n.Path} detected - ignored for this account");
                                }

                                return true;
                            }
                        }
                    }
                }

                return false;
            }
            /// <summary>
            /// Turns one LIST entry into a folder, returning early for entries that cannot or
            /// should not be synchronized. Cancellation is checked for each entry, so a long
            /// listing can stop between entries.
            /// </summary>
            private void ProcessListNotification(ListNotification notification)
            {
                if (loggingEnabled && advancedParameters.LogListNotificationsProcessing)
                {
                    Log(() => $"Processing LIST notification: {notification}");
                }

                cancellationToken.ThrowIfCancellationRequested();
                ListResponseFlags flags = notification.Flags;
                // Entries flagged NoSelect or NonExistent are never passed to CreateFolder.
                if ((flags & ListResponseFlags.NoSelect) != ListResponseFlags.None)
                {
                    return;
                }
                if ((flags & ListResponseFlags.NonExistent) != ListResponseFlags.None)
                {
                    return;
                }
                // Entries typed by XFolderType are skipped unless the type is "shared"; untyped
                // entries pass.
                if (!string.IsNullOrEmpty(notification.XFolderType) && notification.XFolderType != "shared")
                {
                    return;
                }

                // An all-mail folder becomes the account's only ignored path when the server type
                // does not support all-mail, no ignored paths are configured yet, and the account
                // folder has no subfolders. Because of the null check, an existing ignored-path
                // setting is never replaced.
                if ((flags & ListResponseFlags.AllMail) != ListResponseFlags.None &&
                    !serverType.SupportsAllMail() &&
                    ImapAccount.IMAPConfiguration.IgnoredPaths == null &&
                    !ImapAccount.AccountFolder.HasSubfolders)
                {
                    ImapAccount.IMAPConfiguration.IgnoredPaths = new[] { new ImapAccountConfiguration.PathMatch(notification.Path, false) };
                    return;
                }

                // For '~'-prefixed paths on the Kerio server type, and for public or shared
                // entries of IW accounts, special-use and archive flags are cleared on the local
                // copy only. notification.Flags itself is left untouched.
                if ((serverType == ImapServerType.Kerio && notification.Path.StartsWith("~", StringComparison.Ordinal)) ||
                   ((topLevelIwAccount || boundIwArchiveAccount) && ((flags & (ListResponseFlags.Public | ListResponseFlags.Shared)) != ListResponseFlags.None)))
                {
                    flags &= ~(ListResponseFlags.AllSpecialUse | ListResponseFlags.Archive);
                }

                // All three values start as the raw server path. The helpers below narrow noNsPath
                // and may replace selectPath and uniqueId for the INBOX.
                var noNsPath = notification.Path;
                var selectPath = notification.Path;
                var uniqueId = noNsPath;
                if (!NotificationMatchesNamespace(notification, ref noNsPath, ref selectPath, ref uniqueId))
                {
                    return;
                }

                if (!TryGetDelimiter(notification, ref noNsPath, out var delimiter))
                {
                    return;
                }

                GetParentAndName(notification, ref noNsPath, delimiter, out var parentPath, out var name);

                // if the server marks this folder as the archive's INBOX,
                // detect the inbox path from this LIST response
                if ((notification.Flags & ListResponseFlags.IwArchiveInbox) != ListResponseFlags.None
                    && (ImapAccount.IMAPConfiguration is IceWarpArchiveImapAccountConfiguration iceWarpArchive))
                {
                    // receivedIwArchiveInboxFlag records that the server supplied the archive
                    // inbox location, which was stored above as the namespace-free path.
                    receivedIwArchiveInboxFlag = true;
                    iceWarpArchive.InboxPath = noNsPath;
                }

                CreateFolder(notification, flags, noNsPath, selectPath, uniqueId, delimiter, parentPath, name);
            }

            /// <summary>
            /// Splits the namespace-free path at its last delimiter into a parent path and a leaf
            /// name. The parent is cut from the full notification.Path, so it keeps any namespace
            /// prefix. Example: with notification.Path "INBOX.Work.Q1", path "Work.Q1" and
            /// delimiter '.', the last delimiter is at 4 and the tail ".Q1" is 3 long, so
            /// parentPath is "INBOX.Work" and name is "Q1".
            /// </summary>
            private static void GetParentAndName(ListNotification notification, ref string path, char delimiter, out string parentPath, out string name)
            {
                // Determine the parent path and name of the mail folder. This is derived from the path.
                var pathDelimiterIndexReverse = path.LastIndexOf(delimiter);
                // A path without a delimiter is top-level: it has no parent, and the whole path is
                // the name.
                if (pathDelimiterIndexReverse == -1)
                {
                    parentPath = null;
                    name = path;
                }
                else
                {
                    string pathRemainingPart = notification.Path;
                    int pathRemainingLength = path.Length - pathDelimiterIndexReverse;
                    parentPath = pathRemainingPart.Substring(0, pathRemainingPart.Length - pathRemainingLength);
                    name = path.Substring(pathDelimiterIndexReverse + 1);
                }
                // path is passed by ref, so renaming here also sets the caller's noNsPath to
                // "INBOX". A name such as "inbox" in another letter case is kept as it is.
                if ((notification.Flags & ListResponseFlags.Inbox) != ListResponseFlags.None) 
                    // Inbox flag has been multiplexed in ListResponseFlags.
                {
                    // only if name is not precisely "INBOX"
                    if (!name.Equals("INBOX", StringComparison.OrdinalIgnoreCase))
                    {
                        path = name = "INBOX"; // then use precisely "INBOX"
                    }
                }
            }

            /// <summary>
            /// Normalizes the delimiter and strips one trailing delimiter from path. It returns
            /// false for a path that is only a delimiter or that ends in two delimiters. Example:
            /// with '/', "Work/" becomes "Work", while "/" and "Work//" are rejected.
            /// </summary>
            private static bool TryGetDelimiter(ListNotification notification, ref string path, out char delimiter)
            {
                // A NUL delimiter is swapped for the printable '␀' symbol before any trimming or
                // splitting uses it.
                delimiter = notification.Delimiter == '\0' ? '␀' : notification.Delimiter;
                if (path.EndsWith(delimiter))
                {
                    if (path.Length == 1)
                    {
                        return false;
                    }

                    path = path.Substring(0, path.Length - 1);
                    if (path.EndsWith(delimiter))
                    {
                        return false;
                    }
                }
                
                return true;
            }

            /// <summary>
            /// With a namespace in use, entries outside the prefix ns, compared ignoring case, are
            /// rejected and the prefix is stripped from path. Example: with ns "INBOX." the entry
            /// "INBOX.Sent" gives path "Sent". Without a namespace, every entry passes unchanged.
            /// </summary>
            private bool NotificationMatchesNamespace(ListNotification notification, ref string path, ref string selectPath,
                ref string uniqueId)
            {
                if (useNs)
                {
                    if (!notification.Path.StartsWith(ns, StringComparison.OrdinalIgnoreCase))
                    {
                        return false;
                    }

                    path = notification.Path.Substring(ns.Length);
                    if (path.Equals("INBOX", StringComparison.OrdinalIgnoreCase) && topLevelAccount)
                    {
                        // For a top-level account, a namespaced INBOX entry is accepted only if it
                        // is fakeInboxNotification. That entry gets uniqueId "INBOX", and its
                        // selectPath becomes "INBOX" unless InboxWithNamespace is set.
                        if (fakeInboxNotification != notification)
                        {
                            return false;
                        }

                        uniqueId = "INBOX";
                        if (!advancedParameters.InboxWithNamespace)
                        {
                            selectPath = "INBOX";
                        }
                    }
                }

                return true;
            }
        }
    }
}
