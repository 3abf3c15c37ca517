/*
 * Runs a Slack request action inside a command and maps its failures to outcomes. A restricted
 * action shows a privileges message. An unauthenticated error passes through unchanged.
 * Cancellation becomes a command abort. Anything else is reported, then optionally shown and
 * rethrown.
 */
using RenriVel.Commands;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.Slack.Resources;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Protocols.Slack;

internal class SlackCommand : Command
{
    private readonly SlackAccount account;
    private readonly Action<WorkerStatus, CancellationToken> action;
    private readonly bool rethrowExceptions;
    private readonly bool showErrorMessageBox;

    public SlackCommand(SlackAccount account, Action<WorkerStatus, CancellationToken> action,
        bool rethrowExceptions, bool showErrorMessageBox, CancellationToken cancellationToken)
        : base(cancellationToken)
    {
        this.account = account;
        this.action = action;
        this.rethrowExceptions = rethrowExceptions;
        this.showErrorMessageBox = showErrorMessageBox;
    }

    public override void Execute(WorkerStatus status)
    {
        try
        {
            action(status, CancellationToken);
        }
        catch (SlackException ex) when (ex.ErrorCode == "restricted_action")
        {
            // The exception is swallowed after the message, so the command ends normally.
            account.Controller.ShowErrorMessage(Slack_base.InsufficientPrivileges);
        }
        catch (SlackException ex) when (ex.ErrorCode == "not_authed")
        {
            // This filter comes before the general catch, so an authentication failure skips
            // status reporting and the error box. SlackExceptions with other codes fall through to
            // the general catch.
            throw;
        }
        catch (TaskCanceledException e)
        {
            throw new CommandAbortedException(e);
        }
        catch (Exception ex)
        {
            status.ReportException(ex);

            if (showErrorMessageBox)
            {
                account.Controller.ShowErrorMessage(Slack_base.UnknownError);
            }

            // When rethrowExceptions is false, the error is only reported and Execute returns
            // normally.
            if (rethrowExceptions)
            {
                throw;
            }
        }
    }
}
