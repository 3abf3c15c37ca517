/*
 * Keeps a static reference to the activity most recently created or resumed, which IntentListener
 * uses to dismiss dialogs. Pause and resume also notify PlatformUtils that app visibility may have
 * changed. Every callback records a Sentry breadcrumb with the activity's IsFinishing state.
 */
using Android.App;
using Android.OS;
using Sentry;

namespace RenriVel.Mobile.Droid;

public class LatestActivityLifecycleCallbacks : Java.Lang.Object, Application.IActivityLifecycleCallbacks
{
    public static Activity LatestActivity { get; private set; }
    public void OnActivityCreated(Activity activity, Bundle savedInstanceState)
    {
        SentrySdk.AddBreadcrumb($"Activity {nameof(OnActivityCreated)} {activity?.IsFinishing}");
        LatestActivity = activity;
    }

    public void OnActivityDestroyed(Activity activity)
    {
        SentrySdk.AddBreadcrumb($"Activity {nameof(OnActivityDestroyed)} {activity?.IsFinishing}");
        // Clears the reference only when the destroyed activity is the tracked one, so destroying
        // an older activity leaves a newer one in place.
        if (activity == LatestActivity)
            LatestActivity = null;
    }

    /// <summary>
    /// Pause and resume both report a visibility change, but only when App.PlatformUtils is the
    /// Android PlatformUtils type.
    /// </summary>
    public void OnActivityPaused(Activity activity)
    {
        SentrySdk.AddBreadcrumb($"Activity {nameof(OnActivityPaused)} {activity?.IsFinishing}");
        (App.PlatformUtils as PlatformUtils)?.OnIsAppVisibleChanged(this);
    }

    public void OnActivityResumed(Activity activity)
    {
        SentrySdk.AddBreadcrumb($"Activity {nameof(OnActivityResumed)} {activity?.IsFinishing}");
        LatestActivity = activity;
        (App.PlatformUtils as PlatformUtils)?.OnIsAppVisibleChanged(this);
    }

    public void OnActivitySaveInstanceState(Activity activity, Bundle outState)
    {
        SentrySdk.AddBreadcrumb($"Activity {nameof(OnActivitySaveInstanceState)} {activity?.IsFinishing}");
    }

    public void OnActivityStarted(Activity activity)
    {
        SentrySdk.AddBreadcrumb($"Activity {nameof(OnActivityStarted)} {activity?.IsFinishing}");
    }

    public void OnActivityStopped(Activity activity)
    {
        SentrySdk.AddBreadcrumb($"Activity {nameof(OnActivityStopped)} {activity?.IsFinishing}");
    }
}
