/*
 * Flags a fixed snapshot of mail items, one Flag call per folder. Its undo is a FlagUndoOperation
 * built over the same snapshot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using RenriVel.Collections;
using RenriVel.Storage.Application.Mail;
using RenriVel.UI.UndoManager;
using Res = RenriVel.Resources.UI.Controls_base;

namespace RenriVel.UI.Commands
{
    /// <summary>
    /// Command that encapsulates the execution and undo of flagging emails.
    /// </summary>
    public class FlagCommand : CommandWithUndoBase
    {
        private readonly IList<MailItem> items;

        /// <summary>
        /// Creates a instance 
        /// </summary>
        /// <param name="items">Items to flag</param>
        public FlagCommand(IEnumerable<MailItem> items, bool canUndo, bool isUIThread,
          ILongOperationService longOperationService)
          : base(canUndo, isUIThread, longOperationService, Res.MailFlagged)
        {
            // The items are copied, so later changes to the caller's sequence do not alter what is
            // flagged or undone.
            this.items = new List<MailItem>(items);
        }

        public override bool CanUndo
        {
            // With no items there is nothing to undo, even when undo was allowed at construction.
            get { return this.canUndo && this.items.Count > 0; }
        }

        public override IUndoOperation CreateUndo()
        {
            if (!this.CanUndo)
                throw new InvalidOperationException("Cannot create Undo");

            return new FlagUndoOperation(this.items, false);
        }

        protected override void ExecuteInternal(CancellationToken cancellationToken)
        {
            // Grouping by folder lets each folder's collection flag its own items. For example,
            // five items spread over two folders give two Flag calls.
            var groupedItems = this.items.GroupBy(m => m.Folder).ToList();
            groupedItems.ForEach(g => g.Key.MailItems.Flag(g));
        }
    }
}
