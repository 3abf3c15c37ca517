/*
 * Pause stores the deadline, error and refill date together under one lock, and IsPaused reads
 * them and clears the deadline once the injected clock reaches it. Resume clears only the
 * deadline, so the error and refill date stay until the next Pause overwrites them.
 */
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Net.Http;

namespace RenriVel.Protocols.AI.zaltaVikService;

// Cross-request pause state for quota-driven AI cooldowns. Once paused, AI entry points fail fast
// until the reported quota refill time (capped at MaxDuration) or until the pause is resumed.
internal sealed class AIQuotaPause(TimeProvider timeProvider) {
    internal static readonly TimeSpan MaxDuration = TimeSpan.FromHours(4);

    private readonly TimeProvider _timeProvider = timeProvider;
    private readonly Lock _syncRoot = new();
    private DateTimeOffset? _pausedUntil;
    private AIError? _error;
    private DateTime? _refillDate;

    public void Pause(AIError? error, DateTime? refillDate) {
        var now = _timeProvider.GetUtcNow();
        var pausedUntil = now + MaxDuration;
        if (refillDate is { } refillAt)
        {
            var normalizedRefill = new DateTimeOffset(refillAt.ToUniversalTime());
            // The refill time can only shorten the four-hour cap, and only when it lies strictly
            // in the future: at 10:00 a refill at 11:30 ends the pause at 11:30, while a refill at
            // 15:00 or one already past ends it at 14:00.
            if (normalizedRefill > now && normalizedRefill < pausedUntil)
            {
                pausedUntil = normalizedRefill;
            }
        }

        lock (_syncRoot)
        {
            _pausedUntil = pausedUntil;
            _error = error;
            _refillDate = refillDate;
        }
    }

    public void Resume() {
        lock (_syncRoot)
        {
            _pausedUntil = null;
        }
    }

    public bool IsPaused([NotNullWhen(true)] out Exception? exception) {
        lock (_syncRoot)
        {
            if (_pausedUntil is not { } pausedUntil || _timeProvider.GetUtcNow() >= pausedUntil)
            {
                _pausedUntil = null;
                exception = null;
                return false;
            }

            // A pause stored without an error surfaces as a plain HttpRequestException rather than
            // an AIException.
            exception = _error is { } error
                ? new AIException(error, _refillDate)
                : new HttpRequestException("AI requests are paused because the AI quota is exhausted.", null);
            return true;
        }
    }
}
