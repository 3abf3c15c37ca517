/*
 * One bit per HTTP or DAV method a server allows, combined with bitwise OR; no member has value
 * zero.
 */
using System;

namespace RenriVel.Protocols.CalDav
{
	[Flags]
	public enum AllowOptions
	{
		Options = 1,
		Get = 2,
		Head = 4,
		Post = 8,
		Put = 16,
		Delete = 32,
		Trace = 64,
		Copy = 128,
		Move = 256,
		PropFind = 512,
		PropPatch = 1024,
		Lock = 2048,
		Unlock = 4096,
		Report = 8192,
		Acl = 16384,
		MkCol = 32768,
		MkCalendar = 65536,
		Search = 131072
	}
}
