using System;

namespace RenriVel.Protocols.CalDav
{
	/// <summary>
	/// Server-specific workarounds; each is a separate bit so several can be enabled together.
	/// </summary>
	[Flags]
	public enum HackOptions
	{
		NestedCalendars = 1,
		NestedAddressbooks = 2,
		AvoidSupportedReportSet = 4,
		GoDaddy = 8,
		NoAddressLookup = 16,
		HomesetAsBaseUri = 32,
		BrokenBaseUris = 64
	}
}
