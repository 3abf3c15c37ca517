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
		Cancelled,

		/// <summary>
		/// The server did not answer in time.
		/// </summary>
		Timeout,

		/// <summary>
		/// The connection is not secure enough to send the credentials.
		/// </summary>
		Insecure,

		/// <summary>
		/// The configuration cannot be tested.
		/// </summary>
		IsNotTestable,

		/// <summary>
		/// The server does not support the configuration.
		/// </summary>
		NotSupported
	}
}
