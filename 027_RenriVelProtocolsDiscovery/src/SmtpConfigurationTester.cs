using System;
using System.Buffers;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Mail;
using RenriVel.Protocols.Smtp;
using RenriVel.Utils.Threading;

namespace RenriVel.Protocols.Discovery;

/// <summary>
/// Represents a SMTP configuration tester that generates configuration candidates and tests connections 
/// to SMTP mail servers. This class implements logic for discovering valid SMTP server configurations 
/// for a given mail address by testing various subdomain patterns, common SMTP ports, and authentication methods.
/// </summary>
public class SmtpConfigurationTester : BaseMailConfigurationTester<SmtpAccountConfiguration>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="SmtpConfigurationTester"/> class.
    /// </summary>
    /// <param name="mailAddress">
    /// The email address for which to discover SMTP configurations.
    /// </param>
    /// <param name="interactionController">
    /// The interaction controller that handles user prompts and confirmations during authentication.
    /// </param>
    public SmtpConfigurationTester(MailAddress mailAddress, IInteractionController interactionController)
        : base(mailAddress, interactionController) { }

    #region Public Methods

    /// <summary>
    /// Generates a list of configuration candidates for SMTP server discovery.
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
    public async Task<IList<ConfigurationCandidate<SmtpAccountConfiguration>>> GenerateCandidatesAsync(
        Secret<char> password,
        IEnumerable<string>? additionalServers,
        bool includeAnonymous)
    {
        // Candidate usernames come from GenerateUsernames, and each authenticated variant is
        // produced once per username.
        return await GenerateCandidatesAsync(password, additionalServers, GenerateUsernames(), includeAnonymous);
    }

    /// <inheritdoc cref="BaseMailConfigurationTester{T}.SubdomainsTemplates"/>
    protected override IEnumerable<string> SubdomainsTemplates()
    {
        yield return "smtp.{0}";
        yield return "mail.{0}";
        foreach (string subdomainTemplate in base.SubdomainsTemplates())
        {
            yield return subdomainTemplate;
        }
    }

    /// <summary>
    /// Generates a list of configuration candidates for SMTP server discovery using specific usernames.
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
    public async Task<IList<ConfigurationCandidate<SmtpAccountConfiguration>>> GenerateCandidatesAsync(
        Secret<char> password,
        IEnumerable<string>? additionalServers,
        IReadOnlyCollection<string> usernames,
        bool includeAnonymous)
    {
        return await GenerateCandidatesAsync(password, additionalServers, usernames, includeAnonymous, null);
    }

    /// <summary>
    /// Generates a list of SMTP configuration candidates by combining discovered servers, usernames, 
    /// and original configuration settings. This method creates test configurations for different 
    /// port and SSL combinations, including anonymous authentication options.
    /// </summary>
    /// <param name="password">The password to use for authentication testing.</param>
    /// <param name="additionalServers">
    /// Optional additional server candidates to test beyond the standard subdomain patterns.
    /// </param>
    /// <param name="usernames">
    /// A collection of usernames to test for authentication.
    /// </param>
    /// <returns>
    /// A task that represents the asynchronous operation. The task result contains a sorted list of 
    /// configuration candidates ordered by priority.
    /// </returns>
    public override async Task<IList<ConfigurationCandidate<SmtpAccountConfiguration>>> GenerateCandidatesAsync(
        Secret<char> password,
        IEnumerable<string>? additionalServers,
        IReadOnlyCollection<string> usernames,
        bool includeAnonymous,
        SmtpAccountConfiguration? original)
    {
        List<ConfigurationCandidate<SmtpAccountConfiguration>> configurations = [];
        List<string> servers = [];

        // Add servers
        if (additionalServers != null)
        {
            servers.AddRange(additionalServers);
        }
        // Explicit servers are added before the subdomain guesses, so they get the better priority
        // tiers and are the ones kept when several names share the same IPv4 addresses.
        servers.AddRange(SubdomainsCandidates(GenerateUpperDomains(Address.Host)));

        Dictionary<string, object?> alreadyPresent = [];
        // Each server lowers the base by 10 and offsets use +1..+9, so one server's candidates
        // never interleave with another's; the first server spans -9..-1.
        int priority = 0;
        foreach (string server in servers)
        {
            // Get hash sum of IP addresses of current server
            string? toSkip = await Utils.GetIPv4AddressesHashAsync(server);

            // A null hash, for example when a name does not resolve, is never recorded, so
            // unresolved names are never merged with each other.
            if (toSkip != null)
            {
                // Disable generation of parameters, if already generated
                if (alreadyPresent.ContainsKey(toSkip))
                {
                    // A server whose addresses were already seen is dropped before the priority
                    // step, so the kept servers occupy consecutive tiers.
                    continue;
                }
                // Skip next time
                alreadyPresent.Add(toSkip, null);
            }

            // Decrease priority for that server
            priority -= 10;

            // The original port is skipped only when it equals the matching standard port (587
            // here, 465 for implicit TLS); an original of 25 is still added as an extra StartTLS
            // candidate.
            if (original != null && original.Port != 587)
            {
                // Add SMTP original (StartTLS)
                foreach (string username in usernames)
                {
                    // Per server: original/StartTLS (+9), original/implicit (+8), 587 (+7), 25
                    // (+6), 465 (+5), then anonymous variants (+4..+1), so every authenticated try
                    // outranks every anonymous one.
                    configurations.Add(CreateTestAccount(username, password, server, original.Port, TlsType.UseTlsAlways, anonymous: false, original, priority + 9));
                }
            }

            // Add SMTP Submission (StartTLS)
            foreach (string username in usernames)
            {
                configurations.Add(CreateTestAccount(username, password, server, 587, TlsType.UseTlsAlways, anonymous: false, original, priority + 7));
            }

            // Add SMTP Plus (StartTLS)
            foreach (string username in usernames)
            {
                configurations.Add(CreateTestAccount(username, password, server, 25, TlsType.UseTlsAlways, anonymous: false, original, priority + 6));
            }

            if (original != null && original.Port != 465)
            {
                // Add SMTPS original (Implicit TLS)
                foreach (string username in usernames)
                {
                    configurations.Add(CreateTestAccount(username, password, server, original.Port, TlsType.UseTlsOnSpecialPort, anonymous: false, original, priority + 8));
                }
            }

            // Add SMTPs Basic (ImplicitTLS)
            foreach (string username in usernames)
            {
                configurations.Add(CreateTestAccount(username, password, server, 465, TlsType.UseTlsOnSpecialPort, anonymous: false, original, priority + 5));
            }

            // Anonymous candidates are created once per server, not per username, with an empty
            // username and no password.
            if (includeAnonymous)
            {
                // The anonymous original variant is only added when its port is none of 587, 25 or
                // 465, since those three are always added anonymously below.
                if (original != null && original.Port != 587 && original.Port != 25 && original.Port != 465)
                {
                    // Add original Anonymous (StartTLS)
                    configurations.Add(CreateTestAccount(null, Sensitive.None, server, original.Port, TlsType.UseTlsAlways, anonymous: true, original, priority + 4));
                }

                // Add Submission Anonymous (StartTLS)
                configurations.Add(CreateTestAccount(null, Sensitive.None, server, 587, TlsType.UseTlsAlways, anonymous: true, original, priority + 3));

                // Add SMTPPlus Anonymous (StartTLS)
                configurations.Add(CreateTestAccount(null, Sensitive.None, server, 25, TlsType.UseTlsAlways, anonymous: true, original, priority + 2));

                // Add SMTPS Anonymous (Implicit TLS)
                configurations.Add(CreateTestAccount(null, Sensitive.None, server, 465, TlsType.UseTlsOnSpecialPort, anonymous: true, original, priority + 1));
            }
        }

        // Order by priority
        configurations.Sort();

        return configurations;
    }

    /// <inheritdoc/>
    public override IAccountConfiguration GetTestConfiguration(IBindingAccountConfiguration? bindingConfiguration, IAccountConfiguration configuration)
    {
        SmtpAccountConfiguration configuration1 = (SmtpAccountConfiguration)configuration;

        // The clone uses binding credentials as its own and flattens any non-anonymous model to
        // Inner so the test is independent of the binding configuration.
        SmtpAccountConfiguration clonned = new(
            configuration1.AccountName,
            configuration1.AccountCredentialsModel == CredentialsModelTypes.UseBindingAccount ? bindingConfiguration!.Credentials : configuration1.Credentials,
            configuration1.Enabled,
            configuration1.Priority,
            configuration1.Host!,
            configuration1.Port,
            configuration1.SSL,
            configuration1.AccountCredentialsModel == CredentialsModelTypes.Anonymous ? CredentialsModelTypes.Anonymous : CredentialsModelTypes.UseAccountDefaults)
        {
            ConfigurationUID = configuration1.ConfigurationUID,

            AdvancedParameters = string.IsNullOrWhiteSpace(configuration1.AdvancedParameters) ? (bindingConfiguration is IAccountConfigurationWithAdvancedParameters ? ((IAccountConfigurationWithAdvancedParameters)bindingConfiguration).AdvancedParameters : configuration1.AdvancedParameters) : configuration1.AdvancedParameters
        };

        return clonned;
    }

    /// <inheritdoc/>
    public override void ApplyTestConfiguration(IBindingAccountConfiguration? bindingConfiguration, IAccountConfiguration sourceConfiguration, IAccountConfiguration targetConfiguration)
    {
        SmtpAccountConfiguration sourceConfiguration1 = (SmtpAccountConfiguration)sourceConfiguration;
        SmtpAccountConfiguration targetConfiguration1 = (SmtpAccountConfiguration)targetConfiguration;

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
            // Matching the binding's credentials restores the Binding model that
            // GetTestConfiguration flattened to Inner.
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

        // Mirrors GetTestConfiguration: blank source parameters are taken from the binding
        // configuration if it has them.
        if (string.IsNullOrWhiteSpace(sourceConfiguration1.AdvancedParameters))
        {
            if (bindingConfiguration is IAccountConfigurationWithAdvancedParameters rp)
            {
                targetConfiguration1.AdvancedParameters = rp.AdvancedParameters;
            }
            else
            {
                targetConfiguration1.AdvancedParameters = sourceConfiguration1.AdvancedParameters;
            }
        }
        else
        {
            targetConfiguration1.AdvancedParameters = sourceConfiguration1.AdvancedParameters;
        }

        // Specific Copy
        targetConfiguration1.ConfigurationUID = sourceConfiguration1.ConfigurationUID;
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Creates a test account configuration for SMTP connection testing.
    /// </summary>
    /// <param name="username">The username to use for authentication.</param>
    /// <param name="password">The password for the test account.</param>
    /// <param name="server">The SMTP server URL or hostname.</param>
    /// <param name="port">The port number for the SMTP connection.</param>
    /// <param name="tlsType">The TLS configuration type for the connection.</param>
    /// <param name="anonymous">If the account is for anonymous access.</param>
    /// <param name="original">The original SMTP account configuration to use as a template. Can be null to create a new test account.</param>
    /// <param name="priority">The priority level for this configuration candidate.</param>
    /// <returns>A configuration candidate with the specified SMTP settings and priority.</returns>
    private ConfigurationCandidate<SmtpAccountConfiguration> CreateTestAccount(
        string? username,
        Secret<char> password,
        string server,
        int port,
        TlsType tlsType,
        bool anonymous,
        SmtpAccountConfiguration? original,
        int priority)
    {
        // Name of the original configuration, if any
        string? accountName = original?.AccountName;

        SmtpAccountConfiguration result = new(
            accountName ?? string.Empty,
            new(SecretType.Password, anonymous ? string.Empty : (username ?? string.Empty), anonymous ? Sensitive.None : password, !anonymous && !password.IsClear()),
            true,
            original?.Priority ?? 0,
            server,
            port,
            tlsType,
            anonymous ? CredentialsModelTypes.Anonymous : CredentialsModelTypes.UseAccountDefaults);

        if (original != null)
        {
            result.ConfigurationUID = original.ConfigurationUID;
            // Advanced parameters are only inherited from an original; new candidates keep the
            // constructor's default.
            result.AdvancedParameters = original.AdvancedParameters;
        }

        // The name is set after construction because the URI needs the finished host, port, TLS
        // type and username.
        result.AccountName = string.Format(Resources.Discovery.TestAccount, ComposeConfigurationURI(result));

        return new(result, priority);
    }

    /// <inheritdoc/>
    public override Task<ConfigurationTestResult> TestConfiguration(SmtpAccountConfiguration configuration, CancellationToken token, Action<ConfigurationTestProgress>? progress) =>
        // Create work task (do Syncronous Work)
        Task.Run<ConfigurationTestResult>(() =>
        {
            // The test mail is addressed from and to the user's own address, so a successful test
            // sends one real message to the user.
            IMail mail = GenerateTestMail(Address);
            List<IMail> sentItems = [];

            configuration.Enabled = true;

            TestInteractionController localInteractionController = new(interactionController!);

            // CancellationToken.None is passed, so the token given to this method does not stop
            // the send once it has started.
            SmtpSendCommand sendCommand = new(configuration, localInteractionController, new(configuration, localInteractionController), [mail], Timeout, CancellationToken.None);

            // Success is judged by the mail appearing in the SentMails events, not by Execute
            // returning without an exception.
            sendCommand.SentMails += (sender, args) => sentItems.AddRange(args.Items);

            TestWorkerStatus testWorkerStatus = new(configuration);

            try
            {
                sendCommand.Execute(testWorkerStatus);
            }
            catch (CommandAbortedException)
            {
                // Ignore
            }
            catch (Exception ex)
            {
                // A credentials request during the attempt takes precedence over the exception
                // type when classifying the failure.
                if (localInteractionController.CredentialsRequired)
                {
                    // Credentials not correct or authentication aborted
                    return new(ConfigurationTestResultCode.InvalidCredentials, ex);
                }
                else if (ex is Accounts.SocketException)
                {
                    return new(ConfigurationTestResultCode.Socket, ex);
                }
                else
                {
                    return new(ConfigurationTestResultCode.Failed, ex);
                }
            }

            // A normal return without this mail among the reported sent items counts as a failure
            // without an exception.
            if (sentItems.Contains(mail))
            {
                return new(ConfigurationTestResultCode.Ok);
            }
            else
            {
                return new(ConfigurationTestResultCode.Failed);
            }
        });

    /// <inheritdoc/>
    public override string? GetConfigurationHost(SmtpAccountConfiguration configuration)
    {
        return configuration.Host;
    }

    /// <inheritdoc/>
    public override int GetConfigurationPort(SmtpAccountConfiguration configuration)
    {
        return configuration.Port;
    }

    /// <inheritdoc/>
    public override string ComposeConfigurationURI(SmtpAccountConfiguration configuration)
    {
        string scheme = configuration.SSL == TlsType.UseTlsOnSpecialPort ? "smtps" : "smtp";
        string username = configuration.Credentials.Username;
        return $"{scheme}://{username}@{configuration.Host}:{configuration.Port}";
    }

    /// <inheritdoc/>
    public override string Protocol => "SMTP";

    #region Statics

    /// <summary>
    /// Generates a test mail message for configuration testing purposes.
    /// </summary>
    /// <param name="mailAddress">The email address to use for both sender and recipient of the test mail.</param>
    /// <returns>A <see cref="IMail"/> object containing a test message with UTF-8 encoded content, including the email address and current timestamp.</returns>
    private static IMail GenerateTestMail(MailAddress mailAddress)
    {
        // The body embeds the address and the local time, so repeated tests produce
        // distinguishable messages.
        MailComposer.MimePart plainBody = new(System.Text.Encoding.UTF8.GetBytes(string.Format(Resources.Discovery.TestMessageContent, mailAddress.Address, DateTime.Now.ToString())))
        {
            MediaType = "text/plain",
            CharSet = "utf-8"
        };
        // Flowed format with quoted-printable keeps the UTF-8 text line-length safe in transport.
        plainBody.ContentType.Parameters["format"] = "flowed";
        plainBody.ContentTransferEncoding = ContentTransferEncoding.QuotedPrintable;

        return new MailComposer(
            new MailEnvelope(
                DateTime.Now,
                Resources.Discovery.TestMessageSubject,
                mailAddress,
                mailAddress,
                mailAddress,
                new(mailAddress),
                new(),
                new(),
                new(),
                new(),
                new MessageId(mailAddress),
                MailImportance.Normal
            ), plainBody
        );
    }

    #endregion

    #endregion
}
