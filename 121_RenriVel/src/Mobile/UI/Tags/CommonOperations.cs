/*
 * Exposes category operations on categorizable items as static and extension methods, all
 * forwarding to one shared instance of a private BaseCommonOperations subclass. That subclass
 * connects the base logic to the app-wide operation service, category manager and account manager.
 * It also supplies the mobile operation text and error display. Callers use only the static
 * methods, so every call goes through the same service references held by that single instance.
 */
using RenriVel.Accounts;
using RenriVel.Categories;
using RenriVel.Storage.Application;
using ICategorizableItem = RenriVel.Storage.Application.ICategorizableItem;
using RenriVel.UI.Categories;
using System.Collections.Generic;
using static RenriVel.UI.Categories.BaseCommonOperations;

namespace RenriVel.Mobile.UI.Tags;

/// <summary>
/// Common categories operations.
/// </summary>
public static class CommonOperations
{
    /// <summary>
    /// Adapts the base operations to the mobile app by overriding the tagging operation text and
    /// the way errors are shown.
    /// </summary>
    private class MobileBaseCommonOperations : BaseCommonOperations
    {
        /// <summary>
        /// The cast requires App.AccountManager to be an AccountManager when this runs; any other
        /// implementation makes the cast throw, which surfaces as a type initialization failure of
        /// CommonOperations.
        /// </summary>
        public MobileBaseCommonOperations()
            : base(App.OperationService, App.CategoryManager, (AccountManager)App.AccountManager)
        {
        }

        /// <summary>
        /// Resource string the base class uses as the text of its tagging operation.
        /// </summary>
        protected override string TaggingItemsOperationText => UI_base.TaggingItems;

        protected override void ShowError(string message)
        {
            // The Alert result is discarded, so ShowError returns right after showing the dialog
            // instead of waiting for the user to close it.
            _ = Acr.UserDialogs.UserDialogs.Instance.Alert(message, RenriVel.Resources.UI_base.ErrorTitle);
        }
    }

    /// <summary>
    /// Created once during type initialization and shared by every method below, so App's services
    /// must already be set before the first call into this class.
    /// </summary>
    private static readonly MobileBaseCommonOperations baseInstance = new();

    /// <inheritdoc cref="BaseCommonOperations.GetCategories(ICategorizableItem, bool)"/>
    public static IReadOnlyList<CategoryItem> GetCategories(this ICategorizableItem item, bool showHidden = false)
=> baseInstance.GetCategories(item, showHidden);

    /// <inheritdoc cref="BaseCommonOperations.GetDisplayCategories(ICategorizableItem, IViewProvider)"/>
    public static IReadOnlyList<CategoryItem> GetDisplayCategories(this ICategorizableItem item, IViewProvider viewProvider)
        => baseInstance.GetDisplayCategories(item, viewProvider);

    /// <inheritdoc cref="BaseCommonOperations.AddCategory(IEnumerable{ICategorizableItem}, CategoryItem)"/>
    public static void AddCategory(IEnumerable<ICategorizableItem> items, CategoryItem category)
        => baseInstance.AddCategory(items, category);

    /// <inheritdoc cref="BaseCommonOperations.AddCategories(IEnumerable{ICategorizableItem}, IEnumerable{CategoryItem})"/>
    public static void AddCategories(IEnumerable<ICategorizableItem> items, IEnumerable<CategoryItem> categories)
        => baseInstance.AddCategories(items, categories);

    /// <inheritdoc cref="BaseCommonOperations.RemoveCategories(IEnumerable{ICategorizableItem}, IEnumerable{CategoryItem})"/>
    public static void RemoveCategories(IEnumerable<ICategorizableItem> items, IEnumerable<CategoryItem> categories)
        => baseInstance.RemoveCategories(items, categories);

    /// <inheritdoc cref="BaseCommonOperations.RemoveCategory(IEnumerable{ICategorizableItem}, CategoryItem)"/>
    public static void RemoveCategory(IEnumerable<ICategorizableItem> items, CategoryItem category)
        => baseInstance.RemoveCategory(items, category);

    /// <inheritdoc cref="BaseCommonOperations.GetUICategories(ItemType, IEnumerable{string}, IEnumerable{IAccount}, TagFilter)"/>
    public static UICategories GetUICategories(ItemType parentType, IEnumerable<string> selected,
        IEnumerable<IAccount> accounts, TagFilter filter = TagFilter.ShowAll)
            => baseInstance.GetUICategories(parentType, selected, accounts, filter);

    /// <inheritdoc cref="BaseCommonOperations.GetUICategories(ItemType, IEnumerable{ICategorizableItem}, IEnumerable{IAccount}, TagFilter)"/>
    public static UICategories GetUICategories(ItemType parentType, IEnumerable<ICategorizableItem> items,
        IEnumerable<IAccount> accounts, TagFilter filter = TagFilter.ShowAll)
            => baseInstance.GetUICategories(parentType, items, accounts, filter);

    /// <inheritdoc cref="BaseCommonOperations.GetUICategories(ItemType, IEnumerable{UICategory}, IEnumerable{IAccount}, TagFilter)"/>
    public static UICategories GetUICategories(ItemType parentType, IEnumerable<UICategory> categories,
        IEnumerable<IAccount> accounts, TagFilter filter = TagFilter.ShowAll)
            => baseInstance.GetUICategories(parentType, categories, accounts, filter);
}
