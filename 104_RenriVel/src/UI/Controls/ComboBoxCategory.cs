using System.Collections.ObjectModel;
using System.ComponentModel;
using RenriVel.Accounts;
using RenriVel.Categories;
using RenriVel.Storage.Application;
using RenriVel.UI.Categories;
using ICategorizableItem = RenriVel.Storage.Application.ICategorizableItem;

namespace RenriVel.UI.Controls;

/// <summary>
/// A drop-down list of categories (tags) with a check box each, for picking the categories of an
/// item, a search condition or a filter. The list holds the categories of the given accounts for
/// one kind of item; categories that are selected but not in the list (not defined in those
/// accounts) are kept and reported in <see cref="AllSelectedItems"/>. In
/// <see cref="SearchMode"/> the list starts with an entry for "no category", which stands for
/// null in the selected names.
/// </summary>
[DesignerCategory("code")]
public class ComboBoxCategory : ComboBoxCheckBoxMultiselect
{
    /// <summary>
    /// The id of the "no category" entry; it is null in the names the control hands out.
    /// </summary>
    private const string NoCategoryId = "\0NoCategory";

    /// <summary>
    /// One category of the list.
    /// </summary>
    private sealed class CategoryCheckItem : IUICheckableItem
    {
        public CategoryCheckItem(string id, string displayName)
        {
            Id = id;
            DisplayName = displayName;
        }

        public string Id { get; }
        public string DisplayName { get; }
        public UICheckState State { get; set; }
        public bool Enabled => true;
    }

    /// <summary>
    /// The selected names among the listed entries; changing the list changes the selection.
    /// </summary>
    private sealed class SelectionList : Collection<string?>
    {
        private readonly ComboBoxCategory owner;
        internal bool Syncing;

        public SelectionList(ComboBoxCategory owner)
        {
            this.owner = owner;
        }

        internal void Replace(IEnumerable<string?> names)
        {
            Syncing = true;
            try
            {
                Clear();
                foreach (var name in names)
                    Add(name);
            }
            finally
            {
                Syncing = false;
            }
        }

        protected override void InsertItem(int index, string? item)
        {
            base.InsertItem(index, item);
            owner.VisibleSelectionChanged();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            owner.VisibleSelectionChanged();
        }

        protected override void SetItem(int index, string? item)
        {
            base.SetItem(index, item);
            owner.VisibleSelectionChanged();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            owner.VisibleSelectionChanged();
        }
    }

    private readonly SelectionList visibleSelectedItems;
    private readonly List<string> hiddenSelectedItems = new List<string>();
    private bool searchMode;
    private bool disableNoCategory;
    private bool applyingSelection;

    public ComboBoxCategory()
    {
        visibleSelectedItems = new SelectionList(this);
        SelectedItemsComparer = StringComparer.CurrentCultureIgnoreCase;
    }

    /// <summary>
    /// Whether the list offers the "no category" entry (for search conditions).
    /// </summary>
    [DefaultValue(false)]
    public bool SearchMode
    {
        get => searchMode;
        set
        {
            searchMode = value;
            UpdateNoCategoryItem();
        }
    }

    /// <summary>
    /// Whether the "no category" entry stays out of the list even in <see cref="SearchMode"/>.
    /// </summary>
    [DefaultValue(false)]
    public bool DisableNoCategory
    {
        get => disableNoCategory;
        set
        {
            disableNoCategory = value;
            UpdateNoCategoryItem();
        }
    }

    /// <summary>
    /// The selected names among the listed entries, null for "no category". Adding or removing
    /// names selects or clears them.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IList<string?> VisibleSelectedItems
    {
        get => visibleSelectedItems;
        set
        {
            var names = value?.ToList() ?? new List<string?>();
            visibleSelectedItems.Replace(names);
            VisibleSelectionChanged();
        }
    }

    /// <summary>
    /// Every selected name: the selected entries of the list and the selected categories that are
    /// not in it; null for "no category".
    /// </summary>
    [Browsable(false)]
    public IReadOnlyList<string?> AllSelectedItems =>
        SelectedItems.Select(id => id == NoCategoryId ? null : id).Concat(hiddenSelectedItems).ToList();

    /// <summary>
    /// The selected category names, without "no category".
    /// </summary>
    [Browsable(false)]
    public ReadOnlyCollection<string> AllSelectedItemsNotNull =>
        new ReadOnlyCollection<string>(AllSelectedItems.Where(name => name != null).Cast<string>().ToList());

    /// <summary>
    /// The first selected category name, or null when none is selected.
    /// </summary>
    [Browsable(false)]
    public new object? SelectedItem => AllSelectedItemsNotNull.FirstOrDefault();

    /// <summary>
    /// Lists the categories of all accounts for <paramref name="itemType"/>, with
    /// <paramref name="selected"/> selected.
    /// </summary>
    public void SetSource(IEnumerable<string> selected, ItemType itemType)
    {
        SetAccountsAsSource(Program.AccountManager.Accounts, selected, itemType);
    }

    /// <summary>
    /// Lists the categories of <paramref name="account"/> for <paramref name="itemType"/> (its
    /// global categories when null), with <paramref name="selected"/> selected.
    /// </summary>
    public void SetAccountAsSource(IAccount? account, IEnumerable<string> selected, ItemType itemType = ItemType.Mail)
    {
        SetAccountsAsSource(account == null ? Array.Empty<IAccount>() : new[] { account }, selected, itemType);
    }

    /// <summary>
    /// Lists the categories of <paramref name="accounts"/> for <paramref name="itemType"/>, with
    /// <paramref name="selected"/> selected.
    /// </summary>
    public void SetAccountsAsSource(IEnumerable<IAccount> accounts, IEnumerable<string?> selected, ItemType itemType)
    {
        var selectedNames = selected.ToList();
        var listed = new List<IUICheckableItem>();
        foreach (var category in UI.Categories.CommonOperations.GetUICategories(itemType, selectedNames.Where(n => n != null).Cast<string>(), accounts).ToList())
        {
            if (category.Type != UICategory.UICategoryType.Regular || string.IsNullOrEmpty(category.CategoryName) || !category.IsVisibleInUI)
                continue;
            if (listed.Any(item => string.Equals(item.Id, category.CategoryName, StringComparison.OrdinalIgnoreCase)))
                continue;
            listed.Add(category);
        }

        hiddenSelectedItems.Clear();
        var visible = new List<string>();
        foreach (var name in selectedNames)
        {
            if (name == null)
            {
                visible.Add(NoCategoryId);
                continue;
            }
            var item = listed.FirstOrDefault(i => string.Equals(i.Id, name, StringComparison.OrdinalIgnoreCase));
            if (item != null)
                visible.Add(item.Id);
            else if (!hiddenSelectedItems.Contains(name, StringComparer.OrdinalIgnoreCase))
                hiddenSelectedItems.Add(name);
        }

        applyingSelection = true;
        try
        {
            SetSource(listed, visible);
            UpdateNoCategoryItem();
        }
        finally
        {
            applyingSelection = false;
        }
        SyncVisibleList();
    }

    /// <summary>
    /// Lists <paramref name="categories"/> as given (special entries included; they stand for null
    /// among the selected names) for <paramref name="itemType"/>, with <paramref name="selected"/>
    /// selected.
    /// </summary>
    public void SetUICategoriesAsSource(IEnumerable<UICategory> categories, IEnumerable<string?> selected, ItemType itemType)
    {
        hiddenSelectedItems.Clear();
        applyingSelection = true;
        try
        {
            items.Clear();
            foreach (var category in categories.Where(category => category.IsVisibleInUI))
                items.Add(category);
            SelectedItems = selected;
            DataGrid.Invalidate();
        }
        finally
        {
            applyingSelection = false;
        }
        SyncVisibleList();
    }

    /// <summary>
    /// Whether categories show their full names (as stored) rather than their translated names.
    /// </summary>
    [DefaultValue(false)]
    public bool UseCategoryFullNames { get; set; }

    protected override string GetItemText(IUICheckableItem item) =>
        UseCategoryFullNames && item is UICategory { CategoryName: { } name } ? name : base.GetItemText(item);

    /// <summary>
    /// The image drawn before an item's name in the box: the category's colour, none for special entries.
    /// </summary>
    protected virtual System.Drawing.Image? GetItemImage(IUICheckableItem item) =>
        item is UICategory { Type: UICategory.UICategoryType.Regular } category ? category.GetCategoryImage(new System.Drawing.Size(Font.Height - 4, Font.Height - 4)) : null;

    /// <summary>
    /// Draws the selected entries in the box, each with its image, then the selected names that are not listed.
    /// </summary>
    protected virtual void OnOwnerDraw(ComboBoxOwnerDrawEventArgs e)
    {
        int x = e.Bounds.Left + Padding.Left;
        var selected = items.Where(item => selectedItems.Contains(item.Id)).Select(item => (item, text: GetItemText(item)))
            .Concat(hiddenSelectedItems.Select(name => ((IUICheckableItem)null, text: name)));
        foreach (var (item, text) in selected)
        {
            if (x >= e.Bounds.Right)
                break;
            using (var image = item != null ? GetItemImage(item) : null)
            {
                if (image != null)
                {
                    e.Graphics.DrawImage(image, x, e.Bounds.Top + (e.Bounds.Height - image.Height) / 2);
                    x += image.Width + 2;
                }
            }
            var textBounds = new System.Drawing.Rectangle(x, e.Bounds.Top, Math.Max(0, e.Bounds.Right - x), e.Bounds.Height);
            TextRenderer.DrawText(e.Graphics, text, Font, textBounds, ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPadding);
            x += TextRenderer.MeasureText(e.Graphics, text, Font, textBounds.Size, TextFormatFlags.NoPadding).Width + 6;
        }
    }

    protected override void BasePaint(PaintEventArgs e)
    {
        if (selectedItems.Count == 0 && hiddenSelectedItems.Count == 0)
            base.BasePaint(e);
        else
            OnOwnerDraw(new ComboBoxOwnerDrawEventArgs(e.Graphics, clientAreaRectangle, buttonPushed));
    }

    /// <summary>
    /// Lists the categories of <paramref name="item"/>'s account for its kind of item, with the
    /// item's categories selected.
    /// </summary>
    public void SetItemAsSource(ICategorizableItem item, ItemType? parentType = null)
    {
        var account = (item as IItemWithFolder)?.Folder?.Account;
        SetAccountAsSource(account, item.CategoryNames.ToList(), parentType ?? item switch
        {
            Storage.Application.Contact.ContactItem => ItemType.Contact,
            Storage.Application.Event.EventItem => ItemType.Event,
            Storage.Application.Task.TaskItem => ItemType.Task,
            Storage.Application.Note.NoteItem => ItemType.Note,
            _ => ItemType.Mail,
        });
    }

    /// <summary>
    /// Selects <paramref name="category"/> when it is not selected, else clears it.
    /// </summary>
    public void ToggleCategory(CategoryItem category)
    {
        var selected = AllSelectedItems.ToList();
        if (selected.RemoveAll(name => string.Equals(name, category.Name, StringComparison.OrdinalIgnoreCase)) == 0)
            selected.Add(category.Name);
        VisibleSelectedItems = selected;
    }

    /// <summary>
    /// Clears the selection, including the selected categories that are not listed.
    /// </summary>
    public void ClearCategories()
    {
        hiddenSelectedItems.Clear();
        ClearSelection();
        SyncVisibleList();
    }

    private void UpdateNoCategoryItem()
    {
        var noCategory = Items.FirstOrDefault(item => item.Id == NoCategoryId);
        bool wanted = searchMode && !disableNoCategory;
        if (wanted && noCategory == null)
            Items.Insert(0, new CategoryCheckItem(NoCategoryId, Resources.UI.Controls.ToolStripControls_base.NoTag));
        else if (!wanted && noCategory != null)
            Items.Remove(noCategory);
    }

    /// <summary>
    /// Takes the selection from <see cref="VisibleSelectedItems"/>: listed names are selected,
    /// other names are kept as selected categories that are not listed.
    /// </summary>
    private void VisibleSelectionChanged()
    {
        if (visibleSelectedItems.Syncing)
            return;

        var visible = new List<string>();
        hiddenSelectedItems.Clear();
        foreach (var name in visibleSelectedItems)
        {
            if (name == null)
            {
                visible.Add(NoCategoryId);
                continue;
            }
            var item = Items.FirstOrDefault(i => string.Equals(i.Id, name, StringComparison.OrdinalIgnoreCase));
            if (item != null)
                visible.Add(item.Id);
            else if (!hiddenSelectedItems.Contains(name, StringComparer.OrdinalIgnoreCase))
                hiddenSelectedItems.Add(name);
        }

        applyingSelection = true;
        try
        {
            SelectedItems = visible;
        }
        finally
        {
            applyingSelection = false;
        }
    }

    /// <summary>
    /// Fills <see cref="VisibleSelectedItems"/> from the selection: the selected entries of the
    /// list, then the selected categories that are not listed.
    /// </summary>
    private void SyncVisibleList()
    {
        visibleSelectedItems.Replace(SelectedItems.Select(id => id == NoCategoryId ? null : id).Concat(hiddenSelectedItems));
    }

    protected override void OnSelectionChanged()
    {
        // Picks made in the list show in VisibleSelectedItems; changes made through it or the
        // Set*Source methods keep the list as they set it.
        if (visibleSelectedItems != null && !applyingSelection)
            SyncVisibleList();
        base.OnSelectionChanged();
    }
}
