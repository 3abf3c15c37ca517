/*
 * Keeps toolbar item changes on a ContentPage flowing to a re-notification while this handler is
 * connected. ConnectHandler subscribes to the toolbar collection's CollectionChanged and to each
 * item's PropertyChanged. The collection handler keeps the per-item subscriptions in step as items
 * are added or removed, and DisconnectHandler removes both kinds. When a ToolbarItemWithCheck
 * reports a change to its visibility, tint, checked state or tint permission,
 * FireEnabledPropertyChange is called on that item. The casts require ToolbarItems to be an
 * ObservableCollection<ToolbarItem>; any other type throws InvalidCastException.
 */
using Android.Views;
using Google.Android.Material.AppBar;
using Microsoft.Maui.Handlers;
using AndroidX.AppCompat.Graphics.Drawable;
using Microsoft.Maui.Controls.Handlers.Compatibility;
using Android.OS;
using Microsoft.Maui.Platform;
using RenriVel.Mobile.UI.Pages;
using RenriVel.Mobile.UI.Views;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace RenriVel.Mobile.Droid.Handlers
{
    /// <summary>
    /// Represents a custom page handler.
    /// </summary>
    internal class PageHandlerEx : PageHandler
    {
        /// <inheritdoc />
        protected override void ConnectHandler(ContentViewGroup platformView)
        {
            base.ConnectHandler(platformView);
            // Pages other than ContentPage get no toolbar subscriptions, and the same check in
            // DisconnectHandler leaves nothing to remove for them.
            if (VirtualView is not ContentPage cp) return;

            ((ObservableCollection<ToolbarItem>)cp.ToolbarItems).CollectionChanged += ToolbarItems_CollectionChanged;

            // Items that are already present never raise CollectionChanged, so they must be
            // subscribed here directly.
            foreach (var item in cp.ToolbarItems)
            {
                item.PropertyChanged += ToolbarItem_PropertyChanged;
            }
        }

        /// <inheritdoc />
        protected override void DisconnectHandler(ContentViewGroup platformView)
        {
            base.DisconnectHandler(platformView);
            if (VirtualView is not ContentPage cp) return;

            ((ObservableCollection<ToolbarItem>)cp.ToolbarItems).CollectionChanged -= ToolbarItems_CollectionChanged;

            // This mirrors the connect step, so the items no longer hold a reference to this
            // handler after disconnect.
            foreach (var item in cp.ToolbarItems)
            {
                item.PropertyChanged -= ToolbarItem_PropertyChanged;
            }
        }

        /// <summary>
        /// Event handler for <see cref="PropertyChangedEventArgs"/> for the <see cref="ToolbarItemWithCheck"/>
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The event parameters</param>
        private void ToolbarItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only these four properties trigger the call. Senders that are not
            // ToolbarItemWithCheck fall through the as-cast and are ignored.
            if (e.PropertyName == ToolbarItemWithCheck.IsVisibleProperty.PropertyName
                || e.PropertyName == ToolbarItemWithCheck.ImageTintProperty.PropertyName
                || e.PropertyName == ToolbarItemWithCheck.IsCheckedProperty.PropertyName
                || e.PropertyName == ToolbarItemWithCheck.AllowTintProperty.PropertyName)
                (sender as ToolbarItemWithCheck)?.FireEnabledPropertyChange();
        }

        /// <summary>
        /// Event handler for the <see cref="NotifyCollectionChangedEventArgs"/>, to (un-)-subscribe to the <see cref="ToolbarItem.PropertyChanged"/> event
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The event parameters</param>
        private void ToolbarItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // A replace action supplies both lists. Old items are unsubscribed before new ones are
            // subscribed, so an item that appears in both ends up with exactly one subscription.
            if (e.OldItems != null)
                foreach (ToolbarItem oldItem in e.OldItems)
                    oldItem.PropertyChanged -= ToolbarItem_PropertyChanged;

            if (e.NewItems != null)
                foreach (ToolbarItem newItem in e.NewItems)
                    newItem.PropertyChanged += ToolbarItem_PropertyChanged;
        }
    }

}
