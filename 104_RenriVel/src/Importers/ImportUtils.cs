using System;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Accounts;
using RenriVel.Storage.Application;

namespace RenriVel.Importers
{
    /// <summary>
    /// Helpers the importers share: where imported items land and whether that is the local folders.
    /// </summary>
    internal static class ImportUtils
    {
        /// <summary>
        /// Whether the folder belongs to the local folders, the account manager's fallback mail account.
        /// </summary>
        public static bool IsInLocalFolders(Folder folder)
        {
            return folder != null && folder.Account == Program.AccountManager.FallbackMailAccount;
        }

        /// <summary>
        /// Returns the folder at the target path followed by the imported folder's path in the account,
        /// creating each missing level with the given folder type.
        /// </summary>
        public static Folder GetOrCreateFolderForImport(FolderType type, IEnumerable<string> path, IAccountWithFolder account, string[] targetPath)
        {
            Folder folder = account.FolderCache.AccountFolder;
            foreach (string name in targetPath.Concat(path))
            {
                folder = folder.Subfolders.FirstOrDefault(subfolder => string.Equals(subfolder.Name, name, StringComparison.Ordinal))
                    ?? folder.CreateFolder(type, name);
            }
            return folder;
        }
    }
}
