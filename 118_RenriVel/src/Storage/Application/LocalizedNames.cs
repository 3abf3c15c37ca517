namespace RenriVel.Storage.Application
{
	/// <summary>
	/// The display names of the special folders (the plain English names; the first commit holds
	/// no localized resources for them).
	/// </summary>
	public static class LocalizedNames
	{
		public static string Inbox => "Inbox";

		public static string AllInboxes => "All Inboxes";

		public static string Drafts => "Drafts";

		public static string Sent => "Sent";

		public static string Trash => "Trash";

		public static string Contacts => "Contacts";
	}
}
