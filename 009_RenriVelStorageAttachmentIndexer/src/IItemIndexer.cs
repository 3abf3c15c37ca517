using System;
using System.IO;

namespace RenriVel.Storage.AttachmentIndexer;

public interface IItemIndexer
{
    /// <summary>
    /// Extracts text from the stream of the attachment.
    /// </summary>
    /// <param name="extension">Filename extension of the attachment.</param>
    /// <param name="s">Method that returns readable stream of the attachment.</param>
    /// <param name="indexingItem">Provides persistent details of the attachment.</param>
    string? ExtractText(string extension, Func<Stream> s, IndexingItem indexingItem);

    event EventHandler<BeforeFilterEventArgs>? BeforeFilter;
    event EventHandler<FilterErrorEventArgs>? Error;
}
