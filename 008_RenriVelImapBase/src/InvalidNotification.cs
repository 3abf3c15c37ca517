/*
 * Wraps the exception from a response that could not be read, under the placeholder name "---".
 * ToString shows only the message for an ArgumentException whose Data holds "WTF7", and the full
 * exception text otherwise.
 */
namespace RenriVel.Imap.Base;

public class InvalidNotification : Notification
{
    public InvalidNotification(Exception exception)
        : base("---")
    {
        Exception = exception;
    }

    public Exception Exception { get; }

    public override string ToString()
    {
        if (Exception is ArgumentException ae && ae.Data.Contains("WTF7"))
        {
            return Exception.Message;
        }
        else
        {
            return Exception.ToString();
        }
    }
}
