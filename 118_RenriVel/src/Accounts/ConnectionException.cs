/*
 * Connection-failure account exception that adds no state and passes each constructor's arguments
 * straight to the matching AccountException constructor.
 */
using System;

namespace RenriVel.Accounts;

public class ConnectionException : AccountException
{
	public ConnectionException(IAccount account, string message) : base(account, message)
	{
	}

	/// <summary>
	/// Carries serverMessage separately from message; AccountException receives both, along with
	/// the account.
	/// </summary>
	public ConnectionException(IAccount account, string message, string serverMessage) : base(account, message, serverMessage)
	{
	}

	public ConnectionException(IAccount account, string message, string serverMessage, Exception innerException) : base(account, message, serverMessage, innerException)
	{
	}

	public ConnectionException(IAccount account, string message, Exception innerException) : base(account, message, innerException)
	{
	}
}
