/*
 * Hosts the Android side of the app in a single launcher activity that starts the shared app,
 * applies theme and bar colours, and keeps platform state in step with the shared app. OnCreate
 * wires static app events, badges, theme and window settings, then runs permission requests and
 * push-token setup in the background. OnNewIntent and OnResume pass incoming intents to
 * IntentListener, whether they come from mail links, shared content or .eml files. OnResume
 * registers a per-minute time-tick receiver and OnPause removes it. OnStop saves settings.
 * OnDestroy undoes the subscriptions made in OnCreate, so each activity instance adds and removes
 * its handlers once.
 */
using Android.App;
using Android.Appwidget;
using Android.Content;
using Android.Content.Res;
using Android.Content.PM;
using Acr.UserDialogs;
using Android.OS;
using Android.Runtime;
using AndroidX.Core.Util;
using Java.Lang;
using RenriVel.Abstractions.Accounts.PushManagement;
using RenriVel.Abstractions.Services;
using RenriVel.Mobile.Droid.Badges;
using RenriVel.Mobile.Services;
using RenriVel.Mobile.UI.FontSizes;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Platform;
using Console = System.Console;
using RenriVel.Mobile.Droid.Services;
using RenriVel.Mobile.Services.DateTime;
using Microsoft.Maui.Controls;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using AndroidX.Fragment.App;
using ActivityInfoFlags = Android.Content.PM.ActivityInfoFlags;
using IPlatformApplication = Microsoft.Maui.IPlatformApplication;
using Sentry;
using Android.Graphics.Drawables;
using AndroidX.Work;
using Object = Java.Lang.Object;
using Environment = System.Environment;
using RenriVel.Mobile.Droid.Notifications;
using RenriVel.Abstractions.UI.Notifications;
using Android.Graphics;
using Application = Microsoft.Maui.Controls.Application;
using Color = Android.Graphics.Color;

namespace RenriVel.Mobile.Droid
{
    // The ConfigChanges list makes Android call OnConfigurationChanged on this instance instead of
    // recreating the activity when size, orientation, UI mode, density, keyboard or font scale
    // change. SingleInstance means later launches reach OnNewIntent rather than creating a second
    // activity.
    [Activity(
        Theme = "@style/MainTheme.Splash",
        MainLauncher = true,
        Label = "zaltaVik",
        ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize | ConfigChanges.Density | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.FontScale,
        Exported = true,
        Icon = "@mipmap/ic_launcher",
        RoundIcon = "@mipmap/ic_launcher_round",
        LaunchMode = LaunchMode.SingleInstance,
        Name = "com.zaltavik.renrivel.mainlauncher",
        ResizeableActivity = true)]
    [IntentFilter([Intent.ActionView, Intent.ActionSend, Intent.ActionSendto, Intent.ActionSendMultiple], DataScheme = "mailto", Categories = [Intent.CategoryDefault, Intent.CategoryBrowsable])]
    [IntentFilter([Intent.ActionSend, Intent.ActionSendto, Intent.ActionSendMultiple,], DataMimeType = "*/*", Categories = [Intent.CategoryDefault, Intent.CategoryBrowsable])]
    [IntentFilter([Intent.ActionView], DataMimeTypes = ["message/rfc822", "application/eml"],
        DataScheme = "content", DataHost = "*", Categories = [Intent.CategoryDefault, Intent.CategoryBrowsable])]
    [IntentFilter([Intent.ActionView], DataMimeType = "*/*", DataSchemes = ["file", "content"], Categories = [Intent.CategoryDefault, Intent.CategoryBrowsable],
        DataHost = "*", DataPathPatterns = ["/.*\\\\.eml", "/.*\\\\..*\\\\.eml", "/.*\\\\..*\\\\..*\\\\.eml", "/.*\\\\..*\\\\..*\\\\..*\\\\.eml", "/.*\\\\..*\\\\..*\\\\..*\\\\..*\\\\.eml", "/.*\\\\..*\\\\..*\\\\..*\\\\..*\\\\..*\\\\.eml"])]
    [IntentFilter([Intent.ActionView], DataSchemes = ["file", "content"], DataHost="*", DataPathPatterns = ["/.*\\\\.eml", "/.*\\\\..*\\\\.eml", "/.*\\\\..*\\\\..*\\\\.eml", "/.*\\\\..*\\\\..*\\\\..*\\\\.eml", "/.*\\\\..*\\\\..*\\\\..*\\\\..*\\\\.eml", "/.*\\\\..*\\\\..*\\\\..*\\\\..*\\\\..*\\\\.eml"],
        Categories = [Intent.CategoryDefault, Intent.CategoryBrowsable])]
    [IntentFilter([AppWidgetManager.ActionAppwidgetConfigure])]
    [MetaData("android.app.shortcuts", Resource = "@xml/shortcuts")]
    public class MainActivity : MauiAppCompatActivity
    {
        // Records which lifecycle callback ran last; Uninitialized holds until OnCreate runs.
        private enum AndroidApplicationLifecycleState
        {
            Uninitialized,
            OnCreate,
            OnStart,
            OnResume,
            OnPause,
            OnStop,
            OnRestart,
            OnDestroy
        }

        private bool dateChangedReceiverRegistered;
        private DateChangedBroadcastReceiver dateChangedBroadcastReceiver;
        // _currentState and _previousState are shifted together in each callback, so
        // _previousState always holds the state before the latest transition. OnResume updates
        // them without calling OnStateChanged, and OnDestroy leaves them unchanged.
        private AndroidApplicationLifecycleState _currentState;
        private AndroidApplicationLifecycleState _previousState;

        public IntentListener IntentListener { get; private set; }
        public event EventHandler ConfigurationChanged;

        public MainActivity()
        {
            _previousState = AndroidApplicationLifecycleState.Uninitialized;
            _currentState = AndroidApplicationLifecycleState.Uninitialized;
            // Created in the constructor so it exists before OnCreate registers it and before
            // OnResume first hands it the launch intent.
            IntentListener = new(this);
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Any exception from setup is shown to the user as an alert and reported to Sentry
            // instead of crashing the activity.
            try
            {
                SentrySdk.AddBreadcrumb($"OnCreate isFinishing: {IsFinishing} Windows count {App.Current?.Windows?.Count ?? -1} App.Current?.Windows.FirstOrDefault()?.Page is null {App.Current?.Windows.FirstOrDefault()?.Page == null} IPlatformApplication.Current is null: {IPlatformApplication.Current == null} IPlatformApplication.Current.Application is null: {IPlatformApplication.Current?.Application == null}");

                Console.WriteLine("MainActivity.OnCreate()");

                CustomUserDialogsImpl.Init(this);

                // Uses reflection to write float.MinValue into MAUI's private static
                // s_displayDensity field. If the field is not found, the ?. makes this a no-op.
                // The same write is repeated in OnConfigurationChanged, since density changes are
                // handled in place.
                typeof(ContextExtensions).GetField("s_displayDensity", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic)?.SetValue(null, float.MinValue);

                // Switches from the splash theme declared in the Activity attribute to the main
                // theme. It must come before base.OnCreate so that views created during base setup
                // are inflated with the main theme.
                SetTheme(Resource.Style.MainTheme);

                base.OnCreate(savedInstanceState);

                AddOnNewIntentListener(IntentListener);

                // Marks the first transition, from Uninitialized to OnCreate.
                _previousState = _currentState;
                _currentState = AndroidApplicationLifecycleState.OnCreate;

                InitBadge();

                // The receiver is only constructed on Lollipop and later. OnResume and OnPause
                // check the same version before using it.
                if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
                {
                    dateChangedBroadcastReceiver = new DateChangedBroadcastReceiver();
                }

                Intent.DumpIntent();

                Window.SetStatusBarColor(Resources.GetColor(Resource.Color.colorPrimaryDark, null));

                using (ColorDrawable windowBackground = new(Resources.GetColor(Resource.Color.colorPrimary, null)))
                {
                    Window.SetBackgroundDrawable(windowBackground);

                    // These events are static, so they would keep this activity alive; OnDestroy
                    // removes the same three handlers.
                    App.ThemeChanged += App_ThemeChanged;

                    SystemFontSizes.PropertyChanged += FontSizeChanged;
                    FontSizes.Instance.PropertyChanged += FontSizeChanged;

                    Application.SetCurrentApplication(App.Instance);

                    using Android.Widget.Button allCapsDetectorButton = new Android.Widget.Button(this);

                    ((PlatformUtils)App.PlatformUtils).IsButtonAllCapsTextTransformation = allCapsDetectorButton.TransformationMethod?.ToString().Contains("AllCapsTransformationMethod") ?? false;

                    SetSoftInputMode();

                    RequestedOrientation = ScreenOrientation.User;

                    UpdateOSTheme();

                    Application.Current.SetNavigationAndStatusBarColors(Application.Current.RequestedTheme,
                        Window, Resources);

                    // Background sync runs off the UI thread. The permission prompts must run on
                    // the main thread and are awaited first, so InitializePushNotificationsAsync
                    // sees the UserDeclinedNotificationsPermission value left by the notification
                    // request. Exceptions here are not caught by the surrounding try.
                    _ = Task.Run(async () =>
                    {
                        App.PlatformUtils.UpdateBackgroundSync();

                        await MainThread.InvokeOnMainThreadAsync(async () =>
                        {
                            await App.RequestContactPermissionsOnForegroundStartup();
                            if (Build.VERSION.SdkInt >= BuildVersionCodes.Tiramisu)
                            {
                                await RequestNotificationsPermissionsOnForegroundStartup();
                            }
                        });

                        await InitializePushNotificationsAsync();
                    });
                } // End of using blocks
            }
            catch (System.Exception e)
            {
                // The finally makes sure the exception still reaches Sentry even if showing the
                // alert itself throws.
                try
                {
                    UserDialogs.Instance.Alert(e.ToString());
                }
                finally
                {
                    SentrySdk.CaptureException(e);
                }
            }
        }

        // Has effect only when the shared app exposes an unread badge. The Samsung and Sony
        // badgers are registered before detection so TryGetBadger can choose one for the current
        // launcher. When none matches, badge.Show keeps its previous value. The launcher name is
        // used only in log output.
        private void InitBadge()
        {
            var badge = App.UnreadBadge;
            if (badge is null)
                return;

            Badger.Register<SamsungBadger>(() => new SamsungBadger(this));
            Badger.Register<SonyBadger>(() => new SonyBadger(this));

            if (!Badger.TryGetDefaultLauncher(this, out var launcher))
            {
                launcher = "<unknown>";
            }

            if (Badger.TryGetBadger(this, out var badger))
            {
                Console.WriteLine($"MainActivity.OnCreate: Badger detected as {badger.Name} {badger.Method} for launcher {launcher}.");

                badge.Show = badger.Send;
            }
            else
            {
                Console.WriteLine($"MainActivity.OnCreate: No supported badger detected for launcher {launcher}.");
            }
        }

        // Asks once and remembers a refusal. For example, if the status is Denied and the user has
        // not declined before, the prompt is shown; if the user refuses, the flag becomes true and
        // is saved, so later startups skip the prompt. If permission was later granted in system
        // settings, the flag is reset to false. Settings are saved only when the flag changed.
        private static async Task RequestNotificationsPermissionsOnForegroundStartup()
        {
            bool save = false;

            PermissionStatus status = await Permissions.CheckStatusAsync<PlatformUtils.PostNotificationsPermission>();

            if (status != PermissionStatus.Granted && !App.Settings.UserDeclinedNotificationsPermission)
            {
                // Request and also handle deny confirmation
                status = await Permissions.RequestAsync<PlatformUtils.PostNotificationsPermission>();

                App.Settings.UserDeclinedNotificationsPermission = (status != PermissionStatus.Granted);
                save = true;
            }
            else if (status == PermissionStatus.Granted && App.Settings.UserDeclinedNotificationsPermission)
            { /* given by OS settings, not here */
                App.Settings.UserDeclinedNotificationsPermission = false;
                save = true;
            }

            if (save)
                App.Settings.ForceSave();
        }

        // A null settings object counts as push disabled, so the token is unregistered. The token
        // is also unregistered when the user has declined notification permission, even if push is
        // enabled.
        private async Task InitializePushNotificationsAsync()
        {
            var settings = App.Settings;
            if ((settings?.PushNotificationsEnabled ?? false) && !settings.UserDeclinedNotificationsPermission)
            {
                await AcquireFirebaseTokenAsync();
            }
            else
            {
                await ThrowOutFirebaseTokenAsync();
            }
        }

        // Failures are logged and swallowed, so a missing token never breaks startup. The token is
        // passed on only if an AccountPushRegistrar exists.
        private static async Task AcquireFirebaseTokenAsync()
        {
            try
            {
                string token = await FirebaseService.GetTokenAsync();
                App.AccountPushRegistrar?.PassFirebaseToken(token);
            }
            catch (System.Exception e)
            {
                Console.WriteLine($"Error acquiring firebase token: {e}");
            }
        }

        private static async Task ThrowOutFirebaseTokenAsync()
        {
            try
            {
                await FirebaseService.UnregisterAsync();
            }
            catch (System.Exception e)
            {
                Console.WriteLine($"Error throwing out firebase token: {e}");
            }
        }

        // Undoes the OnCreate subscriptions before base.OnDestroy. The intent listener is removed
        // from the activity before it is disposed, so no new intent can reach a disposed listener.
        protected override void OnDestroy()
        {
            SentrySdk.AddBreadcrumb($"OnDestroy isFinishing: {IsFinishing} Windows count {App.Current?.Windows?.Count ?? -1} App.Current?.Windows.FirstOrDefault()?.Page is null {App.Current?.Windows.FirstOrDefault()?.Page == null} IPlatformApplication.Current is null: {IPlatformApplication.Current == null} IPlatformApplication.Current.Application is null: {IPlatformApplication.Current?.Application == null}");

            App.ThemeChanged -= App_ThemeChanged;

            SystemFontSizes.PropertyChanged -= FontSizeChanged;
            FontSizes.Instance.PropertyChanged -= FontSizeChanged;

            RemoveOnNewIntentListener(IntentListener);
            IntentListener.Dispose();

            base.OnDestroy();
        }

        private bool webViewHacked;

        // On Android N and later, creates and discards one WebView before resetting the requested
        // theme. The webViewHacked flag limits this to once per activity instance, so later theme
        // changes only reset the theme.
        private void UpdateOSTheme()
        {
            if (!webViewHacked)
            {
                if (Build.VERSION.SdkInt >= BuildVersionCodes.N)
                {
                    _ = new Android.Webkit.WebView(this);
                }
                webViewHacked = true;
            }

            App.PlatformUtils.ResetDarkLightRequestedTheme();
        }

        // Runs on each app theme change. It re-applies the OS theme first, then recolours the
        // navigation and status bars from the theme the app now requests.
        private void App_ThemeChanged(object sender, System.EventArgs e)
        {
            UpdateOSTheme();

            Application.Current.SetNavigationAndStatusBarColors(Application.Current.RequestedTheme,
                Window, Resources);
        }

        private void FontSizeChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        // Forwarding to MAUI's Platform is what completes pending Permissions.RequestAsync calls,
        // such as the notification request made at startup.
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            SentrySdk.AddBreadcrumb($"OnRequestPermissionsResult isFinishing: {IsFinishing} Windows count {App.Current?.Windows?.Count ?? -1} App.Current?.Windows.FirstOrDefault()?.Page is null {App.Current?.Windows.FirstOrDefault()?.Page == null} IPlatformApplication.Current is null: {IPlatformApplication.Current == null} IPlatformApplication.Current.Application is null: {IPlatformApplication.Current?.Application == null}");

            Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        // Only dialog fragments held by the support fragment manager are closed.
        // DismissAllowingStateLoss lets this run even after the activity state has been saved,
        // where a plain Dismiss would throw.
        public void DismissAllDialogs()
        {
            var fragments = SupportFragmentManager.Fragments;
            foreach (var fragment in fragments.OfType<AndroidX.Fragment.App.DialogFragment>())
            {
                Console.WriteLine($"Closing dialog {fragment}");
                fragment.DismissAllowingStateLoss();
            }
        }

        protected override void OnNewIntent(Intent intent)
        {
            Console.WriteLine("MainActivity.OnNewIntent()");

            // Because the activity is SingleInstance, new launches arrive here. Replacing Intent
            // makes OnResume hand this new intent, not the original launch intent, to
            // IntentListener.HandleIntent.
            Intent = intent;
            base.OnNewIntent(intent);

            Platform.OnNewIntent(intent);
        }

        protected override void OnPause()
        {
            SentrySdk.AddBreadcrumb($"OnPause isFinishing: {IsFinishing} Windows count {App.Current?.Windows?.Count ?? -1} App.Current?.Windows.FirstOrDefault()?.Page is null {App.Current?.Windows.FirstOrDefault()?.Page == null} IPlatformApplication.Current is null: {IPlatformApplication.Current == null} IPlatformApplication.Current.Application is null: {IPlatformApplication.Current?.Application == null}");

            // The registered flag pairs each unregister with exactly one register from OnResume.
            // This avoids unregistering a receiver that was never registered, which Android
            // rejects.
            if (dateChangedReceiverRegistered && Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
            {
                UnregisterReceiver(dateChangedBroadcastReceiver);
                dateChangedReceiverRegistered = false;
            }

            base.OnPause();

            _previousState = _currentState;
            _currentState = AndroidApplicationLifecycleState.OnPause;

            // Clears the stored biometric access on every pause, so a biometric access recorded
            // before the app left the foreground does not carry over after it returns.
            if (App.PassphraseSource != null)
                App.PassphraseSource.LastBiometricsAccess = null;

            OnStateChanged();
        }

        protected override void OnRestart()
        {
            SentrySdk.AddBreadcrumb($"OnRestart isFinishing: {IsFinishing} Windows count {App.Current?.Windows?.Count ?? -1} App.Current?.Windows.FirstOrDefault()?.Page is null {App.Current?.Windows.FirstOrDefault()?.Page == null} IPlatformApplication.Current is null: {IPlatformApplication.Current == null} IPlatformApplication.Current.Application is null: {IPlatformApplication.Current?.Application == null}");

            Console.WriteLine("MainActivity.OnRestart()");

            // If the shared app exists but has lost its main page, this reports a warning to
            // Sentry and rebuilds the platform window before base.OnRestart, so the restarted
            // activity has content to show.
            if (IPlatformApplication.Current?.Application != null && App.MainPage == null)
            {
                SentrySdk.CaptureException(new NullReferenceException("App.MainPage is null. Try to create a new one"), (c) =>
                {
                    c.Level = SentryLevel.Warning;
                });

                this.CreatePlatformWindow(IPlatformApplication.Current.Application, null);
            }

            base.OnRestart();

            _previousState = _currentState;
            _currentState = AndroidApplicationLifecycleState.OnRestart;

            OnStateChanged();
        }

        protected override void OnResume()
        {
            SentrySdk.AddBreadcrumb($"OnResume isFinishing: {IsFinishing} Windows count {App.Current?.Windows?.Count ?? -1} App.Current?.Windows.FirstOrDefault()?.Page is null {App.Current?.Windows.FirstOrDefault()?.Page == null} Windows count {App.Current?.Windows?.Count ?? -1} App.Current?.Windows.FirstOrDefault()?.Page is null {App.Current?.Windows.FirstOrDefault()?.Page == null} IPlatformApplication.Current is null: {IPlatformApplication.Current == null} IPlatformApplication.Current.Application is null: {IPlatformApplication.Current?.Application == null}");

            Console.WriteLine("MainActivity.OnResume()");

            _previousState = _currentState;
            _currentState = AndroidApplicationLifecycleState.OnResume;

            // Listens for ACTION_TIME_TICK, which the system sends once a minute, only while the
            // activity is in the foreground. DateTimeHelper is refreshed at registration so values
            // are current even before the first tick.
            if (!dateChangedReceiverRegistered && Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
            {
                RegisterReceiver(dateChangedBroadcastReceiver, new IntentFilter(Intent.ActionTimeTick));
                App.DateTimeHelper?.Update();

                dateChangedReceiverRegistered = true;
            }

            // Handles the current Intent on every resume. This covers both the launch intent and
            // any intent stored by OnNewIntent.
            IntentListener.HandleIntent(Intent);
            base.OnResume();

            Platform.OnResume(this);
        }

        protected override void OnStart()
        {
            SentrySdk.AddBreadcrumb($"OnStart isFinishing: {IsFinishing} Windows count {App.Current?.Windows?.Count ?? -1} App.Current?.Windows.FirstOrDefault()?.Page is null {App.Current?.Windows.FirstOrDefault()?.Page == null} IPlatformApplication.Current is null: {IPlatformApplication.Current == null} IPlatformApplication.Current.Application is null: {IPlatformApplication.Current?.Application == null}");

            Console.WriteLine("MainActivity.OnStart()");

            base.OnStart();

            _previousState = _currentState;
            _currentState = AndroidApplicationLifecycleState.OnStart;

            OnStateChanged();
        }

        protected override void OnStop()
        {
            SentrySdk.AddBreadcrumb($"OnStop isFinishing: {IsFinishing} Windows count {App.Current?.Windows?.Count ?? -1} App.Current?.Windows.FirstOrDefault()?.Page is null {App.Current?.Windows.FirstOrDefault()?.Page == null} IPlatformApplication.Current is null: {IPlatformApplication.Current == null} IPlatformApplication.Current.Application is null: {IPlatformApplication.Current?.Application == null}");

            base.OnStop();

            _previousState = _currentState;
            _currentState = AndroidApplicationLifecycleState.OnStop;

            // Settings are flushed to storage each time the activity stops, so changes survive if
            // the process is killed while in the background.
            App.Settings?.ForceSave();
            OnStateChanged();
        }

        // Starts at the enum default, so the first configuration change always raises an
        // orientation event.
        Orientation lastOrientation;

        public override void OnConfigurationChanged(Configuration newConfig)
        {
            SentrySdk.AddBreadcrumb($"OnConfigurationChanged isFinishing: {IsFinishing} Windows count {App.Current?.Windows?.Count ?? -1} App.Current?.Windows.FirstOrDefault()?.Page is null {App.Current?.Windows.FirstOrDefault()?.Page == null} IPlatformApplication.Current is null: {IPlatformApplication.Current == null} IPlatformApplication.Current.Application is null: {IPlatformApplication.Current?.Application == null}");

            typeof(ContextExtensions).GetField("s_displayDensity", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic)?.SetValue(null, float.MinValue);

            DeviceDisplayService.OnConfigurationChanged(newConfig);

            // Notifies the app only when the orientation actually changes. Landscape maps to
            // Landscape and every other value maps to Portrait; for example, going from Portrait
            // to Square raises no event because both map to Portrait.
            if (newConfig.Orientation != lastOrientation)
            {
                lastOrientation = newConfig.Orientation;
                App.Instance.OnOrientationChanged(new OrientationChangedEventArgs(newConfig.Orientation == Orientation.Landscape ? DeviceOrientation.Landscape : DeviceOrientation.Portrait));
            }

            // The density reset and DeviceDisplayService update run before base handling. The
            // app-level handler and the ConfigurationChanged event run after it, so subscribers
            // see the new configuration already applied.
            base.OnConfigurationChanged(newConfig);

            App.OnConfigurationChanged();

            ConfigurationChanged?.Invoke(this, System.EventArgs.Empty);
        }

        private void OnStateChanged()
        {
            var app = App.Instance;
        }

        private void SetSoftInputMode()
        {
            // AdjustResize shrinks the window content when the soft keyboard opens rather than
            // panning it.
            Window.SetSoftInputMode(Android.Views.SoftInput.AdjustResize);
        }

        // Returns null below Lollipop; otherwise it wraps the window's current status bar colour
        // as a Color.
        public Color? StatusBarColor
        {
            get
            {
                if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
                    return new Color(Window.StatusBarColor);
                else
                    return null;
            }
        }
        // Returns null below API 27 (O_MR1); otherwise it wraps the window's current navigation
        // bar colour.
        public Color? BottomBarColor
        {
            get
            {
                if (Build.VERSION.SdkInt >= BuildVersionCodes.O_Mr1)
                    return new Color(Window.NavigationBarColor);
                else
                    return null;
            }
        }
    }
}
