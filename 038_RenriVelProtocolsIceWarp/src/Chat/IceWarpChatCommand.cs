using System;
using System.Threading;
using RenriVel.Commands;

namespace RenriVel.Protocols.IceWarp.Chat
{
    /// <summary>
    /// Represents IceWarp command.
    /// </summary>
    internal class IceWarpChatCommand : Command
    {
        /// <summary>
        /// IceWarp account.
        /// </summary>
        private readonly IceWarpChatAccount account;

        /// <summary>
        /// Action to execute.
        /// </summary>
        private readonly Action<WorkerStatus, CancellationToken> action;

        /// <summary>
        /// Determines whether exception is rethrown.
        /// </summary>
        private readonly bool rethrowExceptions;

        /// <summary>
        /// Determines whether error message box is shown.
        /// </summary>
        private readonly bool showErrorMessageBox;

        /// <summary>
        /// Initializes a new instance of the <see cref="IceWarpChatCommand"/> class using the specified account, action, error boolean values and
        /// cancellation token.
        /// </summary>
        /// <param name="account">The IceWarp account.</param>
        /// <param name="action">The action to execute.</param>
        /// <param name="rethrowExceptions">Determines whether exception is rethrown.</param>
        /// <param name="showErrorMessageBox">Determines whether error message box is shown.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        public IceWarpChatCommand(IceWarpChatAccount account, Action<WorkerStatus, CancellationToken> action, bool rethrowExceptions, bool showErrorMessageBox,
            CancellationToken cancellationToken) : base(cancellationToken)
        {
            this.account = account;
            this.action = action;
            this.rethrowExceptions = rethrowExceptions;
            this.showErrorMessageBox = showErrorMessageBox;
        }

        /// <summary>
        /// Executes worker operation using the specified status.
        /// </summary>
        /// <param name="status">The status.</param>
        public override void Execute(WorkerStatus status)
        {
            // Cancellation is turned into an aborted command, a message equal to "no_permission"
            // shows the permissions message, and any other error is reported, optionally shown and
            // optionally rethrown.
            try
            {
                action(status, CancellationToken);
            }
            catch (OperationCanceledException e)
            {
                // Wrapping the cancellation marks the command as aborted rather than failed, so no
                // error is reported or shown for it.
                throw new CommandAbortedException(e);
            }
            catch (Exception e) when (e.Message == "no_permission")
            {
                // A missing-permission error always shows its message and is never rethrown,
                // whatever the two flags say.
                status.ReportException(e);

                account.Controller.ShowErrorMessage(Base.MissingPermissions);
            }
            catch (Exception e)
            {
                status.ReportException(e);
                if (showErrorMessageBox)
                {
                    account.Controller.ShowErrorMessage(Base.UnknownError);
                }

                if (rethrowExceptions)
                {
                    // The bare throw keeps the original stack trace; the error has already been
                    // reported at this point.
                    throw;
                }
            }
        }
    }
}
