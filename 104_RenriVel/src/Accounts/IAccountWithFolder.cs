namespace RenriVel.Accounts
{
    using System;
    using System.Collections.Generic;

    using RenriVel.Storage.Application;

    /// <summary>
    ///     Account that is able to work with folders.
    /// </summary>
    public interface IAccountWithFolder : IAccount
    {
        /// <summary>
        /// Get the home set of the account
        /// </summary>
        /// <param name="folderType">Type of the folder</param>
        /// <returns>Home set the account</returns>
        IEnumerable<Folder> GetHomeSet(FolderType folderType);

        /// <summary>
        /// Get special folder
        /// </summary>
        /// <param name="type">Type of the folder</param>
        /// <param name="create">Create folder if not exists</param>
        /// <returns>Special folder</returns>
        Folder GetSpecialFolder(SpecialFolderType type, bool create);

        /// <summary>
        /// Get path of the specific folder
        /// </summary>
        /// <param name="type">Type of the folder</param>
        /// <returns>Stored path</returns>
        string GetSpecialFolderPath(SpecialFolderType type);

        /// <summary>
        /// Find type of the special folder.
        /// </summary>
        /// <param name="folder">Folder to inspect</param>
        /// <returns>Special folder type</returns>
        /// <remarks>
        /// This method returns <code>SpecialFolderType.None</code> when the supplied folder
        /// is not designated as special folder.</remarks>
        SpecialFolderType GetSpecialFolderType(Folder folder);

        /// <summary>
        /// Raised with both the old and the new path, so listeners can move state kept under the
        /// old path.
        /// </summary>
        event SpecialFolderPathChanged SpecialFolderPathChanged;
    }
}
