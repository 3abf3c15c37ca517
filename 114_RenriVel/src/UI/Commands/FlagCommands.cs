/*
 * Defines undoable commands for pinning, unpinning and unflagging a batch of mail items. Each
 * command snapshots its items at construction and groups them by folder on execution. For undo it
 * hands the same snapshot to the undo operation for the opposite action.
 */
using RenriVel.Protocols.Common;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.UI.UndoManager;
using System;
using System.Collections.Generic;
using System.Threading;

namespace RenriVel.UI.Commands;

public class PinCommand : CommandWithUndoBase
{
    /// <summary>
    /// A private copy of the items, so later changes to the caller's sequence do not alter what is
    /// executed or undone.
    /// </summary>
    private readonly IList<MailItem> items;

    public PinCommand(IEnumerable<MailItem> items, bool canUndo, bool isUIThread, ILongOperationService longOperationService) : base(canUndo, isUIThread, longOperationService, RenriVel.Resources.UI.Controls_base.MailPinned)
    {
        List<MailItem> items2 = new List<MailItem>();
        items2.AddRange(items);
        this.items = items2;
    }

    /// <summary>
    /// Undo requires both the flag passed to the base and at least one item, so an empty batch
    /// never records an undo step.
    /// </summary>
    public override bool CanUndo => canUndo && items.Count > 0;
        
    public override IUndoOperation CreateUndo()
    {
        // This guard keeps CreateUndo consistent with CanUndo. Callers should check CanUndo first,
        // or handle the exception.
        if (!CanUndo)
        {
            throw new InvalidOperationException("Cannot create Undo");
        }
        // The undo reuses the same item list. The pin command passes false where the unpin command
        // passes true.
        return new PinUndoOperation(items, false);
    }

    protected override void ExecuteInternal(CancellationToken cancellationToken)
    {
	    // ForEachFolder hands over each folder with its subset of items, so the pin is applied
	    // once per folder rather than once per item.
	    items.ForEachFolder((Folder f, IReadOnlyList<MailItem> i) => f.MailItems.Pin(i));
	}
}

public class UnflagCommand : CommandWithUndoBase
{
    private readonly IList<MailItem> items;

    public UnflagCommand(IEnumerable<MailItem> items, bool canUndo, bool isUIThread, ILongOperationService longOperationService) : base(canUndo, isUIThread, longOperationService, RenriVel.Resources.UI.Controls_base.MailUnflagged)
    {
        this.items = new List<MailItem>(items);
    }

    public override bool CanUndo => canUndo && items.Count > 0;
        
    public override IUndoOperation CreateUndo()
    {
        if (!CanUndo)
        {
            throw new InvalidOperationException("Cannot create Undo");
        }
        // A flag undo operation reverses the unflag, using the same snapshot and a true argument.
        return new FlagUndoOperation(items, true);
    }

    protected override void ExecuteInternal(CancellationToken cancellationToken)
    {
        items.ForEachFolder((Folder f, IReadOnlyList<MailItem> i) => f.MailItems.UnFlag(i));
    }
}

public class UnpinCommand : CommandWithUndoBase
{
    private readonly IList<MailItem> items;

    public UnpinCommand(IEnumerable<MailItem> items, bool canUndo, bool isUIThread, ILongOperationService longOperationService) : base(canUndo, isUIThread, longOperationService, RenriVel.Resources.UI.Controls_base.MailUnpinned)
    {
        List<MailItem> items2 = new List<MailItem>();
        items2.AddRange(items);
        this.items = items2;
    }

    public override bool CanUndo => canUndo && items.Count > 0;

    public override IUndoOperation CreateUndo()
    {
        if (!CanUndo)
        {
            throw new InvalidOperationException("Cannot create Undo");
        }
        // This mirrors PinCommand's undo but with true, the counterpart of that command's false.
        return new PinUndoOperation(items, true);
    }

    protected override void ExecuteInternal(CancellationToken cancellationToken)
    {
	    // Unpins items folder by folder, as PinCommand does.
	    items.ForEachFolder((Folder f, IReadOnlyList<MailItem> i) => f.MailItems.Unpin(i));
	}
}
