/*
 * Hosts an AndroidX Toolbar inside a custom RelativeLayout and mirrors the virtual view's
 * ToolbarItems into the toolbar's menu. On connect it sets gravity from Alignment, adds each item
 * as a menu entry with a sequential id, and subscribes to collection and item property changes;
 * disconnect unsubscribes and disposes the native views. The item-to-id map and the id counter are
 * shared by the add, remove, reset and rebuild paths, so they are cleared together whenever the
 * menu is cleared. The nested layout recomputes how many items fit when its width changes, and
 * addItems reads that count to choose Always, IfRoom or hidden.
 */
using System.Collections.Specialized;
using System.ComponentModel;
using Android.Content;
using Android.Views;
using AndroidX.AppCompat.Widget;
using RenriVel.Mobile.UI.Views;
using Microsoft.Maui.Controls.Platform;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;
using MGravityFlags = Android.Views.GravityFlags;

namespace RenriVel.Mobile.Droid.Handlers;

class PlatformToolbarHandler : ViewHandler<PlatformToolbar, Android.Widget.RelativeLayout>
{
    public static IPropertyMapper<PlatformToolbar, PlatformToolbarHandler> PropertyMapper =
        new PropertyMapper<PlatformToolbar, PlatformToolbarHandler>(ViewMapper);

    public static CommandMapper<PlatformToolbar, PlatformToolbarHandler> CommandMapper =
        new CommandMapper<PlatformToolbar, PlatformToolbarHandler>(ViewCommandMapper)
        {
        };

    /// <summary>
    /// Created in CreatePlatformView, so every method that touches it relies on the platform view
    /// already existing; set to null on disconnect, which ToolbarItems_CollectionChanged checks.
    /// </summary>
    internal AndroidX.AppCompat.Widget.Toolbar _toolbar;
    /// <summary>
    /// Maps each ToolbarItem that has a menu entry to the id it was added with; hidden items are
    /// subscribed to but never stored here.
    /// </summary>
    Dictionary<ToolbarItem, int> toolbarToMenuItems = new Dictionary<ToolbarItem, int>();
    /// <summary>
    /// Next menu item id; it only grows between resets, so removed ids are not reused.
    /// </summary>
    int id;

    public PlatformToolbarHandler() : base(PropertyMapper, CommandMapper)
    {
    }

    protected override Android.Widget.RelativeLayout CreatePlatformView()
    {
        var platformView = new RelativeLayoutEx(Context!);
        _toolbar = new AndroidX.AppCompat.Widget.Toolbar(Context!);
        // Zero padding and content insets let the menu items use the full toolbar width.
        _toolbar.SetPadding(0, 0, 0, 0);
        _toolbar.SetContentInsetsAbsolute(0, 0);
	platformView.toolbar = _toolbar;
        platformView.AddView(_toolbar);
        return platformView;
    }

    protected override void ConnectHandler(Android.Widget.RelativeLayout platformView)
    {
        base.ConnectHandler(platformView);
        // Starts from an empty map and id 0 because addItems below rebuilds the whole menu.
        toolbarToMenuItems.Clear();
        id = 0;

        // Start maps to Left and End to Right; any other alignment centres the toolbar.
        MGravityFlags gravity = VirtualView.Alignment switch
        {
            Microsoft.Maui.Controls.LayoutAlignment.Start => MGravityFlags.Left,
            Microsoft.Maui.Controls.LayoutAlignment.End => MGravityFlags.Right,
            _ => MGravityFlags.Center
        };

        platformView.SetGravity(gravity);

        addItems(VirtualView.ToolbarItems);

        VirtualView.ToolbarItems.CollectionChanged += ToolbarItems_CollectionChanged;
    }

    protected override void DisconnectHandler(Android.Widget.RelativeLayout platformView)
    {
        // Unsubscribing here stops collection or item changes from reaching the toolbar after it
        // is disposed below.
        VirtualView.ToolbarItems.CollectionChanged -= ToolbarItems_CollectionChanged;

        foreach (var item in VirtualView.ToolbarItems)
        {
            item.PropertyChanged -= Item_PropertyChanged;
        }

        base.DisconnectHandler(platformView);
        platformView.Dispose();

        _toolbar?.Dispose();
        _toolbar = null;
        toolbarToMenuItems.Clear();
    }

    private void ToolbarItems_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        // Collection events can still arrive after disconnect has nulled the toolbar.
        if (_toolbar == null)
            return;

        // A reset clears the menu without re-adding items; new items come through later Add
        // events.
        if (e.Action == NotifyCollectionChangedAction.Reset)
        {
            _toolbar.Menu.Clear();

            foreach (var item in toolbarToMenuItems.Keys)
            {
                item.PropertyChanged -= Item_PropertyChanged;
            }

            toolbarToMenuItems.Clear();
            id = 0;
        }
        else if (e.Action == NotifyCollectionChangedAction.Add)
        {
            if (e.NewItems != null)
            {
                addItems(e.NewItems.Cast<ToolbarItem>());
            }
        }
        else if (e.Action == NotifyCollectionChangedAction.Remove)
        {
            if (e.OldItems != null)
            {
                foreach (ToolbarItem item in e.OldItems)
                {
                    // Items that were hidden and never added have no entry, so there is nothing to
                    // remove.
                    if (toolbarToMenuItems.TryGetValue(item, out int itemId))
                    {
                        _toolbar.Menu.RemoveItem(itemId);
                        item.PropertyChanged -= Item_PropertyChanged;
                    }
                }
            }
        }
    }

    private void addItems(IEnumerable<ToolbarItem> items)
    {
        foreach (ToolbarItem item in items)
        {
            // Subscribing before the visibility check lets a hidden item trigger a rebuild once
            // its IsVisible changes.
            item.PropertyChanged += Item_PropertyChanged;

            if (item is ToolbarItemWithCheck itemWithChck && !itemWithChck.IsVisible)
                continue;

            var menuItem = _toolbar!.Menu!.Add(0, id, 0, item.Text);
            menuItem.SetEnabled(item.IsEnabled);

            // A count of -1 means the layout has not measured a width yet, so every item is shown
            // as Always.
            if (PlatformView is RelativeLayoutEx layoutEx && layoutEx.VisibleItemsCount >= 0)
            {
                // With VisibleItemsCount 3 and overflow off, ids 0 to 2 are Always and id 3 onward
                // is hidden; with overflow on, id 3 onward becomes IfRoom.
                if (VirtualView.ShowOverflow || id < layoutEx.VisibleItemsCount)
                {
                    menuItem.SetShowAsAction(id < layoutEx.VisibleItemsCount
                            ? ShowAsAction.Always
                            : ShowAsAction.IfRoom);
                }
                else
                {
                    menuItem.SetVisible(false);
                }
            }
            else
            {
                menuItem.SetShowAsAction(ShowAsAction.Always);
            }

            menuItem.SetOnMenuItemClickListener(new MenuItemClickListener(item, this));
            ToolbarExtensions.UpdateMenuItemIcon(MauiContext!, menuItem, item, VirtualView.IconColor);
            // The map is written after the icon is set, so a property change can only find items
            // that are fully set up.
            toolbarToMenuItems[item] = id;

            id++;
        }

        // After adding, it looks for the first ActionMenuView child and widens the horizontal
        // padding of its item views to 18 pixels, keeping their vertical padding.
        for (int i = 0; i < _toolbar.ChildCount; i++)
        {
            if (_toolbar.GetChildAt(i) is ActionMenuView actionMenuView)
            {
                for (int j = 0; j < actionMenuView.ChildCount; j++)
                {
                    var view = actionMenuView.GetChildAt(j);

                    view?.SetPadding(18, view.PaddingTop, 18, view.PaddingBottom);
                }

                break;
            }
        }
    }

    void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Icon and tint changes update the single menu item in place; a visibility change needs a
        // full rebuild because ids and Always or IfRoom choices depend on position.
        if (e.PropertyName == nameof(ToolbarItem.IconImageSource) || 
            e.PropertyName == nameof(ToolbarItemWithCheck.AllowTint))
        {
            if (sender is ToolbarItem item && toolbarToMenuItems.TryGetValue(item, out int id))
            {
                var menuItem = _toolbar.Menu?.GetItem(id);

                if (menuItem != null)
                {
                    ToolbarExtensions.UpdateMenuItemIcon(MauiContext!, menuItem, item, VirtualView.IconColor);
                }
            }
        }
        else if (e.PropertyName == ToolbarItemWithCheck.IsVisibleProperty.PropertyName)
        {
            UpdateToolbarItems();
        }
    }
    
    void UpdateToolbarItems()
    {
        // Menu, map and counter are reset together so the new ids start at 0 and match the map
        // again.
        _toolbar.Menu.Clear();
        toolbarToMenuItems.Clear();
        id = 0;

        addItems(VirtualView.ToolbarItems);
    }

    public override Size GetDesiredSize(double widthConstraint, double heightConstraint)
    {
        var desiredSize = base.GetDesiredSize(widthConstraint, heightConstraint);
        // A positive width grows by one, for example 120 becomes 121; a zero width stays zero.
        return new Size(desiredSize.Width > 0 ? desiredSize.Width + 1 : desiredSize.Width, desiredSize.Height);
    }

    /// <summary>
    /// Remembers the toolbar it hosts and, on width changes, works out how many menu items fit and
    /// updates their visibility.
    /// </summary>
    class RelativeLayoutEx : Android.Widget.RelativeLayout
    {
        public AndroidX.AppCompat.Widget.Toolbar toolbar
        {
            get;
            set;
        }

        public int VisibleItemsCount => visibleItemsCount;

        /// <summary>
        /// Stays at -1 until a width change finds an ActionMenuView with measurable item padding.
        /// </summary>
        int visibleItemsCount = -1;

        public RelativeLayoutEx(Context context) : base(context)
        {

        }

        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);

            // Height-only changes keep the previous count.
            if (toolbar == null || oldw == w)
                return;

            visibleItemsCount = -1;

            for (int i = 0; i < toolbar.ChildCount; i++)
            {
                if (toolbar.GetChildAt(i) is ActionMenuView actionMenuView)
                {
                    // Both stay -1 when the ActionMenuView has no children or its first child is
                    // not a TextView.
                    int itemCompoundPadding = -1;
                    int itemMinWidth = -1;

                    if (actionMenuView.ChildCount > 0)
                    {
                        if (actionMenuView.GetChildAt(0) is Android.Widget.TextView itemView)
                        {
                            itemCompoundPadding = itemView.CompoundPaddingLeft + itemView.CompoundPaddingRight;
                            itemMinWidth = itemView.MinWidth;
                        }
                    }

                    bool showOverflow = (Parent as PlatformToolbarHandler)?.VirtualView?.ShowOverflow ?? false;

                    if (Parent is PlatformToolbarHandler platformToolBarHandler && 
                        platformToolBarHandler.VirtualView is PlatformToolbar platformToolbar)
                    {
                        // Spacing is compound padding minus min width, clamped at zero: padding 40
                        // with min width 48 gives 0.
                        platformToolbar.ItemSpacing = Math.Max(0, itemCompoundPadding - itemMinWidth);
                    }

                    // A padding of 0 or -1 cannot divide the width, so the count stays at -1.
                    if (itemCompoundPadding <= 0)
                    {
                        break;
                    }

                    // Each item is assumed to take its compound padding in width: 400 pixels with
                    // padding 100 gives 4.
                    visibleItemsCount = Width / itemCompoundPadding;

                    // With 6 menu items, 4 fitting and overflow on, the count drops to 3 to leave
                    // room for the overflow button.
                    if (visibleItemsCount < toolbar.Menu.Size() & showOverflow)
                        visibleItemsCount--; // -1 for overflow button

                    // Reapplies the same Always, IfRoom or hidden rule as addItems, here by menu
                    // position rather than id.
                    for (int j = 0; j < toolbar.Menu.Size(); j++)
                    {
                        var menuItem = toolbar.Menu.GetItem(j);

                        if (menuItem != null)
                        {
                            if (j < visibleItemsCount)
                            {
                                menuItem.SetShowAsAction(ShowAsAction.Always);
                                menuItem.SetVisible(true);
                            }
                            else
                            {
                                if (showOverflow)
                                {
                                    menuItem.SetShowAsAction(ShowAsAction.IfRoom);
                                    menuItem.SetVisible(true);
                                }
                                else
                                {
                                    menuItem.SetVisible(false);
                                }
                            }
                        }
                    }

                    // Only the first ActionMenuView is measured.
                    break;
                }
            }
        }
    }
}
