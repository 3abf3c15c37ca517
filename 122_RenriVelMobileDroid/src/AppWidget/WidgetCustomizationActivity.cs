/*
 * Runs as the configuration screen Android opens for a folder app widget, whether the widget is
 * new or being reconfigured. CreatePage reads the widget id from the launching intent and loads
 * that widget's stored folder and options to prefill a MAUI folder picker. The picker's callback
 * either saves the choice and refreshes the widget, or cancels. In both cases the activity returns
 * the widget id to the launcher and finishes. OnCreate and OnConfigurationChanged both reset a
 * cached display density inside ContextExtensions through reflection, so that density is read
 * again for the current configuration.
 */
using Android.App;
using Android.Appwidget;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using RenriVel.Mobile.Services;
using RenriVel.Mobile.UI.Pages;
using RenriVel.Mobile.UI.Settings;
using RenriVel.Storage.Application;
using Microsoft.Extensions.Logging;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Platform;
using System.Reflection;

namespace RenriVel.Mobile.Droid.AppWidget;

/// <summary>
/// Not exported and single-instance, so only the app's own widget host flow can start it. The
/// listed configuration changes are handled in OnConfigurationChanged instead of recreating the
/// activity and losing the picker state.
/// </summary>
[Activity(
    Theme = "@style/MainTheme.Splash", Name = "com.zaltavik.renrivel.WidgetCustomizationActivity", MainLauncher = false,
    LaunchMode = LaunchMode.SingleInstance, Icon = "@mipmap/ic_launcher", RoundIcon = "@mipmap/ic_launcher_round",
    ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.UiMode | ConfigChanges.ScreenLayout |
                           ConfigChanges.SmallestScreenSize | ConfigChanges.Density | ConfigChanges.Keyboard |
                           ConfigChanges.KeyboardHidden | ConfigChanges.FontScale,
    Exported = false)]
[IntentFilter([AppWidgetManager.ActionAppwidgetConfigure])]
public class WidgetCustomizationActivity : MauiAppCompatActivity
{
    // Orientation of last config, used to fire custom OrientationChanged event
    private Orientation lastOrientation;

    /// <summary>
    /// The density reset, theme, and dialog setup all come before base.OnCreate, so MAUI content
    /// created by the base call already sees them.
    /// </summary>
    protected override void OnCreate(Bundle? savedInstanceState)
    {
        // clear cached display density
        typeof(ContextExtensions)
            .GetField("s_displayDensity", BindingFlags.Static | BindingFlags.NonPublic)
            ?.SetValue(null, float.MinValue);

        Intent.DumpIntent();

        // can't find a better way how to keep theme from manifest
        SetTheme(Resource.Style.MainTheme_Splash);

        CustomUserDialogsImpl.Init(this);

        base.OnCreate(savedInstanceState);

        // Without a running MAUI Application the activity stays open, but the navigation and
        // status bar colors are not applied.
        if (Microsoft.Maui.Controls.Application.Current is not { } app)
        {
            return;
        }

        // The bar colors follow the app's requested light or dark theme, applied to this
        // activity's window.
        app.SetNavigationAndStatusBarColors(
            Microsoft.Maui.Controls.Application.Current.RequestedTheme,
            Window,
            Resources);
    }
    
    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    public override void OnConfigurationChanged(Configuration newConfig)
    {
        // fonts: clear cached display density
        typeof(ContextExtensions)
            .GetField("s_displayDensity", BindingFlags.Static | BindingFlags.NonPublic)
            ?.SetValue(null, float.MinValue);

        Services.DeviceDisplayService.OnConfigurationChanged(newConfig);

        // lastOrientation starts at the enum default, so the first change that reports portrait or
        // landscape always raises the event.
        if (newConfig.Orientation != lastOrientation)
        {
            // orientation changed
            lastOrientation = newConfig.Orientation;
            // Any orientation other than Landscape, including square or undefined, is reported as
            // Portrait.
            var eventArgs = new OrientationChangedEventArgs(
                newConfig.Orientation == Orientation.Landscape
                    ? DeviceOrientation.Landscape
                    : DeviceOrientation.Portrait);
            App.Instance.OnOrientationChanged(eventArgs);
        }

        // App.OnConfigurationChanged runs after the base handler, so it sees configuration the
        // activity has already applied.
        base.OnConfigurationChanged(newConfig);
        App.OnConfigurationChanged();
    }

    public Page CreatePage()
    {
        // The id comes from the launching intent; if the extra is missing, 0 is used.
        int widgetId = Intent!.GetIntExtra("appWidgetId", 0);
        AppWidgetManager? manager = AppWidgetManager.GetInstance(global::Android.App.Application.Context);
        manager.GetAppWidgetInfo(widgetId);

        Action<string>? logger = AppWidgetLogger.GetLogger();
        logger?.Invoke($"{nameof(WidgetCustomizationActivity)}.{nameof(OnCreate)}(widgetId: {widgetId})");

        using ISharedPreferences? preferences = global::Android.App.Application.Context.GetFolderWidgetPreferences(widgetId);
        // A folder is found only if this widget was configured before and that folder still
        // resolves; otherwise existingFolder stays null and the picker starts empty.
        if (preferences.TryGetFolder(out Folder? existingFolder))
        {
            logger?.Invoke($"{nameof(WidgetCustomizationActivity)}.{nameof(OnCreate)}(widgetId: {widgetId}) " +
                $"reconfiguration of existing widget for folder {existingFolder.DisplayPath}");
        }

        // The stored options fall back to app-wide settings for any key never written, so a
        // first-time widget starts from the message list defaults.
        var configPage = new SelectFolderAppWidgetPage(preferences.GetFolderWidgetOptions(), existingFolder, p =>
        {
            // PutExtra adds the widget id to the activity's own intent and returns it, and that
            // intent is sent back as the result.
            var resultIntent = Intent.PutExtra("appWidgetId", widgetId);
            Bundle options2;

            // Only a completed folder-and-options tuple counts as success; a null result or any
            // other value takes the cancel path.
            if (p.Result?.Result is (Folder folder, FolderWidgetOptions options))
            {
                logger?.Invoke($"{nameof(WidgetCustomizationActivity)}.{nameof(OnCreate)}(widgetId: {widgetId}) " +
                    $"configured, folder = {folder.DisplayPath}, options = {options}");

                // successful configuration => save preferences and request widget update
                options2 = manager.GetAppWidgetOptions(widgetId) ?? new Bundle();

                using ISharedPreferences? preferences = global::Android.App.Application.Context.GetFolderWidgetPreferences(widgetId);
                using ISharedPreferencesEditor? editor = preferences.Edit();
                // Clearing first removes keys from the previous configuration. For example, an
                // account folder's AccountConfigurationUID would otherwise outrank a newly chosen
                // tag folder when TryGetFolder reads the file.
                editor!.Clear();

                editor.SetFolder(folder);
                editor.SetFolderWidgetOptions(options);

                // Commit writes synchronously, so the stored folder is on disk before the widget
                // is redrawn below.
                editor.Commit();
            }
            else
            {
                // cancelled
                SetResult(Result.Canceled, resultIntent);
                FinishAndRemoveTask();
                return;
            }

            // Updating the widget options with the Reconfigured flag lets the provider see that
            // this widget was just reconfigured.
            options2.PutBoolean("Reconfigured", true);
            manager.UpdateAppWidgetOptions(widgetId, options2);
            FolderAppWidgetProvider.UpdateWidget(global::Android.App.Application.Context, manager, widgetId);
            manager.NotifyAppWidgetViewDataChanged(widgetId, Resource.Id.lvMails);
            // The result carries the widget id with Ok, which is what the launcher expects before
            // it places the widget.
            SetResult(Result.Ok, resultIntent);
            FinishAndRemoveTask();
        });

        // Closing the page without a result counts as a cancel only when it is the root of its
        // navigation stack. With more pages stacked, Disappearing can also fire when another page
        // is pushed over the picker.
        configPage.Disappearing += (sender, _) =>
        {
            if (sender is SelectFolderAppWidgetPage p && p.Result == null)
            {
                if (p.Navigation.NavigationStack.Count <= 1)
                {
                    var resultIntent = Intent!.PutExtra("appWidgetId", widgetId);
                    SetResult(Result.Canceled, resultIntent);
                    FinishAndRemoveTask();
                    return;
                }
            }
        };

        return configPage;
    }
}
