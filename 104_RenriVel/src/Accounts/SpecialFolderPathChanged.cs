namespace RenriVel.Accounts
{
    /// <summary>
    /// Delegate for changes of a special folder path
    /// </summary>
    /// <param name="account">Account owning the folder</param>
    /// <param name="type">Type of the special folder</param>
    /// <param name="oldPath">Previous path</param>
    /// <param name="newPath">New path</param>
    public delegate void SpecialFolderPathChanged(IAccount account, Storage.Application.SpecialFolderType type, string oldPath, string newPath);
}
