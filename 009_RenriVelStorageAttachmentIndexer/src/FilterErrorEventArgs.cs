/*
 * Pairs the attachment being filtered with the exception that stopped its text extraction.
 */
using System;

namespace RenriVel.Storage.AttachmentIndexer;

public class FilterErrorEventArgs : EventArgs
{
    public IndexingItem Item { get; }
    public Exception Exception { get; }

    public FilterErrorEventArgs(IndexingItem item, Exception exception)
    {
        Item = item;
        Exception = exception;
    }
}
