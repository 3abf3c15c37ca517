namespace RenriVel.UI.UndoManager
{
    /// <summary>
    /// One undoable change (a move, a flag, a move to spam) that the <see cref="UndoManager"/>
    /// holds in its current group.
    /// </summary>
    public interface IUndoOperation
    {
        bool CanUndo { get; }

        bool CanRedo { get; }

        void Undo();

        void Redo();

        /// <summary>
        /// Called when the operation leaves the undo group, when nothing can undo it any more
        /// (a move empties what it kept in the trash).
        /// </summary>
        void OnReset();
    }
}
