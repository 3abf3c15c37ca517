/*
 * Android side of a popup-menu effect. On attach it finds the matching shared PopupEffect, listens
 * for popup requests from that effect's parent, and listens for intents accepted by the latest
 * main activity. Each request closes any open menu and shows a new one through PopupMenuHelper,
 * which sends item selection and dismissal back to the parent PopupMenu. A new intent closes the
 * open menu. Detach removes both handlers.
 */
using System;
using System.Linq;
using RenriVel.Mobile.UI.Effects;
using RenriVel.Mobile.UI.Views;
using RenriVel.Mobile.Droid.Effects.Helpers;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Platform;

namespace RenriVel.Mobile.Droid.Effects
{
    public class PopupEffect : PlatformEffect
    {
        /// <summary>
        /// Menu currently shown, kept so it can be dismissed or disposed later.
        /// </summary>
        private AndroidX.AppCompat.Widget.PopupMenu? toggleMenu;
        private UI.Effects.PopupEffect? effect;

        protected override void OnAttached()
        {
            effect = Element
                .Effects
                .FirstOrDefault(e => e is UI.Effects.PopupEffect) as UI.Effects.PopupEffect;

            if (effect != null)
            {
                effect.Parent.OnPopupRequest += OnPopupRequest;
            }

            if (LatestActivityLifecycleCallbacks.LatestActivity is MainActivity activity)
            {
                activity.IntentListener.Accepted += NewIntentAccepted;
            }
        }

        private async void OnPopupRequest(Element v, Microsoft.Maui.Graphics.Point position)
        {
            // Close the previous menu first, so each effect has at most one open menu.
            toggleMenu?.Dismiss();

            // Nothing is shown if the parent is not a PopupMenu, has no items, or the requesting
            // element has no handler.
            if (effect?.Parent is PopupMenu popupMenu && popupMenu.ItemsSource != null && v.Handler is not null)
            {
                toggleMenu = await PopupMenuHelper.ShowPopupMenu(
                        v.Handler?.MauiContext,
                        Control,
                        v,
                        position,
                        popupMenu.ItemsSource,
                        popupMenu.ShowIcons,
                        (menuItem) => popupMenu.InvokeItemSelected(menuItem),
                        () =>
                        {
                            popupMenu.InvokeDismissed();
                        },
                        popupMenu.ImageTint);
            }
        }

        private void NewIntentAccepted(object? sender, EventArgs a)
        {
            // A plain ActionMain intent leaves the menu open. Any other intent, or a sender that
            // is not an Intent, closes it.
            if (!((Java.Lang.Object?)toggleMenu).IsDisposed() && (sender is not Android.Content.Intent args || args.Action != Android.Content.Intent.ActionMain))
            {
                toggleMenu?.Dismiss();
            }
        }

        protected override void OnDetached()
        {
            if (effect != null)
            {
                effect.Parent.OnPopupRequest -= OnPopupRequest;

                ((Java.Lang.Object?)toggleMenu)?.Dispose();
                toggleMenu = null;
            }

            if (LatestActivityLifecycleCallbacks.LatestActivity is MainActivity activity)
            {
                activity.IntentListener.Accepted -= NewIntentAccepted;
            }
        }
    }
}
