using System.Text;

namespace RenriVel.Mail;

/// <summary>
/// Reads the lexical pieces of a structured header value (RFC 5322, 3.2): comments and white
/// space, atoms, quoted strings, phrases, domains and "; name=value" parameters. Malformed input
/// (an unclosed quote, comment or domain literal) throws <see cref="FormatException"/>.
/// </summary>
public ref struct HeaderParser
{
    private readonly ReadOnlySpan<char> text;
    private int index;

    public HeaderParser(ReadOnlySpan<char> text)
    {
        this.text = text;
        index = 0;
    }

    public HeaderParser(ref ReadOnlySpan<char> text) : this(text)
    {
    }

    public HeaderParser(string? text) : this((text ?? string.Empty).AsSpan())
    {
    }

    /// <summary>
    /// The next character without reading it, -1 at the end.
    /// </summary>
    public int NextCharacter() => index < text.Length ? text[index] : -1;

    /// <summary>
    /// Reads one character, -1 at the end.
    /// </summary>
    public int ReadCharacter() => index < text.Length ? text[index++] : -1;

    /// <summary>
    /// Skips white space, line breaks and (nested) comments.
    /// </summary>
    public void SkipCommentAndWhitespace()
    {
        while (index < text.Length)
        {
            char c = text[index];
            if (c == ' ' || c == '\t' || c == '\r' || c == '\n')
            {
                index++;
            }
            else if (c == '(')
            {
                int depth = 0;
                do
                {
                    if (index >= text.Length)
                        throw new FormatException("Unterminated comment.");
                    c = text[index++];
                    if (c == '\\')
                        index++;
                    else if (c == '(')
                        depth++;
                    else if (c == ')')
                        depth--;
                }
                while (depth > 0);
            }
            else
            {
                break;
            }
        }
    }

    /// <summary>
    /// Skips comments and white space, then reads a quoted string (without its quotes) or an
    /// atom. With strict, dots belong to the word (a dot-atom, as in a local part); without, a dot
    /// ends it.
    /// </summary>
    public string ReadWord(bool strict = false)
    {
        SkipCommentAndWhitespace();
        if (NextCharacter() == '"')
            return ReadQuotedString();

        int start = index;
        while (index < text.Length && (IsAtomText(text[index]) || (strict && text[index] == '.')))
            index++;

        return text.Slice(start, index - start).ToString();
    }

    /// <summary>
    /// Reads words up to the next special character, joined by single spaces.
    /// </summary>
    public string ReadPhrase()
    {
        var builder = new StringBuilder();
        while (true)
        {
            SkipCommentAndWhitespace();
            int c = NextCharacter();
            if (c == -1 || (c != '"' && !IsAtomText((char)c) && c != '.'))
                break;

            string word = ReadWord(strict: true);
            if (builder.Length > 0)
                builder.Append(' ');
            builder.Append(word);
        }

        return builder.ToString();
    }

    /// <summary>
    /// Reads the domain of an addr-spec: a dot-atom or a [domain literal] (brackets kept).
    /// </summary>
    public string ReadAddressSpecDomain()
    {
        SkipCommentAndWhitespace();
        if (NextCharacter() != '[')
            return ReadWord(strict: true);

        int start = index;
        while (index < text.Length && text[index] != ']')
        {
            if (text[index] == '\\')
                index++;
            index++;
        }

        if (index >= text.Length)
            throw new FormatException("Unterminated domain literal.");

        index++;
        return text.Slice(start, index - start).ToString();
    }

    /// <summary>
    /// Reads "name=value" pairs separated by ';' until the end. Values may be quoted; a name
    /// without a value maps to null.
    /// </summary>
    public Dictionary<string, string?> ReadParameters()
    {
        var parameters = new Dictionary<string, string?>(StringComparer.OrdinalIgnoreCase);
        while (true)
        {
            SkipCommentAndWhitespace();
            while (NextCharacter() == ';')
            {
                index++;
                SkipCommentAndWhitespace();
            }

            if (NextCharacter() == -1)
                break;

            int start = index;
            while (index < text.Length && text[index] != '=' && text[index] != ';' && !char.IsWhiteSpace(text[index]))
                index++;
            string name = text.Slice(start, index - start).ToString();

            SkipCommentAndWhitespace();
            string? value = null;
            if (NextCharacter() == '=')
            {
                index++;
                SkipCommentAndWhitespace();
                if (NextCharacter() == '"')
                {
                    value = ReadQuotedString();
                }
                else
                {
                    start = index;
                    while (index < text.Length && text[index] != ';' && !char.IsWhiteSpace(text[index]))
                        index++;
                    value = text.Slice(start, index - start).ToString();
                }
            }

            if (name.Length == 0)
            {
                // A stray character that starts no parameter is skipped.
                if (value == null)
                    index++;
                continue;
            }

            parameters[name] = value;
        }

        return parameters;
    }

    private string ReadQuotedString()
    {
        index++;
        var builder = new StringBuilder();
        while (true)
        {
            if (index >= text.Length)
                throw new FormatException("Unterminated quoted string.");

            char c = text[index++];
            if (c == '"')
                break;
            if (c == '\\' && index < text.Length)
                c = text[index++];
            else if (c == '\r' || c == '\n')
                continue;

            builder.Append(c);
        }

        return builder.ToString();
    }

    /// <summary>
    /// atext of RFC 5322, 3.2.3, and any non-ASCII character (RFC 6532).
    /// </summary>
    private static bool IsAtomText(char c)
        => (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c > 127
           || "!#$%&'*+-/=?^_`{|}~".IndexOf(c) >= 0;
}
