/*
 * Extracts searchable text from one attachment. It maps the extension to a uniform type and tries
 * readers in a fixed order: PDFKit, NSAttributedString, a MIME parser, the vCard, iCalendar and
 * note readers, and last SearchKit through a temporary file. Each reader calls the stream factory
 * itself and disposes what it gets, so the factory must hand out a fresh readable stream on every
 * call. Listeners hear BeforeFilter before any work and Error on any exception. When no reader
 * yields text, the file name is returned instead.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Runtime.InteropServices;
using System.Text;
using CoreFoundation;
using Foundation;
using RenriVel.HtmlConversion;
using RenriVel.Logging;
using RenriVel.Mail;
using RenriVel.VObject;
using RenriVel.VObject.Properties;
using PdfKit;
using UniformTypeIdentifiers;

namespace RenriVel.Storage.AttachmentIndexer;

public class ItemIndexer : IItemIndexer
{
    /// <summary>
    /// Empty attribute set shared by every NSAttributedString.Create call; it names no document
    /// type.
    /// </summary>
    private static readonly NSAttributedStringDocumentAttributes defaultOptions = new();

    /// <summary>
    /// Native entry point that takes an NSUrl handle and returns a handle that
    /// ExtractTermsWithSearchKit reads as a CFArray of CFStrings.
    /// </summary>
    [DllImport("MacLib")]
    private static extern nint extractTermsFromUrl(nint url);

    public event EventHandler<BeforeFilterEventArgs>?  BeforeFilter;

    public event EventHandler<FilterErrorEventArgs>? Error;

    public string? ExtractText(string extension, Func<Stream> s, IndexingItem indexingItem)
    {
        Trace.WriteLineIf(TraceSwitches.InprocIndexerTrace.TraceInfo, "Extracting text from attachment '" + indexingItem.FileName + "'");

        try
        {
            // This is raised inside the try, so an exception from a BeforeFilter handler is
            // reported through Error and the file name is returned.
            OnBeforeFilter(indexingItem);

            using NSAutoreleasePool _ = new NSAutoreleasePool();

            // Leading dots are trimmed and the case folded, so ".PDF" and "pdf" both become "pdf".
            var normalizedExtension = extension.TrimStart('.').ToLowerInvariant();
            var utType = UTType.CreateFromExtension(normalizedExtension);

            // This is the only path that returns null instead of the file name.
            if (utType == null)
                return null;

            // The branches are not exclusive. A type can match several, and a null from one reader
            // falls through to the checks after it; for example, a PDF whose PdfKit text is null
            // moves on to the next matching check.
            if (utType.ConformsTo(UTTypes.Pdf))
            {
                var text0 = ExtractTextFromPdf(s);
                if (text0 != null)
                    return text0;
            }

            if (utType.IsSupportedByNSAttributedString() || normalizedExtension.IsPlainTextExtension())
            {
                var text1 = ExtractTextWithAttributedString(s);
                if (text1 != null)
                    return text1;
            }

            if (utType.ConformsTo(UTTypes.EmailMessage))
            {
                var text2 = ExtractTextFromEml(s);
                if (text2 != null)
                    return text2;
            }

            if (utType.ConformsTo(UTTypes.VCard))
            {
                var text3 = ExtractTextFromVcf(s);
                if (text3 != null)
                    return text3;
            }

            if (utType.ConformsTo(UTTypes.CalendarEvent))
            {
                var text4 = ExtractTextFromIcs(s);
                if (text4 != null)
                    return text4;
            }

            // No system type is checked for notes; only the normalized extension, so ".NOTE" also
            // matches.
            if (normalizedExtension == "note")
            {
                var text5 = ExtractTextFromNote(s);
                if (text5 != null)
                    return text5;
            }

            // SearchKit runs last, for types the readers above did not match or that yielded
            // nothing.
            if (CanBeSupportedBySearchKit(utType, extension))
            {
                var text6 = ExtractTextWithSearchKit(utType, extension, s, indexingItem);
                if (text6 != null)
                    return text6;
            }
        }
        catch (Exception e)
        {
            // Error handlers run before the trace line. The exception is then swallowed, and the
            // file name is still returned below.
            OnError(indexingItem, e);
            Trace.WriteLineIf(TraceSwitches.InprocIndexerTrace.TraceError, $"Failed extracting text from attachment '{indexingItem.FileName}': {e}");
        }

        // Reached when every applicable reader returned null or one of them threw; the file name
        // becomes the indexed text.
        return indexingItem.FileName;
    }

    private void OnBeforeFilter(IndexingItem item)
    {
        BeforeFilter?.Invoke(this, new BeforeFilterEventArgs(item));
    }

    private void OnError(IndexingItem item, Exception error)
    {
        Error?.Invoke(this, new FilterErrorEventArgs(item, error));
    }

    private string? ExtractTextFromPdf(Func<Stream> s)
    {
        static string? Extract(Stream stream)
        {
            using NSData nsData = NSData.FromStream(stream);
            // An empty stream yields null without building a PdfDocument.
            if (nsData is null || nsData.Length == 0)
                return null;

            using var pdfDocument = new PdfDocument(nsData);
            return pdfDocument?.Text;
        }

        using var stream1 = s();
        return Extract(stream1);
    }

    private string? ExtractTextWithAttributedString(Func<Stream> s)
    {
        static string? Extract(Stream stream)
        {
            using NSData nsData = NSData.FromStream(stream);
            // The out values are discarded; only the plain string of the attributed text is
            // returned.
            using var attrString = NSAttributedString.Create(nsData, defaultOptions, out _, out _);
            return attrString?.Value;
        }

        using var stream1 = s();
        return Extract(stream1);
    }

    private string? ExtractTextFromEml(Func<Stream> s)
    {
        // Plain text is preferred over HTML within a body, but ReadContent walks bodies first.
        string[] preferredTypes = ["text/plain", "text/html"];

        static string? Extract(Stream stream, string[] preferredTypes)
        {
            var mimeStructure = new MailParser(stream).MimeStructure;

            string? content = mimeStructure.ReadContent(preferredTypes, out string? mediaType);

            if (mediaType is not null && content is not null)
            {
                // HTML bodies are flattened to plain text before indexing.
                if (mediaType.EndsWith("html", StringComparison.OrdinalIgnoreCase))
                {
                    return HtmlConversion.HtmlConversion.MakePlainText(content, true);
                }
                if (mediaType.EndsWith("plain", StringComparison.OrdinalIgnoreCase))
                {
                    return content;
                }
            }

            return null;
        }

        using var stream1 = s();
        return Extract(stream1, preferredTypes);
    }

    private string? ExtractTextFromVcf(Func<Stream> s)
    {
        static string? Extract(Stream stream)
        {
            var result = new StringBuilder();
            // One Card is reused for every LoadCard call, and the separator lives outside the
            // loop. Values from all cards in the file therefore end up in one comma-separated
            // string, e.g. "Ann, Lee, Bob".
            var card = new Card();
            using (var reader = new CardReader(stream))
            {
                string separator = "";

                while (!reader.EndOfStream)
                {
                    reader.LoadCard(card);

                    card.IterateTextValues((text, property, parameter, parent) =>
                    {
                        result.Append(separator).Append(text);
                        separator = ", ";
                    });
                }
            }

            // A file with no text values yields null, so ExtractText goes on to its next check.
            return result.Length == 0 ? null : result.ToString();
        }

        using var stream1 = s();
        return Extract(stream1);
    }

    private string? ExtractTextFromIcs(Func<Stream> s)
    {
        static string? Extract(Stream stream)
        {
            var result = new StringBuilder();

            // Text values from the whole calendar tree, nested components included, are joined
            // with ", ".
            var calendar = new Calendar(new StreamReader(stream));

            string separator = "";

            calendar.IterateTextValues((text, property, parameter, parent) =>
            {
                result.Append(separator).Append(text);
                separator = ", ";
            });

            return result.Length == 0 ? null : result.ToString();
        }

        using var stream1 = s();
        return Extract(stream1);
    }

    private string? ExtractTextFromNote(Func<Stream> s)
    {
        static string? Extract(Stream stream)
        {
            var result = new StringBuilder();
            using (var reader = new NoteReader(new StreamReader(stream)))
            {
                while (!reader.EndOfStream)
                {
                    try
                    {
                        var note = new RenriVel.VObject.Note();
                        reader.LoadNote(note);

                        string separator = "";

                        note.IterateTextValues((text, property, parameter, parent) =>
                        {
                            result.Append(separator).Append(text);
                            separator = ", ";
                        });
                    }
                    catch (FormatException exception)
                    {
                        // A FormatException in one note is logged and reader.Recover is called.
                        // The loop then tests EndOfStream again, keeping the text already
                        // collected.
                        Trace.WriteLineIf(TraceSwitches.InprocIndexerTrace.TraceError,
                            $"Failed extracting text from note attachment: {exception}");
                        reader.Recover();
                    }
                }
            }

            return result.Length == 0 ? null : result.ToString();
        }

        using var stream1 = s();
        return Extract(stream1);
    }

    private bool CanBeSupportedBySearchKit(UTType type, string extension)
    {
        if (extension.IsUnsupportedExtension())
            return false;

        // Audio, video, database, archive and disk image types are never handed to SearchKit.
        if (type.ConformsTo(UTTypes.Audio) ||
            type.ConformsTo(UTTypes.Video) ||
            type.ConformsTo(UTTypes.Database) ||
            type.ConformsTo(UTTypes.Archive) ||
            type.ConformsTo(UTTypes.DiskImage))
        {
            return false;
        }

        // Identifiers starting with "dyn." are the dynamic types the system makes for extensions
        // it does not recognise, so those files are skipped.
        if (type.Identifier.StartsWith("dyn.", StringComparison.InvariantCultureIgnoreCase))
            return false;

        return true;
    }

    private string? ExtractTextWithSearchKit(
        UTType type,
        string extension,
        Func<Stream> s,
        IndexingItem indexingItem)
    {
        var normalizedExtension = extension.TrimStart('.');

        // SearchKit requires a readable URL, but attachment descriptors are represented
        // as streams. A random temp name avoids collisions during concurrent indexing.
        string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()) + "." +
            normalizedExtension;
        // The finally deletes the temporary file whether SearchKit finds terms, finds none or
        // throws.
        try
        {
            {
                using Stream stream = s();
                // The inner block disposes the source stream before SearchKit opens the file.
                MaterializeWithMemoryMappedFile(stream, path);
            }

            var url = new NSUrl(path, false);
            var terms = ExtractTermsWithSearchKit(url);
            if (terms.Length == 0)
            {
                // Zero terms are only logged to the console. The method then returns null, so
                // ExtractText falls back to the file name.
                Console.WriteLine(
                    $"No terms extracted with SearchKit for attachment '{indexingItem.FileName}', extension: {extension}, type: {type.Identifier}");
            }

            // Terms are joined with single spaces, e.g. ["alpha", "beta"] becomes "alpha beta".
            return terms.Length == 0 ? null : string.Join(" ", terms);
        }
        finally
        {
            File.Delete(path);
        }
    }

    private static void MaterializeWithMemoryMappedFile(Stream source, string path)
    {
        // A non-seekable stream has no known length, so it is copied straight to the file in 64 KB
        // blocks without a mapping.
        if (!source.CanSeek)
        {
            using var fileOutput = new FileStream(
                path, FileMode.Create, FileAccess.Write, FileShare.Read);
            source.CopyTo(fileOutput, 64 * 1024);
            return;
        }

        // Honor the current position so a provider can return a pre-positioned stream
        // without exposing bytes that preceded the attachment data.
        long length = Math.Max(0, source.Length - source.Position);
        // For Length 1000 at Position 200 the file gets 800 bytes; Math.Max turns a position past
        // the end into 0.
        using var output = new FileStream(
            path, FileMode.Create, FileAccess.ReadWrite, FileShare.Read);
        // The file is sized before mapping because a mapped view cannot reach past the file's
        // length.
        output.SetLength(length);
        // An empty file returns here, since a zero-length file cannot be mapped.
        if (length == 0)
            return;

        // The mapping allows the filesystem to page the temp file on demand instead of
        // holding the entire attachment in one heap allocation.
        using var mappedFile = MemoryMappedFile.CreateFromFile(
            output, null, length, MemoryMappedFileAccess.ReadWrite,
            HandleInheritability.None, false);
        using var accessor = mappedFile.CreateViewAccessor(0, length,
            MemoryMappedFileAccess.Write);

        // Keep each copy chunk bounded so memory use remains constant for large files.
        byte[] chunk = new byte[65536];
        long offset = 0;
        while (true)
        {
            int read = source.Read(chunk, 0, chunk.Length);
            if (read <= 0)
                break;

            // Each block is written at the running offset, so the file holds the bytes in the
            // order they were read.
            accessor.WriteArray(offset, chunk, 0, read);
            // offset ends as the count of bytes actually read; if 800 were expected but 500 read,
            // the file is cut to 500 below.
            offset += read;
        }

        // If the provider overstated its length, shrink the file to bytes actually read.
        if (offset < length)
            output.SetLength(offset);
    }

    private string[] ExtractTermsWithSearchKit(NSUrl url)
    {
        // A null element becomes an empty string, and a null array becomes an empty array, so the
        // result is never null.
        return CFArray.ArrayFromHandleFunc(
            extractTermsFromUrl(url.Handle), h => CFString.FromHandle(h) ?? string.Empty) ?? Array.Empty<string>();
    }

}
