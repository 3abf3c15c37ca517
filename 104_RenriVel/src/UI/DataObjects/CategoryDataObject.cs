using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using RenriVel.Resources;
using RenriVel.Storage.Application;

namespace RenriVel.UI.DataObjects;

/// <summary>
/// Provides data representing a category in one or more data formats.
/// </summary>
internal class CategoryDataObject : BaseDataObject
{
    /// <summary>
    /// Contains the key in which the data object stores the category item.
    /// </summary>
    private const string DataObjectKey = "CategoryItems";

    /// <summary>
    /// Initializes a new instance of the <see cref="CategoryDataObject"/> class with the specified category items.
    /// </summary>
    /// <param name="items">The category items to associate with this data object.</param>
    /// <exception cref="ArgumentNullException"><paramref name="items"/> is <c>null</c>.</exception>
    private CategoryDataObject(IEnumerable<CategoryDataHolder> items)
    {
        // The list is copied so later changes to the caller's collection do not alter what was
        // placed on the clipboard. A null items argument throws here, before any text is built.
        SetData(DataObjectKey, new List<CategoryDataHolder>(items));

        StringBuilder sb = new StringBuilder();

        sb.AppendLine(DataObjectKey);
        // The text form is the key on its own line followed by one bracketed line per category;
        // GetCategories skips that first line and IsCategoryDataObject tests for the same prefix,
        // so the layout here and there must stay in step.
        foreach (CategoryDataHolder category in items)
        {
            sb.Append(serializeCategory(category));
            sb.AppendLine();
        }

        SetText(sb.ToString());
    }

    /// <summary>
    /// Creates a new <see cref="CategoryDataObject"/> for the specified items.
    /// </summary>
    /// <param name="items">An enumerable collection of items for which to create the data object.</param>
    /// <returns>A new instance of <see cref="CategoryDataObject"/>.</returns>
    public static CategoryDataObject Create(IEnumerable<CategoryDataHolder> items)
    {
        return new CategoryDataObject(items);
    }

    /// <summary>
    /// Determines whether the specified data object contains category items.
    /// </summary>
    /// <param name="dataObject">The data object to examine.</param>
    /// <returns><c>true</c> if the data object contains category items; otherwise <c>false</c>.</returns>
    public static bool IsCategoryDataObject(IDataObject dataObject)
    {
        dataObject = UnwrapDataObject(dataObject);

        if (dataObject.GetDataPresent(DataObjectKey))
        {
            return true;
        }

        if (dataObject.GetDataPresent(DataFormats.Text))
        {
            return (dataObject.GetData(DataFormats.Text) as string)?.StartsWith(DataObjectKey) ?? false;
        }

        return false;
    }

    /// <summary>
    /// Gets the categories from the specified data object if it contains category items.
    /// </summary>
    /// <param name="dataObject">The data object that has category items.</param>
    /// <returns>An enumerable collection of categories retrieved from the data object.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="dataObject"/> is <c>null</c>.</exception>
    public static IEnumerable<CategoryDataHolder> GetCategories(IDataObject dataObject)
    {
        dataObject = UnwrapDataObject(dataObject);
        if (dataObject.GetData(DataObjectKey) is List<CategoryDataHolder> items)
        {
            return items;
        }

        // The typed list is preferred; the text form is only a fallback, for example when the data
        // came from another process and the list could not be read back.
        if (dataObject.GetDataPresent(DataFormats.UnicodeText))
        {
            if (dataObject.GetData(DataFormats.UnicodeText) is string textData && textData.StartsWith(DataObjectKey))
            {
                // The key line and its line break are sliced off, so text that starts with the key
                // but has no following newline would fall outside the span and throw.
                return textData.AsSpan()[(DataObjectKey.Length + Environment.NewLine.Length)..]
                    .Split('\r', StringSplitOptions.RemoveEmptyEntries, (s, i, j) => {
                        return deserializeCategory(s);
                    })
                    .Where(c => c.HasValue)
                    .Cast<CategoryDataHolder>();
            }
        }

        return Enumerable.Empty<CategoryDataHolder>();
    }

    /// <summary>
    /// Serializes the specified category to a string.
    /// </summary>
    /// <param name="cat">The category to serialize.</param>
    /// <returns>A string.</returns>
    private static string serializeCategory(CategoryDataHolder cat)
    {
        // Brackets inside a field are doubled so the parser can tell a literal bracket from a
        // field boundary; for example a name "A]B" is written as "[A]]B]".
        string escape(string s) => s.Replace("[", "[[").Replace("]", "]]");
        // An absent color is written as an empty field, which the reader turns back into null
        // rather than zero.
        string serializedColor = cat.Color.HasValue ? cat.Color.Value.ToString() : string.Empty;
        return $"[{escape(cat.Name)}][{escape(cat.DisplayName)}][{serializedColor}]";
    }

    /// <summary>
    /// Deserializes a category from the specified span representation.
    /// </summary>
    /// <param name="span">The span to deserialize.</param>
    /// <returns>A category.</returns>
    private static CategoryDataHolder? deserializeCategory(ReadOnlySpan<char> span)
    {

        // Unescaping is applied only after the field boundaries are found, so doubled brackets
        // never split a field.
        string unescape(string s) => s.Replace("[[", "[").Replace("]]", "]");

        span = span.Trim();
        int start = 0;

        List<string> items = new List<string>();

        for (; ; )
        {
            span = span[start..];

            int left = span.IndexOf('[');
            start = -1;

            if (left >= 0)
            {
                int close = span.IndexOf(']');

                // A closing bracket followed by another one is an escaped bracket inside the
                // field, so the search skips the pair and looks for the next unpaired closing
                // bracket.
                while (close != -1 && span[close] == ']' && span.Length > (close + 1) && span[close + 1] == ']')
                {
                    int c = close;
                    close = span[(close + 2)..].IndexOf(']');

                    if (close != -1)
                    {
                        // The index was found in the slice after the pair, so it is shifted back
                        // to an offset in the whole span; for example a pair at 4 and a match at 1
                        // in the rest gives 4 + 2 + 1 = 7.
                        close += c + 2;
                    }
                }

                // A missing closing bracket leaves close at -1 and ends parsing, keeping only the
                // fields read so far.
                if (close > left)
                {
                    items.Add(span.Slice(left + 1, close - left - 1).ToString());

                    // Parsing continues after the field just read; the loop stops once no further
                    // opening bracket is found.
                    if (close < span.Length)
                    {
                        start = close + 1;
                    }
                }
            }

            if (start == -1)
            {
                break;
            }
        }

        if (items.Count == 3)
        {
            int? color = null;
            // A color field that is not a valid integer is treated as no color instead of
            // rejecting the category.
            if ((items[2] != string.Empty) && int.TryParse(items[2], out int c))
            {
                color = c;
            }

            return new CategoryDataHolder(unescape(items[0]), unescape(items[1]), color);
        }

        return null;
    }

    /// <summary>
    /// Represents the data of a category.
    /// </summary>
    public struct CategoryDataHolder
    {
        /// <summary>
        /// Gets the name of the category.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets the display name of the category.
        /// </summary>
        public string DisplayName { get; }

        /// <summary>
        /// Gets the color of the category.
        /// </summary>
        public int? Color { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CategoryDataHolder"/> struct.
        /// </summary>
        /// <param name="name">The name of the category.</param>
        /// <param name="displayname">The display name of the category.</param>
        /// <param name="color">The color of the category.</param>
        public CategoryDataHolder(string name, string displayname, int? color)
        {
            Name = name;
            DisplayName = displayname;
            Color = color;
        }
    }
}
