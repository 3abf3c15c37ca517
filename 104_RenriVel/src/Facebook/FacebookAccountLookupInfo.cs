namespace RenriVel.Facebook
{
	/// <summary>
	/// Represents simple info for Facebook account lookup.
	/// </summary>
	public class FacebookAccountLookupInfo
	{
		#region Properties

		/// <summary>
		/// Gets or sets the account's email address where to send message.
		/// </summary>
		public string MailAddress { get; set; }

		#endregion
	}
}
