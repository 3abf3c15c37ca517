/*
 * Routes touch interception for a carousel that shows a mail detail. When the current detail's web
 * view uses the custom web view handler, that handler decides whether the carousel intercepts the
 * touch. Otherwise the base carousel handler decides.
 */
using Android.Widget;
using AndroidX.Core.View;
using AndroidX.RecyclerView.Widget;
using RenriVel.Mobile.UI.Views;
using RenriVel.Mobile.UI.Views.CarouselDetailView;
using Microsoft.Maui.Handlers;
using RecyclerView = AndroidX.RecyclerView.Widget.RecyclerView;


namespace RenriVel.Mobile.Droid.Handlers;

internal class CarouselViewWithMailDetailHandler : Handlers.CarouselView.CarouselViewExHandler
{

    protected override bool OnBeforeInterceptTouchEvent(Android.Views.MotionEvent ev)
    {
        if (VirtualView is CarouselViewWithMailDetail carouselViewWithMailDetail &&
            carouselViewWithMailDetail.CurrentDetailView is MailDetailView detail &&
            detail.WebView.Handler is CustomWebViewHandler handler)
        {
            return handler.ShouldInterceptTouchEvent(ev);
        }

        return base.OnBeforeInterceptTouchEvent(ev);
    }

}
