/*
 * Maps message sequence ids to UIDs in segments of 16384 entries, where the id's upper bits choose
 * the segment and its low 14 bits the slot. SetMessageCount sizes the storage with zeros, the
 * indexer stores and reads UIDs, and the removal methods delete one entry and shift the later ones
 * down. With QResync on, only the count is tracked, and the indexer reads 0 and ignores writes.
 */
using System;
using System.Collections.Generic;

namespace RenriVel.Protocols.Imap;

internal class IdToUidList
{
    /// <summary>
    /// Mask of the low 14 bits: id 20000 maps to segment 20000 &gt;&gt; 14 = 1, slot 20000 &amp;
    /// 16383 = 3616.
    /// </summary>
    private const int B16K = 16 * 1024 - 1;
    private readonly List<List<uint>> segments = new();
    private uint count;
    private bool qy;

    public uint MessageCount => count;

    public bool QResync
    {
        get => qy;
        // Switching on discards stored UIDs but keeps the count; switching off rebuilds zeroed
        // segments for that count, so UIDs must be filled again through the indexer.
        set
        {
            if (qy != value)
            {
                qy = value;
                var mc = count;
                if (value) Clear();
                SetMessageCount(mc);
            }
        }
    }

    public uint this[uint id]
    {
        get
        {
            if (QResync) return 0;
            uint index = id;
            int i = (int)(index >> 14), j = (int)(index & B16K);
            return segments[i][j];
        }
        set
        {
            if (QResync) return;
            uint index = id;
            int i = (int)(index >> 14), j = (int)(index & B16K);
            var items = segments[i];
            items[j] = value;
        }
    }

    public IdToUidList()
    {
    }

    /// <summary>
    /// Sizes storage to count + 1 zeroed slots, ids 0 through count, so ids index directly; e.g.
    /// count 20000 leaves segment 0 full and segment 1 with 3617 slots.
    /// </summary>
    public void SetMessageCount(uint messageCount)
    {
        if (messageCount == 0)
        {
            Clear();
            return;
        }

        count = messageCount;
        if (QResync) return;

        uint index = count;
        int i = (int)(index >> 14), j = (int)(index & B16K);
        i++;
        while (segments.Count > i)
            segments.RemoveAt(segments.Count - 1);
        // Growing past the last segment first pads it out to a full 16384 slots.
        if (segments.Count > 0 && segments.Count < i)
        {
            var items = segments[^1];
            items.Capacity = 16384;
            while (items.Count < items.Capacity)
                items.Add(0);
        }

        while (segments.Count < i - 1)
        {
            var items = new List<uint>(16 * 1024);
            for (int k = 0; k <= B16K; k++)
                items.Add(0);
            segments.Add(items);
        }

        if (j > 0)
        {
            j++;
            if (segments.Count == i)
            {
                var items = segments[^1];
                if (items.Count > j)
                    items.RemoveRange(j, items.Count - j);
                else if (items.Count < j)
                {
                    if (items.Capacity < j)
                        items.Capacity = j;
                    while (items.Count < j)
                        items.Add(0);
                }
            }
            else
            {
                var items = new List<uint>(j);
                while (items.Count < j)
                    items.Add(0);
                segments.Add(items);
            }
        }
        else if (segments.Count == i)
        {
            var items = segments[^1];
            items.RemoveRange(1, items.Count - 1);
        }
        else
            segments.Add(new List<uint>(1) { 0 });
    }

    public void RemoveId(uint id)
    {
        // Id 0 is ignored; with QResync on, only the count drops.
        if (id == 0) return;
        if (QResync)
        {
            count--;
            return;
        }

        uint index = id;
        int i = (int)(index >> 14), j = (int)(index & B16K);
        Remove(i, j);
    }

    public bool RemoveUid(uint uid)
    {
        if (uid == 0) return false;
        if (QResync)
        {
            count--;
            return false;
        }

        // Scans segments from the end and binary-searches only one whose first and last entries
        // bracket the uid, which relies on UIDs rising with id.
        for (int i = segments.Count - 1; i >= 0; i--)
        {
            var items = segments[i];
            if (items[0] <= uid && uid <= items[items.Count - 1])
            {
                int index = items.BinarySearch(uid);
                if (index >= 0)
                {
                    Remove(i, index);
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Removes a slot, then moves each later segment's first entry onto the end of the previous
    /// segment, so the ids after it shift down by one and every segment but the last stays full.
    /// </summary>
    private void Remove(int segment_index, int uid_index)
    {
        segments[segment_index].RemoveAt(uid_index);
        for (int i = segment_index + 1; i < segments.Count; i++)
        {
            segments[i - 1].Add(segments[i][0]);
            segments[i].RemoveAt(0);
        }

        // An emptied last segment is dropped unless it is the only one.
        if (segments.Count > 1)
        {
            var items = segments[^1];
            if (items.Count == 0)
                segments.RemoveAt(segments.Count - 1);
        }

        count--;
    }

    public void Clear()
    {
        count = 0;
        segments.Clear();
    }
}
