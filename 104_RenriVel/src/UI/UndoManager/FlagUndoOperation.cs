#nullable enable

using System.Collections.Generic;
using System.Linq;
using RenriVel.Storage.Application.Mail;

namespace RenriVel.UI.UndoManager
{
    /// <summary>
    /// Represents an operation to undo the flagging or unflagging
    /// of email messages.
    /// </summary>
    public class FlagUndoOperation : IUndoOperation
    {
        /// <summary>
        /// Will always be true before any undo operation has been
        /// performed. When true the operation is able to undo, when false
        /// the operation is able to redo.
        /// </summary>
        private bool beforeUndo = true;

        /// <summary>
        /// The list of email messages affected by this operation.
        /// </summary>
        private readonly IList<MailItem> items;

        /// <summary>
        /// Initializes a new instance of
        /// <see cref="FlagUndoOperation"/>.
        /// </summary>
        /// <param name="items">The list of email messages.</param>
        /// <param name="toBeFlagged">
        /// A value that indicates whether the email messages should be flagged
        /// or unflagged.
        /// </param>
        public FlagUndoOperation(
            IEnumerable<MailItem> items,
            bool toBeFlagged)
        {
            this.toBeFlagged = toBeFlagged;

            // Copy the sequence once so that later changes to the caller's collection do not
            // change which messages undo and redo touch, and so a lazy query is enumerated only
            // here.
            this.items = new List<MailItem>(items);
        }

        /// <summary>
        /// This is used if any changes cannot be undone or re-done.
        /// </summary>
        private bool exceptionOccured;

        /// <summary>
        /// A value that indicates whether the email messages should
        /// be flagged or unflagged.
        /// </summary>
        private bool toBeFlagged;

        /// <summary>
        /// Gets a value indicating whether this operation can be undone.
        /// </summary>
        public bool CanUndo
        {
            // An empty list, including after OnReset, makes both CanUndo and CanRedo false, so
            // Undo and Redo then do nothing.
            get { return items.Count > 0 && beforeUndo && !exceptionOccured; }
        }

        /// <summary>
        /// Gets a value indicating whether this operation can be redone.
        /// </summary>
        public bool CanRedo
        {
            get { return items.Count > 0 && !beforeUndo && !exceptionOccured; }
        }

        /// <summary>
        /// Undo the operation.
        /// </summary>
        public void Undo()
        {
            // A call made while undo is unavailable is ignored, so Undo can be called repeatedly
            // without applying the change twice.
            if (CanUndo)
            {
                if (toBeFlagged)
                {
                    // Grouping by folder makes one call per folder with only that folder's
                    // messages. For example, five messages spread over two folders give two calls.
                    // ToList is needed because ForEach is defined on List.
                    items
                        .GroupBy(m => m.Folder)
                        .ToList()
                        .ForEach(g => g.Key.MailItems.Flag(g.ToList()));
                }
                else
                {
                    items
                        .GroupBy(m => m.Folder)
                        .ToList()
                        .ForEach(g => g.Key.MailItems.UnFlag(g.ToList()));
                }

                // Switching the state makes Redo the only available step next, so undo and redo
                // always alternate.
                beforeUndo = false;
            }
        }

        /// <summary>
        /// Re-do the operation.
        /// </summary>
        public void Redo()
        {
            if (CanRedo)
            {
                if (toBeFlagged)
                {
                    items
                        .GroupBy(m => m.Folder)
                        .ToList()
                        .ForEach(g => g.Key.MailItems.UnFlag(g.ToList()));
                }
                else
                {
                    items
                        .GroupBy(m => m.Folder)
                        .ToList()
                        .ForEach(g => g.Key.MailItems.Flag(g.ToList()));
                }

                // Switching back makes Undo available again for the next call.
                beforeUndo = true;
            }
        }

        /// <summary>
        /// Occurs when the undo manager is reset. Custom actions regarding the
        /// reseting of the undo manager might be performed using this method.
        /// </summary>
        public void OnReset()
        {
            // After this the operation can neither undo nor redo for the rest of its life.
            items.Clear();
        }
    }
}
