/*
 * Rewrites CDATA end markers as bytes pass through a readable stream, so that a "]]>" closing a
 * section nested inside another CDATA section becomes "]]]]><![CDATA[>" and no longer ends the
 * outer one. Read pulls a chunk from the source, WriteToConversionBuffer scans it byte by byte
 * against both markers and fills a queue, and ReadFromConversionBuffer copies from that queue to
 * the caller. Match positions, held bytes and nesting depth persist across Read calls, so markers
 * split between chunks are still found.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace RenriVel.Streams
{
    public class XmlCDATASanitizingStream : Stream
    {
        private CancellationToken cancellationToken;
        private readonly Stream inputStream;
        private readonly Queue<byte> conversionBuffer;
        private readonly byte[] cdataSectionStart = Encoding.ASCII.GetBytes("<![CDATA[");
        private readonly byte[] cdataSectionEnd = Encoding.ASCII.GetBytes("]]>");
        private readonly byte[] sanitizationString = Encoding.ASCII.GetBytes("]]]]><![CDATA[>");
        /// <summary>
        /// Holds the bytes of a partly matched end marker. They are enqueued only if the match
        /// fails, and are replaced by SanitizeCData if it completes.
        /// </summary>
        private List<byte> unwrittenBytes = new List<byte>();
        /// <summary>
        /// Counts start markers seen minus end markers handled, and never goes below zero. A value
        /// above one at an end marker means the section is nested.
        /// </summary>
        private int cdataLevel = 0;
        private byte cdataSectionStartMatchPosition = 0;
        private byte cdataSectionEndMatchPosition = 0;

        public XmlCDATASanitizingStream(Stream originalStream, bool sanitizeXMLCharacters = true, CancellationToken cToken = new CancellationToken())
        {
            cancellationToken = cToken;
            // When sanitizeXMLCharacters is true, the source is first wrapped in
            // XmlSanitizingStream, which gets the same token. Otherwise raw bytes are scanned.
            if (sanitizeXMLCharacters)
            {
                inputStream = new XmlSanitizingStream(originalStream, cancellationToken);
            }
            else { inputStream = originalStream; }
            conversionBuffer = new Queue<byte>();
        }



        public override bool CanRead
        {
            get { return inputStream.CanRead; }
        }

        public override bool CanSeek
        {
            get { return false; }
        }

        public override bool CanWrite
        {
            get { return false; }
        }

        public override long Length
        {
            get { throw new NotImplementedException(); }
        }

        public override long Position
        {
            get
            {
                throw new NotImplementedException();
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        public override void Flush()
        {
            throw new NotImplementedException();
        }



        /// <summary>
        /// Copies up to count queued bytes into buffer at offset and returns how many were real,
        /// setting slots past the queue's end to zero. With three bytes queued and count five,
        /// three are copied, two are zeroed, and 3 is returned.
        /// </summary>
        private int ReadFromConversionBuffer([In, Out] byte[] buffer, int offset, int count)
        {
            int realCount = 0;
            for (int i = 0; i < count; i++)
            {
                if (conversionBuffer.Count == 0)
                {
                    buffer[offset + i] = 0;
                }
                else
                {
                    buffer[offset + i] = conversionBuffer.Dequeue();
                    realCount++;
                }
            }
            return realCount;
        }

        private void WriteToConversionBuffer([In] byte[] buffer, int count)
        {
            //We have to keep track of number of unwritten potential end matching bytes, if eventually we don't match the bytes
            //then we need to write them, and if we match them, we don't need to.

            for (int i = 0; i < count; i++)
            {
                if (cdataSectionStart[cdataSectionStartMatchPosition] == buffer[i])
                {

                    cdataSectionStartMatchPosition++;
                }
                else
                {

                    cdataSectionStartMatchPosition = 0;
                }

                if (cdataSectionStartMatchPosition == cdataSectionStart.Length)
                {
                    cdataLevel++;
                    cdataSectionStartMatchPosition = 0;

                }
                // A byte that continues "]]>" is held rather than enqueued. On a mismatch the held
                // bytes go out first, keeping source order, and this byte is then enqueued below
                // because the position is back to zero.
                if (cdataSectionEnd[cdataSectionEndMatchPosition] == buffer[i])
                {
                    cdataSectionEndMatchPosition++;
                    unwrittenBytes.Add(buffer[i]);
                }
                else
                {
                    foreach (byte b in unwrittenBytes)
                    {
                        conversionBuffer.Enqueue(b);
                    }
                    unwrittenBytes.Clear();
                    cdataSectionEndMatchPosition = 0;
                }



                if (cdataSectionEndMatchPosition == cdataSectionEnd.Length)
                {
                    SanitizeCData();

                }
                else if (cdataSectionEndMatchPosition <= 0) { conversionBuffer.Enqueue(buffer[i]); }

            }
        }

        private void SanitizeCData()
        {
            // For "<![CDATA[a<![CDATA[b]]>c]]>", the inner end arrives at level 2 and becomes
            // "]]]]><![CDATA[>", dropping the level to 1. The outer end then passes as "]]>". An
            // end marker at level 0 is emitted unchanged.
            byte[] target = cdataLevel > 1 ? sanitizationString : cdataSectionEnd;
            foreach (byte b in target)
            {
                conversionBuffer.Enqueue(b);
            }
            cdataLevel = cdataLevel > 0 ? cdataLevel - 1 : 0;
            cdataSectionEndMatchPosition = 0;
            unwrittenBytes.Clear();
        }

        public override int Read([In, Out] byte[] buffer, int offset, int count)
        {
            // Cancellation is checked once per call, before any bytes are consumed, and surfaces
            // as a WebException with RequestCanceled status.
            if (cancellationToken.IsCancellationRequested) { throw new WebException("Web request was cancelled", WebExceptionStatus.RequestCanceled); }

            // When the queue already holds enough bytes, the source is not read, which lets output
            // that sanitization expanded drain first.
            if (conversionBuffer.Count >= count)
            {
                return ReadFromConversionBuffer(buffer, offset, count);
            }
            byte[] inputBuffer = new byte[count];
            int size = inputStream.Read(inputBuffer, 0, count); ;
            WriteToConversionBuffer(inputBuffer, size);
            // A read returning zero means the source has ended, so a pending partial marker can
            // never complete and its held bytes are released as plain output.
            if (size <= 0 && unwrittenBytes.Count > 0)
            {
                foreach (byte b in unwrittenBytes)
                {
                    conversionBuffer.Enqueue(b);
                }
                unwrittenBytes.Clear();
                cdataSectionEndMatchPosition = 0;
            }
            if (conversionBuffer.Count == 0)
            {
                // If every byte read was held as a possible marker, the queue is empty although
                // data remains. Returning zero would signal end of stream, so another read is made
                // instead.
                if (unwrittenBytes.Count > 0) { return Read(buffer, offset, count); }
            }
            return ReadFromConversionBuffer(buffer, offset, count);
        }


        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotImplementedException();
        }

        public override void SetLength(long value)
        {
            throw new NotImplementedException();
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            throw new NotImplementedException();
        }



        /// <summary>
        /// Closes the wrapped stream directly; Dispose below likewise disposes it before the base
        /// cleanup.
        /// </summary>
        public override void Close()
        {
            inputStream.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                inputStream.Dispose();
            }
            base.Dispose(disposing);
        }


    }
}
