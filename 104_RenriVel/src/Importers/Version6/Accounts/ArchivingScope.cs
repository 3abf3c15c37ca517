/*
 * Archiving scopes, widening from none to all folders, implicitly numbered zero to three.
 */
namespace RenriVel.Import.Version6.Accounts
{
    public enum ArchivingScope
    {
        None,
        Inbox,
        InboxAndSubfolders,
        AllFolders,
    }
}
