namespace RenriVel.Schedule.Resources {
	// Plain strings: the first commit has no .resx for this resource class.
	public class ScheduleConvert {
		internal ScheduleConvert() {
		}
		
		public static string Attachment => "Attachment {0}";
		
		public static string RecurringComponentMustHave => "A recurring component must have a start date.";
		
		public static string TheCalendarDoesntContainATimezone => "The calendar doesn't contain a time zone with ID '{0}'.";
		
		public static string TheRecurringResourceComponent => "The recurring component has no valid RECURRENCE-ID.";
		
		public static string ThisItemDoesnTHaveReminder => "This item doesn't have a reminder.";
	}
}
