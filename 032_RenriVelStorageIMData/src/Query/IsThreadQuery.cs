using RenriVel.IM;

namespace RenriVel.Storage.Query
{
	/// <summary>
	/// Matches chat messages that start a thread.
	/// </summary>
	public class IsThreadQuery : MessageTypeQuery
	{
		public IsThreadQuery() : base(MessageType.Thread)
		{
		}
	}
}
