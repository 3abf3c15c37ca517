/*
 * Runs a caller-supplied action against a SmarterMail account as a command, and retries it when
 * the controller resolves an untrusted certificate or obtains new credentials. Each pass checks
 * for cancellation first, so a retry never starts after cancellation is requested.
 */
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Protocols.SmarterMail;
using RenriVel.Storage;
using System;
using System.Threading;

namespace RenriVel.Protocols.SmarterMail
{
    class SmarterMailGenericCommand : Command
    {
        protected readonly SmarterMailSettingsAccount account;
        protected readonly Action<WorkerStatus, CancellationToken> action;
        protected readonly CancellationToken cancellationToken;

        public SmarterMailGenericCommand(SmarterMailSettingsAccount account, Action<WorkerStatus, CancellationToken> action, CancellationToken cancellationToken) : base(cancellationToken)
        {
            this.account = account;
            this.action = action;
            this.cancellationToken = cancellationToken;
        }

        public override void Execute(WorkerStatus status)
        {
            // The loop ends only when the action returns normally or an exception leaves the
            // method; an accepted certificate or renewed credentials lead to another pass.
            while (true)
            {
                if (CancellationToken.IsCancellationRequested)
                    throw new CommandAbortedException();

                try
                {
                    action(status, CancellationToken);
                }
                catch (ConnectionException ex) when (ex.InnerException is UntrustedCertificateException cex)
                {
                    // The chain is disposed when the catch block exits, after the controller has
                    // used it.
                    using var chain = cex.ValidationInfo.BuildChain();
                    if (!account.Controller.ValidateCertificate(
                        cex.ValidationInfo.Host,
                        cex.ValidationInfo.Certificate,
                        chain,
                        cex.ValidationInfo.SslPolicyErrors,
                        CancellationToken,
                        null))
                    {
                        // A rejected certificate ends the command, keeping the certificate
                        // exception as the cause.
                        throw new CommandAbortedException(cex);
                    }

                    continue;
                }
                catch (UnauthorizedAccessException ex)
                {
                    // If the controller does not return true, the command aborts with the original
                    // error message.
                    if (!account.Controller.ReacquireCredentials(account.Credentials, ex.Message, cancellationToken, false))
                        throw new AbortedException(ex.Message);

                    account.CreateHttpClient();

                    continue;
                }

                // The action returned without an exception, so no retry is needed.
                break;
            }
        }
    }
}
