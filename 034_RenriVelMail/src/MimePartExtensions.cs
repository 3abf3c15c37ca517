/*
 * Walks a parsed MIME tree to split displayable body content from attachments, and writes parts
 * back out as headers and streams. FindBodies and HasBodies choose body content per multipart
 * subtype: the root child for related, the signed content for signed, each child's first body for
 * alternative, and non-attachment children for the rest. TraverseAttachments reports through a
 * callback the parts those rules leave out, skipping the related root and the detached signature.
 * IsMixedAttachment and HasMultipleInlineTextsAndNoNestedMultiparts are the shared tests behind
 * all three. GetSeekableEncodedStream rebuilds a part's wire form as one seekable stream with
 * boundary lines between children, and TrySeekToBoundary scans raw data for the next boundary or
 * parent-boundary line.
 */
using RenriVel.Attachments;
using RenriVel.Streams;
using System.Text;

namespace RenriVel.Mail
{
    public static class MimePartExtensions
    {
        #region Inner Types

        /// <summary>
        /// Receives the part's path (the caller's path with one-based child indexes appended, e.g.
        /// "1" becomes "1.2"), the part, the root handed to TraverseAttachments, and true when the
        /// traversal classes the part as an inline or related resource rather than a standalone
        /// attachment.
        /// </summary>
        public delegate void AttachmentDelegate(string path, IMimePart part, IMimePart root, bool isLinkedResource = false);
        /// <summary>
        /// Receives each non-multipart part that TraverseAttachments reaches, before that part is
        /// classified.
        /// </summary>
        public delegate void MimePartDelegate(IMimePart part);

        #endregion

        #region Methods

        /// <summary>
        /// No-op used when TraverseAttachments gets a null callback, so the walk can still feed
        /// leafDelegate.
        /// </summary>
        internal static void DummyAttachmentDelegate(string path, IMimePart part, IMimePart root, bool isLinkedResource = false)
        {

        }

        /// <summary>
        /// True when the part has no multipart child and more than one inline text child. For
        /// example, text/plain and text/html without a disposition plus an image/png give a count
        /// of 2, so the result is true; adding any nested multipart makes it false.
        /// </summary>
        private static bool HasMultipleInlineTextsAndNoNestedMultiparts(IMimePart part)
        {
            var textParts = 0;

            foreach (var subpart in part.Subparts)
            {
                // Any nested multipart disqualifies the whole part at once, even when it comes
                // after several text children.
                if (subpart.ContentType.Type.Equals("multipart", StringComparison.OrdinalIgnoreCase))
                    return false;

                if (subpart.ContentType.Type.Equals("text", StringComparison.OrdinalIgnoreCase))
                {
                    // A text child with no Content-Disposition counts as inline.
                    if (subpart.ContentDisposition?.Inline ?? true)
                        textParts++;
                }
            }

            return textParts > 1;
        }

        /// <summary>
        /// Recursively reports every non-body part of the tree to attachmentDelegate, with a path
        /// naming its position. multipartSubType is the subtype of the part's direct parent and
        /// decides how a leaf is classified. leafDelegate, when given, sees every leaf reached,
        /// whether body or attachment. root is passed unchanged to every callback.
        /// </summary>
        public static void TraverseAttachments(this IMimePart part, string path, string? multipartSubType, AttachmentDelegate attachmentDelegate, MimePartDelegate? leafDelegate = null, IMimePart? root = null)
        {
            attachmentDelegate ??= DummyAttachmentDelegate;
            // Type and subtype comparisons in this method are ordinal and case-sensitive, so
            // "Multipart" would be handled as a leaf.
            if (part.ContentType.Type.Equals("multipart"))
            {
                string? subtype = part.ContentType.Subtype;

                // A flat mixed part with several inline texts forms one sequential body (see
                // FindBodies). Its children are classified here directly instead of recursing, and
                // its inline texts are left out as body content.
                if (subtype.Equals("mixed") && HasMultipleInlineTextsAndNoNestedMultiparts(part))
                {
                    var childIndex = 0;
                    foreach (var subpart in part.Subparts)
                    {
                        // Incremented first, so indexes start at 1.
                        childIndex++;

                        string childPath = $"{path}.{childIndex}";

                        // Explicitly non-inline children are plain attachments. Other non-text
                        // children, whether inline or without a disposition, are flagged as linked
                        // resources.
                        if (subpart.ContentDisposition?.Inline == false)
                            attachmentDelegate(childPath, subpart, root!, false);
                        else if(!subpart.ContentType.Type.Equals("text"))
                            attachmentDelegate(childPath, subpart, root!, true);
                    }

                    return;
                }

                // The start parameter names, by Content-ID, the root part of a multipart/related.
                string? multipartRelatedStart = part.ContentType.GetParameter("start");

                var childPartIndex = 0;

                foreach (var subpart in part.Subparts)
                {
                    // Counted before any skip, so a skipped child still uses up its number and
                    // later siblings keep position-based paths. For example, in a related part
                    // whose root comes first, the next child is path.2.
                    childPartIndex++;

                    // The detached signature of a multipart/signed is neither body nor attachment,
                    // so it is not visited.
                    if (subtype.Equals("signed") && subpart.ContentType.MediaType.Equals("application/x-pkcs7-signature"))
                        continue;

                    // The root of a related part is body content and is skipped: the child whose
                    // Content-ID equals start, or, without start, the first child if it yields
                    // bodies. Multipart children are never skipped here; the walk recurses into
                    // them instead.
                    if (subtype.Equals("related") && !subpart.ContentType.Type.Equals("multipart"))
                    {
                        if (multipartRelatedStart != null && subpart.ContentId == multipartRelatedStart)
                            continue;

                        if (multipartRelatedStart == null && childPartIndex == 1 && subpart.HasBodies())
                            continue;
                    }

                    var childpath = $"{path}.{childPartIndex}";

                    // Passes this part's subtype, so the child's leaf handling knows what kind of
                    // parent it has.
                    TraverseAttachments(subpart, childpath, subtype, attachmentDelegate, leafDelegate, root);
                }
            }
            else
            {
                // Runs before classification, for body and attachment leaves alike.
                if (leafDelegate != null)
                    leafDelegate(part);

                // Inside related, every leaf that gets this far is reported. Parts with an
                // unrecognised transfer encoding, and parts with neither Content-ID nor
                // Content-Location, are plain attachments; the rest are linked resources.
                if (multipartSubType == "related")
                {
                    if (part.ContentTransferEncoding == ContentTransferEncoding.Other)
                    {
                        attachmentDelegate(path, part, root!, false);
                        return;
                    }

                    if (string.IsNullOrEmpty(part.ContentId)
                        && string.IsNullOrEmpty(part.ContentLocation))
                    {
                        attachmentDelegate(path, part, root!, false);
                        return;
                    }

                    attachmentDelegate(path, part, root!, true);
                    return;
                }

                // Outside related, only parts flagged by IsMixedAttachment are reported; unnamed
                // inline text produces no callback.
                if (IsMixedAttachment(part))
                {
                    // Inline with a Content-ID or Content-Location makes a linked resource. These
                    // are null checks, unlike the related branch, so an empty string still counts.
                    if (part.ContentDisposition != null && part.ContentDisposition.Inline && (part.ContentId != null || part.ContentLocation != null))
                    {
                        attachmentDelegate(path, part, root!, true);
                        return;
                    }

                    attachmentDelegate(path, part, root!, false);
                    return;
                }
            }
        }

        /// <summary>
        /// True when a leaf must be handled as an attachment rather than body text: an unrecognised
        /// transfer encoding, any non-text type, an explicit non-inline disposition, or a name
        /// parameter on the content type. For example, text/plain; name="notes.txt" is an
        /// attachment even when inline, while text/html with no disposition and no name is not.
        /// </summary>
        public static bool IsMixedAttachment(this IMimePart part)
        {
            if(part.ContentTransferEncoding == ContentTransferEncoding.Other)
                return true;

            if (!part.ContentType.Type.Equals("text"))
                return true;

            if (part.ContentDisposition != null && !part.ContentDisposition.Inline)
                return true;

            if (!string.IsNullOrEmpty(part.ContentType.Name))
                return true;

            return false;
        }

        /// <summary>
        /// Answers whether body selection would find any displayable body, without building body
        /// objects. Multiparts dispatch on subtype with case-sensitive matches. A leaf counts when
        /// its disposition is inline, or, with no disposition, when it is text or image.
        /// </summary>
        public static bool HasBodies(this IMimePart part)
        {
            if (part.ContentType.Type.Equals("multipart"))
            {
                string subtype = part.ContentType.Subtype;

                switch (subtype)
                {
                    case "alternative":
                        foreach (var subpart in part.Subparts)
                        {
                            if (HasBodies(subpart))
                                return true;
                        }

                        return false;
                    case "signed":
                        // Requires exactly two children and checks only the first, the signed
                        // content.
                        return part.Subparts.Count == 2 && HasBodies(part.Subparts[0]);
                    case "related":

                        // An empty related part has no root and therefore no bodies.
                        if (part.Subparts.Count == 0)
                            return false;

                        string? start;
                        // With a non-blank start parameter, only the child whose Content-ID equals
                        // it is checked, and no match means no bodies. Otherwise the first child
                        // is taken as the root.
                        if(part.ContentType.Parameters.TryGetValue("start", out start) && !string.IsNullOrWhiteSpace(start))
                        {
                            foreach (IMimePart item in part.Subparts)
                            {
                                if(item.ContentId == start)
                                    return HasBodies(item);
                            }

                            return false;
                        }
                        
                        return HasBodies(part.Subparts[0]);
                    case "mixed":

                        // A flat mixed part with several inline texts always has bodies. Otherwise
                        // mixed breaks out to the generic scan below, as do subtypes not listed
                        // here.
                        if (HasMultipleInlineTextsAndNoNestedMultiparts(part))
                            return true;

                        break;
                }

                foreach (var subpart in part.Subparts)
                {
                    // Only multipart children and non-attachment leaves are checked, so a mixed
                    // part holding just a PDF returns false.
                    if (subpart.ContentType.Type.Equals("multipart") || !IsMixedAttachment(subpart))
                    {
                        if (HasBodies(subpart))
                            return true;
                    } 
                }

                return false;
            }

            // For a leaf, an explicit disposition decides whatever the type: inline means yes,
            // anything else means no.
            if (part.ContentDisposition != null)
                return part.ContentDisposition.Inline;

            // With no disposition, only text and image leaves count.
            if (part.ContentType.Type.Equals("text"))
                return true;

            if (part.ContentType.Type.Equals("image"))
                return true;

            return false;
        }

        /// <summary>
        /// Builds the bodies for display using the same subtype choices as HasBodies, returning
        /// body objects instead of a yes or no. Leaves become SimpleBody, alternatives merge into
        /// one AlternativeBody, and flat mixed texts merge into one SequentialBody. An empty array
        /// means no body.
        /// </summary>
        public static IBody[] FindBodies(this IMimePart part)
        {
            if (part.ContentType.Type.Equals("multipart"))
            {
                // Collects the bodies beyond the first that any alternative child yields; they are
                // returned after the AlternativeBody.
                List<IBody>? head = null;

                switch (part.ContentType.Subtype)
                {
                    case "alternative":

                        List<IBody> alternativeBodies = new List<IBody>();

                        foreach (var subpart in part.Subparts)
                        {
                            var tb = subpart.FindBodies();

                            // Each child's first body becomes one alternative.
                            if (tb.Length >= 1)
                                alternativeBodies.Add(tb[0]);

                            if (tb.Length <= 1)
                                continue;

                            if (head == null)
                                head = new List<IBody>();

                            // Adding all of tb and then removing the element at Count - tb.Length
                            // drops tb[0], which already went into the alternatives. For example,
                            // a child yielding [A, B, C] puts A into alternativeBodies and leaves
                            // B and C in head.
                            head.AddRange(tb);
                            head.RemoveAt(head.Count - tb.Length);
                        }

                        if (alternativeBodies.Count == 0)
                            return Array.Empty<IBody>();

                        if (head != null)
                        {
                            // Result order is the AlternativeBody first, then the extra bodies in
                            // child order.
                            head.Insert(0, new AlternativeBody(alternativeBodies.ToArray()));
                            return head.ToArray();
                        }

                        return new AlternativeBody[] { new AlternativeBody(alternativeBodies.ToArray()) };
                    case "signed":

                        // Takes the bodies of the first child, the signed content.
                        if (part.Subparts.Count > 0)
                            return part.Subparts[0].FindBodies();

                        return Array.Empty<IBody>();
                    case "related":

                        if (part.Subparts.Count == 0)
                            return Array.Empty<IBody>();

                        string? start;
                        // Picks the root the same way as HasBodies: the child matching a non-blank
                        // start, nothing if no child matches, otherwise the first child.
                        if (part.ContentType.Parameters.TryGetValue("start", out start) && !string.IsNullOrWhiteSpace(start))
                        {
                            foreach (IMimePart item in part.Subparts)
                            {
                                if (item.ContentId == start)
                                    return item.FindBodies();
                            }

                            return Array.Empty<IBody>();
                        }

                        return part.Subparts[0].FindBodies();
                    case "mixed":

                        if (HasMultipleInlineTextsAndNoNestedMultiparts(part))
                        {
                            List<IBody> sequentialBodies = new List<IBody>();

                            foreach (IMimePart subpart in part.Subparts)
                            {
                                // Every child not explicitly marked non-inline becomes a
                                // SimpleBody, in original order. This includes inline non-text
                                // parts such as images.
                                if (subpart.ContentDisposition?.Inline == false)
                                    continue;

                                sequentialBodies.Add(new SimpleBody(subpart));
                            }

                            // SequentialBody's constructor throws on an empty array, so the empty
                            // case returns no bodies instead.
                            if (sequentialBodies.Count == 0)
                                return Array.Empty<IBody>();

                            return new SequentialBody[]
                            {
                                new SequentialBody(sequentialBodies.ToArray())
                            };
                        }

                        // A mixed part without that layout is handled like any other subtype.
                        goto default;

                    default:

                        List<IBody> bodies = new List<IBody>();

                        foreach (var subpart in part.Subparts)
                        {
                            // Attachment leaves are skipped; the bodies of all other children are
                            // concatenated in order.
                            if(subpart.ContentType.Type.Equals("multipart") || !IsMixedAttachment(subpart))
                                bodies.AddRange(subpart.FindBodies());
                        }

                        return bodies.ToArray();
                }
            }

            // Leaf rules match HasBodies: the disposition decides when present, otherwise only
            // text and image leaves count.
            if (part.ContentDisposition != null)
            {
                if (part.ContentDisposition.Inline)
                    return new SimpleBody[] { new SimpleBody(part) };

                return Array.Empty<IBody>();
            }

            if (part.ContentType.Type.Equals("text"))
                return new SimpleBody[] { new SimpleBody(part) };

            if (part.ContentType.Type.Equals("image"))
                return new SimpleBody[] { new SimpleBody(part) };

            return Array.Empty<IBody>();
        }

        /// <summary>
        /// Writes the envelope fields and MIME-Version as MailComposer writes them (the header of
        /// a message), replacing any the headers already hold.
        /// </summary>
        public static void WriteToHeaders(this IMailEnvelope envelope, MailHeaderDictionary headers)
        {
            // Composes headers from the envelope with an empty MIME part, keeping only the fields
            // named below.
            var composed = new MailComposer(envelope, MailComposer.MimePart.Empty).Headers;
            // For each name, existing fields are removed first, then every composed field with
            // that name is copied in (case-insensitive). A name the composer left out therefore
            // ends up absent, and fields are added in this list's order.
            foreach (var name in new[] { "Date", "Subject", "From", "Sender", "Reply-To", "To", "Cc", "Bcc", "Message-ID", "In-Reply-To", "References", "Importance", "X-Priority", "MIME-Version" })
            {
                headers.Remove(name);
                foreach (var field in composed)
                {
                    if (string.Equals(field.Key, name, StringComparison.OrdinalIgnoreCase))
                        headers.Add(field.Key, field.Value);
                }
            }
        }

        /// <summary>
        /// Rewrites the six Content-* headers from the part's properties, replacing existing
        /// values. A transfer encoding outside the five listed values gets no
        /// Content-Transfer-Encoding header, and a null description, disposition, id or location
        /// leaves that header out.
        /// </summary>
        public static void WriteToHeaders(this IMimePart mimePart, MailHeaderDictionary headers)
        {
            headers.Remove("Content-Type");
            headers.Remove("Content-Transfer-Encoding");
            headers.Remove("Content-Description");
            headers.Remove("Content-Disposition");
            headers.Remove("Content-Id");
            headers.Remove("Content-Location");

            headers.Add("Content-Type", mimePart.ContentType.ToString());

            if (mimePart.ContentTransferEncoding == ContentTransferEncoding.Base64)
                headers.Add("Content-Transfer-Encoding", "base64");
            else if (mimePart.ContentTransferEncoding == ContentTransferEncoding.QuotedPrintable)
                headers.Add("Content-Transfer-Encoding", "quoted-printable");
            else if (mimePart.ContentTransferEncoding == ContentTransferEncoding.SevenBit)
                headers.Add("Content-Transfer-Encoding", "7bit");
            else if (mimePart.ContentTransferEncoding == ContentTransferEncoding.EightBit)
                headers.Add("Content-Transfer-Encoding", "8bit");
            else if (mimePart.ContentTransferEncoding == ContentTransferEncoding.Binary)
                headers.Add("Content-Transfer-Encoding", "binary");

            if (mimePart.ContentDescription != null)
                headers.Add("Content-Description", mimePart.ContentDescription);

            if (mimePart.ContentDisposition != null)
                headers.Add("Content-Disposition", mimePart.ContentDisposition.ToString());

            // The part's value gets angle brackets added, e.g. part1 becomes <part1>.
            if (mimePart.ContentId != null)
                headers.Add("Content-Id", "<" + mimePart.ContentId + ">");

            if (mimePart.ContentLocation != null)
                headers.Add("Content-Location", "<" + mimePart.ContentLocation + ">");
        }

        /// <summary>
        /// Returns a seekable stream of the part's encoded form. When aggregatedStream is given,
        /// everything is appended to it and that same instance is returned. Without it, a multipart
        /// or an enumerable leaf gets a new AggregatedStream, while a single leaf stream is
        /// returned directly, buffered first if it cannot seek.
        /// </summary>
        public static Stream GetSeekableEncodedStream(this IMimePart mimePart, AggregatedStream? aggregatedStream = null)
        {
            // The type test here ignores case. multipart/signed, and multiparts without a
            // boundary, fall to the leaf path, so their EncodedStream is used as is rather than
            // rebuilt from children.
            if (mimePart.ContentType.Type.Equals("multipart", StringComparison.OrdinalIgnoreCase)
                && !mimePart.ContentType.Subtype.Equals("signed", StringComparison.OrdinalIgnoreCase)
                && mimePart.ContentType.Boundary != null)
            {
                var boundary = mimePart.ContentType.Boundary;

                aggregatedStream ??= new AggregatedStream();

                // The part's own ContentStream comes before the first boundary line.
                aggregatedStream.AddStream(mimePart.ContentStream);

                // Each child is laid out as --boundary CRLF, its header stream, its encoded
                // content appended recursively into the same aggregate (the return value is not
                // needed), then a NewlineStream. For boundary "b" with two children this gives
                // --b, headers, content, newline, --b, headers, content, newline, --b--.
                foreach (var subpart in mimePart.Subparts)
                {
                    aggregatedStream.AddStream(new ScatteredMemoryStream(Encoding.ASCII.GetBytes("--" + boundary + "\r\n")));
                    aggregatedStream.AddStream(subpart.HeaderStream);
                    subpart.GetSeekableEncodedStream(aggregatedStream);
                    aggregatedStream.AddStream(new NewlineStream());
                }

                aggregatedStream.AddStream(new ScatteredMemoryStream(Encoding.ASCII.GetBytes("--" + boundary + "--\r\n")));

                return aggregatedStream;
            }

            var stream = mimePart.EncodedStream;

            if (!stream.CanSeek)
            {
                // A non-seekable stream that also enumerates inner streams is flattened. Seekable
                // pieces are appended as they are, nested enumerations are walked recursively, and
                // only non-seekable pieces are buffered.
                if (stream is IEnumerable<Stream> streams)
                {
                    aggregatedStream ??= new AggregatedStream();

                    void FixAggregatedStream(AggregatedStream output, IEnumerable<Stream> input)
                    {
                        foreach (var item in input)
                        {
                            if(item.CanSeek)
                            {
                                output.AddStream(item);
                                continue;
                            }

                            if(item is IEnumerable<Stream> inputEnumerator)
                            {
                                FixAggregatedStream(output, inputEnumerator);
                                continue;
                            }

                            output.AddStream(FixNonSeekableStream(item));
                        }
                    }

                    FixAggregatedStream(aggregatedStream, streams);
                }
                else
                {
                    // A plain non-seekable stream is buffered whole.
                    var tempStream = FixNonSeekableStream(stream);

                    if (aggregatedStream == null)
                        return tempStream;

                    aggregatedStream.AddStream(tempStream);
                }

                return aggregatedStream;
            }

            // A seekable leaf stream is used without copying.
            if (aggregatedStream == null)
                return stream;

            aggregatedStream.AddStream(stream);

            return aggregatedStream;

            // Reads the source to its end into a ScatteredMemoryStream using a 64 KiB
            // (65,536-byte) copy buffer, then rewinds so readers start at offset 0.
            static Stream FixNonSeekableStream(Stream stream)
            {
                ScatteredMemoryStream restructuredStream = new ScatteredMemoryStream();
                stream.CopyTo(restructuredStream, 1024 * 64);
                restructuredStream.Seek(0, SeekOrigin.Begin);
                return restructuredStream;
            }
        }

        /// <summary>
        /// Scans forward from the current position for a delimiter line: "--boundary",
        /// "--parentBoundary" or "--parentBoundary--", followed by optional spaces or tabs and a
        /// line break. On success the stream is left just after the line break,
        /// boundaryStartPosition is set to the first dash, and parent reports whether the parent
        /// name matched. Returns false without reading when both names are null, and false when the
        /// data ends with no match.
        /// </summary>
        internal static bool TrySeekToBoundary(this Stream stream, string? boundary, string? parentBoundary, out bool parent, out long boundaryStartPosition)
        {
            parent = false;
            boundaryStartPosition = stream.Position;

            if (boundary == null && parentBoundary == null)
                return false;

            // Data is read in 256-byte chunks. A match may span chunk ends; the state and the
            // remaining spans carry it over.
            Span<byte> buffer = stackalloc byte[256];

            ReadOnlySpan<char> remainingBoundary = default;
            ReadOnlySpan<char> remainingParentBoundary = default;

            // Whitespace skips the rest of a non-delimiter line, NewLines skips line breaks, and
            // the dash states expect --. Boundary compares names, PossibleEndBoundary and
            // EndBoundary handle the -- after a parent name, and LeadingWhiteSpace and LF finish
            // the line.
            const int Whitespace = 0;
            const int NewLines = 1;
            const int PreBoundaryDash1 = 2;
            const int PreBoundaryDash2 = 3;
            const int Boundary = 4;
            const int PossibleEndBoundary = 5;
            const int EndBoundary = 6;
            const int LeadingWhiteSpace = 7;
            const int LF = 8;

            // Starts expecting a dash, because the current position is taken as the beginning of a
            // line.
            int state = PreBoundaryDash1;

            // isEndBoundary is set when the own boundary name matches and cleared by a closing
            // parent --. endParentBoundaryMatched records a parent name match and is what parent
            // is usually set from.
            bool isEndBoundary = false;
            bool endParentBoundaryMatched = false;

            // Offset of the first dash on the line being tested; it starts at the starting
            // position.
            long tempBoundaryStart = boundaryStartPosition;

            while (true)
            {
                // A read of zero ends the loop and falls through to the end-of-stream checks.
                int read = stream.Read(buffer);

                if (read <= 0)
                    break;

                var tempBuffer = buffer.Slice(0, read);

                switch (state)
                {
                    case Whitespace:
                        {
                            // Looks only for CR or LF; everything else on the line is skipped. If
                            // this chunk has none, the next chunk keeps skipping.
                            int endOfWhiteSpace = tempBuffer.IndexOfAny((byte)'\r', (byte)'\n');

                            if (endOfWhiteSpace < 0)
                                break;

                            tempBuffer = tempBuffer.Slice(endOfWhiteSpace + 1);

                            state = NewLines;

                            goto case NewLines;
                        }
                    case NewLines:
                        {
                            while (!tempBuffer.IsEmpty && (tempBuffer[0] == '\r' || tempBuffer[0] == '\n'))
                            {
                                tempBuffer = tempBuffer.Slice(1);
                            }

                            if(tempBuffer.IsEmpty)
                                break;

                            // stream.Position is past the whole chunk, so subtracting the unread
                            // bytes gives the absolute offset of the line's first byte. For
                            // example, position 1256 after a read with 200 bytes left gives 1056.
                            tempBoundaryStart = stream.Position - tempBuffer.Length;

                            state = PreBoundaryDash1;

                            goto case PreBoundaryDash1;
                        }
                    case PreBoundaryDash1:
                        {
                            // A line not starting with -- cannot be a delimiter, so the rest of it
                            // is skipped.
                            if (tempBuffer[0] != '-')
                            {
                                state = Whitespace;
                                goto case Whitespace;
                            }

                            tempBuffer = tempBuffer.Slice(1);

                            state = PreBoundaryDash2;

                            // An empty slice means the chunk ended right after this dash; the next
                            // read resumes in the new state.
                            if(tempBuffer.IsEmpty)
                                break;

                            goto case PreBoundaryDash2;
                        }
                    case PreBoundaryDash2:
                        {
                            if (tempBuffer[0] != '-')
                            {
                                state = Whitespace;
                                goto case Whitespace;
                            }

                            tempBuffer = tempBuffer.Slice(1);

                            state = Boundary;

                            // Both names are matched from the same offset, and each remaining span
                            // shrinks as chunks match it partially.
                            if (boundary != null)
                                remainingBoundary = boundary.AsSpan();

                            if(parentBoundary != null)
                                remainingParentBoundary = parentBoundary.AsSpan();

                            if(tempBuffer.IsEmpty)
                                break;

                            goto case Boundary;
                        }
                    case Boundary:
                        {
                            // The own boundary is tried first. A full match moves to
                            // LeadingWhiteSpace, so the own name is accepted only when spaces,
                            // tabs or a line break follow it; a line such as --boundary-- is
                            // skipped.
                            if (boundary != null && !remainingBoundary.IsEmpty)
                            {
                                // When the whole remaining name fits in the chunk it is compared
                                // at once. Otherwise the chunk is compared with the start of the
                                // remaining name, and the rest is kept for the next read.
                                if (remainingBoundary.Length <= tempBuffer.Length)
                                {
                                    if (Matches(tempBuffer, remainingBoundary))
                                    {
                                        isEndBoundary = true;
                                        tempBuffer = tempBuffer.Slice(remainingBoundary.Length);
                                        state = LeadingWhiteSpace;

                                        if(tempBuffer.IsEmpty)
                                            break;

                                        goto case LeadingWhiteSpace;
                                    }

                                    // A mismatch clears the span, which ends this candidate for
                                    // the line.
                                    remainingBoundary = default;
                                }
                                else
                                {
                                    if (Matches(remainingBoundary, tempBuffer))
                                    {
                                        remainingBoundary = remainingBoundary.Slice(tempBuffer.Length);
                                    }
                                    else
                                    {
                                        remainingBoundary = default;
                                    }
                                }
                            }

                            // The parent name is tried only if the own name did not already match
                            // in full on this line.
                            if (parentBoundary != null && !remainingParentBoundary.IsEmpty)
                            {
                                if (remainingParentBoundary.Length <= tempBuffer.Length)
                                {
                                    if (Matches(tempBuffer, remainingParentBoundary))
                                    {
                                        endParentBoundaryMatched = true;
                                        tempBuffer = tempBuffer.Slice(remainingParentBoundary.Length);
                                        state = PossibleEndBoundary;

                                        if(tempBuffer.IsEmpty)
                                            break;

                                        goto case PossibleEndBoundary;
                                    }

                                    remainingParentBoundary = default;
                                }
                                else
                                {
                                    if (Matches(remainingParentBoundary, tempBuffer))
                                    {
                                        remainingParentBoundary = remainingParentBoundary.Slice(tempBuffer.Length);
                                    }
                                    else
                                    {
                                        remainingParentBoundary = default;
                                    }
                                }
                            }

                            // While either name is still partly matched, wait for the next chunk;
                            // once both have failed, the line is skipped.
                            if (!remainingBoundary.IsEmpty || !remainingParentBoundary.IsEmpty)
                                break;

                            state = Whitespace;

                            if(tempBuffer.IsEmpty)
                                break;

                            goto case Whitespace;
                        }
                    case PossibleEndBoundary:
                        {
                            // After a parent name, a dash may start the closing --, and whitespace
                            // or a line break ends an ordinary parent delimiter. Anything else
                            // means a longer name, so the line is skipped.
                            var next = tempBuffer[0];

                            if (next == '-')
                            {
                                tempBuffer = tempBuffer.Slice(1);
                                state = EndBoundary;
                                if(tempBuffer.IsEmpty)
                                    break;
                                goto case EndBoundary;
                            }

                            if (next == ' ' || next == '\t' || next == '\r' || next == '\n')
                            {
                                state = LeadingWhiteSpace;
                                goto case LeadingWhiteSpace;
                            }

                            state = Whitespace;
                            goto case Whitespace;
                        }
                    case EndBoundary:
                        {
                            if (tempBuffer[0] != '-')
                            {
                                state = Whitespace;
                                goto case Whitespace;
                            }

                            tempBuffer = tempBuffer.Slice(1);

                            // A closing parent delimiter (--parent--) clears isEndBoundary, then
                            // finishes the line like the other delimiters.
                            isEndBoundary = false;

                            state = LeadingWhiteSpace;

                            if(tempBuffer.IsEmpty)
                                break;

                            goto case LeadingWhiteSpace;
                        }
                    case LeadingWhiteSpace:
                        {
                            // Trailing spaces and tabs after the delimiter are allowed.
                            while (!tempBuffer.IsEmpty && (tempBuffer[0] == ' ' || tempBuffer[0] == '\t'))
                                tempBuffer = tempBuffer.Slice(1);

                            if(tempBuffer.IsEmpty)
                                break;

                            var lineBreak = tempBuffer[0];

                            // LF ends the line at once. CR moves to LF, which also consumes a
                            // following LF, so CRLF, LF and a lone CR all end the line.
                            if (lineBreak == '\r' || lineBreak == '\n')
                            {
                                tempBuffer = tempBuffer.Slice(1);
                                parent = endParentBoundaryMatched;
                                if (lineBreak == (byte)'\n')
                                {
                                    // Moves back over the unread chunk bytes so the stream sits
                                    // right after the delimiter line; setting Position requires a
                                    // seekable stream.
                                    stream.Position -= tempBuffer.Length;
                                    boundaryStartPosition = tempBoundaryStart;
                                    return true;
                                }
                                state = LF;
                                if(tempBuffer.IsEmpty)
                                    break;
                                goto case LF;
                            }

                            // Other text after the name makes the line a non-delimiter, so both
                            // flags are reset and the line is skipped.
                            isEndBoundary = false;
                            endParentBoundaryMatched = false;
                            state = Whitespace;
                            goto case Whitespace;
                        }
                    case LF:
                        {
                            if(tempBuffer[0] == '\n')
                                tempBuffer = tempBuffer.Slice(1);

                            stream.Position -= tempBuffer.Length;
                            boundaryStartPosition = tempBoundaryStart;

                            return true;
                        }
                }
            }

            // At end of data, a delimiter with no line break after it still counts, and the stream
            // stays at its end. A parent name right at the end reports parent unless the own name
            // had matched, and a name followed only by whitespace or CR reports the parent-match
            // flag. A partial "--parent-" falls through to false.
            switch (state)
            {
                case PossibleEndBoundary:
                    parent = !isEndBoundary;
                    boundaryStartPosition = tempBoundaryStart;
                    return true;
                case LeadingWhiteSpace:
                case LF:
                    parent = endParentBoundaryMatched;
                    boundaryStartPosition = tempBoundaryStart;
                    return true;
            }

            // In any other state, end of data means no match; boundaryStartPosition keeps the
            // starting position and the stream is left at its end.
            return false;

        }
        /// <summary>
        /// Compares each byte of b with the char at the same index of a, narrowed to a byte. Only
        /// b's length is walked, so this checks a short chunk against the start of a longer name;
        /// the caller ensures a is at least as long as b.
        /// </summary>
        internal static bool Matches(in ReadOnlySpan<char> a, in Span<byte> b)
        {
            for (var i = 0; i < b.Length; i++)
            {
                if (b[i] != (byte)a[i])
                    return false;
            }

            return true;
        }
        /// <summary>
        /// Compares the first b.Length bytes of a with the name b, narrowing each char to its low 8
        /// bits; the caller ensures a holds at least that many bytes.
        /// </summary>
        internal static bool Matches(in Span<byte> a, in ReadOnlySpan<char> b)
        {
            for (var i = 0; i < b.Length; i++)
            {
                if (a[i] != (byte)b[i])
                    return false;
            }

            return true;
        }
        #endregion
    }
}
