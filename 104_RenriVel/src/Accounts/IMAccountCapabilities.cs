/*
 * Declares capability bits that an IM account can combine.
 */
namespace RenriVel.Accounts
{
    using System;

    [Flags]
    public enum IMAccountCapabilities
    {
        ContactAdding = 0x01,
        ContactRemoving = 0x02,
        /// <summary>
        /// ContactRenaming and ContactList use 0x0200 and 0x0100, out of declaration order, but
        /// every member is still a distinct bit.
        /// </summary>
        ContactRenaming = 0x0200,
        ContactList = 0x0100,
        UserGroups = 0x04,
        ServiceDiscovery = 0x08,
        Authorization = 0x10,
        PrivacyLists = 0x20,
        FileTransfer = 0x40,
        OwnVCardModification = 0x80
    }
}
