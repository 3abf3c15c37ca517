using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace RenriVel.Importers.Dbx
{
  /// <summary>
  /// Collection of indexed information
  /// </summary>
  internal class IndexedInfo
  {
    #region Nested type: IndexedInfoHeaderStruct

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    private struct IndexedInfoHeaderStruct
    {
      /// <summary>
      /// Must be <see cref="DbxFile.ObjectMarker"/>
      /// </summary>
      public UInt32 ObjectMarker;

      /// <summary>
      /// Length of all the strings in bytes
      /// </summary>
      public UInt32 BodyLength;
      /// <summary>
      /// Length of this entire IndexedInfo in bytes
      /// </summary>
      public UInt16 Length;
      /// <summary>
      /// Number of values
      /// </summary>
      public byte Entries;
      /// <summary>
      /// Number of values that changed
      /// </summary>
      public byte Changes;
    }

    #endregion

    private IndexedInfoHeaderStruct buffer;
    /// <summary>
    /// Hashtable containing all indexes
    /// </summary>
    private Hashtable indexedInfo;

    /// <summary>
    /// Loads object data from reader
    /// </summary>
    /// <param name="inputStream">Data stream to read from</param>
    /// <param name="offset">Start offset in <paramref name="inputStream"/></param>
    internal IndexedInfo(Stream inputStream, long offset)
    {
      BinaryReader inputBinaryReader = new BinaryReader(inputStream);
      List<DictionaryEntry> values = new List<DictionaryEntry>();

      indexedInfo = new Hashtable();

      inputStream.Seek(offset, SeekOrigin.Begin);
      //Read structure that defines information
      buffer = ImportUtils.ReadStruct<IndexedInfoHeaderStruct>(inputBinaryReader);

      //Loop through and pull entries
      for (int i = 0; i < buffer.Entries; i++)
      {
        uint entry = inputBinaryReader.ReadUInt32();

        //Grab whether it is inline and the value
        bool inline = (entry & 0x00000080) == 0x00000080;

        int index = (int)(entry & 0x0000007f);
        uint value = entry >> 8;

        if (inline)
        {
          // We need to add a byte array representation of this 
          // inlined value so its found when ToString is called
          indexedInfo.Add(
              index,
              new[] { (byte)value, (byte)(value >> 8), (byte)(value >> 16), (byte)0 }
          );
        }
        else
        {
          // This string needs to be read
          values.Add(new DictionaryEntry(index, (long)value));
        }

      }
      values.Add(new DictionaryEntry((byte)255, (long)buffer.BodyLength));

      for (int i = 0; i < values.Count - 1; i++)
      {
        DictionaryEntry key = values[i];
        DictionaryEntry nextKey = values[i + 1];

        inputStream.Seek(offset + Marshal.SizeOf(buffer) + buffer.Entries * 4 + (long)key.Value, SeekOrigin.Begin);

        indexedInfo.Add(key.Key, inputBinaryReader.ReadBytes((int)((long)nextKey.Value - (long)key.Value)));
      }
    }

    /// <summary>
    /// Returns index as string value
    /// </summary>
    /// <param name="index">Index to convert to string</param>
    /// <returns>Index as string value</returns>
    internal string ToString(int index)
    {
      Object value = indexedInfo[index];
      if (value == null)
      {
        return String.Empty;
      }
      byte[] buffer = (byte[])value;

      string val = System.Text.Encoding.Default.GetString(buffer);
      return val.Substring(0, val.IndexOf('\0'));
    }

    /// <summary>
    /// Returns requested index value as an unsigned integer
    /// </summary>
    ///<param name="index">Index to return</param>
    ///<returns>Value of <paramref name="index"/> as an unsigned integer</returns>
    internal uint ToUint(int index)
    {
      Object value = indexedInfo[index];
      if (value == null)
      {
        return UInt32.MaxValue;
      }
      byte[] buffer = (byte[])value;

      return (uint)buffer[0] +
          ((uint)buffer[1] << 8) +
          ((uint)buffer[2] << 16) +
          ((uint)buffer[3] << 24);
    }

    /// <summary>
    /// Returns the requested index as a DateTime object
    /// </summary>
    /// <param name="index">Index to return</param>
    /// <returns>Index as a DateTime object</returns>
    internal DateTime ToDateTime(int index)
    {
      Object value = indexedInfo[index];
      if (value == null)
      {
        return DateTime.MaxValue;
      }
      byte[] buffer = (byte[])value;

      long T1601 = (long)buffer[0] +
          ((long)buffer[1] << 8) +
          ((long)buffer[2] << 16) +
          ((long)buffer[3] << 24) +
          ((long)buffer[4] << 32) +
          ((long)buffer[5] << 40) +
          ((long)buffer[6] << 48) +
          ((long)buffer[7] << 56);

      try
      {
        return DateTime.FromFileTimeUtc(T1601);
      }
      catch (ArgumentOutOfRangeException)
      {
        return DateTime.MinValue;
      }
    }
  }
}
