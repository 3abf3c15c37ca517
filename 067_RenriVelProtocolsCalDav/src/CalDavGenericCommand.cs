/*
 * Runs a caller-supplied action for a CalDAV account after making sure the account is
 * bootstrapped. Both steps retry in a loop when a ConnectionException wraps an
 * UntrustedCertificateException. The loop builds the certificate chain and asks the account's
 * controller to validate it. Acceptance repeats the step, rejection throws CommandAbortedException
 * wrapping the certificate exception, and any other exception propagates unchanged.
 */
using System;
using System.Threading;
using RenriVel.Accounts;
using RenriVel.Commands;

namespace RenriVel.Protocols.CalDav
{
    /// <summary>
    /// Generic command.
    /// </summary>
    internal class CalDavGenericCommand : EnsureBootstrapCommand
    {
        protected readonly CalDavAccount account;
        protected readonly Action<WorkerStatus, CancellationToken> action;
        protected readonly string errorString;
        protected readonly object[] errorParams;
        protected readonly CancellationToken cancellationToken;

#nullable disable
        /// <summary>
        /// The token goes both to the base class and to a field of its own; the two methods read it
        /// through different members.
        /// </summary>
        public CalDavGenericCommand(CalDavAccount account,
            Action<WorkerStatus, CancellationToken> action,
            CancellationToken cancellationToken,
            string errorFormat,
            params object[] errorParams)
            : base(cancellationToken)
        {
            this.account = account;
            this.action = action;

            errorString = errorFormat;
            this.errorParams = errorParams;
            this.cancellationToken = cancellationToken;
        }

        /// <summary>
        /// This loop has no cancellation check of its own, so it keeps retrying as long as the
        /// controller keeps accepting certificates.
        /// </summary>
        public override void EnsureBootstrap(WorkerStatus status)
        {
            while (true)
            {
                try
                {
                    account.EnsureBootstrap(status, base.CancellationToken);
                }
                catch (ConnectionException ex) when (ex.InnerException is UntrustedCertificateException ce)
                {
                    // The chain is disposed once validation returns, before the step is retried or
                    // the command aborts.
                    using (var chain = ce.ValidationInfo.BuildChain())
                        if (account.Controller.ValidateCertificate(
                            ce.ValidationInfo.Host,
                            ce.ValidationInfo.Certificate,
                            chain,
                            ce.ValidationInfo.SslPolicyErrors,
                            cancellationToken))
                            continue;
                        else
                            throw new CommandAbortedException(ce);
                }
                // Reached only when bootstrapping returned without throwing.
                break;
            }
        }

        public override void ExecuteAfterBootstrap(WorkerStatus status)
        {
            while (true)
            {
                // Checked on every pass, so a cancellation during a certificate prompt stops the
                // loop before the action runs again.
                if (base.CancellationToken.IsCancellationRequested)
                    throw new CommandAbortedException();
                try
                {
                    action.Invoke(status, base.CancellationToken);
                }
                catch (ConnectionException ex) when (ex.InnerException is UntrustedCertificateException ce)
                {
                    using (var chain = ce.ValidationInfo.BuildChain())
                        if (account.Controller.ValidateCertificate(
                            ce.ValidationInfo.Host,
                            ce.ValidationInfo.Certificate,
                            chain,
                            ce.ValidationInfo.SslPolicyErrors,
                            base.CancellationToken))
                            continue;
                        else
                            throw new CommandAbortedException(ce);
                }
                // Reached only when the action completed without throwing.
                break;
            }
        }
#nullable restore
    }
}
