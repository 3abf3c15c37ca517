namespace RenriVel.Storage.Application;

public enum OfflineSynchronizationScope
{
    Folder,
    FolderAndSubfolders
}

/// <summary>
/// How much of each item is kept offline, from none up to body and attachments.
/// </summary>
public enum OfflineSynchronizationMode
{
    None,
    Headers,
    Body,
    BodyAndAttachments,
    // The modes an account type starts with (ImapAccountConfiguration.DefaultOfflineSynchronizationMode): what is
    // kept locally and where searches run.
    Unspecified,
    LocalAllRemoteSearch,
    LocalPartialRemoteSearch,
    LocalSynchronizedServerSearch,
    // Everything but deleted mail is kept locally and brought up to date as it changes.
    EverythingDAutoUpdate,
    // The IMAP hybrid modes (headers first, then small bodies; HybridAllBodies fetches every body), and the mode that
    // keeps only mail since a date.
    Hybrid,
    HybridAllBodies,
    OnlySince
}
