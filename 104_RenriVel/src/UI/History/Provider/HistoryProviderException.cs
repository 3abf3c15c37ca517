/*
 * Argument-out-of-range exception that carries a parameter name and message.
 */
using System;

namespace RenriVel.UI.History.Provider;

internal class HistoryProviderException : ArgumentOutOfRangeException
{
	public HistoryProviderException(string paramName, string message)
		: base(paramName, message)
	{
	}
}
