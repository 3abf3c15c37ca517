/*
 * Holds the English texts the online-meeting providers show, each as a static read-only property
 * that returns a fixed string.
 */
namespace RenriVel.Protocols.OnlineMeeting.Resources
{
	/// <summary>
	/// The online-meeting providers' texts, in their plain English form (the first commit has no .resx).
	/// </summary>
	internal static class Base
	{
		internal static string AuthenticationFailedError => "Authentication with the online meeting provider failed. Check the account's sign-in.";
		internal static string MSTeamsInstantMeeting => "Instant meeting";
		internal static string MSTeamsNoDefaultCalendar => "The Microsoft Teams account has no default calendar.";
		internal static string MeetnRoomName => "Room";
		internal static string NextCloudTalkNotSupported => "The Nextcloud server does not support Nextcloud Talk.";
		internal static string RecurrenceUnsupported => "The online meeting provider does not support recurring meetings.";
		internal static string ZoomRecurrenceEndDateOrCount => "Zoom recurring meetings need an end date or a number of occurrences.";
		internal static string ZoomRecurrenceUnsupported => "Zoom does not support this recurrence.";
		/// <summary>
		/// {0} is the only placeholder, so exactly one argument must be supplied when the text is
		/// formatted.
		/// </summary>
		internal static string UseThisPasswordForMeeting => "Use this password for the meeting: {0}";
		/// <summary>
		/// By the wording, {0} is the meeting ID and {1} the passcode, so format arguments must be
		/// given in that order; the variant below has only {0}.
		/// </summary>
		internal static string DialInDescriptionStringWithPasscode => "Join by phone with meeting ID {0} and passcode {1}:";
		internal static string DialInDescriptionStringWithoutPasscode => "Join by phone with meeting ID {0}:";
		internal static string DialInDescriptionTollFreeNumber => "toll free";
		internal static string YourMeetingIdIs => "Your meeting ID is {0}";
	}
}
