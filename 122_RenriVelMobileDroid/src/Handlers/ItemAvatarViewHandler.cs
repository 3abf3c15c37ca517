/*
 * Border handler whose native view is a hardware-layered ContentViewGroup that intercepts touches.
 * On a Down event it finds the nearest MessageMauiSwipeViewEx ancestor and sets its
 * IgnoreTouchUpEvent. The flag is cleared only when the hosting page is an IMultiSelectPage in
 * multi-select mode. Down is consumed, so the avatar's children never receive the gesture. Every
 * other action is passed through.
 */
using System;

using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Animation;
using Android.Widget;

using AndroidX.Core.View;

using Microsoft.Maui.Graphics.Platform;

using RenriVel.Mobile.Droid.Handlers.SwipeView;
using RenriVel.Mobile.UI;
using RenriVel.Mobile.UI.Pages.ListDetail;
using RenriVel.Mobile.UI.Pages.MailsPage;
using RenriVel.Mobile.UI.Pages.MailPage;
using RenriVel.Mobile.UI.Views;

#nullable enable

namespace RenriVel.Mobile.Droid.Handlers;

public class ItemAvatarViewHandler : Microsoft.Maui.Handlers.BorderHandler
{
    protected override Microsoft.Maui.Platform.ContentViewGroup CreatePlatformView()
    {
        if (VirtualView is null)
            throw new InvalidOperationException($"VirtualView must be set to create a {nameof(Microsoft.Maui.Platform.ContentViewGroup)}");

        AvatarContentViewGroup avatarContentView = new AvatarContentViewGroup(Context!)
        {
            CrossPlatformLayout = VirtualView,
        };

        // Renders the avatar into a hardware layer.
        avatarContentView.SetLayerType(LayerType.Hardware,  null);

        return avatarContentView;
    }

    private class AvatarContentViewGroup : Microsoft.Maui.Platform.ContentViewGroup
    {
        public ItemAvatarViewHandler AvatarViewHandler { get; set; } = null!;

        public AvatarContentViewGroup(Context context) 
            : base(context)
        {
        }

        public AvatarContentViewGroup(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) 
            : base(javaReference, transfer)
        {

        }

        public override bool OnInterceptTouchEvent(MotionEvent? ev)
        {
            if (ev?.Action == MotionEventActions.Down)
            {
                // Called only on Down, so the swipe view's flag is set before the matching Up
                // arrives.
                if (GetParentOfType<MessageMauiSwipeViewEx>(this) is MessageMauiSwipeViewEx messageMauiSwipe)
                {
                    // Any page that is not an IMultiSelectPage leaves the flag true, just as a
                    // multi-select page outside multi-select mode does.
                    messageMauiSwipe.IgnoreTouchUpEvent = (CrossPlatformLayout as Microsoft.Maui.Controls.VisualElement)?.GetParentPage() is IMultiSelectPage multiSelectPage
                        ? !multiSelectPage.MultiSelectMode
                        : true;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// The walk starts at the given view itself, not at its parent, and stops at the first
        /// match. It returns null once the chain runs past the root.
        /// </summary>
        internal static T? GetParentOfType<T>(Android.Views.IViewParent? view) where T : class
        {
            while (view is not null)
            {
                if (view is T result)
                    return result;

                view = view.Parent;
            }

            return null;
        }
    }
}
