/*
 * Category handling by an account manager that acts as an account: renaming a category on one
 * account's items, and callbacks for changed, removed and added category items. The change
 * callback also receives the changed property names and a map from new to old names.
 */
namespace RenriVel.Accounts;

public interface IAccountManagerAsAccountWithCategoriesManagement : IAccountWithCategoriesManagement, IAccount
{
    void RenameCategoryForItems(string oldName, string newName, IAccountWithFolder account, bool noTypeCheck = false);

    void OnCategoryItemsChanged(IReadOnlyList<string> propertyNames, IEnumerable<Categories.CategoryItem> items, IReadOnlyDictionary<string, string> newNameToOldName);

    void OnCategoryItemsRemoved(IEnumerable<Categories.CategoryItem> items);

    void OnCategoryItemsAdded(IEnumerable<Categories.CategoryItem> items);
}
