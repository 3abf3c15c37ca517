using System;

namespace RenriVel.Schedule.Itip
{
	/// <summary>
	/// Base of the errors raised while processing iTIP messages.
	/// </summary>
	public class ItipException : Exception
	{
		public ItipException(string message)
			: base(message)
		{
		}

		public ItipException(string message, Exception? innerException)
			: base(message, innerException)
		{
		}

		protected ItipException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}
	}
}
