using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using RenriVel.Mail;
using RenriVel.Storage;
using RenriVel.Streams;
using static RenriVel.Mail.MailComposer;

namespace RenriVel.Import.Version6.Storage
{
	/// <summary>
	/// Represents a mime part from a message that have been saved to a
	/// database. This implementation is used to be able to handle large
	/// mime parts without storing these in memory all the time.
	/// </summary>
	internal class DbMimePart : IStoredMimePart
	{
		private readonly DbMailRepository mailRepository;

		internal DbMimePart parent;
		internal ulong messageId;
		internal string partName;
		private readonly ContentType contentType;
		private readonly string contentId;
		private readonly string contentDescription;
		private readonly ContentTransferEncoding contentTransferEncoding;
		private readonly string contentMD5;
		private readonly string[] contentLanguage;
		private readonly string contentLocation;
		internal bool contentIsEncoded;
		internal ScatteredMemoryStream header;
		internal ScatteredMemoryStream content;
		private readonly long contentLength;
		private object synchronizationKey;
		private readonly ContentDisposition contentDisposition;
		private MailHeaderDictionary headers;
		private readonly bool isHeaderDownloaded;
		private readonly bool isContentDownloaded;
		internal List<IMimePart> subParts;

		/// <summary>
		/// Creates a new instance of the <see cref="DbMimePart"/>
		/// class with the specified parameters.
		/// </summary>
		public DbMimePart(DbMailRepository mailRepository, string partName, ContentType contentType,
			string contentId, string contentDescription, ContentTransferEncoding contentTransferEncoding,
			string contentMD5, ContentDisposition contentDisposition, string[] contentLanguage,
			string contentLocation, string synchronizationKey, ulong messageId, bool contentIsEncoded,
			long contentLength, bool isHeaderDownloaded, bool isContentDownloaded)
		{
			this.mailRepository = mailRepository;
			this.partName = partName;
			this.contentType = contentType;
			this.contentId = contentId;
			this.contentDescription = contentDescription;
			this.contentTransferEncoding = contentTransferEncoding;
			this.contentMD5 = contentMD5;
			this.contentDisposition = contentDisposition;
			this.contentLanguage = contentLanguage;
			this.contentLocation = contentLocation;
			this.synchronizationKey = synchronizationKey;
			this.messageId = messageId;
			this.contentIsEncoded = contentIsEncoded;
			this.contentLength = contentLength;
			this.isHeaderDownloaded = isHeaderDownloaded;
			this.isContentDownloaded = isContentDownloaded;
			this.subParts = new List<IMimePart>();
		}

		/// <summary>
		/// Creates a new instance of the <see cref="DbMimePart"/> class
		/// that is basically a copy of the specified mime part.
		/// </summary>
		private DbMimePart(DbMailRepository mailRepository, DbMimePart parent, IMimePart mimePart, string partName, bool contentIsEncoded)
		{
			this.mailRepository = mailRepository;
			this.parent = parent;
			// A null part name marks the root, which is named "TEXT"; children of the root are
			// then numbered "1", "2", and so on, not "TEXT.1".
			this.partName = partName ?? "TEXT";
			this.contentType = mimePart.ContentType;
			this.contentId = mimePart.ContentId;
			this.contentDescription = mimePart.ContentDescription;
			this.contentTransferEncoding = mimePart.ContentTransferEncoding;
			this.contentMD5 = mimePart.ContentMD5;
			this.contentDisposition = mimePart.ContentDisposition;
			// The language list is copied into a new array so later changes to the source part's
			// list do not show through ContentLanguage.
			this.contentLanguage = new List<string>(mimePart.ContentLanguage).ToArray();
			this.contentLocation = mimePart.ContentLocation;
			this.contentLength = mimePart.ContentLength;
			if (mimePart.HeaderStream != Stream.Null)
			{
				// A non-seekable header stream gets an initial capacity of zero; the copy still
				// reads the whole stream.
				this.header = new ScatteredMemoryStream(mimePart.HeaderStream.CanSeek ? (int)mimePart.HeaderStream.Length : 0);
				StreamHelper.CopyStream(mimePart.HeaderStream, this.header);
				this.isHeaderDownloaded = true;
			}
			IStoredMimePart storedMimePart = mimePart as IStoredMimePart;
			if (storedMimePart != null)
			{
				this.synchronizationKey = storedMimePart.SynchronizationKey;
			}

			// A signed multipart's signature covers its exact bytes, so it and all its children
			// keep the encoded form instead of decoded content.
			if (contentType.MediaType.Equals("multipart/signed", StringComparison.OrdinalIgnoreCase))
			{
				this.contentIsEncoded = true;
			}
			else
			{
				this.contentIsEncoded = contentIsEncoded;
			}
			if (contentType.Type.Equals("multipart", StringComparison.OrdinalIgnoreCase))
			{
				this.subParts = new List<IMimePart>(mimePart.Subparts.Count);
				int i = 1;
				foreach (IMimePart subPart in mimePart.Subparts)
				{
					// Children are numbered from 1 and nest with dots, so the second child of part
					// "2" is named "2.2"; FindPart relies on these names.
					this.subParts.Add(new DbMimePart(this.mailRepository, this, subPart, (string.IsNullOrEmpty(partName) ? "" : partName + ".") + i.ToString(CultureInfo.InvariantCulture), this.contentIsEncoded));
					i++;
				}
				// A multipart part may also carry its own content, such as a preamble, which is
				// copied when present.
				if (mimePart.ContentStream != Stream.Null)
				{
					this.content = new ScatteredMemoryStream(mimePart.ContentStream.CanSeek ? (int)mimePart.ContentStream.Length : 0);
					StreamHelper.CopyStream(mimePart.ContentStream, this.content);
					this.isContentDownloaded = true;
				}
			}
			else
			{
				this.subParts = new List<IMimePart>(0);
				Stream value;
				// Leaf parts store either encoded or decoded bytes; the flag decides which, and
				// the stream readers must use the same choice.
				if (this.contentIsEncoded)
				{
					value = mimePart.EncodedStream;
				}
				else
				{
					value = mimePart.ContentStream;
				}
				if (value != Stream.Null)
				{
					this.content = new ScatteredMemoryStream(value.CanSeek ? (int)value.Length : 0);
					StreamHelper.CopyStream(value, this.content);
					this.isContentDownloaded = true;
				}
			}
		}

		/// <summary>
		/// Creates a new instance of the <see cref="DbMimePart"/> class
		/// that is basically a copy of the specified mime part.
		/// </summary>
		public DbMimePart(DbMailRepository mailRepository, IMimePart mimePart)
			: this(mailRepository, null, mimePart, null, false)
		{
			// The chained constructor has already set this field; this assignment repeats it.
			this.mailRepository = mailRepository;
		}

		#region IStoredMimePart implementation
		/// <summary>
		/// Gets the description of the content in this mime part.
		/// </summary>
		public string ContentDescription
		{
			get
			{
				return this.contentDescription;
			}
		}

		/// <summary>
		/// Gets information about how the mime part should be
		/// presented to the user (or attached to the message when
		/// replying).
		/// </summary>
		public ContentDisposition ContentDisposition
		{
			get
			{
				return this.contentDisposition;
			}
		}

		/// <summary>
		/// Gets a unique identifier of the mime part.
		/// </summary>
		public string ContentId
		{
			get
			{
				return this.contentId;
			}
		}

		/// <summary>
		/// Gets a IList&lt;string&gt; with the language that the
		/// content in this mime part is.
		/// </summary>
		public IList<string> ContentLanguage
		{
			get
			{
				return new ReadOnlyCollection<string>(this.contentLanguage);
			}
		}

		/// <summary>
		/// Gets the location the mime part content.
		/// </summary>
		public string ContentLocation
		{
			get
			{
				return this.contentLocation;
			}
		}

		/// <summary>
		/// Gets the md5 sum of the content.
		/// </summary>
		public string ContentMD5
		{
			get
			{
				return this.contentMD5;
			}
		}

		/// <summary>
		/// Gets the transfer encoding of the mime part.
		/// </summary>
		public ContentTransferEncoding ContentTransferEncoding
		{
			get
			{
				return this.contentTransferEncoding;
			}
		}

		/// <summary>
		/// Gets the mime type of this mime part.
		/// </summary>
		public ContentType ContentType
		{
			get
			{
				// A missing content type is reported as text/plain, the usual MIME default.
				return this.contentType ?? new ContentType("text/plain");
			}
		}

		/// <summary>
		/// Gets a stream with the mime parts encoded data.
		/// </summary>
		public Stream EncodedStream
		{
			get
			{
				// Stored bytes are returned as-is only for encoded leaf parts; every other case
				// builds the encoded form from ContentStream.
				if (this.contentIsEncoded && !ContentType.MediaType.StartsWith("multipart/", StringComparison.InvariantCultureIgnoreCase))
				{
					// Stream is encoded so we can simply return it.

					if (!this.isContentDownloaded)
					{
						return Stream.Null;
					}
					// A message id of zero means the part is not backed by the database, so there
					// is nothing to load lazily.
					if (this.messageId != 0 && this.content == null)
					{
						this.mailRepository.LoadMimePartContent(this);
					}
					if (this.content != null)
					{
						// Each caller gets its own stream over the stored data, so readers do not
						// share a position.
						return new ScatteredMemoryStream(this.content.ToArray());
					}
					return Stream.Null;
				}
				if (this.contentTransferEncoding == ContentTransferEncoding.Base64)
				{
					return new Base64EncodeStream(this.ContentStream, Base64FormattingOptions.InsertLineBreaks);
				}
				if (this.contentTransferEncoding == ContentTransferEncoding.QuotedPrintable)
				{
					return new QuotedPrintableEncodeStream(this.ContentStream);
				}
				// Multipart parts with any other transfer encoding are rebuilt from their
				// subparts.
				if (this.ContentType.MediaType.StartsWith("multipart/", StringComparison.InvariantCultureIgnoreCase))
				{
					return MimePart.GetMultipartStream(this);
				}

				return this.ContentStream;
			}
		}

		/// <summary>
		/// Gets a stream with the mime parts decoded content.
		/// </summary>
		public Stream ContentStream
		{
			get
			{
				if (!this.isContentDownloaded)
				{
					return Stream.Null;
				}

				// Decoding goes through EncodedStream, which loads the stored bytes; for other
				// encodings the encoded bytes are already the content.
				if (this.contentIsEncoded && !this.contentType.Type.Equals("multipart", StringComparison.OrdinalIgnoreCase))
				{
					// Content is encoded.

					Stream encodedContent = this.EncodedStream;
					if (encodedContent == Stream.Null)
					{
						return Stream.Null;
					}
					else if (this.contentTransferEncoding == ContentTransferEncoding.Base64)
					{
						return new Base64DecodeStream(encodedContent);
					}
					else if (this.contentTransferEncoding == ContentTransferEncoding.QuotedPrintable)
					{
						return new QuotedPrintableStream(encodedContent);
					}
					return encodedContent;
				}
				if (this.messageId != 0 && this.content == null)
				{
					this.mailRepository.LoadMimePartContent(this);
				}
				if (this.content != null)
				{
					return new ScatteredMemoryStream(this.content.ToArray());
				}
				return Stream.Null;
			}
		}

		/// <summary>
		/// Gets a stream with the mime parts header.
		/// </summary>
		public Stream HeaderStream
		{
			get
			{
				// A header that was never downloaded stays empty even when a message id is set.
				if (!this.isHeaderDownloaded)
				{
					return Stream.Null;
				}
				if (this.messageId != 0 && this.header == null)
				{
					// The same loader fills the content and the header.
					this.mailRepository.LoadMimePartContent(this);
				}
				if (this.header != null)
				{
					return new ScatteredMemoryStream(this.header.ToArray());
				}
				return Stream.Null;
			}
		}

		/// <summary>
		/// Gets a MailHeaderDictionary with headers that is
		/// specific to this mime part.
		/// </summary>
		public MailHeaderDictionary Headers
		{
			get
			{
				if (this.headers == null)
				{
					// Parsed once from HeaderStream and cached, so later header loads do not
					// refresh it.
					this.headers = new MailHeaderDictionary(HeaderStream);
				}
				return this.headers;
			}
		}

		/// <summary>
		/// Gets a read-only list of sub parts within this mime part.
		/// Can be empty but not null for leaf mime parts.
		/// </summary>
		public IList<IMimePart> Subparts
		{
			get
			{
				return this.subParts.AsReadOnly();
			}
		}

		public object SynchronizationKey
		{
			get
			{
				return this.synchronizationKey;
			}
			set
			{
				this.synchronizationKey = value;
			}
		}

		public bool IsHeaderDownloaded
		{
			get
			{
				return this.isHeaderDownloaded;
			}
		}

		public bool IsContentDownloaded
		{
			get
			{
				return this.isContentDownloaded;
			}
		}

		public long ContentLength
		{
			get
			{
				return this.contentLength;
			}
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Searches this part and then its subparts depth-first by part name, returning null when
		/// no name matches. The cast assumes every subpart is a DbMimePart.
		/// </summary>
		public DbMimePart FindPart(string name)
		{
			if (ToString().Equals(name))
			{
				return this;
			}

			foreach (DbMimePart subPart in this.Subparts)
			{
				DbMimePart part;
				if ((part = subPart.FindPart(name)) != null)
				{
					return part;
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the part display name for this mime part. This
		/// is the same name that can be seen when viewing the
		/// message source.
		/// </summary>
		public override string ToString()
		{
			return this.partName;
		}
		#endregion
	}
}
