/*
 * Adapts the shared RequestIssuer to a Matrix account. CreateRequestCommand wraps each action in a
 * GenericCommand bound to the account and its controller. The two ExecuteCommandAsync overloads,
 * one returning a value and one not, run an async action through base.RunRequest at foreground
 * priority with an empty error format. A TaskCanceledException is swallowed, so cancellation ends
 * as default or as plain completion; other exceptions propagate to the caller.
 */
using System;
using RenriVel.Commands;
using RenriVel.Protocols.Common;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Storage.Application;
using System.Runtime.Versioning;
using RenriVel.Protocols.Matrix.Models;
using RenriVel.Storage.Application.Contact;

namespace RenriVel.Protocols.Matrix
{
    internal class MatrixRequestIssuer: RequestIssuer
    {
        public MatrixRequestIssuer(MatrixAccount account): base(account)
        {
        }

        protected override Command CreateRequestCommand(Action<WorkerStatus, CancellationToken> action, CancellationToken cancellationToken, string errorFormat,
            params object[] errorParams)
        {
            // The flag given to GenericCommand is true only when errorParams holds exactly two
            // booleans and the second is true; any other shape, or null, gives false.
            return new GenericCommand(action, Account, Account.Controller,
                errorParams?.Length == 2 && errorParams[0] is bool handleCancelEvent && errorParams[1] is bool handleError && handleError,
                cancellationToken);
        }

        public async Task<T?> ExecuteCommandAsync<T>(Func<WorkerStatus, CancellationToken,
                                                         Task<T?>> func, bool showErrorMessageBox, CancellationToken cancellationToken)
        {
            try
            {
                // The trailing false and showErrorMessageBox match the two-boolean shape that
                // CreateRequestCommand checks for.
                return await base.RunRequest(func, cancellationToken, OperationPriority.Foreground, string.Empty, false, showErrorMessageBox)
                    .ConfigureAwait(false);
            }
            catch (TaskCanceledException e)
            {

            }
            // Reached only after a cancellation; for reference or nullable types, default is null.
            return default;
        }

        public async Task ExecuteCommandAsync(Func<WorkerStatus, CancellationToken, Task> action, bool showErrorMessageBox, CancellationToken cancellationToken)
        {
            try
            {
                await base.RunRequest(action, cancellationToken, OperationPriority.Foreground, string.Empty, false, showErrorMessageBox)
                    .ConfigureAwait(false);
            }
            catch (TaskCanceledException e)
            {

            }
            return;
        }
    }
}
