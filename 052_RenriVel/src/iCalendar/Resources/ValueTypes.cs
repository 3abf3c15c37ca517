/*
 * Fixed English message texts for the iCalendar value parsers and recurrence rules. Each property
 * returns a constant string on every read. None of them has a {0} placeholder, so each is used as
 * it stands, with no formatting arguments.
 */
namespace RenriVel.Resources.iCalendar
{
	/// <summary>
	/// The texts of the iCalendar value parsers, in their plain English form (the first commit has
	/// no .resx).
	/// </summary>
	internal static class ValueTypes
	{
		/// <summary>
		/// Each of the first six texts names the RFC 5545 value type whose parsing failed, and none
		/// ends with a full stop.
		/// </summary>
		internal static string InvalidDateValue => "Invalid DATE value";

		internal static string InvalidDatetimeValue => "Invalid DATE-TIME value";

		internal static string InvalidDurationValue => "Invalid DURATION value";

		internal static string InvalidPeriodValue => "Invalid PERIOD value";

		internal static string InvalidTimeValue => "Invalid TIME value";

		internal static string InvalidUtcOffsetValue => "Invalid UTC-OFFSET value";

		internal static string TheICalendarComposerFailed => "The day of the week is not valid in an iCalendar recurrence.";

		internal static string TheICalendarRecurrence => "The iCalendar recurrence frequency is not valid.";

		/// <summary>
		/// Same wording as the property above, without the closing full stop.
		/// </summary>
		internal static string TheICalendarRecurrence2 => "The iCalendar recurrence frequency is not valid";

		internal static string TheICalendarRecurrence3 => "The iCalendar recurrence rule has no FREQ part.";

		internal static string TheICalendarRecurrence4 => "The iCalendar recurrence rule has an invalid day name.";

		internal static string TheICalendarRecurrence5 => "The iCalendar recurrence rule has an invalid BYDAY value.";
	}
}
