// The core of the CalDAV Synchronizer whose commands stand in 109's CalDav/Synchronizer.cs: the account it
// serves, its online state and queue (taken from the account while online), the address lookup and
// delegate listing that CalDavAccount hands to it, the server path of a folder, and the state the
// folder commands share.
using System;
using System.Collections.Generic;
using System.Threading;
using RenriVel.Accounts;
using RenriVel.Accounts.AccessControl;
using RenriVel.Commands;
using RenriVel.Storage.Application;

namespace RenriVel.Protocols.CalDav
{
    public partial class Synchronizer
    {
        private readonly CalDavAccount account;
        private readonly object onlineLock = new object();
        private volatile ISynchronizationQueue queue;
        private bool online;
        // Set by the folder synchronizer's OPTIONS probe (server quirks of the conversion).
        internal RenriVel.Schedule.ScheduleConvertOptions scheduleConvertOptions;
        internal RenriVel.Contact.ContactConvertOptions contactConvertOptions = RenriVel.Contact.ContactConvertOptions.PreserveOptions;

        public Synchronizer(CalDavAccount account)
        {
            this.account = account;
        }

        internal CalDavAccount Account => account;

        /// <summary>Takes the account's queue; commands may be queued from now on.</summary>
        public void GoOnline()
        {
            lock (onlineLock)
            {
                queue = account.Queue;
                online = true;
            }
        }

        /// <summary>Under the online lock, so no caller holding it sees the queue go away.</summary>
        public void GoOffline()
        {
            lock (onlineLock)
            {
                online = false;
                queue = null;
            }
        }

        public void LookupAddressesAsync(AddressType addressType, string searchText, CancellationToken cancellationToken, Action<CompletionEventArgs, AddressLookup[]> completed)
        {
            // && binds tighter than ||, so a search text shorter than 3 characters skips the
            // lookup only when the type is not LocationAddress. Each remaining condition skips the
            // lookup on its own.
            if (searchText.Length < 3 &&
                addressType != AddressType.LocationAddress ||
                account.CalDavConfiguration.PrincipalUri == null ||
                (account.CalDavConfiguration.DavOptions & DavOptions.CalendarServerPrincipalPropertySearch) == 0 ||
                (account.CalDavConfiguration.HackOptions & HackOptions.NoAddressLookup) != 0)
            {
                // A skipped lookup still reports RanToCompletion with an empty array.
                completed(new CompletionEventArgs(CompletionStatus.RanToCompletion), new AddressLookup[0]);
                return;
            }

            using (OnlineLock onlineLock = new OnlineLock(this))
            {
                if (!onlineLock.IsOnline)
                {
                    // When offline, the result is the same empty success as a skipped lookup.
                    completed(new CompletionEventArgs(CompletionStatus.RanToCompletion), new AddressLookup[0]);
                    return;
                }

                LookupAddressesCommand command = new LookupAddressesCommand(this, addressType, searchText);
                cancellationToken.Register(() => command.Abort());
                command.Completed += (sender, eventArgs) =>
                {
                    completed(eventArgs, command.Lookups != null ? command.Lookups : new AddressLookup[0]);
                };
                queue.AddCommand(command);
            }
        }

        /// <summary>
        /// Lists the principals that delegate their calendars to the user, read-only ones first,
        /// read-write ones second. Offline, the lookup is reported as aborted.
        /// </summary>
        public void GetDelegatesAsync(CancellationToken cancellationToken, Action<CompletionEventArgs, IList<Principal>, IList<Principal>> completed)
        {
            using (OnlineLock onlineLock = new OnlineLock(this))
            {
                if (!onlineLock.IsOnline)
                {
                    completed(new CompletionEventArgs(CompletionStatus.Aborted), new Principal[0], new Principal[0]);
                    return;
                }

                ListDelegatesCommand command = new ListDelegatesCommand(this);
                cancellationToken.Register(() => command.Abort());
                command.Completed += (sender, eventArgs) =>
                {
                    completed(eventArgs, command.ReadPrincipals, command.WritePrincipals);
                };
                queue.AddCommand(command);
            }
        }

        /// <summary>
        /// The server URI of a local folder. A stored "href" property wins, then a string UniqueId
        /// resolved against the home set; only then is the URI built from the local folder path.
        /// </summary>
        public static Uri GetFullPath(CalDavAccount account, Folder folder)
        {
            try
            {
                if (folder.dataObject.Properties.TryGetValue("href", out object value) && value is string)
                {
                    return new Uri((string)value);
                }
                if ((string)folder.dataObject.UniqueId is string uniqueId)
                {
                    return GetAbsolutePath(account, uniqueId);
                }
                if (account.CalDavConfiguration.UseSrvBootstrap)
                {
                    string accountFolderPath = account.AccountFolder.Path;
                    // The first path segment under the account folder picks the base URI: "inbox"
                    // the schedule inbox, a number an index into HomeSet.
                    int index = folder.Path.IndexOf(account.AccountFolder.Delimiter, accountFolderPath.Length + 1);
                    string firstSubfolder = index == -1 ? folder.Path.Substring(accountFolderPath.Length + 1) : folder.Path.Substring(accountFolderPath.Length + 1, index - accountFolderPath.Length - 1);
                    Uri absoluteUri;
                    if (firstSubfolder == "inbox")
                    {
                        absoluteUri = GetAbsolutePath(account, account.CalDavConfiguration.ScheduleInboxUri);
                    }
                    else if (int.TryParse(firstSubfolder, out int homeSetIndex))
                    {
                        absoluteUri = GetAbsolutePath(account, account.CalDavConfiguration.HomeSet[homeSetIndex]);
                    }
                    else
                    {
                        // Commas are escaped as %2C; the trailing '/' makes the result a collection.
                        string relativePath = folder.Path.Substring(account.AccountFolder.Path.Length + 1) + "/";
                        return new Uri(new Uri(account.CalDavConfiguration.Host), relativePath.Replace(",", "%2C"));
                    }
                    if (index == -1)
                    {
                        return absoluteUri;
                    }

                    string tempRelativePath = folder.Path.Substring(index + 1) + "/";
                    return new Uri(absoluteUri, tempRelativePath.Replace(",", "%2C"));
                }

                if (ReferenceEquals(folder, account.AccountFolder))
                {
                    return new Uri(account.CalDavConfiguration.Host);
                }
                else
                {
                    string relativePath = folder.Path.Substring(account.AccountFolder.Path.Length + 1) + "/";
                    return new Uri(new Uri(account.CalDavConfiguration.Host), relativePath.Replace(",", "%2C"));
                }
            }
            catch (FormatException ex)
            {
                // The host and both paths go into Data so the failing combination can be seen.
                ConnectionException ex2 = new ConnectionException(account, global::RenriVel.Resources.Protocols.CalDav.Synchronizer.InvalidHostOrPath, ex);
                ex2.Data.Add("AccountHost", account.CalDavConfiguration.Host);
                ex2.Data.Add("AccountFolderPath", account.AccountFolder.Path);
                ex2.Data.Add("FolderPath", folder.Path);
                throw ex2;
            }
        }

        /// <summary>
        /// A folder and the lock that keeps server-side updates from undoing a folder command
        /// while it runs.
        /// </summary>
        private class FolderInfo
        {
            internal Folder folder;

            public object folderLock = new object();

            public FolderInfo(Folder folder)
            {
                this.folder = folder;
            }

            public Folder Folder
            {
                get { return folder; }
            }
        }

        private partial class ListDelegatesCommand
        {
            private readonly Synchronizer synchronizer;
            private List<Principal> readPrincipals = new List<Principal>();
            private List<Principal> writePrincipals = new List<Principal>();

            public ListDelegatesCommand(Synchronizer synchronizer)
            {
                this.synchronizer = synchronizer;
            }
        }
    }
}
