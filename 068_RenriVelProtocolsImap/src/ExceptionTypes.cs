/*
 * Defines the IMAP exception family under ImapException, which itself derives from
 * OperationException. Each subtype adds its context to Exception.Data as string entries: a
 * folder's path, a special folder type, or, for the diagnostic exceptions, the server type and
 * account ID. Constructors that take serverMessage pass the server's reply text on to the base
 * type. Two folder-open constructors build their message from the CannotChangeFolder resource,
 * formatted with the folder's display path. The final two empty classes are markers that callers
 * catch by type.
 */
using System;
using RenriVel.Accounts;
using RenriVel.Storage.Application;
using RenriVel.Storage.Mail;
using RenriVel.Protocols.Imap.Resources;

namespace RenriVel.Protocols.Imap;

public class ImapException : OperationException
{
    public ImapException(IAccount account, string message)
        : base(account, message)
    {
    }

    public ImapException(IAccount account, string message, Exception innerException)
        : base(account, message, innerException)
    {
    }

    public ImapException(IAccount account, string message, string serverMessage)
        : base(account, message, serverMessage)
    {
    }
}

public class FolderException : ImapException
{
    public FolderException(IAccount account, Folder folder, string message)
        : base(account, message)
    {
        // The "folder.Path" key is shared by every FolderException subtype, so any handler can
        // read the folder from Data without knowing the concrete type.
        Data["folder.Path"] = folder.Path;
    }

    public FolderException(IAccount account, Folder folder, string message, string serverMessage)
        : base(account, message, serverMessage)
    {
        Data["folder.Path"] = folder.Path;
    }
}

public class FolderOpenException : FolderException
{
    /// <summary>
    /// Chains to the four-argument constructor, supplying the resource message so callers only give
    /// the server reply.
    /// </summary>
    public FolderOpenException(IAccount account, Folder folder, string serverMessage)
        : this(account, string.Format(Resources.Imap.CannotChangeFolder, folder.DisplayPathWithoutRoot), folder, serverMessage)
    {
    }

    public FolderOpenException(IAccount account, string message, Folder folder, string serverMessage)
        : base(account, folder, message, serverMessage)
    {
    }
}

public class FolderCreateException : FolderException
{
    public FolderCreateException(IAccount account, string message, Folder folder)
        : base(account, folder, message)
    {
    }
}

public class SpecialFolderException : ImapException
{
    public SpecialFolderException(IAccount account, SpecialFolderType folderType, string message)
        : base(account, message)
    {
        Data["folderType"] = folderType.ToString();
    }

    public SpecialFolderException(IAccount account, SpecialFolderType folderType, string message, string serverMessage)
        : base(account, message, serverMessage)
    {
        Data["folderType"] = folderType.ToString();
    }
}

public class SpecialFolderCreateException : SpecialFolderException
{
    public SpecialFolderCreateException(IAccount account, SpecialFolderType folderType, string message)
        : base(account, folderType, message)
    {
    }
}

public class ExchangeUserIsAuthenticatedButNotConnectedImapException : ImapException
{
    /// <summary>
    /// The server reply is formatted into the resource text itself, using the two-argument base, so
    /// no separate server message is stored.
    /// </summary>
    public ExchangeUserIsAuthenticatedButNotConnectedImapException(ImapAccount account, string serverMessage)
        : base(account, string.Format(Resources.Imap.ExchangeUserIsAuthenticatedButNotConnectedError, serverMessage))
    {
    }
}

public class FolderNoLongerOnServerException : FolderOpenException
{
    /// <summary>
    /// Builds the same CannotChangeFolder message as FolderOpenException, so code catching
    /// FolderOpenException also receives this case.
    /// </summary>
    public FolderNoLongerOnServerException(IAccount account, Folder folder, string serverMessage)
        : base(account, string.Format(Resources.Imap.CannotChangeFolder, folder.DisplayPathWithoutRoot), folder, serverMessage)
    {
    }
}

internal class DuplicateImapFolderNameException : Exception
{
    public DuplicateImapFolderNameException(ImapAccount account, bool identicalDuplicatesDetected, bool identicalDuplicatesDifferInFlags, bool caseMismatchDuplicatedDetected)
        : base("Imap's LIST response returned duplicate folder names")
    {
        Data["ServerType"] = account.cachedServerType.ToString();
        // Uses the binding account's configuration UID when BindingAccount and that UID are both
        // non-null, otherwise the IMAP configuration's UID.
        Data["AccountId"] = account.BindingAccount?.Configuration.ConfigurationUID ?? account.IMAPConfiguration.ConfigurationUID;
        Data["IdenticalDuplicatesDetected"] = identicalDuplicatesDetected.ToString();
        if (identicalDuplicatesDetected)
        {
            // The flag-difference entry is recorded only when identical duplicates were found,
            // since it describes those duplicates.
            Data["IdenticalDuplicatesDifferInFlags"] = identicalDuplicatesDifferInFlags.ToString();
        }
        Data["CaseMismatchDuplicatesDetected"] = caseMismatchDuplicatedDetected.ToString();
    }
}

internal class OrphanedImapConnectionException : Exception
{
    public OrphanedImapConnectionException(ImapAccount account, string removedAt, bool hasActiveFolder)
        : base("Detected orphaned ConnectionPoolEntry")
    {
        Data["ServerType"] = account.cachedServerType.ToString();
        Data["AccountId"] = account.BindingAccount?.Configuration.ConfigurationUID ?? account.IMAPConfiguration.ConfigurationUID;
        // Unlike the other entries, HasActiveFolder is stored as a boxed bool, not a string.
        Data["HasActiveFolder"] = hasActiveFolder;
        // RemovedAt is added only when it holds text, so a null or blank value leaves the key
        // absent.
        if (!string.IsNullOrWhiteSpace(removedAt))
        {
            Data["RemovedAt"] = removedAt;
        }
    }
}

/// <summary>
/// ImapActionCommand logs this as an abort caused by app shutdown and rethrows it unchanged.
/// </summary>
internal class AppShutDownException : Exception
{
}

/// <summary>
/// Thrown when the user declines to create the target folder, so the item is skipped without an error.
/// </summary>
internal class SkipUploadException : Exception
{
}
