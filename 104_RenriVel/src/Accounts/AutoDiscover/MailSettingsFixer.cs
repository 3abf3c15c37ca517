/*
 * Repairs an existing account configuration by searching for a working variant of it.
 * CreateProviderStatus seeds a FixerStatus with several inputs: servers derived from the
 * configured host and the address's best MX record, usernames generated from the address plus the
 * configured one, the configured host's address hash marked as allowed, and the stored password.
 * FixerStatus then walks the tester's generated candidates. It builds the list on the first
 * MoveNext, appends to it when a new username arrives, and finishes once CurrentOk records a
 * result.
 */
using System.Collections.Generic;
using System.Threading;
using RenriVel.Mail;
using RenriVel.Protocols.Discovery;
using RenriVel.Resources.Accounts;

namespace RenriVel.Accounts.AutoDiscover
{
    public class MailSettingsFixer : MailSettingsGuesser
    {
        protected class FixerStatus : GuesserStatus
        {
            private readonly IAccountConfiguration configuration;
            private readonly IConfigurationTester tester;
            public FixerStatus(MailAddress address, IAccountConfiguration configuration, IConfigurationTester tester) : base(address)
            {
                this.configuration = configuration;
                this.tester = tester;
                this.Usernames = new Dictionary<string, object>();
                this.AdditionalServers = new List<string>();
                // Index starts at -1 so the first MoveNext lands on 0. The candidate list stays
                // null until that call.
                index = -1;
                candidates = null;
                hasCurrent = false;
                result = null;
            }

            public Dictionary<string, object> Usernames { get; set; }
            public List<string> AdditionalServers { get; private set; }

            public override void EnsureUsername(string username)
            {
                // Only usernames not seen before add candidates. Their candidates are appended to
                // the end, so the current index keeps pointing at the same entry.
                if (!Usernames.ContainsKey(username))
                {
                    Usernames.Add(username, null);
                    candidates.AddRange(tester.GenerateCandidates(null, AdditionalServers, new[] { username }, true, configuration));
                }
            }
            int index;
            List<ConfigurationCandidate<IBindableAccountConfiguration>> candidates;
            bool hasCurrent;
            public override void MoveNext()
            {
                if (candidates == null)
                {
                    // Generated once from every username and server gathered so far. Later
                    // usernames enter only through EnsureUsername.
                    candidates = new List<ConfigurationCandidate<IBindableAccountConfiguration>>(tester.GenerateCandidates(null, AdditionalServers, Usernames.Keys, true, configuration));
                }
                // With three candidates, successive calls set index to 0, 1 and 2 with HasCurrent
                // true. The fourth call sets it to 3 with HasCurrent false.
                hasCurrent = ++index < candidates.Count;
            }

            public override void Reset()
            {
                // Dropping the list makes the next MoveNext regenerate it from the current
                // usernames and servers.
                base.Reset();
                candidates = null;
                index = -1;
                hasCurrent = false;
            }

            public override bool HasCurrent => hasCurrent;

            public override IConfigurationTester CurrentTester => tester;
            /// <summary>
            /// Valid only while HasCurrent is true, since it indexes the candidate list directly.
            /// </summary>
            public override IBindableAccountConfiguration CurrentConfiguration => candidates[index].Configuration;
            IAccountConfiguration result;
            public override void CurrentOk()
            {
                result = candidates[index].Configuration;
            }
            /// <summary>
            /// Running out of candidates does not set this. Only a result recorded by CurrentOk
            /// does.
            /// </summary>
            public override bool IsFinished => HasResult;
            public override bool HasResult => result != null;
            public override IAccountConfiguration Result => result;
        }

        readonly IAccountConfiguration configuration;
        readonly IConfigurationTester tester;
        public MailSettingsFixer(IAccountConfiguration configuration, IConfigurationTester tester)
        {
            this.configuration = configuration;
            this.tester = tester;
        }

        protected override GuesserStatus CreateProviderStatus(MailAddress email, System.Action<AutoDiscoverProgress> progress, System.Threading.CancellationToken token)
        {
            FixerStatus result = new FixerStatus(email, configuration, tester);
            // Subdomain candidates of the configured host's upper domains are added in generated
            // order, skipping duplicates.
            foreach (var subdomain in tester.SubdomainsCandidates(tester.GenerateUpperDomains(tester.GetConfigurationHost(configuration))))
            {
                if (!result.AdditionalServers.Contains(subdomain))
                    result.AdditionalServers.Add(subdomain);
            }
            if (progress != null)
            {
                progress(new AutoDiscoverProgress(this, AutoDiscover_base.ObtainingMXRecords, AutoDiscover_base.ObtainingMXRecords));
            }
            string bestMxRecord = ConfigurationTesterBase.GetBestMxRecord(email.Host);
            if (bestMxRecord != null && !result.AdditionalServers.Contains(bestMxRecord))
            {
                // The best MX record goes second when servers exist, otherwise first. For example,
                // [a, b] becomes [a, mx, b].
                result.AdditionalServers.Insert(result.AdditionalServers.Count > 0 ? 1 : 0, bestMxRecord);
            }
            foreach (var username in BaseMailConfigurationTester<IBindableAccountConfiguration>.GenerateUsernames(email))
            {
                result.Usernames[username] = null;
            }
            // The configured username is added last. Indexer assignment overwrites instead of
            // throwing if it matches a generated name.
            result.Usernames[configuration.Username] = null;
            string mxRecord = Utils.GetIPv4AddressesHash(tester.GetConfigurationHost(configuration));
			if (mxRecord != null)
			{
				// Marks the configured host's address hash as allowed, but only when that lookup
				// returned a value.
				result.ServerRecords[mxRecord] = new ServerRecord()
				{
					Allow = AllowState.Allow
				};
			}
			// The stored password is carried over only when one is set.
			if (configuration.PasswordIsSet)
            {
                result.Password = configuration.Password;
            }
            return result;
        }
    }
}
