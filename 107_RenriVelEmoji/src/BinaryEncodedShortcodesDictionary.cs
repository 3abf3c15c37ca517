using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace RenriVel.Emoji;

/// <summary>
/// Called for each entry of a shortcode table with the entry's name as compared against typed
/// text (lower case, hyphens and spaces as underscores), the name as stored (UTF-8) and the emoji
/// code it names (UTF-8, upper-case hex code points joined by '-'). Returning false stops the
/// enumeration.
/// </summary>
public delegate bool ShortcodeEntryCallback(ReadOnlySpan<char> normalizedName, ReadOnlySpan<byte> nameBytes, ReadOnlySpan<byte> codeBytes);

/// <summary>
/// A table of emoji shortcodes (localized emoji names) for one language, read from the bytes a
/// derived class hands out.
/// </summary>
/// <remarks>
/// The bytes hold one entry after another, each the shortcode in UTF-8, a zero byte, the code in
/// ASCII and a zero byte. The tables are read on first use. The derived tables of this source say
/// how many bytes their table has but hold fewer (their packed data did not come with the
/// source), so reading them fails; such a table has no entries, except the English one, which
/// then takes its names from <see cref="JoyPixelsShortCodes.CodeToShortName"/>.
/// </remarks>
public abstract class BinaryEncodedShortcodesDictionary
{
    private sealed class Entry
    {
        public readonly string NormalizedName;
        public readonly byte[] Name;
        public readonly byte[] Code;
        public readonly string CodeText;

        public Entry(string name, string code)
        {
            NormalizedName = Normalize(name);
            Name = Encoding.UTF8.GetBytes(name);
            Code = Encoding.ASCII.GetBytes(code);
            CodeText = code;
        }
    }

    private Entry[]? entries;
    private Dictionary<string, string>? nameToCode;

    protected BinaryEncodedShortcodesDictionary(CultureInfo culture)
    {
        Culture = culture;
    }

    /// <summary>
    /// The language of the names in this table.
    /// </summary>
    public CultureInfo Culture { get; }

    /// <summary>
    /// The encoded table.
    /// </summary>
    protected abstract ReadOnlySpan<byte> GetData();

    /// <summary>
    /// The length of the longest shortcode in the table; longer keys are not looked up.
    /// </summary>
    protected abstract int MaxKeyLength { get; }

    private static string Normalize(string name)
    {
        var builder = new StringBuilder(name.Length);
        foreach (char ch in name)
            builder.Append(ch == '-' || char.GetUnicodeCategory(ch) == UnicodeCategory.SpaceSeparator ? '_' : char.ToLowerInvariant(ch));
        return builder.ToString();
    }

    private Entry[] Entries => entries ??= Load();

    private Entry[] Load()
    {
        ReadOnlySpan<byte> data;
        try
        {
            data = GetData();
        }
        catch (ArgumentOutOfRangeException)
        {
            // The table is shorter than its stated length: its bytes are not there.
            if (Culture.TwoLetterISOLanguageName == "en")
            {
                var names = new List<Entry>(JoyPixelsShortCodes.CodeToShortName.Count);
                foreach (var pair in JoyPixelsShortCodes.CodeToShortName)
                    names.Add(new Entry(pair.Value, pair.Key.ToUpperInvariant()));
                return names.ToArray();
            }
            return Array.Empty<Entry>();
        }

        var result = new List<Entry>();
        while (!data.IsEmpty)
        {
            int nameEnd = data.IndexOf((byte)0);
            if (nameEnd < 0)
                break;
            var rest = data.Slice(nameEnd + 1);
            int codeEnd = rest.IndexOf((byte)0);
            if (codeEnd < 0)
                codeEnd = rest.Length;
            result.Add(new Entry(Encoding.UTF8.GetString(data.Slice(0, nameEnd)), Encoding.ASCII.GetString(rest.Slice(0, codeEnd))));
            data = codeEnd < rest.Length ? rest.Slice(codeEnd + 1) : ReadOnlySpan<byte>.Empty;
        }
        return result.ToArray();
    }

    /// <summary>
    /// Calls <paramref name="callback"/> for every entry, in table order, until it returns false.
    /// </summary>
    public void EnumerateEntries(ShortcodeEntryCallback callback)
    {
        foreach (var entry in Entries)
        {
            if (!callback(entry.NormalizedName.AsSpan(), entry.Name, entry.Code))
                return;
        }
    }

    /// <summary>
    /// Calls <paramref name="callback"/> for every entry naming the emoji <paramref name="code"/>
    /// (compared without regard to case), until it returns false.
    /// </summary>
    public void EnumerateEntriesByCode(string code, ShortcodeEntryCallback callback)
    {
        foreach (var entry in Entries)
        {
            if (string.Equals(entry.CodeText, code, StringComparison.OrdinalIgnoreCase)
                && !callback(entry.NormalizedName.AsSpan(), entry.Name, entry.Code))
                return;
        }
    }

    /// <summary>
    /// Gets the emoji code named by <paramref name="shortCode"/>; the first entry with that name
    /// (compared without regard to case, hyphens and spaces as underscores) wins.
    /// </summary>
    public bool TryGetValue(string shortCode, out string code)
    {
        code = string.Empty;
        if (string.IsNullOrEmpty(shortCode) || shortCode.Length > MaxKeyLength)
            return false;
        if (nameToCode == null)
        {
            var map = new Dictionary<string, string>();
            foreach (var entry in Entries)
            {
                if (!map.ContainsKey(entry.NormalizedName))
                    map.Add(entry.NormalizedName, entry.CodeText);
            }
            nameToCode = map;
        }
        if (!nameToCode.TryGetValue(Normalize(shortCode), out var found))
            return false;
        code = found;
        return true;
    }
}
