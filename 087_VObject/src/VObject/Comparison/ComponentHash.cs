using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using VObject.CalendarComponents;

namespace VObject.Comparison
{
    public static class ComponentHash
    {
        private readonly static char[] hexChars = { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'a', 'b', 'c', 'd', 'e', 'f' };
        /// <summary>
        /// UTF-8 without a byte-order mark, so no preamble bytes enter the digest and identical
        /// content always hashes the same.
        /// </summary>
        private static Encoding encoding = new UTF8Encoding(false, false);

        /// <summary>
        /// Write-only, non-seekable stream that feeds every written byte to the hash algorithm;
        /// Length and Position both report the number of bytes written so far.
        /// </summary>
        private class HashStream : Stream
        {
            readonly static byte[] zeroBuffer = new byte[0];

            private HashAlgorithm hash;
            private long length;

            public HashStream(HashAlgorithm hash)
            {
                if (hash == null)
                    throw new ArgumentNullException("hash");

                this.hash = hash;
                this.length = 0;
            }

            public override bool CanRead
            {
                get { return false; }
            }

            public override bool CanWrite
            {
                get { return true; }
            }

            public override bool CanSeek
            {
                get { return false; }
            }

            public override long Length
            {
                get { return length; }
            }

            public override long Position
            {
                get
                {
                    return length;
                }
                set
                {
                    throw new NotSupportedException();
                }
            }

            public override void Write(byte[] buffer, int offset, int count)
            {
                // The output buffer is the input itself, since only the running hash state
                // matters.
                hash.TransformBlock(buffer, offset, count, buffer, offset);
                this.length += count;
            }

            public override int Read(byte[] buffer, int offset, int count)
            {
                throw new NotSupportedException();
            }

            public override long Seek(long offset, SeekOrigin origin)
            {
                throw new NotSupportedException();
            }

            public override void SetLength(long value)
            {
                throw new NotSupportedException();
            }

            public override void Flush()
            {
                // Finalizes the hash with an empty last block; the Hash property can be read only
                // after this.
                hash.TransformFinalBlock(zeroBuffer, 0, 0);
            }
        }

        /// <summary>
        /// Produces two characters per byte, high nibble first; for example, 0xA7 becomes a7.
        /// </summary>
        private static string ByteArrayToHexString(byte[] inputArray)
        {
            var builder = new StringBuilder(inputArray.Length * 2);

            foreach (byte b in inputArray)
            {
                builder.Append(hexChars[b >> 4]);
                builder.Append(hexChars[b & 0x0F]);
            }

            return builder.ToString();
        }

        public static string Compute(Component component)
        {
            var hashAlgo = SHA256.Create();

            using (var stream = new HashStream(hashAlgo))
            using (var writer = new StreamWriter(stream, encoding))
            {
                if (component is Calendar)
                {
                    new CalendarWriter(writer).WriteComponent(component);
                }
                else if (component is Card)
                {
                    new CardWriter(writer).WriteCard((Card)component);
                }
                else if (component is Event || component is Todo)
                {
                    var v = new CalendarWriter(writer);

                    var tzs = from p in component.Properties.OfType<VObject.Properties.DateTimeProperty>()
                              select p.TimeZone into tz
                              where tz != null
                              select tz;

                    // Distinct drops repeats of the same time zone, so each definition is written
                    // once.
                    foreach (var tz in tzs.Distinct())
                    {
                        v.WriteComponent(tz);
                    }

                    v.WriteComponent(component);
                }
                else
                {
                    throw new NotSupportedException();
                }
                
                // Flushing the writer also flushes HashStream, which completes the hash before
                // Hash is read.
                writer.Flush();

                return ByteArrayToHexString(hashAlgo.Hash);
            } 
        }
    }
}
