/*
 * Turns an IMAP body structure, already parsed into nested ListParameter values, into a tree of
 * IMimePart objects that carry only MIME metadata. The public constructor hands off to a private
 * recursive one, which tells multipart from single-part bodies by the first list element.
 * Multipart lists recurse into each leading child list, passing a dotted part name and the parent.
 * Single-part lists are read by position with a running index, and int.MaxValue serves as a marker
 * that skips the optional trailing fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using RenriVel.Imap.Base;
using RenriVel.Mail;

namespace RenriVel.Imap
{
	class BodyStructure: IMimePart
	{
		ContentType contentType;
		string contentId;
		string contentDescription;
		ContentTransferEncoding contentTransferEncoding;
		string contentMD5;
		ContentDisposition contentDisposition;
		List<string> contentLanguage;
		string contentLocation;
		/// <summary>
		/// A value of -1 means the size is unknown, either because it was not given or because it
		/// could not be parsed.
		/// </summary>
		long contentLength;
		List<IMimePart> subParts;

		/// <summary>
		/// Builds an empty part with default values: text/plain, 7bit encoding, no size and no
		/// subparts.
		/// </summary>
		public BodyStructure()
		{
			subParts = new List<IMimePart>();
			contentLanguage = new List<string>();
			contentTransferEncoding = ContentTransferEncoding.SevenBit;
			contentLength = -1;
			contentType = new ContentType("text/plain");
		}

        /// <summary>
        /// When zeroSizeHack is true, a reported size of 0 is stored as unknown (-1). The flag is
        /// passed down to every nested part.
        /// </summary>
        public BodyStructure(ListParameter list, bool zeroSizeHack)
            : this(list, zeroSizeHack, string.Empty, null)
        {
        }

        private BodyStructure(ListParameter list, bool zeroSizeHack, string basePartName, BodyStructure parentPart)
		{
			subParts = new List<IMimePart>();
			contentLanguage = new List<string>();
			// Parsed parts start with no encoding, unlike the parameterless constructor, so
			// multipart bodies and lists that are too short keep None.
			contentTransferEncoding = ContentTransferEncoding.None;
			contentLength = -1;

			int i;
			// A nested list in the first slot marks a multipart body. An empty first string is
			// also read as multipart, and in that case the subtype is taken from index 1.
			if (list[0] is ListParameter || string.IsNullOrEmpty(StringFromListObject(list[0])))
			{
				// Multipart body.
				if (list[0] is ListParameter)
				{
					// Walks past the child lists so that i lands on the subtype. For example, in
					// ((..)(..) "alternative" ("boundary" "x")) i stops at 2, and the parameters
					// are at 3.
					for (i = 0; list[i] is ListParameter; i++)
					{
					}
				}
				else
				{
					i = 1;
				}

				// Create multipart body and header.
				contentType = new ContentType("multipart/" + StringFromListObject(list[i++]).ToLower(System.Globalization.CultureInfo.InvariantCulture));
				contentTransferEncoding = ContentTransferEncoding.None;

				if (list.Count > i)
				{
					ListParameter contentTypeList = list[i] as ListParameter;
					i++;

					if (contentTypeList != null)
					{
						// Parameters come as flat name/value pairs, so Count / 2 pairs are read
						// and an odd trailing item is ignored. A repeated name overwrites the
						// earlier value.
						for (int j = 0; j < contentTypeList.Count / 2; j++)
						{
							string parameterName = StringFromListObject(contentTypeList[j * 2]);
							string parameterValue = StringFromListObject(contentTypeList[j * 2 + 1]);
							contentType.Parameters[parameterName] = parameterValue;
						}
					}

					if (list.Count > i)
					{
						ListParameter contentDispositionList = list[i] as ListParameter;
						if (contentDispositionList != null)
						{
							// A disposition list holds the disposition type first and its
							// parameter list second.
							contentDisposition = new ContentDisposition(StringFromListObject(contentDispositionList[0]));

							contentTypeList = contentDispositionList[1] as ListParameter;
							if (contentTypeList != null)
							{
								for (int j = 0; j < contentTypeList.Count / 2; j++)
								{
									string parameterName = StringFromListObject(contentTypeList[j * 2]);
									string parameterValue = StringFromListObject(contentTypeList[j * 2 + 1]);
									contentDisposition.Parameters[parameterName] = parameterValue;
								}
							}
						}
					}
				}

				// Parse subparts.
				for (i = 0; list[i] is ListParameter; i++)
				{
					// Children are numbered from 1, with the parent's name as prefix: the third
					// child of part "2" becomes "2.3", and top-level children are "1", "2", and so
					// on.
					string subPartName = String.IsNullOrEmpty(basePartName) ? string.Empty : basePartName + ".";
					subPartName += (i + 1).ToString(System.Globalization.CultureInfo.InvariantCulture);
					subParts.Add(new BodyStructure((ListParameter)list[i], zeroSizeHack, subPartName, this));
				}
			}
			else
			{
				// One part body.
				if (list.Count < 7)
				{
					// Fewer than seven fields cannot hold type, subtype, parameters, id,
					// description, encoding and size, so the part is typed
					// application/octet-stream and nothing else is read.
					contentType = new ContentType("application/octet-stream");
					return;
				}

				// Create body and header
				contentType = new ContentType(StringFromListObject(list[0]).ToLower(System.Globalization.CultureInfo.InvariantCulture) + "/" + StringFromListObject(list[1]).ToLower(System.Globalization.CultureInfo.InvariantCulture));

				// Maybe some servers incorrectly send multiple contiguous spaces for empty parameter group
				for (i = 2; list[i] is string && (string)list[i] == ""; i++)
					;

				// The slot is consumed even when it is not a list (for example NIL). In that case
				// no parameters are set.
				ListParameter contentTypeList = list[i++] as ListParameter;
				if (contentTypeList != null)
				{
					for (int j = 0; j < contentTypeList.Count / 2; j++)
					{
						string parameterName = StringFromListObject(contentTypeList[j * 2]);
						string parameterValue = StringFromListObject(contentTypeList[j * 2 + 1]);
						contentType.Parameters[parameterName] = parameterValue;
					}
				}

				contentId = new MessageId(StringFromListObject(list[i++])).Id;
				contentDescription = StringFromListObject(list[i++]);
				// Any encoding not listed below maps to Other.
				switch (StringFromListObject(list[i++]).ToLower(System.Globalization.CultureInfo.InvariantCulture))
				{
					case "base64":
						contentTransferEncoding = ContentTransferEncoding.Base64;
						break;
					case "quoted-printable":
						contentTransferEncoding = ContentTransferEncoding.QuotedPrintable;
						break;
					case "7bit":
						contentTransferEncoding = ContentTransferEncoding.SevenBit;
						break;
					case "8bit":
						contentTransferEncoding = ContentTransferEncoding.EightBit;
						break;
					case "binary":
						contentTransferEncoding = ContentTransferEncoding.Binary;
						break;
					case "x-uuencode":
						contentTransferEncoding = ContentTransferEncoding.UUEncode;
						break;
					default:
						contentTransferEncoding = ContentTransferEncoding.Other;
						break;
				}

				// A size that cannot be parsed, such as NIL, becomes -1. With zeroSizeHack, a 0
				// also becomes -1.
				if (!long.TryParse(StringFromListObject(list[i++]), out contentLength)
					||
					zeroSizeHack && contentLength == 0)
				{
					contentLength = -1;
				}

				// A message/rfc822 part has an envelope, a body structure and a line count after
				// its size. Skipping those three leaves i on the MD5 field. The nested message is
				// shown as an attachment named after its subject.
				if (contentType.MediaType == "message/rfc822")
				{
					if (list.Count > 7 && list[i] as ListParameter != null)
					{
						var childEnvelope = new MailEnvelope(list[i] as ListParameter, new MessageIdCollection(), MailImportance.Normal);
						contentDisposition = new ContentDisposition();
						contentDisposition.Inline = false;
						contentDisposition.FileName = childEnvelope.Subject + ".eml";

						i += 3;
					}
					else
					{
						contentDisposition = new ContentDisposition();
						contentDisposition.Inline = false;
						contentDisposition.FileName = "message.eml";

						// Without an envelope list, the optional trailing fields cannot be placed,
						// so they are not read.
						i = int.MaxValue;
					}
				}
				else if (contentType.Type == "text")
				{
					// Text parts carry a line count after the size, which is skipped.
					i++;
				}
				else if (contentType.Type == "message" && list.Count > 7 && list[7] as ListParameter != null)
				{
					// Any other message type with a list at index 7 has no fixed layout here, so
					// the optional trailing fields are skipped.
					i = int.MaxValue;
				}

				// The optional trailing fields sit in fixed order from i: MD5, disposition,
				// language, location. Each one is read only if the list is long enough.
				if (i != int.MaxValue)
				{
					if (list.Count > i)
					{
						contentMD5 = StringFromListObject(list[i]);
					}

					if (list.Count > i + 1)
					{
						ListParameter contentDispositionList = list[i + 1] as ListParameter;
						if (contentDispositionList != null)
						{
							if (contentDisposition == null)
							{
								contentDisposition = new ContentDisposition(StringFromListObject(contentDispositionList[0]).ToLowerInvariant());
							}
							else
							{
								// The disposition already built for rfc822 parts keeps its file
								// name. Only the inline flag is taken from the server.
								contentDisposition.Inline = StringFromListObject(contentDispositionList[0]).ToLowerInvariant() == "inline";
							}

							contentTypeList = contentDispositionList[1] as ListParameter;
							if (contentTypeList != null)
							{
								for (int j = 0; j < contentTypeList.Count / 2; j++)
								{
									string parameterName = StringFromListObject(contentTypeList[j * 2]);
									string parameterValue = StringFromListObject(contentTypeList[j * 2 + 1]);
									contentDisposition.Parameters[parameterName] = parameterValue;
								}
							}
						}
					}

					if (list.Count > i + 2)
					{
						// Language may be sent as a list or as a single string, and both are
						// collected into the same list.
						ListParameter contentLanguageList = list[i + 2] as ListParameter;
						if (contentLanguageList != null)
						{
							foreach (object o in contentLanguageList)
							{
								contentLanguage.Add(StringFromListObject(o));
							}
						}
						else
						{
							contentLanguage.Add(StringFromListObject(list[i + 2]));
						}
					}

					if (list.Count > i + 3)
					{
						contentLocation = StringFromListObject(list[i + 3]);
					}
				}

				// A part named inside multipart/mixed that has no disposition is treated as an
				// attachment.
				if (contentDisposition == null && parentPart != null && parentPart.ContentType.MediaType == "multipart/mixed" && !String.IsNullOrEmpty(contentType.Name))
				{
					contentDisposition = new ContentDisposition("attachment");
				}
			}
		}

		/// <summary>
		/// Byte array items are decoded as UTF-8. Every other item is turned into text with
		/// ToString.
		/// </summary>
		static string StringFromListObject(object listObject)
		{
			if (listObject is byte[])
			{
				return Encoding.UTF8.GetString(listObject as byte[]);
			}
			else
			{
				return listObject.ToString();
			}
		}

		#region IMimePart Members

		/// <summary>
		/// Only structure is available from this object: no headers, and all streams are
		/// Stream.Null.
		/// </summary>
		public MailHeaderDictionary Headers
		{
			get { return null; }
		}

		public Stream HeaderStream
		{
			get { return Stream.Null; }
		}

		public Stream ContentStream
		{
			get { return Stream.Null; }
		}

		public Stream EncodedStream
		{
			get { return Stream.Null; }
		}

		public IList<IMimePart> Subparts
		{
			// Callers get read-only views, so the tree cannot be changed from outside.
			get { return subParts.AsReadOnly(); }
		}

		public ContentType ContentType
		{
			get { return contentType; }
		}

		public string ContentId
		{
			get { return contentId; }
		}

		public string ContentDescription
		{
			get { return contentDescription; }
		}

		public ContentTransferEncoding ContentTransferEncoding
		{
			get { return contentTransferEncoding; }
		}

		public string ContentMD5
		{
			get { return contentMD5; }
		}

		public IList<string> ContentLanguage
		{
			get { return contentLanguage.AsReadOnly(); }
		}

		public ContentDisposition ContentDisposition
		{
			get { return contentDisposition; }
		}

		public string ContentLocation
		{
			get { return contentLocation; }
		}

		public long ContentLength
		{
			get { return contentLength; }
		}

		#endregion
	}
}
