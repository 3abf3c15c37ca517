/*
 * Reads a message record through IndexedInfo and exposes its flags, its received time and the
 * offset of its first body segment.
 */
using System;
using System.IO;


namespace RenriVel.Import.Dbx;

internal class MessageInfo
{
    [Flags]
    public enum MessageFlags
    {
        Present = 0x1,
        Submitted = 0x8,
        Flagged = 0x40,
        Read = 0x80,
        Last = 0x10000,
        Received = 0x20000
    }

    private readonly IndexedInfo indexedInfo;

    public MessageFlags Flags
    {
        get
        {
            // An absent flags field reads as uint.MaxValue, which sets every bit, so the message
            // counts as present, read and flagged.
            return (MessageFlags)indexedInfo.ToUint(0x01);
        }
    }

    public DateTime ReceivedDate
    {
        get
        {
            return this.indexedInfo.ToDateTime(0x12);
        }
    }

    public uint MessagePtr
    {
        get
        {
            return this.indexedInfo.ToUint(0x04);
        }
    }

    internal MessageInfo(Stream inputStream, long offset)
    {
        this.indexedInfo = new IndexedInfo(inputStream, offset);
    }
}
