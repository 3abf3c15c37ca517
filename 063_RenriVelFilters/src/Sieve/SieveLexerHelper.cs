/*
 * Reads typed Sieve parameters from a shared SieveTokenizer: strings, string lists, identifiers,
 * tags and numbers. It can also skip over a test or a braced block and return that construct
 * rebuilt as text. Each read method consumes the tokens it needs. When a token has the wrong type,
 * it throws a SieveException that carries the tokenizer's script. The skip methods use PeekToken
 * to decide whether the next token still belongs to the current test, so that token stays unread
 * for the next call. Because the tokenizer's position and one-token lookahead are the only state,
 * callers must invoke these methods in the order the constructs appear in the script.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

using Strings = RenriVel.Resources;

namespace RenriVel.Filters.Sieve
{
    /// <summary>
    /// High level Sieve language parser helper.
    /// </summary>
    internal class SieveLexerHelper
    {
        /// <summary>
        /// Every method advances this tokenizer, so a failed or out-of-order call leaves it
        /// positioned after the consumed tokens.
        /// </summary>
        private readonly SieveTokenizer tokenizer;

        /// <summary>
        /// Initializes a new instance of the <see cref="SieveLexerHelper"/> class.
        /// </summary>
        /// <param name="tokenizer">
        /// The tokenizer to read the tokens from.
        /// </param>
        public SieveLexerHelper(SieveTokenizer tokenizer)
        {
            this.tokenizer = tokenizer;
        }

        /// <summary>
        /// Reads string parameter and returns it.
        /// </summary>
        /// <returns>
        /// A string parameter.
        /// </returns>
        public string ReadString()
        {
            SieveToken token = tokenizer.ReadToken();

            switch (token.Type)
            {
                case SieveToken.TokenType.QuotedString:
                case SieveToken.TokenType.MultiLineString:
                    // A string token whose Value is null falls through to the exception below
                    // rather than returning null.
                    if (token.Value != null) 
                    {
                        return token.Value;
                    }

                    break;
            }

            // Reached both for non-string token types and for string tokens with a null value, and
            // the message names the token's type.
            throw new SieveException(tokenizer.script, string.Format(Strings.Filters.Sieve.ExpectedStringTokenBut, token.Type));
        }

        /// <summary>
        /// Reads string list parameter and returns it.
        /// </summary>
        /// <returns>
        /// Reads string list parameter and returns it.
        /// </returns>
        public string[] ReadStringList()
        {
            SieveToken token = tokenizer.ReadToken();

            switch (token.Type)
            {
                case SieveToken.TokenType.QuotedString:
                case SieveToken.TokenType.MultiLineString:
                    if (token.Value != null) 
                    {
                        // A bare string is accepted where a list is expected and is wrapped as a
                        // one-element array, e.g. "a" gives ["a"].
                        return new[] { token.Value };
                    }

                    break;
                case SieveToken.TokenType.Separator:
                    if (token.Value == "[") 
                    {
                        List<string> values = [];

                        // Each pass reads one string and then one separator, where "," continues
                        // the list and "]" ends it, e.g. ["a", "b"] gives {"a", "b"}. An empty
                        // "[]" throws, because the first token after "[" must be a string.
                        do 
                        {
                            token = tokenizer.ReadToken();
                            
                            if ((token.Type != SieveToken.TokenType.MultiLineString && token.Type != SieveToken.TokenType.QuotedString) || token.Value == null)
                            {
                                throw new SieveException(tokenizer.script, Strings.Filters.Sieve.UnexpectedTokenInString);
                            }

                            values.Add(token.Value);

                            token = tokenizer.ReadToken();
                            if (token.Type != SieveToken.TokenType.Separator || (token.Value != "," && token.Value != "]")) 
                            {
                                throw new SieveException(tokenizer.script, Strings.Filters.Sieve.UnexpectedTokenInString2);
                            }
                        } 
                        while (token.Value != "]");

                        return values.ToArray();
                    }

                    break;
            }

            // Also reached when the token is a separator other than "[".
            throw new SieveException(tokenizer.script, string.Format(Strings.Filters.Sieve.ExpectedStringListToken, token.Type));
        }

        /// <summary>
        /// Reads the identifier from the script.
        /// </summary>
        /// <returns>
        /// The identifier.
        /// </returns>
        public string ReadIdentifier()
        {
            SieveToken token = tokenizer.ReadToken();

            if (token.Type == SieveToken.TokenType.Identifier && token.Value != null)
            {
                return token.Value;
            }

            throw new SieveException(tokenizer.script, string.Format(Strings.Filters.Sieve.ExpectedIdentifierToken, token.Type));
        }

        /// <summary>
        /// The block text follows the test text directly, and the space between them comes from the
        /// trailing space that SkipAndReturnTest leaves after its last atom.
        /// </summary>
        public string ReadWholeTest()
        {
            string test = SkipAndReturnTest();
            string block = SkipAndReturnBlock();

            return test + block;
        }

        /// <summary>
        /// Skips the test.
        /// </summary>
        public void SkipTest()
        {
            SkipAndReturnTest();
        }

        /// <summary>
        /// Skips the test and returns it back.
        /// </summary>
        /// <returns>
        /// The test string.
        /// </returns>
        public string SkipAndReturnTest()
        {
            StringBuilder builder = new();

            SieveToken token = tokenizer.ReadToken();

            // The tokenizer attaches the most recent hash comment to the next identifier token, so
            // re-emitting it here keeps that comment as a "#" line above the rebuilt test.
            if (token.Type != SieveToken.TokenType.Identifier)
            {
                throw new SieveException(tokenizer.script, string.Format(Strings.Filters.Sieve.ExpectedIdentifierToken, token.Type));
            }

            if (token.Comment != null) 
            {
                builder.AppendLine($"#{token.Comment}");
            }

            // Every atom is followed by a space so adjacent tokens stay separated in the rebuilt
            // text.
            builder.Append(token.RawValue + " ");

            while (true) 
            {
                // Peeking rather than reading leaves the token that ends the argument run
                // unconsumed, for the test-list and nested-test checks below or for the caller.
                token = tokenizer.PeekToken();

                if (token.Type == SieveToken.TokenType.Number ||
                    token.Type == SieveToken.TokenType.QuotedString ||
                    token.Type == SieveToken.TokenType.MultiLineString ||
                    token.Type == SieveToken.TokenType.Tag)
                {
                    builder.Append(tokenizer.ReadToken().RawValue + " ");

                    continue;
                }

                // Anything other than a number, string, tag or "[" ends the arguments, and that
                // token is still unread at this point.
                if (token.Type != SieveToken.TokenType.Separator || token.Value != "[") 
                {
                    break;
                }

                // This consumes the "[" that was only peeked, and token still refers to it so its
                // raw text is appended next. List items and separators are appended with no
                // spaces, e.g. ["a","b"].
                tokenizer.ReadToken();

                builder.Append(token.RawValue);

                do 
                {
                    token = tokenizer.ReadToken();
                    if (token.Type != SieveToken.TokenType.MultiLineString && token.Type != SieveToken.TokenType.QuotedString) 
                    {
                        throw new SieveException(tokenizer.script, Strings.Filters.Sieve.UnexpectedTokenInString3);
                    }

                    builder.Append(token.RawValue);

                    token = tokenizer.ReadToken();
                    if (token.Type != SieveToken.TokenType.Separator || (token.Value != "," && token.Value != "]")) 
                    {
                        throw new SieveException(tokenizer.script, Strings.Filters.Sieve.UnexpectedTokenInString4);
                    }

                    builder.Append(token.RawValue);
                } 
                while (token.Value != "]");
            }

            // After the arguments, a "(" opens a test list. Each entry is rebuilt recursively and
            // followed by "," or ")", and any other separator throws.
            if (token.Type == SieveToken.TokenType.Separator && token.Value == "(") 
            {
                builder.Append(tokenizer.ReadToken().RawValue + " ");

                do 
                {
                    builder.Append(SkipAndReturnTest());

                    token = tokenizer.ReadToken();
                    if (token.Type != SieveToken.TokenType.Separator || (token.Value != "," && token.Value != ")"))
                    {
                        throw new SieveException(tokenizer.script, Strings.Filters.Sieve.UnexpectedTokenInTest);
                    }

                    builder.Append(token.RawValue + " ");
                } 
                while (token.Value != ")");
            }
            else if (token.Type == SieveToken.TokenType.Identifier) 
            {
                // An identifier directly after the arguments is read as a single nested test,
                // recursively, and any other token is left for the caller.
                builder.Append(SkipAndReturnTest());
            }

            return builder.ToString();
        }

        /// <summary>
        /// Skips the block.
        /// </summary>
        public void SkipBlock()
        {
            SkipAndReturnBlock();
        }

        /// <summary>
        /// Skips the block and returns it back.
        /// </summary>
        /// <returns>
        /// The block string.
        /// </returns>
        public string SkipAndReturnBlock()
        {
            StringBuilder builder = new();

            // Counts unmatched braces, starting at 1 for the opening "{" read below, and the loop
            // stops when the matching "}" returns it to 0. For example, "{ if a { b; } }" moves 1,
            // 2, 1, 0.
            int blockSplit = 1;

            SieveToken token = tokenizer.ReadToken();

            if (token.Type != SieveToken.TokenType.Separator || token.Value != "{") 
            {
                throw new SieveException(tokenizer.script, string.Format(Strings.Filters.Sieve.ExpectedBlockStartToken, token.Type));
            }

            builder.Append(token.RawValue);

            do 
            {
                token = tokenizer.ReadToken();
                // Without this check an unbalanced block would never reach zero, and the tokenizer
                // would keep returning EndOfFile tokens forever.
                if (token.Type == SieveToken.TokenType.EndOfFile)
                {
                    throw new SieveException(tokenizer.script, Strings.Filters.Sieve.UnexpectedEndOfScript);
                }

                if (token.Type == SieveToken.TokenType.Separator) 
                {
                    if (token.Value == "{") 
                    {
                        blockSplit += 1;
                    }
                    else if (token.Value == "}") 
                    {
                        blockSplit -= 1;
                    }
                }

                // Semicolons attach to the preceding token while every other token, including the
                // closing "}", gets a leading space, so "{keep;}" rebuilds as "{ keep; }".
                if (token.Type == SieveToken.TokenType.Separator && token.Value == ";")
                {
                    builder.Append(token.RawValue);
                }
                else
                {
                    builder.Append(" " + token.RawValue);
                }
            } 
            while (blockSplit > 0);

            return builder.ToString();
        }

        /// <summary>
        /// Reads the semicolon token.
        /// </summary>
        public void SkipSemicolon()
        {
            SieveToken token = tokenizer.ReadToken();
            if (token.Type != SieveToken.TokenType.Separator || token.Value != ";")
            {
                throw new SieveException(tokenizer.script, string.Format(Strings.Filters.Sieve.ExpectedSemicolonToken, token.Type));
            }
        }

        /// <summary>
        /// Checks if the next token is tagged paremeter or not.
        /// </summary>
        /// <returns>
        /// True if the token is optional tagged token. False otherwise.
        /// </returns>
        public bool IsNextTokenTaggedParameter()
        {
            // Only peeks, so the tag is still there for ReadTaggedParameter to consume afterward.
            return tokenizer.PeekToken().Type == SieveToken.TokenType.Tag;
        }

        /// <summary>
        /// Reads optional tagged parameter.
        /// </summary>
        /// <returns>
        /// A string.
        /// </returns>
        public string ReadTaggedParameter()
        {
            SieveToken token = tokenizer.ReadToken();

            if (token.Type == SieveToken.TokenType.Tag && token.Value != null)
            {
                // Value is the tag name without its colon, already lowercased by the tokenizer.
                return token.Value;
            }

            throw new SieveException(tokenizer.script, string.Format(Strings.Filters.Sieve.ExpectedTagTokenButGot, token.Type));
        }

        /// <summary>
        /// Reads number.
        /// </summary>
        /// <returns>
        /// Number.
        /// </returns>
        public uint ReadNumber()
        {
            SieveToken token = tokenizer.ReadToken();

            if (token.Type == SieveToken.TokenType.Number)
            {
                // The tokenizer stores numbers as invariant decimal strings with any K, M or G
                // suffix already applied, e.g. 2K arrives here as "2048".
                return Convert.ToUInt32(token.Value, CultureInfo.InvariantCulture);
            }

            throw new SieveException(tokenizer.script, string.Format(Strings.Filters.Sieve.ExpectedTagTokenButGot2, token.Type));
        }
    }
}
