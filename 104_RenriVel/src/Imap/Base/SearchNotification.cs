/*
 * Holds the message numbers of a SEARCH response, parsed from the line by
 * SequenceSet.CreateFromSearch.
 */
namespace RenriVel.Imap.Base
{
	public sealed class SearchNotification : Notification
	{
		private readonly SequenceSet messageNumbers;

		public SequenceSet MessageNumbers
		{
			get { return messageNumbers; }
		}

		public SearchNotification(string line) : base("SEARCH")
		{
			messageNumbers = SequenceSet.CreateFromSearch(line);
		}
	}
}
