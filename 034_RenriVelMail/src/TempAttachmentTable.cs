/*
 * Associates attachments with temporary file data through a static ConditionalWeakTable, so an
 * entry never keeps its attachment alive and goes away once the attachment is collected.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace RenriVel.Mail;

public static class TempAttachmentTable
{
    private static ConditionalWeakTable<Attachment, TempAttachmentData> Attachments { get; } = new();

    /// <summary>
    /// Adding a second entry for the same attachment throws ArgumentException, so the old entry
    /// must be removed first.
    /// </summary>
    public static void Add(Attachment attachment, TempAttachmentData data) => Attachments.Add(attachment, data);

    public static bool TryGetValue(Attachment attachment, [NotNullWhen(true)] out TempAttachmentData data)
        => Attachments.TryGetValue(attachment, out data);

    public static bool Contains(Attachment attachment)
        => TryGetValue(attachment, out _);

    /// <summary>
    /// Returns null when the attachment has no entry.
    /// </summary>
    public static TempAttachmentData? Get(Attachment attachment)
    {
        if (TryGetValue(attachment, out TempAttachmentData data))
        {
            return data;
        }

        return null;
    }

    public static bool Remove(Attachment attachment) => Attachments.Remove(attachment);
}

public class TempAttachmentData(string tempFileName)
{
    public string TempFileName { get; } = tempFileName;
}
