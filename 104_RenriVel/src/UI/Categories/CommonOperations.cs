/*
 * Desktop front end to category operations: most public methods forward to one shared
 * BaseCommonOperations instance bound to the program's services, while the rest build the WinForms
 * menus through which categories are picked. GetMenuItemsFromUICategories turns a UICategories
 * grouping into a flat array of menu items, with sections split by separators and per-account and
 * overflow groups as drop-downs, and puts a search box first once eight or more category items
 * exist. The search box filters those same items as text is typed. On macOS it fills pre-allocated
 * slots that are restored when the drop-down closes; elsewhere it toggles item visibility directly
 * and lifts matches out of a single drop-down group into the top level. Check-state changes made
 * through copied items are mirrored back onto the items they came from, redrawing their check box
 * images.
 */
using RenriVel.Accounts;
using RenriVel.Categories;
using RenriVel.Storage.Application;
using ICategorizableItem = RenriVel.Storage.Application.ICategorizableItem;
using RenriVel.UI.Forms;
using RenriVel.Resources.UI;
using RenriVel.Resources.UI.Controls;
using RenriVel.UI.Controls.ToolStripMenuItems;
using ImageList = RenriVel.Common.UI.ImageList.ImageList;
using U = RenriVel.Common.UI.CommonUIUtils;
using UCheckState = RenriVel.UI.UICheckState;
using RenriVel.Common.UI;

using System.Collections;
using System.Runtime;
using System.Runtime.InteropServices;
using static RenriVel.Resources.UI.Forms;
using RenriVel.Common.UI.Controls;

namespace RenriVel.UI.Categories
{
    public static partial class CommonOperations
    {
        #region Extension commands
        /// <summary>
        /// Created once, when the class is first used, and given Program's long-operation service,
        /// category manager and account manager at that moment; every forwarding method below
        /// shares this instance.
        /// </summary>
        private static readonly CommonOperations.DesktopBaseCommonOperations baseInstance = new CommonOperations.DesktopBaseCommonOperations();

        /// <summary>
        /// Desktop binding of the shared category logic: it supplies the progress text for tagging
        /// and shows failures in a warning message box.
        /// </summary>
        private class DesktopBaseCommonOperations : BaseCommonOperations
        {
            public DesktopBaseCommonOperations()
                : base(Program.LongOperationService, Program.CategoryManager, Program.AccountManager)
            {
            }

            /// <summary>
            /// Supplies the text shown while items are being tagged.
            /// </summary>
            protected override string TaggingItemsOperationText => ToolStripControls_base.TaggingItems;

            protected override void ShowError(string message)
            {
                // Errors reach the user as a warning box captioned with the item-saving failure
                // text, with only an OK button.
                Common.UI.MessageBox.Show(message, Controls_base.ItemSavingFailed, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>Whether the key is the shortcut of a category.</summary>
        public static bool IsAShortcut(Keys key) => Program.CategoryManager?.GetCategory((int)key) != null;

        /// <summary>
        /// Forwards to the shared instance; the other one-line wrappers below do the same and add
        /// no checks of their own.
        /// </summary>
        public static void AddCategory(IEnumerable<ICategorizableItem> items, CategoryItem category)
        {
            baseInstance.AddCategory(items, category);
        }

        public static void AddCategories(IEnumerable<ICategorizableItem> items, IEnumerable<CategoryItem> categories)
        {
            baseInstance.AddCategories(items, categories);
        }

        public static void SetCategories(IEnumerable<ICategorizableItem> items, IEnumerable<string> categoryNames)
        {
            baseInstance.SetCategories(items, categoryNames);
        }

        public static void RemoveCategory(IEnumerable<ICategorizableItem> items, CategoryItem category)
        {
            baseInstance.RemoveCategory(items, category);
        }

        public static void RemoveCategories(IEnumerable<ICategorizableItem> items, IEnumerable<CategoryItem> categories)
        {
            baseInstance.RemoveCategories(items, categories);
        }

        /// <summary>
        /// Strips every category from each selected item, hidden ones included since showHidden is
        /// true, with one GroupUncategorize call per item. With an empty selection nothing is
        /// called.
        /// </summary>
        public static void RemoveAllCategories(ICategoryGroupEditable categoryGroupEditable)
        {
            foreach (ICategorizableItem item in categoryGroupEditable.SelectedCategoriesItems.ToList())//change in collection ToList
            {
                categoryGroupEditable.GroupUncategorize(new[] { item }, item.GetCategories(true).ToArray());
            }
        }

        /// <summary>
        /// Extension entry points: these let any ICategorizableItem be queried with
        /// item.GetCategories() and similar calls, all answered by the shared instance.
        /// </summary>
        public static string GetCategoryDisplayNames(this ICategorizableItem item, IViewProvider viewProvider)
        {
            return baseInstance.GetCategoryDisplayNames(item, viewProvider);
        }

        public static IReadOnlyList<CategoryItem> GetCategories(this ICategorizableItem item, bool showHidden = false)
        {
            return baseInstance.GetCategories(item, showHidden);
        }

        public static IReadOnlyList<CategoryItem> GetDisplayCategories(this ICategorizableItem item, IViewProvider viewProvider, bool excludeSentOrDraft = true, bool hideImportant = false)
        {
            return baseInstance.GetDisplayCategories(item, viewProvider, excludeSentOrDraft, hideImportant);
        }

        /// <summary>
        /// Toggling goes through the shared instance first; the category tree node is revealed
        /// afterwards, and only for mail or note categories.
        /// </summary>
        public static void ToggleCategory(IEnumerable<ICategorizableItem> items, CategoryItem category)
        {
            baseInstance.ToggleCategory(items, category);

            ShowCategoryTreeNodeIfNeeded(category);
        }

        /// <summary>
        /// A null category yields Color.Empty as colour, which goes to the same check box drawing
        /// as any other.
        /// </summary>
        public static Bitmap GetCategoryImage(CategoryItem category, Size size, UCheckState checkState)
        {
            return GetCheckBoxImage(category?.GetDrawingColor(), size, checkState, withBackground: true);
        }

        public static Bitmap GetCheckBoxImage(Color? color, Size size, UCheckState checkState, bool withBackground = true)
        {
            return (Bitmap)U.GetCheckBoxImage(color ?? Color.Empty, size, (CheckState)checkState, withBackground);
        }

        /// <summary>
        /// Reveals the categories folder in open main windows the first time a mail or note
        /// category is used, and records in settings that it was shown so later calls skip the
        /// search.
        /// </summary>
        public static void ShowCategoryTreeNodeIfNeeded(CategoryItem categoryItem)
        {
            if (categoryItem == null) return;
            if ((categoryItem.ParentTypes & (ItemType.Mail | ItemType.Note)) == 0) return;

            // The flag is set only when at least one matching window was found, so with no mail
            // window open the search is tried again on the next call.
            if (!Program.Settings.CategoriesTreeNodeDisplayedMail)
            {
                List<formMain> mainFormsMail = UIUtils.FindMainForms().
                                               Where(f => (f.CurrentItemType() & ItemType.Mail) > 0).ToList();
                foreach (formMain f in mainFormsMail)
                {
                    f.ShowCategoryFolders();
                }
                if (mainFormsMail.Any())
                {
                    Program.Settings.CategoriesTreeNodeDisplayedMail = true;
                }
            }
            // Same steps for note windows, with their own flag, independent of the mail branch
            // above.
            if (!Program.Settings.CategoriesTreeNodeDisplayedNote)
            {
                List<formMain> mainFormsNote = UIUtils.FindMainForms().
                                               Where(f => (f.CurrentItemType() & ItemType.Note) > 0).ToList();
                foreach (formMain f in mainFormsNote)
                {
                    f.ShowCategoryFolders();
                }
                if (mainFormsNote.Any())
                {
                    Program.Settings.CategoriesTreeNodeDisplayedNote = true;
                }
            }
        }

        public static System.IComparable LocalizeCategories(System.IComparable idListObject)
        {
            return baseInstance.LocalizeCategories(idListObject);
        }

        public static string LocalizeCategoryName(string categoryName)
        {
            return baseInstance.LocalizeCategoryName(categoryName);
        }

        /// <summary>
        /// Three overloads build UICategories for a parent type from selected names, from items, or
        /// from existing UICategory entries; the filter defaults to None.
        /// </summary>
        public static BaseCommonOperations.UICategories GetUICategories(ItemType parentType, IEnumerable<string> selected, IEnumerable<IAccount> accounts, BaseCommonOperations.TagFilter filter = BaseCommonOperations.TagFilter.None)
        {
            return baseInstance.GetUICategories(parentType, selected, accounts, filter);
        }

        public static BaseCommonOperations.UICategories GetUICategories(ItemType parentType, IEnumerable<ICategorizableItem> items, IEnumerable<IAccount> accounts, BaseCommonOperations.TagFilter filter = BaseCommonOperations.TagFilter.None)
        {
            return baseInstance.GetUICategories(parentType, items, accounts, filter);
        }

        public static BaseCommonOperations.UICategories GetUICategories(ItemType parentType, IEnumerable<UICategory> items, IEnumerable<IAccount> accounts, BaseCommonOperations.TagFilter filter = BaseCommonOperations.TagFilter.None)
        {
            return baseInstance.GetUICategories(parentType, items, accounts, filter);
        }

        /// <summary>
        /// Reuses the given instance for a filter menu: the global, other and account groups are
        /// emptied, leaving only the checked list, and each entry there becomes Checked exactly
        /// when its name appears in selectedCategories. For example, with A and B in the list and
        /// selected = {B}, A becomes Unchecked and B Checked, whatever they were before.
        /// </summary>
        public static BaseCommonOperations.UICategories TransformToFilterCategories(BaseCommonOperations.UICategories categories, IEnumerable<string> selectedCategories)
        {
            categories.GlobalCategories.Clear();
            categories.OtherCategories.Clear();
            categories.ManagerAccountsCategories.Clear();
            foreach (var category in categories.CheckedCategories)
            {
                category.CheckState = selectedCategories.Contains(category.CategoryName) ? CheckState.Checked : CheckState.Unchecked;
            }
            return categories;
        }

        /// <summary>
        /// A menu item for the category: its display name, its colour check box sized to the menu
        /// scale and, when asked, its shortcut. A click reports the check state the item takes.
        /// </summary>
        public static CategoryToolStripMenuItem CreateCategoryMenuItem(ICategory category, CheckState checkState, EventHandler<CategoryMenuItemClickedEventArgs> clickedHandler, System.Drawing.SizeF scaleFactor, bool showShortcuts = false)
        {
            // The display name comes from the category, so a null category gives an item with no
            // text.
            var item = new CategoryToolStripMenuItem(category?.DisplayName)
            {
                Tag = category,
                CheckState = checkState,
                // A null category is an empty slot of the search filter; it gets no image.
                Image = category == null ? null : global::RenriVel.Categories.UIUtils.GetCategoryImage(category, new Size((int)(16 * scaleFactor.Width), (int)(16 * scaleFactor.Height)), checkState)
            };
            // The shortcut text appears only when asked for and the category has one;
            // KeysConverter renders the Keys value as readable text.
            if (showShortcuts && category != null && category.Shortcut != Keys.None)
                item.ShortcutKeyDisplayString = new KeysConverter().ConvertToString(category.Shortcut);
            // The reported state is the opposite of the checkState given at creation: Checked
            // reports Unchecked, while Unchecked and Indeterminate both report Checked. The
            // handler may be null.
            item.Click += (sender, e) => clickedHandler?.Invoke(sender, new CategoryMenuItemClickedEventArgs(checkState == CheckState.Checked ? CheckState.Unchecked : CheckState.Checked, true));
            return item;
        }

        /// <summary>
        /// Builds the category menu in up to four sections (checked, per-account, other and
        /// global), each split from the previous non-empty section by a separator. The checked,
        /// account and other lists inside categories are sorted in place, so the caller sees them
        /// reordered.
        /// </summary>
        public static ToolStripItem[] GetMenuItemsFromUICategories(
                BaseCommonOperations.UICategories categories,
                bool addNone,
                System.Drawing.SizeF scaleFactor,
                EventHandler<CategoryMenuItemClickedEventArgs> toggleCategoryClickedHandler,
                EventHandler clearCategoriesClickedHandler,
                bool showShortcuts = false)
        {
            // Compares the underlying categories, so UICategory wrappers sort in the same order as
            // the categories themselves.
            Comparison<UICategory> comparison = (q, by) => CategoryComparer.Instance.Compare(q.Category, by.Category);

            // One retry after an out-of-memory failure: the first failure compacts the large
            // object heap and collects, then the whole menu is built again from scratch; a second
            // failure is not caught and propagates.
            bool retry = true;
            while (true)
            {
                try
                {
                    var items = new List<ToolStripItem>();
                    var accountItems = new List<MoreAccountCategoriesToolStripItem>();

                    // count totals every category item built, nested ones included, and decides
                    // whether a search box is added; itemsCount numbers the other categories as
                    // they are placed.
                    int count = 0, itemsCount = 0;
                    bool separated = false;
                    if (categories.CheckedCategories.Count > 0)
                    {
                        categories.CheckedCategories.Sort(comparison);
                        foreach (UICategory category in categories.CheckedCategories)
                        {
                            items.Add(CreateCategoryMenuItem(category.Category, category.CheckState, toggleCategoryClickedHandler, scaleFactor, showShortcuts));
                            count++;
                        }
                        separated = true;
                    }

                    if (categories.ManagerAccountsCategories.Count > 0)
                    {
                        if (separated)
                        {
                            items.Add(new ToolStripSeparator());
                        }

                        // Each account with categories becomes one drop-down item named after the
                        // account and holding its categories; these drop-downs are also gathered
                        // in accountItems so that a lone one can be marked Single at the end.
                        foreach ((IAccount account, List<UICategory> acategories) in categories.ManagerAccountsCategories)
                        {
                            var accountItem = new MoreAccountCategoriesToolStripItem(account.Configuration.GetLocalizedAccountName());
                            accountItems.Add(accountItem);

                            acategories.Sort(comparison);
                            CategoryToolStripMenuItem[] accountItemsDropDown = acategories.Select(c => CreateCategoryMenuItem(c.Category, c.CheckState, toggleCategoryClickedHandler, scaleFactor, showShortcuts)).ToArray();
                            accountItem.DropDownItems.AddRange(accountItemsDropDown);
                            count += accountItemsDropDown.Length;

                            items.Add(accountItem);
                        }

                        separated = true;
                    }

                    // Other categories show inline up to nine; if there are more than ten, the
                    // tenth and all after it move into a single show-more drop-down. For example,
                    // 15 others give 9 inline items and a drop-down of 6, while exactly 10 all
                    // stay inline because the tenth is not followed by more.
                    if (categories.OtherCategories.Count > 0)
                    {
                        categories.OtherCategories.Sort(comparison);

                        if (separated)
                        {
                            items.Add(new ToolStripSeparator());
                        }

                        foreach (UICategory category in categories.OtherCategories)
                        {
                            itemsCount++;
                            if (itemsCount == 10 && itemsCount < categories.OtherCategories.Count)
                            {
                                var moreItem = new MoreAccountCategoriesToolStripItem(Controls_base.ShowMore);
                                accountItems.Add(moreItem);

                                var firstItem = CreateCategoryMenuItem(category.Category, category.CheckState, toggleCategoryClickedHandler, scaleFactor, showShortcuts);
                                firstItem.Other = true;

                                List<ToolStripMenuItem> itemsDropDown = new()
                                {
                                    firstItem
                                };

                                // Starts at itemsCount, the index just after the tenth category,
                                // because the tenth was already added as firstItem.
                                for (int i = itemsCount; i < categories.OtherCategories.Count; i++)
                                {
                                    UICategory otherCategory = categories.OtherCategories[i];
                                    var otherItem = CreateCategoryMenuItem(otherCategory.Category, otherCategory.CheckState, toggleCategoryClickedHandler, scaleFactor, showShortcuts);
                                    otherItem.Other = true;
                                    itemsDropDown.Add(otherItem);
                                }
                                moreItem.DropDownItems.AddRange(itemsDropDown.ToArray());
                                count += itemsDropDown.Count;

                                items.Add(moreItem);

                                // Every remaining other category now sits in the drop-down, so the
                                // loop ends.
                                break;
                            }
                            else
                            {
                                var categoryItem = CreateCategoryMenuItem(category.Category, category.CheckState, toggleCategoryClickedHandler, scaleFactor, showShortcuts);
                                // Other marks items from this section; the search filter counts
                                // the visible ones among them.
                                categoryItem.Other = true;
                                items.Add(categoryItem);
                                count++;
                            }
                        }
                        separated = true;
                    }
                    // Global categories form the last section.
                    if (categories.GlobalCategories.Count > 0)
                    {
                        categories.OtherCategories.Sort(comparison);
                        if (separated)
                        {
                            items.Add(new ToolStripSeparator());
                        }
                        foreach (UICategory category in categories.GlobalCategories)
                        {
                            items.Add(CreateCategoryMenuItem(category.Category, category.CheckState, toggleCategoryClickedHandler, scaleFactor, showShortcuts));
                            count++;
                        }
                    }

                    // With eight or more category items in total the search box is put first; it
                    // is given this same list, so it filters these items.
                    if (count >= 8)
                    {
                        var searchTBox = CreateCategorySearchMenuItem(items, toggleCategoryClickedHandler, scaleFactor, showShortcuts);
                        items.Insert(0, searchTBox);
                    }

                    // The clear entry goes at the very end, after its own separator when anything
                    // precedes it, so an otherwise empty menu holds just that entry.
                    if (addNone)
                    {
                        var none = new ClearCategoriesToolStripItem(ToolStripControls_base.SelectNone);
                        if (clearCategoriesClickedHandler != null)
                        {
                            none.Click += clearCategoriesClickedHandler;
                        }

                        if (items.Count > 0)
                        {
                            items.Add(new ClearCategoriesToolStripSeparator());
                        }

                        items.Add(none);
                    }

                    // A lone drop-down, whether an account group or the show-more group, is marked
                    // Single; the search filter then lifts its matches up into the top level.
                    if (accountItems.Count == 1)
                    {
                        accountItems[0].Single = true;
                    }

                    return items.ToArray();
                }
                catch (OutOfMemoryException) when (retry)
                {
                    retry = false;

                    GCSettings.LargeObjectHeapCompactionMode = GCLargeObjectHeapCompactionMode.CompactOnce;
                    GC.Collect();
                }
            }
        }

        /// <summary>
        /// Search box that filters by showing and hiding the given items. Typing runs Filter on the
        /// trimmed text; an empty text matches every name, so clearing the box makes all category
        /// items visible again.
        /// </summary>
        public static ToolStripSearchTextBox CreateCategorySearchMenuItemOriginal(
            IList items,
            EventHandler<CategoryMenuItemClickedEventArgs> toggleCategoryClickedHandler,
            SizeF scaleFactor,
            bool showShortcut)
        {
            var searchTBox = new ToolStripSearchTextBox
            {
                SearchText = SearchInTags + "\u200C"
            };

            searchTBox.TextChanged += (sender, args) =>
            {
                if (sender is ToolStripTextBox tbox)
                {
                    // The top level requests no items, so nothing there is lifted out; the result
                    // is not needed.
                    _ = Filter(items, tbox.Text.Trim(), requested: 0);
                }
            };

            return searchTBox;

            (bool found, List<CategoryToolStripMenuItem> removed) Filter(IList items, string filter, int requested)
            {
                var removed = new List<CategoryToolStripMenuItem>(requested);
                bool found = false;
                // other counts the visible matches from the other section so far; prevIsSeparator
                // tracks whether the last visible entry was a separator.
                int other = 0;
                bool prevIsSeparator = false;

                if (items.Count > 0)
                {
                    ((ToolStripItem)items[0]).GetCurrentParent()?.SuspendLayout();

                    for (int j = 0; j < items.Count; j++)
                    {
                        switch (items[j])
                        {
                            case CategoryToolStripMenuItem item:
                            {
                                // Items whose tag is not a CategoryItem are left untouched and
                                // never count as found.
                                if (item.Tag is CategoryItem category)
                                {
                                    item.Available = category.DisplayName.Contains(filter, StringComparison.CurrentCultureIgnoreCase);

                                    if (!item.Available)
                                        continue;

                                    // Matches beyond the requested number stay visible; for
                                    // example, with requested 3 the first three matches are moved
                                    // into removed and hidden here.
                                    if (removed.Count < requested)
                                    {
                                        removed.Add(item);

                                        item.Available = false;
                                        continue;
                                    }
                                    else
                                    {
                                        found = true;

                                        if (item.Other)
                                            other++;

                                        prevIsSeparator = false;
                                    }
                                }
                            }
                            break;

                            case MoreAccountCategoriesToolStripItem accountItem:
                            {
                                // Only a Single drop-down with a non-empty filter lends matches to
                                // the top level, enough to bring the visible other items up to
                                // ten: with 3 other matches above it, 7 are requested. Otherwise 0
                                // are requested and nothing is lifted.
                                int desiredMoreOtherItems = accountItem.Single && !string.IsNullOrEmpty(filter) && other < 10
                                                          ? 10 - other
                                                          : 0;

                                (bool accountFound, List<CategoryToolStripMenuItem> accountRemoved) = Filter(accountItem.DropDownItems, filter, desiredMoreOtherItems);

                                // The lifted matches become temporary items placed right before
                                // the drop-down in its owner.
                                if (accountItem.Single)
                                {
                                    var owner = accountItem.GetCurrentParent();
                                    if (owner != null)
                                    {
                                        int index = owner.Items.IndexOf(accountItem);

                                        if (index >= 0)
                                        {
                                            // Clears temporary results from the previous
                                            // keystroke, looking back at most ten entries and
                                            // stopping at the first entry that is not one; index
                                            // steps down with i, so it ends at the start of the
                                            // run of temporary items.
                                            for (int i = index - 1; i >= 0 && i >= index - 10; index--, i--)
                                            {
                                                if (owner.Items[i] is not CategoryToolStripMenuItem tempItem || !tempItem.TempSearchResult)
                                                    break;

                                                tempItem.Dispose();
                                            }

                                            // Inserting from the last removed item to the first at
                                            // the same index keeps their original order: removed =
                                            // [A, B] inserts B, then A before it.
                                            for (int i = accountRemoved.Count - 1; i >= 0; i--)
                                            {
                                                CategoryToolStripMenuItem linkedItem = accountRemoved[i];

                                                CategoryItem _category = (CategoryItem)linkedItem.Tag.EnsureNotNull();

                                                CategoryToolStripMenuItem item = null!;

                                                // The copy reports clicks to the caller's handler,
                                                // then mirrors the new state and image onto the
                                                // hidden original so both agree when the filter is
                                                // cleared.
                                                item = CreateCategoryMenuItem(_category, linkedItem.CheckState, (s, e) =>
                                                {
                                                    toggleCategoryClickedHandler(s, e);

                                                    if (e != null)
                                                    {
                                                        CategoryMenuItemClickedEventArgs args = e;

                                                        if (linkedItem.CheckState != args.NewCheckState)
                                                        {
                                                            SetCategoryMenuItemImage(linkedItem, _category, (UCheckState)args.NewCheckState, scaleFactor);
                                                            linkedItem.CheckState = args.NewCheckState;
                                                        }
                                                    }
                                                }, scaleFactor, showShortcut);
                                                item.TempSearchResult = true;

                                                owner.Items.Insert(index, item);
                                                prevIsSeparator = false;
                                            }
                                        }
                                    }
                                }

                                // The drop-down stays visible only while a match remains inside
                                // it; matches lifted out do not count, so a drop-down whose
                                // matches were all lifted is hidden.
                                if (accountFound)
                                {
                                    found = true;

                                    accountItem.Available = true;
                                    prevIsSeparator = false;
                                }
                                else
                                {
                                    accountItem.Available = false;
                                }
                            }
                            break;

                            case ToolStripSeparator separator:
                            {
                                // Two separators with no visible entry between them collapse to
                                // one, since hidden category items do not reset prevIsSeparator.
                                if (prevIsSeparator)
                                {
                                    separator.Available = false;
                                }
                                else
                                {
                                    separator.Available = true;
                                    prevIsSeparator = true;
                                }
                            }
                            break;
                        }
                    }

                    ((ToolStripItem)items[0]).GetCurrentParent()?.ResumeLayout();
                }

                return (found, removed);
            }
        }

        /// <summary>
        /// Collects the categories of the given menu items that are checked or indeterminate; items
        /// nested in drop-downs and items whose tag is not a CategoryItem are not returned.
        /// </summary>
        public static CategoryItem[] GetCheckedCategories(ToolStripItemCollection menuItems)
        {
            return menuItems
                        .OfType<ToolStripMenuItem>()
                        .Where(i =>
                        {
                            CheckState checkState = i.CheckState;
                            return checkState == CheckState.Checked || checkState == CheckState.Indeterminate;
                        })
                        .Select(i => i.Tag)
                        .OfType<CategoryItem>()
                        .ToArray();
        }

        /// <summary>
        /// Chooses the search behaviour by platform: the variant with pre-allocated slots on macOS,
        /// and elsewhere the one that hides and lifts items directly. Both take the same list of
        /// menu items.
        /// </summary>
        public static ToolStripSearchTextBox CreateCategorySearchMenuItem(
            IList items,
            EventHandler<CategoryMenuItemClickedEventArgs> toggleCategoryClickedHandler,
            SizeF scaleFactor,
            bool showShortcut)
        {
            bool useTemplates = RuntimeInformation.IsOSPlatform(OSPlatform.OSX);

            if (!useTemplates)
            {
                return CreateCategorySearchMenuItemOriginal(items, toggleCategoryClickedHandler, scaleFactor, showShortcut);
            }
            else
            {
                return CreateCategorySearchMenuItemWithPreAllocatedSlots(items, toggleCategoryClickedHandler, scaleFactor, showShortcut);
            }
        }

        private static ToolStripSearchTextBox CreateCategorySearchMenuItemWithPreAllocatedSlots(
            IList items,
            EventHandler<CategoryMenuItemClickedEventArgs> toggleCategoryClickedHandler,
            SizeF scaleFactor,
            bool showShortcut)
        {
            var searchTBox = new ToolStripSearchTextBox
            {
                SearchText = SearchInTags + "\u200C"
            };

            // Lifted results come from one drop-down: the only one if there is just one, otherwise
            // the first marked Single; with none, sourceItems is empty.
            MoreAccountCategoriesToolStripItem[] accountCategoriesToolStripItems = items.OfType<MoreAccountCategoriesToolStripItem>().ToArray();

            MoreAccountCategoriesToolStripItem? accountCategoriesToolStripItem = accountCategoriesToolStripItems.Length == 1 ? accountCategoriesToolStripItems[0] : accountCategoriesToolStripItems.FirstOrDefault(item => item.Single);

            // A sole drop-down is marked Single here as well, matching what the menu builder does.
            if (accountCategoriesToolStripItems.Length == 1)
            {
                accountCategoriesToolStripItem.Single = true;
            }

            CategoryToolStripMenuItem[] sourceItems = accountCategoriesToolStripItem?.DropDownItems.OfType<CategoryToolStripMenuItem>().ToArray() ?? Array.Empty<CategoryToolStripMenuItem>();

            // createItemSlot makes an empty slot with no category and no image, whose clicks go to
            // OnItemChecked; updateItemSlot fills a slot from a source item.
            var filter = new CategoryMenuFilterWithPreAllocatedSlots(
                            items,
                            searchTBox,
                            createItemSlot: () => CreateCategoryMenuItem(null, CheckState.Unchecked, OnItemChecked, scaleFactor, showShortcut),
                            updateItemSlot: (slot, source) =>
                            {
                                CategoryItem category = (CategoryItem)source.Tag!;

                                // A throwaway item is built just to produce the text, tooltip and
                                // images for this category; its values are copied to the slot and
                                // the item is then disposed.
                                var item = CreateCategoryMenuItem(category, source.CheckState, null, scaleFactor, showShortcut);

                                ImageList? previousImages = slot.HasImageList ? slot.ImageList : null;
                                ImageList? currentImages = item.HasImageList ? item.ImageList : null;

                                slot.Text = item.Text;
                                slot.ToolTipText = item.ToolTipText;
                                slot.Tag = category;
                                slot.Other = source.Other;
                                slot.CheckState = source.CheckState;
                                slot.ImageList = currentImages;
                                slot.CanUseImageAsTemplate = item.CanUseImageAsTemplate;
                                slot.AllowImageInvert = item.AllowImageInvert;
                                // The native image is refreshed from the new image list before the
                                // slot's previous list is disposed.
                                slot.RefreshNativeImage();

                                previousImages?.Dispose();

                                item.Dispose();
                            });

            // Filtering runs on the inner control's text; text equal to the placeholder is
            // skipped, so showing the placeholder does not filter.
            searchTBox.Control.TextChanged += (sender, args) =>
            {
                if (sender is Control c)
                {
                    string filterText = c.Text;

                    if (filterText != searchTBox.SearchText)
                    {
                        filter.Apply(filterText);
                    }
                }
            };

            ToolStripDropDown? attachedDropDown = null;

            // Keeps exactly one Closed subscription, on whatever drop-down now owns the box, so
            // the filter is restored each time that menu closes.
            searchTBox.OwnerChanged += (sender, e) =>
            {
                if (attachedDropDown != null)
                {
                    attachedDropDown.Closed -= AttachedDropDown_Closed;
                }

                attachedDropDown = searchTBox.Owner as ToolStripDropDown;

                if (attachedDropDown != null)
                {
                    attachedDropDown.Closed += AttachedDropDown_Closed;
                }
            };

            // On disposal the subscription is dropped and the filter discards its slots.
            searchTBox.Disposed += (sender, e) =>
            {
                if (attachedDropDown != null)
                {
                    attachedDropDown.Closed -= AttachedDropDown_Closed;
                }

                filter.Discard();
            };

            return searchTBox;

            void AttachedDropDown_Closed(object? sender, ToolStripDropDownClosedEventArgs e)
            {
                filter.Restore();
            }

            // A click on a slot goes to the caller's handler first; then the source item holding
            // the same category object takes the new state, so the two agree once the filter is
            // restored.
            void OnItemChecked(object? sender, CategoryMenuItemClickedEventArgs args)
            {
                if (sender is CategoryToolStripMenuItem item && item.Tag is CategoryItem category)
                {
                    toggleCategoryClickedHandler(sender, args);

                    CategoryToolStripMenuItem? sourceItem = sourceItems.FirstOrDefault(item => item.Tag == category);

                    if (sourceItem != null && sourceItem.CheckState != args.NewCheckState)
                    {
                        UpdateCategoryMenuItemState(sourceItem, args.NewCheckState, scaleFactor);
                    }
                }
            }
        }

        /// <summary>
        /// Redraws the image only when the tag is a CategoryItem, but always sets the check state.
        /// </summary>
        private static void UpdateCategoryMenuItemState(CategoryToolStripMenuItem item, CheckState checkState, SizeF scaleFactor)
        {
            if (item.Tag is CategoryItem category)
            {
                SetCategoryMenuItemImage(item, category, (UCheckState)checkState, scaleFactor);
            }

            item.CheckState = checkState;
        }

        /// <summary>
        /// Builds the check box image list for a menu item. An image is made when the category has
        /// a colour, on macOS, or when the state is partial; in any other case the item has no
        /// image.
        /// </summary>
        private static void SetCategoryMenuItemImage(CategoryToolStripMenuItem item, CategoryItem category, UCheckState checkState, SizeF scaleFactor)
        {
            bool useTemplates = RuntimeInformation.IsOSPlatform(OSPlatform.OSX);

            bool hasColor = category.TryGetDrawingColor(out Color color);

            ImageList? previousImages = item.HasImageList ? item.ImageList : null;

            if (hasColor || useTemplates || checkState == UCheckState.Partial)
            {
                if (!hasColor)
                {
                    // Without a colour, macOS draws in black for a template image, while other
                    // platforms use the theme's menu text colour.
                    color = useTemplates ? Color.Black : Common.UI.Themes.ThemeManager.Instance.ActiveTheme.MenuColors.MenuItemTextColor;
                }

                var images = new ImageList();

                Size size = ScaleUtils.Scale(scaleFactor, ColorPreset.ColorPresetSize);

                // The background is drawn only for coloured categories.
                images.AddImageCustomSize(GetCheckBoxImage(color, size, checkState, withBackground: hasColor), size);

                if (useTemplates)
                {
                    // macOS also gets a double-size image alongside the normal one.
                    images.AddImageCustomSize(GetCheckBoxImage(color, U.Mul(size, 2), checkState, withBackground: hasColor), U.Mul(size, 2));
                }

                item.ImageList = images;
            }
            else
            {
                item.ImageList = null;
            }

            // The image serves as a template only on macOS for an uncoloured category.
            item.CanUseImageAsTemplate = useTemplates && !hasColor;
            item.AllowImageInvert = false;

            item.RefreshNativeImage();

            // The old list is disposed only after the native image has been refreshed from the new
            // one.
            previousImages?.Dispose();
        }
        #endregion
    }
}
