/*
 * Header tests used by DiscoveryClient. One checks whether a credential-expired header holds
 * "true" in any letter case, which DiscoveryClient handles like a 401. The other checks whether a
 * WWW-Authenticate challenge offers the Bearer scheme, which marks the Microsoft Online provider.
 */
namespace RenriVel.Accounts.AutoDiscover
{
    using System;
    using System.Linq;
    using System.Net.Http;
    using System.Net.Http.Headers;

    public static class HttpResponseMessageExtensions
    {
        public static bool IsMsCredentialExpired(this HttpResponseMessage response) =>
            response.Headers.TryGetValues("X-MS-Credential-Service-CredExpired", out var values) && values.Contains("true", StringComparer.OrdinalIgnoreCase);

        public static bool IsBearerSupported(this HttpResponseMessage response) =>
            response.Headers.WwwAuthenticate is not null && response.Headers.WwwAuthenticate.Any(a => a.Scheme.Equals("Bearer", StringComparison.OrdinalIgnoreCase));
    }
}
