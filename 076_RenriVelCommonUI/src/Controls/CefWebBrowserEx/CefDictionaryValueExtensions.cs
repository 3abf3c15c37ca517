/*
 * GetNumber reads a dictionary entry as a double: Int entries through GetInt, every other type
 * through GetDouble.
 */
using Xilium.CefGlue;

namespace RenriVel.Common.UI.Controls.CefWebBrowserEx;

public static class CefDictionaryValueExtensions
{
    public static double GetNumber(this CefDictionaryValue dict, string key)
    {
        if (dict.GetValueType(key) == CefValueType.Int)
            return dict.GetInt(key);

        return dict.GetDouble(key);
    }
}
