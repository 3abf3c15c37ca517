/*
 * Connection failure at socket level. Its four constructors forward to ConnectionException, adding
 * a server message, an inner exception, or both.
 */
using System;

namespace RenriVel.Accounts;

public class SocketException : ConnectionException
{
    public SocketException(IAccount account, string message) :
        base(account, message)
    {
    }

    public SocketException(IAccount account, string message, Exception innerException) :
        base(account, message, innerException)
    {
    }

    public SocketException(IAccount account, string message, string serverMessage) :
        base(account, message, serverMessage)
    {
    }

    public SocketException(IAccount account, string message, string serverMessage, Exception innerException) :
        base(account, message, serverMessage, innerException)
    {
    }
}
