/*
 * Search folder support: creates a view provider for a search folder, updates an existing one, and
 * resolves folder paths and account ids.
 */
using RenriVel.Storage.Application;

namespace RenriVel.Accounts {
    public interface ISearchViewProvider {
        IViewProvider CreateViewProvider(Folder searchFolder);
        void UpdateViewProvider(IViewProvider viewProvider, Folder searchFolder);
        Folder ResolvePath(string folderPath);
        IAccountWithFolder ResolveAccount(string accountId);
    }
}
