using RenriVel.UI.UndoManager;
using System;
using System.Threading;

namespace RenriVel.UI.Commands
{
    public abstract class CommandWithUndoBase : ICommandWithUndo
    {
        /// <summary>
        /// Indicate of undo operation is possible
        /// </summary>
        protected readonly bool canUndo;

        /// <summary>
        /// Indicate that if comman is executed on UI thread or on another thread
        /// </summary>
        private readonly bool isUIThread;

        /// <summary>
        /// Long operation service - if it requires the UI thread and the command is executed on the UI thread, progress dialog will be shown automatically.
        /// </summary>
        protected readonly ILongOperationService longOperationService;

        /// <summary>
        /// Operation name - can be localized
        /// </summary>
        private readonly string operationLocalizedName;

        /// <summary>
        /// Initializes a new instance of the CommandWithUndoBase class
        /// </summary>
        /// <param name="isUIThread">Indicate that if comman is executed on UI thread or on another thread</param>
        public CommandWithUndoBase(bool canUndo, bool isUIThread, ILongOperationService longOperationService, string operationLocalizedName)
        {
            // Undo is only recorded on the UI thread when the service needs that thread, so this
            // combination is refused up front.
            if (!isUIThread && canUndo && longOperationService.RequireUIThread)
                throw new ArgumentException("Cannot do Undo when not on UI Thread");
            this.canUndo = canUndo;
            this.isUIThread = isUIThread;
            this.longOperationService = longOperationService;
            this.operationLocalizedName = operationLocalizedName;
        }

        #region ICommandWithUndo Members

        /// <summary>
        /// Indicate of undo operation is possible
        /// </summary>
        public abstract bool CanUndo { get; }

        public abstract UndoManager.IUndoOperation CreateUndo();

        /// <summary>
        /// These are the defaults for commands that report no progress counts.
        /// </summary>
        public virtual int ItemsToProcess => int.MaxValue;

        public virtual int ProcessedItems => 0;

        #endregion

        #region ICommand Members

        public void Execute()
        {
            // Only a UI-thread command whose service needs the UI thread goes through
            // InitOperation, which supplies the token. Otherwise the command runs inline with no
            // way to cancel it.
            if (isUIThread && longOperationService.RequireUIThread)
            {
                longOperationService.InitOperation(operationLocalizedName, ExecuteInternal);
            }
            else
                ExecuteInternal(CancellationToken.None);
        }

        #endregion

        /// <summary>
        /// Real command execution - must be implemented in derived classes
        /// </summary>
        protected abstract void ExecuteInternal(CancellationToken cancellationToken);

        /// <summary>
        /// Sets undo and executes real operation
        /// </summary>
        public void SetUndoIfPossibleAndExecute()
        {
            // The undo manager is touched only where the constructor rule allows it. Otherwise the
            // call just executes and leaves the undo state as it is.
            if (isUIThread || !longOperationService.RequireUIThread)
            {
                // The undo is created before Execute, so CreateUndo sees the state before the
                // change. A command without undo clears the previous entry instead.
                if (CanUndo)
                    UndoManager.UndoManager.Instance.SetUndoOperation(CreateUndo());
                else
                    UndoManager.UndoManager.Instance.Reset();
            }

            Execute();
        }
    }
}
