namespace RenriVel.Storage.Query
{
	/// <summary>
	/// Matches the chat messages of one conversation, given by the id of its contact.
	/// </summary>
	public class ChannelQuery : FieldQuery<ulong>
	{
		public ChannelQuery(ulong channelContactId) : base("contactId", channelContactId)
		{
		}
	}
}
