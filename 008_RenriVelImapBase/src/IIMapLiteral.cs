using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using RenriVel.Streams;

namespace RenriVel.Imap.Base
{
    /// <summary>
    ///     Scattered IMAP literal
    /// </summary>
    public interface IImapLiteral : IDisposable, IEnumerable<ReadOnlyMemory<byte>>
    {
        /// <summary>
        ///     The length of the total byte array consisting of the collection of memory instances
        /// </summary>
        int TotalLength { get; }

        /// <summary>
        ///     Reads the memory instances to a string using optional string encoding
        /// </summary>
        /// <param name="encoding">Optional string encoding</param>
        /// <returns>Instance as string</returns>
        string AsString(Encoding? encoding = null);

        /// <summary>
        ///     Copies literal contents to a stream
        /// </summary>
        /// <param name="stream">Stream to copy contents to</param>
        void CopyTo(Stream stream);

        /// <summary>
        ///     Represents the memory instance collection as a continuous memory stream
        /// </summary>
        /// <returns>Scattered memory stream</returns>
        ScatteredMemoryStream GetStream();

        /// <summary>
        ///     Returns a new enumerator to iterate the memory collection
        /// </summary>
        /// <returns>Enumerator to iterate through collection of memory</returns>
        IEnumerator<ReadOnlyMemory<byte>> GetEnumerator();
    }
}
