using System;

namespace RenriVel.Filters.Sieve;

/// <summary>
/// Abstracted Sieve token and TokenType.
/// </summary>
public class SieveToken
{
    /// <summary>
    /// Sieve token type.
    /// </summary>
    public enum TokenType
    {
        /// <summary>
        /// Identifier token.
        /// </summary>
        Identifier,

        /// <summary>
        /// Optional parameters token.
        /// </summary>
        Tag,

        /// <summary>
        /// Number token.
        /// </summary>
        Number,

        /// <summary>
        /// Single-line string token.
        /// </summary>
        QuotedString,

        /// <summary>
        /// Multi-line string token.
        /// </summary>
        MultiLineString,

        /// <summary>
        /// Separator token.
        /// </summary>
        Separator,

        /// <summary>
        /// Used to identify we have reached the end of script.
        /// </summary>
        EndOfFile
    }

    /// <summary>
    /// The token kind.
    /// </summary>
    public TokenType Type;

    /// <summary>
    /// The token value.
    /// </summary>
    public string Value;

    /// <summary>
    /// The token comment.
    /// </summary>
    public string Comment;

    /// <summary>
    /// Gets the raw token value
    /// </summary>
    public string RawValue
    {
        get
        {
            // Rebuilds source-like text: quoted strings get their quotes back and tags their ":"
            // prefix, e.g. Tag "is" becomes ":is".
            switch (Type)
            {
                case TokenType.QuotedString:
                    return "\"" + Value + "\"";
                case TokenType.Tag:
                    return ":" + Value;
                case TokenType.EndOfFile:
                    // End of file has no source text, so callers that append RawValue add nothing
                    // for it.
                    return null;
                case TokenType.Identifier:
                case TokenType.Number:
                case TokenType.Separator:
                // Multi-line strings return the joined text without the text: header or
                // terminating "." line, so they are not round-tripped to source.
                case TokenType.MultiLineString:
                    return Value;
                default:
                    throw new ArgumentException();
            }
        }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SieveToken"/> class.
    /// </summary>
    /// <param name="type">
    /// The token type.
    /// </param>
    /// <param name="value">
    /// The token value.
    /// </param>
    /// <param name="comment">
    /// The token comment.
    /// </param>
    public SieveToken(TokenType type, string value, string comment = null)
    {
        Type = type;
        Value = value;
        Comment = comment;
    }
}
