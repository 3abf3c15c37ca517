/*
 * Generates guessed candidates in three phases: IMAP, then POP3, then SMTP. Each phase's
 * candidates come from the matching configuration tester, using the best MX record for the
 * address's host and usernames derived from the address. ProviderStatus works as a cursor.
 * MoveNextAsync creates the phase's tester and candidate list when a phase is entered, steps an
 * index through that list, and moves to the next phase when the list runs out. Assigning Phase
 * always discards the tester, the candidates and the index. A successful receive test jumps
 * straight to SMTP, a successful send test finishes, and Result merges both into one mail account
 * configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using RenriVel;
using RenriVel.Accounts;
using RenriVel.Mail;
using RenriVel.Protocols;
using RenriVel.Protocols.Discovery;
using RenriVel.Protocols.Smtp;

namespace RenriVel.Accounts.AutoDiscover
{
    public class MailSettingsProvider : MailSettingsGuesser
    {
        /// <inheritdoc/>
        protected override async Task<GuesserStatus> CreateProviderStatusAsync(
            MailAddress email,
            Action<AutoDiscoverProgress> progress,
            IInteractionController interactionController,
            CancellationToken token)
        {
            var status = new ProviderStatus(email,
                interactionController.ApplicationName,
                interactionController);

            progress?.Invoke(new AutoDiscoverProgress(
                this, Resources.Accounts.AutoDiscover_base.ObtainingMXRecords, 
                Resources.Accounts.AutoDiscover_base.ObtainingMXRecords));

            // Only the single best MX record is kept; when none is found, MxRecords stays null and
            // is passed to candidate generation as is.
            var mxRecord = await ConfigurationTesterBase.GetBestMxRecordAsync(email.Host, token);

            if (mxRecord != null)
                status.MxRecords = new[] {mxRecord};

            // Seeding the set here lets EnsureUsernameAsync recognise these usernames later and
            // add candidates only for genuinely new ones.
            foreach (var username in BaseMailConfigurationTester<IBindableAccountConfiguration>.GenerateUsernames(email))
                status.Usernames.Add(username);

            return status;
        }

        /// <summary>
        /// The numeric order matches the order the phases are tried; Finished ends the loop in
        /// MoveNextAsync.
        /// </summary>
        private enum ProviderPhase
        {
            IMAP = 0,

            POP3 = 1,

            SMTP = 2,

            Finished = 3
        }

        protected class ProviderStatus : GuesserStatus
        {
            public ProviderStatus(MailAddress address, string productName, IInteractionController interactionController)
                : base(address)
            {
                // Assigning through the setter also empties candidates and sets index to -1; the
                // field initialisers have already run, so the list exists.
                Phase = ProviderPhase.IMAP;
                hasCurrent = false;
                this.productName = productName;
                this.interactionController = interactionController;
            }

            /// <inheritdoc/>
            public override async Task EnsureUsernameAsync(string username)
            {
                // A new username extends only the current phase's list, appended at the end, so
                // the index stays valid and the new candidates are tried after the pending ones.
                // Phases entered later generate candidates from the whole set anyway.
                if (!Usernames.Contains(username))
                {
                    Usernames.Add(username);

                    switch (Phase)
                    {
                        case ProviderPhase.IMAP:
                            // With no tester yet, or a tester of another type, nothing is added,
                            // but the username stays recorded for later phases.
                            if (CurrentTester is ImapConfigurationTester imapTester)
                            {
                                var configuration = await imapTester.GenerateCandidatesAsync(
                                    Sensitive.None,
                                    MxRecords,
                                    new[] {username});

                                foreach (var bindableAccountConfiguration in configuration)
                                    candidates.Add(bindableAccountConfiguration.Configuration);
                            }
                            break;
                        case ProviderPhase.POP3:
                            if (CurrentTester is Pop3ConfigurationTester pop3Tester)
                            {
                                var configuration = await pop3Tester.GenerateCandidatesAsync(
                                    Sensitive.None,
                                    MxRecords,
                                    new[] {username});

                                foreach (var bindableAccountConfiguration in configuration)
                                    candidates.Add(bindableAccountConfiguration.Configuration);
                            }
                            break;
                        case ProviderPhase.SMTP:
                            if (CurrentTester is SmtpConfigurationTester smtpTester)
                            {
                                var configuration = await smtpTester.GenerateCandidatesAsync(
                                    Sensitive.None,
                                    MxRecords,
                                    new[] {username}, false);

                                foreach (var bindableAccountConfiguration in configuration)
                                    candidates.Add(bindableAccountConfiguration.Configuration);
                            }
                            break;
                    }
                }
            }

            /// <inheritdoc/>
            public override async Task MoveNextAsync()
            {
                while (Phase != ProviderPhase.Finished)
                {
                    // The tester is null only right after a phase change, so each phase generates
                    // its candidates once per entry.
                    if (tester == null)
                    {
                        switch (Phase)
                        {
                            case ProviderPhase.IMAP:
                            {
                                // When a receive configuration already exists, no tester is
                                // created; the tester stays null and the phase is left below.
                                if (ReceiveConfiguration == null)
                                {
                                    var imapTester = new ImapConfigurationTester(Address, productName,
                                        "9.0.1763.0", interactionController);
                                    tester = imapTester;
                                    // All three testers get the same Timeout value from the
                                    // constant below.
                                    tester.Timeout = Timeout;

                                    var configuration = await imapTester.GenerateCandidatesAsync(
                                        Sensitive.None,
                                        MxRecords,
                                        Usernames);

                                    foreach (var bindableAccountConfiguration in configuration)
                                        candidates.Add(bindableAccountConfiguration.Configuration);
                                }
                                break;
                            }
                            case ProviderPhase.POP3:
                            {
                                if (ReceiveConfiguration == null)
                                {
                                    var pop3Tester = new Pop3ConfigurationTester(Address, interactionController);
                                    tester = pop3Tester;
                                    tester.Timeout = Timeout;

                                    var configuration = await pop3Tester.GenerateCandidatesAsync(
                                        Sensitive.None,
                                        MxRecords,
                                        Usernames);

                                    foreach (var bindableAccountConfiguration in configuration)
                                        candidates.Add(bindableAccountConfiguration.Configuration);
                                }
                                break;
                            }
                            case ProviderPhase.SMTP:
                            {
                                if (SendConfiguration == null)
                                {
                                    var smtpTester = new SmtpConfigurationTester(Address, interactionController);
                                    tester = smtpTester;
                                    tester.Timeout = Timeout;

                                    var configuration = await smtpTester.GenerateCandidatesAsync(
                                        Sensitive.None,
                                        MxRecords,
                                        Usernames, true);

                                    foreach (var bindableAccountConfiguration in configuration)
                                        candidates.Add(bindableAccountConfiguration.Configuration);
                                }
                                break;
                            }
                            default:
                                throw new NotImplementedException();
                        }
                    }

                    // The pre-increment moves index from -1 to 0 on the first call after a phase
                    // change. With 3 candidates, successive calls land on 0, 1 and 2; the fourth
                    // makes index 3 and falls through to the phase change.
                    if (tester != null && ++index < candidates.Count)
                    {
                        hasCurrent = true;
                        return;
                    }

                    // IMAP moves to POP3 unless a receive configuration is known, in which case
                    // both IMAP and POP3 move to SMTP. Because the setter clears the tester, the
                    // next iteration builds the new phase's tester.
                    Phase = Phase switch
                    {
                        ProviderPhase.IMAP => ReceiveConfiguration == null ? ProviderPhase.POP3 : ProviderPhase.SMTP,
                        ProviderPhase.POP3 => ReceiveConfiguration == null ? ProviderPhase.Finished : ProviderPhase.SMTP,
                        ProviderPhase.SMTP => ProviderPhase.Finished,
                        _ => throw new NotImplementedException()
                    };
                }

                // Reached only at Finished, which ends the base class loop through HasCurrent.
                hasCurrent = false;
            }

            /// <inheritdoc/>
            public override void Reset()
            {
                // Rewinds to IMAP but keeps ReceiveConfiguration, SendConfiguration and Usernames,
                // so after a retry the IMAP and POP3 phases are passed over if a receive
                // configuration was already found.
                base.Reset();
                InvalidCredentials = false;
                hasCurrent = false;
                Phase = ProviderPhase.IMAP;
            }

            /// <summary>
            /// Every assignment resets the cursor state, which keeps index and candidates
            /// consistent with the current phase.
            /// </summary>
            private ProviderPhase Phase
            {
                get => phase;
                set
                {
                    phase = value;
                    tester = null;
                    candidates.Clear();
                    index = -1;
                }
            }

            /// <inheritdoc/>
            public override bool HasCurrent => hasCurrent;

            /// <inheritdoc/>
            public override IConfigurationTester CurrentTester => tester;

            /// <inheritdoc/>
            public override IBindableAccountConfiguration CurrentConfiguration => candidates[index];
            
            /// <inheritdoc/>
            public override void CurrentOk()
            {
                // Moving to SMTP drops the remaining receive candidates, POP3 included. The base
                // loop then calls MoveNextAsync, which builds the SMTP tester and positions on its
                // first candidate.
                switch (Phase)
                {
                    case ProviderPhase.IMAP:
                    case ProviderPhase.POP3:
                    {
                        ReceiveConfiguration = CurrentConfiguration;
                        Phase = ProviderPhase.SMTP;
                        break;
                    }
                    case ProviderPhase.SMTP:
                    {
                        SendConfiguration = CurrentConfiguration;
                        Phase = ProviderPhase.Finished;
                        break;
                    }
                    default:
                        throw new NotImplementedException();
                }
            }

            /// <inheritdoc/>
            public override bool IsFinished => ReceiveConfiguration != null && SendConfiguration != null;

            /// <inheritdoc/>
            public override bool HasResult => ReceiveConfiguration != null;

            /// <inheritdoc/>
            public override IAccountConfiguration Result
            {
                get
                {
                    // A new account object is built on each read, named from the address, with the
                    // receive credentials as the account's own credentials.
                    if (ReceiveConfiguration != null)
                    {
                        var configuration = new Accounts.Mail.MailAccountConfiguration(
                            Address.Address,
                            Address.Name,
                            Address.Address,
                            AuthenticationSource.Stored,
                            ReceiveConfiguration.Credentials,
                            true,
                            true,
                            0);

                        List<IBindableAccountConfiguration> configurations = new List<IBindableAccountConfiguration>();

                        // The receive configuration always authenticates through the binding
                        // account.
                        ReceiveConfiguration.AccountCredentialsModel = CredentialsModelTypes.UseBindingAccount;
                        configurations.Add(ReceiveConfiguration);

                        if (SendConfiguration != null)
                        {
                            // The send configuration shares the account's credentials only when
                            // the two compare equal; otherwise its own credentials model is left
                            // unchanged.
                            if (SendConfiguration.Credentials == configuration.Credentials)
                            {
                                SendConfiguration.AccountCredentialsModel = CredentialsModelTypes.UseBindingAccount;
                            }

                            configurations.Add(SendConfiguration);
                        }

                        foreach (var bindableAccountConfiguration in configurations)
                            configuration.AccountConfigurations.Add(bindableAccountConfiguration);
                        // This sets the UID on the stored configuration objects themselves, so
                        // each read of Result rebinds them to the newest account object.
                        configurations.ForEach(a => a.BindingConfigurationUID = configuration.ConfigurationUID);

                        return configuration;
                    }

                    return null;
                }
            }

            /// <summary>
            /// Phase is backing state for the Phase setter; candidates holds only the current
            /// phase's list, and index is -1 before its first candidate.
            /// </summary>
            private ProviderPhase phase;
            private readonly List<IBindableAccountConfiguration> candidates = new();
            private int index;
            private IConfigurationTester tester;
            private bool hasCurrent;
            private readonly string productName;
            private readonly IInteractionController interactionController;
            /// <summary>
            /// One timeout value shared by all three testers.
            /// </summary>
            private const int Timeout = 8000;

            /// <summary>
            /// Null when no MX record was found.
            /// </summary>
            public string[] MxRecords { get; set; }
            /// <summary>
            /// Set by CurrentOk. Its presence decides which phases are skipped and drives
            /// IsFinished and HasResult.
            /// </summary>
            public IBindableAccountConfiguration ReceiveConfiguration { get; set; }
            public IBindableAccountConfiguration SendConfiguration { get; set; }
            /// <summary>
            /// Usernames used for every phase's candidates; duplicates are ignored.
            /// </summary>
            public HashSet<string> Usernames { get; } = new();
        }
    }
}
