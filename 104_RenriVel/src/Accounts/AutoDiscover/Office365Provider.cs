/*
 * Discovers the Exchange Web Services URL of an Office 365 mailbox through the Autodiscover JSON
 * service and turns it into a mail account configuration. The public synchronous TryCreateAccount
 * blocks on TryCreateAccountAsync. That method builds the entry URI from the address, asks the
 * service for the EWS URL and, in one case, probes that URL with basic authentication. It then
 * calls the private TryCreateAccount overload to build the result. One HttpClient is created per
 * attempt and used for both requests, so an Authorization header set for the probe stays on it
 * until it is disposed. Errors inside the request phase become NotFound, NotSupported,
 * Unauthorized or UserAborted results rather than exceptions.
 */
using System;
using System.Data;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using RenriVel.Accounts.Mail;
using RenriVel.Common;
using RenriVel.IM;
using RenriVel.Mail;
using RenriVel.Protocols;
using RenriVel.Protocols.AirSync;
using RenriVel.Protocols.CalDav;
using RenriVel.Protocols.Exchange;
using RenriVel.Protocols.Gdata;
using RenriVel.Protocols.Imap;
using RenriVel.Protocols.Jabber;
using RenriVel.Protocols.OfflineAddressBook;
using RenriVel.Protocols.Pop3;
using RenriVel.Protocols.Smtp;
using RenriVel.Utils;

namespace RenriVel.Accounts.AutoDiscover;

/// <summary>
/// Office 365 Autodiscover provider using the Autodiscover JSON v1.0 endpoint
/// (used by Office 365 / Exchange Online) to find the EWS endpoint.
/// </summary>
public class Office365Provider : XmlProvider
{
    /// <summary>
    /// Template filled with the URI-escaped mail address; the query asks the service for its EWS
    /// protocol entry.
    /// </summary>
    private const string AutoDiscoverUri = "https://outlook.office365.com/autodiscover/autodiscover.json/v1.0/{0}?Protocol=EWS";

    /// <summary>
    /// Read again on every access. When true, the account is set up for OAuth and the basic-auth
    /// probe of the EWS URL is skipped.
    /// </summary>
    private static bool AllowExchangeOnlineOAuth => RegistrySettings.GetValue<bool>("AllowExchangeOnlineOAuth", true);

    /// <summary>
    /// When false, TryCreateAccountAsync returns NotFound before any network request is made.
    /// </summary>
    private static bool AllowAutodiscoverJson => RegistrySettings.GetValue<bool>("AllowAutodiscoverJson", true);

    public override string Name => RenriVel.Resources.Accounts.AutoDiscover_base.Office365Autodiscover;

    public Office365Provider()
    {
    }

    public override AutoDiscoverResult TryCreateAccount(
        AutoDiscoverRequest request,
        Action<AutoDiscoverProgress> progress,
        CancellationToken token)
    {
        // Blocks the calling thread until the async path finishes; GetAwaiter().GetResult()
        // rethrows the original exception rather than an AggregateException.
        return TryCreateAccountAsync(request, progress, token).GetAwaiter().GetResult();
    }

    private async Task<AutoDiscoverResult> TryCreateAccountAsync(
        AutoDiscoverRequest request,
        Action<AutoDiscoverProgress> progress,
        CancellationToken token)
    {
        var controller = RenriVel.Program.ControllerFactory.GetController(null);
        if (!AllowAutodiscoverJson)
        {
            return AutoDiscoverResult.NotFound;
        }

        Uri entryUri;
        // TryGetEntryUri fails only when the formatted string cannot be parsed as an absolute URI.
        if (!TryGetEntryUri(request.MailAddress.Address, out entryUri))
        {
            // invalid address, due to being rarely too long.
            return AutoDiscoverResult.NotSupported;
        }

        using (var httpClient = controller.CreateHttpClient(null, null, false))
        {
            // Progress is reported once, before the first request, with the same resource string
            // passed for both text arguments.
            progress(new AutoDiscoverProgress(
                this, RenriVel.Resources.Accounts.AutoDiscover_base.ContactingOffice365,
                RenriVel.Resources.Accounts.AutoDiscover_base.ContactingOffice365));
            try
            {
                // On failure, finalResult holds the NotFound or NotSupported outcome chosen by
                // TryGetFinalUriAsync; on success, finalUri is the absolute EWS URL.
                var (isRequestValid, finalUri, finalResult) = await TryGetFinalUriAsync(httpClient, entryUri, token);
                if (!isRequestValid)
                {
                    return finalResult;
                }

                bool allowExchangeOnlineOAuth = AllowExchangeOnlineOAuth;
                var credentials = request.Credentials as NetworkCredential;
                // The probe runs only when OAuth is disallowed and the EWS URL uses https. With
                // OAuth allowed, or over plain http, the discovered URL is accepted without a
                // request. A missing NetworkCredential makes the probe return Unauthorized.
                if (!allowExchangeOnlineOAuth && finalUri.Scheme.Equals(Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase))
                {
                    var (isValidFinalCredentials, handshakeResult) = await TryVerifyCredentialsAsync(httpClient, finalUri, credentials, token);
                    if (!isValidFinalCredentials)
                    {
                        return handshakeResult;
                    }
                }

                // Reference comparison: only the exact DefaultNetworkCredentials instance marks
                // the account as Windows login. Any other credential object, or none, counts as
                // built-in.
                var authenticationSource = request.Credentials == CredentialCache.DefaultNetworkCredentials
                    ? RenriVel.AuthenticationSource.WindowsLogin
                    : RenriVel.AuthenticationSource.BuiltIn;
                // final step, the ews url is known and working. Everything is set.
                return TryCreateAccount(request.MailAddress, authenticationSource, allowExchangeOnlineOAuth, credentials, finalUri);
            }
            catch (TaskCanceledException tce)
            {
                // HttpClient reports its own timeout as TaskCanceledException. An inner
                // TimeoutException, or a cancellation the caller's token did not cause, is treated
                // as the service being unreachable. Only a cancelled caller token yields
                // UserAborted.
                if (tce.InnerException is TimeoutException ||
                    !token.IsCancellationRequested)
                {
                    // timeout occured while trying to contact Microsoft Online services.
                    return AutoDiscoverResult.NotFound;
                }

                return AutoDiscoverResult.UserAborted;
            }
            catch (Exception)
            {
                // Any other error during the requests or JSON parsing ends discovery with
                // NotFound.
                return AutoDiscoverResult.NotFound;
            }
        }
    }

    /// <summary>
    /// Encodes user:password as UTF-8 and then Base64, so user and pass give the header value Basic
    /// dXNlcjpwYXNz. A null credential leaves the headers untouched.
    /// </summary>
    private static void SetBasicAuth(HttpRequestHeaders headers, NetworkCredential? credentials)
    {
        if (credentials == null)
        {
            return;
        }

        // basic auth needs to be set manually
        string usernamePassword = credentials.UserName + ":" + credentials.Password;
        headers.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(usernamePassword)));
    }

    private static bool TryGetEntryUri(string email, out Uri uri)
    {
        string url = string.Format(AutoDiscoverUri, Uri.EscapeDataString(email));
        try
        {
            uri = new Uri(url, UriKind.Absolute);
            return true;
        }
        catch (FormatException)
        {
            // The out parameter must be assigned on every path; the caller ignores it when false
            // is returned.
            uri = new Uri(string.Empty, UriKind.Relative);
            return false;
        }
    }

    private static async Task<(bool isRequestValid, Uri? overrideUri, AutoDiscoverResult? earlyResult)> TryGetFinalUriAsync(
        HttpClient client,
        Uri entryUri,
        CancellationToken cancellationToken)
    {
        using HttpResponseMessage response = await client.GetAsync(entryUri, cancellationToken);

        // A non-success status or a body that is not JSON means the service gave nothing usable,
        // reported as NotFound.
        if (!response.IsSuccessStatusCode ||
            !response.Content.Headers.ContentType.IsJson())
        {
            return (false, default, AutoDiscoverResult.NotFound);
        }

        var entity = await response.Content.ReadFromJsonAsync<AutodiscoverJsonResponse>(cancellationToken: cancellationToken);
        // A body that parses but names another protocol (ordinal, case-sensitive match against
        // EWS) or has no absolute Url yields NotSupported instead.
        if (entity == null ||
            !string.Equals(entity.Protocol, "EWS") ||
            !Uri.TryCreate(entity.Url, UriKind.Absolute, out var finalUri))
        {
            return (false, default, AutoDiscoverResult.NotSupported);
        }

        return (true, finalUri, default);
    }

    private static async Task<(bool isValidCredentials, AutoDiscoverResult earlyResult)> TryVerifyCredentialsAsync(
        HttpClient client,
        Uri finalUri,
        NetworkCredential? credentials,
        CancellationToken cancellationToken)
    {
        if (credentials == null)
        {
            return (false, AutoDiscoverResult.Unauthorized);
        }

        // The header is set on the client's defaults, so it also applies to any later request made
        // with this client.
        SetBasicAuth(client.DefaultRequestHeaders, credentials);
        using var handshake = await client.GetAsync(finalUri, cancellationToken);
        // A 401 means the service rejected the supplied user and password; any other non-success
        // status means this endpoint cannot be used.
        if (handshake.StatusCode == HttpStatusCode.Unauthorized)
        {
            return (false, AutoDiscoverResult.Unauthorized);
        }
        else if (!handshake.IsSuccessStatusCode)
        {
            return (false, AutoDiscoverResult.NotSupported);
        }

        return (true, null);
    }

    /// <summary>
    /// Builds a mail account with one Exchange sub-account pointing at the EWS URL. The sub-account
    /// is bound through ConfigurationUID and takes its login from the mail account.
    /// </summary>
    private static AutoDiscoverResult TryCreateAccount(
        MailAddress email,
        RenriVel.AuthenticationSource authSource,
        bool allowExchangeOnlineOAuth,
        NetworkCredential? credentials,
        Uri ewsUrl)
    {
        var settings = new MailAccountConfiguration(
            email.Address,
            email.User,
            email.Address,
            authSource,
            string.Empty,
            string.Empty,
            false,
            true,
            true);

        // With OAuth, no password is stored and the account is tagged with the Microsoft Online
        // provider name. Otherwise the probed credentials, if any, are copied in and marked as
        // set.
        if (allowExchangeOnlineOAuth)
        {
            settings.ProviderName = "Microsoft Online";
        }
        else if (credentials != null)
        {
            settings.Username = credentials.UserName;
            settings.Password = credentials.Password;
            settings.PasswordIsSet = true;
        }

        var exchangeAccount = new ExchangeAccountConfiguration(email.Address, string.Empty, string.Empty, false, true, ewsUrl.AbsoluteUri)
        {
            BindingConfigurationUID = settings.ConfigurationUID,
            AccountCredentialsModel = CredentialsModelTypes.UseMailAccountCredentials,
        };
        settings.AccountConfigurations.Add(exchangeAccount);

        return AutoDiscoverResult.CreateSuccess(settings);
    }

    /// <summary>
    /// Shape of the JSON body, of which only Protocol and Url are read. ReadFromJsonAsync's default
    /// web options match property names case-insensitively.
    /// </summary>
    private class AutodiscoverJsonResponse
    {
        public string? Protocol { get; set; }

        public string? Url { get; set; }
    }
}
