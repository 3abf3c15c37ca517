using System.Collections.ObjectModel;
using System.Text;

namespace RenriVel.Mail;

public class UriCollection : Collection<Uri>
{
    private bool readOnly;

    public UriCollection()
    {
    }

    /// <summary>
    /// Collection&lt;T&gt; wraps the given list instead of copying it, so the new instance shows
    /// later changes made to the source.
    /// </summary>
    public UriCollection(UriCollection collection) : base(collection)
    {
    }

    protected override void ClearItems()
    {
        if (readOnly)
        {
            throw new InvalidOperationException();
        }

        base.ClearItems();
    }

    protected override void InsertItem(int index, Uri item)
    {
        if (readOnly)
        {
            throw new InvalidOperationException();
        }

        base.InsertItem(index, item);
    }

    protected override void SetItem(int index, Uri item)
    {
        if (readOnly)
        {
            throw new InvalidOperationException();
        }

        base.SetItem(index, item);
    }

    protected override void RemoveItem(int index)
    {
        if (readOnly)
        {
            throw new InvalidOperationException();
        }

        base.RemoveItem(index);
    }

    public bool IsReadOnly()
        => readOnly;

    /// <summary>
    /// The result is a read-only view. It throws on any change, yet it still reflects items added
    /// to or removed from this collection.
    /// </summary>
    public UriCollection AsReadOnly()
    {
        var copy = new UriCollection(this) { readOnly = true };
        return copy;
    }

    /// <summary>
    /// On a malformed URI this returns false, and collection keeps the URIs parsed before it.
    /// UriFormatException is a FormatException, so the catch below handles it.
    /// </summary>
    public static bool TryParse(string input, out UriCollection? collection)
    {
        collection = [];
        var headerParser = new HeaderParser(input.AsSpan());

        try
        {
            while (headerParser.NextCharacter() != -1)
            {
                headerParser.SkipCommentAndWhitespace();

                bool isAngleBracket = false;
                
                if (headerParser.NextCharacter() == '<')
                {
                    isAngleBracket = true;
                    headerParser.ReadCharacter();
                }

                var uriStringBuilder = new StringBuilder();

                // Without an opening '<', a '>' stays part of the URI. Only a comma or the end of
                // input ends the entry, and spaces before the comma are kept.
                while (true)
                {
                    int character = headerParser.ReadCharacter();

                    if (character == -1
                        || (isAngleBracket && character == '>')
                        || character == ',')
                    {
                        break;
                    }

                    uriStringBuilder.Append((char)character);
                }

                // An entry with no characters, such as one ended by a comma straight away, adds
                // nothing.
                if (uriStringBuilder.Length > 0)
                {
                    var uri = new Uri(uriStringBuilder.ToString());
                    collection.Add(uri);
                }
            }
        }
        catch (FormatException)
        {
            return false;
        }

        return true;
    }
}
