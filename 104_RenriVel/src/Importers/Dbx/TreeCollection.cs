using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace RenriVel.Importers.Dbx
{
  /// <summary>
  /// <para>
  /// This class represents an index tree. It is simply a read only array of pointers.
  /// </para>
  /// <para>
  /// Instances of this class has a Parent tree and is the Parent for other instances.
  /// As a result of this the class can be used as an enumerator. The enumerator will
  /// yield all pointers in the tree.
  /// </para>
  /// </summary>
  internal class TreeCollection : IEnumerable<Int64>
  {
    #region Nested type: TreeEntryStruct

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    private struct TreeEntryStruct
    {
      internal UInt32 ValuePtr;
      internal UInt32 ChildNodePtr;
      internal UInt32 ValueCount;
    }

    #endregion

    #region Nested type: TreeHeaderStruct

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    private struct TreeHeaderStruct
    {
      /// <summary>
      /// Must be <see cref="DbxFile.ObjectMarker"/>
      /// </summary>
      internal UInt32 ObjectMarker;
      /// <summary>
      /// "Table Reserved Count"
      /// </summary>
      internal UInt32 Unused1;
      /// <summary>
      /// Pointer to next tree node
      /// </summary>
      internal UInt32 ChildNodePtr;
      /// <summary>
      /// Pointer to parent tree node
      /// </summary>
      internal UInt32 ParentNodePtr;
      /// <summary>
      /// Unique id of this tree node. Must be unique among siblings.
      /// </summary>
      internal byte NodeId;
      /// <summary>
      /// Number of entries in this tree node
      /// </summary>
      internal byte EntryCount;
      /// <summary>
      /// "Table Reserved Count"
      /// </summary>
      internal UInt16 Unused2;
      /// <summary>
      /// Number of values in tree, recursively
      /// </summary>
      internal UInt32 NumValues;
    }

    #endregion

    /// <summary>
    /// Input file stream this collection is to be read from
    /// </summary>
    private readonly Stream inputStream;
    /// <summary>
    /// Header of this tree collection
    /// </summary>
    private TreeHeaderStruct bufferHeader;
    /// <summary>
    /// Entry of this tree collection.
    /// </summary>
    private readonly TreeEntryStruct[] bufferNodes;

    /// <summary>
    /// Number of entries in this collection
    /// </summary>
    public int Count
    {
      get
      {
        return bufferHeader.EntryCount;
      }
    }

    /// <summary>
    /// Gets one of the subnodes of this node
    /// </summary>
    /// <param name="index">index of subnode to get</param>
    /// <returns>subnode of this node</returns>
    /// <exception cref="ArgumentOutOfRangeException"/>
    public TreeCollection GetSubnode(int index)
    {
      if (index >= Count || index < 0)
      {
        throw new ArgumentOutOfRangeException(Resources.Importers.Dbx.IncorrectIndexSpecified);
      }

      if (bufferNodes[index].ChildNodePtr == 0)
      {
        return null;
      }

      return new TreeCollection(inputStream, bufferNodes[index].ChildNodePtr);
    }

    /// <summary>
    /// Returns value for <paramref name="index"/>
    /// </summary>
    /// <param name="index">Entry to look up value for</param>
    /// <returns>Value of <paramref name="index"/></returns>
    public Int64 GetValue(int index)
    {
      return bufferNodes[index].ValuePtr;
    }

    /// <summary>
    /// Creates a new collection
    /// </summary>
    /// <param name="inputStream">Data stream to read from</param>
    /// <param name="offset">Start offset in <paramref name="inputStream"/></param>
    public TreeCollection(Stream inputStream, Int64 offset)
    {
      BinaryReader inputBinaryReader = new BinaryReader(inputStream);

      inputStream.Seek(offset, SeekOrigin.Begin);
      this.inputStream = inputStream;

      //Read tree header
      bufferHeader = ImportUtils.ReadStruct<TreeHeaderStruct>(inputBinaryReader);

      bufferNodes = new TreeEntryStruct[bufferHeader.EntryCount];
      //Read all tree nodes in this collection
      for (int i = 0; i < bufferHeader.EntryCount; i++)
      {
        bufferNodes[i] = ImportUtils.ReadStruct<TreeEntryStruct>(inputBinaryReader);
      }
    }

    /// <summary>
    /// Returns an enumerator that iterates through the collection.
    /// </summary>
    /// <returns>
    /// A <see cref="T:System.Collections.Generic.IEnumerator`1"/> that can be used to iterate through the collection.
    /// </returns>
    /// <filterpriority>1</filterpriority>
    public IEnumerator<Int64> GetEnumerator()
    {
      for (int index = 0; index < Count; index++)
      {
        yield return GetValue(index);
        TreeCollection subTree = GetSubnode(index);
        if (subTree != null)
        {
          foreach (long value in subTree)
          {
            yield return value;
          }
        }
      }
      if (bufferHeader.ChildNodePtr != 0)
      {
        TreeCollection childTree = new TreeCollection(inputStream, bufferHeader.ChildNodePtr);
        foreach (long value in childTree)
        {
          yield return value;
        }
      }
    }

    System.Collections.IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }
  }
}
