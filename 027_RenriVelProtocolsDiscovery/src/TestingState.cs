namespace RenriVel.Protocols.Discovery
{
	/// <summary>
	/// The progress state reported while a configuration test is running.
	/// </summary>
	public enum TestingState
	{
		/// <summary>
		/// No configuration test is running.
		/// </summary>
		None,

		/// <summary>
		/// Client is establishing a connection to the specified host and port.
		/// </summary>
		Connecting,

		/// <summary>
		/// Client is verifying supplied credentials.
		/// </summary>
		Authenticating,

		/// <summary>
		/// Configuration test succeeded, no intervention or state change is required.
		/// </summary>
		Ok,

		/// <summary>
		/// Configuration test failed, the connection will be terminated.
		/// </summary>
		Failed
	}
}
