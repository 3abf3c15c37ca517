using RenriVel.Mail;
using System;
using System.IO;
using RenriVel.Utils;
using RenriVel.Mail.Streams;
using MailExceptions;

namespace RenriVel.Attachments
{
    /// <summary>Represents attchment.</summary>
    public class AttachmentComposer : IAttachment
    {
        private readonly AttachmentType attachmentType;
        private readonly string sourceFilename;
        private readonly long size;
        private readonly byte[] bytes;
        private readonly string referenceUri;
        private readonly IAttachmentsItem parentItem;

        /// <summary>Initializes new instance of <see cref="AttachmentComposer"/> class. Attachment is loaded from file.</summary>
        /// <param name="attachmentType">Gets attchment type.</param>
        /// <param name="filename">Gets file name.</param>
        /// <param name="description">Gets attchment description.</param>
        /// <param name="source">Source filename. If attachment type if EmbedInlineResource.</param>
        /// <param name="parentItem">Parent attachments item.</param>
        public AttachmentComposer(AttachmentType attachmentType, string filename, string description, string source, IAttachmentsItem parentItem)
        {
            this.attachmentType = attachmentType;
            this.Filename = filename;
            this.Description = description;
            // Only EmbedInlineResource reads content from the file named by source; for every
            // other type source is kept as a reference URI and no bytes are held.
            if (attachmentType == AttachmentType.EmbedInlineResource)
                this.sourceFilename = source;
            else
                this.referenceUri = source;

            this.parentItem = parentItem;
        }
        
        /// <summary>Initializes new instance of <see cref="AttachmentComposer"/> class. Attachment is loaded from stream.</summary>
        /// <param name="attachmentType">Gets attchment type.</param>
        /// <param name="filename">Gets file name.</param>
        /// <param name="description">Gets attchment description.</param>
        /// <param name="contentStream">Attachment content stream.</param>
        /// <param name="parentItem">Parent attachments item.</param>
        public AttachmentComposer(AttachmentType attachmentType, string filename, string description, Stream contentStream, IAttachmentsItem parentItem)
        {
            this.attachmentType = attachmentType;
            this.Filename = filename;
            this.Description = description;
            // The source stream is read fully now, so the caller may close it after construction;
            // its current position is where copying starts.
            ScatteredMemoryStream ms = new ScatteredMemoryStream();
            Utils.Utils.CopyStream(contentStream, ms);
            this.bytes = ms.ToArray();
            // Size is fixed at construction for stream-backed content, so later changes to the
            // source do not affect it.
            this.size = this.bytes.Length;
            this.parentItem = parentItem;
        }

        /// <summary>Initializes new instance of <see cref="AttachmentComposer"/> class.</summary>
        /// <param name="attachment">Source attachment.</param>
        public AttachmentComposer(IAttachment attachment)
        {
            this.attachmentType = attachment.AttachmentType;
            this.Filename = attachment.Filename;
            this.Description = attachment.Description;
            // The reference URI is copied alongside the content so a link attachment keeps both
            // when cloned.
            this.referenceUri = attachment.ReferenceUri;
            ScatteredMemoryStream ms = new ScatteredMemoryStream();
            // Reading ContentStream may open a file or throw, and the stream obtained here is not
            // disposed by this constructor.
            Utils.Utils.CopyStream(attachment.ContentStream, ms);
            this.bytes = ms.ToArray();
            this.size = this.bytes.Length;
            this.parentItem = attachment.ParentItem;
        }

        /// <summary>Gets attchment type.</summary>
        public AttachmentType AttachmentType
        {
            get { return this.attachmentType; }
        }

        /// <summary>Gets file name.</summary>
        public string Filename
        {
            get;
            set;
        }

        /// <summary>Gets attchment size.</summary>
        public long Size
        {
            get
            {
                // A non-null byte array marks in-memory content and takes precedence over any
                // source file name.
                if (this.bytes != null)
                    return this.size;

                try
                {
                    // The file length is read on every call, so the size follows the file if it
                    // changes; link-only attachments report 0.
                    return this.AttachmentType == RenriVel.AttachmentType.EmbedInlineResource ? new FileInfo(this.sourceFilename).Length : 0;
                }
                catch (SystemException ex)
                {
                    throw new OperationException(string.Format(RenriVel.Resources.Attachments_base.CannotGetAttachmentSize, ex.Message));
                }
            }
        }

        /// <summary>Gets attchment description.</summary>
        public string Description
        {
            get;
            set;
        }

        /// <summary>Gets attachment stream.</summary>
        public Stream ContentStream
        {
            get
            {
                if (this.bytes != null)
                    return new ScatteredMemoryStream(this.bytes);
                
                try
                {
                    // Each call returns a new stream the caller must dispose; FileShare.Read lets
                    // other readers open the same file meanwhile. Link-only attachments yield an
                    // empty stream.
                    return this.AttachmentType == RenriVel.AttachmentType.EmbedInlineResource ? (Stream)new FileStream(this.sourceFilename, FileMode.Open, FileAccess.Read, FileShare.Read) : new ScatteredMemoryStream();
                }
                catch (SystemException ex)
                {
                    throw new AttachmentOperationException(string.Format(RenriVel.Resources.Attachments_base.CannotLoadAttachment, ex.Message));
                }            
            }
        }

        /// <summary>Gets resource URI if attachment type is LinkResousceClient.</summary>
        public string ReferenceUri
        {
            get { return this.referenceUri; }
        }

        /// <summary>Gets parent item.</summary>
        public IAttachmentsItem ParentItem
        {
            get { return this.parentItem; }
        }

        /// <summary>Saves attachments data to file.</summary>
        /// <param name="fileName">Output file name.</param>                
        public void Save(string fileName)
        {
            if (fileName == null)
                throw new ArgumentNullException("fileName");

            // File.Create overwrites an existing file at this path.
            using (Stream stream = File.Create(fileName))
            {
                this.Save(stream);
            }
        }

        /// <summary>Saves attachments data to stream.</summary>
        /// <param name="outputStream">Output stream.</param>                
        public void Save(Stream outputStream)
        {
            // The content stream is disposed here, but outputStream stays open and positioned
            // after the written data.
            using (Stream s = this.ContentStream)
            {
                Utils.Utils.CopyStream(s, outputStream);
            }
        }
    }
}
