/*
 * Clears the flag on a fixed set of mail items, one call per folder, and can build an undo
 * operation that flags the same items again.
 */
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.UI.UndoManager;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace RenriVel.UI.Commands
{
    public class UnflagCommand : CommandWithUndoBase
    {
        private readonly IList<MailItem> items;

        public UnflagCommand(IEnumerable<MailItem> items, bool canUndo,
            bool isUIThread, ILongOperationService longOperationService)
            : base(canUndo, isUIThread, longOperationService, Resources.UI.Controls_base.MailUnflagged)
        {
            // Copied so the items cannot change between execution and undo.
            this.items = new List<MailItem>(items);
        }

        public override bool CanUndo
        {
            // Undo also needs at least one item; an empty command reports it cannot be undone.
            get { return base.canUndo && this.items.Count > 0; }
        }

        public override IUndoOperation CreateUndo()
        {
            // Callers must check CanUndo first, otherwise this throws.
            if (!this.CanUndo)
            {
                throw new InvalidOperationException("Cannot create Undo");
            }

            // If 'isFlagged' is true => do flag.
            return new FlagUndoOperation(this.items, true);
        }

        protected override void ExecuteInternal(System.Threading.CancellationToken cancellationToken)
        {
            // Grouping by folder lets each folder's MailItems collection unflag all of its items
            // in a single call.
            items
                .GroupBy(m => m.Folder)
                .ToList()
                .ForEach(g => g.Key.MailItems.UnFlag(g));
        }
    }
}
