using UniformTypeIdentifiers;

namespace RenriVel.Storage.AttachmentIndexer;

internal static class UTTypeExtensions
{
    /// <summary>
    /// The document types NSAttributedString reads text from: plain text, RTF, HTML and the
    /// Word/OpenDocument text formats.
    /// </summary>
    private static readonly string[] attributedStringTypes =
    {
        "public.plain-text", "public.rtf", "com.apple.rtfd", "public.html", "com.apple.webarchive",
        "com.microsoft.word.doc", "org.openxmlformats.wordprocessingml.document", "org.oasis-open.opendocument.text"
    };

    public static bool IsSupportedByNSAttributedString(this UTType type)
    {
        foreach (var identifier in attributedStringTypes)
        {
            var candidate = UTType.CreateFromIdentifier(identifier);
            if (candidate != null && type.ConformsTo(candidate))
                return true;
        }

        return false;
    }
}
