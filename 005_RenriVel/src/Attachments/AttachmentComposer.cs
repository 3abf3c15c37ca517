/*
 * Holds one attachment's metadata and content, either buffered in memory when it is built or, for
 * a string source, read on demand from a local file path. Size and ContentStream check the buffer
 * first and fall back to the file for Local attachments. Both Save overloads read through
 * ContentStream.
 */
using System;
using System.IO;
using RenriVel.Resources;
using RenriVel.Streams;

namespace RenriVel.Attachments
{
    public class AttachmentComposer : IAttachment
    {
        private readonly AttachmentType attachmentType;

        private readonly string sourceFilename;
        private readonly long size;        // >= 0;
        /// <summary>
        /// Set only by the stream and copy constructors; whether it is null, not the attachment
        /// type, decides if Size and ContentStream use memory.
        /// </summary>
        private readonly byte[] bytes;

        private readonly string referenceUri;
        private readonly IAttachmentsItem parentItem;
        /// <summary>
        /// Stores the source without touching it, so a missing local file only shows up later, as
        /// an IOException from Size or ContentStream.
        /// </summary>
        public AttachmentComposer(AttachmentType attachmentType, string filename, string description, string source, IAttachmentsItem parentItem)
        {
            this.attachmentType = attachmentType;
            Filename = filename;
            Description = description;
            if (attachmentType == AttachmentType.Local)
            {
                sourceFilename = source;
            }
            else
            {
                referenceUri = source;
            }

            this.parentItem = parentItem;
        }
        /// <summary>
        /// Reads contentStream into memory at once, so later reads don't depend on it; no path or
        /// URI is kept, even for a Reference type.
        /// </summary>
        public AttachmentComposer(AttachmentType attachmentType, string filename, string description, Stream contentStream, IAttachmentsItem parentItem)
        {
            this.attachmentType = attachmentType;
            Filename = filename;
            Description = description;
            ScatteredMemoryStream stream = new ScatteredMemoryStream();
            StreamHelper.CopyStream(contentStream, stream);
            bytes = stream.ToArray();
            size = bytes.Length;
            this.parentItem = parentItem;
        }
        /// <summary>
        /// Snapshots another attachment's content into memory and keeps its reference URI, but not
        /// its file path.
        /// </summary>
        public AttachmentComposer(IAttachment attachment)
        {
            attachmentType = attachment.AttachmentType;
            Filename = attachment.Filename;
            Description = attachment.Description;
            referenceUri = attachment.ReferenceUri;
            ScatteredMemoryStream stream = new ScatteredMemoryStream();
            StreamHelper.CopyStream(attachment.ContentStream, stream);
            bytes = stream.ToArray();
            size = bytes.Length;
            parentItem = attachment.ParentItem;
        }

        public AttachmentType AttachmentType
        {
            get { return attachmentType; }
        }

        public string Filename { get; private set; }

        /// <summary>
        /// Example: a Local attachment built from a path reads the file length on every call, a
        /// Reference one built from a URI reports 0, and one built from a 10-byte stream reports
        /// 10.
        /// </summary>
        public long Size
        {
            get
            {
                if (bytes != null)
                {
                    return size;
                }

                try
                {
                    switch (AttachmentType)
                    {
                        case AttachmentType.Local:
                            return new FileInfo(sourceFilename).Length;

                        default:
                            return 0;
                    }
                }
                catch (SystemException ex)
                {
                    // Exceptions not derived from SystemException pass through unwrapped.
                    throw new IOException(string.Format(Attachments_base.CannotGetAttachmentSize, ex.Message));
                }
            }
        }

        public string Description { get; private set; }

        /// <summary>
        /// Each get opens a new stream that the caller must dispose; a Reference attachment without
        /// a buffer yields an empty stream.
        /// </summary>
        public Stream ContentStream
        {
            get
            {
                if (bytes != null)
                {
                    return new ScatteredMemoryStream(bytes);
                }

                try
                {
                    switch (AttachmentType)
                    {
                        case AttachmentType.Local:
                            // FileShare.ReadWrite allows reading while other handles have the file
                            // open for writing.
                            return new FileStream(sourceFilename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

                        default:
                            return new ScatteredMemoryStream();
                    }
                }
                catch (SystemException ex)
                {
                    throw new IOException(string.Format(Attachments_base.CannotLoadAttachment, ex.Message));
                }
            }
        }

        public string ReferenceUri
        {
            get { return referenceUri; }
        }

        public IAttachmentsItem ParentItem
        {
            get { return parentItem; }
        }

        public void Save(string fileName)
        {
            if (fileName == null)
            {
                throw new ArgumentNullException("fileName");
            }
            
            // File.Create overwrites an existing file, so a failed copy can leave a partial file
            // behind.
            using (Stream stream = File.Create(fileName))
            {
                Save(stream);
            }
        }

        /// <summary>
        /// Disposes only the content stream; outputStream stays open for the caller.
        /// </summary>
        public void Save(Stream outputStream)
        {
            using (Stream stream = ContentStream)
            {
                StreamHelper.CopyStream(stream, outputStream);
            }
        }
    }
}
