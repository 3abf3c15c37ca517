/*
 * Serves a message part's header or content either from storage or through a server download, and
 * wraps encoded content in a decoding stream when the caller asks for decoded bytes. GetItemStream
 * fills a DownloadRequest, keyed by folder, uid and section, starts it and hands back its stream.
 * Prefetching walks each message's part tree and drains every part not yet stored, then records
 * the message's download state. StoreMimePart writes a parsed part tree to the repository under
 * IMAP section numbers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using RenriVel.Mail;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Protocols.Common;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Synchronization;
using RenriVel.Streams;

namespace RenriVel.Protocols.Imap;

internal partial class ImapMailSynchronizer
{
    /// <summary>
    /// A stream over a part (its content, or its header) fetched from the server. A part of a
    /// multipart/signed message is fetched as the whole message, since a signature check needs the
    /// exact original bytes; only the top-level header is fetched by itself.
    /// </summary>
    private Stream GetItemStream(Folder folder, IMailRepositoryItem item, IStoredMimePart basePart, string partName, bool header)
    {
        // A message with no server uid is local only and has no server copy to fetch.
        if (!item.TryGetUid(out uint uid))
            throw new NotDownloadedException();

        // Only the top-level header of a signed message is fetched alone: partName "TEXT" with
        // header stays false, while content or part "1.2" sets it true.
        bool wholeMessage = item.Structure.ContentType.MediaType.Equals("multipart/signed", StringComparison.OrdinalIgnoreCase) &&
            (partName != "TEXT" || !header);

        var request = new DownloadRequest
        {
            owner = this,
            folder = folder,
            info = GetFolderInfo(folder),
            item = item,
            uid = uid,
            basePart = basePart,
            partName = partName,
            partDisplayName = partName,
            header = header,
            useWaitStream = wholeMessage,
            downloadBasePart = wholeMessage ? item.Structure : (IMimePart)basePart,
            advParams = ImapAccount.AdvancedParameters,
        };

        if (wholeMessage)
        {
            // The empty section stands for the whole message; the wait stream reads the stored
            // part back once the command completes.
            request.downloadPartName = "";
        }
        else
        {
            request.downloadPartName = partName;
            // For content whose header is not stored yet, the header is fetched along with it
            // under the MIME part name.
            if (header)
                request.downloadPartName = request.GetMimePartName();
            else if (!basePart.IsHeaderDownloaded)
                request.headerDownloadPartName = request.GetMimePartName();
        }

        // The ":H" suffix keeps a part's header and its content on different keys, for example
        // (oid, 42, "1.2:H") against (oid, 42, "1.2").
        request.commandId = (folder.Oid, uid, request.downloadPartName + (header ? ":H" : ""));

        // StartDownload still runs after FailOffline, and the request's stream is returned either
        // way.
        if (!ImapAccount.GetOnlineState(out _))
            request.FailOffline();

        request.StartDownload();
        return request.stream!;
    }

    public Stream GetItemHeader(Folder folder, IMailRepositoryItem item, IStoredMimePart basePart, string partName)
    {
        if (!basePart.IsHeaderDownloaded)
            return GetItemStream(folder, item, basePart, partName, true);

        return ((IMimePart)basePart).HeaderStream;
    }

    public Stream GetItemContent(Folder folder, IMailRepositoryItem item, IStoredMimePart basePart, string partName, bool encoded)
    {
        var part = (IMimePart)basePart;

        // A multipart container outside a signed message has no bytes of its own to fetch, so an
        // empty stream stands in for it.
        if (part.ContentType.Type.Equals("multipart", StringComparison.OrdinalIgnoreCase) &&
            !item.Structure.ContentType.MediaType.Equals("multipart/signed", StringComparison.OrdinalIgnoreCase))
        {
            return new ScatteredMemoryStream();
        }

        if (!basePart.IsContentDownloaded)
        {
            Stream stream = GetItemStream(folder, item, basePart, partName, false);
            // Base64 and quoted-printable are decoded on the fly; any other encoding is returned
            // as fetched.
            if (!encoded)
            {
                if (part.ContentTransferEncoding == ContentTransferEncoding.Base64)
                    return new Base64DecodeStream(stream);
                if (part.ContentTransferEncoding == ContentTransferEncoding.QuotedPrintable)
                    return new QuotedPrintableStream(stream);
            }

            return stream;
        }

        // Stored content is served from the repository, encoded or decoded as asked.
        if (encoded)
            return part.EncodedStream;

        return part.ContentStream;
    }

    protected override bool SupportsPrefetch => true;

    /// <summary>
    /// Downloads the messages' parts not held yet (each read through <see cref="GetItemContent"/>, which fetches and
    /// stores it), then records how far each message is downloaded.
    /// </summary>
    protected override void PrefetchItems(IPrefetchProgress progress, Folder folder, IEnumerable<IMailRepositoryItem> items, PrefetchType prefetchType, bool required, CancellationToken cancellationToken)
    {
        foreach (var item in items)
        {
            // Cancellation is checked before each message, so the messages already handled keep
            // their recorded state.
            cancellationToken.ThrowIfCancellationRequested();
            PrefetchPart(folder, item, item.Structure, "TEXT");
            item.DownloadState = item.Structure.GetDownloadState();
            // With no repository, the new state is set on the item but not saved.
            MailRepository?.Modify(null, new[] { item }, new[] { "downloadState" });
            progress.Report();
        }
    }

    private void PrefetchPart(Folder folder, IMailRepositoryItem item, IMimePart part, string partName)
    {
        if (part.ContentType.Type.Equals("multipart", StringComparison.OrdinalIgnoreCase))
        {
            // Section numbers follow IMAP: the root "TEXT" numbers its children "1", "2", and
            // child "2" numbers its own "2.1", "2.2".
            var prefix = partName.Equals("TEXT") ? "" : partName + ".";
            // The pre-increment numbers the first subpart 1, not 0.
            int i = 0;
            foreach (IMimePart subpart in part.Subparts)
                PrefetchPart(folder, item, subpart, prefix + ++i);
        }
        else if (part is IStoredMimePart { IsContentDownloaded: false } stored)
        {
            // Asking for encoded bytes skips decoding, since the data is only drained to trigger
            // the download.
            using var stream = GetItemContent(folder, item, stored, partName, true);
            stream.CopyTo(Stream.Null);
        }
    }

    /// <summary>Stores a parsed part with its header and, for a multipart, each subpart under its part number.</summary>
    private static void StoreMimePart(IMailRepository repository, IMailRepositoryItem item, IMimePart mimePart,
                                      string partName)
    {
        try
        {
            repository.SetPartHeader(item, partName, mimePart.HeaderStream);
            if (mimePart.ContentType.Type.Equals("multipart", StringComparison.OrdinalIgnoreCase))
            {
                // The multipart's own content is stored first, then each subpart under its section
                // number.
                repository.SetPartContent(item, partName, mimePart.ContentStream, true);
                var prefix = partName.Equals("TEXT") ? "" : partName + ".";
                int i = 0;
                foreach (IMimePart subpart in mimePart.Subparts)
                    StoreMimePart(repository, item, subpart, prefix + ++i);
                // A multipart without subparts still gets an empty first section stored.
                if (mimePart.Subparts.Count == 0)
                    repository.SetPartContent(item, prefix + "1", new ScatteredMemoryStream(), true);
            }
            else
                repository.SetPartContent(item, partName, mimePart.EncodedStream, true);
        }
        catch (ArgumentException)
        {
            // Storage writing error.
        }
    }
}
