/*
 * Guesses and checks SMTP settings for one mail address. The GenerateCandidates overloads end in
 * the override, which lists caller-supplied hosts followed by template-generated ones and skips
 * hosts whose IPv4 addresses were already seen. For each remaining host it builds credential
 * candidates on ports 587 and 25 with TLS if available, on 465 with TLS on a special port, and on
 * the original configuration's port in both modes. It can also add candidates without username and
 * password. Candidates are ranked by a priority that falls with each host and then sorted.
 * TestConfiguration sends a generated message from the address to itself and counts the
 * configuration as working only when that message is reported as sent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using RenriVel.Accounts;
using RenriVel.Accounts.AutoDiscover;
using RenriVel.Accounts.Test;
using RenriVel.Commands;
using RenriVel.Mail;
using static RenriVel.Mail.MailComposer;
using RenriVel.Smtp.Db;
using RenriVel.Storage;
using RenriVel.Storage.Application.Mail;
using RenriVel.Resources.Accounts;
using RenriVel.Resources.Protocols;

namespace RenriVel.Smtp
{
    class SmtpConfigurationTester : BaseMailConfigurationTester<ISmtpAccountConfiguration>
    {
        public SmtpConfigurationTester(MailAddress mailAddress)
            : base(mailAddress)
        {
        }

        public IList<ConfigurationCandidate<ISmtpAccountConfiguration>> GenerateCandidates(string password,
                                                                                  IEnumerable<string> additionalServers,
                                                                                  bool includeAnonymous)
        {
            // Default usernames come from the base class's GenerateUsernames, and the original
            // configuration is null.
            return GenerateCandidates(password, additionalServers, GenerateUsernames(), includeAnonymous);
        }

        /// <summary>
        /// SMTP templates are yielded before the base ones, so hosts built from them are listed
        /// before base-generated ones.
        /// </summary>
        protected override IEnumerable<string> SubdomainsTemplates()
        {
            yield return "smtp.{0}";
            yield return "mail.{0}";

            foreach (string baseTemplate in base.SubdomainsTemplates())
            {
                yield return baseTemplate;
            }
        }

        public IList<ConfigurationCandidate<ISmtpAccountConfiguration>> GenerateCandidates(string password,
                                                                                  IEnumerable<string> additionalServers,
                                                                                  IEnumerable<string> usernames,
                                                                                  bool includeAnonymous)
        {
            return GenerateCandidates(password, additionalServers, usernames, includeAnonymous, null);
        }

        public override IList<ConfigurationCandidate<ISmtpAccountConfiguration>> GenerateCandidates(string password,
                                                                                  IEnumerable<string> additionalServers,
                                                                                  IEnumerable<string> usernames,
                                                                                  bool includeAnonymous,
                                                                                  ISmtpAccountConfiguration original)
        {
            var candidates = new List<ConfigurationCandidate<ISmtpAccountConfiguration>>();

            var guesses = new List<string>();

            // Add host guesses first.
            if (additionalServers != null)
            {
                guesses.AddRange(additionalServers);
            }

            // Add generated guesses
            guesses.AddRange(SubdomainsCandidates(GenerateUpperDomains(Address.Host)));

            // Keep track of address hashes to skip hosts already tried.
            var hashes = new Dictionary<string, object>();
            // Falls by 10 for each kept host. Because all offsets lie between +1 and +9, the first
            // host's candidates fall in -1 to -9 and the second's in -11 to -19, never
            // overlapping.
            var priority = 0;

            foreach (var hostname in guesses)
            {
                // Hosts with a hash already seen are skipped as the same server; a null hash keeps
                // the host and is not tracked.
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
                    original.Port != 587)
                {
                    // Within a host the offsets rank these blocks: original port with TLS if
                    // available (+9), original port with special-port TLS (+8), 587 (+7), 25 (+6),
                    // 465 (+5), then the candidates without credentials (+4 to +1). Since this
                    // differs from the order of adding, the final order depends on Sort; for
                    // example, original port 2525 on the first host gives -1, -2, -3, -4 and -5.
                    foreach (string username in usernames)
                    {
                        candidates.Add(CreateTestAccount(username, password, hostname, original.Port,
                                                         TlsType.UseTlsIfAvailable, false, original, priority + 9));
                    }
                }

                // Regular port.
                foreach (string username in usernames)
                {
                    candidates.Add(CreateTestAccount(username, password, hostname, 587,
                                                     TlsType.UseTlsIfAvailable, false, original, priority + 7));
                }


                // Alternative port.
                foreach (string username in usernames)
                {
                    candidates.Add(CreateTestAccount(username, password, hostname, 25,
                                                     TlsType.UseTlsIfAvailable, false, original, priority + 6));
                }

                // Customer-defined special port.
                if (original != null && 
                    original.Port != 465)
                {
                    // This block checks only against 465, so an original port of 587 or 25 also
                    // gets candidates on that port with special-port TLS.
                    foreach (string username in usernames)
                    {
                        candidates.Add(CreateTestAccount(username, password, hostname, original.Port,
                                                         TlsType.UseTlsOnSpecialPort, false, original, priority + 8));
                    }
                }

                // Regular special port.
                foreach (string username in usernames)
                {
                    candidates.Add(CreateTestAccount(username, password, hostname, 465,
                                                     TlsType.UseTlsOnSpecialPort, false, original, priority + 5));
                }

                // Adds one candidate per port with null username and password: the original port
                // only when it is none of 587, 25 and 465, then 587, 25 and 465. These calls pass
                // anonymous as false, so CreateTestAccount keeps the null values and chooses
                // UseBindingAccount.
                if (includeAnonymous)
                {
                    // Anonymous connections

                    // Customer-defined special port.
                    if (original != null &&
                        original.Port != 587 &&
                        original.Port != 25 &&
                        original.Port != 465)
                    {
                        candidates.Add(CreateTestAccount(null, null, hostname, original.Port, TlsType.UseTlsIfAvailable,
                                                         false, original, priority + 4));
                    }                    

                    candidates.Add(CreateTestAccount(null, null, hostname, 587, TlsType.UseTlsIfAvailable,
                                                         false, original, priority + 3));

                    candidates.Add(CreateTestAccount(null, null, hostname, 25, TlsType.UseTlsIfAvailable,
                                                         false, original, priority + 2));

                    candidates.Add(CreateTestAccount(null, null, hostname, 465, TlsType.UseTlsOnSpecialPort,
                                                         false, original, priority + 1));
                }
            }

            candidates.Sort();
            return candidates;
        }

        /// <summary>
        /// With anonymous set, empty strings replace username and password and the credentials
        /// model is UseAccountDefaults; otherwise both values pass through and the model is
        /// UseBindingAccount. Only the account name and priority are taken from an original, and
        /// without one the priority is 0.
        /// </summary>
        private ConfigurationCandidate<ISmtpAccountConfiguration> CreateTestAccount(
            string username,
            string password,
            string server, int port,
            TlsType tlsType,
            bool anonymous,
            ISmtpAccountConfiguration original,
            int priority)
        {
            // If we have a full configuration let's use all the parameters found in it.
            var config = new SmtpAccountConfiguration(original != null ? original.AccountName : null,
                                                      anonymous ? String.Empty : username,
                                                      anonymous ? String.Empty : password,
                                                      !anonymous && password != null, true,
                                                      original != null ? original.Priority : 0, server, port, tlsType,
                                                      anonymous
                                                          ? CredentialsModelTypes.UseAccountDefaults
                                                          : CredentialsModelTypes.UseBindingAccount);

            // The name is set after construction because the URI is composed from the finished
            // configuration; the format string comes from resources.
            config.AccountName = string.Format(Mail_base.TestAccount, ComposeConfigurationURI(config));

            return new ConfigurationCandidate<ISmtpAccountConfiguration>(config, priority);
        }

        public override ConfigurationTestResult TestConfiguration(ISmtpAccountConfiguration configuration, CancellationToken token, Action<ConfigurationTestProgress> progress)
        {
            // The cast requires the configuration's account to be an SmtpAccount.
            var account = (SmtpAccount)configuration.Account;

            // The test mail is sent from and to the address being configured, so a successful test
            // delivers a real message to that mailbox.
            var message = GenerateTestMail(Address);
            var sentItems = new List<MailItem>();
            
            // OK, we only need to contact the server.
            configuration.Enabled = true;

            using (var sendCommand = new SmtpSendCommand(account, new Credentials(configuration), new[] { message }, Timeout))
            {
                // Sent items are collected through the event so the test can tell whether this
                // particular message went out; the return value of Process is not used for that.
                sendCommand.SentMails += (sender, args) => sentItems.AddRange(args.Items);
                var status = new TestWorkerStatus(account);

                sendCommand.Enqueue();
                sendCommand.Process(status);

                // The test message was sent, so the configuration works.
                if (sentItems.Contains(message))
                {
                    return ConfigurationTestResult.Ok;
                }

                // Credential problems are checked before socket errors, so they take precedence
                // when both were recorded.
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

        public override string GetConfigurationHost(ISmtpAccountConfiguration configuration)
        {
            return configuration.Host;
        }

        public override int GetConfigurationPort(ISmtpAccountConfiguration configuration)
        {
            return configuration.Port;
        }

        public override string ComposeConfigurationURI(ISmtpAccountConfiguration configuration)
        {
            string protocol = configuration.SSL == TlsType.UseTlsOnSpecialPort
                                  ? "smtps"
                                  : "smtp";

            string user = string.Empty;

            Accounts.CredentialsModelTypes credentialsModel = configuration.AccountCredentialsModel;
            // Solve which username should we delegate to.
            switch (credentialsModel)
            {
                case RenriVel.Accounts.CredentialsModelTypes.UseAccountDefaults:
                    user = configuration.Username;
                    break;
                case RenriVel.Accounts.CredentialsModelTypes.UseBindingAccount:
                    // Under UseBindingAccount the username is read from the bound account's
                    // configuration, so configuration.Account must implement IBindableAccount.
                    // Candidates built by CreateTestAccount with anonymous false take this path.
                    user = ((IBindableAccount)configuration.Account).BindingAccount.Configuration.Username;
                    break;
            }

            return string.Format("{0}://{1}@{2}:{3}", protocol, user,
                                 configuration.Host, configuration.Port);
        }

        public override string Protocol
        {
            get { return "SMTP"; }
        }

        #region Private Methods

        private static MailItem GenerateTestMail(MailAddress mailAddress)
        {
            // The body is the resource message text filled with the address and the current local
            // time, encoded as UTF-8 bytes.
            var bodyPart = new MimePart(Encoding.UTF8.GetBytes(string.Format(Smtp_base.TestMessageContent, mailAddress.Address, DateTime.Now.ToString())))
            {
                MediaType = "text/plain",
                CharSet = "utf-8"
            };

            // Marked as flowed plain text; the Base64 transfer encoding carries the UTF-8 bytes in
            // 7-bit form.
            bodyPart.ContentType.Parameters["format"] = "flowed";
            bodyPart.ContentTransferEncoding = ContentTransferEncoding.Base64;

            // The same address fills every single-address slot and the one non-empty address
            // collection. The other collections are empty, and a new MessageId is created for the
            // message.
            IMailEnvelope envelope = new MailEnvelope(DateTime.Now,
                                                      Smtp_base.TestMessageSubject,
                                                      mailAddress,
                                                      mailAddress,
                                                      mailAddress,
                                                      new MailAddressCollection(mailAddress),
                                                      new MailAddressCollection(),
                                                      new MailAddressCollection(),
                                                      new MessageIdCollection(),
                                                      new MessageIdCollection(),
                                                      new MessageId(),
                                                      MailImportance.Normal);

            // The composed message is wrapped in a MailItem, the type that the send command and
            // its SentMails event work with.
            var mail = new MailComposer(envelope, bodyPart);
            return new MailItem(mail);
        }

        #endregion
    }
}
