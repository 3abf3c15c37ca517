using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace RenriVel.Importers.Dbx
{
  /// <summary>
  /// Email in dbx file
  /// </summary>
  internal class Message
  {
    #region Nested type: BodyHeaderStruct

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    private struct BodyHeaderStruct
    {
      /// <summary>
      /// Must be <see cref="DbxFile.ObjectMarker"/>
      /// </summary>
      public UInt32 ObjectMarker;
      /// <summary>
      /// Total length of letter, must be equal across all segments
      /// </summary>
      public UInt32 BodyLength;
      /// <summary>
      /// Length of this segment in bytes
      /// </summary>
      public UInt32 SegmentLength;
      /// <summary>
      /// Pointer to next segment
      /// </summary>
      /// <remarks>
      /// 0xFFFFFFFF means no more segments
      /// </remarks>
      public UInt32 NextSegmentPtr;
    }

    #endregion
    /// <summary>
    /// Unprocessed binary message just as read from file
    /// </summary>
    private byte[] body;

    /// <summary>
    /// Unprocessed binary message just as read from file
    /// </summary>
    public byte[] Body
    {
      get
      {
        return body;
      }
    }

    /// <summary>
    /// Loads object data from reader
    /// </summary>
    /// <param name="inputStream">Data stream to read from</param>
    /// <param name="offset">Start offset in <paramref name="inputStream"/></param>
    internal Message(Stream inputStream, long offset)
    {
      List<byte[]> processedBodySegments = new List<byte[]>();
      int length = 0;

      int index = 0;

      BinaryReader inputBinaryReader = new BinaryReader(inputStream);

      HashSet<long> visitedOffsets = new HashSet<long>();
      long streamLength = inputStream.Length;

      while ((offset != 0) && (offset != 0xFFFFFFFF))
      {
        if (!visitedOffsets.Add(offset))
        {
          throw new InvalidDataException();
        }

        inputStream.Seek(offset, SeekOrigin.Begin);
        BodyHeaderStruct bodyHeaderStruct = ImportUtils.ReadStruct<BodyHeaderStruct>(inputBinaryReader);
        //The body of the message is split into chunks separated by pointers

        long segmentLength = bodyHeaderStruct.SegmentLength;
        long totalLength = length + segmentLength;
        if (segmentLength > streamLength - inputStream.Position ||
            totalLength > streamLength ||
            totalLength > int.MaxValue)
        {
          throw new InvalidDataException();
        }

        processedBodySegments.Add(inputBinaryReader.ReadBytes((int)bodyHeaderStruct.SegmentLength));

        //Add the chunk to the unprocessed message 
        offset = bodyHeaderStruct.NextSegmentPtr;
        length += (int)bodyHeaderStruct.SegmentLength;
      }

      //Allocate space for the body
      body = new byte[length];

      foreach (byte[] part in processedBodySegments)
      {
        //Copy the segment into the unprocessed message buffer
        Array.Copy(part, 0, body, index, part.Length);

        //Increment the loop
        index += part.Length;
      }
    }
  }
}
