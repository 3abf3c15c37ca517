/*
 * IMAP synchronization steps as bit flags, combinable with bitwise OR.
 */
using System;

namespace RenriVel.Protocols.Imap
{
	[Flags]
	enum SynchronizeActions
	{
		CreateFolder = 1,
		UploadItems = 2,
		SynchronizeFlags = 4,
		CopyItems = 8,
		NewItems = 65536,
		ListSubfolders = 131072
	}
}
