namespace RenriVel.Accounts;

public interface IAccountWithFolder : IAccount
{
    IItemRepositories ItemRepositories { get; }
    AccountFolderCache FolderCache { get; }
    IEnumerable<Storage.Application.Folder> GetHomeSet(Storage.Application.FolderType folderType);
    /// <summary>
    /// The handler receives the account, so one handler can serve several accounts.
    /// </summary>
    event Action<IAccountWithFolder> HomeSetChanged;
    /// <summary>
    /// Lets callers test support before calling GetSpecialFolder or GetSpecialFolderPath.
    /// </summary>
    bool CanHaveSpecialFolder(Storage.Application.SpecialFolderType type);
    /// <summary>
    /// The create flag is passed through to the implementation. With false, callers should be ready
    /// for a folder that does not yet exist.
    /// </summary>
    Storage.Application.Folder GetSpecialFolder(Storage.Application.SpecialFolderType type, bool create);
    string GetSpecialFolderPath(Storage.Application.SpecialFolderType type);
    Storage.Application.SpecialFolderType GetSpecialFolderType(Storage.Application.Folder folder);
    event SpecialFolderPathChanged SpecialFolderPathChanged;
    
    /// <summary>
    /// Gets a value indicating, whether special folders with OS localized full names should be displayed
    /// </summary>
    bool LocalizeSpecialFolders { get; }
    
    /// <summary>
    /// Gets a localized full name for the specified special folder type
    /// </summary>
    string GetLocalizedName(Storage.Application.SpecialFolderType type);
}
