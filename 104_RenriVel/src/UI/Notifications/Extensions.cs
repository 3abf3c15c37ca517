using Foundation;
using System;

namespace RenriVel.UI.Notifications
{
    /// <summary>
    /// Provides access to private properties or extension methods to common Apple's API.
    /// </summary>
    internal static class Extensions
    {
        /// <summary>
        /// Shows or hides default notification buttons for banners and alerts.
        /// </summary>
        /// <param name="n">The notification instance.</param>
        /// <param name="value">Value indicating whether buttons should be shown or hidden.</param>
        public static void ShowsButtons(this NSUserNotification n, bool value)
        {
            // The selector check keeps the key-value write from running on a system whose
            // notification class has no such property.
            var sel = new ObjCRuntime.Selector("set_showsButtons:");
            if (n.RespondsToSelector(sel))
            {
                // Writes the underscored key directly, which skips the public setter.
                n.SetValueForKey(NSNumber.FromBoolean(value), (NSString)"_showsButtons");
            }
        }

        /// <summary>
        /// Always shows alternate actions' menu.
        /// </summary>
        /// <param name="n">The notification instance.</param>
        /// <param name="value">Value indicating whether the alternate actions' menu should always be shown.</param>
        public static void AlwaysShowAlternateActionMenu(this NSUserNotification n, bool value)
        {
            var sel = new ObjCRuntime.Selector("set_alwaysShowAlternateActionMenu:");
            if (n.RespondsToSelector(sel))
            {
                // Stored as the integers 1 or 0 rather than as a boolean number.
                n.SetValueForKey(value ? NSNumber.FromInt32(1) : NSNumber.FromInt32(0), (NSString)"_alwaysShowAlternateActionMenu");
            }
        }

        /// <summary>
        /// Sets the notification's alternate actions' button titles.
        /// </summary>
        /// <param name="n">The notification insatnce.</param>
        /// <param name="titles">Titles for the buttons.</param>
        public static void AlternateActionButtonTitles(this NSUserNotification n, string[] titles)
        {
            // The checked selector has a double underscore, while the key written has one. The
            // write happens only if that selector exists.
            var sel = new ObjCRuntime.Selector("set__alternateActionButtonTitles:");
            if (n.RespondsToSelector(sel))
            {
                // The whole string array becomes one NSArray. An empty array writes an empty list.
                n.SetValueForKey(NSArray.FromStrings(titles), (NSString)"_alternateActionButtonTitles");
            }
        }

        /// <summary>
        /// Checks whether the notification has a sound and whether notification sounds are enabled.
        /// </summary>
        public static bool ShouldPlaySound(this NSUserNotification n, out string path)
        {
            NSObject val;
            // A non-string SoundName counts as no sound.
            if (n.UserInfo != null && n.UserInfo.TryGetValue((NSString)"SoundName", out val) && val is NSString)
            {
                var bid = NSBundle.MainBundle.BundleIdentifier;
                // Sound is allowed only when this bundle's stored notification preferences can be
                // read and have sounds on. If they cannot be read, the result is false.
                if (NotificationCenterPreferences.Shared.ReadPreferencesForBundleId(bid, out var prefs) && prefs.Flags.HasFlag(NotificationCenterPreferences.Flag.SoundsEnabled))
                {
                    // Path is set even when the lock-screen check below returns false, so a caller
                    // can still see the sound name.
                    path = val.ToString();
                    // A sound restricted to unlocked use plays only while the screen is not
                    // locked.
                    return !prefs.Flags.HasFlag(NotificationCenterPreferences.Flag.ShowsOnlyWhenUnlocked) || !MacApi.CoreGraphics.Quartz.IsScreenLocked();
                }
            }
            // Every false path other than the lock check leaves path null.
            path = null;
            return false;
        }

        /// <summary>
        /// Returns the specified UserInfo value as string or returns null.
        /// </summary>
        /// <param name="n">The notification instance.</param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string UserInfoString(this NSUserNotification n, string key)
        {
            NSObject val;
            // Missing UserInfo, a missing key, or a non-string value all give null rather than
            // throwing.
            if (n.UserInfo != null && n.UserInfo.TryGetValue((NSString)key, out val) && val is NSString)
            {
                return val.ToString();
            }
            return null;
        }

        /// <summary>
        /// Returns the notifications UserInfo.Tag value as string or returns null.
        /// </summary>
        /// <param name="n">The notification instance.</param>
        /// <returns></returns>
        public static string Tag(this NSUserNotification n)
        {
            return n.UserInfoString("Tag");
        }

        /// <summary>
        /// Returns the notifications UserInfo.ItemId value as string or returns null.
        /// </summary>
        /// <param name="n">The notification instance.</param>
        /// <returns></returns>
        public static string ItemId(this NSUserNotification n)
        {
            return n.UserInfoString("ItemId");
        }

        /// <summary>
        /// Returns the notifications UserInfo.ContentType value as string or returns null.
        /// </summary>
        /// <param name="n">The notification instance.</param>
        /// <returns></returns>
        public static string ContentType(this NSUserNotification n)
        {
            return n.UserInfoString("ContentType");
        }
    }
}
