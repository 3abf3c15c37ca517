namespace RenriVel.Imap.Base;

/// <summary>
/// A server response that does not follow the IMAP syntax; Input is the part of the line where
/// parsing stopped.
/// </summary>
public class ImapFormatException : FormatException
{
    public ImapFormatException(string message, LineSequence input)
        : base(message)
    {
        Input = input;
        Data["Input"] = input.GetUtf8String();
    }

    public LineSequence Input { get; }
}

/// <summary>
/// The connection is over: the server said BYE or the connection was lost or closed.
/// </summary>
public class ByeException : Exception
{
    public ByeException(string message)
        : base(message)
    {
    }

    public ByeException(string message, Exception? innerException)
        : base(message, innerException)
    {
    }
}
