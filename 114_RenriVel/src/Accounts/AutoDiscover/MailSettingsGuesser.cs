/*
 * Runs a resumable trial of guessed mail server configurations. Each call either restores the
 * GuesserStatus carried in the previous result or builds a new one, then applies the caller's host
 * decision and credentials. It then steps through the status's candidates, testing each with its
 * tester and reporting the outcome back to the status. Per-server state is keyed by a hash of a
 * host's IPv4 addresses, so host names that resolve to the same addresses share allow decisions
 * and per-port timeouts. Subclasses supply the status through CreateProviderStatusAsync and,
 * through its MoveNextAsync, decide which candidates are tried and in what order.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Mail;
using RenriVel.Protocols.Discovery;
using RenriVel.Resources.Accounts;

namespace RenriVel.Accounts.AutoDiscover
{
    /// <summary>
    /// Holds the test loop and the mapping of test outcomes to results; subclasses only supply the
    /// status object that enumerates candidates.
    /// </summary>
    public abstract class MailSettingsGuesser : Provider
    {
        /// <inheritdoc/>
        public override async Task<AutoDiscoverResult> TryCreateAccountAsync(
            AutoDiscoverRequest request,
            Action<AutoDiscoverProgress> progress,
            IInteractionController interactionController,
            CancellationToken token)
        {
            // Reusing the status from the previous call resumes the search at the candidate where
            // it stopped; a provider status of any other type yields null here, and a fresh status
            // is built.
            var status = request.LastResult?.ProviderStatus as GuesserStatus;

            if (status == null)
            {
                status = await CreateProviderStatusAsync(
                    request.MailAddress,
                    progress,
                    interactionController,
                    token);
                // A new status starts before its first candidate, so this step positions it on one
                // before the loop reads CurrentTester.
                await status.MoveNextAsync();
            }

            // When the previous result named a host (the SeeOther case below), the caller's answer
            // in AllowHost is stored for that host's addresses; replacing the record also discards
            // its port timeouts.
            if (request.LastResult?.Host != null)
            {
                var addressHash = await Protocols.Discovery.Utils.GetIPv4AddressesHashAsync(request.LastResult.Host);

                if (addressHash != null)
                {
                    status.ServerRecords[addressHash] = new ServerRecord
                    {
                        Allow = (request.AllowHost ? AllowState.Allow : AllowState.Deny)
                    };
                }
            }

            // The password replaces any stored one, and the username is handed to the status,
            // which may generate extra candidates for it.
            if (request.Credentials is NetworkCredential credentials)
            {
                status.Password = Sensitive.From(credentials.Password);
                var username = credentials.UserName;
                await status.EnsureUsernameAsync(username);
            }

            // Retry is set by the invalid-credentials branch at the end. This call clears it,
            // rewinds the status to its first candidate and reports Unauthorized without testing
            // anything, so the candidates are tried again on the following call.
            if (status.Retry)
            {
                status.Retry = false;
                status.Reset();
                await status.MoveNextAsync();
                return AutoDiscoverResult.Unauthorized.WithProviderStatus(status);
            }

            // Every branch either advances the status or returns, so each candidate is tested at
            // most once per pass. The loop ends when both directions are configured or the
            // candidates run out.
            while (!status.IsFinished && status.HasCurrent)
            {
                if (token.IsCancellationRequested)
                    return AutoDiscoverResult.UserAborted.WithProviderStatus(status);

                var tester = status.CurrentTester;

                if (tester == null)
                {
                    await status.MoveNextAsync();
                }
                else
                {
                    IAccountConfiguration candidate = status.CurrentConfiguration;

                    progress?.Invoke(new AutoDiscoverProgress(
                        this,
                        string.Format(AutoDiscover_base.Trying, tester.ComposeConfigurationURI(candidate)),
                        string.Format(AutoDiscover_base.TryingCommonConfigurations, tester.Protocol)));

                    // A null hash or a null candidate means the candidate cannot be grouped with a
                    // server record, so it is skipped untested.
                    var addressesHash = await Protocols.Discovery.Utils.GetIPv4AddressesHashAsync(tester.GetConfigurationHost(candidate));

                    if (addressesHash == null || candidate == null)
                    {
                        await status.MoveNextAsync();
                    }
                    else
                    {
                        if (status.ServerRecords.TryGetValue(addressesHash, out var serverRecord))
                        {
                            serverRecord.PortTimeout.TryGetValue(tester.GetConfigurationPort(candidate), out var timeouted);

                            // A candidate is skipped when it carries a username and its host was
                            // denied, or when its port already timed out on these addresses. For
                            // example, a timeout on port 993 under one host name also skips port
                            // 993 under another name that resolves to the same addresses.
                            if ((!string.IsNullOrEmpty(candidate.Credentials.Username) && serverRecord.Allow == AllowState.Deny) ||
                                timeouted)
                            {
                                await status.MoveNextAsync();
                                continue;
                            }

                            // The stored password is attached only after the host was explicitly
                            // allowed; with None the candidate is tested with whatever credentials
                            // it already holds.
                            if (!string.IsNullOrEmpty(candidate.Credentials.Username) && serverRecord.Allow == AllowState.Allow && !Sensitive.IsClear(status.Password))
                            {
                                candidate.Credentials = candidate.Credentials.SetPassword(status.Password);
                            }
                        }
                        else
                        {
                            // First sight of these addresses: no decision yet, and the record is
                            // shared by all later candidates on them.
                            serverRecord = new ServerRecord
                            {
                                Allow = AllowState.None
                            };
                            status.ServerRecords.Add(addressesHash, serverRecord);
                        }

                        var tff = await tester.TestConfigurationAsync(candidate, token, _ => { });

                        switch (tff.Code)
                        {
                            case ConfigurationTestResultCode.Timeout:
                            {
                                // Marking the port lets later candidates on the same addresses and
                                // port be skipped without waiting for another timeout.
                                serverRecord.PortTimeout[tester.GetConfigurationPort(candidate)] = true;
                                await status.MoveNextAsync();
                                break;
                            }
                            case ConfigurationTestResultCode.Insecure:
                            {
                                await status.MoveNextAsync();
                                break;
                            }
                            case ConfigurationTestResultCode.InvalidCredentials:
                            {
                                // A username with no secret means no password was attached: either
                                // none is known (Unauthorized asks for one) or the host is not yet
                                // allowed (SeeOther names the host, and the reply comes back
                                // through AllowHost on the next call). A secret that was actually
                                // rejected only sets InvalidCredentials and the search continues.
                                if (!string.IsNullOrEmpty(candidate.Credentials.Username))
                                {
                                    if (Sensitive.IsClear(candidate.Credentials.Secret))
                                    {
                                        if (Sensitive.IsClear(status.Password))
                                        {
                                            return AutoDiscoverResult.Unauthorized.WithProviderStatus(status);
                                        }
                                        return AutoDiscoverResult.CreateSeeOther(tester.GetConfigurationHost(candidate), status);
                                    }
                                    status.InvalidCredentials = true;
                                }

                                await status.MoveNextAsync();
                                break;
                            }
                            case ConfigurationTestResultCode.Ok:
                            {
                                // The status records the configuration and chooses what to try
                                // next.
                                status.CurrentOk();
                                await status.MoveNextAsync();
                                break;
                            }
                            // A candidate that could not be reached or refused the connection
                            // otherwise (the testers' Socket and Failed) is passed over too.
                            default:
                            {
                                await status.MoveNextAsync();
                                break;
                            }
                        }
                    }
                }
            }

            // A receive configuration alone is enough for success; a missing send configuration
            // does not block it.
            if (status.HasResult && status.Result != null)
                return AutoDiscoverResult.CreateSuccess(status.Result, null, status);

            // Nothing worked but a password was rejected, so the next call enters the Retry branch
            // above and restarts with fresh credentials.
            if (status.InvalidCredentials)
            {
                status.Retry = true;

                progress?.Invoke(new AutoDiscoverProgress(
                    this,
                    AutoDiscover_base.AuthorizationFailedStatusLong,
                    AutoDiscover_base.AuthorizationFailedStatusShort));

                return AutoDiscoverResult.Retry.WithProviderStatus(status);
            }

            return AutoDiscoverResult.NotFound.WithProviderStatus(status);
        }

        protected MailSettingsGuesser()
        {
        }

        protected abstract Task<GuesserStatus> CreateProviderStatusAsync(
            MailAddress email,
            Action<AutoDiscoverProgress> progress,
            IInteractionController interactionController,
            CancellationToken token);

        /// <inheritdoc/>
        public override string Name => AutoDiscover_base.CommonConfigurations;

        /// <summary>
        /// Only Deny causes candidates with usernames to be skipped; None means no answer yet, and
        /// the stored password is then not attached.
        /// </summary>
        public enum AllowState
        {
            None,
            
            Allow,
            
            Deny
        }

        /// <summary>
        /// Shared by every candidate whose host resolves to the same set of IPv4 addresses.
        /// </summary>
        public class ServerRecord
        {
            public ServerRecord()
            {
                PortTimeout = new();
            }
            
            /// <summary>
            /// Port mapped to true after a timeout; an absent port reads as false through
            /// TryGetValue.
            /// </summary>
            public Dictionary<int, bool> PortTimeout { get; set; }
            
            public AllowState Allow { get; set; }
        }

        /// <summary>
        /// Acts as a cursor over candidate configurations and also holds the state the loop keeps
        /// between calls: server records, password, flags and the address.
        /// </summary>
        protected abstract class GuesserStatus
        {
            protected GuesserStatus(MailAddress address)
            {
                ServerRecords = new();
                Address = address;
                Retry = false;
                Password = Sensitive.None;
            }

            public abstract Task EnsureUsernameAsync(string username);

            /// <summary>
            /// Must advance to the next candidate and leave HasCurrent false once none remain; the
            /// loop depends on every call making progress.
            /// </summary>
            public abstract Task MoveNextAsync();

            public abstract bool HasCurrent { get; }

            public abstract IConfigurationTester CurrentTester { get; }

            public abstract IBindableAccountConfiguration CurrentConfiguration { get; }

            public abstract void CurrentOk();

            public abstract bool IsFinished { get; }

            public abstract bool HasResult { get; }

            public abstract IAccountConfiguration Result { get; }
            
            /// <summary>
            /// Keyed by the IPv4 address hash from Protocols.Discovery.Utils.
            /// </summary>
            public Dictionary<string, ServerRecord> ServerRecords { get; set; }
            
            /// <summary>
            /// Password from the most recent credentials in a request; Sensitive.None until one is
            /// supplied.
            /// </summary>
            public Secret<char> Password { get; set; }
            
            public bool InvalidCredentials { get; set; }
            
            public MailAddress Address { get; set; }
            
            public bool Retry { get; set; }

            /// <summary>
            /// Clears only the flag; subclasses must also rewind their cursor, since the Retry path
            /// calls MoveNextAsync right after this.
            /// </summary>
            public virtual void Reset()
            {
                InvalidCredentials = false;
            }
        }
    }
}
