/*
 * Handler signature that receives an account, a special folder type, and the old and new paths.
 */
using RenriVel.Storage.Application;

namespace RenriVel.Accounts {
    public delegate void SpecialFolderPathChanged(IAccountWithFolder account, SpecialFolderType type, string oldPath, string newPath);
}
