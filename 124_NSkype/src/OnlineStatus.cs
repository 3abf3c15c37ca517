namespace NSkype
{
	/// <summary>Defines online statuses.</summary>
	public enum OnlineStatus
	{
		/// <summary>Unknown online status.</summary>
		Unknown = -1,

		/// <summary>Offline.</summary>
		Offline = 0,

		/// <summary>Online.</summary>
		Online = 1,

		/// <summary>Away.</summary>
		Away = 2,

		/// <summary>Not available.</summary>
		NotAvailable = 3,

		/// <summary>Do not disturb.</summary>
		DoNotDisturb = 4,

		/// <summary>Skype out.</summary>
		SkypeOut = 5,

		/// <summary>Skype me.</summary>
		SkypeMe = 6,
	}
}
