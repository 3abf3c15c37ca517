/*
 * Outcome codes of a discovery attempt; several equal HTTP status codes, and the last three lie
 * outside the HTTP range.
 */
namespace RenriVel.Accounts.AutoDiscover
{
	public enum AutoDiscoverStatus
	{
		OK = 200, //0xC8
		Unauthorized = 401,
		NotFound = 404,
		NotSupported = 405,
		Redirect = 302,
		SeeOther = 303,
		Retry = 449, //0x1C1
		UserAborted = 907,
		DomainNotFound = 904,
		SiteCertificateNotTrusted = 1000,
	}
}
