using System;

namespace RenriVel.Protocols.Slack;

/// <summary>
/// Exception that occured during communication with Slack.
/// </summary>
public class SlackException : Exception
{
    /// <summary>
    /// The error code is kept apart from the message so callers can filter on it.
    /// </summary>
    public SlackException(string message, string errorCode)
        : base(message)
    {
        ErrorCode = errorCode;
    }
    
    /// <summary>
    /// Gets the error code reported by Slack.
    /// </summary>
    public string ErrorCode { get; }
}
