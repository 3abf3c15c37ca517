/*
 * Marks a history item as incoming or outgoing; only two values exist.
 */
namespace RenriVel.UI.History;

public enum HistoryItemDirection
{
    Incoming,
    Outgoing
}
