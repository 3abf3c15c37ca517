/*
 * Flags mail items folder by folder as an undoable command, whose undo is a FlagUndoOperation over
 * the same items.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using RenriVel.Resources.UI;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.UI.UndoManager;

namespace RenriVel.UI.Commands
{
    public class FlagCommand : CommandWithUndoBase
    {
        private readonly IList<MailItem> items;

        public FlagCommand(IEnumerable<MailItem> items, bool canUndo, bool isUIThread, ILongOperationService longOperationService)
            : base(canUndo, isUIThread, longOperationService, Controls_base.MailFlagged)
        {
            // Copies the sequence so that later changes to the caller's collection do not change
            // what is flagged or undone.
            this.items = new List<MailItem>(items);
        }

        #region CommandWithUndoBase Overrides

        /// <summary>
        /// An empty item list turns off undo even when canUndo was requested.
        /// </summary>
        public override bool CanUndo => this.canUndo && this.items.Count > 0;

        public override IUndoOperation CreateUndo()
        {
            if (!this.CanUndo)
            {
                throw new InvalidOperationException(@"Cannot create Undo");
            }

            return new FlagUndoOperation(this.items, false);
        }

        protected override void ExecuteInternal(CancellationToken cancellationToken)
        {
            // Each folder receives the items that belong to it and flags them through its
            // MailItems collection.
            this.items.ForEachFolder((Folder f, IReadOnlyList<MailItem> i) => f.MailItems.Flag(i));
        }

        #endregion
    }
}
