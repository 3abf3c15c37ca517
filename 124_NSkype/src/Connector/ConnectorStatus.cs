namespace NSkype.Connector
{
	/// <summary>Defines statuses of the connector.</summary>
	public enum ConnectorStatus
	{
		/// <summary>No status is set.</summary>
		Unknown = -1,

		/// <summary>API is attached to Skype and ready for use.</summary>
		Attached = 0,

		/// <summary>The state commands need: attached (the same value as Attached).</summary>

		/// <summary>User has not approved application to access the API yet.</summary>
		PendingAuthorization = 1,

		/// <summary>User has refused application to access the API.</summary>
		Refused = 2,

		/// <summary>Skype client is not running or component required to run API is no available.</summary>
		NotAvailable = 3,

		/// <summary>Skype has finished loading and the Control API is now available.</summary>
		Available = unchecked((int)0x8001),
	}
}
