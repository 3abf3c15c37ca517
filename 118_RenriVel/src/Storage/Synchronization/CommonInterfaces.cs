/*
 * Declares how folders are shared and the result, prefetch and priority enums that storage
 * synchronization uses. Sharing calls do not return their results: each takes a cancellation token
 * and reports through a completion delegate that carries CompletionEventArgs plus any result, such
 * as the access-list parts or the accepted folder.
 */
using RenriVel.Accounts;
using RenriVel.Accounts.AccessControl;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Commands;
using RenriVel.Sync;
using RenriVel.Utils;
using System;
using System.Threading;
using System.Runtime.CompilerServices;
using System.Collections.Concurrent;
using RenriVel.Attachments;
using RenriVel.Collections;

namespace RenriVel.Storage.Synchronization;

public interface ISharingSynchronizer
{
    bool HasSharing(Folder folder);
    void Share(Folder folder, AccessControlEntry ace, string subject, CancellationToken cancellationToken, Action<CompletionEventArgs> completed);
    /// <summary>
    /// The privilege map, restrictions and access control list are passed together, along with the
    /// status, only to the completion callback.
    /// </summary>
    void GetShareAclAsync(Folder folder, CancellationToken cancellationToken, Action<CompletionEventArgs, PrivilegeMap, Restrictions, AccessControlList> completed);
    void GetSharingInvitationInfo(MailItem invitationMessage, CancellationToken cancellationToken, Action<CompletionEventArgs, FolderSharingInvitationInfo> completed);
    void AcceptSharingInvitation(MailItem invitationMessage, CancellationToken cancellationToken, Action<CompletionEventArgs, Folder> completed);
}

public enum MoveResult
{
    Moved,
    DeleteAndCopy,
}
    
public enum PrefetchType { Body, BodyAndAttachments, /* every message not deleted, whatever its download state */ NonDeletedOnly, /* the full header of contacts a folder holds only in part */ ContactHeader }

public enum RemoveResult
{
    Removed,
    RemovePending,
}

/// <summary>
/// There are four values: the background and foreground levels, each with a forced variant.
/// </summary>
public enum SynchronizationPriority
{
    Background,
    BackgroundForced,
    Foreground,
    ForegroundForced,
}
