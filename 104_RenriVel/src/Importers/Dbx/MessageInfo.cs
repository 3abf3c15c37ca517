using System;

namespace RenriVel.Importers.Dbx
{
  /// <summary>
  /// Encapsulates functionality from Message Info entries
  /// </summary>
  internal class MessageInfo
  {
    /// <summary>
    /// Collection of indexed information for this message
    /// </summary>
    private readonly IndexedInfo indexedInfo;

    /// <summary>
    /// Flags of this message
    /// </summary>
    public MessageFlags Flags
    {
      get { return (MessageFlags)indexedInfo.ToUint(1); }
    }

    /// <summary>
    /// Date this message is received
    /// </summary>
    public DateTime ReceivedDate
    {
      get { return indexedInfo.ToDateTime(18); }
    }

    /// <summary>
    /// Pointer to MessageInfoBodyStruct containing this messages body
    /// </summary>
    public UInt32 MessagePtr
    {
      get { return indexedInfo.ToUint(4); }
    }

    /// <summary>
    /// Loads object data from reader
    /// </summary>
    /// <param name="inputStream">Data stream to read from</param>
    /// <param name="offset">Start offset in <paramref name="inputStream"/></param>
    internal MessageInfo(System.IO.Stream inputStream, long offset)
    {
      indexedInfo = new IndexedInfo(inputStream, offset);
    }
    #region Nested type: MessageFlags

    /// <summary>
    /// Combination of message flags
    /// </summary>
    [Flags]
    public enum MessageFlags
    {
      Present = 0x1,
      Submitted = 0x8,
      Flagged = 0x40,
      Read = 0x80,
      Last = 0x10000,
      Received = 0x20000,
    }

    #endregion
  }
}
