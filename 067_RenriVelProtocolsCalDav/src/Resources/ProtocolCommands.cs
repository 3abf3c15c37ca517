namespace RenriVel.Protocols.CalDav.Resources
{
	/// <summary>
	/// The CalDAV connector's texts, in their plain English form (the first commit has no .resx for them).
	/// </summary>
	internal static class ProtocolCommands
	{
		internal static string AuthenticationAborted => "Authentication was aborted.";

		internal static string AnInvalidURLHasBeenSupplied => "An invalid URL has been supplied.";
	}
}
