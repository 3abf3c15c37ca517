/*
 * Defines the exception raised when a storage operation fails, as a kind of AccountException. Its
 * constructors forward an optional account, a message, and an inner exception or server message to
 * the base class.
 */
namespace RenriVel.Storage.Application;

using RenriVel.Accounts;

using System;

public class OperationException : AccountException
{
    /// <summary>
    /// These first two overloads pass null as the account, so the exception carries no associated
    /// account.
    /// </summary>
    public OperationException(string message) : base(null, message) { }
    public OperationException(string message, Exception innerException) : base(null, message, innerException) { }
    public OperationException(IAccount account, string message) : base(account, message) { }
    public OperationException(IAccount account, string message, Exception innerException) : base(account, message, innerException) { }
    public OperationException(IAccount account, string message, string serverMessage) : base(account, message, serverMessage) { }
}
