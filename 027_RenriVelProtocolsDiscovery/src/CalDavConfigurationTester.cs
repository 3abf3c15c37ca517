/*
 * Finds and checks CalDAV account settings for a mail address. GenerateCandidatesAsync builds one
 * configuration per URL and username: first the existing host, then each server's
 * /.well-known/caldav URL. Each later URL gets a priority 10 lower before the list is sorted.
 * TestConfiguration turns the PROPFIND's status, or the exception it raised, into a result code.
 * GetTestConfiguration builds a standalone test copy, resolving credentials from a binding
 * account. ApplyTestConfiguration writes the tested settings back.
 */
using System.Buffers;
using System.Net;
using System.Net.Http;
using RenriVel.Accounts;
using RenriVel.Mail;
using RenriVel.Protocols.CalDav;

namespace RenriVel.Protocols.Discovery;

/// <summary>
/// CalDAV configuration tester: a candidate passes when its URL answers a depth-0 PROPFIND for the
/// current user principal; 401 means the credentials are wrong.
/// </summary>
public class CalDavConfigurationTester : BaseMailConfigurationTester<CalDavAccountConfiguration>
{
    public CalDavConfigurationTester(MailAddress mailAddress, IInteractionController interactionController) : base(mailAddress, interactionController)
    {
    }

    /// <inheritdoc />
    protected override IEnumerable<string> SubdomainsTemplates()
    {
        // The caldav subdomain template is yielded ahead of the base class's templates.
        yield return "caldav.{0}";
        foreach (var item in base.SubdomainsTemplates())
            yield return item;
    }

    /// <inheritdoc />
    public override Task<IList<ConfigurationCandidate<CalDavAccountConfiguration>>> GenerateCandidatesAsync(Secret<char> password,
        IEnumerable<string>? additionalServers, IReadOnlyCollection<string> usernames, bool includeAnonymous, CalDavAccountConfiguration? original)
    {
        // The original URL comes first, then the well-known CalDAV URL of every server candidate.
        var hosts = new List<string>();
        if (original != null && !string.IsNullOrEmpty(original.Host))
            hosts.Add(original.Host);
        var servers = new List<string>();
        if (additionalServers != null)
            servers.AddRange(additionalServers);
        // Servers derived from the address's host and its parent domains come after any extra
        // servers passed in.
        servers.AddRange(SubdomainsCandidates(this.GenerateUpperDomains(this.Address.Host)));
        hosts.AddRange(servers.Select(server => $"https://{server}/.well-known/caldav"));

        var candidates = new List<ConfigurationCandidate<CalDavAccountConfiguration>>();
        var priority = 0;
        // Distinct ignores case, so a URL spelled in two cases is tried once, in the place where
        // it first appears. Priority falls by 10 per URL: the first gets -10, the second -20.
        foreach (var host in hosts.Distinct(StringComparer.OrdinalIgnoreCase))
        {
            priority -= 10;
            foreach (var username in usernames)
            {
                // The host argument here holds a full URL, not a bare host name.
                var configuration = new CalDavAccountConfiguration(original?.AccountName ?? string.Empty,
                    new CredentialsConfiguration(SecretType.Password, username, password, !password.IsClear()), true, host,
                    CredentialsModelTypes.UseAccountDefaults, new NotificationSettingCollection(), original?.Priority ?? 0);
                if (original != null)
                    configuration.ConfigurationUID = original.ConfigurationUID;
                // The name embeds the composed URI, so each username and URL pair gets its own
                // name.
                configuration.AccountName = $"Test Account {this.ComposeConfigurationURI(configuration)}";
                candidates.Add(new ConfigurationCandidate<CalDavAccountConfiguration>(configuration, priority));
            }
        }
        candidates.Sort();
        return Task.FromResult<IList<ConfigurationCandidate<CalDavAccountConfiguration>>>(candidates);
    }

    /// <inheritdoc />
    public override async Task<ConfigurationTestResult> TestConfiguration(CalDavAccountConfiguration configuration, CancellationToken token, Action<ConfigurationTestProgress>? progress)
    {
        configuration.Enabled = true;
        // Anonymous accounts send no credentials. Otherwise the secret is revealed as a plain
        // string for NetworkCredential.
        System.Net.ICredentials? credentials = configuration.AccountCredentialsModel == CredentialsModelTypes.Anonymous ? null
            : new NetworkCredential(configuration.Credentials.Username, configuration.Credentials.Secret.RevealToString());
        using var httpClient = this.interactionController.CreateHttpClient(credentials, null);
        // A Timeout of zero or below falls back to 100000 ms, which is 100 seconds.
        httpClient.Timeout = TimeSpan.FromMilliseconds(this.Timeout > 0 ? this.Timeout : 100000);
        using var request = new HttpRequestMessage(new HttpMethod("PROPFIND"), configuration.Uri)
        {
            Content = new StringContent("<?xml version=\"1.0\" encoding=\"utf-8\"?><d:propfind xmlns:d=\"DAV:\"><d:prop><d:current-user-principal/></d:prop></d:propfind>", System.Text.Encoding.UTF8, "application/xml"),
        };
        request.Headers.Add("Depth", "0");
        // Cancellation through token maps to Cancelled and HttpRequestException maps to Socket.
        // Anything else maps to Failed, including the OperationCanceledException that an
        // HttpClient timeout raises.
        try
        {
            using var response = await httpClient.SendAsync(request, token).ConfigureAwait(false);
            // 401 and 403 are both treated as wrong credentials and are checked before success.
            // 207 Multi-Status is the usual PROPFIND answer; it falls in the 2xx range.
            if (response.StatusCode is HttpStatusCode.Unauthorized or HttpStatusCode.Forbidden)
                return new ConfigurationTestResult(ConfigurationTestResultCode.InvalidCredentials);
            if ((int)response.StatusCode == 207 || response.IsSuccessStatusCode)
                return new ConfigurationTestResult(ConfigurationTestResultCode.Ok);
            return new ConfigurationTestResult(ConfigurationTestResultCode.Failed, new HttpRequestException($"{(int)response.StatusCode} {response.ReasonPhrase}"));
        }
        catch (OperationCanceledException) when (token.IsCancellationRequested)
        {
            return new ConfigurationTestResult(ConfigurationTestResultCode.Cancelled);
        }
        catch (HttpRequestException ex)
        {
            return new ConfigurationTestResult(ConfigurationTestResultCode.Socket, ex);
        }
        catch (Exception ex)
        {
            return new ConfigurationTestResult(ConfigurationTestResultCode.Failed, ex);
        }
    }

    /// <inheritdoc />
    public override string GetConfigurationHost(CalDavAccountConfiguration configuration) => configuration.Uri.Host;

    /// <inheritdoc />
    public override int GetConfigurationPort(CalDavAccountConfiguration configuration) => configuration.Uri.Port;

    /// <inheritdoc />
    public override string ComposeConfigurationURI(CalDavAccountConfiguration configuration)
    {
        var uri = configuration.Uri;
        // The username is placed before the host, and the port is always written, so a default
        // HTTPS URL shows :443.
        return $"{uri.Scheme}://{configuration.Credentials.Username}@{uri.Host}:{uri.Port}{uri.AbsolutePath}";
    }

    /// <inheritdoc />
    public override string Protocol => "CalDAV";

    /// <inheritdoc />
    public override IAccountConfiguration GetTestConfiguration(IBindingAccountConfiguration? bindingConfiguration, IAccountConfiguration configuration)
    {
        // Builds a new object instead of changing the input. For UseBindingAccount, credentials
        // come from the binding, which must then be non-null. Every non-anonymous model becomes
        // UseAccountDefaults, so the copy stands on its own.
        var calDavConfiguration = (CalDavAccountConfiguration)configuration;
        return new CalDavAccountConfiguration(calDavConfiguration.AccountName,
            calDavConfiguration.AccountCredentialsModel == CredentialsModelTypes.UseBindingAccount ? bindingConfiguration!.Credentials : calDavConfiguration.Credentials,
            calDavConfiguration.Enabled, calDavConfiguration.Host,
            calDavConfiguration.AccountCredentialsModel != CredentialsModelTypes.Anonymous ? CredentialsModelTypes.UseAccountDefaults : CredentialsModelTypes.Anonymous,
            calDavConfiguration.NotificationSettings, calDavConfiguration.Priority)
        {
            ConfigurationUID = calDavConfiguration.ConfigurationUID,
        };
    }

    /// <inheritdoc />
    public override void ApplyTestConfiguration(IBindingAccountConfiguration? bindingConfiguration, IAccountConfiguration sourceConfiguration, IAccountConfiguration targetConfiguration)
    {
        var input = (CalDavAccountConfiguration)sourceConfiguration;
        var target = (CalDavAccountConfiguration)targetConfiguration;
        target.AccountName = input.AccountName;
        if (input.AccountCredentialsModel == CredentialsModelTypes.Anonymous)
        {
            target.AccountCredentialsModel = CredentialsModelTypes.Anonymous;
        }
        else
        {
            target.Credentials = input.Credentials;
            // Credentials equal to the binding's stay bound, so later changes there still apply.
            target.AccountCredentialsModel = bindingConfiguration != null && bindingConfiguration.Credentials == input.Credentials
                ? CredentialsModelTypes.UseBindingAccount : CredentialsModelTypes.UseAccountDefaults;
        }
        // Host, Enabled and ConfigurationUID are copied whatever the credentials model.
        target.Host = input.Host;
        target.Enabled = input.Enabled;
        target.ConfigurationUID = input.ConfigurationUID;
    }
}
