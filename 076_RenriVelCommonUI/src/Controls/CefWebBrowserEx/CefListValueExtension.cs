/*
 * Helpers that move values between V8 and the CEF list values used in process messages.
 * GetScaleFactor and GetNumber read numbers from a slot, and AddValue converts a V8 value and
 * stores it into a slot.
 */
using Xilium.CefGlue;

namespace RenriVel.Common.UI.Controls.CefWebBrowserEx;

public static class CefListValueExtension
{
    /// <summary>
    /// The page's scale factor (device pixels per CSS pixel) that a page message carries at
    /// <paramref name="index"/>; 1 when the slot holds no number.
    /// </summary>
    public static double GetScaleFactor(this CefListValue list, int index)
    {
        switch (list.GetValueType(index))
        {
            case CefValueType.Double:
            case CefValueType.Int:
                double scaleFactor = list.GetDouble(index);
                // Zero, negative and NaN values all return 1, so the result is always positive: 0
                // gives 1, 2.5 gives 2.5.
                return scaleFactor > 0 ? scaleFactor : 1;
            default:
                return 1;
        }
    }

    /// <summary>
    /// Type checks run in the order string, bool, int, double, uint, and the first match wins. A
    /// value that matches none of these and is not an array (undefined, null, object, function)
    /// leaves the slot unset.
    /// </summary>
    public static void AddValue(this CefListValue list, int index, CefV8Value val)
    {
        if (val.IsString)
        {
            list.SetString(index, val.GetStringValue());
            return;
        }

        if (val.IsBool)
        {
            list.SetBool(index, val.GetBoolValue());
            return;
        }

        if (val.IsInt)
        {
            list.SetInt(index, val.GetIntValue());
            return;
        }

        if (val.IsDouble)
        {
            list.SetDouble(index, val.GetDoubleValue());
            return;
        }

        if (val.IsUInt)
        {
            // The unsigned value is cast to int, so values above int.MaxValue become negative:
            // 3000000000 is stored as -1294967296.
            list.SetInt(index, (int)val.GetUIntValue());
            return;
        }

        if (val.IsArray)
        {
            // Copies the array one level deep into a new list. Null elements become explicit
            // nulls, and elements that are arrays or objects leave their slot unset.
            using var arr = CefListValue.Create();
            int length = val.GetArrayLength();
            for (int i = 0; i < length; i++)
            {
                using var el = val.GetValue(i);

                if (el is null)
                {
                    arr.SetNull(i);
                    continue;
                }

                if (el.IsString)
                {
                    arr.SetString(i, el.GetStringValue());
                    continue;
                }

                if (el.IsBool)
                {
                    arr.SetBool(i, el.GetBoolValue());
                    continue;
                }

                if (el.IsInt)
                {
                    arr.SetInt(i, el.GetIntValue());
                    continue;
                }

                if (el.IsDouble)
                {
                    arr.SetDouble(i, el.GetDoubleValue());
                    continue;
                }

                if (el.IsUInt)
                {
                    arr.SetInt(i, (int)el.GetUIntValue());
                    continue;
                }
            }
            list.SetList(index, arr);
        }
    }

    /// <summary>
    /// Int slots are read through GetInt and widened to double; any other type is read through
    /// GetDouble.
    /// </summary>
    public static double GetNumber(this CefListValue list, int index)
    {
        if (list.GetValueType(index) == CefValueType.Int)
            return list.GetInt(index);

        return list.GetDouble(index);
    }
}
