/*
 * Android flyout page handler that swaps the flyout behavior mapping for its own drawer lock
 * logic. It also animates the flyout's width out to the display width and back. Private members of
 * FlyoutViewHandler (the flyout view field, LayoutViews and UpdateFlyoutBehavior) are reached
 * through reflection. Expand records the flyout's current width before animating, and collapse
 * animates back to that recorded width, so collapse needs a prior expand to have a meaningful
 * target. Both animations are skipped in split mode.
 */
using System.Reflection;
using Android.Animation;
using Android.App;
using Android.Graphics;
using Android.Views.Animations;
using AndroidX.Core.View;
using AndroidX.DrawerLayout.Widget;
using RenriVel.Mobile.UI.Pages;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Handlers;

namespace RenriVel.Mobile.Droid.Handlers
{
    class CustomFlyoutPageHandler : FlyoutViewHandler
    {
        /// <summary>
        /// Width in pixels written by the most recent animation frame.
        /// </summary>
        private int currentAnimatedWidth;
        /// <summary>
        /// Flyout width captured at the start of the latest expand, used as the collapse target; it
        /// stays 0 until an expand runs.
        /// </summary>
        private double originalwidth = 0;
        public CustomFlyoutPageHandler()
        {
            // Routes FlyoutBehavior changes through MapFlyoutBehavior instead of the base mapping.
            Mapper.ReplaceMapping<IFlyoutView, CustomFlyoutPageHandler>(nameof(IFlyoutView.FlyoutBehavior), MapFlyoutBehavior);
        }

        protected override void ConnectHandler(Android.Views.View platformView)
        {
            base.ConnectHandler(platformView);

            if (VirtualView is CustomFlyoutPage page)
            {
                page.ExpandFlyoutNeeded += Page_ExpandFlyoutNeeded;
                page.CollapseFlyoutNeeded += Page_CollapseFlyoutNeeded;
            }

            App.OrientationChanged += App_OrientationChanged;
        }

        protected override void DisconnectHandler(Android.Views.View platformView)
        {
            base.DisconnectHandler(platformView);

            if (VirtualView is CustomFlyoutPage page)
            {
                page.ExpandFlyoutNeeded -= Page_ExpandFlyoutNeeded;
                page.CollapseFlyoutNeeded -= Page_CollapseFlyoutNeeded;
            }

            App.OrientationChanged -= App_OrientationChanged;
        }

        public static void MapFlyoutBehavior(IFlyoutViewHandler handler, IFlyoutView flyoutView)
        {
            // Handlers of other types still get the base private UpdateFlyoutBehavior, invoked
            // through reflection.
            if (handler is CustomFlyoutPageHandler h)
            {
                h.UpdateFlyoutBehavior();
            }
            else
            {
                //This doesn't do much in Maui currently. But if that ever changes it will work for handlers we didn't replace
                updateFlyoutMethodInfo.Invoke(handler, new object[] { });
            }
        }

        DrawerLayout DrawerLayout => (DrawerLayout)PlatformView;

        static FieldInfo flyoutViewInfo =
             typeof(FlyoutViewHandler).GetField("_flyoutView", BindingFlags.Instance | BindingFlags.NonPublic);

        static MethodInfo layoutViewsMethodInfo =
                typeof(FlyoutViewHandler).GetMethod("LayoutViews", BindingFlags.NonPublic | BindingFlags.Instance);

        static MethodInfo updateFlyoutMethodInfo =
                typeof(FlyoutViewHandler).GetMethod("UpdateFlyoutBehavior", BindingFlags.Instance | BindingFlags.NonPublic);

        void UpdateFlyoutBehavior()
        {
            var flyoutBehavior = VirtualView.FlyoutBehavior;

            var flyoutView = flyoutViewInfo.GetValue(this) as Android.Views.View;

            switch (flyoutBehavior)
            {
                case FlyoutBehavior.Locked:
                case FlyoutBehavior.Disabled:
                    {

                        // The drawer is closed without animation only when the flyout is currently
                        // its child. The closed lock then holds it shut for both Locked and
                        // Disabled.
                        if (flyoutView.Parent == DrawerLayout)
                            DrawerLayout.CloseDrawer(flyoutView, false);

                        DrawerLayout.SetDrawerLockMode(DrawerLayout.LockModeLockedClosed);
                    }
                    break;
                case FlyoutBehavior.Flyout:
                    {
                        // In Flyout mode the drawer can be swiped open only when gestures are
                        // enabled on the page.
                        DrawerLayout.SetDrawerLockMode(VirtualView.IsGestureEnabled ? DrawerLayout.LockModeUnlocked : DrawerLayout.LockModeLockedClosed);
                    }
                    break;
            }

            // The base layout pass runs after the lock mode is set. If the flyout then sits
            // outside the drawer, its elevation is cleared.
            layoutViewsMethodInfo.Invoke(this, new object[] { });

            if (flyoutView.Parent != DrawerLayout)
                ViewCompat.SetElevation(flyoutView, 0);
        }

        private void App_OrientationChanged(object? sender, OrientationChangedEventArgs e)
        {
            if (VirtualView is CustomFlyoutPage fp && fp is IFlyoutPageController fpc)
            {
                // After an orientation change the page is allowed to change its presented state
                // again.
                fpc.CanChangeIsPresented = true;
            }
        }

        private void Page_CollapseFlyoutNeeded(object? sender, EventArgs e)
        {
            if (sender is CustomFlyoutPage flyoutPage && !((IFlyoutPageController)flyoutPage).ShouldShowSplitMode)
            {
                RunAnimation(flyoutPage, originalwidth, () => { });
            }
        }

        private void Page_ExpandFlyoutNeeded(object? sender, EventArgs e)
        {
            if (sender is not CustomFlyoutPage flyoutPage)
                return;

            int displayWidth;

            // The display width in pixels is the expand target. API 30 and later read the default
            // display size from the activity's window manager, and earlier versions read the
            // platform view's display metrics.
            if (OperatingSystem.IsAndroidVersionAtLeast(30))
            {
                var dp = new Android.Graphics.Point();
                ((Activity)Context).WindowManager?.DefaultDisplay.GetSize(dp);
                displayWidth = dp.X;
            }
            else
            {
                var metrics = new Android.Util.DisplayMetrics();
                PlatformView.Display.GetMetrics(metrics);
                displayWidth = metrics.WidthPixels;
            }

            originalwidth = getFlyoutWidth();

            if (!((IFlyoutPageController)flyoutPage).ShouldShowSplitMode)
            {
                RunAnimation(flyoutPage, displayWidth, () =>
                {
                    flyoutPage.OnExpandedOrCollapsed();
                });
            }
        }

        double getFlyoutWidth()
        {
            return (flyoutViewInfo.GetValue(this) as Android.Views.View)!.Width;
        }

        private void RunAnimation(CustomFlyoutPage flyoutPage, double targetWidth, Action end)
        {
            // Example: a 320-pixel flyout expanding on a 1080-pixel display goes from 320 to 1080
            // over 500 ms, slowing near the end, and its layout width is set and relaid out on
            // every frame.
            ValueAnimator anim = ValueAnimator.OfInt((int)getFlyoutWidth(), (int)targetWidth);
            anim.SetDuration(500);
            anim.SetInterpolator(new DecelerateInterpolator());
            anim.Update += (s, updea) =>
            {
                currentAnimatedWidth = (int)updea.Animation!.AnimatedValue!;
                var flyoutView = flyoutViewInfo.GetValue(this) as Android.Views.View;
                flyoutView!.LayoutParameters!.Width = currentAnimatedWidth;
                flyoutView.RequestLayout();

            };
            // The end callback runs only once the animation finishes; collapse passes an empty
            // action and expand notifies the page.
            anim.AnimationEnd += (s, e) =>
            {
                end();
            };
            anim.Start();
        }
    }
}
