/*
 * Runs one autodiscover lookup against a starting endpoint and mail address, and turns each raw
 * status from the DiscoveryClient into a final AutoDiscoverResult. DiscoverAsync loops: each pass
 * sends the current uri and email through the client. It then either returns a result, or replaces
 * the uri (on a followed redirect or a redirectUrl action) or the email (on a redirectAddr action)
 * and asks again. Successful XML bodies are parsed by ProcessResponseBody. A settings action
 * raises TryCreateAccount so a subscriber can build the account, and the Result the handler leaves
 * on the event args becomes the outcome.
 */
namespace RenriVel.Accounts.AutoDiscover
{
    using RenriVel.Mail;
    using RenriVel.Resources.Accounts;
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    public class Discoverable
    {
        /// <summary>
        /// Performs every request of the loop; its Credentials are also handed to TryCreateAccount
        /// subscribers.
        /// </summary>
        private readonly DiscoveryClient client;

        public Uri Uri { get; }

        public MailAddress Email { get; }

        /// <summary>
        /// Passed into see-other, unauthorized and account-creation results, and shown by ToString.
        /// </summary>
        public bool IsInternal { get; }

        public DiscoveryOptions Options { get; }

        /// <summary>
        /// Raised for a settings response; a handler reads the response, address and credentials
        /// from the args and sets Result, which ProcessResponseBody returns. With no subscriber the
        /// outcome is whatever Result the args start with.
        /// </summary>
        public event EventHandler<TryCreateAccountEventArgs>? TryCreateAccount;

        public Discoverable(DiscoveryClient client, Uri uri, MailAddress email, bool isInternal, DiscoveryOptions options)
        {
            this.client = client;
            Uri = uri;
            Email = email;
            IsInternal = isInternal;
            Options = options;
        }

        public async Task<AutoDiscoverResult> DiscoverAsync(CancellationToken cancellationToken)
        {
            // Locals change across iterations while Uri and Email keep the starting values, so
            // ToString and the unauthorized result in ProcessResponseBody still refer to the
            // original endpoint.
            var uri = Uri;
            var email = Email;

            // Left only by a return; a followed redirect, or a body asking for another request,
            // goes round again with the new uri or email.
            while (true)
            {
                var discoveryStatus = await client.DiscoverAsync(uri, email, Options, cancellationToken);
                switch (discoveryStatus.AutoDiscoverStatus)
                {
                    case AutoDiscoverStatus.Redirect:
                        // Without AllowFollowingRedirects the redirect target is handed back to
                        // the caller as see-other instead of being fetched.
                        if (Options.HasFlag(DiscoveryOptions.AllowFollowingRedirects))
                        {
                            uri = discoveryStatus.Uri;
                            break;
                        }
                        return AutoDiscoverResult.CreateSeeOther(discoveryStatus.Uri!, IsInternal);

                    case AutoDiscoverStatus.Unauthorized:
                        return AutoDiscoverResult.CreateUnauthorized(discoveryStatus.Uri!, oauthProviderName: discoveryStatus.OAuthProviderName, providerStatus: IsInternal);

                    case AutoDiscoverStatus.NotFound:
                        return AutoDiscoverResult.NotFound;

                    case AutoDiscoverStatus.UserAborted:
                        return AutoDiscoverResult.UserAborted;

                    case AutoDiscoverStatus.SiteCertificateNotTrusted:
                        return AutoDiscoverResult.CreateSiteCertificateNotTrusted(discoveryStatus.Uri!, discoveryStatus.CertificateValidationInfo!);

                    case AutoDiscoverStatus.OK:
                        // isAdditionalRequestNeeded means the body pointed to a new address or
                        // URL; otherwise result holds the final outcome.
                        var (isAdditionalRequestNeeded, newUri, newEmail, result) = ProcessResponseBody(discoveryStatus.Response!, discoveryStatus.OAuthProviderName);
                        if (isAdditionalRequestNeeded)
                        {
                            // ProcessResponseBody sets at most one of newUri and newEmail, so the
                            // other half of the request keeps its current value.
                            if (newUri is not null)
                            {
                                uri = newUri;
                            }
                            if (newEmail is not null)
                            {
                                email = newEmail;
                            }
                        }
                        else
                        {
                            // A settings response whose handler produced no result maps to
                            // NotSupported.
                            return result is null ? AutoDiscoverResult.NotSupported : result;
                        }
                        break;

                    default:
                        // Statuses with no case, such as NotSupported from the client, end as
                        // NotFound.
                        return AutoDiscoverResult.NotFound;
                }
            }
        }

        /// <summary>
        /// For an internal endpoint this gives "[internal] " followed by uri, email and options
        /// separated by " | ".
        /// </summary>
        public override string ToString() => $"{(IsInternal ? "[internal] " : string.Empty)}{Uri} | {Email} | {Options}";

        /// <summary>
        /// The retry flag is true only for redirectAddr with a non-empty address and for
        /// redirectUrl with an absolute URL; all other paths carry a final result.
        /// </summary>
        private (bool isAdditionalRequestNeeded, Uri? newUri, MailAddress? newEmail, AutoDiscoverResult? result)
            ProcessResponseBody(XmlProviderAutodiscover.AutodiscoverResponseXml response, string? oauthProviderName)
        {
            if (response is null)
                return (false, null, null, AutoDiscoverResult.NotSupported);

            // Checked in order: an Account element wins, then an error response, then OutlookData
            // without an Account, and anything else is NotFound.
            var account = response.OutlookData?.Account;
            if (account is not null)
            {
                switch (account.Action)
                {
                    case "redirectAddr":
                    {
                        // A null or empty redirect address gives NotSupported rather than another
                        // round.
                        if (account.RedirectAddr is not { Length: > 0 } redirectAddr)
                            return (false, null, null, AutoDiscoverResult.NotSupported);

                        return (true, null, RenriVel.Mail.MailAddress.CreateFromDisplay(redirectAddr), null);
                    }

                    case "settings":
                    {
                        // The event runs first, so the provider name below is set on the identity
                        // the handler built, after the handler returns.
                        var e = OnTryCreateAccount(new TryCreateAccountEventArgs(response, Email, client.Credentials, IsInternal));

                        // Marks the account as Microsoft Online only when the option allows it,
                        // the response says MicrosoftOnline is "True" in any letter case, and the
                        // handler's result carries a MailAccountConfiguration.
                        if (Options.HasFlag(DiscoveryOptions.AllowExchangeOnlineOAuth) &&
                            string.Equals(account.MicrosoftOnline, "True", StringComparison.OrdinalIgnoreCase) &&
                            e is not null && e.Identity is RenriVel.Accounts.Mail.MailAccountConfiguration m)
                            m.ProviderName = "Microsoft Online";

                        return (false, null, null, e);
                    }

                    case "redirectUrl":
                    {
                        if (Uri.TryCreate(account.RedirectUrl, UriKind.Absolute, out var redirectUri))
                            return (true, redirectUri, null, null);

                        // A missing or relative redirect URL falls out of the switch and ends as
                        // NotSupported.
                        break;
                    }
                }
                // Reached for unknown actions and for a redirectUrl that is not absolute.
                return (false, null, null, AutoDiscoverResult.NotSupported);
            }
            else if (response.ErrorResponse is not null)
            {
                return (false, null, null, AutoDiscoverResult.NotSupported);
            }
            else if (response.OutlookData is not null && account is null)
            {
                // OutlookData with no Account is treated as an authentication problem on the
                // original Uri, not on the current redirected one.
                return (false, null, null, AutoDiscoverResult.CreateUnauthorized(Uri, oauthProviderName: oauthProviderName, providerStatus: IsInternal));
            }
            return (false, null, null, AutoDiscoverResult.NotFound);
        }

        /// <summary>
        /// Handlers run synchronously in subscription order; the args' Result is read after all of
        /// them have finished.
        /// </summary>
        private AutoDiscoverResult OnTryCreateAccount(TryCreateAccountEventArgs ea)
        {
            TryCreateAccount?.Invoke(this, ea);
            return ea.Result;
        }
    }
}
