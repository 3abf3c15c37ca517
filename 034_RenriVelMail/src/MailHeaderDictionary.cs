using System.Collections;
using System.Text;
using MimeKit;
using MimeKit.Utils;

namespace RenriVel.Mail;

/// <summary>
/// The header fields of a message or MIME part, in their order. A name may occur more than once
/// (Received, Resent-*); lookups ignore the letter case. Values are kept unfolded but still
/// encoded: <see cref="DecodeRfc2047Value"/> turns encoded words into text.
/// </summary>
[Serializable]
public class MailHeaderDictionary : IEnumerable<KeyValuePair<string, string>>
{
    private readonly List<KeyValuePair<string, string>> fields = new();

    public MailHeaderDictionary()
    {
    }

    /// <summary>
    /// Reads a header block (up to and including the empty line that ends it) from the stream.
    /// </summary>
    public MailHeaderDictionary(Stream stream)
    {
        foreach (var header in HeaderList.Load(ParserOptions.Default, stream))
            fields.Add(new KeyValuePair<string, string>(header.Field, Unfold(DecodeRaw(header.RawValue))));
    }

    public int Count => fields.Count;

    /// <summary>
    /// Each field name once, in the order first met.
    /// </summary>
    public ICollection<string> Keys
    {
        get
        {
            var keys = new List<string>();
            var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (var entry in fields)
            {
                if (seen.Add(entry.Key))
                    keys.Add(entry.Key);
            }

            return keys;
        }
    }

    /// <summary>
    /// Gets the first value of the field, null when there is none; setting replaces every value
    /// of the field.
    /// </summary>
    public string? this[string name]
    {
        get => GetFirstValue(name);
        set
        {
            int index = fields.FindIndex(f => NameEquals(f.Key, name));
            Remove(name);
            if (value == null)
                return;
            if (index < 0 || index > fields.Count)
                fields.Add(new KeyValuePair<string, string>(name, value));
            else
                fields.Insert(index, new KeyValuePair<string, string>(name, value));
        }
    }

    public void Add(string name, string value) => fields.Add(new KeyValuePair<string, string>(name, value));

    public bool ContainsKey(string name) => fields.Exists(f => NameEquals(f.Key, name));

    /// <summary>
    /// Removes every occurrence of the field.
    /// </summary>
    public bool Remove(string name) => fields.RemoveAll(f => NameEquals(f.Key, name)) > 0;

    /// <summary>
    /// A copy holding the same fields in the same order.
    /// </summary>
    public object Clone()
    {
        var copy = new MailHeaderDictionary();
        copy.fields.AddRange(fields);
        return copy;
    }

    public bool TryGetValue(string name, out string value)
    {
        foreach (var entry in fields)
        {
            if (NameEquals(entry.Key, name))
            {
                value = entry.Value;
                return true;
            }
        }

        value = null!;
        return false;
    }

    public string? GetFirstValue(string name) => TryGetValue(name, out var value) ? value : null;

    public IEnumerable<string> GetValues(string name) => fields.Where(f => NameEquals(f.Key, name)).Select(f => f.Value).ToList();

    public bool TryGetValues(string name, out IEnumerable<string> values)
    {
        var list = fields.Where(f => NameEquals(f.Key, name)).Select(f => f.Value).ToList();
        values = list;
        return list.Count > 0;
    }

    /// <summary>
    /// Writes the fields as a header block, ending with the empty line.
    /// </summary>
    public void Write(Stream stream)
    {
        var builder = new StringBuilder();
        foreach (var entry in fields)
            builder.Append(entry.Key).Append(": ").Append(entry.Value).Append("\r\n");
        builder.Append("\r\n");
        var bytes = Encoding.UTF8.GetBytes(builder.ToString());
        stream.Write(bytes, 0, bytes.Length);
    }

    public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => fields.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    /// <summary>
    /// Decodes RFC 2047 encoded words ("=?utf-8?Q?...?="); null stays null.
    /// </summary>
    public static string? DecodeRfc2047Value(string? value)
    {
        if (value == null)
            return null;
        if (value.IndexOf("=?", StringComparison.Ordinal) < 0)
            return value;

        return Rfc2047.DecodeText(Encoding.UTF8.GetBytes(value));
    }

    /// <summary>
    /// Encodes text for an unstructured header field: plain ASCII stays as it is, anything else
    /// becomes UTF-8 encoded words.
    /// </summary>
    public static string EncodeRfc2047Value(string? value)
    {
        if (string.IsNullOrEmpty(value))
            return string.Empty;

        foreach (char c in value!)
        {
            if (c > 126 || (c < 32 && c != '\t'))
                return Encoding.ASCII.GetString(Rfc2047.EncodeText(Encoding.UTF8, value));
        }

        return value;
    }

    private static bool NameEquals(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

    private static string DecodeRaw(byte[] raw)
    {
        try
        {
            return new UTF8Encoding(false, true).GetString(raw);
        }
        catch (DecoderFallbackException)
        {
            return Encoding.GetEncoding(28591).GetString(raw);
        }
    }

    private static string Unfold(string value)
    {
        var builder = new StringBuilder(value.Length);
        foreach (char c in value)
        {
            if (c != '\r' && c != '\n')
                builder.Append(c);
        }

        return builder.ToString().Trim();
    }
}
