/*
 * Applies theme-dependent system bar styling to an Android window, and logs the contents of an
 * intent. SetNavigationAndStatusBarColors sets icon contrast from the requested theme. It takes
 * bar colors from the current page when that page implements IPageWithStatusAndNavigationBarColor,
 * and otherwise from theme colors. When no app is passed, it uses fixed resource colors instead.
 * The Window overloads wrap the platform setters in API-level checks.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using AndroidX.Core.View;
using RenriVel.Mobile.UI.Navigation;
using RenriVel.Mobile.Utils;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Platform;

namespace RenriVel.Mobile.Droid
{
    internal static class ActivityExtension
    {
        /// <summary>
        /// The app argument only chooses between theme-driven colors and resource colors; the page
        /// itself is read from the static App.MainPage.
        /// </summary>
        public static void SetNavigationAndStatusBarColors(
            this Microsoft.Maui.Controls.Application app,
            AppTheme requestTheme,
            Window window,
            Android.Content.Res.Resources resources)
        {
            // Insets controller appearance flags are set only from API 23 (M); navigation-bar icon
            // contrast also needs API 26 (O).
            if (OperatingSystem.IsAndroidVersionAtLeast((int)BuildVersionCodes.M))
            {
                var controller = WindowCompat.GetInsetsController(window, window.DecorView);

                if (controller is not null)
                {
                    // A light appearance means dark icons, used for every theme except Dark,
                    // including Unspecified.
                    controller.AppearanceLightStatusBars = requestTheme != AppTheme.Dark;

                    if (OperatingSystem.IsAndroidVersionAtLeast((int)BuildVersionCodes.O))
                    {
                        controller.AppearanceLightNavigationBars = requestTheme != AppTheme.Dark;

                        if (app is not null)
                        {
                            // A page can supply its own navigation bar color; any other page gets
                            // the theme's bottom bar background.
                            if (App.MainPage?.Navigation.GetCurrentPage() is IPageWithStatusAndNavigationBarColor page)
                                window.SetBottomBarColor(page.BottomBarColor.ToPlatform());
                            else
                                window.SetBottomBarColor(UIUtils.GetColor(ThemeColors.BottomBarBackground).ToPlatform());
                        }
                        else
                        {
                            // Without an app, the color comes from a compiled resource id, read
                            // with no theme applied.
                            window.SetBottomBarColor(resources.GetColor(2131099765, null));
                        }
                    }
                }
            }

            // The status bar color is set at any API level; the Window overload makes its own
            // Lollipop check.
            if (app is not null)
            {
                if (App.MainPage?.Navigation.GetCurrentPage() is IPageWithStatusAndNavigationBarColor statusBarPage)
                    window.SetStatusBarColor(statusBarPage.StatusBarColor.ToPlatform());
                else
                    window.SetStatusBarColor(UIUtils.GetColor(ThemeColors.StatusbarBackground).ToPlatform());
            }
            else
            {
                window.SetStatusBarColor(resources.GetColor(2131099766, null));
            }

            // Also paints the root view with the theme background, but only when an app is passed.
            if (app is not null && window is not null)
                window.DecorView?.SetBackgroundColor(UIUtils.GetColor(ThemeColors.Background).ToPlatform());
        }

        public static void SetBottomBarColor(this Activity activity, Android.Graphics.Color color)
        {
            SetBottomBarColor(activity.Window, color);
        }
        
        /// <summary>
        /// Below API 26 this does nothing.
        /// </summary>
        public static void SetBottomBarColor(this Window window, Android.Graphics.Color color)
        {
            if (OperatingSystem.IsAndroidVersionAtLeast((int)BuildVersionCodes.O))
            {
                window.SetNavigationBarColor(color);
            }
        }

        public static void SetStatusBarColor(this Activity activity, Android.Graphics.Color color)
        {
            activity.Window.SetStatusBarColor(color);
        }
        
        public static void SetStatusBarColor(this Window window, Android.Graphics.Color color)
        {
            if (OperatingSystem.IsAndroidVersionAtLeast((int)BuildVersionCodes.Lollipop))
            {
                window.SetStatusBarColor(color);
            }
        }

        public static void DumpIntent(this Intent? intent)
        {
            var keys = intent?.Extras?.KeySet()?.ToArray() ?? Array.Empty<string>();
            var lines = new System.Text.StringBuilder();

            lines.AppendLine($"    - Intent: '{intent}',");
            lines.AppendLine($"    - Action: '{intent?.Action}',");
            lines.AppendLine($"    - action: '{intent?.GetStringExtra("action")}',");
            lines.AppendLine($"    - Extras:{(keys.Any() ? string.Empty : " <none>")}");

            foreach (var key in keys)
            {
                // Extras whose value is null are left out.
                var value = intent?.Extras?.Get(key);

                if (value is not null)
                    lines.AppendLine($"        - {key}: '{value}'");
            }

            var message = lines.ToString();
            
            Console.WriteLine(message);
            // The same text is added to Sentry as a breadcrumb.
            Sentry.SentrySdk.AddBreadcrumb(message);
        }
    }
}
