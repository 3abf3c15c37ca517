/*
 * Holds one lexical unit of a Sieve script: its kind, its decoded value and any hash comment that
 * came before it.
 */
namespace RenriVel.Filters.Sieve;

using System;

public class SieveToken
{
    public TokenType Type;
    public string? Value;
    public string? Comment;

    public SieveToken(TokenType type, string? value, string? comment = null)
    {
        Type = type;
        Value = value;
        Comment = comment;
    }

    /// <summary>
    /// Rebuilds script-like text from the token, putting back the quotes of a quoted string and the
    /// colon of a tag; end of file has none.
    /// </summary>
    public string? RawValue => Type switch
    {
        TokenType.EndOfFile => null,
        TokenType.QuotedString => "\"" + Value + "\"",
        TokenType.Tag => ":" + Value,
        TokenType.Identifier => Value,
        TokenType.Number => Value,
        TokenType.Separator => Value,
        TokenType.MultiLineString => Value,
        _ => throw new ArgumentException(),
    };

    public enum TokenType
    {
        Identifier,
        Tag,
        Number,
        QuotedString,
        MultiLineString,
        Separator,
        EndOfFile
    }
}
