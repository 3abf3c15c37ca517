/*
 * Scroll listener for items views that sets the ReturnRealItemsCount flag on the custom
 * reorderable adapter only while the base scroll handling runs, then clears it again. For any
 * other adapter type, the base handling runs unchanged.
 */
using AndroidX.RecyclerView.Widget;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Handlers.Items;
using RenriVel.Mobile.Droid.Handlers.CollectionView;
using IItemsLayout = Microsoft.Maui.Controls.IItemsLayout;
using RenriVel.Mobile.UI.Views;

namespace RenriVel.Mobile.Droid.Handlers
{
    class CustomRecyclerViewScrollListener<TItemsView, TItemsViewSource> : RecyclerViewScrollListener<TItemsView, TItemsViewSource>
        where TItemsView : ItemsView
        where TItemsViewSource : IItemsViewSource
    {
        public CustomRecyclerViewScrollListener(TItemsView itemsView, ItemsViewAdapter<TItemsView, TItemsViewSource> itemsViewAdapter) : base(itemsView, itemsViewAdapter)
        {
        }

        public CustomRecyclerViewScrollListener(TItemsView itemsView, ItemsViewAdapter<TItemsView, TItemsViewSource> itemsViewAdapter, bool getCenteredItemOnXAndY) : base(itemsView, itemsViewAdapter, getCenteredItemOnXAndY)
        {
        }

        public override void OnScrolled(RecyclerView recyclerView, int dx, int dy)
        {
            if (ItemsViewAdapter is CustomReorderableItemsViewAdapter c)
            {
                // Setting the flag just before the base call and clearing it just after keeps its
                // effect limited to the base scroll logic, so other item count queries see it
                // false.
                c.ReturnRealItemsCount = true;

                base.OnScrolled(recyclerView, dx, dy);

                c.ReturnRealItemsCount = false;
            }
            else
            {
                base.OnScrolled(recyclerView, dx, dy);
            }
        }
    }
}
