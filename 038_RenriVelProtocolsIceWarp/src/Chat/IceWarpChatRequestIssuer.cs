using System;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Commands;
using RenriVel.Protocols.Common;

namespace RenriVel.Protocols.IceWarp.Chat
{
    /// <summary>
    /// Represents IceWarp request issuer.
    /// Provides functionality to execute request as command.
    /// </summary>
    internal class IceWarpChatRequestIssuer : RequestIssuer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IceWarpChatRequestIssuer"/> class using the specified account.
        /// </summary>
        /// <param name="account">The IceWarp account.</param>
        public IceWarpChatRequestIssuer(IceWarpChatAccount account) : base(account)
        {
        }

        protected override Command CreateRequestCommand(Action<WorkerStatus, CancellationToken> action, CancellationToken cancellationToken,
            string errorFormat, params object[] errorParams)
        {
            // Both flags default to false, so a caller passing no extra error parameters gets an
            // error that is reported only, with no message box and no rethrow.
            bool rethrowExceptions = false;
            bool showErrorMessageBox = false;
            // The flags only take effect when exactly two booleans are passed, in the order
            // rethrow then message box; for example (true, false) rethrows without a message box,
            // while a single boolean or a third value leaves both false.
            if (errorParams?.Length == 2 && errorParams[0] is bool b && errorParams[1] is bool b2)
            {
                rethrowExceptions = b;
                showErrorMessageBox = b2;
            }

            // The cast assumes the base was given an IceWarpChatAccount, which the only
            // constructor guarantees.
            return new IceWarpChatCommand((IceWarpChatAccount) Account, action, rethrowExceptions, showErrorMessageBox, cancellationToken);
        }

        /// <summary>
        /// Executes the command asynchronously using the specified function, rethrow and error message box, and cancellation token.
        /// </summary>
        /// <typeparam name="T">The return value type.</typeparam>
        /// <param name="func">The action to execute.</param>
        /// <param name="rethrowExceptions">Determines whether exception is rethrown.</param>
        /// <param name="showErrorMessageBox">Determines whether error message box is shown.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The task representing the return value of the asynchronous execution.</returns>
        public async Task<T> ExecuteCommandAsync<T>(Func<WorkerStatus, CancellationToken, Task<T>> func, bool rethrowExceptions, bool showErrorMessageBox,
            CancellationToken cancellationToken)
        {
            try
            {
                // The two flags travel as the error parameters that CreateRequestCommand unpacks,
                // so their order here must match it.
                return await RunRequest(func, cancellationToken, OperationPriority.Normal, string.Empty, rethrowExceptions,
                    showErrorMessageBox).ConfigureAwait(false);
            }
            catch (TaskCanceledException)
            {
            }

            // A cancelled task gives default for T, for example null or 0, so callers cannot tell
            // a cancellation apart from a real default result.
            return default;
        }

        /// <summary>
        /// Executes the command asynchronously using the specified action, rethrow and error message box, and cancellation token.
        /// </summary>
        /// <param name="action">The action to execute.</param>
        /// <param name="rethrowExceptions">Determines whether exception is rethrown.</param>
        /// <param name="showErrorMessageBox">Determines whether error message box is shown.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The task representing the asynchronous execution.</returns>
        public async Task ExecuteCommandAsync(Func<WorkerStatus, CancellationToken, Task> action, bool rethrowExceptions, bool showErrorMessageBox,
            CancellationToken cancellationToken)
        {
            try
            {
                // Only TaskCanceledException is swallowed; other errors reach the caller only when
                // the command rethrows them.
                await RunRequest(action, cancellationToken, OperationPriority.Normal, string.Empty, rethrowExceptions, showErrorMessageBox).ConfigureAwait(false);
            }
            catch (TaskCanceledException)
            {
            }
        }
    }
}
