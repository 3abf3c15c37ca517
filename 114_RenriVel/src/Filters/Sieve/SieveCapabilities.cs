/*
 * Bit flags naming Sieve extensions and features, one distinct bit each, so any set of them fits
 * in one value combined with bitwise OR.
 */
using System;

namespace RenriVel.Filters.Sieve
{
	[Flags]
	public enum SieveCapabilities
	{
		FileInto = 0x01,
		ComparatorAsciiNumeric = 0x2,
		Relational = 0x4,
		Copy = 0x08,
		Body = 0x10,
		Mime = 0x20,
		Environment = 0x40,
		IHave = 0x080,
		ExtList = 0x100,
		Imap4Flags = 0x0200,
		IceWarpExtensions = 0x0400,
		Envelope = 0x0800,
		Regex = 0x1000,
		Enotify = 0x2000,
		EReject = 0x4000,
		EditHeader = 0x8000,
		VirusTest = 0x10000,
		SpamTest = 0x20000
	}
}
