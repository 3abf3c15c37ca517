using System.Diagnostics;

namespace RenriVel.Imap.Base;

/// <summary>
/// What a literal being sent needs from the connection: which literal forms the server takes
/// (LITERAL+ / LITERAL-, RFC 7888), the wait for the server's "+" go-ahead, and the timer that
/// times the server's answers.
/// </summary>
internal interface ILiteralCompletion
{
    bool CanLiteralPlus { get; }

    bool CanLiteralMinus { get; }

    ResponseTimer Timer { get; }

    /// <summary>
    /// Waits for the continuation request ("+ ...") and gets ready for the next one.
    /// </summary>
    Task AwaitAndResetAsync(CancellationToken cancellationToken);
}

/// <summary>
/// Times how long the server takes to answer: runs while an answer is awaited, stops while the
/// client itself is busy (sending literal data), and tells when the allowed time is over.
/// </summary>
internal sealed class ResponseTimer
{
    private readonly Stopwatch stopwatch = new();

    public ResponseTimer(TimeSpan timeout)
    {
        Timeout = timeout;
    }

    public TimeSpan Timeout { get; set; }

    public bool Running => stopwatch.IsRunning;

    public TimeSpan Elapsed => stopwatch.Elapsed;

    public bool Expired => stopwatch.IsRunning && Timeout > TimeSpan.Zero && stopwatch.Elapsed > Timeout;

    /// <summary>
    /// Starts timing from zero.
    /// </summary>
    public void Start() => stopwatch.Restart();

    public void Stop() => stopwatch.Stop();
}
