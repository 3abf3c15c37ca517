/*
 * Maps each FilteredFolderType of the indexed attachments view to an AttachmentMimeTypeQuery over
 * a fixed list of content types. GetQueryForFilteredFolderType picks the list for the requested
 * kind and wraps it in a new query on every call.
 */
using RenriVel.Storage.IndexedAttachment.Query;
using RenriVel.Storage.Query;

namespace RenriVel.UI.IndexedAttachments
{
    /// <summary>
    /// Operations of the indexed attachments view.
    /// </summary>
    public static partial class CommonOperations
    {
        /// <summary>
        /// The kinds of file the indexed attachments view can be filtered to.
        /// </summary>
        public enum FilteredFolderType
        {
            Images,
            Media,
            Documents,
            Archives
        }

        /// <summary>
        /// Several spellings of one format are listed, such as image/jpeg, image/jpg and
        /// image/pjpeg, so each spelling is part of the condition.
        /// </summary>
        private static readonly string[] ImageContentTypes =
        {
            "image/jpeg", "image/jpg", "image/pjpeg", "image/png", "image/gif", "image/bmp", "image/tiff", "image/webp",
            "image/svg+xml", "image/heic", "image/heif", "image/x-icon", "image/vnd.microsoft.icon"
        };

        private static readonly string[] MediaContentTypes =
        {
            "audio/mpeg", "audio/mp3", "audio/mp4", "audio/aac", "audio/wav", "audio/x-wav", "audio/ogg", "audio/flac",
            "audio/x-ms-wma", "audio/webm", "video/mp4", "video/mpeg", "video/quicktime", "video/x-msvideo",
            "video/x-ms-wmv", "video/webm", "video/ogg", "video/x-matroska", "video/3gpp"
        };

        /// <summary>
        /// Plain text and CSV count as documents here, alongside the office and PDF formats.
        /// </summary>
        private static readonly string[] DocumentContentTypes =
        {
            "application/pdf", "application/msword", "application/vnd.openxmlformats-officedocument.wordprocessingml.document",
            "application/vnd.ms-excel", "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet",
            "application/vnd.ms-powerpoint", "application/vnd.openxmlformats-officedocument.presentationml.presentation",
            "application/vnd.oasis.opendocument.text", "application/vnd.oasis.opendocument.spreadsheet",
            "application/vnd.oasis.opendocument.presentation", "application/rtf", "text/rtf", "text/plain", "text/csv"
        };

        /// <summary>
        /// Archive types include both vendor and x- spellings, such as application/vnd.rar beside
        /// application/x-rar-compressed.
        /// </summary>
        private static readonly string[] ArchiveContentTypes =
        {
            "application/zip", "application/x-zip-compressed", "application/x-rar-compressed", "application/vnd.rar",
            "application/x-7z-compressed", "application/gzip", "application/x-gzip", "application/x-tar",
            "application/x-bzip2", "application/x-compressed"
        };

        /// <summary>
        /// The condition that keeps the indexed attachments of the given kind (by their content type).
        /// </summary>
        public static QueryCondition GetQueryForFilteredFolderType(FilteredFolderType type)
        {
            switch (type)
            {
                case FilteredFolderType.Images:
                    return new AttachmentMimeTypeQuery(ImageContentTypes);
                case FilteredFolderType.Media:
                    return new AttachmentMimeTypeQuery(MediaContentTypes);
                case FilteredFolderType.Documents:
                    return new AttachmentMimeTypeQuery(DocumentContentTypes);
                // The default case covers Archives and any value outside the four named ones, such
                // as (FilteredFolderType)7, so the method never returns null.
                default:
                    return new AttachmentMimeTypeQuery(ArchiveContentTypes);
            }
        }
    }
}
