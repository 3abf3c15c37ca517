/*
 * Marks items as deleted, modified, or both through bitwise OR.
 */
using System;

namespace RenriVel.Protocols.CalDav
{
	[Flags]
	public enum SynchronizeFlags
	{
		Deleted = 1,
		Modified = 2
	}
}
