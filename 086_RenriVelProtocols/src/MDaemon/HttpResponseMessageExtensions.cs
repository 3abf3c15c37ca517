using System.Net;
using System.Net.Http;

namespace RenriVel.Protocols.MDaemon;

internal static class HttpResponseMessageExtensions
{
	/// <summary>
	/// The MDaemon API answers 200 OK to every request it accepts; any other status throws.
	/// </summary>
	public static void EnsureOK(this HttpResponseMessage response)
	{
		if (response.StatusCode != HttpStatusCode.OK)
		{
			throw new HttpRequestException($"Response status code does not indicate success: {(int)response.StatusCode} ({response.ReasonPhrase}).");
		}
	}
}
