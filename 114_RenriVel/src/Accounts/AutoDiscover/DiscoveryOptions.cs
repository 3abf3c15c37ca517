/*
 * Bit flags that switch single behaviours of a discovery pass on, combined with bitwise OR.
 */
using System;

namespace RenriVel.Accounts.AutoDiscover
{
	[Flags]
	public enum DiscoveryOptions
	{
		None = 0,
		AllowFollowingRedirects = 2,
		AllowPostingXmlRequest = 4,
		Handle302Found = 8,
		Handle401Unauthorized = 16, // 0x00000010
		Handle300Plus = 32, // 0x00000020
		Handle200Ok = 64, // 0x00000040
		AllowExchangeOnlineOAuth = 1, // 0x00000001
		/// <summary>
		/// Every flag except AllowExchangeOnlineOAuth, 0x7E; StandardAll adds that bit, giving all
		/// seven at 0x7F.
		/// </summary>
		HandleAll = AllowFollowingRedirects | Handle200Ok | Handle300Plus | Handle401Unauthorized | Handle302Found | AllowPostingXmlRequest, // 0x0000007E
		StandardRedirect = Handle302Found | AllowExchangeOnlineOAuth, // 0x00000009
		StandardAll = StandardRedirect | AllowFollowingRedirects | AllowPostingXmlRequest | Handle401Unauthorized | Handle300Plus | Handle200Ok, // 0x0000007F
	}
}
