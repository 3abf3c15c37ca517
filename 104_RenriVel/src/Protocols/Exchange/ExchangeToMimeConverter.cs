using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.Exchange.WebServices.Data;
using EWSMailAddressCollection = Microsoft.Exchange.WebServices.Data.EmailAddressCollection;
using EWSMailAddress = Microsoft.Exchange.WebServices.Data.EmailAddress;
using RenriVel.Mail;
using static RenriVel.Mail.MailComposer;
using RenriVel.Storage.Data;

namespace RenriVel.Protocols.Exchange
{
	/// <summary>
	/// Converter from an Exchange message to MIME.
	/// </summary>
	internal class ExchangeToMimeConverter
	{
		private ExchangeVersion serverVersion;
		private MimePart bodyPart;
		private List<IMimePart> inlineAttachments;
		private List<IMimePart> attachments;

		/// <summary>
		/// Creates a new instance of this class.
		/// </summary>
		/// <param name="serverVersion">The Exchange target server version.</param>
		public ExchangeToMimeConverter(ExchangeVersion serverVersion)
		{
			this.serverVersion = serverVersion;
			inlineAttachments = new List<IMimePart>();
			attachments = new List<IMimePart>();
		}

		/// <summary>
		/// Generates a MIME structure of all the added attachments and a body.
		/// </summary>
		/// <returns>A MIME part.</returns>
		public IMimePart GenerateStructure()
		{
			// Nesting order is body, then multipart/related holding the body and inline parts,
			// then multipart/mixed around that and the regular attachments. Inline parts stay next
			// to the body they are referenced from. With no attachments of either kind the bare
			// body part is returned, so SetBody must be called first or null ends up in the tree.
			IMimePart mimePart;
			if (inlineAttachments.Count > 0)
			{
				// A multipart container carries no content of its own; only its subparts are
				// written.
				MimePart multipartRelated = new MimePart(Stream.Null);
				multipartRelated.MediaType = "multipart/related";
				multipartRelated.Subparts.Add(bodyPart);
				foreach (var attachment in inlineAttachments)
				{
					multipartRelated.Subparts.Add(attachment);
				}
				mimePart = multipartRelated;
			}
			else
			{
				mimePart = bodyPart;
			}

			if (attachments.Count > 0)
			{
				MimePart multipartMixed = new MimePart(Stream.Null);
				multipartMixed.MediaType = "multipart/mixed";
				multipartMixed.Subparts.Add(mimePart);
				foreach (var attachment in attachments)
				{
					multipartMixed.Subparts.Add(attachment);
				}
				return multipartMixed;
			}
			else
			{
				return mimePart;
			}
		}

		/// <summary>
		/// Sets the body of this message.
		/// </summary>
		/// <param name="body">The Exchange body.</param>
		public void SetBody(MessageBody body)
		{
			// A null body still yields an empty text/plain part, so the generated structure always
			// has a body slot.
			if (body == null)
			{
				bodyPart = new MimePart(Stream.Null);
				bodyPart.MediaType = "text/plain";
				bodyPart.CharSet = "utf-8";
				bodyPart.ContentDisposition = new ContentDisposition("inline");
				bodyPart.ContentTransferEncoding = ContentTransferEncoding.QuotedPrintable;
			}
			else if (body.BodyType == BodyType.HTML)
			{
				// A null Text becomes an empty body rather than an exception from GetBytes.
				bodyPart = new MimePart(Encoding.UTF8.GetBytes(body.Text ?? ""));
				bodyPart.MediaType = "text/html";
				bodyPart.CharSet = "utf-8";
				bodyPart.ContentDisposition = new ContentDisposition("inline");
				bodyPart.ContentTransferEncoding = ContentTransferEncoding.QuotedPrintable;
			}
			else
			{
				bodyPart = new MimePart(Encoding.UTF8.GetBytes(body.Text ?? ""));
				bodyPart.MediaType = "text/plain";
				bodyPart.CharSet = "utf-8";
				bodyPart.ContentDisposition = new ContentDisposition("inline");
				bodyPart.ContentTransferEncoding = ContentTransferEncoding.QuotedPrintable;
			}
		}

		/// <summary>
		/// Adds an Exchange attachment.
		/// </summary>
		/// <param name="attachment">The Exchange attachment.</param>
		public void AddAttachment(Microsoft.Exchange.WebServices.Data.Attachment attachment)
		{
			AttachmentMimePart attachmentMimePart = new AttachmentMimePart(attachment, serverVersion);
			// The disposition decides the group, so an inline attachment sent by a server older
			// than 2010 always lands among the regular attachments.
			if (attachmentMimePart.ContentDisposition.Inline)
			{
				inlineAttachments.Add(attachmentMimePart);
			}
			else
			{
				attachments.Add(attachmentMimePart);
			}
		}

		/// <summary>
		/// Converts an EwsMailAddress to a MailAddress.
		/// </summary>
		/// <param name="address">The EwsMailAddress.</param>
		/// <returns>A MailAddress.</returns>
		private static MailAddress ConvertEmailAddress(EWSMailAddress address)
		{
			if (address == null)
			{
				// Placeholder under the reserved .invalid domain, so an envelope always has a
				// sender address that can never be delivered.
				return new MailAddress("nobody@invalid.invalid");
			}

			return new MailAddress(address.Name ?? "", address.Address ?? "nobody@invalid.invalid");
		}

		/// <summary>
		/// Converts an EwsMailAddressCollection to a MailAddressCollection.
		/// </summary>
		/// <param name="addresses">The EwsMailAddressCollection.</param>
		/// <returns>A MailAddressCollection.</returns>
		private static MailAddressCollection ConvertEmailAddresses(EWSMailAddressCollection addresses)
		{
			// Throws when the collection itself is null; only null entries inside it are replaced.
			return new MailAddressCollection(
				addresses.Select(a => ConvertEmailAddress(a)).ToList()
			);
		}

		/// <summary>
		/// Creates a mail envelope from an EWS message.
		/// </summary>
		/// <param name="message">The EWS message.</param>
		/// <returns>A mail envelope.</returns>
		public static MailEnvelope CreateEnvelope(EmailMessage message)
		{
			MessageIdCollection inReplyTo, references;
			// Any Exchange importance not matched below keeps Normal.
			MailImportance importance = MailImportance.Normal;
			// Return values are ignored, so a header that fails to parse leaves whatever TryParse
			// puts in the out value.
			MessageIdCollection.TryParse(message.InReplyTo, out inReplyTo);
			MessageIdCollection.TryParse(message.References, out references);
			switch (message.Importance)
			{
				case Microsoft.Exchange.WebServices.Data.Importance.High:
					importance = MailImportance.High;
					break;
				case Microsoft.Exchange.WebServices.Data.Importance.Normal:
					importance = MailImportance.Normal;
					break;
				case Microsoft.Exchange.WebServices.Data.Importance.Low:
					importance = MailImportance.Low;
					break;
			}
			return new MailEnvelope(
				message.DateTimeSent,
				message.Subject ?? string.Empty,
				ConvertEmailAddress(message.From),
				ConvertEmailAddress(message.Sender),
				ConvertEmailAddresses(message.ReplyTo).FirstOrDefault(),
				ConvertEmailAddresses(message.ToRecipients),
				ConvertEmailAddresses(message.CcRecipients),
				ConvertEmailAddresses(message.BccRecipients),
				inReplyTo,
				references,
				MessageId.FromEncodedString(message.InternetMessageId),
				importance
			);
		}

		/// <summary>
		/// An Exchange attachment that is also a MIME part.
		/// </summary>
		private class AttachmentMimePart : IStoredMimePart, IMimePart
		{
			private MimePart mimePart;
			private long size;

			/// <summary>
			/// Creates a new instance of this class.
			/// </summary>
			/// <param name="attachment">The Exchange attachment.</param>
			/// <param name="serverVersion">The Exchange target server version.</param>
			public AttachmentMimePart(Microsoft.Exchange.WebServices.Data.Attachment attachment, ExchangeVersion serverVersion)
			{
				// Content is never copied here; ContentStream and EncodedStream return empty
				// streams and IsContentDownloaded is false, so the bytes must be fetched
				// separately by X-Attachment-Id.
				mimePart = new MimePart(Stream.Null);
				mimePart.MediaType = attachment.ContentType ?? "application/octet-stream";
				mimePart.Name = attachment.Name;
				// IsInline and Size are only read against Exchange 2010 or later; older servers
				// always get "attachment" and an unknown length of -1.
				if (serverVersion >= ExchangeVersion.Exchange2010)
				{
					mimePart.ContentDisposition = new ContentDisposition(attachment.IsInline ? "inline" : "attachment");
				}
				else
				{
					mimePart.ContentDisposition = new ContentDisposition("attachment");
				}

				ItemAttachment itemAttachment = attachment as ItemAttachment;
				if (itemAttachment != null)
				{
					string defaultExtension = ".eml";
					// Loading the embedded item is only paid for when name or type is missing, so
					// with both present Item may stay null and the type detection below is
					// skipped.
					if (attachment.Name == null || attachment.ContentType == null)
					{
						itemAttachment.Load(BodyType.Text);
					}
					if (itemAttachment.Item != null)
					{
						// A specific content type from the server wins; only a missing or generic
						// type is replaced by one derived from the item class.
						if (attachment.ContentType == null || attachment.ContentType == "application/octet-stream")
						{
							if (itemAttachment.Item.ItemClass == "IPM.Contact" || itemAttachment.Item.ItemClass == "IPM.DistList")
							{
								mimePart.MediaType = "text/vcard";
								defaultExtension = ".vcf";
							}
							else if (itemAttachment.Item.ItemClass == "IPM.Appointment" || itemAttachment.Item.ItemClass == "IPM.Task")
							{
								mimePart.MediaType = "text/calendar";
								defaultExtension = ".ics";
							}
							else
							{
								// Any other item class, such as a mail, is treated as an embedded
								// message and keeps the .eml extension.
								mimePart.MediaType = "message/rfc822";
							}
						}
					}
					if (attachment.Name != null)
					{
						// The extension is always appended, e.g. name "Meeting" on an appointment
						// gives "Meeting.ics", even if the name already ends in one.
						mimePart.ContentDisposition.FileName = attachment.Name + defaultExtension;
					}
					else if (itemAttachment.Item != null)
					{
						// A null Subject still gives a file name of just the extension, such as
						// ".eml".
						mimePart.ContentDisposition.FileName = itemAttachment.Item.Subject + defaultExtension;
					}
				}
				else
				{
					mimePart.ContentDisposition.FileName = attachment.Name;
				}

				if (!mimePart.MediaType.StartsWith("message/", StringComparison.OrdinalIgnoreCase))
				{
					mimePart.ContentTransferEncoding = ContentTransferEncoding.Base64;
				}

				mimePart.ContentId = attachment.ContentId;
				mimePart.ContentLocation = attachment.ContentLocation;
				// Carries the Exchange attachment id so the content can be located later.
				mimePart.Headers["X-Attachment-Id"] = attachment.Id;
				if (serverVersion >= ExchangeVersion.Exchange2010)
				{
					size = attachment.Size;
				}
				else
				{
					size = -1;
				}
			}

			/// <summary>
			/// Gets a collection of headers.
			/// </summary>
			public MailHeaderDictionary Headers
			{
				get
				{
					return mimePart.Headers;
				}
			}

			/// <summary>
			/// Gets a stream of the not yet parsed header. The header stream can only be accessed
			/// while the content stream is opened too.
			/// </summary>
			public Stream HeaderStream
			{
				get
				{
					return mimePart.HeaderStream;
				}
			}

			/// <summary>
			/// Gets a read-only stream of the body content. The stream is already
			/// decoded using the transfer encoding specified in the header.
			/// </summary>
			public Stream ContentStream
			{
				get
				{
					return Stream.Null;
				}
			}

			/// <summary>
			/// Gets a read-only stream of the body content. The stream is not decoded
			/// and still has the transfer encoding from the header applied.
			/// </summary>
			public Stream EncodedStream
			{
				get
				{
					return Stream.Null;
				}
			}

			/// <summary>
			/// Gets a collection of subparts of this part.
			/// </summary>
			public IList<IMimePart> Subparts
			{
				get
				{
					return mimePart.Subparts;
				}
			}

			/// <summary>
			/// Gets the type of the content of this part.
			/// </summary>
			public ContentType ContentType
			{
				get
				{
					return mimePart.ContentType;
				}
			}

			/// <summary>
			/// Gets a unique ID referencing the content of this part.
			/// </summary>
			public string ContentId
			{
				get
				{
					return mimePart.ContentId;
				}
			}

			/// <summary>
			/// Gets a textual description for the content.
			/// </summary>
			public string ContentDescription
			{
				get
				{
					return mimePart.ContentDescription;
				}
			}

			/// <summary>
			/// Gets the transfer encoding of this part. This property does not apply to multipart.
			/// </summary>
			public ContentTransferEncoding ContentTransferEncoding
			{
				get
				{
					return mimePart.ContentTransferEncoding;
				}
			}

			/// <summary>
			/// Gets the MD5 digest of this body.
			/// </summary>
			public string ContentMD5
			{
				get
				{
					return mimePart.ContentMD5;
				}
			}

			/// <summary>
			/// Gets information how to display this part.
			/// </summary>
			public ContentDisposition ContentDisposition
			{
				get
				{
					return mimePart.ContentDisposition;
				}
			}

			/// <summary>
			/// Gets a sequence of language tags that apply to the part content.
			/// </summary>
			public IList<string> ContentLanguage
			{
				get
				{
					return mimePart.ContentLanguage;
				}
			}

			/// <summary>
			/// Gets an URI for this part that defines where the content can be found.
			/// </summary>
			public string ContentLocation
			{
				get
				{
					return mimePart.ContentLocation;
				}
			}

			/// <summary>
			/// Gets the length of the encoded content in bytes or -1 if unknown.
			/// </summary>
			public long ContentLength
			{
				get
				{
					return size;
				}
			}

			/// <summary>
			/// Gets a value whether the header was downloaded previously and is now available.
			/// </summary>
			public bool IsHeaderDownloaded
			{
				get
				{
					return true;
				}
			}

			/// <summary>
			/// Gets a value whether the content was downloaded previously and is now available.
			/// </summary>
			public bool IsContentDownloaded
			{
				get
				{
					return false;
				}
			}

			/// <summary>
			/// Gets or sets a mutable object that can be used to synchronise multiple stream opens.
			/// </summary>
			public object SynchronizationKey
			{
				get
				{
					return null;
				}
				set
				{
					// Setting is rejected because no streams are ever opened on this part.
					throw new NotSupportedException();
				}
			}
		}
	}
}
