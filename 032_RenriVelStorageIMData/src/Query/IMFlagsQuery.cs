using RenriVel.IM;

namespace RenriVel.Storage.Query
{
	/// <summary>
	/// Matches chat messages that carry all of the given flags.
	/// </summary>
	public class IMFlagsQuery : FlagsQuery
	{
		public IMFlagsQuery(IMFlags flags) : base("flags", (ulong)flags)
		{
		}
	}
}
