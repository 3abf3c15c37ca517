// Replacement for string.Replace(string, string, StringComparison) (.NET Core 2.0+ BCL member that net48 lacks and
// no package serves): every occurrence of oldValue, found under the given comparison, is replaced by newValue.
// An extension in the System namespace, so a call with three arguments binds to it wherever System is imported.
namespace System
{
    internal static class StringReplaceExtensions
    {
        public static string Replace(this string text, string oldValue, string? newValue, StringComparison comparisonType)
        {
            if (oldValue == null)
                throw new ArgumentNullException(nameof(oldValue));
            if (oldValue.Length == 0)
                throw new ArgumentException("String cannot be of zero length.", nameof(oldValue));

            int index = text.IndexOf(oldValue, comparisonType);
            if (index < 0)
                return text;

            var builder = new Text.StringBuilder(text.Length);
            int start = 0;
            while (index >= 0)
            {
                builder.Append(text, start, index - start).Append(newValue);
                start = index + oldValue.Length;
                index = text.IndexOf(oldValue, start, comparisonType);
            }
            return builder.Append(text, start, text.Length - start).ToString();
        }
    }
}
