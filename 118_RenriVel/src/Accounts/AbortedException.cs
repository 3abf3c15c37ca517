/*
 * Exception that carries a message and can wrap the exception that caused it.
 */
using System;

namespace RenriVel.Accounts
{
	public class AbortedException : Exception
	{
		public AbortedException (string message) : base(message)
		{
		}

		public AbortedException (string message, Exception innerException) : base(message, innerException)
		{
		}
	}
}
