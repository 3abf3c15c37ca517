/*
 * Distinguishes four kinds of communication history item by enum value.
 */
namespace RenriVel.UI.History
{
	public enum CommunicationHistoryItemType
	{
		Email,
		IM,
		Call,
		RSSItem
	}
}
