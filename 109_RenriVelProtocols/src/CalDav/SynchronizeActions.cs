/*
 * CalDav synchronization steps as bit flags, combinable with bitwise OR.
 */
using System;

namespace RenriVel.Protocols.CalDav
{
	[Flags]
	enum SynchronizeActions
	{
		CreateFolder = 1,
		UploadItems = 2,
		SynchronizeItems = 4,
		CopyItems = 8,
		PerSessionFlag = 16384
	}
}
