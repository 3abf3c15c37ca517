/*
 * Reads and writes IMAP identifiers (UIDs and MODSEQs) on mail items, repository items and
 * folders. It also turns raw values from parsed IMAP responses into literals or strings. UIDs and
 * MODSEQs are held as nullable values. The Try methods tell an absent value apart from a present
 * one, the Get methods throw or fall back to 0, and UIDs are narrowed to uint. AsImapString
 * disposes literal and memory-owner inputs after reading them, so the caller must not use those
 * objects again.
 */
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Data;
using RenriVel.Storage.Mail.Data;
using System;
using System.Buffers;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;
using RenriVel.Imap.Base;
using RenriVel.Storage.Application;

namespace RenriVel.Protocols.Imap;

public static class ItemExtensions
{
    // post condition: item has a valid (nonzero) unique id
    public static uint GetUidOrThrow(this MailItem item) {
        // A missing UniqueId throws instead of becoming 0.
        return (uint) (item.DataObject.UniqueId ?? throw new InvalidOperationException("Item has no valid UID"));
    }

    // post condition: if methods returns true, item has a valid (nonzero) unique id
    public static bool TryGetUid(this MailItem item, out uint uid) {
        // Casting to long? and matching {} succeeds only for a non-null value, which is then
        // narrowed to uint.
        if ((long?) item.DataObject.UniqueId is {} value) {
            uid = (uint) value;
            return true;
        }

        uid = 0;
        return false;
    }

    // post condition: if methods returns true, item has a valid (nonzero) unique id
    public static bool TryGetUid(this IMailRepositoryItem item, out uint uid) {
        if ((long?) item.UniqueId is {} value) {
            uid = (uint) value;
            return true;
        }

        uid = 0;
        return false;
    }

    internal static void SetUniqueId(this MailItem item, in uint uid) {
        item.DataObject.UniqueId = uid;
    }

    internal static void SetUniqueId(this IMailRepositoryItem item, in uint uid) {
        item.UniqueId = uid;
    }

    // post condition: if methods returns true, item has a valid (nonzero) modification sequence
    public static bool TryGetModSeq(this MailItem item, out long modseq) {
        if ((long?) item.DataObject.VersionId is {} value) {
            modseq = value;
            return true;
        }

        modseq = 0;
        return false;
    }

    // post condition: item has a valid (nonzero) modification sequence
    public static long GetModSeqOrThrow(this MailItem item) {
        return (long) (item.DataObject.VersionId ?? throw new InvalidOperationException("No MODSEQ found"));
    }

    /// <summary>
    /// A missing MODSEQ and a stored zero both come back as 0, so callers cannot tell them apart.
    /// </summary>
    public static long GetModSeqOrZero(this MailItem item) {
        return (long) (item.DataObject.VersionId ?? 0L);
    }

    // post condition: if methods returns true, item has a valid (nonzero) modification sequence
    public static bool TryGetModSeq(this IMailRepositoryItem item, out long modseq) {
        if ((long?) item.VersionId is {} value) {
            modseq = value;
            return true;
        }

        modseq = 0;
        return false;
    }

    /// <summary>
    /// Only fills an empty VersionId and keeps any MODSEQ already stored, unlike SetModSeq, which
    /// overwrites it.
    /// </summary>
    internal static void TrySetModSeq(this MailItem item, in long modseq) {
        var dataObject = item.DataObject;
        if (dataObject.VersionId is null) {
            dataObject.VersionId = modseq;
        }
    }

    internal static void SetModSeq(this MailItem item, in long modseq) {
        item.DataObject.VersionId = modseq;
    }

    internal static void SetModSeq(this IMailRepositoryItem item, in long modseq) {
        item.VersionId = modseq;
    }

    public static bool TryGetUniqueId(this Folder item, [NotNullWhen(true)] out string? uid) {
        // A whitespace-only id counts as absent, so " " returns false with uid null.
        if (!string.IsNullOrWhiteSpace((string?) ((ISynchronizableRepositoryItem) item.dataObject).UniqueId)) {
            uid = (string) ((ISynchronizableRepositoryItem) item.dataObject).UniqueId!;
            return true;
        }

        uid = null!;
        return false;
    }

    internal static IImapLiteral AsImapLiteralResponseParameter(
        this object value) {
        // An existing literal is matched first and returned unchanged. Null and "" share the empty
        // literal. Strings, byte arrays and memory owners are wrapped, and any other object is
        // wrapped through ToString, so 42 becomes a literal of "42".
        return value switch {
            IImapLiteral literal => literal,
            null or "" => DummyImapLiteral.Empty,
            string text => new DummyImapLiteral(text),
            byte[] bytes => new DummyImapLiteral(bytes),
            IMemoryOwner<byte> memoryOwner => new DummyImapLiteral(memoryOwner.Memory),
            _ => new DummyImapLiteral(value.ToString()!)
        };
    }

    /// <summary>
    /// With nilAsNull true, a null value returns null despite the string return type; with false it
    /// returns an empty string.
    /// </summary>
    internal static string AsImapString(this object? value, [DoesNotReturnIf(false)] bool nilAsNull = true) {
        switch (value) {
            case null:
                return nilAsNull ? null! : string.Empty;
            case string text:
                return text;
            // The literal is disposed once its text has been read.
            case IImapLiteral literal: {
                var literalText = literal.AsString();
                ((IDisposable) literal).Dispose();
                return literalText;
            }
            case IMemoryOwner<byte> memoryOwner: {
                var memoryText = Encoding.UTF8.GetString(memoryOwner.Memory.Span);
                // The memory owner is disposed after decoding, so its buffer must not be used
                // afterwards.
                memoryOwner.Dispose();
                return memoryText;
            }
            case byte[] bytes:
                return Encoding.UTF8.GetString(bytes);
            case Stream stream: {
                // The stream is read to its end as UTF-8, and disposing the StreamReader also
                // closes the stream.
                using var reader = new StreamReader(stream, Encoding.UTF8);
                return reader.ReadToEnd();
            }
            default:
                return value.ToString() ?? string.Empty;
        }
    }
}
