/*
 * Adapts the shared request pipeline to Teams by wrapping each request in a TeamsCommand bound to
 * this issuer's account. The two ExecuteCommandAsync overloads send work through RunRequest at
 * normal priority with an empty error format, and pass the rethrow and message-box flags as its
 * trailing arguments. CreateRequestCommand reads those flags back when it builds the command. A
 * TaskCanceledException is absorbed rather than propagated to the caller.
 */
using System;
using System.Threading.Tasks;
using System.Threading;
using RenriVel.Commands;
using RenriVel.Protocols.Common;

namespace RenriVel.Protocols.Teams
{
    internal class TeamsRequestIssuer : RequestIssuer
    {
        public TeamsRequestIssuer(TeamsAccount account) : base(account)
        {

        }

        /// <inheritdoc/>
        protected override Command CreateRequestCommand(Action<WorkerStatus, CancellationToken> action, CancellationToken cancellationToken,
            string errorFormat, params object[] errorParams)
        {
            bool rethrowExceptions;
            bool showErrorMessageBox;

            // Flags are honoured only when exactly two parameters arrive and both are bools, in
            // the order rethrow then message box; null, (true, "x") or three bools all fall back
            // to false for both.
            if (errorParams?.Length == 2 && errorParams[0] is bool rethrowExceptionsBool && errorParams[1] is bool showErrorMessageBoxBool)
            {
                rethrowExceptions = rethrowExceptionsBool;
                showErrorMessageBox = showErrorMessageBoxBool;
            }
            else
            {
                rethrowExceptions = false;
                showErrorMessageBox = false;
            }

            return new TeamsCommand((TeamsAccount)(object)Account, action, rethrowExceptions, showErrorMessageBox, cancellationToken);
        }

        public async Task<T> ExecuteCommandAsync<T>(Func<WorkerStatus, CancellationToken, Task<T>> func, bool rethrowExceptions, bool showErrorMessageBox,
            CancellationToken cancellationToken)
        {
            T result;

            try
            {
                // A cancelled run yields default(T), such as null for reference types or 0 for
                // int, so the caller cannot tell cancellation from a genuine default result.
                result = await RunRequest(func, cancellationToken, OperationPriority.Normal, string.Empty, rethrowExceptions, showErrorMessageBox)
                    .ConfigureAwait(false);
            }
            catch (TaskCanceledException)
            {
                result = default;
            }

            return result;
        }

        public async Task ExecuteCommandAsync(Func<WorkerStatus, CancellationToken, Task> action, bool rethrowExceptions, bool showErrorMessageBox,
            CancellationToken cancellationToken)
        {
            try
            {
                // Cancellation ends the call quietly; other exceptions still propagate.
                await RunRequest(action, cancellationToken, OperationPriority.Normal, string.Empty, rethrowExceptions, showErrorMessageBox)
                    .ConfigureAwait(false);
            }
            catch (TaskCanceledException)
            {

            }
        }
    }
}
