/*
 * Builds a tree of MIME parts from a parsed IMAP BODYSTRUCTURE list, or from downloaded header
 * bytes, and keeps the raw header and content buffers attached to each part. The private
 * constructor recurses into nested lists, passing itself as parent and giving each child a dotted
 * part name such as "2.1". When a header stream is supplied, the values are read from the headers
 * by RebuildHeaders, and the list is used only to find child parts. SetHeaders and SetContent
 * attach buffers later, and the stream properties then hand out fresh streams from those buffers,
 * decoded according to the transfer encoding.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using RenriVel.Attachments;
using RenriVel.Imap.Base;
using RenriVel.Mail;
using RenriVel.Streams;

namespace RenriVel.Protocols.Imap
{
    /// <summary>
    /// One node of a message's MIME tree: the root has no part name, and each child's name is its
    /// one-based position under its parent.
    /// </summary>
    class BodyStructure : IMimePart, IStoredMimePart
    {
        #region Private members

        /// <summary>
        /// Not readonly because RebuildHeaders replaces the whole list when the headers carry
        /// Content-Language.
        /// </summary>
        private List<string> contentLanguage;
        private readonly List<IMimePart> subParts;
        /// <summary>
        /// Null for the root part; otherwise "1", "2" or nested forms such as "1.2". ToString
        /// returns it.
        /// </summary>
        private readonly string partName;

        /// <summary>
        /// Stream.Null until a ScatteredMemoryStream is attached; the Is*Downloaded properties and
        /// the stream getters test for that type.
        /// </summary>
        private Stream baseHeaderSream = Stream.Null;
        private Stream baseContentSream = Stream.Null;

        #endregion

        /// <summary>
        /// Creates an empty single part that defaults to text/plain, 7bit and an unknown length of
        /// -1, with no list parsing.
        /// </summary>
        public BodyStructure(MailHeaderDictionary headers)
        {
            subParts = new List<IMimePart>();
            contentLanguage = new List<string>();

            ContentTransferEncoding = ContentTransferEncoding.SevenBit;
            ContentLength = -1L;
            ContentType = new ContentType("text/plain");

            Headers = headers ?? new MailHeaderDictionary();
        }

        /// <summary>
        /// Public entry for the root part: with no parent and no part name, the top-level children
        /// are named "1", "2", and so on.
        /// </summary>
        public BodyStructure(IReadOnlyList<object> list, bool zeroSizeHack, MailHeaderDictionary headers, ScatteredMemoryStream headerStream) : this(list, zeroSizeHack, null, null, headers, headerStream)
        {
            
        }

        /// <summary>
        /// Reads a multipart list (it starts with nested lists) or a single-part list (type,
        /// subtype, params, id, description, encoding, size, then extension fields). A header
        /// stream, when given, supplies the content fields, and the list parsing for them is
        /// skipped.
        /// </summary>
        private BodyStructure(IReadOnlyList<object> list, bool zeroSizeHack, BodyStructure parentPart, string partName, MailHeaderDictionary headers, ScatteredMemoryStream headerStream)
        {
            this.partName = partName;

            subParts = new List<IMimePart>();
            contentLanguage = new List<string>();

            // Unspecified here, unlike the public empty constructor, so a part whose encoding is
            // never found can be told apart from an explicit 7bit.
            ContentTransferEncoding = ContentTransferEncoding.Unspecified;
            ContentLength = -1L;

            // With downloaded headers, the header values take precedence. ContentType falls back
            // to an empty instance when the headers had no Content-Type.
            if (headerStream is not null)
            {
                baseHeaderSream = headerStream;
                // Caller-supplied headers are used as they are; otherwise a dictionary is parsed
                // from a new stream over the header buffer, leaving the stored buffer itself
                // untouched.
                Headers = headers ?? new MailHeaderDictionary(headerStream.CreateNewStream());
                RebuildHeaders();

                ContentType ??= new ContentType();
            }
            else if (Headers == null)
            {
                Headers = headers ?? new MailHeaderDictionary();
            }

            int index;
            if (list.Count > 0 && list[0] is IReadOnlyList<object>)
            {
                if (list[0] is IReadOnlyList<object>)
                {
                    // Walks past every leading nested list to reach the subtype string. If the
                    // list holds nothing but nested lists, the part is malformed and a
                    // FormatException is thrown.
                    index = 0;

                    // Some bad servers (AOL) parse:
                    // (("TEXT" "PLAIN" ...) "ALTERNATIVE" ("BOUNDARY" "...") "7BIT" 2968 69)
                    // multiple times. We need to skip redundant part definitions
                    while (list[index] is IReadOnlyList<object>)
                    {
                        if (++index >= list.Count)
                            throw new FormatException("Invalid BODYSTRUCTURE: " + list);
                    }
                }
                else
                    index = 1;

                if (headerStream is null)
                {
                    // The subtype is lowercased, so "ALTERNATIVE" becomes "multipart/alternative".
                    ContentType = new ContentType("multipart/" + list[index++].AsImapString(true)?.ToLowerInvariant());
                    ContentTransferEncoding = ContentTransferEncoding.Unspecified;

                    if (list.Count > index)
                    {
                        // content-type parameters
                        if (list[index++] is IReadOnlyList<object> { Count: var paramCount } contentTypeParameters)
                        {
                            // Parameters come as a flat attribute/value list. An odd trailing
                            // element is ignored: 5 items give 2 pairs.
                            for (int i = 0; i < paramCount / 2; i++)
                            {
                                string attribute = contentTypeParameters[i * 2].AsImapString();
                                if (string.IsNullOrWhiteSpace(attribute))
                                    return;

                                string value = contentTypeParameters[i * 2 + 1].AsImapString(false);

                                ContentType.Parameters[attribute] = value;
                            }
                        }

                        if (list.Count > index)
                        {
                            // Content-Disposition
                            if (list[index] is IReadOnlyList<object> contentDisposition)
                            {
                                string convertedContentDisposition = contentDisposition.ElementAtOrDefault(0).AsImapString();

                                if (convertedContentDisposition is not null)
                                {
                                    ContentDisposition = new ContentDisposition(convertedContentDisposition);

                                    if (contentDisposition.ElementAtOrDefault(1) is IReadOnlyList<object> { Count: var dispositionParamCount } dispositionParameters)
                                    {
                                        // Blank disposition attribute names are skipped and the
                                        // remaining pairs are still read.
                                        for (int i = 0; i < dispositionParamCount / 2; i++)
                                        {
                                            string attribute = dispositionParameters[i * 2].AsImapString(true);
                                            if (string.IsNullOrWhiteSpace(attribute))
                                                continue;

                                            string value = dispositionParameters[i * 2 + 1].AsImapString(false);

                                            ContentDisposition.Parameters[attribute] = value;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else if (ContentType is null)
                    ContentType = new ContentType();

                // Children are parsed from the start of the list, after this part's ContentType is
                // set, so each child can check its parent's media type.
                index = 0;

                // Parse the children
                while (list[index] is IReadOnlyList<object> subList && subList.Count > 0)
                {
                    // Children get null headers and stream, so they are always filled from their
                    // own sublist. With index 0 under part "2", the child's name is "2.1".
                    subParts.Add(new BodyStructure(subList, zeroSizeHack, this, partName == null ? (index + 1).ToString() : $"{partName}.{index + 1}", null, null));

                    index++;
                }
            }
            else if (headerStream is null)
            {
                // Too few fields for a basic single-part body, so only a generic binary type is
                // set and the other fields stay at their defaults.
                if (list.Count < 7)
                {
                    ContentType = new ContentType("application/octet-stream");
                }
                else
                {
                    string type = list[0].AsImapString()?.ToLowerInvariant();
                    string subtype = list[1].AsImapString()?.ToLowerInvariant();

                    // Both names missing falls back to text/plain; "text" with no subtype becomes
                    // text/plain.
                    if (string.IsNullOrWhiteSpace(type) && string.IsNullOrWhiteSpace(subtype))
                    {
                        type = "text";
                        subtype = "plain";
                    }
                    else if ("text".Equals(type, StringComparison.OrdinalIgnoreCase) && string.IsNullOrWhiteSpace(subtype))
                    {
                        subtype = "plain";
                    }

                    ContentType = new ContentType(type + "/" + subtype);

                    index = 2;

                    // parse the c-t parameters
                    if (list[index++] is IReadOnlyList<object> contentTypeParameters)
                    {
                        for (int i = 0; i < contentTypeParameters.Count / 2; i++)
                        {
                            string attribute = contentTypeParameters[i * 2].AsImapString();
                            if (string.IsNullOrWhiteSpace(attribute))  // We don't break cause some servers may send: NIL NIL NIL NIL here
                                continue;

                            string value = contentTypeParameters[i * 2 + 1].AsImapString(false);

                            ContentType.Parameters[attribute] = value;
                        }
                    }

                    // Content-ID is kept only when MessageId.TryParse accepts it, and only the
                    // parsed Id is stored.
                    if (MessageId.TryParse(list[index++].AsImapString(), out MessageId id))
                        ContentId = id.Id;

                    ContentDescription = list[index++].AsImapString();

                    string convertedContentTransferEncoding = list[index++].AsImapString();

                    // A missing encoding and an unrecognised name both map to Other, so later
                    // decoding passes the bytes through unchanged.
                    if (convertedContentTransferEncoding is null)
                        ContentTransferEncoding = ContentTransferEncoding.Other;
                    else if (convertedContentTransferEncoding.Equals("BASE64", StringComparison.OrdinalIgnoreCase))
                        ContentTransferEncoding = ContentTransferEncoding.Base64;
                    else if (convertedContentTransferEncoding.Equals("QUOTED-PRINTABLE", StringComparison.OrdinalIgnoreCase))
                        ContentTransferEncoding = ContentTransferEncoding.QuotedPrintable;
                    else if (convertedContentTransferEncoding.Equals("7BIT", StringComparison.OrdinalIgnoreCase))
                        ContentTransferEncoding = ContentTransferEncoding.SevenBit;
                    else if (convertedContentTransferEncoding.Equals("8BIT", StringComparison.OrdinalIgnoreCase))
                        ContentTransferEncoding = ContentTransferEncoding.EightBit;
                    else if (convertedContentTransferEncoding.Equals("BINARY", StringComparison.OrdinalIgnoreCase))
                        ContentTransferEncoding = ContentTransferEncoding.Binary;
                    else if (convertedContentTransferEncoding.Equals("X-UUENCODE", StringComparison.OrdinalIgnoreCase))
                        ContentTransferEncoding = ContentTransferEncoding.UUEncode;
                    else
                        ContentTransferEncoding = ContentTransferEncoding.Other;

                    // The size is unknown (-1) when it is not a number, is negative, or is 0 while
                    // zeroSizeHack is set, so a server-reported zero can be treated as unknown.
                    int lengthIndex = index++;
                    long convertedLength = 0;
                    if (!list.TryGetLong(lengthIndex, out convertedLength) || (zeroSizeHack && convertedLength == 0) || convertedLength < 0)
                        ContentLength = -1L;
                    else
                        ContentLength = convertedLength;

                    // After the size, index is 7. An attached message carries an envelope, a body
                    // structure and a line count at 7 to 9, so the extension fields start at 10.
                    if (ContentType.MediaType == "message/rfc822")
                    {
                        if (list.Count > 7 && list.ElementAtOrDefault(index) is IReadOnlyList<object> envelopeList)
                        {
                            // The envelope is parsed only to name the attachment: a subject of
                            // "Report" gives "Report.eml".
                            var envelope = new MailEnvelope(envelopeList, new MessageIdCollection(), MailImportance.Normal, null);

                            ContentDisposition = new ContentDisposition
                            {
                                Inline = false,
                                FileName = envelope.Subject + ".eml"
                            };

                            index += 3;
                        }
                        else
                        {
                            ContentDisposition = new ContentDisposition
                            {
                                Inline = false,
                                FileName = "message.eml"
                            };

                            // Other optional arguments are not returned for message/rfc822 parts not sent by server :/
                            index = int.MaxValue;
                        }
                    }
                    else if (ContentType.Type == "text")
                    {
                        // Text parts have a line count at 7, so the extension fields start at 8.
                        index++;
                    }
                    else if (ContentType.Type == "message" && list.ElementAtOrDefault(7) is IReadOnlyList<object>)
                    {
                        // Other message types with a nested list at 7 have no extension fields
                        // read.
                        index = int.MaxValue;
                    }

                    // Extension fields at the current index, in order: MD5, disposition, language,
                    // location. For a text part with 12 items, MD5 is at 8, disposition at 9,
                    // language at 10 and location at 11.
                    if (index != int.MaxValue)
                    {
                        if (list.Count > index)
                            ContentMD5 = list[index].AsImapString();

                        if (list.Count > index + 1)
                        {
                            // content disposition
                            if (list[index + 1] is IReadOnlyList<object> dispositionParameters)
                            {
                                string convertedContentDisposition = dispositionParameters.ElementAtOrDefault(0).AsImapString();

                                if (convertedContentDisposition is not null)
                                {
                                    // For message/rfc822 a disposition already exists carrying the
                                    // .eml file name. Only its inline flag is taken from the
                                    // server, so the generated name is kept.
                                    if (ContentDisposition is null)
                                    {
                                        ContentDisposition = new ContentDisposition(convertedContentDisposition.ToLowerInvariant());
                                    }
                                    else
                                    {
                                        ContentDisposition.Inline = convertedContentDisposition.Equals("inline", StringComparison.OrdinalIgnoreCase);
                                    }

                                    if (dispositionParameters.ElementAtOrDefault(1) is IReadOnlyList<object> { Count: var paramCount } parameters)
                                    {
                                        for (int i = 0; i < paramCount / 2; i++)
                                        {
                                            string attribute = parameters[i * 2].AsImapString(true);
                                            if (string.IsNullOrWhiteSpace(attribute))
                                                continue;

                                            string value = parameters[i * 2 + 1].AsImapString(false);

                                            ContentDisposition.Parameters[attribute] = value;
                                        }
                                    }
                                }
                            }
                        }

                        // content languages
                        if (list.Count > index + 2)
                        {
                            // Language can be a list or a single string, and both forms are added
                            // to the same list.
                            if (list[index + 2] is IReadOnlyList<object> contentLanguages)
                            {
                                foreach (var item in contentLanguages)
                                {
                                    string convertedContentLanguage = item.AsImapString();

                                    if (convertedContentLanguage is not null)
                                        contentLanguage.Add(convertedContentLanguage);
                                }
                            }
                            else
                            {
                                string convertedContentLanguage = list[index + 2].AsImapString();

                                if (convertedContentLanguage is not null)
                                    contentLanguage.Add(convertedContentLanguage);
                            }
                        }

                        // content location
                        if (list.Count > index + 3)
                        {
                            ContentLocation = list[index + 3].AsImapString();
                        }
                    }

                    // A named part inside multipart/mixed that has no disposition is treated as an
                    // attachment.
                    if (ContentDisposition is null && parentPart is not null && parentPart.ContentType.MediaType == "multipart/mixed" && !string.IsNullOrEmpty(ContentType.Name))
                    {
                        ContentDisposition = new ContentDisposition("attachment");
                    }

                    // When the media type is only "/", a type is guessed from the extension of the
                    // Content-Type name, then from the disposition file name if the first gives
                    // nothing.
                    if (ContentType.MediaType == "/")
                    {
                        string name = ContentType.Name;
                        if (name != null && FileExtensionContentTypeMap.TryMapFileNameToContentType(name, out string mapped))
                        {
                            ContentType.MediaType = mapped;
                        }
                        else
                        {
                            name = ContentDisposition?.FileName;

                            if (name is not null && FileExtensionContentTypeMap.TryMapFileNameToContentType(name, out mapped))
                            {
                                ContentType.MediaType = mapped;
                            }
                        }
                    }
                }
            }
            else
            {
                // Header-supplied single part: the list is not read, and ContentType must still be
                // non-null for the properties.
                ContentType ??= new ContentType();
            }
        }

        /// <summary>
        /// Attaches the encoded body. ContentLength becomes the encoded byte count, replacing any
        /// size from BODYSTRUCTURE or headers.
        /// </summary>
        public void SetContent(ScatteredMemoryStream encodedContentStream)
        {
            ContentLength = encodedContentStream.Length;
            baseContentSream = encodedContentStream;
        }

        /// <summary>
        /// Replaces the headers with ones parsed from the new buffer, then copies their values onto
        /// the part's properties.
        /// </summary>
        public void SetHeaders(ScatteredMemoryStream headerStream)
        {
            baseHeaderSream = headerStream;
            Headers = new MailHeaderDictionary(headerStream.CreateNewStream());

            RebuildHeaders();
        }

        /// <summary>
        /// Overwrites a property only when its header is present and non-blank; otherwise the
        /// list-derived value stays. An unrecognised transfer encoding name leaves the current
        /// value.
        /// </summary>
        private void RebuildHeaders()
        {
            if (Headers.TryGetValue("Content-Type", out string rawContentType) && !string.IsNullOrWhiteSpace(rawContentType))
                ContentType = new ContentType(rawContentType);

            if (Headers.TryGetValue("Content-Disposition", out string rawContentDisposition) && !string.IsNullOrWhiteSpace(rawContentDisposition))
                ContentDisposition = new ContentDisposition(rawContentDisposition);

            if (Headers.TryGetValue("Content-ID", out string rawContentId) && !string.IsNullOrWhiteSpace(rawContentId) && MessageId.TryParse(rawContentId, out MessageId id))
                ContentId = id.Id;

            if (Headers.TryGetValue("Content-Description", out string rawContentDescription) && !string.IsNullOrWhiteSpace(rawContentDescription))
                ContentDescription = MailHeaderDictionary.DecodeRfc2047Value(rawContentDescription);

            if (Headers.TryGetValue("Content-Transfer-Encoding", out string rawContentTransferEncoding) && !string.IsNullOrWhiteSpace(rawContentTransferEncoding))
            {
                if (rawContentTransferEncoding.Equals("BASE64", StringComparison.OrdinalIgnoreCase))
                    ContentTransferEncoding = ContentTransferEncoding.Base64;
                else if (rawContentTransferEncoding.Equals("QUOTED-PRINTABLE", StringComparison.OrdinalIgnoreCase))
                    ContentTransferEncoding = ContentTransferEncoding.QuotedPrintable;
                else if (rawContentTransferEncoding.Equals("7BIT", StringComparison.OrdinalIgnoreCase))
                    ContentTransferEncoding = ContentTransferEncoding.SevenBit;
                else if (rawContentTransferEncoding.Equals("8BIT", StringComparison.OrdinalIgnoreCase))
                    ContentTransferEncoding = ContentTransferEncoding.EightBit;
                else if (rawContentTransferEncoding.Equals("BINARY", StringComparison.OrdinalIgnoreCase))
                    ContentTransferEncoding = ContentTransferEncoding.Binary;
                else if (rawContentTransferEncoding.Equals("X-UUENCODE", StringComparison.OrdinalIgnoreCase))
                    ContentTransferEncoding = ContentTransferEncoding.UUEncode;
            }

            if (Headers.TryGetValue("Content-MD5", out string rawContentMd5) && !string.IsNullOrWhiteSpace(rawContentMd5))
                ContentMD5 = rawContentMd5;

            // When present, the header's values replace the whole language list rather than being
            // added to it.
            var rawContentLanguages = Headers.GetValues("Content-Language");

            if (rawContentLanguages is not null && rawContentLanguages.Any())
                contentLanguage = rawContentLanguages.ToList();

            if (Headers.TryGetValue("Content-Location", out string rawContentLocation) && !string.IsNullOrWhiteSpace(rawContentLocation))
                ContentLocation = MailHeaderDictionary.DecodeRfc2047Value(rawContentLocation);

            // Any Content-Length that parses as a long is taken as it is, including zero or
            // negative values.
            if (Headers.TryGetValue("Content-Length", out string rawContentLength) && long.TryParse(rawContentLength, out long contentLength))
                ContentLength = contentLength;
        }

        #region Properties

        public MailHeaderDictionary Headers { get; private set; }

        /// <summary>
        /// Returns a new stream from the stored buffer on each read, never the stored instance, or
        /// Stream.Null when no buffer is attached.
        /// </summary>
        public Stream HeaderStream
        {
            get
            {
                if (baseHeaderSream == Stream.Null)
                    return Stream.Null;

                if (baseHeaderSream is not ScatteredMemoryStream stream)
                    return Stream.Null;

                return stream.CreateNewStream();
            }
        }

        /// <summary>
        /// The decoded body. Base64, quoted-printable and uuencode are wrapped in decoding streams;
        /// every other encoding returns the bytes as stored.
        /// </summary>
        public Stream ContentStream
        {
            get
            {
                if (baseContentSream == Stream.Null)
                    return Stream.Null;

                if (baseContentSream is not ScatteredMemoryStream stream)
                    return Stream.Null;

                if (ContentTransferEncoding == ContentTransferEncoding.Base64)
                    return new Base64DecodeStream(stream.CreateNewStream());

                if (ContentTransferEncoding == ContentTransferEncoding.QuotedPrintable)
                    return new QuotedPrintableStream(stream.CreateNewStream());

                if (ContentTransferEncoding == ContentTransferEncoding.UUEncode)
                    return new UUDecodeStream(stream.CreateNewStream());

                return stream.CreateNewStream();
            }
        }

        /// <summary>
        /// The body bytes as stored, with no decoding, for callers that need the transfer-encoded
        /// form.
        /// </summary>
        public Stream EncodedStream
        {
            get 
            {
                if (baseContentSream == Stream.Null)
                    return Stream.Null;

                if (baseContentSream is not ScatteredMemoryStream stream)
                    return Stream.Null;

                return stream.CreateNewStream();
            }
        }

        /// <summary>
        /// Read-only wrapper, so callers cannot add or remove children.
        /// </summary>
        public IList<IMimePart> Subparts => subParts.AsReadOnly();

        public ContentType ContentType { get; internal set; }

        public string ContentId { get; private set; }

        public string ContentDescription { get; private set; }

        public ContentTransferEncoding ContentTransferEncoding { get; private set; }

        public string ContentMD5 { get; private set; }

        public IList<string> ContentLanguage => contentLanguage.AsReadOnly();

        public ContentDisposition ContentDisposition { get; private set; }

        public string ContentLocation { get; private set; }

        public long ContentLength { get; private set; }

        /// <summary>
        /// True only once a ScatteredMemoryStream has been attached, through the constructor or
        /// SetHeaders.
        /// </summary>
        public bool IsHeaderDownloaded => baseHeaderSream is ScatteredMemoryStream;

        public bool IsContentDownloaded => baseContentSream is ScatteredMemoryStream;

        #endregion

        #region IStoredMimePart

        /// <summary>
        /// This part has no synchronization key: the getter always returns null, and setting one
        /// throws NotSupportedException.
        /// </summary>
        public object SynchronizationKey
        {
            get => null;
            set => throw new NotSupportedException();
        }

        #endregion

        /// <summary>
        /// The root part reports "TEXT"; others report their dotted part name.
        /// </summary>
        public override string ToString() => partName ?? "TEXT";
    }
}
