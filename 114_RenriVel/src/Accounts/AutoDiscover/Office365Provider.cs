/*
 * Discovers an Exchange Online account by asking the Office 365 JSON autodiscover endpoint for the
 * address's EWS URL. If the OAuth setting is on, the account is marked for Microsoft Online. If it
 * is off and the URL is https, the supplied credentials are first checked with a
 * Basic-authenticated GET of that URL. The result is a mail account with one bound Exchange
 * configuration. Unreachable endpoints, wrong content and wrong answers map to NotFound,
 * NotSupported or Unauthorized. Connection errors in the helper requests become null responses
 * rather than exceptions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Mail;
using RenriVel.Protocols;
using RenriVel.Protocols.Exchange;
using RenriVel.Resources.Accounts;

namespace RenriVel.Accounts.AutoDiscover
{
    public static class MediaTypeHeaderValueExtensions
    {
        private static readonly HashSet<string> xmlContent = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "text/xml", "application/xml" };
        private static readonly HashSet<string> jsonContent = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "text/json", "application/json" };

        public static bool IsXml(this MediaTypeHeaderValue mediaType) => IsOfType(mediaType, xmlContent);
        public static bool IsJson(this MediaTypeHeaderValue mediaType) => IsOfType(mediaType, jsonContent);
        /// <summary>
        /// A null media type never matches. MediaType excludes parameters, so "application/json;
        /// charset=utf-8" counts as JSON.
        /// </summary>
        private static bool IsOfType(this MediaTypeHeaderValue mediaType, ICollection<string> types) => mediaType != null && types.Contains(mediaType.MediaType);
    }
    
    public class Office365Provider : XmlProvider
    {
        /// <summary>
        /// The placeholder receives the escaped mail address.
        /// </summary>
        private const string AutoDiscoverUri = "https://outlook.office365.com/autodiscover/autodiscover.json/v1.0/{0}?Protocol=EWS";

        public Office365Provider(
            CreateCalDavConfiguration createCalDavConfiguration,
            CreateJabberAccountConfiguration createJabberAccountConfiguration)
            : base(createCalDavConfiguration, createJabberAccountConfiguration)
        {
        }

        public override async Task<AutoDiscoverResult> TryCreateAccountAsync(AutoDiscoverRequest request, Action<AutoDiscoverProgress> progress, IInteractionController interactionController,
            CancellationToken token)
        {
            // This external setting defaults to true; turning it off makes the provider report
            // NotFound without any request.
            var allowJsonAutodiscovery = interactionController.GetExternalSettingValue(
                "AllowAutodiscoverJson",
                true);
            if (!allowJsonAutodiscovery)
            {
                return AutoDiscoverResult.NotFound;
            }


            if (!TryGetEntryUri(request.MailAddress.Address, out var entryUri))
            {
                return AutoDiscoverResult.NotSupported;
            }

            // The client is disposed when the method returns, including the Basic header set on it
            // during verification.
            using var client = interactionController.CreateHttpClient(null, null);

            try
            {
                progress.Invoke(new AutoDiscoverProgress(this,
                    AutoDiscover_base.ContactingOffice365,
                    AutoDiscover_base.ContactingOffice365));

                // NotFound when the endpoint gives no successful JSON answer, NotSupported when
                // the answer is not a usable EWS URL.
                var (isFinalUriValid, finalUri, finalUriFailureReason) = await TryGetFinalUriAsync(client, entryUri, interactionController, token);
                if (!isFinalUriValid) return finalUriFailureReason;
                        

                // Credentials of any other type are treated as absent.
                NetworkCredential credentials = request.Credentials switch
                {
                    NetworkCredential nc => nc,
                    _ => null
                };

                bool isExchangeOnlineOAuthSupported = interactionController.GetExternalSettingValue(
                    "AllowExchangeOnlineOAuth",
                    true);
                // Verification runs only when OAuth is disabled and the URL uses https; an http
                // URL goes straight to account creation with the supplied credentials.
                if (!isExchangeOnlineOAuthSupported && finalUri.Scheme.Equals("https", StringComparison.OrdinalIgnoreCase))
                {
                    var (isVerified, verificationFailureReason) = await TryVerifyCredentialsAsync(client, finalUri, credentials, interactionController, token);
                    if (!isVerified) return verificationFailureReason;
                }

                return TryCreateAccount(request.MailAddress, AuthenticationSource.Stored, isExchangeOnlineOAuthSupported, credentials, finalUri, interactionController);
            }
            catch (TaskCanceledException cancelled)
            {
                // A timeout, or a cancellation not requested through the token, is reported as
                // NotFound; only cancellation through the token counts as UserAborted.
                return cancelled.InnerException is TimeoutException || !token.IsCancellationRequested
                    ? AutoDiscoverResult.NotFound
                    : AutoDiscoverResult.UserAborted;
            }
            catch (Win32Exception)
            {
                return AutoDiscoverResult.NotFound;
            }
        }

        /// <summary>
        /// The header value is the Base64 of "user:password" in UTF-8; for example "a:b" becomes
        /// "YTpi". Because it is set on DefaultRequestHeaders, it applies to every later request
        /// from this client.
        /// </summary>
        private static void SetBasicAuth(HttpRequestHeaders headers, NetworkCredential credentials)
        {
            if (credentials == null) return;
            headers.Authorization = new AuthenticationHeaderValue(
                "Basic",
                Convert.ToBase64String(Encoding.UTF8.GetBytes(credentials.UserName + ":" + credentials.Password)));
        }

        private static bool TryGetEntryUri(string email, out Uri uri)
        {
            // Escaping turns the '@' of the address into "%40", so the address forms a single path
            // segment.
            var uriString = string.Format(AutoDiscoverUri, Uri.EscapeDataString(email));
            try
            {
                uri = new Uri(uriString, UriKind.Absolute);
                return true;
            }
            catch (FormatException)
            {
                // On failure, the out value is an empty relative Uri rather than null.
                uri = new Uri(string.Empty, UriKind.Relative);
                return false;
            }
        }

        private static async Task<(bool isValid, Uri validUri, AutoDiscoverResult? failureReason)> TryGetFinalUriAsync(
            HttpClient client,
            Uri entryUri,
            IInteractionController ic,
            CancellationToken cancellationToken)
        {
            using var response = await GetResponse(client, entryUri, ic, cancellationToken);

            if (response == null || !response.IsSuccessStatusCode || response.Content.Headers.ContentType?.IsJson() != true)
                return (false, null, AutoDiscoverResult.NotFound);

            var responseJson = await response.Content.ReadFromJsonAsync<AutodiscoverJsonResponse>(cancellationToken: cancellationToken);
            // The protocol must be exactly "EWS" (ordinal, case-sensitive), and the URL must parse
            // as absolute.
            if (responseJson == null
                || !string.Equals(responseJson.Protocol, "EWS")
                || !Uri.TryCreate(responseJson.Url, UriKind.Absolute, out var finalUri))
                return (false, null, AutoDiscoverResult.NotSupported);

            return (true, finalUri, null);
        }

        private static async Task<(bool isVerified, AutoDiscoverResult? failureReason)> TryVerifyCredentialsAsync(
            HttpClient client,
            Uri finalUri,
            NetworkCredential credentials,
            IInteractionController ic,
            CancellationToken cancellationToken)
        {
            // Without credentials, nothing can be verified, so Unauthorized is returned without a
            // request.
            if (credentials == null)
                return (false, AutoDiscoverResult.Unauthorized);

            SetBasicAuth(client.DefaultRequestHeaders, credentials);

            using var response = await GetResponse(client, finalUri, ic, cancellationToken);

            if (response == null)
                return (false, AutoDiscoverResult.NotFound);

            // Only 401 means the credentials were rejected; any other non-success status is
            // NotSupported.
            if (response.StatusCode == HttpStatusCode.Unauthorized)
                return (false, AutoDiscoverResult.Unauthorized);

            if (response.IsSuccessStatusCode)
                return (true, null);

            return (false, AutoDiscoverResult.NotSupported);
        }

        private static AutoDiscoverResult TryCreateAccount(
            MailAddress email,
            AuthenticationSource authSource,
            bool allowExchangeOnlineOAuth,
            NetworkCredential credentials,
            Uri ewsUrl,
            IInteractionController interactionController)
        {
            // The account credentials start as the address as username with no secret.
            var receiveCredentials = CredentialsConfiguration.None with {Username = email.Address};

            var configuration = new MailAccountConfiguration(
                email.Address,
                email.User,
                email.Address,
                authSource,
                receiveCredentials,
                true,
                true,
                0);

            // With OAuth, only the provider name is set and no password is stored; otherwise the
            // supplied password is stored as the account's credentials.
            if (allowExchangeOnlineOAuth)
            {
                configuration.ProviderName = "Microsoft Online";
            }
            else if (credentials != null)
            {
                configuration.Credentials =
                    new CredentialsConfiguration(
                        SecretType.Password,
                        credentials.UserName,
                        Sensitive.From(credentials.Password),
                        true);
            }

            // The Exchange configuration has no credentials of its own and authenticates through
            // the mail account it is bound to.
            var exchangeConfiguration = new ExchangeAccountConfiguration(
                email.Address,
                CredentialsConfiguration.None,
                true,
                ewsUrl.AbsoluteUri,
                0)
            {
                BindingConfigurationUID = configuration.ConfigurationUID,
                AccountCredentialsModel = CredentialsModelTypes.UseBindingAccount
            };

            configuration.AccountConfigurations.Add(exchangeConfiguration);

            return AutoDiscoverResult.CreateSuccess(configuration);
        }

        /// <remarks>This method handles all connection errors instead of throwing a <see cref="HttpRequestException"/> when a host cannot be resolved.</remarks>
        private static async Task<HttpResponseMessage> GetResponse(HttpClient client, Uri uri, IInteractionController ic, CancellationToken cancellationToken)
        {
            // Each exception caught below becomes a null response, which the callers turn into a
            // failure result.
            try
            {
                var response = await client.GetAsync(uri, cancellationToken);

                return response;
            }
            catch (TaskCanceledException)
            {
                return null;
            }
            catch (UntrustedCertificateException)
            {
                return null;
            }
            catch (HttpRequestException)
            {
            }

            return null;
        }

        public override string Name => AutoDiscover_base.Office365Autodiscover;

        /// <summary>
        /// Only these two members are read. ReadFromJsonAsync uses web defaults, so JSON property
        /// names match case-insensitively.
        /// </summary>
        private class AutodiscoverJsonResponse
        {
            public string Protocol { get; set; }
            public string Url { get; set; }
        }
    }
}
