/*
 * Turns the token stream of a SieveTokenizer into typed values for a parser: strings, string
 * lists, identifiers, tags, numbers and semicolons. Each reader takes one token, checks its kind,
 * and on the wrong kind throws a SieveException carrying the script text. The Skip methods walk
 * over a whole test or a brace-delimited block and rebuild it as text from the tokens' raw values,
 * so a caller can keep a part of the script it does not convert. All methods consume from the one
 * shared tokenizer, so they must be called in the order the tokens appear in the script.
 */
namespace RenriVel.Filters.Sieve;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

class SieveLexerHelper
{
    /// <summary>
    /// The only state here; every read advances the same tokenizer position that any other user of
    /// this tokenizer sees.
    /// </summary>
    readonly SieveTokenizer tokenizer;

    public SieveLexerHelper(SieveTokenizer tokenizer)
    {
        this.tokenizer = tokenizer;
    }

    public string ReadString()
    {
        // Accepts either a quoted string or a text: multi-line string and returns its decoded
        // value; any other token, end of file included, is consumed and named by its type in the
        // error.
        SieveToken token = tokenizer.ReadToken();

        switch (token.Type)
        {
            case SieveToken.TokenType.MultiLineString:
            case SieveToken.TokenType.QuotedString:
                if (token.Value is not null)
                {
                    return token.Value;
                }

                break;
        }

        throw new SieveException(tokenizer.script, string.Format(Resources.Filters.Sieve.ExpectedStringTokenBut, token.Type));
    }

    public string[] ReadStringList()
    {
        SieveToken token = tokenizer.ReadToken();

        switch (token.Type)
        {
            case SieveToken.TokenType.MultiLineString:
            case SieveToken.TokenType.QuotedString:
                if (token.Value is not null)
                {
                    // A single string becomes a one-element array, so callers can treat "a" and
                    // ["a"] alike.
                    return new string[] { token.Value };
                }

                break;
            case SieveToken.TokenType.Separator:
                if (token.Value == "[")
                {
                    List<string> values = new();

                    // Each pass reads one string and then the separator after it, ending on "]";
                    // ["a","b"] yields two elements, and "[]" throws because "]" is not a string.
                    do
                    {
                        token = tokenizer.ReadToken();

                        if (token.Type is not SieveToken.TokenType.MultiLineString and not SieveToken.TokenType.QuotedString ||
                            token.Value is null)
                        {
                            throw new SieveException(tokenizer.script, Resources.Filters.Sieve.UnexpectedTokenInString);
                        }

                        values.Add(token.Value);
                        token = tokenizer.ReadToken();

                        if (token.Type != SieveToken.TokenType.Separator || (token.Value != "," && token.Value != "]"))
                        {
                            throw new SieveException(tokenizer.script, Resources.Filters.Sieve.UnexpectedTokenInString2);
                        }
                    }
                    while (token.Value != "]");

                    return values.ToArray();
                }

                break;
        }

        throw new SieveException(tokenizer.script, string.Format(Resources.Filters.Sieve.ExpectedStringListToken, token.Type));
    }

    public string ReadIdentifier()
    {
        SieveToken token = tokenizer.ReadToken();

        if (token.Type == SieveToken.TokenType.Identifier && token.Value is not null)
        {
            return token.Value;
        }

        throw new SieveException(tokenizer.script, string.Format(Resources.Filters.Sieve.ExpectedIdentifierToken, token.Type));
    }

    public string ReadWholeTest()
    {
        // The block text follows the test text with no separator added; for exists "x" { keep; }
        // the test gives "exists \"x\" " and the block gives "{ keep; }".
        string test = SkipAndReturnTest();
        string block = SkipAndReturnBlock();

        return test + block;
    }

    public void SkipTest()
    {
        SkipAndReturnTest();
    }

    public string SkipAndReturnTest()
    {
        // Rebuilds one test starting at its identifier: header :contains "subject" ["a","b"] comes
        // back as header :contains "subject" ["a","b"], with a space after each simple argument
        // and none inside the list.
        StringBuilder builder = new();
        SieveToken token = tokenizer.ReadToken();

        if (token.Type != SieveToken.TokenType.Identifier)
        {
            throw new SieveException(tokenizer.script, string.Format(Resources.Filters.Sieve.ExpectedIdentifierToken, token.Type));
        }

        // Get comment before block.
        if (token.Comment is not null)
        {
            // The tokenizer stored the comment without its hash, so '#' is restored and the
            // comment gets its own line.
            builder.AppendLine(string.Concat(
                '#', token.Comment));
        }

        builder.Append(token.RawValue + " ");

        // Skip tags, strings and other stuff but not separators.
        while (true)
        {
            // Peek rather than read, so the token that ends the arguments stays unconsumed for the
            // test-list check below or for the caller.
            token = tokenizer.PeekToken();

            if (token.Type is SieveToken.TokenType.Number or
                SieveToken.TokenType.QuotedString or
                SieveToken.TokenType.MultiLineString or
                SieveToken.TokenType.Tag)
            {
                builder.Append(tokenizer.ReadToken().RawValue + " ");
            }
            else if (token.Type == SieveToken.TokenType.Separator && token.Value == "[")
            {
                // Consumes the "[" held by the peek; token still refers to that same object, so
                // its raw value is the bracket itself.
                tokenizer.ReadToken();
                builder.Append(token.RawValue);

                do
                {
                    token = tokenizer.ReadToken();

                    if (token.Type is not SieveToken.TokenType.MultiLineString and not SieveToken.TokenType.QuotedString)
                    {
                        throw new SieveException(tokenizer.script, Resources.Filters.Sieve.UnexpectedTokenInString3);
                    }

                    // Elements and separators are copied with no spaces between them.
                    builder.Append(token.RawValue);
                    token = tokenizer.ReadToken();

                    if (token.Type != SieveToken.TokenType.Separator || (token.Value != "," && token.Value != "]"))
                    {
                        throw new SieveException(tokenizer.script, Resources.Filters.Sieve.UnexpectedTokenInString4);
                    }

                    builder.Append(token.RawValue);
                }
                while (token.Value != "]");
            }
            else
            {
                break;
            }
        }

        // Skip tests in a test-list.
        if (token.Type == SieveToken.TokenType.Separator && token.Value == "(")
        {
            // After the argument loop, token is the peeked, unread token that stopped it.
            builder.Append(tokenizer.ReadToken().RawValue + " ");

            do
            {
                // Each list element is itself a full test read recursively; anyof (true, false)
                // becomes "anyof ( true , false ) ".
                builder.Append(SkipAndReturnTest());

                token = tokenizer.ReadToken();

                if (token.Type != SieveToken.TokenType.Separator || (token.Value != "," && token.Value != ")"))
                {
                    throw new SieveException(tokenizer.script, Resources.Filters.Sieve.UnexpectedTokenInTest);
                }

                builder.Append(token.RawValue + " ");
            }
            while (token.Value != ")");

            return builder.ToString();
        }
        else if (token.Type == SieveToken.TokenType.Identifier)
        {
            // An identifier directly after the arguments is read as a nested test, such as one
            // test wrapping another, and its text is appended.
            builder.Append(SkipAndReturnTest());
        }

        return builder.ToString();
    }

    public void SkipBlock()
    {
        SkipAndReturnBlock();
    }

    public string SkipAndReturnBlock()
    {
        StringBuilder builder = new();
        // Starts at 1 because the opening brace is read before the loop; the loop ends when the
        // matching "}" brings it back to 0.
        int depth = 1;

        SieveToken token = tokenizer.ReadToken();

        if (token.Type != SieveToken.TokenType.Separator || token.Value != "{")
        {
            throw new SieveException(tokenizer.script, string.Format(Resources.Filters.Sieve.ExpectedBlockStartToken, token.Type));
        }

        builder.Append(token.RawValue);

        do
        {
            token = tokenizer.ReadToken();

            // Checked before RawValue is used, since an end-of-file token has no text, and so an
            // unclosed block throws instead of reading forever.
            if (token.Type == SieveToken.TokenType.EndOfFile)
            {
                throw new SieveException(tokenizer.script, Resources.Filters.Sieve.UnexpectedEndOfScript);
            }

            if (token.Type == SieveToken.TokenType.Separator)
            {
                if (token.Value == "{")
                {
                    ++depth;
                }
                else if (token.Value == "}")
                {
                    --depth;
                }
            }

            // Semicolons attach to the preceding token and every other token gets one leading
            // space, so { keep; } is rebuilt as "{ keep; }". Comments attached to identifiers
            // inside the block are not carried into the text.
            if (token.Type == SieveToken.TokenType.Separator && token.Value == ";")
            {
                builder.Append(token.RawValue);
            }
            else
            {
                builder.Append(" " + token.RawValue);
            }
        }
        while (depth > 0);

        return builder.ToString();
    }

    public void SkipSemicolon()
    {
        SieveToken token = tokenizer.ReadToken();

        if (token.Type != SieveToken.TokenType.Separator || token.Value != ";")
        {
            throw new SieveException(tokenizer.script, string.Format(Resources.Filters.Sieve.ExpectedSemicolonToken, token.Type));
        }
    }

    public bool IsNextTokenTaggedParameter()
    {
        // Only peeks, so the tag is still there for ReadTaggedParameter.
        SieveToken token = tokenizer.PeekToken();

        return token.Type == SieveToken.TokenType.Tag;
    }

    public string ReadTaggedParameter()
    {
        SieveToken token = tokenizer.ReadToken();

        if (token.Type == SieveToken.TokenType.Tag && token.Value is not null)
        {
            // The value has no leading colon and is already lowercase.
            return token.Value;
        }

        throw new SieveException(tokenizer.script, string.Format(Resources.Filters.Sieve.ExpectedTagTokenButGot, token.Type));
    }

    public uint ReadNumber()
    {
        SieveToken token = tokenizer.ReadToken();

        if (token.Type == SieveToken.TokenType.Number)
        {
            // The tokenizer builds number values as decimal strings of a uint with any size suffix
            // already applied, so "1K" arrives here as "1024".
            return Convert.ToUInt32(token.Value, CultureInfo.InvariantCulture);
        }

        throw new SieveException(tokenizer.script, string.Format(Resources.Filters.Sieve.ExpectedTagTokenButGot2, token.Type));
    }
}
