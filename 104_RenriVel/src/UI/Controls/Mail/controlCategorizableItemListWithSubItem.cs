using System.Collections.Generic;
using System.Linq;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Storage.Application;

namespace RenriVel.UI.Controls
{
    /// <summary>
    /// Categorizable item list whose rows can open a list of sub-items (a conversation's
    /// messages) under them. The current, selected and active items come as pairs of the row's
    /// item and the sub-item chosen under it (null when none is).
    /// </summary>
    /// <typeparam name="TItem">Type of the rows' items.</typeparam>
    /// <typeparam name="TSubItem">Type of the sub-items.</typeparam>
    public class controlCategorizableItemListWithSubItem<TItem, TSubItem> : controlCategorizableItemList<TItem>
        where TItem : class, ICategorizableItem, new()
        where TSubItem : class
    {
        /// <summary>The grid showing the sub-items of the expanded row, once one has opened.</summary>
        private ControlDataGrid? subItemsDataGrid;

        protected controlCategorizableItemListWithSubItem() : base()
        {
        }

        protected override void controlDataGrid_NeedMasterDetailDataSource(object sender, DataGridNeedMasterDetailDataSourceEventArgs e)
        {
            subItemsDataGrid = e.MasterDetailDataGrid;
            base.controlDataGrid_NeedMasterDetailDataSource(sender, e);
        }

        /// <summary>The sub-items chosen under <paramref name="item"/>: only the expanded row has any.</summary>
        private IEnumerable<TSubItem> GetSelectedSubItems(TItem item, bool focusedOnly)
        {
            if (subItemsDataGrid == null || !ReferenceEquals(DataGrid.SubItemsExpandedItem, item))
                return Enumerable.Empty<TSubItem>();

            if (focusedOnly || !subItemsDataGrid.IsFocusedItemSelected)
                return subItemsDataGrid.FocusedItem is TSubItem focused ? new[] { focused } : Enumerable.Empty<TSubItem>();

            return subItemsDataGrid.SelectedItems.OfType<TSubItem>();
        }

        /// <summary>The focused row's item with the sub-item focused under it.</summary>
        public new (TItem, TSubItem?) CurrentItem
        {
            get
            {
                var item = base.CurrentItem;
                return (item, item == null ? null : GetSelectedSubItems(item, true).FirstOrDefault());
            }
        }

        /// <summary>
        /// The selected rows' items; a row with sub-items chosen under it comes once for each
        /// of them.
        /// </summary>
        public new IEnumerable<(TItem, TSubItem?)> SelectedItems
        {
            get
            {
                foreach (var item in base.SelectedItems)
                {
                    bool any = false;
                    foreach (var subItem in GetSelectedSubItems(item, false))
                    {
                        any = true;
                        yield return (item, subItem);
                    }

                    if (!any)
                        yield return (item, null);
                }
            }
        }

        /// <summary>The selection, or the focused item alone when it lies outside the selection.</summary>
        public new IEnumerable<(TItem, TSubItem?)> ActiveItems
        {
            get
            {
                if (IsFocusedItemSelected)
                {
                    foreach (var pair in SelectedItems)
                        yield return pair;
                }
                else if (base.CurrentItem != null)
                    yield return CurrentItem;
            }
        }
    }
}
