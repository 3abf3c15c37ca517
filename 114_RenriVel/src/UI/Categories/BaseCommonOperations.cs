/*
 * Runs tag changes on a list of items and builds the sections of a tag menu. Each add, set, remove
 * or toggle copies its inputs into lists first, then passes a per-item change to ChangeItems,
 * which runs it for every item inside one long operation and stops at the first failure. Tags are
 * looked up through the item's account when that account keeps its own tags, otherwise through the
 * account manager. The menu builders differ only in how a tag's check state is found;
 * BuildUICategories places local tags first and then the tags of the matching accounts, using that
 * state to pick each tag's section.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Categories;
using RenriVel.Storage.Application;
using ICategorizableItem = RenriVel.Storage.Application.ICategorizableItem;

namespace RenriVel.UI.Categories;

/// <summary>
/// Category (tag) operations shared by the desktop and mobile front ends. A front end supplies the
/// text of the tagging operation and the way errors are shown.
/// </summary>
public abstract class BaseCommonOperations
{
    /// <summary>
    /// Which tags GetUICategories offers: None keeps to the local tags and the tags of the given
    /// accounts, ShowAll offers the tags of every account.
    /// </summary>
    public enum TagFilter
    {
        None,
        ShowAll
    }

    /// <summary>
    /// Tags split into the sections of a tag menu.
    /// </summary>
    public class UICategories
    {
        /// <summary>Tags set on the items (or selected), shown first.</summary>
        public List<UICategory> CheckedCategories { get; } = new List<UICategory>();

        /// <summary>Unchecked system tags.</summary>
        public List<UICategory> GlobalCategories { get; } = new List<UICategory>();

        /// <summary>Unchecked tags of accounts that keep their own tags, per account.</summary>
        public Dictionary<IAccount, List<UICategory>> ManagerAccountsCategories { get; } = new Dictionary<IAccount, List<UICategory>>();

        /// <summary>Other unchecked tags.</summary>
        public List<UICategory> OtherCategories { get; } = new List<UICategory>();

        public List<UICategory> ToList()
        {
            // The order is checked, then each account's section in the dictionary's enumeration
            // order, then other, and global last.
            return CheckedCategories.Concat(ManagerAccountsCategories.Values.SelectMany(c => c)).Concat(OtherCategories).Concat(GlobalCategories).ToList();
        }

        /// <summary>Removes the Gmail Important tag from every section.</summary>
        public void RemoveImportant()
        {
            // Only entries whose Category is a CategoryItem can match; any other category is kept.
            static bool IsImportant(UICategory c) => c.Category is CategoryItem ci && ci.IsGmailLabelImportant();
            CheckedCategories.RemoveAll(IsImportant);
            GlobalCategories.RemoveAll(IsImportant);
            foreach (List<UICategory> list in ManagerAccountsCategories.Values)
                list.RemoveAll(IsImportant);
            OtherCategories.RemoveAll(IsImportant);
        }
    }

    /// <summary>
    /// A category name may hold neither a comma nor a semicolon, which separate the names in lists.
    /// </summary>
    public static bool IsValidCategoryName(string? name) => name == null || name.IndexOfAny(new[] { ',', ';' }) < 0;

    private readonly ILongOperationService longOperationService;
    /// <summary>
    /// Indexed by item type to give the local tags of that type.
    /// </summary>
    private readonly CategoryManager categoryManager;
    /// <summary>
    /// Serves tag lookups for accounts that do not keep their own tags, and lists every account for
    /// the menu.
    /// </summary>
    private readonly AccountManager accountManager;

    protected BaseCommonOperations(ILongOperationService longOperationService, CategoryManager categoryManager, AccountManager accountManager)
    {
        this.longOperationService = longOperationService;
        this.categoryManager = categoryManager;
        this.accountManager = accountManager;
    }

    /// <summary>
    /// The title handed to the long operation service for each batch of tag changes.
    /// </summary>
    protected abstract string TaggingItemsOperationText { get; }

    /// <summary>
    /// Gets the message of the exception that ended a batch; items after the failing one are not
    /// changed.
    /// </summary>
    protected abstract void ShowError(string message);

    public void AddCategory(IEnumerable<ICategorizableItem> items, CategoryItem category)
    {
        AddCategories(items, new[] { category });
    }

    public void AddCategories(IEnumerable<ICategorizableItem> items, IEnumerable<CategoryItem> categories)
    {
        // The names are taken before the operation starts, so the change applies a fixed set; null
        // categories are dropped.
        List<string> names = categories.Where(c => c != null).Select(c => c.Name).ToList();
        ChangeItems(items, item =>
        {
            foreach (string name in names)
            {
                item.CategoryNames.Add(name);
            }
        });
    }

    public void SetCategories(IEnumerable<ICategorizableItem> items, IEnumerable<string> categoryNames)
    {
        List<string> names = categoryNames.ToList();
        ChangeItems(items, item =>
        {
            // Except reads item.CategoryNames lazily, so the ToList copy keeps the removals from
            // changing the collection while it is being read. Example: an item with A and B and
            // names B and C loses A, then gets B and C added.
            foreach (string name in item.CategoryNames.Except(names).ToList())
            {
                item.CategoryNames.Remove(name);
            }
            foreach (string name in names)
            {
                item.CategoryNames.Add(name);
            }
        });
    }

    public void RemoveCategory(IEnumerable<ICategorizableItem> items, CategoryItem category)
    {
        RemoveCategories(items, new[] { category });
    }

    public void RemoveCategories(IEnumerable<ICategorizableItem> items, IEnumerable<CategoryItem> categories)
    {
        // Null categories are dropped here, as in AddCategories.
        List<string> names = categories.Where(c => c != null).Select(c => c.Name).ToList();
        ChangeItems(items, item =>
        {
            foreach (string name in names)
            {
                item.CategoryNames.Remove(name);
            }
        });
    }

    /// <summary>
    /// Removes the tag when every item has it, otherwise adds it to all items.
    /// </summary>
    public void ToggleCategory(IEnumerable<ICategorizableItem> items, CategoryItem category)
    {
        List<ICategorizableItem> list = items.ToList();
        // All is true for an empty list, so without the count check an empty selection would take
        // the remove branch. Example: three items, two tagged, so all three get the tag.
        if (list.Count > 0 && list.All(i => i.CategoryNames.Contains(category.Name)))
        {
            RemoveCategory(list, category);
        }
        else
        {
            AddCategory(list, category);
        }
    }

    private void ChangeItems(IEnumerable<ICategorizableItem> items, Action<ICategorizableItem> change)
    {
        // The items are fixed at call time, before the change loop is handed to the long
        // operation.
        List<ICategorizableItem> list = items.ToList();
        longOperationService.InitOperation(TaggingItemsOperationText, () =>
        {
            foreach (ICategorizableItem item in list)
            {
                try
                {
                    change(item);
                }
                catch (Exception ex)
                {
                    ShowError(ex.Message);
                    // Ends the whole loop, so only one error is shown; items already changed keep
                    // their change.
                    return;
                }
            }
        });
    }

    private IAccountWithCategoriesManagement GetCategoryAccount(IAccount account)
    {
        // A null account or one without its own tag management falls back to the account manager.
        return account as IAccountWithCategoriesManagement ?? accountManager;
    }

    /// <summary>
    /// The tags of an item; system tags are hidden unless showHidden is set.
    /// </summary>
    public IReadOnlyList<CategoryItem> GetCategories(ICategorizableItem item, bool showHidden = false)
    {
        List<CategoryItem> categories = GetCategoryAccount(item.CategoryAccount).GetCategories(item.CategoryNames.ToList());
        return showHidden ? categories : categories.Where(c => !c.IsSystemCategory).ToList();
    }

    public IReadOnlyList<CategoryItem> GetDisplayCategories(ICategorizableItem item, IViewProvider viewProvider, bool excludeSentOrDraft = true, bool hideImportant = false)
    {
        // Keeps the tags whose ParentTypes share a flag with the item's parent type; system tags
        // are already gone from GetCategories.
        return GetCategories(item).Where(c => (c.ParentTypes & item.CategoryParentType) != 0).ToList();
    }

    public string GetCategoryDisplayNames(ICategorizableItem item, IViewProvider viewProvider)
    {
        return string.Join(", ", GetDisplayCategories(item, viewProvider).Select(c => c.DisplayName));
    }

    public string LocalizeCategoryName(string categoryName)
    {
        // An unknown name is returned unchanged.
        return categoryManager.TryGetCategory(categoryName, out CategoryItem category) ? category.DisplayName : categoryName;
    }

    /// <summary>
    /// A tag name or a list of tag names (a sort/display value) with every name localized.
    /// </summary>
    public IComparable LocalizeCategories(IComparable idListObject)
    {
        if (idListObject is string name)
        {
            return LocalizeCategoryName(name);
        }
        if (idListObject is IEnumerable names)
        {
            // Elements that are not strings are dropped; example: two names localized as A and B
            // give "A, B".
            return string.Join(", ", names.OfType<string>().Select(LocalizeCategoryName));
        }
        // Any other value is returned unchanged.
        return idListObject;
    }

    public UICategories GetUICategories(ItemType parentType, IEnumerable<string> selected, IEnumerable<IAccount> accounts, TagFilter filter = TagFilter.None)
    {
        // A null selection counts as nothing selected.
        HashSet<string> selectedNames = new HashSet<string>(selected ?? Enumerable.Empty<string>());
        return BuildUICategories(parentType, accounts, filter, name => selectedNames.Contains(name) ? CheckState.Checked : CheckState.Unchecked);
    }

    public UICategories GetUICategories(ItemType parentType, IEnumerable<ICategorizableItem> items, IEnumerable<IAccount> accounts, TagFilter filter = TagFilter.None)
    {
        List<ICategorizableItem> list = items?.ToList() ?? new List<ICategorizableItem>();
        // Without accounts, the distinct non-null accounts of the items are used instead.
        accounts ??= list.Select(i => i.CategoryAccount).Where(a => a != null).Distinct().ToList();
        // Checked when every item has the tag, indeterminate when only some have it.
        return BuildUICategories(parentType, accounts, filter, name =>
        {
            int count = list.Count(i => i.CategoryNames.Contains(name));
            // Example: three items, two with the tag, give Indeterminate; with no items every tag
            // is Unchecked.
            return count == 0 ? CheckState.Unchecked : count == list.Count ? CheckState.Checked : CheckState.Indeterminate;
        });
    }

    public UICategories GetUICategories(ItemType parentType, IEnumerable<UICategory> items, IEnumerable<IAccount> accounts, TagFilter filter = TagFilter.None)
    {
        // When a name occurs more than once, the first state wins; entries without a name are
        // skipped.
        Dictionary<string, CheckState> states = items.Where(c => c.CategoryName != null).GroupBy(c => c.CategoryName).ToDictionary(g => g.Key, g => g.First().CheckState);
        return BuildUICategories(parentType, accounts, filter, name => states.TryGetValue(name, out CheckState state) ? state : CheckState.Unchecked);
    }

    private UICategories BuildUICategories(ItemType parentType, IEnumerable<IAccount> accounts, TagFilter filter, Func<string, CheckState> getState)
    {
        UICategories result = new UICategories();
        // A null account list makes an empty set, so with TagFilter.None only local tags are
        // offered.
        HashSet<IAccount> accountSet = new HashSet<IAccount>(accounts ?? Enumerable.Empty<IAccount>());

        // Local tags of this item type are placed before any account's tags.
        foreach (CategoryItem category in categoryManager[parentType])
        {
            Add(category, null, UICategory.CategorySource.Local);
        }

        // Accounts that keep their own tags on the server get a section each.
        foreach (IAccountWithCategoriesManagement account in accountManager.AllAccounts.OfType<IAccountWithCategoriesManagement>())
        {
            // An account is skipped when it supports none of the parent type's flags, or, without
            // ShowAll, when it is not among the given accounts.
            if ((account.SupportedCategoryTypes & parentType) == 0 || (filter != TagFilter.ShowAll && !accountSet.Contains(account)))
            {
                continue;
            }
            foreach (CategoryItem category in account.GetCategories().Where(c => (c.ParentTypes & parentType) != 0))
            {
                Add(category, account, UICategory.CategorySource.Account);
            }
        }

        return result;

        // A tag that is checked or indeterminate goes to CheckedCategories whatever its source;
        // only unchecked tags are sorted into the account, global or other sections.
        void Add(CategoryItem category, IAccount account, UICategory.CategorySource source)
        {
            CheckState state = getState(category.Name);
            UICategory uiCategory = new UICategory(category, state, source);
            if (state != CheckState.Unchecked)
            {
                result.CheckedCategories.Add(uiCategory);
            }
            else if (account != null)
            {
                if (!result.ManagerAccountsCategories.TryGetValue(account, out List<UICategory> list))
                {
                    // An account's section is created with its first unchecked tag, so an account
                    // with none gets no key.
                    result.ManagerAccountsCategories[account] = list = new List<UICategory>();
                }
                list.Add(uiCategory);
            }
            else if (category.IsSystemCategory)
            {
                result.GlobalCategories.Add(uiCategory);
            }
            else
            {
                result.OtherCategories.Add(uiCategory);
            }
        }
    }
}
