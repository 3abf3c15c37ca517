/*
 * Splits Sieve script text, read from a string or a stream, into tokens one character at a time.
 * ParseToken first skips whitespace, hash comments and bracket comments. It then picks a token
 * kind from the first character: tag, quoted string, number, identifier or a text: multi-line
 * string, and otherwise a one-character separator. One cached token gives one token of look-ahead:
 * PeekToken parses and stores it, and ReadToken hands it out before parsing anything new. The last
 * skipped hash comment is kept and attached to the next identifier token.
 */
namespace RenriVel.Filters.Sieve;

using System;
using System.Globalization;
using System.IO;
using System.Text;
using RenriVel.Resources.Filters;

public sealed class SieveTokenizer
{
    readonly TextReader reader;
    /// <summary>
    /// A token parsed by PeekToken and not yet returned by ReadToken; null means the next read
    /// parses fresh input.
    /// </summary>
    SieveToken? currentToken;
    /// <summary>
    /// Set when a hash comment is skipped and cleared when the next identifier takes it. Of several
    /// comments in a row only the last survives, and tokens of other kinds leave it in place.
    /// </summary>
    string? lastHashComment;
    readonly char[] temporaryBuffer = new char[1];
    /// <summary>
    /// Passed to every SieveException; null when the tokenizer reads from a stream.
    /// </summary>
    internal readonly string? script;

    public SieveTokenizer(Stream stream)
    {
        reader = new StreamReader(stream);
        currentToken = null;
    }

    public SieveTokenizer(string script)
    {
        this.script = script;
        reader = new StringReader(script);
        currentToken = null;
    }

    int PeekChar()
    {
        return reader.Peek();
    }

    void SkipChar()
    {
        reader.Read(temporaryBuffer, 0, 1);
    }

    int ReadChar()
    {
        // A read of zero characters means end of input and is mapped to -1, the same sentinel Peek
        // reports.
        return reader.Read(temporaryBuffer, 0, 1) == 0
            ? -1
            : temporaryBuffer[0];
    }

    string? ReadLine()
    {
        return reader.ReadLine();
    }

    bool IsWhitespace(int character, bool includeCrlf)
    {
        // CR and LF count only when includeCrlf is true.
        return character is ' ' or '\t' || (character is '\r' or '\n' && includeCrlf);
    }

    public void SkipWhitespace(bool skipHashComments, bool skipBracketComments, bool skipCrlf)
    {
        bool commentsSkipped;

        // Repeats while anything was skipped, so runs of spaces, comments and more spaces are all
        // consumed in one call.
        do
        {
            commentsSkipped = false;

            // Skip whitespace.
            int peek = PeekChar();

            while (IsWhitespace(peek, skipCrlf))
            {
                commentsSkipped = true;
                SkipChar();
                peek = PeekChar();
            }

            // If EOF then no more characters left to skip.
            if (peek == -1 || (!skipHashComments && !skipBracketComments))
            {
                return;
            }

            int read;

            if (skipHashComments && peek == '#')
            {
                commentsSkipped = true;

                StringBuilder builder = new();

                // Skip hash.
                ReadChar();

                // Skip characters until EOF or end of line
                do
                {
                    read = ReadChar();
                    peek = PeekChar();

                    if (read is not '\r' and not '\n')
                    {
                        builder.Append((char)read);
                    }

                    // Stops before the line feed, leaving it to the next whitespace pass; the
                    // stored comment text never contains CR or LF.
                    if ((read == '\r' && peek == '\n') || peek == '\n')
                    {
                        break;
                    }
                }
                while (read != -1 && peek != -1);

                lastHashComment = builder.ToString();
            }

            if (skipBracketComments && peek == '/')
            {
                commentsSkipped = true;

                // Skip slash.
                SkipChar();

                // Check if comment
                read = ReadChar();

                if (read != '*')
                {
                    throw new SieveException(script, Resources.Filters.Sieve.InvalidCharacterOrUnexpected);
                }

                // Reads until read holds '*' and peek holds '/'; the SkipChar below then consumes
                // that slash.
                do
                {
                    read = ReadChar();
                    peek = PeekChar();
                }
                while ((read != '*' || peek != '/') && read != -1 && peek != -1);

                if (read == -1 || peek == -1)
                {
                    throw new SieveException(script, Resources.Filters.Sieve.UnterminatedMultiline);
                }

                SkipChar();
            }
        }
        while (commentsSkipped);
    }

    private SieveToken ParseToken()
    {
        SkipWhitespace(true, true, true);

        int read = ReadChar();
        int peek;

        if (read == -1)
        {
            return new SieveToken(SieveToken.TokenType.EndOfFile, null);
        }
        else if (read == ':')
        {
            read = ReadChar();

            // Tag names start with a letter or underscore and go on with letters, digits or
            // underscores; the name is lowercased, so ":Contains" gives "contains".
            if (read != '_' && !char.IsLetter((char)read))
            {
                throw new SieveException(script, Resources.Filters.Sieve.InvalidTagName);
            }

            StringBuilder builder = new();
            builder.Append((char)read);

            while (char.IsLetterOrDigit((char)(peek = PeekChar())) || peek == '_')
            {
                builder.Append((char)peek);
                SkipChar();
            }

            return new SieveToken(SieveToken.TokenType.Tag, builder.ToString().ToLowerInvariant());
        }
        else if (read == '"')
        {
            StringBuilder builder = new();

            // Read until the closing dquote, handling escapes.
            while ((read = ReadChar()) != '"' && read != -1)
            {
                // A backslash before \ or " yields just that character, while before any other
                // character the backslash is kept, so the source "a\"b\q" yields a"b\q.
                if (read == '\\')
                {
                    read = ReadChar();

                    if (read == -1)
                    {
                        break;
                    }

                    if (read is not '\\' and not '"')
                    {
                        builder.Append('\\');
                    }
                }

                builder.Append((char)read);
            }

            if (read == -1)
            {
                throw new SieveException(script, Resources.Filters.Sieve.UnexpectedEndOfScript);
            }

            return new SieveToken(SieveToken.TokenType.QuotedString, builder.ToString());
        }
        else if (char.IsDigit((char)read))
        {
            // Digits build up in base ten: "42" gives 4 * 10 + 2.
            uint value = (uint)(read - '0');

            peek = PeekChar();

            while (peek != -1 && char.IsDigit((char)peek))
            {
                value *= 10;
                value += (uint)(peek - '0');
                SkipChar();
                peek = PeekChar();
            }

            // An optional size suffix shifts left by 10, 20 or 30 bits, so 2K gives 2048 and 3M
            // gives 3145728.
            switch (peek)
            {
                case 'K':
                case 'k':
                    value <<= 10;
                    SkipChar();
                    break;
                case 'M':
                case 'm':
                    value <<= 20;
                    SkipChar();
                    break;
                case 'G':
                case 'g':
                    value <<= 30;
                    SkipChar();
                    break;
            }

            return new SieveToken(SieveToken.TokenType.Number, value.ToString(CultureInfo.InvariantCulture));
        }
        else if (read is '_' || char.IsLetter((char)read))
        {
            StringBuilder builder = new();
            builder.Append((char)read);

            while ((peek = PeekChar()) != -1 && (char.IsLetterOrDigit((char)peek) || peek == '_'))
            {
                builder.Append((char)peek);
                SkipChar();
            }

            // The word "text", in any case, directly followed by ':' opens a multi-line string
            // instead of an identifier.
            if (string.Compare("text", builder.ToString(), StringComparison.InvariantCultureIgnoreCase) == 0 && peek == ':')
            {
                builder.Remove(0, builder.Length);
                SkipWhitespace(true, false, false);

                // Read until a single period on a line.
                string? line;

                // Reads up to a line that is a lone period; a leading period on other lines is
                // dropped, so "..x" becomes ".x", and lines are joined with no line breaks.
                while ((line = ReadLine()) is not null && line != ".")
                {
                    builder.Append(line.StartsWith(".") ? line.Substring(1) : line);
                }

                if (line == null)
                {
                    throw new SieveException(script, Resources.Filters.Sieve.UnexpectedEndOfScript2);
                }

                return new SieveToken(SieveToken.TokenType.MultiLineString, builder.ToString());
            }

            // The identifier is lowercased and takes the pending hash comment, which is then
            // cleared so it attaches only once.
            SieveToken token = new(SieveToken.TokenType.Identifier, builder.ToString().ToLowerInvariant(), lastHashComment);
            lastHashComment = null;
            return token;
        }

        // Any other character, such as a brace, bracket, parenthesis, comma or semicolon, becomes
        // a one-character separator.
        return new SieveToken(SieveToken.TokenType.Separator, new string((char)read, 1));
    }

    public SieveToken ReadToken()
    {
        // A peeked token is returned first, so PeekToken followed by ReadToken yields the same
        // object and the input advances only once.
        SieveToken token = currentToken ?? ParseToken();
        currentToken = null;

        return token;
    }

    public SieveToken PeekToken()
    {
        return currentToken ?? (currentToken = ParseToken());
    }
}
