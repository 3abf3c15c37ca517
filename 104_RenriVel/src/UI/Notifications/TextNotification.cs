namespace RenriVel.UI.Notifications
{
	/// <summary>
	/// The item of a plain text notification, shown by <see cref="TextNotificationHandler"/>: a title,
	/// the text and, in the system notification only, an additional line (null for none).
	/// </summary>
	public class TextNotification
	{
		public string Title { get; set; }

		public string Text { get; set; }

		public string AdditionalText { get; set; }
	}
}
