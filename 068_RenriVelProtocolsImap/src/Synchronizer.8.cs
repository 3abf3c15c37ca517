/*
 * Mirrors one IMAP folder's direct subfolders into the local folder repository and keeps
 * special-folder and shared-owner settings in step with the server. ExecuteInternal snapshots the
 * local children, opens a connection and issues LIST or XLIST, optionally with RETURN STATUS. Each
 * list response is handled by List, which creates, updates or recreates local folders and removes
 * them from the snapshot. The snapshot is shared mutable state: whatever remains once listing
 * succeeds is deleted locally. STATUS and GETMETADATA requests follow, and Metadata records
 * shared-folder owners into a list that exists only during that phase.
 */
using System;
using System.Threading;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

using RenriVel.Imap.Base;
using RenriVel.Accounts;
using RenriVel.Authentication;
using RenriVel.Collections;
using RenriVel.Commands;
using RenriVel.Mail;
using RenriVel.MimeParser;
using RenriVel.IO;
using RenriVel.Protocols.Common;
using RenriVel.Security.Cryptography;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;
using RenriVel.Storage.Cache;
using RenriVel.Storage.Folders.Data;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Query;
using RenriVel.Storage.Settings;
using RenriVel.Storage.Synchronization;
using RenriVel.Streams;
using RenriVel.Text;
using RenriVel.Text.HTML;
using RenriVel.Threading;

using ImapResources = RenriVel.Protocols.Imap.Resources.Imap_base;
using DateTime = System.DateTime;
using TimeSpan = System.TimeSpan;
using Encoding = System.Text.Encoding;
using FileAttributes = System.IO.FileAttributes;
using RenriVel.Storage.Mail.Settings;

namespace RenriVel.Protocols.Imap
{
    internal partial class Synchronizer : IFolderSynchronizer, IMailItemSynchronizer, IItemSynchronizer<IMailRepositoryItem>, IQuotaSynchronizer, 
        IAccessControlSynchronizer, ISharingSynchronizer
    {
        private partial class SynchronizeFoldersCommand : ImapCommand
        {
            /// <summary>
            /// Runs as a loop so the whole listing can be repeated once, when the warning about a
            /// missing all-mail folder has just been shown. Every pass rebuilds the local snapshot
            /// and opens a fresh connection.
            /// </summary>
            public override void ExecuteInternal(WorkerStatus status)
            {
                BasicResponse r;

                // Allows at most one warning and therefore at most one repeat of the loop; without
                // it the loop could repeat forever while the all-mail folder stays missing.
                bool didAlert = false;

                status.UpdateStatus(Resources.Synchronizer.SynchronizingSubfolderCaption,
                                    String.Format(CultureInfo.InvariantCulture, Resources.Synchronizer.SynchronizingSubfolderDetail,
                                                  ((AccountBase) Account).Configuration.AccountName,
                                                  GetDisplayPath(Account, Folder)));

                status.Progress = 0;
                status.ProgressMaximum = 100;

                for (;;)
                {
                    // Lookups are case-insensitive, so a local "Inbox" matches a server "INBOX".
                    // List removes each entry the server reports, so the dictionary must be
                    // rebuilt before every listing.
                    this.oldLocalSubfolders = new Dictionary<string, IFolder>(StringComparer.OrdinalIgnoreCase);

                    foreach (IFolder f in
                             Account.ItemRepositories.FolderRepository.Find(new QueryDefinition(new ParentFolderIdQuery(Folder.dataObject.Oid))))
                    {
                        string name;
                        object v;
                        // Keys by the "oldName" property when it holds a string, otherwise by the
                        // current name. A folder renamed locally therefore still matches its
                        // server name. A non-string oldName falls back to Name.
                        name = f.Properties.TryGetValue("oldName", out v) ? (v as string) ?? f.Name : f.Name;
                        this.oldLocalSubfolders[name] = f;
                    }

                    // Both lists are filled by List during the LIST command and consumed after it,
                    // so they are reset on every pass.
                    statusPaths = new List<string>();
                    sharedPaths = new List<string>();
                    try
                    {
                        using (ConnectionContext ctx = new ConnectionContext(Account))
                        {
                            bool useListStatus = false;
                            string statusQuery = null;
                            string cmd = "LIST";

                            // Uses XLIST only when SPECIAL-USE is absent and the server type is
                            // not Zoho. LIST with RETURN STATUS needs both LIST-EXTENDED and
                            // LIST-STATUS and is skipped for Gimap. When useListStatus stays
                            // false, separate STATUS commands are sent later.
                            if (!ctx.Capabilities.HasCapability(ImapCapabilities.BasicCapabilities.SpecialUse)
                                && ctx.Capabilities.HasCapability(ImapCapabilities.BasicCapabilities.XList)
                                && ctx.ServerType != ImapServerType.Zoho)
                                cmd = "XLIST";
                            else if (ctx.Capabilities.HasCapability(ImapCapabilities.BasicCapabilities.ListExtended)
                                && ctx.Capabilities.HasCapability(ImapCapabilities.BasicCapabilities.ListStatus)
                                && ctx.ServerType != ImapServerType.Gimap)
                            {
                                if (ctx.Capabilities.HasCapability(ImapCapabilities.BasicCapabilities.SpecialUse))
                                    statusQuery = "RETURN (SPECIAL-USE STATUS (UNSEEN))";
                                else
                                    statusQuery = "RETURN (STATUS (UNSEEN))";
                                useListStatus = true;
                            }

                            // Stored in a field because List reads it while the LIST responses are
                            // handled.
                            serverType = ctx.ServerType;

                            // List ignores responses while this flag is false. Each command's
                            // Completed handler clears it, so responses arriving after completion
                            // are dropped.
                            commandInProgress = true;

                            string listPath = GetListPath(Account, Folder);
                            // Replacing the first five characters with "INBOX" makes the pattern
                            // always use the uppercase inbox name, whatever case the local path
                            // has. For example, "inbox.Lists." becomes "INBOX.Lists.%". '*'
                            // becomes '%' and a trailing '%' is appended. In IMAP, '%' does not
                            // match the hierarchy delimiter, so only direct children are listed.
                            if (listPath.StartsWith("INBOX" + Folder.Delimiter, StringComparison.OrdinalIgnoreCase))
                            {
                                List<object> p =
                                    new List<object>
                                    {
                                        new QuotedParameter(String.Empty),
                                        new FolderNameParameter("INBOX" + listPath.Substring(5).Replace('*', '%') + "%")
                                    };
                                if (statusQuery != null)
                                    p.Add(statusQuery);
                                Command liCmd = new Command(cmd, p.ToArray());
                                liCmd.Completed += (c, r2) => commandInProgress = false;
                                r = ctx.Connection.RunCommand(liCmd);
                                ThrowIfConnectionBroken(r);

                                // For Gimap and Yahoo, a second LIST with the mixed-case "Inbox"
                                // prefix follows a successful first one. The second response
                                // overwrites r, so the later OK check reflects only that second
                                // command.
                                if (r.Status == "OK" && (ctx.ServerType == ImapServerType.Gimap || ctx.ServerType == ImapServerType.Yahoo))
                                {
                                    p =
                                        new List<object>
                                        {
                                            new QuotedParameter(String.Empty),
                                            new FolderNameParameter("Inbox" + listPath.Substring(5).Replace('*', '%') + "%")
                                        };
                                    if (statusQuery != null)
                                        p.Add(statusQuery);
                                    // Must be set again because the first command's Completed
                                    // handler has already cleared it.
                                    commandInProgress = true;
                                    liCmd = new Command(cmd, p.ToArray());
                                    liCmd.Completed += (c, r2) => commandInProgress = false;
                                    r = ctx.Connection.RunCommand(liCmd);
                                    ThrowIfConnectionBroken(r);
                                }
                            }
                            else
                            {
                                List<object> p =
                                    new List<object>
                                    {
                                        new QuotedParameter(String.Empty),
                                        new FolderNameParameter(listPath.Replace('*', '%') + "%")
                                    };
                                if (statusQuery != null)
                                    p.Add(statusQuery);
                                Command liCmd = new Command(cmd, p.ToArray());
                                liCmd.Completed += (c, r2) => commandInProgress = false;
                                r = ctx.Connection.RunCommand(liCmd);
                                ThrowIfConnectionBroken(r);
                            }

                            // When a personal namespace prefix exists and no INBOX came back at
                            // the account root, an INBOX entry is synthesised. It reuses the
                            // existing local name if one is keyed "INBOX". The flag is raised
                            // around the call because List returns immediately otherwise.
                            if (this.Account.personalNamespace.Prefix.Length > 0 && this.Folder.Equals(Account.AccountFolder) && !gotInbox)
                            {
                                this.oldLocalSubfolders.TryGetValue("INBOX", out IFolder f);
                                string name = f == null ? "INBOX" : f.Name;

                                this.commandInProgress = true;
                                this.List(new ListNotification(name, this.Account.personalNamespace.Delimiter, ListResponseFlags.Inbox, String.Empty, String.Empty));
                                this.commandInProgress = false;
                            }

                            if (r.Status == "OK" && !IsAborted())
                            {
                                // Keeps the local inbox out of the deletion pass even when the
                                // server did not report it.
                                if (Folder.Equals(Account.AccountFolder))
                                    oldLocalSubfolders.Remove("INBOX");
                                
                                lock (FolderInfo.folderLock)
                                {
                                    // Returning here leaves the folder list untouched when another
                                    // synchronize command has replaced this one. The finally block
                                    // still runs, but the "Done" detail at the end is not set.
                                    if (FolderInfo.synchronizeFoldersCommand != this)
                                        return;
                                    FolderInfo.foldersSynchronized = true;
                                    // Every entry still in the snapshot was not reported by the
                                    // server, so it is removed locally and silently.
                                    foreach (IFolder f in oldLocalSubfolders.Values)
                                        Synchronizer.RemoveFolderFromDb(f, AccountUtils.RemoveFolderFlags.RemoveLocal |
                                            AccountUtils.RemoveFolderFlags.Silent);
                                }
                            }

                            if (serverType != ImapServerType.Gimap)
                            {

                                // Without LIST-STATUS, one STATUS (UNSEEN) is sent per selectable
                                // path that List collected.
                                if (!useListStatus)
                                {
                                    foreach (string f in statusPaths)
                                    {
                                        Command staCmd = new Command("STATUS", new FolderNameParameter(f), "(UNSEEN)");
                                        ctx.Connection.RunCommand(staCmd);
                                    }
                                }

                                if (sharedPaths.Count > 0)
                                {
                                    // A non-null list enables Metadata; it is set back to null
                                    // afterwards so later metadata responses are ignored.
                                    sharedOwners = new List<string>();

                                    foreach (string path in sharedPaths)
                                    {
                                        Command cmd2 = new Command("GETMETADATA", new FolderNameParameter(path),
                                                                   new ListParameter(new object[]
                                                                   {
                                                                       "/public/vendor/icewarp/folderinfo/owneremail",
                                                                       "/public/vendor/icewarp/folderinfo/ownername"
                                                                   }));
                                        ctx.Connection.RunCommand(cmd2);
                                    }

                                    // Replaces the stored owners with this run's results. When no
                                    // shared paths were found, the setting is cleared instead.
                                    Account.IMAPConfiguration.SharedOwners = sharedOwners.ToArray();
                                    sharedOwners = null;
                                }
                                else
                                    Account.IMAPConfiguration.SharedOwners = null;
                            }
                            else if (Folder.dataObject.Path == "/[Gmail]" || Folder.dataObject.Path == "/[Google Mail]")
                            {
                                // For Gimap, listing one of the two label-root paths without an
                                // all-mail folder shows a warning once. The continue disposes the
                                // connection, runs the finally block and restarts the listing.
                                if (!hadAllMail && !didAlert && Account.IMAPConfiguration.AllPath == null)
                                {
                                    didAlert = true;
                                    ((AccountBase) Account).Controller.DisplayWarning(ImapResources.AllMailTitle,
                                        String.Format(ImapResources.AllMailContent,
                                                      ((AccountBase) Account).Controller.ApplicationName,
                                                      ((AccountBase) Account).Configuration.AccountName));
                                    continue;
                                }
                            }

                            // Leaves the loop after a single pass in every case except the one
                            // retry above.
                            break;
                        }
                    }
                    finally
                    {
                        // Runs on every exit from the try, including the early return and the
                        // retry, so progress always ends at its maximum.
                        status.Progress = status.ProgressMaximum;
                    }
                }

                status.Detail = RenriVel.Protocols.Resources.Protocols.Common.Done;
            }

            /// <summary>
            /// Handles one list response, or the synthesised INBOX entry, for a child of Folder. It
            /// adjusts flags, matches the entry to a snapshot folder, updates or creates the local
            /// folder, and then schedules synchronization and special-folder detection.
            /// </summary>
            public void List(ListNotification response)
            {
                if (!commandInProgress)
                    return;

                ListResponseFlags flags = response.Flags;

                // Responses carrying the Starred flag are skipped entirely.
                if ((flags & ListResponseFlags.Starred) != 0)
                    return;
                
                if ((flags & (ListResponseFlags.HasChildren | ListResponseFlags.HasNoChildren)) != 0)
                    return; // hierarchy information

                // An entry with a folder type other than "shared" is skipped. An entry with no
                // folder type at all passes through.
                if (!String.IsNullOrEmpty(response.XFolderType) && response.XFolderType != "shared")
                    return; // added by IceWarp

                bool correct = false;
                // Kerio names beginning with "~", and folders flagged Shared or Sharable, lose
                // every special-use flag so a shared folder never becomes a local special folder.
                // The response is then rebuilt with the reduced flags.
                if (serverType == ImapServerType.Kerio && response.Name.StartsWith("~", StringComparison.Ordinal)
                    || (flags & (ListResponseFlags.Shared | ListResponseFlags.Sharable)) != 0)
                {
                    flags &= ~(ListResponseFlags.Inbox | ListResponseFlags.Drafts | ListResponseFlags.Spam | ListResponseFlags.Sent
                               | ListResponseFlags.Trash | ListResponseFlags.AllMail | ListResponseFlags.Archive);
                    correct = true;
                }

                string folderName = response.BaseName;

                // At the account root, any inbox-flagged entry or case variant of "INBOX" is
                // normalised to "INBOX". With a namespace prefix, NoSelect and NonExistent are
                // cleared, so the inbox still counts as selectable and gets a STATUS request.
                if (Folder.Equals(Account.AccountFolder)
                    && ((flags & ListResponseFlags.Inbox) != 0 || String.Equals(folderName, "INBOX", StringComparison.OrdinalIgnoreCase)))
                {
                    if (serverType == ImapServerType.Gimap)
                        flags &= ~ListResponseFlags.Marked;
                    if (Account.personalNamespace.Prefix.Length > 0)
                        flags &= ~(ListResponseFlags.NoSelect | ListResponseFlags.NonExistent);

                    if (!string.Equals(folderName, "INBOX", StringComparison.OrdinalIgnoreCase))
                        folderName = "INBOX";
                    correct = true;
                    gotInbox = true;
                }

                // A subscribed entry never keeps Marked, so the abort and resync steps keyed on
                // Marked do not fire for it.
                if ((flags & ListResponseFlags.Subscribed) != 0)
                    flags &= ~ListResponseFlags.Marked;

                if (correct)
                {
                    // Keeps the parent part including the last delimiter and swaps in the
                    // corrected base name. For example, "inbox" with no delimiter becomes "INBOX",
                    // while "Other/Team" stays "Other/Team" with new flags.
                    int f = response.Name.LastIndexOf(response.Delimiter);
                    string name;
                    if (f != -1)
                        name = response.Name.Substring(0, f + 1) + folderName;
                    else
                        name = folderName;

                    response = new ListNotification(name, response.Delimiter, flags, response.MyRights, response.XFolderType);
                }

                IFolder localFolder;
                FolderInfo fi;
                oldLocalSubfolders.TryGetValue(folderName, out localFolder);

                // Only selectable folders are queued for the later STATUS pass.
                if ((flags & (ListResponseFlags.NoSelect | ListResponseFlags.NonExistent)) == 0)
                    statusPaths.Add(response.Name);

                // A folder is queued for owner metadata only if it is Sharable and its rights
                // string contains "p".
                if ((flags & ListResponseFlags.Sharable) != 0 && response.MyRights.Contains("p"))
                    sharedPaths.Add(response.Name);

                bool allMail;
                // For Gimap, every folder except all-mail, spam and trash is treated as a category
                // view. Other server types never do this.
                if (serverType == ImapServerType.Gimap)
                    allMail = (flags & (ListResponseFlags.AllMail | ListResponseFlags.Spam | ListResponseFlags.Trash)) == 0;
                else
                    allMail = false;

                // A local folder whose "categoryName" property presence disagrees with allMail is
                // deleted. It is then handled as new, so it is recreated in the right form.
                if (localFolder != null &&
                    (((IDictionary<string, object>)localFolder.Properties).ContainsKey("categoryName") != allMail))
                {
                    oldLocalSubfolders.Remove(folderName);
                    Synchronizer.RemoveFolderFromDb(localFolder, AccountUtils.RemoveFolderFlags.RemoveLocal |
                        AccountUtils.RemoveFolderFlags.Silent);
                    localFolder = null;
                }

                string category = null;
                if (allMail)
                {
                    // Inbox, Sent and Drafts map to fixed category names, as would Starred and
                    // Important. Any other folder uses its full server name as the category.
                    if ((flags & ListResponseFlags.Inbox) != 0 || response.Name.Equals("INBOX", StringComparison.OrdinalIgnoreCase))
                        category = "\\Inbox";
                    else if ((flags & ListResponseFlags.Sent) != 0)
                        category = "\\Sent";
                    else if ((flags & ListResponseFlags.Drafts) != 0)
                        category = "\\Draft";
                    else if ((flags & ListResponseFlags.Starred) != 0)
                        category = "\\Starred";
                    else if ((flags & ListResponseFlags.Important) != 0)
                        category = "\\Important";
                    else
                        category = response.Name;
                }

                FolderCreatedResult created = null;

                if (localFolder != null)
                {
                    // Removing the entry protects the folder from the deletion pass. The method
                    // stops when the folder cache has no entry for it.
                    oldLocalSubfolders.Remove(folderName);
                    Folder folder = Account.FolderCache.GetFolder(localFolder.Path);
                    if (folder == null)
                        return;

                    fi = Synchronizer.GetFolderInfo(folder);

                    // Aborts a pending create command, and for Marked or SubscribedListed entries
                    // a pending subfolder sync. Under commandsLock it checks that those fields are
                    // still empty and retries if another thread refilled them. This keeps the
                    // property update from racing with those commands.
                    while (true)
                    {
                        Synchronizer.AbortCommand<CreateFolderCommand>(ref fi.createFolderCommand, false);

                        if ((flags & (ListResponseFlags.SubscribedListed | ListResponseFlags.Marked)) != 0)
                            Synchronizer.AbortCommand<SynchronizeFoldersCommand>(ref fi.synchronizeFoldersCommand, false);

                        lock (fi.commandsLock)
                        {
                            if (Interlocked.CompareExchange(ref fi.createFolderCommand, null, null) != null)
                                continue;
                            if ((flags & (ListResponseFlags.SubscribedListed | ListResponseFlags.Marked)) != 0
                                && Interlocked.CompareExchange(ref fi.synchronizeFoldersCommand, null, null) != null)
                                continue;

                            lock (fi.folderLock)
                            {
                                // Clears the pending-deletion action because the server still
                                // reports the folder.
                                fi.Actions &= ~SynchronizeActions.FolderDeleted;

                                if ((flags & (ListResponseFlags.SubscribedListed | ListResponseFlags.Marked)) != 0)
                                {
                                    // Marked or SubscribedListed entries get RemoveFolderFromDb
                                    // with no flags and are marked as having synchronized
                                    // subfolders.
                                    Synchronizer.RemoveFolderFromDb(localFolder, 0);
                                    fi.foldersSynchronized = true;
                                }

                                // Only the changed property names are passed on, so the repository
                                // persists just those.
                                List<string> changed = Synchronizer.UpdateFolderProperties(localFolder, response, serverType);

                                Account.ItemRepositories.FolderRepository.ModifyItem(localFolder, changed);

                                if (category != null)
                                    fi.Folder.AssociatedCategoryName = category;
                            }

                            break;
                        }
                    }
                }
                else
                {
                    lock (FolderInfo.folderLock)
                    {
                        // A missing delimiter ('\0') defaults to '/'. UniqueId holds the full
                        // server name, and ParentFolderId links the folder to the one being
                        // synchronized.
                        RenriVel.Storage.Application.Folder newFolder = new RenriVel.Storage.Application.Folder(
                            Account, FolderType.Mail, folderName, response.Delimiter != '\0' ? response.Delimiter : '/', 0);
                        IFolder i = newFolder.dataObject;

                        i.ParentFolderId = FolderInfo.Folder.dataObject.Oid;
                        i.UniqueId = response.Name;

                        if (category != null)
                            newFolder.AssociatedCategoryName = category;

                        this.Synchronizer.UpdateFolderProperties(i, response, this.serverType);

                        try
                        {
                            // A creation failure is reported through the account's worker status,
                            // and the rest of the handling is skipped for this entry.
                            created = Account.FolderCache.CreateFolder(Folder, newFolder, null);
                        }
                        catch (OperationException ex)
                        {
                            Account.WorkerStatus.ReportException(new OperationException(Account, ex.Message, ex));
                            return;
                        }

                        // Looks the new folder up by parent path, delimiter and name. This assumes
                        // the cache stores it under exactly that path.
                        fi = Synchronizer.GetFolderInfo(Account.FolderCache.GetFolder(Folder.dataObject.Path + Folder.Delimiter + folderName));

                        if ((flags & (ListResponseFlags.SubscribedListed | ListResponseFlags.Marked)) != 0)
                            fi.foldersSynchronized = true;
                    }
                }

                if ((fi.Folder.Type & FolderType.Mail) != 0)
                {
                    Folder root = fi.Folder.OfflineSynchronizationRoot;

                    // Category views never trigger message synchronization. Other mail folders are
                    // synchronized at maximum priority when their offline root has a mode other
                    // than None.
                    if (!allMail && root.OfflineSynchronizationMode != OfflineSynchronizationMode.None)
                        Account.synchronizer.Synchronize(fi.Folder, SynchronizationPriority.Maximum,
                                                         root.OfflineSynchronizationMode, false);

                    // Subfolders are queued when the offline root covers the whole tree or the
                    // folder is watched. Each queued folder runs this command again, so the tree
                    // is walked recursively.
                    if (root.OfflineSynchronizationScope == OfflineSynchronizationScope.WholeTree
                        || (fi.Folder.dataObject.Flags & FolderMailFlags.Watched) != 0)
                        Account.synchronizer.SynchronizeSubfolders(fi.Folder, SynchronizationPriority.SubfolderSynchronization, null);
                }

                // Only folders that did not exist before are checked for special-folder roles.
                if (localFolder == null && created != null && !created.AlreadyExisted)
                    Account.CheckSpecialFolder(fi.Folder);

                // When autodetection is enabled, special-use flags assign the Sent, Drafts, Spam
                // and Trash folders by server name.
                if (Account.IMAPConfiguration.AutodetectFolderNames)
                {
                    if ((flags & ListResponseFlags.Sent) != 0)
                        Account.ChangeSpecialFolder(SpecialFolderType.Sent, response.Name, true);

                    if ((flags & ListResponseFlags.Drafts) != 0)
                        Account.ChangeSpecialFolder(SpecialFolderType.Drafts, response.Name, true);

                    if ((flags & ListResponseFlags.Spam) != 0)
                        Account.ChangeSpecialFolder(SpecialFolderType.Spam, response.Name, true);

                    if ((flags & ListResponseFlags.Trash) != 0)
                        Account.ChangeSpecialFolder(SpecialFolderType.Trash, response.Name, true);
                }

                // All-mail and archive detection also run for Gimap even when autodetection is
                // off. Archive is skipped for the ImapServerType.IceWarp server type. hadAllMail
                // accumulates across entries and drives the warning in ExecuteInternal.
                if (Account.IMAPConfiguration.AutodetectFolderNames
                    || serverType == ImapServerType.Gimap)
                {
                    if ((flags & ListResponseFlags.AllMail) != 0)
                        Account.ChangeSpecialFolder(SpecialFolderType.All, response.Name, true);

                    if ((flags & (ListResponseFlags.Archive | ListResponseFlags.AllMail)) != 0 && serverType != ImapServerType.IceWarp)
                        Account.ChangeSpecialFolder(SpecialFolderType.Archive, response.Name, true);

                    this.hadAllMail |= (flags & ListResponseFlags.AllMail) != 0;
                }

                Account.CheckWatchFolder(fi.Folder);
            }

            /// <summary>
            /// Collects the owner of one shared folder from GETMETADATA results while sharedOwners
            /// is non-null. An invalid address is ignored.
            /// </summary>
            public void Metadata(MetadataNotification response, Folder folder)
            {
                if (sharedOwners != null && response.Metadata.TryGetValue("/public/vendor/icewarp/folderinfo/owneremail", out object ownerEmail))
                {
                    string a;
                    // A present owner name becomes the display name of the parsed address.
                    if ((a = ownerEmail.ToString()) != null && RenriVel.Mail.MailAddress.TryCreate(a, out MailAddress email))
                    {
                        if (response.Metadata.TryGetValue("/public/vendor/icewarp/folderinfo/ownername", out object ownerName))
                        {
                            string n;
                            if ((n = ownerName.ToString()) != null)
                                email = MailAddress.CreateFromValid(n, email.Address);
                        }

                        string address = email.ToEncodedString();
                        // The encoded address is added to the account-wide list, and the folder
                        // property is written only when it differs. The second argument restricts
                        // persistence to "properties".
                        this.sharedOwners.Add(address);

                        IFolder i = folder.dataObject;
                        i.Properties.TryGetValue("owneremail", out object oldOwner);
                        if ((oldOwner != null ? oldOwner.ToString() : null) != address)
                        {
                            i.Properties["owneremail"] = address;
                            folder.ItemRepositories.FolderRepository.ModifyItem(i, "properties");
                        }
                    }
                }
            }
        }

        private sealed partial class SynchronizeMessagesCommand : ImapCommand, IInterruptibleCommand
        {
            /// <summary>
            /// Keeps the offline synchronization mode and passes the synchronizer and folder info
            /// to the ImapCommand base.
            /// </summary>
            public SynchronizeMessagesCommand(Synchronizer synchronizer, OfflineSynchronizationMode mode, Synchronizer.FolderInfo folderInfo) :
                base(synchronizer, folderInfo)
            {
                this.offlineSynchronizationMode = mode;
            }

            private List<IMailRepositoryItem> newItems;
            private List<ulong> itemsToFilter;

            private uint newMessageTotal;
            private uint newMessageCount;

            private uint lowestUid;

            private SequenceSet uidsToSync;
            private SequenceSet uidsToDownloadRaw;

            private WorkerStatus status;
            private int progressMin;

            private OfflineSynchronizationMode offlineSynchronizationMode;
            private MailFlags defaultMessageFlags;

            private ConversationId conversationId;

            private SpecialFolderType specialType;

            private bool zeroSizeHack;

            private ImapServerType serverType;
        }
    }
}
