namespace RenriVel.Accounts
{
    /// <summary>
    /// Specifies archiving scope (folder set) of the account
    /// </summary>
    public enum ArchivingScope
    {
        /// <summary>
        /// Do not archive this account
        /// </summary>
        None = 0,
        /// <summary>
        /// Archive only messages in the folder with special folder type Inbox
        /// </summary>
        Inbox,
        /// <summary>
        /// Archive messages in the folder with special folder type Inbox and messages in all it's subfolders
        /// </summary>
        InboxAndSubfolders, 
        /// <summary>
        /// Archive all messages in all folders
        /// </summary>
        AllFolders,
    }

}
