namespace NSkype
{
	/// <summary>Defines the types of a call.</summary>
	public enum CallType
	{
		/// <summary>Unknown call type.</summary>
		Unknown = -1,

		/// <summary>Incoming PSTN call.</summary>
		IncomingPstn = 0,

		/// <summary>Outgoing PSTN call.</summary>
		OutgoingPstn = 1,

		/// <summary>Incoming Skype direct call.</summary>
		IncomingP2p = 2,

		/// <summary>Outgoing Skype direct call.</summary>
		OutgoingP2p = 3,
	}
}
