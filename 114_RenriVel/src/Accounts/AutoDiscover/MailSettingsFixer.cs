/*
 * Retries an existing account configuration by guessing variants around it, within the
 * MailSettingsGuesser flow. CreateProviderStatusAsync builds a FixerStatus seeded with candidate
 * servers from the configured host and its parent domains and with the domain's best MX record. It
 * also adds usernames derived from the address plus the configured one, an allow record for the
 * host's addresses and, if saved, the secret. FixerStatus then acts as a cursor: the first
 * MoveNextAsync asks the tester to generate candidate configurations, each later call steps
 * forward, and CurrentOk records the candidate that worked.
 */
namespace RenriVel.Accounts.AutoDiscover
{
    using RenriVel.Mail;
    using RenriVel.Protocols.Discovery;
    using RenriVel.Resources.Accounts;
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;

    public class MailSettingsFixer : MailSettingsGuesser
    {
        private readonly IAccountConfiguration configuration;
        private readonly IConfigurationTester tester;

        public MailSettingsFixer(IAccountConfiguration configuration, IConfigurationTester tester)
        {
            this.configuration = configuration;
            this.tester = tester;
        }

        protected override async Task<GuesserStatus> CreateProviderStatusAsync(MailAddress email, Action<AutoDiscoverProgress>? progress,
            IInteractionController interactionController, CancellationToken token)
        {
            var providerStatus = new FixerStatus(email, configuration, tester);

            // Duplicate hosts from the generated list are dropped, keeping first-seen order.
            foreach (var candidate in tester.SubdomainsCandidates(tester.GenerateUpperDomains(tester.GetConfigurationHost(configuration))))
            {
                if (!providerStatus.AdditionalServers.Contains(candidate))
                    providerStatus.AdditionalServers.Add(candidate);
            }

            progress?.Invoke(new AutoDiscoverProgress(this, AutoDiscover_base.ObtainingMXRecords, AutoDiscover_base.ObtainingMXRecords));

            var mxRecord = await ConfigurationTesterBase.GetBestMxRecordAsync(email.Host, token);
            if (mxRecord is not null && !providerStatus.AdditionalServers.Contains(mxRecord))
                providerStatus.AdditionalServers.Insert(providerStatus.AdditionalServers.Count > 0 ? 1 : 0, mxRecord);

            foreach (var username in BaseMailConfigurationTester<IBindableAccountConfiguration>.GenerateUsernames(email))
                providerStatus.Usernames.Add(username);

            // Added after the generated names; the set ignores it if it is already among them.
            providerStatus.Usernames.Add(configuration.Credentials.Username);

            var addressHash = await Utils.GetIPv4AddressesHashAsync(tester.GetConfigurationHost(configuration));
            if (addressHash is not null)
                providerStatus.ServerRecords[addressHash] = new ServerRecord { Allow = AllowState.Allow };

            // The stored secret is copied only when the account is set to save it.
            if (configuration.Credentials.SaveSecret)
                providerStatus.Password = configuration.Credentials.Secret;

            return providerStatus;
        }

        protected class FixerStatus : GuesserStatus
        {
            private readonly IAccountConfiguration configuration;
            private readonly IConfigurationTester tester;
			/// <summary>
			/// Usernames fed to candidate generation; a set, so repeats are ignored.
			/// </summary>
			public HashSet<String> Usernames { get; } = new HashSet<String>();
            /// <summary>
            /// Cursor position: -1 before the first MoveNextAsync and after Reset.
            /// </summary>
            private int index;
            /// <summary>
            /// Null until the first MoveNextAsync generates it; Reset clears it so the next move
            /// regenerates from the current servers and usernames.
            /// </summary>
            private List<ConfigurationCandidate<RenriVel.Accounts.IBindableAccountConfiguration>>? candidates;
            private bool hasCurrent;
            private IAccountConfiguration? result;

            public FixerStatus(MailAddress address, IAccountConfiguration configuration, IConfigurationTester tester)
                : base(address)
            {
                this.configuration = configuration;
                this.tester = tester;
                AdditionalServers = new List<String>();

                index = -1;
                candidates = null;
                hasCurrent = false;
                result = null;
            }

            public List<String> AdditionalServers { get; private set; }

            public override async Task EnsureUsernameAsync(String username)
            {
                // Has an effect only once candidates exist and for an unseen name; the new
                // candidates are appended after the existing ones, so the cursor reaches them
                // later.
                if (!Usernames.Contains(username) && candidates is not null)
                {
                    Usernames.Add(username);
                    candidates.AddRange(await tester.GenerateCandidatesAsync(Sensitive.None, AdditionalServers, new[] { username }, true, configuration));
                }
            }

            public override async Task MoveNextAsync()
            {
                var candidates = this.candidates;

                if (candidates == null)
                {
                    var enumeratedCandidates = await tester.GenerateCandidatesAsync(Sensitive.None, AdditionalServers, Usernames, true, configuration);
                    candidates = this.candidates = new List<ConfigurationCandidate<RenriVel.Accounts.IBindableAccountConfiguration>>(enumeratedCandidates);
                }

                // With 3 candidates, successive moves give index 0, 1 and 2 with HasCurrent true,
                // then 3 with HasCurrent false.
                hasCurrent = ++index < candidates.Count;
            }

            public override void Reset()
            {
                // Clears the cursor and the generated list so the next MoveNextAsync regenerates
                // them.
                base.Reset();
                candidates = null;
                index = -1;
                hasCurrent = false;
            }

            public override Boolean HasCurrent
            {
                get { return hasCurrent; }
            }

            public override IConfigurationTester CurrentTester
            {
                get { return tester; }
            }

            public override IBindableAccountConfiguration? CurrentConfiguration
            {
                // Valid only while HasCurrent is true, when index lies inside the generated list.
                get { return candidates?[index].Configuration; }
            }

            public override void CurrentOk()
            {
                // Storing the current candidate makes HasResult and IsFinished true.
                result = candidates?[index].Configuration;
            }

            public override Boolean IsFinished
            {
                // Finishes as soon as any candidate has been accepted.
                get { return HasResult; }
            }

            public override Boolean HasResult
            {
                get { return result is not null; }
            }

            public override IAccountConfiguration? Result
            {
                get { return result; }
            }
        }
    }
}
