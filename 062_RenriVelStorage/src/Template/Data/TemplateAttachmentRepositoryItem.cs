/*
 * Attachment record that keeps its own stream for the content. A shared input stream is asked for
 * a new stream, any other stream is copied into memory, and null leaves the field unset. Content
 * and Copy both draw on that field.
 */
using System;
using System.IO;
using RenriVel.Storage.Data;
using RenriVel.Streams;

namespace RenriVel.Storage.Template.Data
{
	public class TemplateAttachmentRepositoryItem : RepositoryItem, ITemplateAttachmentRepositoryItem
	{
		protected Stream content;

		public TemplateAttachmentRepositoryItem(ulong oid, string fileName, long size, Stream content, string contentId, string contentType) : base(oid)
		{
			ContentId = contentId;
			ContentType = contentType;
			FileName = fileName;
			Size = size;

			if (content is ISharedInputStream sharedStream)
			{
				this.content = sharedStream.CreateNewStream();
			}
			else if (content is not null)
			{
				// Size is narrowed to int for the new memory stream. The source is copied in 64
				// KiB chunks, and the copy is rewound so reads start at offset 0.
				this.content = new ScatteredMemoryStream((int)size);

				content.CopyTo(this.content, 65536);
				this.content.Position = 0;
			}
		}

		public TemplateAttachmentRepositoryItem(string fileName, long size, Stream content, string contentId, string contentType) : this(0, fileName, size, content, contentId, contentType)
		{
		}

		public string FileName { get; private set; }
		public string ContentId { get; private set; }
		public string ContentType { get; private set; }

		public long Size { get; private set; }

		public virtual Stream Content
		{
			get
			{
				// A held stream that is not an ISharedInputStream, or no stream at all, gives
				// Stream.Null.
				if (content is ISharedInputStream sharedStream)
					return sharedStream.CreateNewStream();

				return Stream.Null;
			}
		}

		/// <summary>
		/// The copy gets oid 0 and the stream returned by Content, which its constructor takes in
		/// again by the same rules.
		/// </summary>
		public override IRepositoryItem Copy()
			=> new TemplateAttachmentRepositoryItem(0, FileName, Size, Content, ContentId, ContentType);
	}
}
