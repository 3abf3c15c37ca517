/*
 * Extends the MAUI reorderable items adapter on Android so that templated items get
 * CustomTemplatedItemViewHolder holders with CustomItemContentView cells, and adds select-all
 * support. Private members of the base classes are reached by reflection: the view-type template
 * map, the base click handler, the holders' Clicked delegate field and the item views' cached
 * pixel size. Bound selectable holders are tracked in _currentViewHolders, added on bind and
 * removed on recycle. SelectAll, DeselectAll and ResetCachedSizes act on those holders only. In a
 * CollectionViewEx's select-all mode, clicks toggle the item and record exclusions instead of
 * using the base selection logic.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Handlers.Items;
using Microsoft.Maui.Graphics;
using RenriVel.Mobile.Collections.GroupedCollection;
using System.Reflection;
using RenriVel.Mobile.UI;
using RenriVel.Mobile.UI.Views;

namespace RenriVel.Mobile.Droid.Handlers.CollectionView
{
#nullable enable
    internal class CustomReorderableItemsViewAdapter : ReorderableItemsViewAdapter<ReorderableItemsView, IGroupableItemsViewSource>
    {
        /// <summary>
        /// View type that OnCreateViewHolder maps to a holder using ItemsView.ItemTemplate; it also
        /// counts as a templated item when select-all decides which holders to mark.
        /// </summary>
        private const int ItemContentTemplateId = 42;

        /// <summary>
        /// The private _pixelSize field of ItemContentView. ResetCachedSizes sets it to null before
        /// requesting layout.
        /// </summary>
        private static FieldInfo sizeProp = typeof(ItemContentView).GetField("_pixelSize", BindingFlags.NonPublic | BindingFlags.Instance);

        /// <summary>
        /// Size measured from the first item under MeasureFirstItem and passed to later binds; null
        /// until a bind reports one or after ResetCachedSizes.
        /// </summary>
        Size? _size;

        readonly GroupableItemsView groupableItemsView;

        public bool ReturnRealItemsCount { get; set; }

        /// <summary>
        /// When grouped, with ReturnRealItemsCount set and a source implementing
        /// IGroupedCollectionWithCount, reports the collection's own ItemsCount instead of the base
        /// adapter's count.
        /// </summary>
        public override int ItemCount
        {
            get
            {
                if (groupableItemsView.IsGrouped &&
                        ReturnRealItemsCount &&
                        groupableItemsView.ItemsSource is IGroupedCollectionWithCount collection)
                    return collection.ItemsCount;
                return base.ItemCount;
            }
        }
        /// <summary>
        /// Base adapter's map from view type to DataTemplate. The null-forgiving operator assumes
        /// the private field exists in the referenced MAUI build.
        /// </summary>
        private FieldInfo viewTypeDataTemplates = 
            typeof(ItemsViewAdapter<ReorderableItemsView, IGroupableItemsViewSource>)
                .GetField("_viewTypeDataTemplates", BindingFlags.NonPublic | BindingFlags.Instance)!;

        private MethodInfo baseSelectableClicked =
            typeof(SelectableItemsViewAdapter<ReorderableItemsView, IGroupableItemsViewSource>)
                .GetMethod("SelectableClicked", BindingFlags.NonPublic | BindingFlags.Instance)!;

        private EventInfo clickedEvent =
            typeof(SelectableViewHolder)
                .GetEvent("Clicked")!;

        /// <summary>
        /// Backing delegate field of the holders' Clicked event, read to find every handler
        /// currently attached.
        /// </summary>
        private FieldInfo clickedEventFI =
            typeof(SelectableViewHolder)
                .GetEvent("Clicked").DeclaringType
                .GetField("Clicked", BindingFlags.NonPublic | BindingFlags.Instance)!;

        List<SelectableViewHolder> _currentViewHolders = new List<SelectableViewHolder>();

        public CustomReorderableItemsViewAdapter(ReorderableItemsView groupableItemsView, Func<Microsoft.Maui.Controls.View, Context, ItemContentView>? createView = null) : base(groupableItemsView, createView)
        {
            this.groupableItemsView = groupableItemsView;
        }

        protected override IGroupableItemsViewSource CreateItemsSource()
        {
            return ItemsSourceFactory.Create(ItemsView, this);
        }

        protected override void BindTemplatedItemViewHolder(TemplatedItemViewHolder templatedItemViewHolder, object context)
        {
            // Clearing a context equal to the new one makes the Bind below assign it afresh rather
            // than set an unchanged value.
            if (templatedItemViewHolder.View != null &&
                templatedItemViewHolder.View.BindingContext == context)
            {
                templatedItemViewHolder.View.BindingContext = null;
            }

            if (templatedItemViewHolder is CustomTemplatedItemViewHolder)
            {
                if (ItemsView.ItemSizingStrategy == ItemSizingStrategy.MeasureFirstItem)
                {
                    // Gives the holder the cached size and a callback that stores the size it
                    // measures, so the first measured item sets the size for the rest.
                    templatedItemViewHolder.Bind(context, ItemsView, (s) =>
                    {
                        _size = s;
                    }, _size);
                }
                else
                {
                    templatedItemViewHolder.Bind(context, ItemsView, null);
                }
                return;
            }

            base.BindTemplatedItemViewHolder(templatedItemViewHolder, context);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            RecyclerView.ViewHolder rViewHolder;

            // A view type found in the base template map gets a holder built with that specific
            // template; the later checks apply only when it is absent.
            if ((viewTypeDataTemplates.GetValue(this) as Dictionary<int, DataTemplate>)?.TryGetValue(viewType, out var dataTemplate) ?? false)
                rViewHolder = new CustomTemplatedItemViewHolder(new CustomItemContentView(parent.Context), ItemsView, dataTemplate!);
            else if (viewType == ItemContentTemplateId)
                rViewHolder = new CustomTemplatedItemViewHolder(new CustomItemContentView(parent.Context), ItemsView);
            else
                rViewHolder = base.OnCreateViewHolder(parent, viewType);

            return rViewHolder;
        }

        public void SelectAll()
        {
            setViewHolderSelected(true);
        }

        public void DeselectAll()
        {
            setViewHolderSelected(false);
        }

        internal void ResetCachedSizes()
        {
            _size = null;

            // Each tracked view is sent back to layout with its cached pixel size dropped.
            for (int i = 0; i < _currentViewHolders.Count; i++)
            {
                var itemView = _currentViewHolders[i].ItemView;
                sizeProp.SetValue(itemView, null);
                itemView.RequestLayout();
            }
        }

        private void setViewHolderSelected(bool sel)
        {
            var holderDataTemplates = viewTypeDataTemplates.GetValue(this) as Dictionary<int, DataTemplate>;

            for (int i = 0; i < _currentViewHolders.Count; i++)
            {
                // Only holders whose view type is the shared template id or a mapped template are
                // changed; the template map is dereferenced without a null check.
                if (_currentViewHolders[i].ItemViewType == ItemContentTemplateId ||
                    holderDataTemplates.ContainsKey(_currentViewHolders[i].ItemViewType))
                {
                    _currentViewHolders[i].IsSelected = sel;
                }
            }

            if (ItemsView is CollectionViewEx collectionViewEx)
                collectionViewEx.RaiseSelectionChanged();
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // The view is flagged as being recycled only while the base binding runs and is
            // unflagged at the end of this method.
            if (holder is TemplatedItemViewHolder templated && templated.View != null)
                templated.View.SetIsBeingRecycled(true);

            base.OnBindViewHolder(holder, position);

            if (holder is SelectableViewHolder vh)
            {
                if (clickedEvent != null)
                {
                    // unsubscribe if is previously subscribed
                    if (clickedEventFI.GetValue(vh) is Delegate vDelegate)
                        foreach (var del in vDelegate.GetInvocationList())
                            clickedEvent.RemoveEventHandler(vh, del);
                }

                vh.Clicked += SelectableClicked;

                _currentViewHolders.Add(vh);
                var holderDataTemplates = viewTypeDataTemplates.GetValue(this) as Dictionary<int, DataTemplate>;

                // If the viewholder is being created while in SelectAll mode we should apply proper selection to the new handler
                if (ItemsView is CollectionViewEx cex && cex.IsInSelectAllMode)
                {
                    // A holder bound during select-all mode starts selected, matching the holders
                    // that SelectAll already marked.
                    if (holder.ItemViewType == ItemContentTemplateId ||
                       holderDataTemplates.ContainsKey(holder.ItemViewType))
                        vh.IsSelected = true;
                }
            }

            if (holder is TemplatedItemViewHolder templated2 && templated2.View != null)
                templated2.View.SetIsBeingRecycled(false);
        }

        public override void OnViewRecycled(Java.Lang.Object holder)
        {
            if (holder is TemplatedItemViewHolder templated && templated.View != null)
                templated.View.SetIsBeingRecycled(true);

            base.OnViewRecycled(holder);

            if (holder is SelectableViewHolder vh)
            {
                // Recycling drops the holder from tracking and detaches it, and clears its
                // selection so reuse starts unselected.
                _currentViewHolders.Remove(vh);
                vh.Clicked -= SelectableClicked;
                vh.IsSelected = false;
            }

            if (holder is TemplatedItemViewHolder templated2 && templated2.View != null)
                templated2.View.SetIsBeingRecycled(false);
        }

        private void SelectableClicked(object? sender, int adapterPosition)
        {
            if (ItemsView is CollectionViewEx collectionView && collectionView.IsInSelectAllMode)
            {
                if (sender is TemplatedItemViewHolder templated)
                {
                    var holder = (sender as SelectableViewHolder)!;
                    holder.IsSelected = !holder.IsSelected;

                    // Toggles membership of the item's BindingContext. For example, the first
                    // click in select-all mode deselects the item and adds it to the list; a
                    // second click reselects it and removes it.
                    if (collectionView.UnselectedItemsInSelectAllMode.Contains(templated.View.BindingContext))
                        collectionView.UnselectedItemsInSelectAllMode.Remove(templated.View.BindingContext);
                    else
                        collectionView.UnselectedItemsInSelectAllMode.Add(templated.View.BindingContext);

                    collectionView.RaiseSelectionChanged();
                    return;
                }
            }

            // Outside select-all mode, or when the sender is not templated, the base class's
            // private click handler runs through reflection.
            baseSelectableClicked?.Invoke(this, new object?[] { sender, adapterPosition });
        }
    }
}
