/*
 * Lists the import targets: accounts, a specific folder or a specific account.
 */
namespace RenriVel.Importers
{
    internal enum ImportType
    {
        Accounts,
        FoldersToSpecificFolder,
        FoldersToSpecificAccount,
    }
}
