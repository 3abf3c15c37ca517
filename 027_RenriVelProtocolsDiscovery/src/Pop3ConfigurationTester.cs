using System;
using System.Buffers;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Mail;
using RenriVel.Protocols.Pop3;
using RenriVel.Utils.Threading;

namespace RenriVel.Protocols.Discovery;

/// <summary>
/// Represents a POP3 configuration tester that generates configuration candidates and tests connections 
/// to POP3 mail servers. This class implements logic for discovering valid POP3 server configurations 
/// for a given mail address by testing various subdomain patterns, common POP3 ports, and authentication methods.
/// </summary>
public class Pop3ConfigurationTester : BaseMailConfigurationTester<Pop3AccountConfiguration>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="Pop3ConfigurationTester"/> class.
    /// </summary>
    /// <param name="mailAddress">
    /// The email address for which to discover POP3 configurations.
    /// </param>
    /// <param name="interactionController">
    /// The interaction controller that handles user prompts and confirmations during authentication.
    /// </param>
    public Pop3ConfigurationTester(MailAddress mailAddress, IInteractionController interactionController)
        : base(mailAddress, interactionController) { }

    #region Public Methods

    /// <summary>
    /// Generates a list of configuration candidates for POP3 server discovery
    /// using the generated usernames.
    /// </summary>
    /// <param name="password">The password to use for authentication testing.</param>
    /// <param name="additionalServers">
    /// An optional collection of additional server names to test beyond the standard subdomain patterns.
    /// Can be <c>null</c> if no additional servers are needed.
    /// </param>
    /// <returns>
    /// A task that represents the asynchronous operation. The task result contains a sorted list of 
    /// configuration candidates ordered by priority.
    /// </returns>
    public async Task<IList<ConfigurationCandidate<Pop3AccountConfiguration>>> GenerateCandidatesAsync(
        Secret<char> password,
        IEnumerable<string>? additionalServers)
    {
        // Candidate usernames come from GenerateUsernames, and every server and port variant is
        // produced once per username.
        return await GenerateCandidatesAsync(password, additionalServers, GenerateUsernames());
    }

    /// <summary>
    /// Generates a list of configuration candidates for POP3 server discovery using specific usernames.
    /// </summary>
    /// <param name="password">The password to use for authentication testing.</param>
    /// <param name="additionalServers">
    /// An optional collection of additional server names to test beyond the standard subdomain patterns.
    /// Can be <c>null</c> if no additional servers are needed.
    /// </param>
    /// <param name="usernames">
    /// A collection of usernames to test for authentication.
    /// </param>
    /// <returns>
    /// A task that represents the asynchronous operation. The task result contains a sorted list of 
    /// configuration candidates ordered by priority.
    /// </returns>
    public async Task<IList<ConfigurationCandidate<Pop3AccountConfiguration>>> GenerateCandidatesAsync(
        Secret<char> password,
        IEnumerable<string>? additionalServers,
        IReadOnlyCollection<string> usernames)
    {
        return await GenerateCandidatesAsync(password, additionalServers, usernames, null);
    }

    /// <summary>
    /// Generates a list of POP3 configuration candidates by combining discovered servers, usernames, 
    /// and original configuration settings. This method creates test configurations for different 
    /// port and SSL combinations to find the optimal POP3 server configuration.
    /// </summary>
    /// <param name="password">The password to use for authentication testing.</param>
    /// <param name="additionalCandidates">Optional additional server candidates to test beyond the standard subdomain patterns.</param>
    /// <param name="usernames">
    /// A collection of usernames to test for authentication.
    /// </param>
    /// <returns>
    /// A task that represents the asynchronous operation. The task result contains a sorted list of 
    /// configuration candidates ordered by priority.
    /// </returns>
    public async Task<IList<ConfigurationCandidate<Pop3AccountConfiguration>>> GenerateCandidatesAsync(
        Secret<char> password,
        IEnumerable<string>? additionalCandidates,
        IReadOnlyCollection<string> usernames,
        Pop3AccountConfiguration? original)
    {
        List<ConfigurationCandidate<Pop3AccountConfiguration>> configurations = [];
        List<string> servers = [];

        // Add servers
        if (additionalCandidates != null)
        {
            servers.AddRange(additionalCandidates);
        }
        // Explicit servers are added before the subdomain guesses, so they claim lower (better)
        // priority slots and win IP-address deduplication against later names that resolve to the
        // same hosts.
        servers.AddRange(SubdomainsCandidates(GenerateUpperDomains(Address.Host)));

        Dictionary<string, object?> alreadyPresent = [];
        // Each new server lowers the base by 10 and the per-variant offsets stay within +1..+4, so
        // tiers never overlap: the first server spans -9..-6, the second -19..-16.
        int priority = 0;
        foreach (string server in servers)
        {
            // Get hash sum of IP addresses of current server
            string? toSkip = await Utils.GetIPv4AddressesHashAsync(server);

            // A null hash, for example when a name does not resolve, is never recorded, so every
            // unresolved name still produces its own candidates instead of being merged with
            // others.
            if (toSkip != null)
            {
                // Disable generation of parameters, if already generated
                if (alreadyPresent.ContainsKey(toSkip))
                {
                    // A server whose IPv4 address set has already been seen is dropped entirely;
                    // it does not advance the priority counter, so the surviving servers keep
                    // consecutive tiers.
                    continue;
                }
                // Skip next time
                alreadyPresent.Add(toSkip, null);
            }

            // Decrease priority for that server
            priority -= 10;

            // The original port is tried with StartTLS only when it differs from 110, so 110 never
            // appears twice with StartTLS for the same server and username.
            if (original != null && original.Port != 110)
            {
                // Add POP3 original (StartTLS)
                foreach (string username in usernames)
                {
                    // Offsets give, per server, original/StartTLS (+4) > 110/StartTLS (+3) >
                    // original/implicit (+2) > 995/implicit (+1); Sort then orders by the
                    // candidate's comparison on priority.
                    configurations.Add(CreateTestAccount(username, password, server, original.Port, TlsType.UseTlsAlways, original, priority + 4));
                }
            }

            // Add POP3 Basic (StartTLS)
            foreach (string username in usernames)
            {
                configurations.Add(CreateTestAccount(username, password, server, 110, TlsType.UseTlsAlways, original, priority + 3));
            }

            // Likewise, 995 with implicit TLS is skipped as an "original" variant because the
            // standard implicit-TLS candidate below already covers it.
            if (original != null && original.Port != 995)
            {
                // Add POP3s original (Implicit TLS)
                foreach (string username in usernames)
                {
                    configurations.Add(CreateTestAccount(username, password, server, original.Port, TlsType.UseTlsOnSpecialPort, original, priority + 2));
                }
            }

            // Add POP3s Basic (Implicit TLS)
            foreach (string username in usernames)
            {
                configurations.Add(CreateTestAccount(username, password, server, 995, TlsType.UseTlsOnSpecialPort, original, priority + 1));
            }
        }

        // Order by priority
        configurations.Sort();

        return configurations;
    }

    /// <inheritdoc/>
    public override IAccountConfiguration GetTestConfiguration(IBindingAccountConfiguration? bindingConfiguration, IAccountConfiguration configuration)
    {
        Pop3AccountConfiguration configuration1 = (Pop3AccountConfiguration)configuration;

        // Binding credentials are copied in as the clone's own credentials, and any non-anonymous
        // model becomes Inner, so the test runs without depending on the binding configuration.
        Pop3AccountConfiguration clonned = new(
            configuration1.AccountName,
            configuration1.AccountCredentialsModel == CredentialsModelTypes.UseBindingAccount ? bindingConfiguration!.Credentials : configuration1.Credentials,
            configuration1.Enabled,
            configuration1.Priority,
            configuration1.Host!,
            configuration1.Port,
            configuration1.SSL,
            configuration1.AccountCredentialsModel == CredentialsModelTypes.Anonymous ? CredentialsModelTypes.Anonymous : CredentialsModelTypes.UseAccountDefaults,
            configuration1.LeaveMessagesOnServer,
            configuration1.DeleteMessageInDays,
            configuration1.RemoveWhenDeleted,
            configuration1.NotificationSettings)
        {
            ConfigurationUID = configuration1.ConfigurationUID
        };

        return clonned;
    }

    /// <inheritdoc/>
    public override void ApplyTestConfiguration(IBindingAccountConfiguration? bindingConfiguration, IAccountConfiguration sourceConfiguration, IAccountConfiguration targetConfiguration)
    {
        Pop3AccountConfiguration sourceConfiguration1 = (Pop3AccountConfiguration)sourceConfiguration;
        Pop3AccountConfiguration targetConfiguration1 = (Pop3AccountConfiguration)targetConfiguration;

        targetConfiguration1.AccountName = sourceConfiguration1.AccountName;
        if (sourceConfiguration1.AccountCredentialsModel == CredentialsModelTypes.Anonymous)
        {
            // Anonymous leaves the target's existing credentials untouched and only switches the
            // model.
            targetConfiguration1.AccountCredentialsModel = CredentialsModelTypes.Anonymous;
        }
        else
        {
            targetConfiguration1.Credentials = sourceConfiguration1.Credentials;
            // The reference (or equality) match against the binding credentials restores the
            // Binding model that GetTestConfiguration flattened to Inner; otherwise the
            // credentials stay Inner.
            if (bindingConfiguration != null && bindingConfiguration.Credentials == sourceConfiguration1.Credentials)
            {
                targetConfiguration1.AccountCredentialsModel = CredentialsModelTypes.UseBindingAccount;
            }
            else
            {
                targetConfiguration1.AccountCredentialsModel = CredentialsModelTypes.UseAccountDefaults;
            }
        }
        targetConfiguration1.Enabled = sourceConfiguration1.Enabled;
        targetConfiguration1.Priority = sourceConfiguration1.Priority;

        targetConfiguration1.Host = sourceConfiguration1.Host;
        targetConfiguration1.Port = sourceConfiguration1.Port;
        targetConfiguration1.SSL = sourceConfiguration1.SSL;

        targetConfiguration1.LeaveMessagesOnServer = sourceConfiguration1.LeaveMessagesOnServer;
        targetConfiguration1.DeleteMessageInDays = sourceConfiguration1.DeleteMessageInDays;
        targetConfiguration1.RemoveWhenDeleted = sourceConfiguration1.RemoveWhenDeleted;

        targetConfiguration1.NotificationSettings.ApplyFrom(sourceConfiguration1.NotificationSettings);

        // Specific Copy
        targetConfiguration1.ConfigurationUID = sourceConfiguration1.ConfigurationUID;
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Creates a POP3 account configuration for testing purposes with the specified server and authentication settings.
    /// </summary>
    /// <param name="username">The username to use for authentication.</param>
    /// <param name="password">The password to use for authentication.</param>
    /// <param name="server">The POP3 server hostname or IP address to connect to.</param>
    /// <param name="port">The port number for the POP3 connection.</param>
    /// <param name="tlsType">The TLS configuration type to use for the connection.</param>
    /// <param name="original">The original POP3 account configuration to copy settings from. Can be <see langword="null"/> if creating a new configuration.</param>
    /// <param name="priority">The priority value for this configuration candidate.</param>
    /// <returns>A configuration candidate containing the test POP3 account configuration and its priority value.</returns>
    private ConfigurationCandidate<Pop3AccountConfiguration> CreateTestAccount(
        string username,
        Secret<char> password,
        string server,
        int port,
        TlsType tlsType,
        Pop3AccountConfiguration? original,
        int priority)
    {
        // Name of the original configuration, if any
        string? accountName = original?.AccountName;

        // Without an original, defaults are priority 0, leave messages on server, delete after 7
        // days and remove when deleted.
        Pop3AccountConfiguration result = new(
            accountName ?? string.Empty,
            new(SecretType.Password, username, password, !password.IsClear()),
            true,
            original?.Priority ?? 0,
            server,
            port,
            tlsType,
            CredentialsModelTypes.UseAccountDefaults,
            original?.LeaveMessagesOnServer ?? true,
            original?.DeleteMessageInDays ?? 7,
            original?.RemoveWhenDeleted ?? true,
            new());

        if (original != null)
        {
            result.ConfigurationUID = original.ConfigurationUID;
        }

        result.AccountName = "Test Account " + ComposeConfigurationURI(result);

        return new(result, priority);
    }

    /// <inheritdoc/>
    public override Task<ConfigurationTestResult> TestConfiguration(Pop3AccountConfiguration configuration, CancellationToken token, Action<ConfigurationTestProgress>? progress) =>
        // Create work task (do Syncronous Work)
        Task.Run<ConfigurationTestResult>(() =>
        {
            configuration.Enabled = true;

            // A per-test controller wraps the shared one so its CredentialsRequired flag reflects
            // only this attempt.
            TestInteractionController localInteractionController = new(interactionController!);

            Pop3ReceiveCommand receiveCommand = new(configuration, localInteractionController, new(configuration, localInteractionController), Timeout);

            TestWorkerStatus testWorkerStatus = new(configuration);

            bool connected = false;
            // The test counts as successful on connection alone: the handler aborts the receive so
            // no messages are downloaded, and the resulting CommandAbortedException is swallowed
            // below.
            receiveCommand.Connected += (_, _) =>
            {
                // Connection established
                connected = true;

                // Abort receive (test successful)
                receiveCommand.Abort();
            };

            try
            {
                receiveCommand.Execute(testWorkerStatus);
            }
            catch (CommandAbortedException)
            {
                // Ignore
            }
            catch (AuthenticationAbortedException ex)
            {
                // Credentials not correct or authentication aborted
                return new(ConfigurationTestResultCode.InvalidCredentials, ex);
            }
            catch (Exception ex)
            {
                // A credentials request during the attempt takes precedence over the exception
                // type, so a socket error raised after a prompt is still reported as invalid
                // credentials.
                if (localInteractionController.CredentialsRequired)
                {
                    // Credentials not correct or authentication aborted
                    return new(ConfigurationTestResultCode.InvalidCredentials, ex);
                }

                if (ex is Accounts.SocketException)
                {
                    return new(ConfigurationTestResultCode.Socket, ex);
                }

                return new(ConfigurationTestResultCode.Failed, ex);
            }

            if (connected)
            {
                return new(ConfigurationTestResultCode.Ok);
            }

            // Execute finished normally but the Connected event never fired, which is reported as
            // a plain failure without an exception.
            return new(ConfigurationTestResultCode.Failed);
        });

    /// <inheritdoc/>
    public override string? GetConfigurationHost(Pop3AccountConfiguration configuration)
    {
        return configuration.Host;
    }

    /// <inheritdoc/>
    public override int GetConfigurationPort(Pop3AccountConfiguration configuration)
    {
        return configuration.Port;
    }

    /// <inheritdoc/>
    public override string ComposeConfigurationURI(Pop3AccountConfiguration configuration)
    {
        // Only implicit TLS gets the "s" scheme; StartTLS candidates show as plain pop3 with their
        // port.
        string scheme = configuration.SSL == TlsType.UseTlsOnSpecialPort ? "pop3s" : "pop3";
        string username = configuration.Credentials.Username;
        return $"{scheme}://{username}@{configuration.Host}:{configuration.Port}";
    }

    #endregion

    #region Overridden

    /// <inheritdoc/>
    public override async Task<IList<ConfigurationCandidate<Pop3AccountConfiguration>>> GenerateCandidatesAsync(
        Secret<char> password, IEnumerable<string>? additionalCandidates, IReadOnlyCollection<string> usernames, bool includeAnonymous, Pop3AccountConfiguration? original) =>
        await GenerateCandidatesAsync(password, additionalCandidates, usernames, original);

    /// <inheritdoc cref="BaseMailConfigurationTester{T}.SubdomainsTemplates"/>
    protected override IEnumerable<string> SubdomainsTemplates()
    {
        // These POP-specific names come before the shared base templates, so they are generated,
        // and therefore ranked, first.
        yield return "pop3.{0}";
        yield return "mail.{0}";
        yield return "pop.{0}";

        foreach (string subdomainTemplate in base.SubdomainsTemplates())
        {
            yield return subdomainTemplate;
        }
    }

    /// <inheritdoc/>
    public override string Protocol => "POP3";

    #endregion
}
