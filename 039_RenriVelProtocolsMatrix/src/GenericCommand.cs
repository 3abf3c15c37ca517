/*
 * Runs a supplied delegate as a command, passing the worker status and the command's cancellation
 * token. Cancellation becomes CommandAbortedException, and other failures are reported instead of
 * thrown.
 */
using RenriVel.Accounts;
using RenriVel.Commands;

namespace RenriVel.Protocols.Matrix;

internal class GenericCommand : Command
{
    private readonly Action<WorkerStatus, CancellationToken> action;
    private readonly IAccount account;
    private readonly IInteractionController controller;
    private readonly bool showErrorMessageBox;

    public GenericCommand(
        Action<WorkerStatus, CancellationToken> action,
        IAccount account,
        IInteractionController controller,
        bool showErrorMessageBox,
        CancellationToken cancellationToken)
        : base(cancellationToken)
    {
        this.action = action;
        this.account = account;
        this.controller = controller;
        this.showErrorMessageBox = showErrorMessageBox;
    }

    public override void Execute(WorkerStatus status)
    {
        try
        {
            action(status, CancellationToken);
        }
        catch (OperationCanceledException ex)
        {
            // Only cancellation leaves Execute as an exception, wrapped so the command counts as
            // aborted.
            throw new CommandAbortedException(ex);
        }
        catch (Exception ex)
        {
            // With the flag set, the raw exception is reported and a translated user message is
            // shown through the controller; otherwise only the translated exception is reported.
            // In both cases Execute returns normally.
            if (showErrorMessageBox)
            {
                status.ReportException(ex);
                controller.ShowErrorMessage(MatrixErrorTranslator.GetUserMessage(account, ex));
            }
            else
            {
                status.ReportException(MatrixErrorTranslator.Translate(account, ex));
            }
        }
    }
}
