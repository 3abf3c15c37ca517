/*
 * Discovers working IMAP settings for a mail address by building candidate configurations and
 * probing each one with a live connection. Candidate hosts come from caller-supplied names
 * followed by subdomain templates of the address's domain and its parent domains. Hosts that
 * resolve to an already-seen IPv4 address set are skipped, and each remaining host is paired with
 * every username on STARTTLS port 143 and implicit-TLS port 993, plus the original configuration's
 * port. TestConfiguration runs a TestImapConnection that connects, upgrades to TLS, signs in, and
 * records capabilities and detected server type on the configuration, then maps failures to result
 * codes.
 */
using System.Buffers;
using System.Security.Cryptography.X509Certificates;
using RenriVel.Accounts;
using RenriVel.Authentication;
using RenriVel.Commands;
using RenriVel.Imap.Base;
using Command = RenriVel.Imap.Base.Command;
using RenriVel.Logging;
using RenriVel.Mail;
using RenriVel.Protocols.Discovery.Resources;
using RenriVel.Protocols.Imap;
using RenriVel.Storage;
using RenriVel.Utils.Threading;

namespace RenriVel.Protocols.Discovery;

/// <summary>
/// IMAP configuration tester class.
/// </summary>
public class ImapConfigurationTester : BaseMailConfigurationTester<ImapAccountConfiguration>
{
    /// <summary>
    /// Both values are sent in an IMAP ID command after sign-in, but only when the server supports
    /// ID and neither value is null.
    /// </summary>
    internal string? ProductName { get; private set; }
    internal string? ProductVersion { get; private set; }
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="mailAddress">E-mail address of the user.</param>
    /// <param name="productName">Product name sent with the IMAP ID command.</param>
    /// <param name="productVersion">Product version sent with the IMAP ID command.</param>
    /// <param name="interactionController">Interaction controller.</param>
    public ImapConfigurationTester(MailAddress mailAddress, string? productName, string? productVersion,
        IInteractionController interactionController) : base(mailAddress, interactionController)
    {
        this.ProductName = productName;
        this.ProductVersion = productVersion;
    }

    /// <summary>
    /// Generate list of configuration candidates.
    /// </summary>
    /// <param name="password">Password to use for communication.</param>
    /// <param name="additionalCandidates">Addition candidates.</param>
    /// <returns>Asynchronous task.</returns>
    public async Task<IList<ConfigurationCandidate<ImapAccountConfiguration>>> GenerateCandidatesAsync(Secret<char> password,
        IEnumerable<string>? additionalCandidates)
    {
        // The cast requires the result of GenerateUsernames to implement
        // IReadOnlyCollection<string>; otherwise it throws InvalidCastException.
        return await GenerateCandidatesAsync(password, additionalCandidates, (IReadOnlyCollection<string>)GenerateUsernames());
    }

    /// <inheritdoc />
    protected override IEnumerable<string> SubdomainsTemplates()
    {
        // The two IMAP-specific templates come before the base templates, so they reach the
        // candidate list earlier and get higher priority; {0} is the placeholder for the domain.
        yield return "imap.{0}";
        yield return "mail.{0}";
        foreach (var item in base.SubdomainsTemplates())
            yield return item;
    }

    /// <summary>
    /// Generate list of configuration candidates.
    /// </summary>
    /// <param name="password">Password to use for communication.</param>
    /// <param name="additionalCandidates">Addition candidates.</param>
    /// <param name="usernames">List of usernames to use for communication.</param>
    /// <returns>Asynchronous task.</returns>
    public async Task<IList<ConfigurationCandidate<ImapAccountConfiguration>>> GenerateCandidatesAsync(Secret<char> password,
        IEnumerable<string>? additionalCandidates, IReadOnlyCollection<string> usernames)
    {
        // With no original configuration, each host is tried only on ports 143 and 993.
        return await GenerateCandidatesAsync(password, additionalCandidates, usernames, null);
    }

    /// <inheritdoc />
    public override async Task<IList<ConfigurationCandidate<ImapAccountConfiguration>>> GenerateCandidatesAsync(Secret<char> password,
        IEnumerable<string>? additionalCandidates, IReadOnlyCollection<string> usernames, bool includeAnonymous,
        ImapAccountConfiguration original)
    {
        // Forwards to the overload that takes the original configuration, so the original's port
        // is tried as well as the standard ports.
        return await GenerateCandidatesAsync(password, additionalCandidates, usernames, original);
    }

    /// <summary>
    /// Generate list of configuration candidates.
    /// </summary>
    /// <param name="password">Password to use for communication.</param>
    /// <param name="additionalCandidates">Addition candidates.</param>
    /// <param name="usernames">List of usernames to use for communication.</param>
    /// <param name="original">Original configuration.</param>
    /// <returns>Asynchronous task.</returns>
    public async Task<IList<ConfigurationCandidate<ImapAccountConfiguration>>> GenerateCandidatesAsync(Secret<char> password,
        IEnumerable<string>? additionalCandidates, IReadOnlyCollection<string> usernames, ImapAccountConfiguration? original)
    {
        var imapConfigurations = new List<ConfigurationCandidate<ImapAccountConfiguration>>();
        var candidates = new List<string>();
        if (additionalCandidates != null)
            candidates.AddRange(additionalCandidates);
        // Caller-supplied hosts are added first, so they get the best priorities, ahead of the
        // generated subdomain candidates.
        candidates.AddRange(SubdomainsCandidates(this.GenerateUpperDomains(this.Address.Host)));
        
        // Used as a set of address hashes so that the first host resolving to a given IPv4 address
        // set wins and later aliases are skipped. A null hash is never recorded, so such hosts are
        // always kept.
        var alreadyPresent = new Dictionary<string, object?>();
        var priority = 0;
        foreach (var server in candidates)
        {
            var hash = await Utils.GetIPv4AddressesHashAsync(server);
            if (hash is not null)
            {
                if (alreadyPresent.ContainsKey(hash))
                    continue;
                alreadyPresent.Add(hash, null);
            }
            // Every candidate for one host shares one priority, and it falls by 10 for each kept
            // host: the first gets -10, the second -20, and so on.
            priority -= 10;
            // Example with original port 1143: each username gets 1143 STARTTLS, 143 STARTTLS,
            // 1143 implicit TLS and 993 implicit TLS. With original port 993, the third pair is
            // skipped because it would repeat 993 implicit TLS.
            if (original != null && original.Port != 143)
            {
                foreach (var username in usernames)
                    imapConfigurations.Add(CreateTestAccount(username, password, server, original.Port, TlsType.UseTlsAlways, original, priority));
            }
            foreach (var username in usernames)
                imapConfigurations.Add(CreateTestAccount(username, password, server, 143, TlsType.UseTlsAlways, original, priority));
            if (original != null && original.Port != 993)
            {
                foreach (var username in usernames)
                    imapConfigurations.Add(CreateTestAccount(username, password, server, original.Port, TlsType.UseTlsOnSpecialPort, original, priority));
            }
            foreach (var username in usernames)
                imapConfigurations.Add(CreateTestAccount(username, password, server, 993, TlsType.UseTlsOnSpecialPort, original, priority));
        }

        // Ordering comes from ConfigurationCandidate's own comparison, which receives the priority
        // computed above.
        imapConfigurations.Sort();

        return imapConfigurations;
    }

    /// <inheritdoc />
    public override IAccountConfiguration GetTestConfiguration(IBindingAccountConfiguration? bindingConfiguration,
        IAccountConfiguration configuration)
    {
        // The cast throws if the configuration is not an IMAP one. With the UseBindingAccount
        // model, credentials are taken from bindingConfiguration, which must then be non-null. The
        // copy's model becomes UseAccountDefaults unless the source is anonymous. Blank advanced
        // parameters fall back to the binding account's parameters when it has any.
        var imapConfiguration = (ImapAccountConfiguration)configuration;
        var targetConfiguration = new ImapAccountConfiguration(imapConfiguration.AccountName,
            imapConfiguration.AccountCredentialsModel == CredentialsModelTypes.UseBindingAccount ? bindingConfiguration.Credentials
                : imapConfiguration.Credentials, imapConfiguration.Enabled, imapConfiguration.Priority,
            imapConfiguration.Host, imapConfiguration.Port, imapConfiguration.SSL,
            imapConfiguration.AccountCredentialsModel != CredentialsModelTypes.Anonymous ? CredentialsModelTypes.UseAccountDefaults : CredentialsModelTypes.Anonymous,
            imapConfiguration.NotificationSettings)
        {
            ConfigurationUID = imapConfiguration.ConfigurationUID,
            AdvancedParameters = string.IsNullOrWhiteSpace(imapConfiguration.AdvancedParameters) ? bindingConfiguration is IAccountConfigurationWithAdvancedParameters accountConfigurationWithAdvancedParameters
                ? accountConfigurationWithAdvancedParameters.AdvancedParameters : imapConfiguration.AdvancedParameters : imapConfiguration.AdvancedParameters,
        };
        return targetConfiguration;
    }

    /// <inheritdoc />
    public override void ApplyTestConfiguration(IBindingAccountConfiguration? bindingConfiguration,
        IAccountConfiguration sourceConfiguration, IAccountConfiguration targetConfiguration)
    {
        // This reverses GetTestConfiguration, writing a tested copy back onto a stored
        // configuration.
        var inputConfiguration = (ImapAccountConfiguration)sourceConfiguration;
        var targetImapConfiguration = (ImapAccountConfiguration)targetConfiguration;
        targetImapConfiguration.AccountName = inputConfiguration.AccountName;
        // An anonymous source changes only the model; the target's existing credentials are left
        // as they are.
        if (inputConfiguration.AccountCredentialsModel == CredentialsModelTypes.Anonymous)
        {
            targetImapConfiguration.AccountCredentialsModel = CredentialsModelTypes.Anonymous;
        }
        else
        {
            targetImapConfiguration.Credentials = inputConfiguration.Credentials;
            // Credentials equal to the binding account's are stored as a reference to the binding
            // account rather than as account-owned values.
            if (bindingConfiguration != null && bindingConfiguration.Credentials == inputConfiguration.Credentials)
                targetImapConfiguration.AccountCredentialsModel = CredentialsModelTypes.UseBindingAccount;
            else
                targetImapConfiguration.AccountCredentialsModel = CredentialsModelTypes.UseAccountDefaults;
        }
        targetImapConfiguration.Enabled = inputConfiguration.Enabled;
        targetImapConfiguration.Priority = inputConfiguration.Priority;
        targetImapConfiguration.Host = inputConfiguration.Host;
        targetImapConfiguration.Port = inputConfiguration.Port;
        targetImapConfiguration.SSL = inputConfiguration.SSL;
        // Uses the same fallback as GetTestConfiguration: blank source parameters take the binding
        // account's parameters when the binding supports them.
        targetImapConfiguration.AdvancedParameters = string.IsNullOrWhiteSpace(inputConfiguration.AdvancedParameters) ? bindingConfiguration is IAccountConfigurationWithAdvancedParameters accountConfigurationWithAdvancedParameters
            ? accountConfigurationWithAdvancedParameters.AdvancedParameters : inputConfiguration.AdvancedParameters : inputConfiguration.AdvancedParameters;
        // Merges into the target's existing collection instead of replacing the object.
        targetImapConfiguration.NotificationSettings.ApplyFrom(inputConfiguration.NotificationSettings);
        // Unknown server types and null provider names do not overwrite values the target
        // already has.
        if (inputConfiguration.ServerType != ImapServerType.Unknown)
            targetImapConfiguration.ServerType = inputConfiguration.ServerType;
        if (inputConfiguration.ProviderName != null)
            targetImapConfiguration.ProviderName = inputConfiguration.ProviderName;
        targetImapConfiguration.ConfigurationUID = inputConfiguration.ConfigurationUID;
    }

    /// <summary>
    /// Builds one enabled, account-defaults candidate for a single username, host, port and TLS
    /// mode. Its account priority is taken from the original (0 when absent), separate from the
    /// candidate priority passed in.
    /// </summary>
    private ConfigurationCandidate<ImapAccountConfiguration> CreateTestAccount(string username,
        Secret<char> password, string server, int port, TlsType tlsType, ImapAccountConfiguration? original,
        int priority)
    {
        var name = original?.AccountName;
        if (name == null)
            name = string.Empty;
        // The secret's last flag is set from !password.IsClear().
        var access = new ImapAccountConfiguration(name, new CredentialsConfiguration(SecretType.Password, username,
            password, !password.IsClear()), true, original?.Priority ?? 0, server, port, tlsType, CredentialsModelTypes.UseAccountDefaults,
            new NotificationSettingCollection());
        // Keeping the original's ConfigurationUID ties the tested candidate back to the stored
        // configuration.
        if (original != null)
            access.ConfigurationUID = original.ConfigurationUID;
        access.AccountName = $"Test Account {this.ComposeConfigurationURI(access)}";
        var candidate = new ConfigurationCandidate<ImapAccountConfiguration>(access, priority);
        return candidate;
    }

    /// <inheritdoc />
    public override async Task<ConfigurationTestResult> TestConfiguration(ImapAccountConfiguration imapConfiguration,
        CancellationToken token, Action<ConfigurationTestProgress>? progress)
    {
        // Mutates the caller's object. The connection test also writes Capabilities and ServerType
        // onto it, so the candidate carries what was learned.
        imapConfiguration.Enabled = true;
        var workerStatus = new TestWorkerStatus(imapConfiguration);
        // The using declaration disposes the connection and its notification registration on every
        // exit path.
        using var testConnection = new TestImapConnection(imapConfiguration, workerStatus, this.Timeout, this);
        try
        {
            await testConnection.ConnectAsync(token).ConfigureAwait(false);
            // Only the three exception types caught below become result codes; any other exception
            // reaches the caller.
            return new ConfigurationTestResult(ConfigurationTestResultCode.Ok);
        }
        catch (SocketException ex)
        {
            return new ConfigurationTestResult(ConfigurationTestResultCode.Socket, ex);
        }
        catch (LoginException ex)
        {
            return new ConfigurationTestResult(ConfigurationTestResultCode.InvalidCredentials, ex);
        }
        catch (AccountException ex)
        {
            return new ConfigurationTestResult(ConfigurationTestResultCode.Failed, ex);
        }
    }

    /// <inheritdoc />
    public override string GetConfigurationHost(ImapAccountConfiguration imapConfiguration)
    {
        return imapConfiguration.Host;
    }

    /// <inheritdoc />
    public override int GetConfigurationPort(ImapAccountConfiguration imapConfiguration)
    {
        return imapConfiguration.Port;
    }

    /// <inheritdoc />
    public override string ComposeConfigurationURI(ImapAccountConfiguration imapConfiguration)
    {
        // Only implicit TLS on the special port is shown as "imaps"; every other TLS mode is shown
        // as "imap".
        var protocol = imapConfiguration.SSL == TlsType.UseTlsOnSpecialPort ? "imaps" : "imap";
        var login = imapConfiguration.Credentials.Username;
        return $"{protocol}://{login}@{imapConfiguration.Host}:{imapConfiguration.Port}";
    }

    /// <inheritdoc />
    public override string Protocol => "IMAP4";

    /// <summary>
    /// Test IMAP account configuration.
    /// </summary>
    protected class TestImapConnection : IDisposable
    {
        /// <summary>
        /// Starts null and is refreshed by pushed capability notifications and by each explicit
        /// CAPABILITY command.
        /// </summary>
        private IImapCapabilities? capabilities;
        private readonly Connection connection;
        private readonly IDisposable notificationRegistration;
        private ImapAccountConfiguration imapConfiguration;
        /// <summary>
        /// As an instance field starting at zero, the increment gives 1 for every new test
        /// connection.
        /// </summary>
        private int lastConnectionId;
        private readonly AdvancedParameters advancedParameters;
        private readonly ILogger? logger;
        private ImapConfigurationTester tester;

        internal TestImapConnection(ImapAccountConfiguration imapConfiguration,
            TestWorkerStatus workerStatus, int initialTimeout, ImapConfigurationTester tester)
        {
            this.imapConfiguration = imapConfiguration;

            // Merges the interaction controller's advanced parameters with the configuration's own
            // arguments before they are wrapped.
            var advancedParameters = tester.interactionController.AdvancedParameters;
            advancedParameters.AddRange(imapConfiguration.AdvancedParametersArgs);
            this.advancedParameters = new AdvancedParameters(advancedParameters);
            // The logger stays null when no logger factory is set, so all logging below uses
            // null-conditional calls.
            this.logger = ImapAccount.LoggerFactory?.CreateLogger((imapConfiguration, this.advancedParameters));
            this.connection = new Connection(Interlocked.Increment(ref this.lastConnectionId),
                TimeSpan.FromMilliseconds(initialTimeout), this.logger,
                this.advancedParameters.BinaryLogger);
            // Records capability lists the server pushes unasked into both this field and the
            // configuration.
            this.notificationRegistration = this.connection.NotificationSource.Register((n, ct) =>
            {
                if (n is CapabilityNotification cn)
                    imapConfiguration.Capabilities = this.capabilities = cn;
                return Task.FromResult(false);
            });
            this.tester = tester;
        }
        
        /// <summary>
        /// Never returns null: until capabilities are known, an empty set stands in, so checks like
        /// CanStartTls are false.
        /// </summary>
        public IImapCapabilities Capabilities => this.capabilities ?? EmptyImapCapabilities.Instance;
        
        public async Task ConnectAsync(CancellationToken cancellationToken)
        {
            try
            {
                try
                {
                    // The connection is encrypted from the start only for UseTlsOnSpecialPort.
                    // Certificate decisions go to the interaction controller for the configured
                    // host.
                    var status = await this.connection.ConnectAsync(imapConfiguration.Host,
                            imapConfiguration.Port, imapConfiguration.SSL == TlsType.UseTlsOnSpecialPort,
                            (sender, certificate, chain, policyErrors) =>
                                tester.interactionController.ValidateCertificate(imapConfiguration.Host,
                            certificate, chain, policyErrors, cancellationToken, null),
                            cancellationToken).ConfigureAwait(false);
                    var greeting = status.Item1;
                    // Server type detection runs several times: greeting, capabilities, ID and
                    // host. Each later successful detection overwrites the earlier ones.
                    if (ImapAccount.TryDetectServerTypeFromGreeting(greeting, out var greetingServerType))
                        imapConfiguration.ServerType = greetingServerType;
                }
                catch (System.Net.Sockets.SocketException ex)
                {
                    // The outer catch-all also sees this exception, closes the connection and,
                    // unless the exception counts as a ConnectionException, wraps it once more.
                    throw new RenriVel.Accounts.SocketException(null, Resources.Discovery.ConnectionFailed, ex.Message);
                }

                {
                    var imapConfiguration = this.imapConfiguration;
                    var advancedParameters = this.advancedParameters;
                    // Capabilities are requested explicitly after the greeting. A null reply
                    // becomes the empty set, and the advanced parameters may override what the
                    // server reported.
                    this.capabilities = advancedParameters.Override(await this.connection.RunCapabilityCommandAsync().ConfigureAwait(false) ?? EmptyImapCapabilities.Instance);
                    imapConfiguration.Capabilities = this.capabilities;
                }

                // A required STARTTLS demands the capability, as the account's connection does. If it
                // is missing, the attempt fails here before any upgrade or sign-in is tried.
                if (imapConfiguration.SSL == TlsType.UseTlsAlways)
                    if (!Capabilities.CanStartTls)
                        throw new RenriVel.Accounts.ConnectionException(null, Resources.Discovery.CanTStartSecuredCommunication);
                // Ssl is already encrypted from connect, and NoTls never upgrades. All other
                // modes try STARTTLS when the server advertises it.
                if (imapConfiguration.SSL != TlsType.NoTls && imapConfiguration.SSL != TlsType.UseTlsOnSpecialPort)
                {
                    // STARTTLS.
                    if (Capabilities.CanStartTls)
                    {
                        // After STARTTLS, IMAP requires capabilities learned over plaintext to be
                        // discarded, so the list is fetched again below.
                        var resp = await connection.StartTlsAsync(imapConfiguration.Host,
                            (sender, certificate, chain, policyErrors) =>
                                tester.interactionController.ValidateCertificate(imapConfiguration.Host,
                                    certificate, chain, policyErrors, cancellationToken, null)).ConfigureAwait(false);
                        if (resp.Status != "OK")
                            throw new RenriVel.Accounts.ConnectionException(null, Resources.Discovery.CanTStartSecuredCommunication2, resp.ToString()!);
                        {
                            var imapConfiguration = this.imapConfiguration;
                            var advancedParameters = this.advancedParameters;
                            this.capabilities = advancedParameters.Override(await this.connection.RunCapabilityCommandAsync().ConfigureAwait(false) ?? EmptyImapCapabilities.Instance);
                            imapConfiguration.Capabilities = this.capabilities;
                        }
                    }
                }

                // Sign-in is skipped when the connection is already authenticated after the
                // greeting.
                if (connection.AuthenticationState == AuthenticationState.NonAuthenticated)
                {
                    // IMAP ID
                    if (this.capabilities.HasCapability(ImapCapabilities.Id))
                    {
                        // Without configured values, the type defaults to "EM-UUID" and a fresh
                        // GUID is sent on each test.
                        await connection.RunCommandAsync(Command.ClientId(this.advancedParameters.ClientIdType ?? "EM-UUID",
                            this.advancedParameters.ClientId ?? Guid.NewGuid().ToString()), null).ConfigureAwait(false);
                    }
        
                    var credentials = new Accounts.Credentials(imapConfiguration, this.tester.interactionController);

                    BasicResponse? resp = null;
                    var cc = credentials.GetClientCredential();
                    // An empty password throws AuthenticationException, which the outer handler
                    // converts to LoginException; TestConfiguration then reports
                    // InvalidCredentials.
                    if (string.IsNullOrEmpty(cc.Password))
                        throw new AuthenticationException();

                    var mechanisms = Capabilities.AuthenticationSchemes;
                    var forcedAuth = advancedParameters.ForcedAuth;
                    if (forcedAuth != null)
                    {
                        // A forced mechanism replaces the server's advertised list entirely, even
                        // if the server does not offer it.
                        mechanisms = new[] { forcedAuth };
                        this.logger?.EnqueueMessage("FORCING AUTH " + forcedAuth);
                    }
                    // The mechanism is chosen from the candidate list, the credential and the
                    // transport context; SASL-IR support lets the initial response go with the
                    // AUTHENTICATE command.
                    var mechanism = SaslFactory.GetMechanism(mechanisms, cc, connection.TransportContext);
                    if (mechanism != null)
                    {
                        (resp, _) = await connection.AuthenticateAsync(mechanism, cc, this.Capabilities.HasCapability(ImapCapabilities.SaslIR)).ConfigureAwait(false);
                    }

                    // Falls back to LOGIN when no SASL mechanism fits or SASL failed. A NOOP first
                    // checks that the session is still usable.
                    if (mechanism == null || resp == false)
                    {
                        try
                        {
                            await this.connection.RunCommandAsync(Command.NOOP, null).ConfigureAwait(false);
                            // Because && binds tighter than ||, a forced LOGIN alone is enough.
                            // Otherwise LOGIN is used only when LOGINDISABLED is absent and the
                            // credential is neither OAuth2 nor a default credential.
                            forcedAuth = this.advancedParameters.ForcedAuth;
                            // try login; a forced LOGIN skips the LOGINDISABLED check
                            if (forcedAuth != null && forcedAuth.Equals("LOGIN", StringComparison.OrdinalIgnoreCase) ||
                                !this.Capabilities.HasCapability(ImapCapabilities.LoginDisabled)
                                && cc is not OAuth2ClientCredential && cc is not DefaultClientCredential)
                                (resp, _) = await connection.LoginAsync(cc.AuthenticationIdWithDomain, cc.Password).ConfigureAwait(false);
                            else
                                throw new ConnectionException(null, Resources.Discovery.AuthenticationAborted);
                        }
                        catch (ByeException ex)
                        {
                            // A BYE during the fallback becomes a login failure carrying the SASL
                            // reply text, or an empty string when SASL was not tried.
                            throw new LoginException(null, "Login failed.", resp?.ToString() ?? string.Empty, ex);
                        }
                    }

                    // A null or failed response fails the attempt here, whichever path produced
                    // it.
                    if (!resp)
                        throw new LoginException(null, "Login failed.", resp?.ToString() ?? string.Empty);

                    // Drops the credential reference once sign-in has succeeded.
                    cc = null;
                }

                {
                    var imapConfiguration = this.imapConfiguration;
                    var advancedParameters = this.advancedParameters;
                    // Fetched a third time because servers may advertise further capabilities
                    // after authentication.
                    this.capabilities = advancedParameters.Override(await this.connection.RunCapabilityCommandAsync().ConfigureAwait(false) ?? EmptyImapCapabilities.Instance);
                    imapConfiguration.Capabilities = this.capabilities;
                }

                if (this.capabilities != null && ImapAccount.TryDetectServerTypeFromCapabilities(this.capabilities, out var serverType))
                    this.imapConfiguration.ServerType = serverType;

                if (this.Capabilities.CanId && this.tester.ProductName != null && this.tester.ProductVersion != null)
                {
                    // Explicit ID command.
                    var cmd = Command.Id(this.tester.ProductName, this.tester.ProductVersion);
                    var (_, id) = await this.connection.RunCommandAsync<IdNotification>(cmd).ConfigureAwait(false);
                    // When the product ID reply is NIL and the server type is still unknown, ID
                    // NIL is sent in the hope of a more informative reply.
                    if (this.imapConfiguration.ServerType == ImapServerType.Unknown && id?.WasNil == true)
                    {
                        // try id NIL in order to obtain more information
                        (_, id) = await this.connection.RunCommandAsync<IdNotification>(Command.ID_NIL).ConfigureAwait(false);
                    }
                    if (id != null && ImapAccount.TryDetectServerTypeFromId(id, out serverType))
                        this.imapConfiguration.ServerType = serverType;
                }

                // Host-based detection runs last, so a match here overrides every earlier
                // detection.
                if (ImapAccount.TryDetectServerTypeFromHost(this.imapConfiguration.Host, out serverType))
                    this.imapConfiguration.ServerType = serverType;
            }
            catch (ByeException ex)
            {
                // Only one catch clause runs, so this path does not close the connection; it is
                // released later by Dispose.
                throw new RenriVel.Accounts.ConnectionException(null, Resources.Discovery.ConnectionFailed,
                    ex.Message, ex);
            }
            catch (Exception ex)
            {
                // Every other failure closes the connection first. Aborts and connection errors
                // are rethrown unchanged, authentication errors become LoginException, and
                // anything else becomes SocketException.
                await this.connection.CloseAsync().ConfigureAwait(false);
                if (ex is AbortedException or ConnectionException)
                    throw;
                if (ex is AuthenticationException)
                    throw new RenriVel.Accounts.LoginException(null, ex.Message, ex);
                throw new RenriVel.Accounts.SocketException(null, ex.Message, ex);
            }
        }

        public void Dispose()
        {
            // Unregisters the capability handler before the connection is disposed.
            this.notificationRegistration.Dispose();
            this.connection.Dispose();
        }
    }
}
