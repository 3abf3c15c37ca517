/*
 * Calls MAUI's non-public ActivityResultCallbackRegistry register and unregister methods through
 * reflection; the methods are looked up once, when the class is initialized.
 * RegisterActivityResultCallback stores a callback and returns its request code. That code must
 * later be passed to UnregisterActivityResultCallback to remove the callback.
 */
#pragma warning disable IDE1006 // Naming Styles
using System.Reflection;

using Android.App;
using Android.Content;

using Microsoft.Maui.Platform;

#pragma warning restore IDE1006 // Naming Styles
namespace RenriVel.Mobile.Droid;

public static class ActivityResultCallbackRegistryProxy
{
    private static readonly Type ActivityResultCallbackRegistryType = typeof(ActivityResultCallbackRegistry);
    private static readonly MethodInfo ActivityResultCallbackRegistry_RegisterActivityResultCallback = ActivityResultCallbackRegistryType.GetMethod("RegisterActivityResultCallback", BindingFlags.NonPublic | BindingFlags.Static)!;
    private static readonly MethodInfo ActivityResultCallbackRegistry_UnregisterActivityResultCallback = ActivityResultCallbackRegistryType.GetMethod("UnregisterActivityResultCallback", BindingFlags.NonPublic | BindingFlags.Static)!;

    /// <summary>
    /// The boxed result of the reflected call is unboxed to the int request code.
    /// </summary>
    public static int RegisterActivityResultCallback(Action<Result, Intent?> callback) =>
        (int)ActivityResultCallbackRegistry_RegisterActivityResultCallback.Invoke(null, [callback])!;

    public static void UnregisterActivityResultCallback(int requestCode) =>
        ActivityResultCallbackRegistry_UnregisterActivityResultCallback.Invoke(null, [requestCode]);
}
