namespace RenriVel.Protocols.Discovery
{
	/// <summary>
	/// The outcome of one configuration test.
	/// </summary>
	public enum ConfigurationTestResultCode
	{
		/// <summary>
		/// The configuration resulted in a success.
		/// </summary>
		Ok,

		/// <summary>
		/// The username or password are wrong.
		/// </summary>
		InvalidCredentials,

		/// <summary>
		/// Connection cannot be established.
		/// </summary>
		Socket,

		/// <summary>
		/// The configuration resulted in an unexpected failure (proprietary).
		/// </summary>
		Failed,

		/// <summary>
		/// The configuration test was cancelled by the user.
		/// </summary>
		Cancelled
	}
}
