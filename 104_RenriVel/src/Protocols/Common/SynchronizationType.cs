/*
 * Picks a full Slow synchronization, which is the zero default, or an Incremental one.
 */
namespace RenriVel.Protocols.Common
{
	internal enum SynchronizationType
	{
		Slow = 0,
		Incremental
	}
}
