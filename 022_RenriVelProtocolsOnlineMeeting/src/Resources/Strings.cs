namespace RenriVel.Protocols.OnlineMeeting
{
	/// <summary>
	/// The online-meeting providers' texts looked up by key, in their plain English form (the first commit has no .resx).
	/// </summary>
	internal static class Strings
	{
		internal static string M_PROTOCOLS_ONLINEMEETING_VIVOMEETINGS_NAME => "Vivomeetings";
	}
}
