/*
 * Builds folder-list entries from IMAP LIST notifications, fetches a folder's quota, and reads its
 * access-control list by turning the server's rights characters into privileges. The quota and ACL
 * reads each open a short-lived connection context and check that the server advertises the needed
 * capability first. When the capability is missing, they return an empty result. The builder's
 * notifications list is not initialized here, so it has to be assigned before Add or HasChildren
 * run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;

using RenriVel.Accounts;
using RenriVel.Accounts.AccessControl;
using RenriVel.Accounts.Quota;
using RenriVel.Collections;
using RenriVel.Imap.Base;
using RenriVel.Logging;
using RenriVel.Mail;
using RenriVel.Protocols.Common;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;
using RenriVel.Storage.Synchronization;
using RenriVel.Utils.Text;

namespace RenriVel.Protocols.Imap;

internal partial class ImapFolderSynchronizer : FolderSynchronizer, IAccessControlSynchronizer, ISharingSynchronizer, IQuotaSynchronizer
{
    private sealed class FolderListBuilder
    {
        public SortedList<ListNotification> notifications;

        internal void Add(ListNotification ln)
        {
            notifications.Add(ln);
        }

        internal (string Path, char Delimiter, bool HasChildren, bool NoSelect) ToFolderEntry(ListNotification n)
        {
            // NoSelect comes only from the server flag, while HasChildren also looks at the other
            // listed paths.
            return (Path: n.Path, Delimiter: n.Delimiter, HasChildren: HasChildren(n), NoSelect: (n.Flags & ListResponseFlags.NoSelect) != 0L);
        }

        internal bool HasChildren(ListNotification ln)
        {
            if ((ln.Flags & ListResponseFlags.HasChildren) != 0L)
            {
                return true;
            }

            // Falls back to scanning every notification for a deeper path with the same delimiter.
            // For parent "A" with '/', "A/B" matches (length 3 > 2, prefix "A", index 1 is '/').
            // "AB" and "A/" do not match, the last because its length must exceed the parent's
            // plus one.
            return notifications.Any((ListNotification n) => n.Delimiter == ln.Delimiter && n.Path.Length > ln.Path.Length + 1 && n.Path.StartsWith(ln.Path) && n.Path[ln.Path.Length] == ln.Delimiter);
        }
    }

    private async Task<QuotaInformation[]> GetFolderQuotaAsync(Folder folder)
    {
        // If the lowest bit of the folder's synchronization flags is set, no connection is opened
        // and an empty array is returned.
        if ((((ulong)((ISynchronizableRepositoryItem)folder.dataObject).SynchronizationFlags) & 1ul) != 0ul)
        {
            return Array.Empty<QuotaInformation>();
        }

        ConnectionContext context = await ConnectionContext.CreateContextAsync(ImapAccount).ConfigureAwait(continueOnCapturedContext: false);
        // Asynchronous disposal at the end of this block releases the context on every return
        // path, including the early return when the capability is missing.
        await using (context.ConfigureAwait(continueOnCapturedContext: false))
        {
            ImapCapabilities capability = ImapCapabilities.Quota;
            if (!context.Capabilities.HasCapability(ref capability))
            {
                return Array.Empty<QuotaInformation>();
            }

            return await context.RunQuotaCommandAsync(folder).ConfigureAwait(continueOnCapturedContext: false);
        }
    }

    public async Task<(AccessControlList Acl, PrivilegeMap Privileges)> GetAclAsync(Folder folder, CancellationToken cancellationToken)
    {
        // Cancellation is checked before and after the context is created, but not during the
        // GETACL round trip.
        cancellationToken.ThrowIfCancellationRequested();
        if (loggingEnabled)
        {
            TraceLog("executing", "folder: " + ImapAccount.GetSelectPath(folder), "GetAclAsync");
        }

        ConnectionContext context = await ConnectionContext.CreateContextAsync(ImapAccount).ConfigureAwait(continueOnCapturedContext: false);
        await using (context.ConfigureAwait(continueOnCapturedContext: false))
        {
            cancellationToken.ThrowIfCancellationRequested();
            ImapCapabilities capability = ImapCapabilities.Acl;
            if (!context.Capabilities.HasCapability(ref capability))
            {
                return (new AccessControlList(Enumerable.Empty<AccessControlEntry>()), Consts.privilegeMapEmpty);
            }

            // Without a Rights capability value, the older privilege map is returned alongside the
            // list.
            bool useOldPrivileges = context.Capabilities.Rights == null;
            IReadOnlyDictionary<string, string> readOnlyDictionary = await context.Connection.RunGetAclCommandAsync(ImapAccount.GetSelectPath(folder)).ConfigureAwait(continueOnCapturedContext: false);
            if (readOnlyDictionary == null)
            {
                // A null reply still gives an empty list. The map is chosen by rights support,
                // unlike the empty map used when ACL is unsupported.
                return (new AccessControlList(Enumerable.Empty<AccessControlEntry>()), useOldPrivileges ? Consts.privilegeMapOld : Consts.privilegeMap);
            }

            List<AccessControlEntry> list = new List<AccessControlEntry>();
            foreach ((string key, string value) in readOnlyDictionary)
            {
                // The identifier "anyone" maps to the all-principals reference. Any other key
                // becomes a principal whose two constructor arguments are both the key.
                PrincipalReference rights = ((key == "anyone") ? new PrincipalReference(PrincipalReferenceType.All) : new PrincipalReference(new Principal(key, key)));
                List<Privilege> list2 = new List<Privilege>();
                foreach (char rightsChar in value)
                {
                    // Rights characters without a mapping are skipped, and Distinct drops repeats,
                    // so "llr" yields each mapped privilege once.
                    if (Consts.ImapAclToPriviledgeMap.TryGetValue(rightsChar, out Privilege value2))
                    {
                        list2.Add(value2);
                    }
                }

                // Every entry is built as a non-protected grant, so this method never produces
                // deny entries.
                list.Add(new AccessControlEntry(rights, AccessControlType.Grant, list2.Distinct(), isProtected: false, string.Empty));
            }

            AccessControlList item = new AccessControlList(list);
            PrivilegeMap item2 = (useOldPrivileges ? Consts.privilegeMapOld : Consts.privilegeMap);
            return (item, item2);
        }
    }
}
