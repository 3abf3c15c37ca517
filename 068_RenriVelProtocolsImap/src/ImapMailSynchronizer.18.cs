/*
 * Declares the states and results the synchronizer uses when it appends an item to a server
 * folder. These cover appending with or without flags, creating a missing folder, and asking the
 * user whether to create the folder, skip the item or cancel.
 */
using RenriVel.Protocols.Common;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Synchronization;
using System;

namespace RenriVel.Protocols.Imap;

// IMAP4rev1/rev2 client
internal partial class ImapMailSynchronizer : ItemSynchronizer<MailItem, IMailRepositoryItem>, IMailItemSynchronizer,
    IItemSynchronizer<IMailRepositoryItem>, ISyncPriorityItemSynchronizer, IMailSearchSynchronizer,
    IOnlineSearchSynchronizer<MailItem>, IItemRepairSynchronizer
{
    private enum AppendItemState
    {
        AppendItem,
        Done,
        AskUserToCreateFolder,
        CreateFolder,
        AppendItemNoFlags
    }

    /// <summary>
    /// Each value is a single bit, so Flags | Tags (0b11) records that both changed.
    /// </summary>
    [Flags]
    private enum AppendStoreChanges
    {
        None    = 0b00000000,
        Flags   = 0b00000001,
        Tags    = 0b00000010,
    }

    internal enum AskUserResult
    {
        Cancel,
        CreateFolder,
        SkipItem
    }
}
