/*
 * Reads typed values from a notification's UserInfo by string key. Each reader returns its default
 * when the key is absent or when the stored object has a different type.
 */
using CoreFoundation;
using Foundation;

namespace RenriVel.Interop
{
    public static class Extensions
    {
        public static int GetInt32(this NSNotification n, string key, int defaultValue = 0)
        {
            return n.ValueForKey(key) is NSNumber number ? number.Int32Value : defaultValue;
        }

        public static string? GetString(this NSNotification n, string key, string? defaultValue = null)
        {
            return n.ValueForKey(key) is NSString value ? value.ToString() : defaultValue;
        }

        public static string[] GetStrings(this NSNotification n, string key, string[]? defaultValue = null)
        {
            // Converts an NSArray of strings. When the key is absent, the default is returned as
            // is, which may be null.
            return n.ValueForKey(key) is NSArray value ? CFArray.StringArrayFromHandle(value.Handle) : defaultValue!;
        }

        public static UIElement GetUIElement(this NSNotification n, string key, UIElement defaultValue = UIElement.Mail)
        {
            // Reads the number as 16-bit and casts it to UIElement. Missing or non-numeric values
            // give Mail.
            return n.ValueForKey(key) is NSNumber number ? (UIElement)number.Int16Value : defaultValue;
        }

        public static NSObject? ValueForKey(this NSNotification n, string key)
        {
            // A notification without UserInfo behaves like a missing key and yields null.
            return n.UserInfo != null && n.UserInfo.TryGetValue(new NSString(key), out var value) ? value : null;
        }
    }

}
