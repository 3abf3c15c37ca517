namespace RenriVel.AI.Chat;

using System.Globalization;
using Microsoft.Agents.AI;
using Microsoft.Extensions.AI;

/// <summary>
/// Tells the model the current local date and time, supplied per run: a run can last minutes, so
/// a date captured when the client is built would be stale, and its environment label (the base
/// agent instructions) is not refreshed between runs either.
/// </summary>
internal sealed class AIChatCurrentTimeContextProvider : AIContextProvider
{
    private readonly TimeProvider timeProvider;

    /// <summary>
    /// Marks the date line; how the conversation dates its first user message, to drop the stamp
    /// left over from a previous run.
    /// </summary>
    internal const string Prefix = "Current local date and time: ";

    public AIChatCurrentTimeContextProvider(TimeProvider timeProvider)
    {
        this.timeProvider = timeProvider;
    }

    /// <summary>
    /// Runs on every invocation, so each run carries the time read when it starts rather than when
    /// the provider was built.
    /// </summary>
    protected override ValueTask<AIContext> ProvideAIContextAsync(
        InvokingContext context,
        CancellationToken cancellationToken = default)
    {
        return new ValueTask<AIContext>(new AIContext
        {
            Messages = [new ChatMessage(ChatRole.User, Format(this.timeProvider.GetLocalNow()))],
        });
    }

    /// <summary>
    /// Names the weekday in words, with the zero padded ISO date and the time to pin it down; the
    /// UTC offset anchors the instant.
    /// </summary>
    internal static string Format(DateTimeOffset now)
    {
        // For example, a Monday, 3 March 2025 at 09:05 in UTC+1 gives "Current local date and
        // time: Monday 2025-03-03 09:05 (UTC+01:00).", the same in any culture.
        return Prefix + now.ToString("dddd yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture) + " (UTC" + now.ToString("zzz", CultureInfo.InvariantCulture) + ").";
    }
}
