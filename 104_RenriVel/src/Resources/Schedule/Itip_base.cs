/*
 * Supplies the subjects of iMIP mails and the errors for failed sends. Each lookup property
 * fetches its key from one embedded resource set through a ResourceManager built on first use,
 * passing the shared resourceCulture. Changing Culture therefore changes every later text read
 * from this class. One title is a fixed literal instead and sits outside that mechanism.
 */
namespace RenriVel.Resources.Schedule {
	/// <summary>
	/// Resource accessor for the subjects of the iMIP mails (invitations, updates, cancellations and
	/// the attendees' replies) and the errors when such a mail cannot be sent.
	/// </summary>
	internal class Itip_base {
		
		private static System.Resources.ResourceManager resourceMan;
		
		private static System.Globalization.CultureInfo resourceCulture;
		
		internal Itip_base() {
		}
		
		internal static System.Resources.ResourceManager ResourceManager {
			get {
				if (object.ReferenceEquals(resourceMan, null)) {
					// Resources are searched in the assembly that holds this class, under this
					// exact base name.
					resourceMan = new System.Resources.ResourceManager("RenriVel.Resources.Schedule.Itip_base", typeof(Itip_base).Assembly);
				}
				return resourceMan;
			}
		}
		
		internal static System.Globalization.CultureInfo Culture {
			get {
				return resourceCulture;
			}
			set {
				// Null restores the default, and lookups then follow the calling thread's
				// CurrentUICulture.
				resourceCulture = value;
			}
		}
		
		/// <summary>
		/// A literal, so it stays English whatever Culture holds and needs no entry in the resource
		/// set.
		/// </summary>
		internal static string SchedulingErrorTitle => "Scheduling error";
		
		/// <summary>
		/// The seven AttendeeReply keys below and the four Organizer keys further down are looked
		/// up the same way, and a key missing from the resources yields null.
		/// </summary>
		internal static string AttendeeReplyAcceptSubject => ResourceManager.GetString("AttendeeReplyAcceptSubject", resourceCulture);
		
		internal static string AttendeeReplyCompletedSubject => ResourceManager.GetString("AttendeeReplyCompletedSubject", resourceCulture);
		
		internal static string AttendeeReplyCounterSubject => ResourceManager.GetString("AttendeeReplyCounterSubject", resourceCulture);
		
		internal static string AttendeeReplyDeclineSubject => ResourceManager.GetString("AttendeeReplyDeclineSubject", resourceCulture);
		
		internal static string AttendeeReplyInProcessSubject => ResourceManager.GetString("AttendeeReplyInProcessSubject", resourceCulture);
		
		internal static string AttendeeReplyRefreshSubject => ResourceManager.GetString("AttendeeReplyRefreshSubject", resourceCulture);
		
		internal static string AttendeeReplyTentativeSubject => ResourceManager.GetString("AttendeeReplyTentativeSubject", resourceCulture);
		
		/// <summary>
		/// Read fresh on each access, so a Culture change between two reads gives two languages.
		/// </summary>
		internal static string CannotSendiMIPMessage => ResourceManager.GetString("CannotSendiMIPMessage", resourceCulture);
		
		internal static string CannotSendiMIPMessageNoOutbox => ResourceManager.GetString("CannotSendiMIPMessageNoOutbox", resourceCulture);
		
		internal static string OrganizerCancelSubject => ResourceManager.GetString("OrganizerCancelSubject", resourceCulture);
		
		internal static string OrganizerDeclineCounterSubject => ResourceManager.GetString("OrganizerDeclineCounterSubject", resourceCulture);
		
		internal static string OrganizerRequestSubject => ResourceManager.GetString("OrganizerRequestSubject", resourceCulture);
		
		internal static string OrganizerUpdateRequestSubject => ResourceManager.GetString("OrganizerUpdateRequestSubject", resourceCulture);
	}
}
