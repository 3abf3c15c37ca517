namespace RenriVel.Schedule.Itip
{
	public class MissingMasterException : ItipException
	{
		/// <summary>
		/// Chains to the overload taking an inner exception, passing null, so the fixed message is
		/// defined in one place only.
		/// </summary>
		public MissingMasterException() : this(null)
		{
		}

		public MissingMasterException(System.Exception? innerException)
			: base("Invalid schedule item instance - no master item found in local store", innerException)
		{
		}
	}

	public class UnsupportedMethodException : ItipException
	{
		/// <summary>
		/// Quotes the unsupported method name in the message; the overload below passes an optional
		/// inner exception.
		/// </summary>
		public UnsupportedMethodException(string method) : this(method, null)
		{
		}

		public UnsupportedMethodException(string method, System.Exception? innerException)
			: base($"The method \"{method}\" is not supported", innerException)
		{
		}
	}

	/// <summary>
	/// The stored item an iTIP message was matched with was removed or changed meanwhile.
	/// </summary>
	public class ItemChangedException : ItipException
	{
		public ItemChangedException(string message)
			: base(message)
		{
		}
	}
}
