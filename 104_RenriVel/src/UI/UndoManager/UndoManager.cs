/*
 * Keeps one process-wide group of undo operations and runs undo, redo and reset across the whole
 * group at once. Installing a new group always resets the previous one first, so each old
 * operation gets its OnReset call before it is dropped. CanUndo and CanRedo are true as soon as
 * any one operation in the group reports it.
 */
using System;
using System.Collections.Generic;

namespace RenriVel.UI.UndoManager
{
    public class UndoManager
    {
        private static UndoManager instance;
        public static UndoManager Instance
        {
            get
            {
                // Created on first access inside the lock, so two threads arriving first at the
                // same time still share one instance.
                lock (typeof(UndoManager))
                {
                    if (instance == null)
                    {
                        instance = new UndoManager();
                    }
                    return instance;
                }
            }
        }

        /// <summary>
        /// Raised when CanUndo or CanRedo may have changed: after an undo, a redo, a reset or a
        /// new group.
        /// </summary>
        public event EventHandler UndoRedoStateChanged;

        public bool CanUndo
        {
            get
            {
                // Null before any group is set and after Reset; an empty list also yields false,
                // because the loop finds nothing.
                if (currentUndoOperations == null)
                    return false;
                foreach (var currentUndoOperation in currentUndoOperations)
                {
                    if (currentUndoOperation.CanUndo)
                        return true;

                }
                return false;
            }
        }

        public bool CanRedo
        {
            get
            {
                if (currentUndoOperations == null)
                    return false;

                foreach (var currentUndoOperation in currentUndoOperations)
                {
                    if (currentUndoOperation.CanRedo)
                        return true;

                }
                return false;
            }
        }


        public void Undo()
        {
            // Nothing to do means no state change, so no event is raised here.
            if (currentUndoOperations == null || currentUndoOperations.Count == 0)
                return;


            // Every operation is called whatever its own CanUndo says; the move operations check
            // CanUndo themselves and skip when it is false.
            foreach (var op in currentUndoOperations)
                op.Undo();
            UndoRedoStateChanged?.Invoke(this, EventArgs.Empty);
        }

        public void Redo()
        {
            if (currentUndoOperations == null || currentUndoOperations.Count == 0)
                return;

            foreach (var op in currentUndoOperations)
                op.Redo();
            UndoRedoStateChanged?.Invoke(this, EventArgs.Empty);
        }

        public void Reset()
        {            
            if (currentUndoOperations != null)
            {
                foreach (var op in currentUndoOperations)
                    op.OnReset();

                // With the group cleared, CanUndo and CanRedo read false and Undo and Redo return
                // early until a new group is set.
                currentUndoOperations = null;            
                UndoRedoStateChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public void SetUndoOperation(IUndoOperation operation)
        {
            // Resetting first lets the old operations clean up; a move-to-trash undo, for example,
            // empties the trash here.
            Reset();
            currentUndoOperations = new List<IUndoOperation>() { operation };            
            UndoRedoStateChanged?.Invoke(this, EventArgs.Empty);
        }

        public void SetUndoOperations(List<IUndoOperation> operations)
        {
            Reset();
            // The caller's list is stored by reference, so items added to it later also become
            // part of the group.
            currentUndoOperations = operations;
            UndoRedoStateChanged?.Invoke(this, EventArgs.Empty);
        }


        private List<IUndoOperation> currentUndoOperations;






    }


}
