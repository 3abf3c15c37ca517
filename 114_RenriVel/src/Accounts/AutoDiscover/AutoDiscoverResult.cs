/*
 * Carries the outcome of one provider step: a status plus the data that status needs, such as the
 * found account configuration, a redirect URI or host, an OAuth provider name, certificate details
 * and opaque provider state. Factory methods build each kind of outcome, and the static properties
 * are shared instances for statuses that carry no data. Most properties have private setters, so
 * changes go through the With methods. These copy every field into a new instance, and return the
 * same instance when the value is unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Protocols;

namespace RenriVel.Accounts.AutoDiscover
{
    public class AutoDiscoverResult
    {
        /// <summary>
        /// Creates a result that signalizes success
        /// </summary>
        /// <param name="identity">Found account properties</param>
        /// <param name="providerStatus">Some context that will be passed back to the provider when calling AutoDiscoverLoopAsync with AllowRedirect set</param>
        /// <param name="note">A human-readable description of the provider that found the account</param>
        public static AutoDiscoverResult CreateSuccess(IAccountConfiguration identity, string? note = null, object? providerStatus = null)
        {
            return new() { Status = AutoDiscoverStatus.OK, Identity = identity, Note = note, ProviderStatus = providerStatus };
        }

        /// <summary>
        /// Uri and OAuthProviderName let the caller see where and how authentication failed; the
        /// autodiscovery loop turns this status into a credential prompt.
        /// </summary>
        public static AutoDiscoverResult CreateUnauthorized(Uri? uri = null, string? note = null, string? oauthProviderName = null, object? providerStatus = null)
        {
            return new() { Status = AutoDiscoverStatus.Unauthorized, Uri = uri, Note = note, OAuthProviderName = oauthProviderName, ProviderStatus = providerStatus };
        }

        /// <summary>
        /// Creates a result characterizing a redirect to a URL that performs the same mail provider service.
        /// </summary>
        /// <param name="providerStatus">Some context that will be passed back to the caller in a new Request</param>
        public static AutoDiscoverResult CreateRedirect(Uri uri, object? providerStatus = null)
        {
            return new() { Status = AutoDiscoverStatus.Redirect, Uri = uri, ProviderStatus = providerStatus };
        }

        /// <summary>
        /// Only Host is set, and Uri stays null; the autodiscovery loop shows this host in its
        /// prompt before the next provider call.
        /// </summary>
        public static AutoDiscoverResult CreateSeeOther(string host, object? providerStatus = null)
        {
            return new() { Status = AutoDiscoverStatus.SeeOther, Host = host, ProviderStatus = providerStatus };
        }

        /// <summary>
        /// Host is taken from uri.Host so the same prompt works; uri must be absolute, because
        /// Uri.Host throws for a relative Uri.
        /// </summary>
        public static AutoDiscoverResult CreateSeeOther(Uri uri, object? providerStatus = null)
        {
            return new() { Status = AutoDiscoverStatus.SeeOther, Uri = uri, Host = uri.Host, ProviderStatus = providerStatus };
        }

        /// <summary>
        /// Host is filled from the URI so the certificate problem can be shown per host; no
        /// ProviderStatus is kept.
        /// </summary>
        public static AutoDiscoverResult CreateSiteCertificateNotTrusted(Uri uri, CertificateValidationInfo certificateValidationInfo) => new()
        {
            Status = AutoDiscoverStatus.SiteCertificateNotTrusted,
            Uri = uri,
            Host = uri.Host,
            CertificateValidationInfo = certificateValidationInfo,
        };

        public AutoDiscoverResult()
        {
        }

        /// <summary>
        /// Shared instances: the With methods never change them, because they return a new object
        /// whenever a value differs.
        /// </summary>
        public static AutoDiscoverResult NotFound { get; } = new() { Status = AutoDiscoverStatus.NotFound };
        public static AutoDiscoverResult NotSupported { get; } = new() { Status = AutoDiscoverStatus.NotSupported };
        public static AutoDiscoverResult UserAborted { get; } = new() { Status = AutoDiscoverStatus.UserAborted };
        public static AutoDiscoverResult Unauthorized { get; } = new() { Status = AutoDiscoverStatus.Unauthorized };
        public static AutoDiscoverResult DomainNotFound { get; } = new() { Status = AutoDiscoverStatus.DomainNotFound };
        public static AutoDiscoverResult Retry { get; } = new() { Status = AutoDiscoverStatus.Retry };

        /// <summary>
        /// == on object is reference equality, so a distinct but equal state object still produces
        /// a copy.
        /// </summary>
        public AutoDiscoverResult WithProviderStatus(object? providerStatus)
        {
            if (providerStatus == this.ProviderStatus)
                return this;

            return new()
            {
                Status = this.Status,
                Identity = this.Identity,
                Note = this.Note,
                Uri = this.Uri,
                ProviderStatus = providerStatus,
                Host = this.Host,
                OAuthProviderName = this.OAuthProviderName,
                CertificateValidationInfo = this.CertificateValidationInfo,
                UntrustedUriList = this.UntrustedUriList,
            };
        }

        /// <summary>
        /// Returns this when the status already matches; for example,
        /// Unauthorized.WithStatus(AutoDiscoverStatus.Unauthorized) gives back the shared instance.
        /// </summary>
        public AutoDiscoverResult WithStatus(AutoDiscoverStatus status)
        {
            if (status == this.Status)
                return this;

            return new()
            {
                Status = status,
                Identity = this.Identity,
                Note = this.Note,
                Uri = this.Uri,
                ProviderStatus = this.ProviderStatus,
                Host = this.Host,
                OAuthProviderName = this.OAuthProviderName,
                CertificateValidationInfo = this.CertificateValidationInfo,
                UntrustedUriList = this.UntrustedUriList,
            };
        }

        /// <summary>
        /// Equality uses Uri.Equals called on the argument, so uri must not be null; an equal Uri
        /// returns this.
        /// </summary>
        public AutoDiscoverResult WithUri(Uri uri)
        {
            if (uri.Equals(this.Uri))
                return this;

            return new()
            {
                Status = this.Status,
                Identity = this.Identity,
                Note = this.Note,
                Uri = uri,
                ProviderStatus = this.ProviderStatus,
                Host = this.Host,
                OAuthProviderName = this.OAuthProviderName,
                CertificateValidationInfo = this.CertificateValidationInfo,
                UntrustedUriList = this.UntrustedUriList,
            };
        }

        /// <summary>
        /// Always makes a copy, and ToArray snapshots the sequence so later changes to the source
        /// do not reach the result.
        /// </summary>
        public AutoDiscoverResult WithUntrustedUriList(IEnumerable<Uri> untrustedUriList)
        {
            return new()
            {
                Status = this.Status,
                Identity = this.Identity,
                Note = this.Note,
                Uri = this.Uri,
                ProviderStatus = this.ProviderStatus,
                Host = this.Host,
                OAuthProviderName = this.OAuthProviderName,
                CertificateValidationInfo = this.CertificateValidationInfo,
                UntrustedUriList = untrustedUriList.ToArray(),
            };
        }

        /// <summary>
        /// Sets only Status and Uri; every other field keeps its default.
        /// </summary>
        public static AutoDiscoverResult CreateFrom(AutoDiscoverStatus status, Uri uri) => new AutoDiscoverResult
        {
            Status = status,
            Uri = uri,
        };
        public AutoDiscoverStatus Status { get; private set; }

        public IAccountConfiguration? Identity { get; private set; }

        public string? Note { get; private set; }

        public Uri? Uri { get; private set; }
        /// <summary>
        /// Starts as an empty array so a fresh result needs no null check; unlike most properties
        /// it has a public setter.
        /// </summary>
        public Uri[] UntrustedUriList { get; set; } = Array.Empty<Uri>();

        /// <summary>
        /// Opaque here; handed back to the same provider inside the next request's LastResult.
        /// </summary>
        public object? ProviderStatus { get; private set; }

        public string? Host { get; private set; }

        public string? OAuthProviderName { get; private set; }

        /// <summary>
        /// Init-only, so only object initializers such as the one in
        /// CreateSiteCertificateNotTrusted and in the With methods set it.
        /// </summary>
        public CertificateValidationInfo? CertificateValidationInfo { get; init; } = null;
    }
}
