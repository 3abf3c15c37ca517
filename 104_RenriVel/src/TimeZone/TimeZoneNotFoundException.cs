/*
 * Exception type with the four usual constructors, each passing straight to Exception. The
 * protected serialization constructor, together with [Serializable], lets instances be serialized
 * and rebuilt.
 */
using System;
using System.Runtime.Serialization;

namespace RenriVel.TimeZone
{
	[Serializable]
	public class TimeZoneNotFoundException : Exception
	{
		public TimeZoneNotFoundException() : base() { }
		public TimeZoneNotFoundException(string message) : base(message) { }
		public TimeZoneNotFoundException(string message, Exception innerException) : base(message, innerException) { }
		protected TimeZoneNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context) { }

	}
}
