using RenriVel.Protocols.Resources;
using System;

namespace RenriVel.Protocols.DravaNor;

public class DravaNorException : Exception
{
	/// <summary>
	/// Shown in the operations log unless a thrower turns it off.
	/// </summary>
	public bool ShowInOperationsLog { get; set; } = true;

	public DravaNorException() : base()
	{
	}

	public DravaNorException(string message) : base(message)
	{
	}

	public DravaNorException(string message, Exception innerException) : base(message, innerException)
	{
	}

	/// <summary>
	/// Returns the message of a DravaNorException only if it is non-empty. Any other exception gets
	/// the generic text.
	/// </summary>
	public static string GetUserFacingMessage(Exception exception)
	{
		ArgumentNullException.ThrowIfNull(exception);

		return exception is DravaNorException { Message: { Length: > 0 } message }
			? message
			: Resources.Protocols.DravaNor.OperationFailed;
	}
}
