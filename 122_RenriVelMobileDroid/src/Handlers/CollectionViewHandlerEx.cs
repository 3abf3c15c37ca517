/*
 * Android collection view handler that plugs in a custom reorderable adapter. It relays
 * select-all, deselect-all and forced-relayout requests from a CollectionViewEx to that adapter.
 * Subscriptions are made after the base connect and removed after the base disconnect, so a view
 * that has been disconnected no longer drives the adapter. Each relay acts only when the
 * recycler's current adapter is the custom type, and does nothing otherwise.
 */
using Android.App;
using AndroidX.RecyclerView.Widget;
using Microsoft.Maui.Controls.Handlers.Items;
using RenriVel.Mobile.Droid.Handlers.CollectionView;
using Microsoft.Maui.Controls;
using RenriVel.Mobile.UI.Cells;
using RenriVel.Mobile.UI.Views;

namespace RenriVel.Mobile.Droid.Handlers;

internal class CollectionViewHandlerEx : CollectionViewHandler
{
    /// <summary>
    /// Recycler view variant whose adapter swap first detaches the current adapter and empties the
    /// recycled view pool, so view holders built for the old adapter are not reused by the new one.
    /// </summary>
    class MauiRecyclerViewEx : MauiRecyclerView<ReorderableItemsView, GroupableItemsViewAdapter<ReorderableItemsView, IGroupableItemsViewSource>, IGroupableItemsViewSource>
    {
        public MauiRecyclerViewEx(Android.Content.Context context, Func<IItemsLayout> getItemsLayout, Func<GroupableItemsViewAdapter<ReorderableItemsView, IGroupableItemsViewSource>> getAdapter) : base(context, getItemsLayout, getAdapter)
        {
        }

        public override void SwapAdapter(RecyclerView.Adapter? adapter, bool removeAndRecycleExistingViews)
        {
            SetAdapter(null);
            GetRecycledViewPool().Clear();
            base.SwapAdapter(adapter, removeAndRecycleExistingViews);
        }
    }

    protected override ReorderableItemsViewAdapter<ReorderableItemsView, IGroupableItemsViewSource> CreateAdapter()
    {
        // The relays below test for this adapter type, so returning any other type would make them
        // do nothing.
        return new CustomReorderableItemsViewAdapter(VirtualView);
    }

    protected override void ConnectHandler(RecyclerView platformView)
    {
        base.ConnectHandler(platformView);

        if (VirtualView is CollectionViewEx cv)
        {
            cv.SelectAllNeeded += Cv_SelectAllNeeded;
            cv.DeselectAllNeeded += Cv_DeselectAllNeeded;
            cv.ForceRelayoutNeeded += Cv_ForceRelayoutNeeded;
        }
    }

    protected override void DisconnectHandler(RecyclerView platformView)
    {
        base.DisconnectHandler(platformView);

        if (VirtualView is CollectionViewEx cv)
        {
            detachHandlers(cv);
        }
    }

    private void detachHandlers(CollectionViewEx cv)
    {
        cv.SelectAllNeeded -= Cv_SelectAllNeeded;
        cv.DeselectAllNeeded -= Cv_DeselectAllNeeded;
        cv.ForceRelayoutNeeded -= Cv_ForceRelayoutNeeded;
    }

    private void Cv_ForceRelayoutNeeded(object? sender, EventArgs e)
    {
        if (PlatformView.GetAdapter() is CustomReorderableItemsViewAdapter c)
        {
            c.ResetCachedSizes();
        }
    }

    private void Cv_DeselectAllNeeded(object? sender, EventArgs e)
    {
        if (PlatformView.GetAdapter() is CustomReorderableItemsViewAdapter c)
        {
            c.DeselectAll();
        }
    }

    /// <summary>
    /// The sender is cast to CollectionViewEx and switched into select-all mode before the adapter
    /// marks its items.
    /// </summary>
    private void Cv_SelectAllNeeded(object? sender, EventArgs e)
    {
        ((CollectionViewEx)sender).EnterSelectAllMode();

        if (PlatformView.GetAdapter() is CustomReorderableItemsViewAdapter c)
        {
            c.SelectAll();
        }
    }
}
