namespace RenriVel.AI.Chat;

/// <summary>Canonical latest-turn input tokens plus the catalogue's declared window.</summary>
internal sealed record AIChatContextUsage(
    long InputTokens, long? CachedInputTokens, int? ContextWindowTokens)
{
    // Keep complex responses below the catalogue's advertised model limits.
    public const double SafetyMargin = 0.1;

    /// <summary>
    /// With the 10% margin a 128000-token window gives 115200 usable tokens; the cast truncates
    /// toward zero.
    /// </summary>
    public static int GetUsableWindow(int contextWindowTokens) =>
        (int)(contextWindowTokens * (1.0 - SafetyMargin));

    public int? UsableWindowTokens => ContextWindowTokens is { } contextWindow
        ? GetUsableWindow(contextWindow) : null;

    /// <summary>Returns the latest-turn fraction of the usable window.</summary>
    public double? Ratio =>
        UsableWindowTokens is { } window and > 0 ? (double)InputTokens / window : null;
}
