/*
 * Checks whether a folder's cached IMAP rights string contains one required right character, and
 * throws AccessRightsException carrying the held rights when it does not.
 */
using RenriVel.Mail;
using RenriVel.Protocols.Imap.Resources;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;

namespace RenriVel.Protocols.Imap;

internal static class FolderInfoUtils
{
    public static bool HasAccessRights(IFolder dataObject, char requiredRight, out string myRights)
    {
        // A folder without a "myrights" property passes any check; otherwise the character must
        // occur in the string, e.g. 'w' fails against "lr".
        return !dataObject.Properties.TryGetValue("myrights", out myRights) || myRights.IndexOf(requiredRight) != -1;
    }

    public static void VerifyAccessRights(ImapAccount account, Folder folder, char requiredRight)
    {
        if (!HasAccessRights(folder.dataObject, requiredRight, out var myRights))
        {
            throw new AccessRightsException(account, folder, Resources.Imap.InsufficientAccessRights, requiredRight, myRights ?? string.Empty);
        }
    }
}
