using RenriVel.Accounts;
using RenriVel.Accounts.AccessControl;
using RenriVel.Accounts.Quota;
using RenriVel.Commands;
using RenriVel.Imap.Base;
using RenriVel.Protocols.Common;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Synchronization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Protocols.Imap;

/// <summary>
/// The folder synchronizer's construction, its request commands, folder upload and the callback
/// forms of the ACL, quota and sharing operations (these run the async operations as requests and
/// report through the completed callback).
/// </summary>
internal partial class ImapFolderSynchronizer
{
    private readonly bool loggingEnabled;

    public ImapFolderSynchronizer(ImapAccount account)
        : base(account, FolderType.Mail)
    {
        ImapAccount = account;
        loggingEnabled = account.Logger is not null;
    }

    internal ImapAccount ImapAccount { get; }

    /// <summary>
    /// Lists every path on the server (LIST "" "*") with the account's namespaces: each path with
    /// its delimiter, whether it has children and whether it cannot be selected.
    /// </summary>
    internal async Task<(List<(string, char, bool, bool)>, INamespaceDescriptor)> ListAllPathsAsync(CancellationToken cancellationToken = default)
    {
        var builder = new FolderListBuilder { notifications = new RenriVel.Collections.SortedList<ListNotification>(ListComparer.Instance) };

        var context = await ConnectionContext.CreateContextAsync(ImapAccount).ConfigureAwait(false);
        await using (context.ConfigureAwait(false))
        {
            cancellationToken.ThrowIfCancellationRequested();
            var response = await context.Connection.RunListCommandAsync(false, "*", null, builder.Add).ConfigureAwait(false);
            if (!response)
                throw new OperationException(account, response.Message);
        }

        return (builder.notifications.Select(n => ((string, char, bool, bool))builder.ToFolderEntry(n)).ToList(), ImapAccount.Namespaces!);
    }

    /// <summary>The folders the user has open (activated).</summary>
    internal IReadOnlyList<Folder> ActivatedFolders => AllFolders().Where(f => f.IsActivated).ToList();

    /// <summary>
    /// The folders marked for offline use: a folder whose own offline synchronization mode is set
    /// to keep something, or a subfolder of one set so for the folder and its subfolders.
    /// </summary>
    internal IReadOnlyList<Folder> OfflineFolders => AllFolders().Where(f =>
        f.OfflineSynchronizationRoot is var root &&
        root.dataObject.Properties.ContainsKey("offlineSynchronizationMode") &&
        root.OfflineSynchronizationMode != OfflineSynchronizationMode.None &&
        (root == f || root.OfflineSynchronizationScope == OfflineSynchronizationScope.FolderAndSubfolders)).ToList();

    /// <summary>The folders below the account folder, each before its subfolders.</summary>
    private IEnumerable<Folder> AllFolders()
    {
        var pending = new Stack<Folder>(ImapAccount.AccountFolder?.Subfolders ?? Enumerable.Empty<Folder>());
        while (pending.Count > 0)
        {
            var folder = pending.Pop();
            yield return folder;
            foreach (var subfolder in folder.Subfolders)
                pending.Push(subfolder);
        }
    }

    /// <summary>Set when METADATA is not to be asked for in LIST (kept between LIST runs).</summary>
    internal bool MetadataDisabled { get; set; }

    /// <summary>
    /// Orders LIST entries by path without regard to case, then ordinally, so entries differing
    /// only in case sit next to each other and a parent comes before its subfolders.
    /// </summary>
    private sealed class ListComparer : IComparer<ListNotification>
    {
        public static readonly ListComparer Instance = new ListComparer();

        public int Compare(ListNotification? x, ListNotification? y)
        {
            var result = StringComparer.OrdinalIgnoreCase.Compare(x?.Path, y?.Path);
            return result != 0 ? result : StringComparer.Ordinal.Compare(x?.Path, y?.Path);
        }
    }

    private void TraceLog(string message, string? parameters = null, [System.Runtime.CompilerServices.CallerMemberName] string? method = null)
    {
        ImapAccount.Logger?.EnqueueMessage($">>> {nameof(ImapFolderSynchronizer)}.{method}({parameters}): {message}");
    }

    /// <summary>
    /// The folder holding the server path's mailbox, with the mailbox's own name: a path without a
    /// delimiter lies in the account folder. A trailing delimiter is trimmed off first.
    /// </summary>
    internal Folder? GetParentFolderFromName(string path, char delimiter, out string name)
    {
        name = path.TrimEnd(delimiter);
        var lastDelimiter = name.LastIndexOf(delimiter);
        if (lastDelimiter == -1)
            return ImapAccount.AccountFolder;

        var parentPath = name.Substring(0, lastDelimiter);
        name = name.Substring(lastDelimiter + 1);
        return ImapAccount.GetFolderForSelectPath(parentPath);
    }

    /// <summary>Synchronizes the folder's subfolders, logging why (the notification or event that asked for it).</summary>
    internal void SynchronizeSubfolders(Folder folder, SynchronizationPriority priority, string reason)
    {
        if (loggingEnabled)
            TraceLog(reason, $"folder: {folder.ToLogString()}");

        ((IFolderSynchronizer)this).SynchronizeSubfolders(folder, priority, null!);
    }

    protected override RenriVel.Commands.Command CreateRequestCommand(Action<WorkerStatus, CancellationToken> action, CancellationToken cancellationToken, string errorFormat, params object?[] errorParams)
    {
        return new ImapActionCommand(ImapAccount, action, cancellationToken, true, errorFormat, errorParams!);
    }

    /// <summary>
    /// A folder never sent to the server (no unique id) is created there and subscribed; its
    /// select path becomes its unique id.
    /// </summary>
    protected override void Upload(FolderUploadContext uploadContext, Folder folder, CancellationToken cancellationToken)
    {
        if (folder.dataObject.UniqueId == null)
        {
            var path = ImapAccount.GetSelectPath(folder);
            if (loggingEnabled)
                TraceLog("executing", "folder: " + path);

            var context = ConnectionContext.CreateContextAsync(ImapAccount).GetAwaiter().GetResult();
            try
            {
                cancellationToken.ThrowIfCancellationRequested();
                var response = context.Connection.RunCommandAsync(new RenriVel.Imap.Base.Command("CREATE", new FolderNameParameter(path))).GetAwaiter().GetResult();
                if (!response)
                    throw new OperationException(account, response.Message);
                context.Connection.RunCommandAsync(RenriVel.Imap.Base.Command.Subscribe(path)).GetAwaiter().GetResult();
            }
            finally
            {
                context.Dispose();
            }

            folder.dataObject.UniqueId = path;
        }

        uploadContext.Commit();
    }

    /// <summary>
    /// Deletes the folder on the server (see DeleteAsync) for the deletion queue.
    /// </summary>
    protected override void Delete(FolderDeleteContext deleteContext, Folder folder, CancellationToken cancellationToken)
    {
        DeleteAsync(folder, cancellationToken).GetAwaiter().GetResult();
        deleteContext.Commit();
    }

    /// <summary>
    /// Deletes the folder's subfolders, deepest first (see RunDeleteRequestAsync), then the folder
    /// itself, which is unsubscribed as well where the server is not Gmail.
    /// </summary>
    private async Task DeleteAsync(Folder folder, CancellationToken cancellationToken)
    {
        var path = ImapAccount.GetSelectPath(folder);
        if (loggingEnabled)
            TraceLog("executing", "folder: " + path);

        var context = await ConnectionContext.CreateContextAsync(ImapAccount).ConfigureAwait(false);
        try
        {
            cancellationToken.ThrowIfCancellationRequested();
            await RunDeleteRequestAsync(folder, context, ImapAccount.GetListPath(folder), cancellationToken).ConfigureAwait(false);

            var response = await context.Connection.RunCommandAsync(RenriVel.Imap.Base.Command.Delete(path)).ConfigureAwait(false);
            if (!response)
                throw new OperationException(account, response.Message);

            if (!context.ServerType.IsGmail())
                await context.Connection.RunCommandAsync(RenriVel.Imap.Base.Command.Unsubscribe(path)).ConfigureAwait(false);
        }
        finally
        {
            await context.DisposeAsync().ConfigureAwait(false);
        }
    }

    public bool HasAcl(Folder folder)
    {
        return !folder.Equals(ImapAccount.AccountFolder)
            && ImapAccount.cachedCapabilities.HasCapability(ImapCapabilities.Acl)
            && account.IsOnline;
    }

    public void GetAclAsync(Folder folder, CancellationToken cancellationToken, Action<CompletionEventArgs, PrivilegeMap?, Restrictions?, AccessControlList?> completed)
    {
        (AccessControlList Acl, PrivilegeMap Privileges)? result = null;
        RunRequest((ws, ct) =>
        {
            result = GetAclAsync(folder, ct).GetAwaiter().GetResult();
        }, cancellationToken, OperationPriority.Foreground, c =>
        {
            completed(c, result?.Privileges, result is null ? null : new Restrictions(Restriction.GrantOnly), result?.Acl);
        }, "{0}");
    }

    /// <summary>
    /// Looks the search text up in the binding account's address books; with none, or when the
    /// lookup finds nothing, the text itself is the principal.
    /// </summary>
    public void GetPrincipalsAsync(Folder folder, string searchString, CancellationToken cancellationToken, Action<CompletionEventArgs, IList<PrincipalReference>?> completed)
    {
        if (string.IsNullOrEmpty(searchString))
        {
            completed(CompletionEventArgs.Completed, Array.Empty<PrincipalReference>());
            return;
        }

        if (((AccountBase)Account).BindingAccount is { } bindingAccount)
        {
            foreach (var childAccount in bindingAccount.Accounts)
            {
                if (childAccount is IAddressLookupAccount addressBookAccount)
                {
                    addressBookAccount.LookupAddressesAsync(AddressType.EmailAddress, searchString, cancellationToken, (e, lookupList) =>
                    {
                        var principals = new List<PrincipalReference>();
                        if (lookupList.Length > 0)
                        {
                            foreach (var lookup in lookupList)
                            {
                                if (lookup.Addresses.Length > 0)
                                {
                                    // Addresses come as "mailto:" URIs; the scheme is cut off.
                                    string address = lookup.Addresses[0].ToString().Substring(7);
                                    principals.Add(new PrincipalReference(new Principal(address, lookup.DisplayName)));
                                }
                            }
                        }
                        else
                        {
                            principals.Add(new PrincipalReference(new Principal(searchString, searchString)));
                        }

                        completed(e, principals);
                    });
                    return;
                }
            }
        }

        completed(CompletionEventArgs.Completed, new[] { new PrincipalReference(new Principal(searchString, searchString)) });
    }

    public void SetAclAsync(Folder folder, AccessControlList acl, CancellationToken cancellationToken, Action<CompletionEventArgs> completed)
    {
        RunRequest((ws, ct) =>
        {
            SetAclAsync(folder, acl, ct).GetAwaiter().GetResult();
        }, cancellationToken, OperationPriority.Normal, completed, Resources.Imap.FailedToUpdateAcl);
    }

    public bool HasSharing(Folder folder)
    {
        return false;
    }

    public void Share(Folder folder, AccessControlEntry ace, string subject, CancellationToken cancellationToken, Action<CompletionEventArgs> completed)
    {
        completed?.Invoke(new CompletionEventArgs(new NotSupportedException()));
    }

    public void GetShareAclAsync(Folder folder, CancellationToken cancellationToken, Action<CompletionEventArgs, PrivilegeMap, Restrictions, AccessControlList> completed)
    {
        GetAclAsync(folder, cancellationToken, (c, privileges, restrictions, acl) => completed(c, privileges!, restrictions!, acl!));
    }

    public void GetSharingInvitationInfo(MailItem invitationMessage, CancellationToken cancellationToken, Action<CompletionEventArgs, FolderSharingInvitationInfo> completed)
    {
        AcceptInvitation(invitationMessage, completed);
    }

    public void AcceptSharingInvitation(MailItem invitationMessage, CancellationToken cancellationToken, Action<CompletionEventArgs, Folder> completed)
    {
        AcceptInvitationAsync(invitationMessage, completed, cancellationToken);
    }

    public void GetQuotaInformationAsync(Folder folder, CancellationToken cancellationToken, Action<CompletionEventArgs, QuotaInformation[]?> completed)
    {
        if (!account.IsOnline)
        {
            GetQuotaOffline(folder, completed);
            return;
        }

        GetQuota(folder, completed, cancellationToken);
    }
}
