namespace RenriVel.Resources
{
	/// <summary>
	/// The iCalendar/vCard reader's texts, in their plain English form (the first commit has no
	/// .resx).
	/// </summary>
	internal static class iCalendar_base
	{
		/// <summary>{0}: the number of an unnamed attachment.</summary>
		internal static string Attachment => "Attachment {0}";

		/// <summary>{0}: the parameter text.</summary>
		internal static string ICalendarParameterNotValid => "The iCalendar parameter is not valid: {0}";

		/// <summary>{0}: the property text.</summary>
		internal static string ICalendarPropertyNotValid => "The iCalendar property is not valid: {0}";

		/// <summary>{0}: the component name.</summary>
		internal static string The0ComponentContains => "The {0} component contains a component that is not allowed in it.";

		/// <summary>{0}: the component name.</summary>
		internal static string The0ComponentIsnTEnded => "The {0} component isn't ended.";

		internal static string TheAttendeePropertyHas => "The ATTENDEE property has more than one value.";

		internal static string TheAttendeePropertyNot => "The ATTENDEE property has no calendar address.";

		/// <summary>{0}: the line read.</summary>
		internal static string TheICalendarDoesnTHave => "The iCalendar doesn't have a BEGIN:VCALENDAR line: {0}";

		/// <summary>{0}: the line read.</summary>
		internal static string TheVCardDoesnTHave => "The vCard doesn't have a BEGIN:VCARD line: {0}";
	}
}
