using RenriVel.IM;

namespace RenriVel.Storage.Query
{
	/// <summary>
	/// Matches chat messages whose type has all of the given type bits.
	/// </summary>
	public class MessageTypeQuery : FlagsQuery
	{
		public MessageTypeQuery(MessageType type) : base("type", (ulong)type)
		{
		}
	}
}
