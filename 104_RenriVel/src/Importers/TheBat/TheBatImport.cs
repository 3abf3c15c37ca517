/*
 * Wraps a mail and its MIME tree so parts whose headers carry an X-Content-File pseudo-header
 * naming an existing file read their body from that file. ProxyMail exposes the wrapped structure
 * and adds the sizes of those files to the mail size; ProxyMimePart hides the pseudo-header from
 * Headers and HeaderStream, re-encodes file content for EncodedStream and wraps every subpart so
 * the same rules apply down the tree. Other members pass straight through to the inner objects.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RenriVel.Mail;
using RenriVel.Streams;
using Microsoft.Experimental.IO;

namespace RenriVel.Importers.TheBat
{
	/// <summary>
	/// Wraps a mail whose MIME parts may be stored in external files.
	/// </summary>
	internal class ProxyMail : IMail
	{
		private IMail mail;

		/// <summary>
		/// -1 means not yet computed; Size walks the part tree once and reuses the sum afterwards.
		/// </summary>
		private long externalSize = -1;

		public ProxyMail(IMail mail)
		{
			this.mail = mail;
		}

		#region IMail Members

		public IMailEnvelope Envelope
		{
			get { return mail.Envelope; }
		}

		public MailHeaderDictionary Headers
		{
            // Taken from the proxy structure so the pseudo-header is stripped.
            get { return MimeStructure.Headers; }
		}

		public IMimePart MimeStructure
		{
			// Each call builds a fresh wrapper over the inner structure.
			get { return new ProxyMimePart(mail.MimeStructure); }
		}

		public long Size
		{
			get
			{
				// Inner size plus external file bytes; e.g. 2000 inner bytes and one 5000-byte
				// external file give 7000.
				long result = mail.Size;

				// get size of external file
				long storedExternalSize;
                if (externalSize < 0) {
					externalSize = ((ProxyMimePart) MimeStructure).ExternalSize;
					storedExternalSize = externalSize;
                }
                else {
					storedExternalSize = externalSize;
				}

				return result + storedExternalSize;
			}
		}

		#endregion
	}

	internal class ProxyMimePart : IMimePart
	{
    	private IMimePart innerMimePart;

		public ProxyMimePart(IMimePart innerMimePart)
		{
			this.innerMimePart = innerMimePart;
		}
		
		#region IMimePart Members

		public string ContentDescription
		{
			get { return innerMimePart.ContentDescription; }
		}

		public ContentDisposition ContentDisposition
		{
			get { return innerMimePart.ContentDisposition; }
		}

		public string ContentId
		{
			get { return innerMimePart.ContentId; }
		}

		public IList<string> ContentLanguage
		{
			get { return innerMimePart.ContentLanguage; }
		}

		public string ContentLocation
		{
			get { return innerMimePart.ContentLocation; }
		}

		public string ContentMD5
		{
			get { return innerMimePart.ContentMD5; }
		}

		public ContentType ContentType
		{
			get { return innerMimePart.ContentType; }
		}

		public ContentTransferEncoding ContentTransferEncoding
		{
			get { return innerMimePart.ContentTransferEncoding; }
		}

		public long ContentLength
		{
			// unknown length, because this will not be used in import
			get { return -1; }
		}

        public Stream ContentStream
		{
			get
			{
				// check external part
				string externalFile;
				// Used only when the header is present and the file exists; otherwise the inner
				// part's stream is returned. The file holds decoded content and is returned as is.
				if (innerMimePart.Headers.TryGetValue("X-Content-File", out externalFile) && LongPathFile.Exists(externalFile)) {
					// read from external file instead
					return new SharedFileInputStream(externalFile);
				}

				return innerMimePart.ContentStream;
			}
		}

        public Stream EncodedStream
		{
			get
			{
				// check external part
				string externalFile;
				if (innerMimePart.Headers.TryGetValue("X-Content-File", out externalFile) && LongPathFile.Exists(externalFile)) {
					// read from external file instead
					SharedFileInputStream stream = new SharedFileInputStream(externalFile);

					// File content is encoded to match the declared transfer encoding; any other
					// encoding returns the file bytes unchanged.
					if (ContentTransferEncoding == ContentTransferEncoding.Base64) {
						return new Base64EncodeStream(stream);
					}
					if (ContentTransferEncoding == ContentTransferEncoding.QuotedPrintable) {
						return new QuotedPrintableEncodeStream(stream);
					}
					return stream;
				}

				return innerMimePart.EncodedStream;
			}
		}

		public MailHeaderDictionary Headers
		{
			get
			{
                // remove pseudo-header for external file
                MailHeaderDictionary innerHeaders = innerMimePart.Headers;

                // Cloned before removal so the inner part's own headers keep the pseudo-header
                // that ContentStream, EncodedStream and ExternalSize look up.
                if (innerHeaders.ContainsKey("X-Content-File")) {
                    innerHeaders = (MailHeaderDictionary) innerHeaders.Clone();
                    innerHeaders.Remove("X-Content-File");
                }

                return innerHeaders;
			}
		}

        public Stream HeaderStream
        {
            get
            {
                // clean up internal headers
                MailHeaderDictionary innerHeaders = innerMimePart.Headers;

                if (innerHeaders.ContainsKey("X-Content-File"))
                {
                    innerHeaders = (MailHeaderDictionary)innerHeaders.Clone();
                    innerHeaders.Remove("X-Content-File");

                    // write headers into new stream
                    ScatteredMemoryStream ms = new ScatteredMemoryStream();
                    innerHeaders.Write(ms);
                    // Rewound so readers get the serialized headers from the start.
                    ms.Position = 0;
                    return ms;
                }
                else
                {
                    return innerMimePart.HeaderStream;
                }
            }
        }

		public IList<IMimePart> Subparts
		{
			// Returns a new list of new wrappers on every call; ExternalSize depends on each
			// element being a ProxyMimePart.
			get { return innerMimePart.Subparts.Select(p => new ProxyMimePart(p) as IMimePart).ToList(); }
		}

		#endregion

		public long ExternalSize
		{
			get
			{
				string externalFile;
				long sum = 0;

				// count external file size
				if (innerMimePart.Headers.TryGetValue("X-Content-File", out externalFile) && LongPathFile.Exists(externalFile)) {
					sum += new FileInfo(externalFile).Length;
				}

				// add all external sizes of mime subparts
				foreach (IMimePart part in this.Subparts) {
					sum += ((ProxyMimePart) part).ExternalSize;
				}

				return sum;
			}
		}
	}
}
