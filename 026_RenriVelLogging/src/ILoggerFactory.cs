namespace RenriVel.Logging;

/// <summary>
/// Creates loggers based on the calling type.
/// </summary>
public interface ILoggerFactory
{
    /// <summary>
    /// Creates a logger that knows where it is being used.
    /// </summary>
    /// <param name="context"></param>
    /// <returns></returns>
    ILogger CreateLogger(object context);
}
