namespace RenriVel.AI.Chat;

using System.Globalization;
using System.Text.RegularExpressions;

/// <summary>
/// Recognises "the request does not fit in the model's context window" errors on the wire and
/// extracts the size of the window from them.
/// </summary>
internal static partial class AIChatContextLimit
{
    /// <summary>
    /// Tells whether an error body reports a request too large for the model's context; the match
    /// is a case-insensitive substring test, so a null or empty body is never a match.
    /// </summary>
    public static bool IsExceeded(string? responseBody)
    {
        if (string.IsNullOrEmpty(responseBody))
        {
            return false;
        }

        // Lowering once lets every phrase below be written in lower case, whatever casing the
        // provider uses.
        var body = responseBody.ToLowerInvariant();

        return body.Contains("context_length_exceeded")
            || body.Contains("context length")
            || body.Contains("context window")
            || body.Contains("context size")
            || body.Contains("prompt is too long")
            || body.Contains("maximum context")
            || body.Contains("too many tokens")
            || body.Contains("input is too long")
            || body.Contains("exceeds the context");
    }

    /// <summary>
    /// Extracts the size of the model's context window from an error body; <c>null</c> when it
    /// is not mentioned.
    /// </summary>
    public static int? TryGetWindow(string? responseBody)
    {
        return TryGetNumber(WindowPattern(), responseBody);
    }

    /// <summary>
    /// Extracts the number of tokens the rejected request adds up to; <c>null</c> when it is not
    /// mentioned.
    /// </summary>
    public static int? TryGetRequestTokens(string? responseBody)
    {
        // Matches against the request itself, never the configured window: providers phrase the
        // token verb either way ("... resulted in 5666 tokens" when the prompt does not fit,
        // "... requested 2623 tokens" when the output budget does not).
        return TryGetNumber(RequestTokensPattern(), responseBody);
    }

    private static int? TryGetNumber(Regex pattern, string? text)
    {
        if (string.IsNullOrEmpty(text) || pattern.Match(text) is not { Success: true } match)
        {
            return null;
        }

        // Takes the first alternative that matched, since each provider phrasing captures into its
        // own group; thousands separators are stripped, so "128,000" parses as 128000, and a zero
        // or a value too large for an int reads as not mentioned.
        if (!int.TryParse(match.Groups.Cast<Group>().Skip(1).First(group => group.Success).Value.Replace(",", ""), NumberStyles.None, CultureInfo.InvariantCulture, out var size) || size <= 0)
        {
            return null;
        }

        return size;
    }

    /// <summary>
    /// Each alternative is one provider phrasing with its own group, e.g. "maximum context length
    /// is 8192" or "n_ctx: 4096".
    /// </summary>
    private static Regex? windowPatternInstance;
    private static Regex WindowPattern() => windowPatternInstance ??= new Regex(@"maximum context length is (\d[\d,]*)|> ?(\d[\d,]*) maximum|context (?:length|window|size) of (?:only )?(\d[\d,]*)|n_ctx\W{0,5}(\d+)|limit of (\d[\d,]*) tokens", RegexOptions.IgnoreCase);

    private static Regex? requestTokensPatternInstance;
    private static Regex RequestTokensPattern() => requestTokensPatternInstance ??= new Regex(@"resulted in (\d[\d,]*) tokens|requested (\d[\d,]*) tokens|too long: (\d[\d,]*) tokens|n_prompt_tokens\W{0,5}(\d+)", RegexOptions.IgnoreCase);
}
