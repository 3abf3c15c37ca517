/*
 * Folder exception for a missing access right, recording in Data the one required right letter and
 * the rights on offer, both as strings.
 */
using RenriVel.Accounts;
using RenriVel.Storage.Application;
using RenriVel.Protocols.Imap.Resources;

namespace RenriVel.Protocols.Imap;

internal class AccessRightsException : FolderException
{
    public AccessRightsException(IAccount account, Folder folder, string message, char requiredRight, string availableRights)
        : base(account, folder, message)
    {
        Data["requiredRight"] = requiredRight.ToString();
        Data["availableRights"] = availableRights;
    }
}
