namespace RenriVel.Resources.UI.Controls {
	// Plain strings: the first commit has no .resx for this resource class.
	public class ControlSidebar_base {
		internal ControlSidebar_base() {
		}

		public static string AccountSettingsMenuItem => "Account settings";

		public static string AddEmail => "Add e-mail address";

		public static string AddNewTask => "Add a new task";

		public static string AddTelephone => "Add telephone number";

		public static string AddToContacts => "Add to contacts";

		public static string AlwaysOnTop => "Always on top";

		public static string AttachmentHistory => "Attachment history";

		public static string CallFrom => "Call from";

		public static string CallTo => "Call to";

		public static string CommunicationHistory => "Communication history";

		public static string ContactDetails => "Contact details";

		public static string Contacts => "Contacts";

		public static string Date => "Date";

		public static string Filter => "Filter";

		public static string NameNotSet => "(name not set)";

		public static string NoContactSelected => "No contact selected";

		public static string Settings => "Settings";

		public static string TargetFolderIsNotCompatible => "The target folder cannot hold these items.";
	}
}
