namespace RenriVel.Protocols.Discovery.Resources
{
	/// <summary>
	/// The configuration testers' texts, in their plain English form (the first commit has no .resx).
	/// </summary>
	internal static class Discovery
	{
		internal static string ConnectionFailed => "Connection to the server failed.";

		internal static string CanTStartSecuredCommunication => "The server does not support secured communication (STARTTLS).";

		/// <summary>Followed by the server's reply.</summary>
		internal static string CanTStartSecuredCommunication2 => "Secured communication (STARTTLS) could not be started.";

		internal static string AuthenticationAborted => "Authentication was aborted.";

		/// <summary>{0}: the configuration's URI.</summary>
		internal static string TestAccount => "Test account {0}";

		internal static string TestMessageSubject => "Test message";

		/// <summary>{0}: the mail address, {1}: the time sent.</summary>
		internal static string TestMessageContent => "This is a test message sent to {0} at {1} to check the account settings.";
	}
}
