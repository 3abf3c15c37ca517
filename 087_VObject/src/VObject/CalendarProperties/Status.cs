using VObject.Properties;
using VObject.Values;

namespace VObject.CalendarProperties
{
	/// <summary>
	/// The overall status or confirmation for the calendar component.
	/// </summary>
	public class Status : TextProperty
	{
		/// <summary>
		/// Indicates an event is tentative
		/// </summary>
		public static readonly Status Tentative = new ImmutableStatus("TENTATIVE");

		/// <summary>
		/// Indicates an event is confirmed
		/// </summary>
		public static readonly Status Confirmed = new ImmutableStatus("CONFIRMED");

		/// <summary>
		/// Indicates an event is cancelled
		/// </summary>
		public static readonly Status Cancelled = new ImmutableStatus("CANCELLED");

		/// <summary>
		/// Indicates an attendee must respond
		/// </summary>
		public static readonly Status NeedsAction = new ImmutableStatus("NEEDS-ACTION");

		/// <summary>
		/// Indicates an attendee has responded
		/// </summary>
		public static readonly Status Completed = new ImmutableStatus("COMPLETED");

		/// <summary>
		/// Indicates the to-do is in progress
		/// </summary>
		public static readonly Status InProcess = new ImmutableStatus("IN-PROCESS");

		/// <summary>
		/// Indicates the to-do is in draft status
		/// </summary>
		public static readonly Status Draft = new ImmutableStatus("DRAFT");

		/// <summary>
		/// Indicates the to-do is in final status
		/// </summary>
		public static readonly Status Final = new ImmutableStatus("FINAL");

		/// <summary>
		/// Constructs a status
		/// </summary>
		/// <param name="status">The status value</param>
		public Status(string status)
			: base("STATUS", status)
		{
		}

		/// <summary>
		/// Constructs a status
		/// </summary>
		/// <param name="parameters">The status parameters</param>
		/// <param name="status">The status value</param>
		public Status(ParameterCollection parameters, string status)
			: base("STATUS", parameters, status)
		{
		}

		/// <summary>
		/// Constructs a status from a giiven value
		/// </summary>
		/// <param name="parameters">The status parameters</param>
		/// <param name="value">The status value</param>
		public Status(ParameterCollection parameters, Value value)
			: base("STATUS", parameters, value)
		{
		}

		/// <summary>
		/// A base class for non-editable status values
		/// </summary>
		private class ImmutableStatus : Status
		{
			/// <summary>
			/// Backs the shared status constants, which span event, to-do and journal values.
			/// </summary>
			public ImmutableStatus(string value)
				: base(value) { }

			/// <summary>
			/// Returns true so the static status instances cannot be changed by any caller.
			/// </summary>
			protected override bool IsImmutable
			{
				get { return true; }
			}
		}
	}
}
