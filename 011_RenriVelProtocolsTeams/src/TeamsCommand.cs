using System;
using System.Threading;
using Microsoft.Graph.Models.ODataErrors;
using RenriVel.Commands;
using RenriVel.Protocols.Teams.Resources;

namespace RenriVel.Protocols.Teams
{
    /// <summary>
    /// A request of the Teams account run on its queue: cancellation aborts the command; any other error is
    /// reported, optionally shown to the user and optionally rethrown.
    /// </summary>
    internal class TeamsCommand : Command
    {
        private readonly TeamsAccount account;
        private readonly Action<WorkerStatus, CancellationToken> action;
        private readonly bool rethrowExceptions;
        private readonly bool showErrorMessageBox;

        public TeamsCommand(TeamsAccount account, Action<WorkerStatus, CancellationToken> action, bool rethrowExceptions, bool showErrorMessageBox,
            CancellationToken cancellationToken) : base(cancellationToken)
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
            catch (OperationCanceledException e)
            {
                throw new CommandAbortedException(e);
            }
            catch (Exception e)
            {
                status.ReportException(e);
                if (showErrorMessageBox)
                {
                    // Graph refuses with 403 what the signed-in user may not do.
                    account.Controller.ShowErrorMessage(e is ODataError { ResponseStatusCode: 403 } ? Teams_base.InsufficientPrivileges : Teams_base.UnknownError);
                }

                if (rethrowExceptions)
                {
                    throw;
                }
            }
        }
    }
}
