/*
 * Swipe view handler that differs from SwipeViewHandlerEx only in creating a
 * MessageMauiSwipeViewEx, so the base's setup still applies to it.
 */
using Android.Content;
using Android.Views;
using Microsoft.Maui;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;

namespace RenriVel.Mobile.Droid.Handlers.SwipeView
{
    public class MessageSwipeViewHandler : SwipeViewHandlerEx
    {
        protected override MauiSwipeViewEx CreatePlatformViewInternal()
        {
            return new MessageMauiSwipeViewEx(Context);
        }
    }
}
