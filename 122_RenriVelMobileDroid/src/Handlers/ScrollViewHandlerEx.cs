/*
 * Builds the platform scroll view with a Material theme and card style. When the shared view is a
 * ScrollViewEx with ScrollToFocusedView off, it reports the direct child instead of the focused
 * descendant.
 */
using Android.Content;
using Android.Util;
using Microsoft.Maui;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;
using RenriVel.Mobile.UI.Views;

namespace RenriVel.Mobile.Droid.Handlers;

public class ScrollViewHandlerEx : Microsoft.Maui.Handlers.ScrollViewHandler
{
    protected override MauiScrollView CreatePlatformView()
    {
        // ClipToOutline clips content to the view's outline, and FillViewport stretches short
        // content to the full viewport height.
        return new CustomScrollView(
            new Android.Views.ContextThemeWrapper(MauiContext.Context, Resource.Style.Base_Theme_MaterialComponents_DayNight), null,
			Resource.Attribute.materialCardViewStyle, VirtualView)
        { 
            ClipToOutline = true,
            FillViewport = true
        };
    }

    private class CustomScrollView : MauiScrollView
    {
        private readonly IScrollView scrollViewElement;

        public CustomScrollView(Context context, IAttributeSet attrs, int defStyleAttr, IScrollView scrollView)
            : base(context, attrs, defStyleAttr)
        {
            scrollViewElement = scrollView;
        }

        /// <summary>
        /// Passing child as the focused view makes the base class scroll relative to the direct
        /// child rather than to the deeper focused view.
        /// </summary>
        public override void RequestChildFocus(Android.Views.View child, Android.Views.View focused)
        {
            if (scrollViewElement is ScrollViewEx scrollViewEx &&
                !scrollViewEx.ScrollToFocusedView)
            {
                base.RequestChildFocus(child, child);
            }
            else
            {
                base.RequestChildFocus(child, focused);
            }
        }
    }
}
