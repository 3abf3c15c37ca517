namespace RenriVel.Accounts
{
    using System;

    /// <summary>
    /// The bits are not in numeric order: ContactList is 0x0100 and ContactRenaming is 0x0200, both
    /// above OwnVCardModification at 0x80. Test capabilities with a bitwise AND rather than by
    /// comparison.
    /// </summary>
    [Flags]
    public enum IMAccountCapabilities
    {
        ContactAdding = 0x01,
        ContactRemoving = 0x02,
        ContactRenaming = 0x0200,
        ContactList = 0x0100,
        UserGroups = 0x04,
        ServiceDiscovery = 0x08,
        Authorization = 0x10,
        PrivacyLists = 0x20,
        FileTransfer = 0x40,
        OwnVCardModification = 0x80,
        /// <summary>A received file can be played or shown while it still downloads.</summary>
        FileStreaming = 0x100000,
        /// <summary>The account can snooze its presence for four hours.</summary>
        Snooze4Hours = 0x200000,
        /// <summary>The service hides presence and shows the contact's identifier (Uin) instead.</summary>
        HideStatusDisplayUin = 0x400000
    }
}
