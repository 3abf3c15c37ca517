/*
 * Guesses and checks POP3 settings for one mail address. The GenerateCandidates overloads all end
 * in the four-argument version. It lists host names, caller-supplied ones first and then
 * template-generated ones for the address's domains, and drops hosts whose IPv4 addresses were
 * already seen. For every remaining host and username it builds candidates on port 110 with TLS if
 * available, on port 995 with TLS on a special port, and on the original configuration's port in
 * both modes. Each candidate is named by its URI and ranked by a priority that falls from host to
 * host, and the list is then sorted. TestConfiguration checks one candidate by running a receive
 * command that is aborted as soon as the server connection is made.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using RenriVel.Accounts;
using RenriVel.Accounts.AutoDiscover;
using RenriVel.Accounts.Test;
using RenriVel.Commands;
using RenriVel.Mail;
using RenriVel.Pop3.Db;

namespace RenriVel.Pop3
{
    internal class Pop3ConfigurationTester : BaseMailConfigurationTester<IPop3AccountConfiguration>
    {
        public Pop3ConfigurationTester(MailAddress mailAddress)
            : base(mailAddress)
        {
        }

        public IList<ConfigurationCandidate<IPop3AccountConfiguration>> GenerateCandidates(string password,
                                                                                           IEnumerable<string> additionalServers)
        {
            // Uses the usernames produced by the base class's GenerateUsernames, with no original
            // configuration.
            return GenerateCandidates(password, additionalServers, GenerateUsernames());
        }

        public IList<ConfigurationCandidate<IPop3AccountConfiguration>> GenerateCandidates(string password,
                                                                                           IEnumerable<string> additionalServers,
                                                                                           IEnumerable<string> usernames)
        {
            // A null original means no customer-specific ports are tried, and CreateTestAccount
            // falls back to its defaults.
            return GenerateCandidates(password, additionalServers, usernames, null);
        }

        /// <summary>
        /// POP-specific templates are yielded before the base ones, so hosts built from them come
        /// earlier in the guess list and receive higher priorities.
        /// </summary>
        protected override IEnumerable<string> SubdomainsTemplates()
        {
            yield return "pop3.{0}";
            yield return "mail.{0}";
            yield return "pop.{0}";

            foreach (string baseTemplate in base.SubdomainsTemplates())
            {
                yield return baseTemplate;
            }
        }

        /// <summary>
        /// Base-class entry point; includeAnonymous is not passed on, so POP3 candidates are only
        /// built for the given usernames.
        /// </summary>
        public override IList<ConfigurationCandidate<IPop3AccountConfiguration>> GenerateCandidates(string password, IEnumerable<string> additionalCandidates, IEnumerable<string> usernames, bool includeAnonymous, IPop3AccountConfiguration original)
        {
            return GenerateCandidates(password, additionalCandidates, usernames, original);
        }

        public IList<ConfigurationCandidate<IPop3AccountConfiguration>> GenerateCandidates(string password,
                                                                                           IEnumerable<string> additionalCandidates,
                                                                                           IEnumerable<string> usernames,
                                                                                           IPop3AccountConfiguration original)
        {
            var candidates = new List<ConfigurationCandidate<IPop3AccountConfiguration>>();

            var guesses = new List<string>();

            // Add host guesses first.
            if (additionalCandidates != null)
            {
                guesses.AddRange(additionalCandidates);
            }

            // Add generated guesses
            guesses.AddRange(SubdomainsCandidates(GenerateUpperDomains(Address.Host)));

            // Keep track of address hashes to skip hosts already tried.
            var hashes = new Dictionary<string, object>();
            // Lowered by 10 for each kept host, so every candidate of an earlier host has a higher
            // number than any candidate of a later one: the first host gets -6 to -9, the second
            // -16 to -19.
            var priority = 0;

            foreach (var hostname in guesses)
            {
                // Hosts yielding a hash already seen are treated as the same server and skipped. A
                // null hash leaves the host in the list and untracked, so such hosts are never
                // deduplicated.
                string ipv4Hash = MailSettingsGuesser.GetIPv4AddressesHash(hostname);
                if (ipv4Hash != null)
                {
                    if (hashes.ContainsKey(ipv4Hash))
                    {
                        continue;
                    }

                    hashes.Add(ipv4Hash, null);
                }

                // Priority.
                priority -= 10;

                // Customer-specific port.
                if (original != null &&
                    original.Port != 110)
                {
                    // Offsets +4 to +1 order the blocks inside a host: original port with TLS if
                    // available, port 110, original port with special-port TLS, then port 995. For
                    // example, original port 2110 on the first host gives priorities -6, -7, -8
                    // and -9 for those four blocks.
                    foreach (string username in usernames)
                    {
                        candidates.Add(CreateTestAccount(username, password, hostname, original.Port,
                                                         TlsType.UseTlsIfAvailable, original, priority + 4));
                    }
                }

                // Regular port.
                foreach (string username in usernames)
                {
                    candidates.Add(CreateTestAccount(username, password, hostname, 110,
                                                     TlsType.UseTlsIfAvailable, original, priority + 3));
                }

                // Customer-specific SSL port.
                if (original != null &&
                    original.Port != 995)
                {
                    // This block checks the original port only against 995, so an original port of
                    // 110 also yields port-110 candidates with special-port TLS.
                    foreach (string username in usernames)
                    {
                        candidates.Add(CreateTestAccount(username, password, hostname, original.Port,
                                                         TlsType.UseTlsOnSpecialPort, original, priority + 2));
                    }
                }

                // Regular SSL port.
                foreach (string username in usernames)
                {
                    candidates.Add(CreateTestAccount(username, password, hostname, 995,
                                                     TlsType.UseTlsOnSpecialPort, original, priority + 1));
                }
            }

            // The list is sorted in place using ConfigurationCandidate's own comparison before
            // being returned.
            candidates.Sort();
            return candidates;
        }

        /// <summary>
        /// Without an original, the configuration uses priority 0, leaves messages on the server,
        /// deletes them after 7 days and removes them when deleted; with an original, these values
        /// and the account name are copied from it. The credentials model is always
        /// UseAccountDefaults, so the URI shows the candidate's own username.
        /// </summary>
        private ConfigurationCandidate<IPop3AccountConfiguration> CreateTestAccount(string username,
                                                                                    string password,
                                                                                    string server, int port,
                                                                                    TlsType tlsType,
                                                                                    IPop3AccountConfiguration original,
                                                                                    int priority)
        {
            // If we have a full configuration let's use all the parameters found in it.
            var config = new Pop3AccountConfiguration(original != null ? original.AccountName : null,
                                                      username, password, password != null, true,
                                                      original != null ? original.Priority : 0,
                                                      server, port,
                                                      tlsType,
                                                      Accounts.CredentialsModelTypes.UseAccountDefaults,
                                                      original != null ? original.LeaveMessagesOnServer : true,
                                                      original != null ? original.DeleteMessageInDays : 7,
                                                      original != null ? original.RemoveWhenDeleted : true,
                                                      new NotificationSettingCollection());

            config.AccountName = string.Format("Test Account {0}", ComposeConfigurationURI(config));

            return new ConfigurationCandidate<IPop3AccountConfiguration>(config, priority);
        }

        #region Overrides of BaseMailConfigurationTester<IPop3AccountConfiguration>

        public override ConfigurationTestResult TestConfiguration(IPop3AccountConfiguration configuration, CancellationToken token, Action<ConfigurationTestProgress> progress)
        {
            // The cast requires the configuration's account to be a Pop3Account, which the receive
            // command is built from.
            var account = (Pop3Account)configuration.Account;

            // OK, we only need to contact the server.
            configuration.Enabled = true;

            TestWorkerStatus status;

            using (var receiveCommand = new Pop3ReceiveCommand(account, new Credentials(configuration), Timeout))
            {
                status = new TestWorkerStatus(account);
                var connected = false;

                receiveCommand.Enqueue();

                // Reaching the server is enough for this test, so the handler records the
                // connection and aborts the command instead of letting it continue.
                receiveCommand.Connected += (sender, e) =>
                    {
                        connected = true;
                        receiveCommand.Abort();
                    };

                bool success = receiveCommand.Process(status);

                // A recorded connection counts as success whatever Process returned; otherwise
                // success needs both a true result and no collected exceptions.
                if ((success && status.Exceptions.Count == 0) || connected)
                {
                    return ConfigurationTestResult.Ok;
                }

                // Checked before socket errors, so a server that asked for credentials is reported
                // as InvalidCredentials even when a socket exception was also collected.
                if (status.CredentialsRequired)
                {
                    return ConfigurationTestResult.InvalidCredentials;
                }

                foreach (var error in status.Exceptions)
                {
                    if (error is MailExceptions.SocketException)
                    {
                        return ConfigurationTestResult.Socket;
                    }
                }

                return ConfigurationTestResult.Failed;
            }
        }

        public override string GetConfigurationHost(IPop3AccountConfiguration configuration)
        {
            return configuration.Host;
        }

        public override int GetConfigurationPort(IPop3AccountConfiguration configuration)
        {
            return configuration.Port;
        }

        public override string ComposeConfigurationURI(IPop3AccountConfiguration configuration)
        {
            string protocol = configuration.SSL == TlsType.UseTlsOnSpecialPort
                                  ? "pop3s"
                                  : "pop3";

            string user = string.Empty;

            Accounts.CredentialsModelTypes credentialsModel = configuration.AccountCredentialsModel;
            // Solve which username should we delegate to.
            switch (credentialsModel)
            {
                case RenriVel.Accounts.CredentialsModelTypes.UseAccountDefaults:
                    user = configuration.Username;
                    break;
                case RenriVel.Accounts.CredentialsModelTypes.UseBindingAccount:
                    // Under UseBindingAccount the username comes from the bound account's
                    // configuration, which requires configuration.Account to implement
                    // IBindableAccount.
                    user = ((IBindableAccount)configuration.Account).BindingAccount.Configuration.Username;
                    break;
            }

            return string.Format("{0}://{1}@{2}:{3}", protocol, user,
                                 configuration.Host, configuration.Port);
        }

        public override string Protocol
        {
            get { return "POP3"; }
        }

        #endregion
    }

}
