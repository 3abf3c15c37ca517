namespace RenriVel.Storage.Query
{
	/// <summary>
	/// Matches the chat messages of one thread.
	/// </summary>
	public class ThreadQuery : FieldQuery<string>
	{
		public ThreadQuery(string thread) : base("thread", thread)
		{
		}
	}
}
