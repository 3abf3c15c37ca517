/*
 * Issues Slack requests as SlackCommand objects and offers async helpers that run them at
 * AfterNormal priority. Cancellation is treated as a quiet empty result. The helpers pass false
 * and then the error-box flag as the trailing error parameters, which is where
 * CreateRequestCommand reads the flag back.
 */
using RenriVel.Commands;
using RenriVel.Protocols.Common;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Protocols.Slack;

internal class SlackRequestIssuer : RequestIssuer
{
    public SlackRequestIssuer(SlackAccount account) : base(account)
    {
    }

    protected override Command CreateRequestCommand(Action<WorkerStatus, CancellationToken> action, 
        CancellationToken cancellationToken, string errorFormat, params object[] errorParams)
    {
        var showErrorMessageBox = false;
        // Matches only an array of exactly two bools; any other shape leaves the box off. For
        // (false, true), b is true.
        if (errorParams is [bool, bool b])
        {
            showErrorMessageBox = b;
        }

        // Rethrowing is fixed to false here, so unexpected errors are reported but not propagated.
        return new SlackCommand((SlackAccount)Account, action, false, showErrorMessageBox, cancellationToken);
    }

    public async Task<T> ExecuteCommandAsync<T>(Func<WorkerStatus, CancellationToken, Task<T>> func, 
        bool showErrorMessageBox, CancellationToken cancellationToken)
    {
        try
        {
            return await RunRequest(func, cancellationToken, OperationPriority.AfterNormal, string.Empty, 
                false, showErrorMessageBox).ConfigureAwait(false);
        }
        catch (TaskCanceledException)
        {
            // Cancellation yields default(T), such as null for a reference type or 0 for int.
            return default;
        }
    }

    public async Task ExecuteCommandAsync(Func<WorkerStatus, CancellationToken, Task> action, 
        bool showErrorMessageBox, CancellationToken cancellationToken)
    {
        try
        {
            await RunRequest(action, cancellationToken, OperationPriority.AfterNormal, string.Empty, false,
                showErrorMessageBox).ConfigureAwait(false);
        }
        catch (TaskCanceledException)
        {
        }
    }
}
