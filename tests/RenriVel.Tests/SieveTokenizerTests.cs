/*
 * Checks the Sieve tokenizer. The Tokens helper drains ReadToken until EndOfFile, and the tests
 * compare token kinds, values, raw values and attached comments against small scripts. The second
 * test reads a multi-line text: string after a PeekToken.
 */
using RenriVel.Filters.Sieve;
using Xunit;
using T = RenriVel.Filters.Sieve.SieveToken.TokenType;

namespace RenriVel.Tests;

public class SieveTokenizerTests
{
    static List<SieveToken> Tokens(string script)
    {
        var tokenizer = new SieveTokenizer(script);
        var tokens = new List<SieveToken>();
        // The EndOfFile token ends the loop and is never added, so the list holds only real
        // tokens.
        for (var t = tokenizer.ReadToken(); t.Type != T.EndOfFile; t = tokenizer.ReadToken())
            tokens.Add(t);
        return tokens;
    }

    [Fact]
    public void RuleScriptSplitsIntoTokens()
    {
        // The expected values show case folding (IF becomes if, :OVER becomes :over) and the K
        // suffix scaling 2 to 2048. The hash comment attaches to the first token after it, with
        // its leading space kept. Inside the string only the escaped quote is undone, so the
        // backslash-n pair stays as backslash and n.
        var tokens = Tokens("# Spam\r\nIF size :OVER 2K { fileinto \"Junk \\\"x\\\" \\n\"; }");
        Assert.Equal(new[] { T.Identifier, T.Identifier, T.Tag, T.Number, T.Separator, T.Identifier, T.QuotedString, T.Separator, T.Separator },
            tokens.Select(t => t.Type).ToArray());
        Assert.Equal("if", tokens[0].Value);
        Assert.Equal(" Spam", tokens[0].Comment);
        Assert.Null(tokens[1].Comment);
        Assert.Equal(":over", tokens[2].RawValue);
        Assert.Equal("2048", tokens[3].Value);
        Assert.Equal("Junk \"x\" \\n", tokens[6].Value);
    }

    [Fact]
    public void MultiLineStringJoinsLinesAndUndoesDotStuffing()
    {
        var tokenizer = new SieveTokenizer("text: # note\r\nline one\r\n..dot\r\n.\r\n/* c */ stop");
        // PeekToken leaves the token in place, so the following ReadToken returns that same
        // multi-line string.
        Assert.Equal(T.MultiLineString, tokenizer.PeekToken().Type);
        // The comment after text: and the closing dot line are not part of the value. The
        // dot-stuffed ..dot loses one dot, and the lines are joined with no separator, giving line
        // one.dot.
        Assert.Equal("line one.dot", tokenizer.ReadToken().Value);
        Assert.Equal("stop", tokenizer.ReadToken().Value);
        Assert.Equal(T.EndOfFile, tokenizer.ReadToken().Type);
    }
}
