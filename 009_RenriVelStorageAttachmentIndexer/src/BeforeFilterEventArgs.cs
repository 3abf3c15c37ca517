/*
 * Carries the attachment about to be filtered to BeforeFilter event handlers.
 */
using System;

namespace RenriVel.Storage.AttachmentIndexer;

public class BeforeFilterEventArgs : EventArgs
{
    public IndexingItem Item { get; }

    public BeforeFilterEventArgs(IndexingItem item)
    {
        Item = item;
    }
}
