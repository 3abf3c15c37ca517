/*
 * Per-server behaviour switches, each a distinct power of two, so any combination fits one value
 * and each switch is tested with bitwise AND.
 */
using System;

namespace RenriVel.Protocols.CalDav
{
	[Flags]
	public enum HackOptions
	{
		NestedCalendars = 1,
		NestedAddressbooks = 2,
		AvoidSupportedReportSet = 4,
		GoDaddy = 8,
		NoAddressLookup = 16,
		HomesetAsBaseUri = 32,
		BrokenBaseUris = 64,
		SupportsNotes = 128,
		AdditionalSchedulePrompts = 256,
		AuthenticateExternalResources = 512,
		DisableCounterProposal = 1024,
		LocalizeSpecialFolders = 2048,
		OAuthAccessTokenExpiresWithForbidden = 4096,
		SupportsDelegationViaSentBy = 8192,
		TaskOccurrenceAsSingleItem = 16384,
		ZaltaVexNotes = 32768
	}
}
