/*
 * Holds one MIME part of a stored message. It is built either from another IMimePart tree, copying
 * that tree's header and content into memory and numbering the children, or by the repository from
 * metadata alone, in which case header and content stay null until a getter asks the repository to
 * load them. The contentIsEncoded flag decides whether the content buffer holds transfer-encoded
 * or decoded bytes. ContentStream and EncodedStream each produce the other form by wrapping a
 * decoder or an encoder around the buffer. Children are named with dotted numbers under their
 * parent. FindPart matches those names, and ClearContentAndHeader empties the buffers down the
 * tree so the next access reloads them.
 */
using System;
using System.IO;
using System.Globalization;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using RenriVel.Mail;
using RenriVel.Mail.Streams;
using RenriVel.Utils;
using RenriVel.Storage.Data;
using RenriVel.Streams;
using static RenriVel.Mail.MailComposer;

namespace RenriVel.Storage.Mail.Data
{
	internal class DbMimePart : IStoredMimePart, IMimePart, IDbMimePart
	{
		#region Fields

		/// <summary>
		/// Used only to fill header and content lazily through LoadMimePartContent.
		/// </summary>
		private readonly DbMailRepository	repository;
		/// <summary>
		/// Null for the root part.
		/// </summary>
		internal DbMimePart			parent;
		internal ulong				messageId;
		/// <summary>
		/// Dotted path such as "1.2" for children; a root built from another part is named "TEXT".
		/// </summary>
		internal string				partName;

        private readonly ContentType                contentType;
        private readonly string                     contentId;
        private readonly string                     contentDescription;
        private readonly ContentTransferEncoding    contentTransferEncoding;
        private readonly string                     contentMD5;
        private readonly string[]                   contentLanguage;
        private readonly string                     contentLocation;

		/// <summary>
		/// True when content holds the bytes as transferred (for example Base64 text) rather than
		/// decoded bytes; it also decides which getter reads the buffer directly.
		/// </summary>
		internal bool								contentIsEncoded;
        /// <summary>
        /// Null means not in memory; with a nonzero messageId the getters load it from the
        /// repository on first access.
        /// </summary>
        internal ScatteredMemoryStream              header;
		internal ScatteredMemoryStream				content;
		private readonly long						contentLength;

		private object								synchronizationKey;
		private readonly ContentDisposition			contentDisposition;

		/// <summary>
		/// Parsed form of HeaderStream, built once on first access and dropped by
		/// ClearContentAndHeader.
		/// </summary>
		private MailHeaderDictionary				headers;
		private bool								isHeaderDownloaded;
		private bool								isContentDownloaded;

		/// <summary>
		/// Stays empty for a part that is not multipart.
		/// </summary>
		internal List<IMimePart>					subParts;

		#endregion

		#region Constructors
		/// <summary>
		/// Repository-side constructor: parent, header and content stay unset and subParts starts
		/// empty. With a nonzero messageId, header and content are loaded on first access.
		/// </summary>
		public DbMimePart(DbMailRepository repository, string partName, ContentType contentType, string contentId, string contentDescription, ContentTransferEncoding contentTransferEncoding, string contentMD5, ContentDisposition contentDisposition, string[] contentLanguage, string contentLocation, string synchronizationKey, ulong messageId, bool contentIsEncoded, long contentLength, bool isHeaderDownloaded, bool isContentDownloaded)
		{
			this.repository = repository;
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
		/// Constructor used for the root part and children.
		/// </summary>
		private DbMimePart(DbMailRepository repository, DbMimePart parent, IMimePart mimePart, string partName, bool contentIsEncoded)
		{
			this.repository = repository;
			this.parent = parent;
			// Children are numbered from the constructor argument, not from this field, so a root
			// named "TEXT" has children "1", "2", and child "1" has children "1.1", "1.2".
			this.partName = partName ?? "TEXT";

			this.contentType = mimePart.ContentType;
			this.contentId = mimePart.ContentId;
			this.contentDescription = mimePart.ContentDescription;
			this.contentTransferEncoding = mimePart.ContentTransferEncoding;
			this.contentMD5 = mimePart.ContentMD5;
            this.contentDisposition = mimePart.ContentDisposition;
            // Copies the languages into an array the part owns; a null list becomes an empty
            // array.
            this.contentLanguage = new List<string>(mimePart.ContentLanguage ?? Array.Empty<string>()).ToArray();
			this.contentLocation = mimePart.ContentLocation;
			this.contentLength = mimePart.ContentLength;

			if (mimePart.HeaderStream != Stream.Null)
			{
                // Pre-sizes the buffer by the stream length when the stream can seek, and
                // otherwise starts from 0.
                header = new ScatteredMemoryStream(mimePart.HeaderStream.CanSeek ? (int)mimePart.HeaderStream.Length : 0);
                Utils.Utils.CopyStream(mimePart.HeaderStream, header);
                isHeaderDownloaded = true;
            }

			IStoredMimePart storedMimePart = mimePart as IStoredMimePart;
			if (storedMimePart != null)
			{
				synchronizationKey = storedMimePart.SynchronizationKey;
			}

			// Under multipart/signed the flag is forced to true and passed to every descendant, so
			// leaf parts below it store their EncodedStream bytes as received instead of decoded
			// content.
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
				subParts = new List<IMimePart>(mimePart.Subparts.Count);
				int counter = 1;

                foreach (IMimePart subPart in mimePart.Subparts)
				{
					// Recurses into each subpart with this part as parent and the flag computed
					// above, so the whole tree is copied before the constructor returns.
					subParts.Add(new DbMimePart(repository, this, subPart, (string.IsNullOrEmpty(partName) ? "" : partName + ".") + counter.ToString(CultureInfo.InvariantCulture), this.contentIsEncoded));
					counter++;
				}

				// A multipart part may also carry its own content stream, which is copied as it
				// is.
				if (mimePart.ContentStream != Stream.Null)
				{
                    content = new ScatteredMemoryStream(mimePart.ContentStream.CanSeek ? (int)mimePart.ContentStream.Length : 0);
                    Utils.Utils.CopyStream(mimePart.ContentStream, content);
                    isContentDownloaded = true;
                }
			}
			else
			{
				subParts = new List<IMimePart>(0);

				Stream contentStream;
				// A leaf stores whichever form contentIsEncoded calls for, so later getters only
				// ever convert in one direction.
				if (this.contentIsEncoded)
					contentStream = mimePart.EncodedStream;
				else
					contentStream = mimePart.ContentStream;

				if (contentStream != Stream.Null)
				{
					content = new ScatteredMemoryStream(contentStream.CanSeek ? (int)contentStream.Length : 0);

                    Utils.Utils.CopyStream(contentStream, content);
					isContentDownloaded = true;
				}
			}
		}

		/// <summary>
		/// Builds a root from another part: no parent, name "TEXT", decoded storage unless the part
		/// is multipart/signed.
		/// </summary>
		public DbMimePart(DbMailRepository repository, IMimePart mimePart) : this(repository, null, mimePart, null, false)
		{
		}

		#endregion

		#region Static Methods

		/// <summary>
		/// Returns null rather than an empty array for Stream.Null, and copies any other stream
		/// that is not a ScatteredMemoryStream through a temporary buffer.
		/// </summary>
		public static byte[] StreamToArray(Stream stream)
		{
			if (stream == Stream.Null)
				return null;

			else if (stream is ScatteredMemoryStream)
				return ((ScatteredMemoryStream)stream).ToArray();

			else
			{
				ScatteredMemoryStream tempStream = new ScatteredMemoryStream(stream.CanSeek ? (int)stream.Length : 0);
                Utils.Utils.CopyStream(stream, tempStream);
				return tempStream.ToArray();
			}
		}

		#endregion

		#region Properties
		public string ContentDescription
		{
			get { return contentDescription; }
		}

		public ContentDisposition ContentDisposition
		{
			get { return contentDisposition; }
		}

		public string ContentId
		{
			get { return contentId; }
		}

		public IList<string> ContentLanguage
		{
			get { return new ReadOnlyCollection<string>(contentLanguage); }
		}

		public string ContentLocation
		{
			get { return contentLocation; }
		}

		public string ContentMD5
		{
			get { return contentMD5; }
		}

		public ContentTransferEncoding ContentTransferEncoding
		{
			get { return contentTransferEncoding; }
		}

		/// <summary>
		/// Falls back to text/plain when no content type was stored.
		/// </summary>
		public ContentType ContentType
		{
			get { return contentType ?? new ContentType("text/plain"); }
		}

		public Stream EncodedStream
		{
			get
			{
				// When the buffer already holds encoded bytes, they are returned as they are,
				// after a lazy load if needed.
				if (contentIsEncoded && !ContentType.MediaType.StartsWith("multipart/", StringComparison.InvariantCultureIgnoreCase))
				{
					if (messageId != 0 && content == null)
						repository.LoadMimePartContent(this);

					if (content != null)
					return new ScatteredMemoryStream(content.ToArray());
					else
						return Stream.Null;
				}

				else if (contentTransferEncoding == ContentTransferEncoding.Base64)
				{
                    // Decoded Base64 content is re-encoded on the fly, with line breaks inserted,
                    // over a fresh ContentStream.
                    return new Base64EncodeStream(this.ContentStream, Base64FormattingOptions.InsertLineBreaks);
				}

				else if (contentTransferEncoding == ContentTransferEncoding.QuotedPrintable)
				{
					Stream returnStream = this.ContentStream;
					if (returnStream == Stream.Null)
						return Stream.Null;

					// Quoted-printable is encoded eagerly into a new buffer; disposing the encoder
					// before rewinding lets it write its last bytes first.
					Stream tempStream = new ScatteredMemoryStream();
                    using (QuotedPrintableStream stream = new QuotedPrintableStream(tempStream, false))
                    {
                        Utils.Utils.CopyStream(returnStream, stream);
                    }
				    tempStream.Position = 0;

					return tempStream;
				}

				else if (ContentType.MediaType.StartsWith("multipart/", StringComparison.InvariantCultureIgnoreCase))
				{
					// Multipart bodies are rebuilt from their subparts rather than read from a
					// buffer.
					return MimePart.GetMultipartStream(this);
				}

				else
					return this.ContentStream;
			}
		}

		public Stream ContentStream
		{
			get
			{
				// Encoded storage is decoded from EncodedStream. For such a part EncodedStream
				// takes its first branch and returns the buffer, so the two getters never call
				// each other in a loop.
				if (contentIsEncoded && !contentType.Type.Equals("multipart", StringComparison.OrdinalIgnoreCase))
				{
					Stream returnStream = this.EncodedStream;
					if (returnStream == Stream.Null)
						return Stream.Null;

					if (contentTransferEncoding == ContentTransferEncoding.Base64)
					{
						return new Base64DecodeStream(returnStream);
					}

					else if (contentTransferEncoding == ContentTransferEncoding.QuotedPrintable)
					{
						return new QuotedPrintableStream(returnStream);
					}

					else
						return returnStream;
				}
				else
				{
					// Decoded storage: loads lazily, then returns a new stream over
					// content.ToArray(), or Stream.Null when there is no content.
					if (messageId != 0 && content == null)
						repository.LoadMimePartContent(this);
                    
					if (content != null)
						return new ScatteredMemoryStream(content.ToArray());
					else
						return Stream.Null;
				}
			}
		}

		public Stream HeaderStream
		{
			get
			{
				// The same repository call that fills content is used to fill the header.
				if (messageId != 0 && header == null)
                    repository.LoadMimePartContent(this);

                if (header != null)
					return new ScatteredMemoryStream(header.ToArray());
				else
					return Stream.Null;
			}
		}

		public MailHeaderDictionary Headers
		{
			get
			{
				// Parses the header once; later calls reuse the cached dictionary until
				// ClearContentAndHeader resets it.
				if (headers == null)
					headers = new MailHeaderDictionary(HeaderStream);

				return headers;
			}
		}

		public IList<IMimePart> Subparts
		{
			// Callers get a read-only view; only code with access to the internal list can add
			// children.
			get{return subParts.AsReadOnly();}
		}

		public object SynchronizationKey
		{
			get{return synchronizationKey;}
			set{synchronizationKey = value;}
		}
		#endregion

		#region Public Properties
		public bool IsHeaderDownloaded
		{
			get{return this.isHeaderDownloaded;}
		}

		public bool IsContentDownloaded
		{
			get { return this.isContentDownloaded; }
		}

		public long ContentLength
		{
			get { return contentLength; }
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Depth-first search that compares each part's ToString, its partName, with the name, for
		/// example "1.2". The foreach casts every child, so each child must be a DbMimePart.
		/// </summary>
		public DbMimePart FindPart(string name)
		{
			if (this.ToString().Equals(name))
				return this;

			foreach (DbMimePart child in Subparts)
			{
				DbMimePart part;
				if ((part = child.FindPart(name)) != null)
					return part;
			}

			return null;
		}

        public void SetHeader(Stream stream)
        {
            // Replaces any header already held and marks it downloaded.
            header = new ScatteredMemoryStream(stream.CanSeek ? (int)stream.Length : 0);
            Utils.Utils.CopyStream(stream, header);
            isHeaderDownloaded = true;
        }

        /// <summary>
        /// Stores the content in the form contentIsEncoded requires. Encoded input for a decoded
        /// part is wrapped in a Base64, quoted-printable or UU decoder; other encodings pass
        /// through unchanged. Decoded input for an encoded part throws NotImplementedException.
        /// Stream.Null leaves the current content untouched.
        /// </summary>
        public void SetContent(Stream stream, bool encoded)
		{
			// The part stores decoded content; decode the stream if
			// neccesary:
			if (encoded != contentIsEncoded)
			{
				if (!contentIsEncoded)
				{
                    try
                    {
                        if (contentTransferEncoding == ContentTransferEncoding.Base64)
                        {
                            stream = new Base64DecodeStream(stream);
                        }
                        else if (contentTransferEncoding == ContentTransferEncoding.QuotedPrintable)
                        {
                            stream = new QuotedPrintableStream(stream);
                        }
                        else if (contentTransferEncoding == ContentTransferEncoding.UUEncode)
                        {
                            stream = new UUDecodeStream(stream);
                        }
                    }
                    catch (ArgumentException)
                    {
                        // The stream could not be decoded; store empty content:
                        content = new ScatteredMemoryStream(0);
                        // The part counts as downloaded even though the stored content is empty.
                        isContentDownloaded = true;
                        return;
                    }
				}

				else
					throw new NotImplementedException();
			}

			if (stream != Stream.Null)
			{
                content = new ScatteredMemoryStream(stream.CanSeek ? (int)stream.Length : 0);
                Utils.Utils.CopyStream(stream, content);
				isContentDownloaded = true;
			}
		}

		/// <summary>
		/// Drops the header and content held in memory (with this part's children), so they are
		/// read again from the repository on next access.
		/// </summary>
		public void ClearContentAndHeader()
		{
			header = null;
			content = null;
			headers = null;

			// Clears the whole subtree, so a FindPart result reloads on its next access too.
			foreach (DbMimePart child in subParts)
				child.ClearContentAndHeader();
		}

		public override string ToString()
		{
			// FindPart matches on this value.
			return partName;
		}

		#endregion
	}
}
