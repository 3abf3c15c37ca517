/*
 * Two modes for watching for a reply: start watching and stop watching.
 */
namespace RenriVel.Common;

public enum WatchForReplyMode
{
	StartWatching,
	StopWatching
}
