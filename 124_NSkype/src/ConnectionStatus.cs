namespace NSkype
{
	/// <summary>Defines the connection statuses.</summary>
	public enum ConnectionStatus
	{
		/// <summary>Skype is offline.</summary>
		Offline = 0,

		/// <summary>Skype is connecting.</summary>
		Connecting = 1,

		/// <summary>Skype is updating/roaming to another SC.</summary>
		Pausing = 2,

		/// <summary>Skype is online.</summary>
		Online = 3,

		/// <summary>Skype is logged out.</summary>
		LoggedOut = 4,
	}
}
