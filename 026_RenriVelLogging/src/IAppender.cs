namespace RenriVel.Logging;

/// <summary>
/// Append is called from the logger's output thread, or from the caller's thread once queueing has
/// stopped.
/// </summary>
public interface IAppender
{
    /// <summary>
    /// Appends a message.
    /// </summary>
    /// <param name="message">The message to append.</param>
    void Append(in LogMessage message);

    /// <summary>
    /// Terminates the appender. Any subsequent messages appended will be ignored.
    /// </summary>
    void Terminate();
}
