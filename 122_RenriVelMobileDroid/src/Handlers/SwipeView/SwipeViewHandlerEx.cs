/*
 * Handler that creates the project's MauiSwipeViewEx in place of the stock Android swipe view: it
 * sets the view's cross-platform layout to the virtual view and hands that view to SetElement
 * before returning it.
 */
using Android.Content;
using Android.Views;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;

namespace RenriVel.Mobile.Droid.Handlers.SwipeView
{
    public class SwipeViewHandlerEx : global::Microsoft.Maui.Handlers.SwipeViewHandler
    {
        protected override MauiSwipeView CreatePlatformView()
        {
            var platformView = CreatePlatformViewInternal();
            platformView.CrossPlatformLayout = VirtualView;

            platformView.SetElement(VirtualView);
            return platformView;
        }

        /// <summary>
        /// Subclasses override this to supply a derived view; MessageSwipeViewHandler does.
        /// </summary>
        protected virtual MauiSwipeViewEx CreatePlatformViewInternal()
        {
            return new MauiSwipeViewEx(Context);
        }
    }
}
