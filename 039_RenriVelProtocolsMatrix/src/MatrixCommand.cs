using RenriVel.Accounts;
using RenriVel.Commands;
using System;
using System.Threading;

namespace RenriVel.Protocols.Matrix;

/// <summary>
/// Command for Matrix requests that handles cancellation and error handling via status channel.
/// </summary>
/// <param name="action">A delegate that performs the work of this command.</param>
/// <param name="account">The account that the command is being performed for.</param>
/// <param name="controller">The interaction controller for the account.</param>
/// <param name="showErrorMessageBox">Whether to show error message boxes.</param>
/// <param name="cancellationToken">Cancellation token.</param>
internal class MatrixCommand(
    Action<WorkerStatus, CancellationToken> action,
    IAccount account,
    IInteractionController controller,
    bool showErrorMessageBox,
    CancellationToken cancellationToken) : Command(cancellationToken)
{
    private readonly Action<WorkerStatus, CancellationToken> action = action;
    private readonly IAccount account = account;
    private readonly IInteractionController controller = controller;
    private readonly bool showErrorMessageBox = showErrorMessageBox;

    public override void Execute(WorkerStatus status)
    {
        try
        {
            // The action receives this command's own cancellation token, not one supplied by the
            // caller.
            action(status, CancellationToken);
        }
        catch (OperationCanceledException ex)
        {
            // Cancellation is rethrown as CommandAbortedException, wrapping the original, and is
            // not reported as an error.
            throw new CommandAbortedException(ex);
        }
        catch (MatrixException ex) when (MatrixErrorTranslator.RequiresCredentials(ex))
        {
            // A 401 that needs re-authentication propagates unchanged instead of being reported on
            // the status.
            throw;
        }
        catch (Exception ex)
        {
            // Every other failure is reported on the status and not rethrown, after account errors
            // get a readable message.
            var translatedException = MatrixErrorTranslator.Translate(account, ex);
            status.ReportException(translatedException);
        }
    }
}
