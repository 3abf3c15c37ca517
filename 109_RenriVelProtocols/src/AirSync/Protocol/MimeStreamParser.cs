using System;
using System.IO;
using System.Text;
using RenriVel.Mail;
using RenriVel.Streams;

namespace RenriVel.Protocols.AirSync.Protocol {
    public sealed partial class MimeStreamParser {
        /// <summary>
        /// Raised once per entity, with that entity's headers and the shared stream, before its
        /// body is scanned. Listeners that read the stream move its position, and the scan below
        /// goes on from wherever the reader then stands.
        /// </summary>
        public event Action<MailHeaderDictionary, Stream> BodyHandler;
        public void Parse(Stream mailStream) {
            // A null parent boundary marks the top-level message. Its body runs to the end of the
            // stream, with no delimiter to stop at.
            Parse(null, mailStream);
        }

        private void ParseBody(
          string rawParentBoundary, MailHeaderDictionary headers, Stream parseStream
          ) {
            // we're going to assume any mail with an empty content-type
            // is just plain/text US-ASCII
            MyStreamReader reader = new MyStreamReader(parseStream, Encoding.ASCII);

            // At top level both delimiters stay null. ReadLine never returns null inside the loop,
            // so the comparisons against them never match.
            string boundary = rawParentBoundary == null ? null : "--" + rawParentBoundary;
            string endBoundary = rawParentBoundary == null ? null : boundary + "--";

            string line;
            // Only trailing spaces and tabs are stripped, and only from lines in a multipart body.
            // Delimiter lines with trailing blanks still match there, but leaf bodies compare
            // lines untrimmed.
            char[] TrimChars = new char[] { ' ', '\t' };

            if (BodyHandler != null)
                BodyHandler(headers, parseStream);

            // With no Content-Type header the body is treated as a single leaf, never as
            // multipart.
            ContentType type = null;
            if(headers.ContainsKey("content-type"))
            {
                type = new ContentType(headers["content-type"]);
            }

            // this is where the stream is left once we've
            // figured out the boundaries
            long bodySize = reader.Position;

            // The media type is compared case-sensitively against lowercase "multipart".
            if (type != null && type.Type.Equals("multipart"))
            {
                // possibly multiple parts, we need to process each
                // until we hit the final boundary
                string part_boundary = "--" + type.Boundary;

                // fullsize holds the reader position at the start of the line about to be read.
                // Adding the line's length gives the end of its content, excluding the line break.
                long fullsize = reader.Position;
                while ((line = reader.ReadLine()) != null)
                {
                    line = line.TrimEnd(TrimChars);
                    if (line == part_boundary)
                    {
                        // start of a new entity
                        parseStream.Seek(reader.Position, SeekOrigin.Begin);
                        // The reader buffers ahead of the stream, so its buffer has to be dropped
                        // after the seek. Otherwise it would hand back stale lines from before the
                        // new position.
                        reader.DiscardBufferedData();

                        // The child entity is parsed with this part's boundary as its parent
                        // boundary. It stops when it meets the next sibling delimiter or this
                        // multipart's closing delimiter.
                        Parse(type.Boundary, parseStream);
                    }
                    else if (line == boundary || line == endBoundary)
                    {
                        // end of this batch of parts, if it is nested
                        // we need to rewind the stream for the previous parser
                        break;
                    }

                    // bodySize is the offset just past the last content line, so the line break
                    // that belongs to the following delimiter is left out. For example, a line
                    // "abc" starting at offset 100 gives bodySize 103.
                    bodySize = fullsize + line.Length;
                    fullsize = reader.Position;
                }
            }
            else
            {
                // Same end tracking as the multipart branch. Here lines are compared without
                // trimming.
                long fullsize = reader.Position;

                while ((line = reader.ReadLine()) != null)
                {
                    // if we find our boundary, stop, we're done
                    if (line == boundary || line == endBoundary)
                    {
                        break;
                    }

                    bodySize = fullsize + line.Length;
                    fullsize = reader.Position;
                }
            }

            // This leaves the stream just past this entity's content, before the delimiter line.
            // The enclosing parser can then read that delimiter itself.
            parseStream.Seek(bodySize, SeekOrigin.Begin);
            reader.DiscardBufferedData();
        }
    }
}
