/*
 * Reads one node of a dbx index tree and enumerates every value pointer in it and below it. The
 * constructor reads the 24-byte header and its 12-byte entries at once. Child nodes are read only
 * when enumeration reaches them, and each one seeks to its own offset on the shared stream.
 */
using RenriVel.Import.Dbx.Resources;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;


namespace RenriVel.Import.Dbx;

internal class TreeCollection : IEnumerable<long>, IEnumerable
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    private struct TreeEntryStruct
    {
        internal uint ValuePtr;
        internal uint ChildNodePtr;
        internal uint ValueCount;
    }
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    private struct TreeHeaderStruct
    {
        internal uint ObjectMarker;
        internal uint Unused1;
        internal uint ChildNodePtr;
        internal uint ParentNodePtr;
        internal byte NodeId;
        internal byte EntryCount;
        internal ushort Unused2;
        internal uint NumValues;
    }

    private readonly Stream inputStream;
    private TreeHeaderStruct bufferHeader;
    private readonly TreeEntryStruct[] bufferNodes;

    public int Count
    {
        get
        {
            // EntryCount is a byte, so a node holds at most 255 entries.
            return bufferHeader.EntryCount;
        }
    }

    public TreeCollection GetSubnode(int index)
    {
        if (index > Count || index < 0)
        {
            throw new ArgumentOutOfRangeException(Resources.Dbx.IncorrectIndexSpecified);
        }

        if (bufferNodes[index].ChildNodePtr == 0)
        {
            // A child pointer of 0 means the entry has no subtree.
            return null;
        }

        return new TreeCollection(inputStream, bufferNodes[index].ChildNodePtr);
    }

    public long GetValue(int index)
    {
        return bufferNodes[index].ValuePtr;
    }

    public TreeCollection(Stream inputStream, long offset)
    {
        using BinaryReader binaryReader = new BinaryReader(inputStream, Encoding.UTF8, true);
        // Seeking here lets callers read other records on the same stream between nodes.
        _ = inputStream.Seek(offset, SeekOrigin.Begin);
        this.inputStream = inputStream;
        this.bufferHeader = ImportUtils.ReadStruct<TreeHeaderStruct>(binaryReader);
        // Example: an EntryCount of 3 reads 24 + 36 bytes starting at offset.
        this.bufferNodes = new TreeEntryStruct[bufferHeader.EntryCount];
        for (int i = 0; i < (int)bufferHeader.EntryCount; i++)
        {
            this.bufferNodes[i] = ImportUtils.ReadStruct<TreeEntryStruct>(binaryReader);
        }
    }

    public IEnumerator<long> GetEnumerator()
    {
        // Order is each entry's value, then that entry's subtree, then the subtree under the
        // header's child pointer; entries a (child values x1, x2) and b, with header child y1,
        // yield a, x1, x2, b, y1.
        for (int i = 0; i < Count; i++)
        {
            yield return GetValue(i);
            TreeCollection subnode = GetSubnode(i);
            if (subnode != null)
            {
                foreach (long value in subnode)
                {
                    yield return value;
                }
            }
        }

        if (bufferHeader.ChildNodePtr != 0)
        {
            TreeCollection subnode2 = new TreeCollection(inputStream, bufferHeader.ChildNodePtr);
            foreach (long value2 in subnode2)
            {
                yield return value2;
            }
        }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
