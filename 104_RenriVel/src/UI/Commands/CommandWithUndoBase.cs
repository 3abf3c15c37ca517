/*
 * Base for commands that can record an undo step and then run their work, either through the
 * long-operation service or inline. The constructor allows undo only on the UI thread. As a
 * result, the shared undo manager is only touched from that thread. Subclasses supply
 * ExecuteInternal, CanUndo and CreateUndo. SetUndoIfPossibleAndExecute records or resets the undo
 * before it calls Execute.
 */
using System;
using System.Threading;

namespace RenriVel.UI.Commands
{
    public abstract class CommandWithUndoBase : ICommandWithUndo
    {
        protected readonly bool canUndo;
        private readonly bool isUIThread;
        private readonly ILongOperationService longOperationService;
        private readonly string operationLocalizedName;

        public CommandWithUndoBase(bool canUndo, bool isUIThread, ILongOperationService longOperationService,
          string operationLocalizedName)
        {
            // Undo is tied to the UI thread: asking for undo off that thread throws
            // ArgumentException at construction.
            if (!isUIThread && canUndo)
                throw new ArgumentException("Cannot do Undo when not on UI Thread");

            this.canUndo = canUndo;
            this.isUIThread = isUIThread;
            this.longOperationService = longOperationService;
            this.operationLocalizedName = operationLocalizedName;
        }

        public abstract UndoManager.IUndoOperation CreateUndo();
        public abstract bool CanUndo { get; }

        protected abstract void ExecuteInternal(CancellationToken cancellationToken);

        public void Execute()
        {
            // On the UI thread the work goes to the long-operation service under the localized
            // name; off it, the work runs inline and cannot be cancelled.
            if (isUIThread)
                this.longOperationService.InitOperation(operationLocalizedName, ExecuteInternal);
            else
                this.ExecuteInternal(CancellationToken.None);
        }

        /// <summary>
        /// Executes the command, if it is possible set possible undo.
        /// </summary>
        public void SetUndoIfPossibleAndExecute()
        {
            // The undo is recorded before execution. If no undo is possible, the manager is reset
            // instead.
            if (isUIThread)
            {
                if (this.CanUndo)
                    UndoManager.UndoManager.Instance.SetUndoOperation(this.CreateUndo());
                else
                    UndoManager.UndoManager.Instance.Reset();
            }

            this.Execute();
        }
    }
}
