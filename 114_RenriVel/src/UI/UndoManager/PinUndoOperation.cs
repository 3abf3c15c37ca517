using System.Collections.Generic;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;

namespace RenriVel.UI.UndoManager;

/// <summary>
/// Undoes the pinning or unpinning of email messages. toBePinned tells what Undo does: true pins
/// again the messages an unpin took off, false unpins the messages a pin put on; Redo does the
/// opposite.
/// </summary>
public class PinUndoOperation : IUndoOperation
{
    private readonly List<MailItem> items;
    private readonly bool toBePinned;
    private bool beforeUndo = true;

    public PinUndoOperation(IEnumerable<MailItem> items, bool toBePinned)
    {
        this.items = new List<MailItem>(items);
        this.toBePinned = toBePinned;
    }

    public bool CanUndo => items.Count > 0 && beforeUndo;

    public bool CanRedo => items.Count > 0 && !beforeUndo;

    public void Undo()
    {
        if (CanUndo)
        {
            SetPinned(toBePinned);
            beforeUndo = false;
        }
    }

    public void Redo()
    {
        if (CanRedo)
        {
            SetPinned(!toBePinned);
            beforeUndo = true;
        }
    }

    public void OnReset()
    {
        items.Clear();
    }

    private void SetPinned(bool pinned)
    {
        items.ForEachFolder((Folder f, IReadOnlyList<MailItem> i) =>
        {
            if (pinned)
                f.MailItems.Pin(i);
            else
                f.MailItems.Unpin(i);
        });
    }
}
