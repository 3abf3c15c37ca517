/*
 * Exception type with no message or data of its own.
 */
using System;

namespace RenriVel.UI.Mail.Composing;

public class MailBodyExceeededException : Exception
{
    public MailBodyExceeededException()
    { }
}
