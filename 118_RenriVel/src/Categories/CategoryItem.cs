using RenriVel.Accounts;
using RenriVel.Storage.Category;
using RenriVel.Storage.Category.Data;
using RenriVel.Storage.Application;

namespace RenriVel.Categories;

/// <summary>
/// A category (tag) of an account that manages categories: a view over its stored repository item.
/// The category manager changes the stored values through DataObject and saves them itself.
/// </summary>
public class CategoryItem : ICategory
{
    public CategoryItem(IAccountWithCategoriesManagement account, ICategoryRepositoryItem dataObject)
    {
        Account = account;
        DataObject = dataObject;
    }

    public CategoryItem(IAccountWithCategoriesManagement account, string name, int color, int priority, int shortcut,
        bool isSystemCategory, bool isLocalizable, bool isUsedFirstTime, ItemType parentTypes)
        : this(account, new CategoryRepositoryItem(CreateFlags(isSystemCategory, isLocalizable, isUsedFirstTime, parentTypes), name, color, priority, shortcut))
    {
    }

    private static CategoryObjectFlags CreateFlags(bool isSystemCategory, bool isLocalizable, bool isUsedFirstTime, ItemType parentTypes)
    {
        var flags = (CategoryObjectFlags)((int)(parentTypes & ItemType.All) << 16);
        if (isSystemCategory) flags |= CategoryObjectFlags.System;
        if (isLocalizable) flags |= CategoryObjectFlags.Localize;
        // A category created without being put on an item yet is marked as never used.
        if (isUsedFirstTime) flags |= CategoryObjectFlags.NeverUsed;
        return flags;
    }

    /// <summary>
    /// The account whose categories this one belongs to.
    /// </summary>
    public IAccountWithCategoriesManagement Account { get; private set; }

    public ICategoryRepositoryItem DataObject { get; private set; }

    /// <summary>
    /// True for the categories of the account manager, which are kept locally and not on a server.
    /// </summary>
    public bool IsLocal => Account is AccountManager;

    public ulong Oid => DataObject.Oid;

    public string? UniqueId => DataObject.UniqueId;

    public string Name => DataObject.Name;

    /// <summary>
    /// The translated name of a localizable category; the name itself otherwise.
    /// </summary>
    public string DisplayName => IsLocalizable ? Account.GetCategoryDisplayName(Name) : Name;

    public CategoryObjectFlags Flags => DataObject.Flags;

    /// <summary>
    /// The color as 0xRRGGBB; meaningful only when HasColor is true.
    /// </summary>
    public int Color => DataObject.Color;

    public bool HasColor => DataObject.HasColor;

    public bool WithoutColor => DataObject.WithoutColor;

    public int Shortcut => DataObject.Shortcut;

    public int Priority => DataObject.Priority;

    /// <summary>
    /// The item types the category can be put on, kept in the upper bits of the flags.
    /// </summary>
    public ItemType ParentTypes => (ItemType)((int)DataObject.Flags >> 16) & ItemType.All;

    public bool IsSystemCategory => DataObject.Flags.HasFlag(CategoryObjectFlags.System);

    public bool IsLocalizable => DataObject.Flags.HasFlag(CategoryObjectFlags.Localize);

    /// <summary>
    /// True while the category has not been put on an item yet.
    /// </summary>
    public bool IsUsedFirstTime => DataObject.Flags.HasFlag(CategoryObjectFlags.NeverUsed);

    int ICategory.ID => (int)Oid;

    System.Drawing.Color ICategory.Color => HasColor ? System.Drawing.Color.FromArgb(unchecked((int)0xFF000000) | Color) : System.Drawing.Color.Empty;

    System.Windows.Forms.Keys ICategory.Shortcut => (System.Windows.Forms.Keys)Shortcut;

    /// <summary>
    /// Takes the stored values of another instance of the same category, so that holders of this
    /// instance see them.
    /// </summary>
    public void Update(CategoryItem category)
    {
        Account = category.Account;
        DataObject = category.DataObject;
    }

    public override string ToString() => Name;
}
