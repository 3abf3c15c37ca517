/*
 * Holds the immutable result of one DiscoveryClient request, which Discoverable.DiscoverAsync
 * switches on. The status decides which optional members the client fills in. Response is filled
 * for OK, and CertificateValidationInfo for an untrusted certificate. OAuthProviderName may be
 * filled for Unauthorized. Uri is always set, and for Redirect it holds the target to follow.
 */
namespace RenriVel.Accounts.AutoDiscover
{
    using RenriVel.Mail;
    using RenriVel.Protocols;
    using System;

    public class DiscoveryClientStatus
    {
        public AutoDiscoverStatus AutoDiscoverStatus { get; }

        public Uri Uri { get; }

        public MailAddress? Email { get; }

        public XmlProviderAutodiscover.AutodiscoverResponseXml? Response { get; }

        public string? OAuthProviderName { get; }

        public CertificateValidationInfo? CertificateValidationInfo { get; }

        public DiscoveryClientStatus(AutoDiscoverStatus autoDiscoverStatus, Uri uri, MailAddress? email = null,
            XmlProviderAutodiscover.AutodiscoverResponseXml? response = null, string? oAuthProviderName = null,
            CertificateValidationInfo? certificateValidationInfo = null)
        {
            AutoDiscoverStatus = autoDiscoverStatus;
            Uri = uri;
            Email = email;
            Response = response;
            OAuthProviderName = oAuthProviderName;
            CertificateValidationInfo = certificateValidationInfo;
        }
    }
}
