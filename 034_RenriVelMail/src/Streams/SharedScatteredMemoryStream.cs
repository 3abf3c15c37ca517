/*
 * Exposes a byte array window as a stream that spawns child streams over the same buffer, shifting
 * each child's index by this stream's start.
 */
using RenriVel.Streams;

namespace RenriVel.Mail.Streams
{
    public class SharedScatteredMemoryStream : ScatteredMemoryStream, ISharedInputStream
    {
        /// <summary>
        /// Stays 0 with the whole-buffer constructor.
        /// </summary>
        private readonly int startIndex;

        public SharedScatteredMemoryStream(byte[] buffer)
            : base(buffer, 0, buffer.Length, false, true)
        {
        }

        public SharedScatteredMemoryStream(byte[] buffer, int index, int count)
            : base(buffer, index, count, false, true)
        {
            this.startIndex = index;
        }

        public System.IO.Stream CreateNewStream(int index, int count)
        {
            // With a start of 10, CreateNewStream(5, 3) passes index 15 and count 3.
            return new SharedScatteredMemoryStream(this.GetBuffer(), index + this.startIndex, count);
        }
    }
}
