using System.IO;

namespace RenriVel.Mail.Streams
{
    /// <summary>
    ///     Interface for streams that can be shared and want to create dedicated
    ///     streams based on the underlying stream
    /// </summary>
    public interface ISharedInputStream
    {
        /// <summary>
        ///     Create a stream that represents a part of the current stream.
        /// </summary>
        /// <param name="index">Index</param>
        /// <param name="count">Count</param>
        /// <returns>New stream</returns>
        Stream CreateNewStream(int index, int count);
    }
}
