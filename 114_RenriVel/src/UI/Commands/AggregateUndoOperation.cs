using System.Collections.Generic;
using System.Linq;
using RenriVel.UI.UndoManager;

namespace RenriVel.UI.Commands
{
    /// <summary>
    /// Undo/Redo operation, which can be composed from multiple undo operations
    /// </summary>
    public class AggregateUndoOperation : RenriVel.UI.UndoManager.IUndoOperation
    {
        /// <summary>
        /// Operations run in list order for undo, redo and reset; undo is not applied in reverse.
        /// </summary>
        public AggregateUndoOperation(IReadOnlyList<RenriVel.UI.UndoManager.IUndoOperation> operations)
        {
            this.operations = operations;
        }

        private readonly IReadOnlyList<IUndoOperation> operations;

        #region IUndoOperation Members

        public bool CanUndo
        {
            // True if at least one operation can undo; an empty list gives false.
            get { return operations.Any(o => o.CanUndo); }
        }

        public bool CanRedo
        {
            get { return operations.Any(o => o.CanRedo); }
        }

        /// <summary>
        /// Method calls reset on the all operations
        /// </summary>
        public void OnReset()
        {
            foreach (var item in operations)
                item.OnReset();
        }

        /// <summary>
        /// Method perform redo operation on all operations
        /// </summary>
        public void Redo()
        {
            var list = operations.Where(o => o.CanRedo);
            foreach (var item in list)
                item.Redo();
        }

        /// <summary>
        /// Method perform undo operation on all operations
        /// </summary>
        public void Undo()
        {
            // Where is lazy, so each operation's CanUndo is read just before its own Undo, after
            // the earlier ones have run.
            var list = operations.Where(o => o.CanUndo);
            foreach (var item in list)
                item.Undo();
        }

        #endregion

    }
}
