using RenriVel.Contact;

namespace RenriVel.Storage.Query
{
	/// <summary>
	/// Matches the chat messages of one conversation of an IM network, given by the id of the
	/// conversation's contact or by the user's id on the network.
	/// </summary>
	public class UserQuery : BooleanQuery
	{
		public UserQuery(IMType type, ulong contactId)
			: base(true, new FieldQuery<int>("iMType", (int)type), new FieldQuery<ulong>("contactId", contactId))
		{
		}

		public UserQuery(IMType type, string uin)
			: base(true, new FieldQuery<int>("iMType", (int)type), new FieldQuery<string>("userUin", uin))
		{
		}
	}
}
