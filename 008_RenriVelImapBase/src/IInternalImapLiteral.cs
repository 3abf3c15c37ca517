using System;
using System.Collections.Generic;

namespace RenriVel.Imap.Base
{
    /// <summary>
    ///     Scattered IMAP literal with internal memory access
    /// </summary>
    internal interface IInternalImapLiteral : IImapLiteral, IReadOnlyList<ReadOnlyMemory<byte>>
    {
        /// <summary>
        ///     Modifiable access to raw memory
        /// </summary>
        /// <param name="index">Memory instance index</param>
        /// <returns>Raw memory</returns>
        Memory<byte> GetMemory(int index);
    }
}
