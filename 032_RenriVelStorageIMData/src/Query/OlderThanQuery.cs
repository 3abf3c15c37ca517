using System;

namespace RenriVel.Storage.Query
{
	/// <summary>
	/// Matches chat messages sent before the given time (UTC).
	/// </summary>
	public class OlderThanQuery : DateQuery
	{
		public OlderThanQuery(DateTime time) : base("time", DateTime.MinValue, time, false)
		{
		}
	}
}
