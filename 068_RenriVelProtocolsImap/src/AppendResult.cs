namespace RenriVel.Protocols.Imap;

/// <summary>
/// How an APPEND of a local message to the server ended; each outcome is its own class, so the
/// upload loop can tell them apart by type.
/// </summary>
internal abstract class AppendResult
{
    /// <summary>
    /// Stored, and the local copy is matched with the server's.
    /// </summary>
    public static AppendResult OK { get; } = new AppendResultOK();

    /// <summary>
    /// Stored, but the server's UID of the new message could not be learnt.
    /// </summary>
    public static AppendResult NoUid { get; } = new AppendResultNoUid();

    /// <summary>
    /// The target folder does not exist ([TRYCREATE], RFC 3501 6.3.11).
    /// </summary>
    public static AppendResult TryCreate { get; } = new AppendResultTryCreate();

    /// <summary>
    /// Stored, but the stored message could not be synchronized back.
    /// </summary>
    public static AppendResult FailedToSynchronize { get; } = new AppendResultFailedToSynchronize();

    /// <summary>
    /// The server refuses the message for its size ([TOOBIG], RFC 5530).
    /// </summary>
    public static AppendResult TooBig { get; } = new AppendResultTooBig();

    /// <summary>
    /// QQ Mail has already stored the sent message it got by SMTP.
    /// </summary>
    public static AppendResult QQMail_MailHasSavedBySMTP { get; } = new AppendResultQQMail_MailHasSavedBySMTP();

    /// <summary>
    /// The server cannot take it now ([UNAVAILABLE], RFC 5530); worth another try soon.
    /// </summary>
    public static AppendResult Unavailable(string message) => new AppendResultTemporarilyUnavailable(message);

    public static AppendResult UnknownFailure(string message, bool transient) => new AppendResultUnknownFailure(message, transient);
}

internal sealed class AppendResultOK : AppendResult
{
}

internal sealed class AppendResultNoUid : AppendResult
{
}

internal sealed class AppendResultTryCreate : AppendResult
{
}

internal sealed class AppendResultFailedToSynchronize : AppendResult
{
}

internal sealed class AppendResultTooBig : AppendResult
{
}

internal sealed class AppendResultQQMail_MailHasSavedBySMTP : AppendResult
{
}

internal sealed class AppendResultTemporarilyUnavailable(string message) : AppendResult
{
    public string Message { get; } = message;
}

internal sealed class AppendResultUnknownFailure(string message, bool transient) : AppendResult
{
    public string Message { get; } = message;

    public bool Transient { get; } = transient;
}
