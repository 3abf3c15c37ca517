using System;
using System.IO;
using System.Text;
using RenriVel.Mail;

namespace RenriVel.Protocols.AirSync.Protocol {
    public sealed partial class MimeStreamParser {
        /// <summary>
        /// Parses one entity that starts at the stream's position: its header block up to the
        /// empty line, then its body (ParseBody), which ends at the parent's boundary.
        /// </summary>
        private void Parse(string rawParentBoundary, Stream parseStream) {
            MyStreamReader reader = new MyStreamReader(parseStream, Encoding.ASCII);
            StringBuilder headerBlock = new StringBuilder();
            string line;

            while ((line = reader.ReadLine()) != null && line.Length > 0) {
                headerBlock.Append(line).Append("\r\n");
            }
            headerBlock.Append("\r\n");

            MailHeaderDictionary headers = new MailHeaderDictionary(new MemoryStream(Encoding.ASCII.GetBytes(headerBlock.ToString())));

            // The body starts right after the empty line, whatever the reader buffered ahead.
            parseStream.Seek(reader.Position, SeekOrigin.Begin);
            ParseBody(rawParentBoundary, headers, parseStream);
        }

        /// <summary>
        /// A line reader over a seekable stream that knows the stream offset just past the last
        /// line it returned (line break included), though it reads the stream ahead in blocks.
        /// </summary>
        private sealed class MyStreamReader {
            private readonly Stream stream;
            private readonly Encoding encoding;
            private readonly byte[] buffer = new byte[4096];
            private int index;
            private int count;

            public MyStreamReader(Stream stream, Encoding encoding) {
                this.stream = stream;
                this.encoding = encoding;
            }

            /// <summary>
            /// The stream offset of the first byte not yet returned: the stream's own position less
            /// what is read ahead, so it stays right when others move the stream after a discard.
            /// </summary>
            public long Position => stream.Position - (count - index);

            /// <summary>
            /// The next line without its CR LF, LF or CR; null at the end of the stream.
            /// </summary>
            public string ReadLine() {
                MemoryStream line = new MemoryStream();
                int b;

                while ((b = ReadByte()) >= 0) {
                    if (b == '\n') {
                        return encoding.GetString(line.GetBuffer(), 0, (int)line.Length);
                    }
                    if (b == '\r') {
                        if (PeekByte() == '\n') {
                            ReadByte();
                        }
                        return encoding.GetString(line.GetBuffer(), 0, (int)line.Length);
                    }
                    line.WriteByte((byte)b);
                }

                return line.Length > 0 ? encoding.GetString(line.GetBuffer(), 0, (int)line.Length) : null;
            }

            /// <summary>
            /// Drops what was read ahead; reading goes on from the stream's current position.
            /// </summary>
            public void DiscardBufferedData() {
                index = count = 0;
            }

            private int PeekByte() {
                if (index == count && !Fill()) {
                    return -1;
                }
                return buffer[index];
            }

            private int ReadByte() {
                if (index == count && !Fill()) {
                    return -1;
                }
                return buffer[index++];
            }

            private bool Fill() {
                index = 0;
                count = stream.Read(buffer, 0, buffer.Length);
                return count > 0;
            }
        }
    }
}
