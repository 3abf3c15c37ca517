using System;
using System.Globalization;
using System.IO;
using System.Text;

using Strings = RenriVel.Resources;

namespace RenriVel.Filters.Sieve;

/// <summary>
/// Tokenizing Sieve language parser helper.
/// </summary>
public sealed class SieveTokenizer
{
    private readonly TextReader reader;
    private SieveToken currentToken;
    private string lastHashComment;

    /// <summary>
    /// Set only by the string constructor; scripts read from a stream leave it null in exceptions.
    /// </summary>
    internal readonly string script;
    #pragma warning disable CA1859
    private readonly char[] temporaryBuffer = new char[1];
    #pragma warning restore CA1859

    /// <summary>
    /// Initializes a new instance of the <see cref="SieveTokenizer"/> class.
    /// </summary>
    /// <param name="stream">
    /// Input script stream.
    /// </param>
    public SieveTokenizer(Stream stream)
    {
        reader = new StreamReader(stream);
        currentToken = null;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SieveTokenizer"/> class.
    /// </summary>
    /// <param name="script">
    /// Input script string.
    /// </param>
    public SieveTokenizer(string script)
    {
        this.script = script;
        reader = new StringReader(script);
        currentToken = null;
    }

    private int PeekChar()
    {
        return reader.Peek();
    }

    private void SkipChar()
    {
        // Reads through a one-character buffer so ReadChar can report end of input as -1.
        reader.Read(temporaryBuffer, 0, 1);
    }

    private int ReadChar()
    {
        if (reader.Read(temporaryBuffer, 0, 1) == 0)
        {
            return -1;
        }
        
        return temporaryBuffer[0];
    }

    private string ReadLine()
    {
        return reader.ReadLine();
    }

    private bool IsWhitespace(int character, bool includeCrlf)
    {
        if (character == 0x20 || character == 0x09 || (((character == 0x0D) || (character == 0x0A)) & includeCrlf)) //space, tab and optionally CR and LF characters
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Skips whitespace in the Sieve script.
    /// </summary>
    /// <param name="skipHashComments">
    /// Skip hash comments.
    /// </param>
    /// <param name="skipBracketComments">
    /// Skip bracket comments.
    /// </param>
    /// <param name="skipCrlf">
    /// Skip CR and LF characters.
    /// </param>
    public void SkipWhitespace(bool skipHashComments, bool skipBracketComments, bool skipCrlf)
    {
        bool needToContinue;

        do
        {
            needToContinue = false;

            int peekedChar = PeekChar();
            while (IsWhitespace(peekedChar, skipCrlf))
            {
                needToContinue = true;
                SkipChar();

                peekedChar = PeekChar();
            }

            // With both comment kinds disabled only whitespace is skipped, so a "#" or "/" is left
            // for the caller.
            if (peekedChar == -1 || (!skipHashComments && !skipBracketComments)) 
            {
                return;
            }

            if (skipHashComments && peekedChar == 0x23) 
            {
                needToContinue = true;

                StringBuilder builder = new();
                
                // Consumes the "#" so it is not included in the stored comment text.
                ReadChar();

                int readChar;
                do 
                {
                    readChar = ReadChar();
                    peekedChar = PeekChar();

                    if (readChar != 0x0D && readChar != 0x0A) 
                    {
                        builder.Append((char)readChar);
                    }

                    //End of comment
                    if (readChar == 0x0D && peekedChar == 0x0A)
                    {
                        break;
                    }
                } 
                while (peekedChar != 0x0A && readChar != -1 && peekedChar != -1);
                
                // Only the most recent hash comment is kept; an earlier one is overwritten before
                // the next identifier picks it up.
                lastHashComment = builder.ToString();
            }
            
            if (skipBracketComments && peekedChar == 0x2F) 
            {
                needToContinue = true;

                SkipChar(); // Skip "/"

                int readChar = ReadChar();
                if (readChar != 0x2A)
                {
                    throw new SieveException(script, Strings.Filters.Sieve.InvalidCharacterOrUnexpected);
                }

                do 
                {
                    readChar = ReadChar();
                    peekedChar = PeekChar();

                    // End of Bracket comment
                    if (readChar == 0x2A && peekedChar == 0x2F) 
                    {
                        break;
                    }
                } 
                while (readChar != -1 && peekedChar != -1); // EOF not met

                if (readChar == -1 || peekedChar == -1) 
                {
                    throw new SieveException(script, Strings.Filters.Sieve.UnterminatedMultiline);
                }

                SkipChar();
            }
        } 
        while (needToContinue);
    }

    private SieveToken ParseToken()
    {
        SkipWhitespace(true, true, true);

        // Skip whitespace
        int readChar = ReadChar();

        if (readChar == -1)
        {
            return new SieveToken(SieveToken.TokenType.EndOfFile, null);
        }

        // Tagged value
        if (readChar == 0x3A) 
        {
            // : sign
            readChar = ReadChar();
            // A tag name must start with a letter or underscore; a bare ":" or ":5" is rejected.
            if (readChar != 0x5F && !char.IsLetter((char)readChar)) // Not _ and not letter? Invalid token
            {
                throw new SieveException(script, Strings.Filters.Sieve.InvalidTagName);
            }

            StringBuilder builder = new();
            builder.Append((char)readChar);

            while ((readChar = PeekChar()) != -1 && (char.IsLetterOrDigit((char)readChar) || readChar == 0x5F)) // not EOF and letters, underscores
            {
                builder.Append((char)readChar);

                SkipChar();
            }

            // Tags and identifiers are lower-cased so later comparisons are case-insensitive.
            return new SieveToken(SieveToken.TokenType.Tag, builder.ToString().ToLowerInvariant());
        }

        // Quoted string
        if (readChar == 0x22) 
        {
            StringBuilder builder = new();

            while ((readChar = ReadChar()) != 0x22 && readChar != -1) 
            {
                if (readChar == 0x5C) // backslash
                {
                    readChar = ReadChar();
                    if (readChar == -1) {
                        break;
                    }

                    // Only \\ and \" are unescaped; other escapes keep their backslash, so "\n"
                    // stays as two characters.
                    if (readChar != 0x5C && readChar != 0x22) // Not backslash nor double-quote
                    {
                        // If only escaped backslash and quote should be recognized then just append them
                        builder.Append("\\");
                    }

                    builder.Append((char)readChar);
                }
                else 
                {
                    builder.Append((char)readChar);
                }
            }

            if (readChar == -1)
            {
                throw new SieveException(script, Strings.Filters.Sieve.UnexpectedEndOfScript);
            }

            return new SieveToken(SieveToken.TokenType.QuotedString, builder.ToString());
        }

        // Digits
        if (char.IsDigit((char)readChar)) 
        {
            uint value = (uint)(readChar - '0');

            while ((readChar = PeekChar()) != -1 && char.IsDigit((char)readChar)) // Not EOF and digit
            {
                // No overflow check: in this unchecked arithmetic large numbers wrap around modulo
                // 2^32.
                value *= 10;
                value += (uint)(readChar - '0');

                SkipChar();
            }

            switch (readChar) 
            {
                case 0x4B: // K
                case 0x6B: // k
                    // Size suffixes multiply by powers of two: "2K" gives 2048 and "1M" gives
                    // 1048576; shifting can also drop high bits.
                    value <<= 10;
                    SkipChar();
                    break;
                case 0x4D: // M
                case 0x6D: // m
                    value <<= 20;
                    SkipChar();
                    break;
                case 0x47: // G
                case 0x67: // g
                    value <<= 30;
                    SkipChar();
                    break;
            }

            return new SieveToken(SieveToken.TokenType.Number, value.ToString(CultureInfo.InvariantCulture));
        }

        // Identifier?
        if (readChar != 0x5F && !char.IsLetter((char)readChar)) 
        {
            // No, it's a something else, probably token?
            return new SieveToken(SieveToken.TokenType.Separator, new string((char)readChar, 1));
        }

        StringBuilder token = new();
        token.Append((char)readChar);

        while ((readChar = PeekChar()) != -1 && (char.IsLetterOrDigit((char)readChar) || readChar == 0x5F)) // not EOF and letters, underscores
        {
            token.Append((char)readChar);

            SkipChar();
        }

        // "text:" starts a multi-line string; the rest of that line may hold only whitespace and a
        // hash comment.
        if (string.Compare(token.ToString(), "text", StringComparison.InvariantCultureIgnoreCase) == 0 && readChar == ':') // text: sign marks start of multi-line string
        {
            // Exclude text: from value
            token.Remove(0, token.Length);
            SkipChar(); // Skip ":"
            SkipWhitespace(true, false, false); // Skip whitespace and hash comment on the same line

            string s;

            // Lines are joined without newlines, and one leading "." is removed for dot-stuffing,
            // so "..x" becomes ".x".
            while ((s = ReadLine()) != null && s != ".") // EOF not found and not '.' (mark of multi-line end)
            {
                token.Append(s.StartsWith(".") ? s.Substring(1) : s);
            }

            if (s == null)
            {
                throw new SieveException(script, Strings.Filters.Sieve.UnexpectedEndOfScript2);
            }

            return new SieveToken(SieveToken.TokenType.MultiLineString, token.ToString());
        }

        // Identifier token it is
        SieveToken result = new SieveToken(SieveToken.TokenType.Identifier, token.ToString().ToLowerInvariant(), lastHashComment);
        // Clearing the comment ensures it attaches only to the first identifier that follows it.
        lastHashComment = null;

        return result;
    }

    /// <summary>
    /// Reads next token of the script.
    /// </summary>
    /// <returns>
    /// The next token or <c>EndOfFile</c> otherwise.
    /// </returns>
    public SieveToken ReadToken()
    {
        // A peeked token is returned first so peeking never loses a token.
        SieveToken result = currentToken ?? ParseToken();
        currentToken = null;

        return result;
    }

    /// <summary>
    /// Peeks next token of the script.
    /// </summary>
    /// <returns>
    /// The next token or <c>EndOfFile</c> otherwise.
    /// </returns>
    public SieveToken PeekToken()
    {
        // Repeated peeks return the same token until ReadToken consumes it.
        return currentToken ??= ParseToken();
    }
}
