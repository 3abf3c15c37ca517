/*
 * One bit per DAV capability a server can advertise, combined with bitwise OR and tested with
 * bitwise AND. None is zero, meaning no bit is set; HasFlag(None) returns true for every value, so
 * test for it with equality instead.
 */
using System;

namespace RenriVel.Protocols.CalDav
{
	[Flags]
	public enum DavOptions
	{
		Level1 = 1,
		Level2 = 2,
		Level3 = 4,
		AccessControl = 8,
		CalendarAccess = 16,
		CalendarSchedule = 32,
		CalendarAutoSchedule = 64,
		CalendarAvailablity = 128,
		InboxAvailability = 256,
		CalendarProxy = 512,
		CalendarServerPrivateEvents = 1024,
		CalendarServerPrivateComments = 2048,
		CalendarServerPrincipalPropertySearch = 4096,
		Addressbook = 8192,
		ExtendedMkcol = 16384,
		DaslBasicSearch = 32768,
		ResourceSharing = 65536,
		CalendarServerSharing = 131072,
		XZaltaVexAttendeeAutomaticForward = 262144,
		ClientId = 524288,
		/// <summary>
		/// No option advertised.
		/// </summary>
		None = 0
	}
}
