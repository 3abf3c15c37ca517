/*
 * Holds a set of unsigned ids as a list of inclusive ranges, and converts it to and from the
 * comma- and colon-separated text used for IMAP sequence sets. A set can carry the text, the range
 * list, or both. The string constructor keeps only the text, Sequences builds the list on first
 * use, and every mutation drops the cached text so that ToString and WriteTo regenerate it. The
 * ordered flag tells Contains, Add and Remove whether they may binary-search by range start
 * through StartComparer, and the count field caches the id total, with zero meaning it must be
 * recomputed. ParseFrom reads raw bytes through a small state machine, while Chunk, the two
 * chunkers and the TryTake methods cut a set into pieces of bounded id count, with an end of
 * uint.MaxValue standing for an unbounded range.
 */
using System;
using System.Buffers;
using System.Buffers.Text;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO.Pipelines;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using RenriVel.Utils.Text;

namespace RenriVel.Imap.Base;

public class SequenceSet : IEnumerable<uint>, IEquatable<SequenceSet>
{
    [ThreadStatic]
    private static Sequence searchSequence = null;
    private static Sequence SearchSequence
    {
        get
        {
            // ThreadStatic field initializers do not run for each thread, so the probe is created
            // lazily here. Each thread gets its own reusable search key, which lets binary
            // searches avoid allocating and keeps threads from overwriting each other's probe.
            return searchSequence ?? (searchSequence = new Sequence(0, 0));
        }
    }

    /// <summary>
    /// Cached number of ids; zero means unknown, so Count recomputes it, and mutations either reset
    /// it to zero or adjust it only when it is already known.
    /// </summary>
    private uint count;

    /// <summary>
    /// Cached text form; mutating methods set it to null so it is rebuilt from the ranges on the
    /// next ToString.
    /// </summary>
    private string imapSequence;

    /// <summary>
    /// Range list; null until built from imapSequence by BuildSequences, which the Sequences getter
    /// triggers.
    /// </summary>
    private List<Sequence> sequences;

    /// <summary>
    /// When true, Contains, Add and Remove assume ranges are sorted by start and do not overlap,
    /// and use binary search instead of a linear scan.
    /// </summary>
    private bool ordered = true;
    /// <summary>
    /// Shared comparer instance; it keeps no state, so one static copy serves every binary search.
    /// </summary>
    private static readonly StartComparer startComparer = new StartComparer();

    /// <summary>
    /// When set, Add, Remove(uint) and Clear throw InvalidOperationException; the copy constructor
    /// does not carry it over, so copies of read-only sets can be changed.
    /// </summary>
    public bool ReadOnly
    {
        get; private set;
    }

    /// <summary>
    /// Gets a value indicating whether this sequence is ordered (and distinct) or not.
    /// </summary>
    public bool Ordered
    {
        get
        {
            // A true flag is trusted without building anything; only a set that is not flagged
            // ordered and is still text-only has its ranges built first.
            if (ordered)
            {
                return true;
            }
            if (sequences == null)
            {
                BuildSequences();
            }

            return ordered;
        }
    }

    public bool IsUnbounded
    {
        get
        {
            // An end of uint.MaxValue marks the IMAP "*" form, for example the set created by
            // CreateUnbounded(5) that prints as "5:*".
            return Sequences.Count == 1 && Sequences[0].RangeEnd == uint.MaxValue;
        }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SequenceSet"/> class.
    /// </summary>
    public SequenceSet()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SequenceSet"/> class.
    /// </summary>
    public SequenceSet(SequenceSet set, bool deepCopy = true)
    {
        // The cached text is shared as-is, since strings are immutable.
        imapSequence = set.imapSequence;
        if (set.sequences != null)
        {
            if (!deepCopy)
            {
                // Shallow mode copies only the list, so both sets hold the same Sequence objects
                // and in-place range edits in one show up in the other.
                sequences = new List<Sequence>(set.sequences);
            }
            else
            {
                // Deep mode gives the copy its own Sequence objects; GetChunker, Remove and Clamp
                // depend on this because they edit bounds in place.
                sequences = new List<Sequence>(set.sequences.Count);
                foreach (Sequence s in set.sequences)
                {
                    sequences.Add(new Sequence(s.RangeStart, s.RangeEnd));
                }
            }
        }
        // The cached count and the ordered flag are copied unchanged, so the copy answers Count
        // and Contains the same way as the source.
        count = set.count;
        ordered = set.ordered;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SequenceSet"/> class.
    /// </summary>
    public SequenceSet(IEnumerable<Sequence> sequences)
    {
        // Starting at zero means a first range that begins at 0 also clears the ordered flag,
        // because 0 >= 0.
        uint last = 0;
        this.sequences = new List<Sequence>();
        foreach (Sequence sq in sequences)
        {
            // A range that starts at or before the previous end overlaps it or goes backward, e.g.
            // 1:5 followed by 4:8, so binary search would be unreliable.
            if (ordered && last >= sq.RangeStart)
            {
                ordered = false;
            }
            count += sq.Count;
            // The given Sequence objects are stored themselves, not copies, so TrySplit results
            // share ranges with their source.
            this.sequences.Add(sq);
            last = sq.RangeEnd;
        }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SequenceSet"/> class.
    /// </summary>
    public SequenceSet(IEnumerable<string> ids)
    {
        // Convert.ToUInt32 throws FormatException or OverflowException on a non-numeric or too
        // large id; ids are sorted and de-duplicated before merging into ranges.
        BuildSequenceFromList(ids.Select(i => Convert.ToUInt32(i, CultureInfo.InvariantCulture)).OrderBy(i => i).Distinct());
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SequenceSet"/> class.
    /// </summary>
    public SequenceSet(IEnumerable<uint> ids)
    {
        // Sorting and Distinct give BuildSequenceFromList the ascending, duplicate-free input it
        // needs to merge runs, e.g. {5,1,2,2,3} becomes 1:3,5.
        BuildSequenceFromList(ids.OrderBy(i => i).Distinct());
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SequenceSet"/> class.
    /// </summary>
    public SequenceSet(uint rangeStart, uint rangeEnd)
    {
        // A single range is ordered by construction, so the default true flag stays valid.
        sequences = new List<Sequence> { new Sequence(rangeStart, rangeEnd) };
        count = sequences[0].Count;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SequenceSet"/> class.
    /// </summary>
    public SequenceSet(in Range range)
    {
        // Only the plain start..end form describes a range of ids here.
        if (range.Start.IsFromEnd)
        {
            throw new ArgumentException("Range.Start cannot be from end", nameof(range));
        }

        if (range.Start.Value < 0)
        {
            throw new ArgumentException("Range.Start cannot be negative", nameof(range));
        }

        if (range.End.IsFromEnd)
        {
            if (range.End.Value != -1)
            {
                throw new ArgumentException("Range.End cannot be from end", nameof(range));
            }
            // This branch produces an unbounded set with its "start:*" text already cached and
            // locked read-only, the same shape CreateUnbounded builds.
            uint rangeStart = (uint)range.Start.Value;
            sequences = new List<Sequence>() { new Sequence(rangeStart, uint.MaxValue) };
            imapSequence = rangeStart + ":*";
            ReadOnly = true;
            return;
        }

        if (range.End.Value < 0)
        {
            throw new ArgumentException("Range.End cannot be negative", nameof(range));
        }
        // Range.End is used as an inclusive bound here, so 2..4 yields the ids 2, 3 and 4, unlike
        // slicing where the end is excluded.
        sequences = new List<Sequence>() { new Sequence((uint)range.Start.Value, (uint)range.End.Value) };
        count = sequences[0].Count;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SequenceSet"/> class.
    /// </summary>
    public SequenceSet(string imapSequence)
    {
        // Only the text is stored; the ranges are parsed on first access, and the flag is cleared
        // because the text may list ranges in any order.
        this.imapSequence = imapSequence;
        ordered = false;
    }

    public SequenceSet(SequenceSet sequenceSet1, SequenceSet sequenceSet2)
    {
        // Both inputs are locked because the merge below can edit their lists and ranges, and the
        // new set shares their Sequence objects.
        sequenceSet1.ReadOnly = true;
        sequenceSet2.ReadOnly = true;

        imapSequence = null;
        sequences = new List<Sequence>();
        if (sequenceSet1.Sequences.Count > 0 && sequenceSet2.Sequences.Count > 0)
        {
            Sequence lastSq = sequenceSet1.Sequences[sequenceSet1.Sequences.Count - 1];
            Sequence firstSq = sequenceSet2.Sequences[0];
            // If set1's last range reaches past set2's first range in either bound, the
            // concatenation is not ascending.
            if (lastSq.RangeEnd > firstSq.RangeEnd || lastSq.RangeStart > firstSq.RangeStart)
            {
                ordered = false;
            }
            else if (lastSq.RangeEnd + 1 >= firstSq.RangeStart && lastSq.RangeEnd + 1 <= firstSq.RangeEnd)
            {
                // Touching or overlapping boundary ranges are fused: set1's last range is dropped
                // and set2's first range is widened in place, e.g. 1:5 and 6:9 become 1:9, as do
                // 1:5 and 3:9.
                sequenceSet1.sequences.RemoveAt(sequenceSet1.sequences.Count - 1);
                firstSq.RangeStart = lastSq.RangeStart;
            }
        }

        // The count field is left at zero, so Count sums the concatenated ranges on first use.
        sequences.AddRange(sequenceSet1.Sequences);
        sequences.AddRange(sequenceSet2.Sequences);
        // The result is ordered only if the junction was fine and each input was ordered on its
        // own.
        ordered = ordered && sequenceSet1.ordered && sequenceSet2.ordered;
    }

    /// <summary>
    /// Converts this instance to an ordered sequence set (with increasing upper and lower bound of the sequences) and distinct.
    /// If already ordered, this will simply return this instance.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public SequenceSet AsOrdered()
    {
        // A set known to be ordered is returned as-is, without copying.
        if (ordered)
        {
            return this;
        }

        if (sequences == null)
        {
            BuildSequences();
        }

        if (ordered)
        {
            return this;
        }
        // Enumerating every id and rebuilding through the IEnumerable<uint> constructor sorts,
        // de-duplicates and re-merges, e.g. "5,1:3,2" becomes 1:3,5; this walks each id, so cost
        // grows with id count, not range count.
        return new SequenceSet(this.AsEnumerable());
    }

    /// <summary>
    /// Returns a copy of this instance with all sequence elements smaller than <paramref name="from"/> removed.
    /// </summary>
    public SequenceSet SliceFrom(uint from)
    {
        // The result gets fresh lists, but untrimmed ranges are the same Sequence objects as the
        // ordered source's.
        SequenceSet result = new SequenceSet();
        List<Sequence> resultingSequences = new List<Sequence>();
        foreach (Sequence sq in AsOrdered().Sequences)
        {
            if (sq.RangeEnd >= from)
            {
                // Only the range that straddles the cut is rebuilt, e.g. 1:5,8:10 sliced from 4
                // gives 4:5,8:10 with a count of 5.
                Sequence res = sq.RangeStart >= from ? sq : new Sequence(from, sq.RangeEnd);
                result.count += res.Count;
                resultingSequences.Add(res);
            }
        }

        result.sequences = resultingSequences;
        return result;
    }

    /// <summary>
    /// Returns a copy of this instance with all sequence elements greater or equal than <paramref name="upToExcluded"/> removed.
    /// </summary>
    public SequenceSet SliceTo(uint upToExcluded)
    {
        SequenceSet result = new SequenceSet();
        List<Sequence> resultingSequences = new List<Sequence>();
        foreach (Sequence sq in AsOrdered().Sequences)
        {
            // Ranges that lie entirely below the limit are kept whole, reusing the source objects.
            if (sq.RangeEnd < upToExcluded)
            {
                result.count += sq.Count;
                resultingSequences.Add(sq);
                continue;
            }
            // On ordered input, once a range starts at or past the limit every later one does too;
            // for a limit of 0 this break also happens before upToExcluded - 1 could wrap.
            if (sq.RangeStart >= upToExcluded)
            {
                break;
            }

            // The straddling range is cut just below the limit, e.g. 1:5,8:10 with limit 9 gives
            // 1:5,8:8 and a count of 6.
            Sequence res = new Sequence(sq.RangeStart, upToExcluded - 1);
            result.count += res.Count;
            resultingSequences.Add(res);
        }

        result.sequences = resultingSequences;
        return result;
    }

    /// <summary>
    /// Parses a SequenceSet from an IMAP message sequence id set. I.e. 1,2,3,5:8, 1:3,5,8, 1:3,5:8,2:4,9 etc.
    /// </summary>
    public static SequenceSet ParseFrom(in ReadOnlySequence<byte> value)
    {
        // Empty input yields an empty, writable, ordered set instead of a format error.
        if (value.IsEmpty)
        {
            return new SequenceSet();
        }

        // The state is a struct passed by ref to the static helpers, which keeps the parse free of
        // extra allocations.
        ParseState searchState;
        searchState.sequences = new List<Sequence>();
        searchState.ordered = true;
        searchState.lastSequence = null;


        SequenceReader<byte> reader = new SequenceReader<byte>(value);

        // Leading spaces are skipped so that the first token is a number.
        reader.AdvancePast(0x20);
        byte lastToken = 0;
        // Reads up to the next space, comma or colon without consuming it, so TryRead below
        // captures that delimiter as lastToken for the next number.
        while (reader.TryReadToAny(out ReadOnlySequence<byte> num, DELIMITERS, false))
        {
            // An empty token means the reader is at a delimiter again, as with doubled delimiters
            // or spaces around separators.
            if (num.IsEmpty)
            {
                // Runs of spaces collapse to one, so "1  2" reads like "1 2"; after the run, a
                // comma or colon that follows a space is consumed here and takes the space's
                // place, so "1 ,2" acts as "1,2".
                if (reader.IsNext(0x20, false))
                {
                    // consequent spaces are ok
                    reader.AdvancePast(0x20);
                    if (!reader.TryPeek(out byte nextToken))
                    {
                        break;
                    }
                    if (lastToken == 0x20 && (nextToken == ',' || nextToken == ':'))
                    {
                        // not a valid section separator
                        lastToken = nextToken;
                        reader.Advance(1);
                    }
                    continue;
                }
                else if (lastToken == 0x20 && reader.TryPeek(out byte nextToken) && (nextToken == ',' || nextToken == ':'))
                {
                    // not a valid section separator
                    lastToken = nextToken;
                    // A comma or colon that directly follows a space is consumed here and becomes
                    // the delimiter for the next number.
                    reader.Advance(1);
                    continue;
                }
                else if (reader.End)
                {
                    if (lastToken == 0x20)
                    {
                        // nothing has been read after a space
                        break;
                    }

                    throw new FormatException("Unexpected end of sequence set: " + value.GetUtf8String());
                }

                // Any other empty token, such as the second comma in "1,,2", is rejected with the
                // reader position.
                throw new FormatException($"Unexpected token in sequence set at position {reader.Consumed}: {value.GetUtf8String()}");
            }

            // Each number is combined with the delimiter that came before it, e.g. in "1:3" the 3
            // arrives with the colon.
            AddElement(in num, lastToken, ref searchState);

            // Nothing after the last delimiter ends the loop, so a trailing comma or space is
            // tolerated.
            if (!reader.TryRead(out lastToken))
            {
                break;
            }
        }

        // with well-formatted search set string, the delimiters are consumed
        // this will always be true
        if (!reader.End)
        {
            // remaining content after last delimiter
            ReadOnlySequence<byte> num = value.Slice(reader.Position);
            // The last number has no delimiter after it, so TryReadToAny fails and it is handled
            // here with the previous delimiter; for "1:3,5" this is the 5 after the comma.
            AddElement(in num, lastToken, ref searchState);
        }

        // A pending single id or space-joined run has not been stored yet; AddSequence merges it
        // into or appends it after the last stored range.
        if (searchState.lastSequence != null)
        {
            AddSequence(searchState.lastSequence, ref searchState);
        }

        // The count field stays zero, so Count computes it lazily; the ordered flag reflects any
        // overlap or backward step AddSequence met.
        return new SequenceSet() { sequences = searchState.sequences, ordered = searchState.ordered };
    }

    public static SequenceSet CreateFromSearch(string search)
    {
        SequenceSet set;
        if (!string.IsNullOrEmpty(search))
        {
            // Space-separated ids go through the string-list constructor, so they come out sorted,
            // distinct and merged into ranges.
            set = new SequenceSet(search.Split(' ', StringSplitOptions.RemoveEmptyEntries));
        }
        else
        {
            set = new SequenceSet();
        }

        set.ReadOnly = true;
        return set;
    }

    /// <summary>
    /// The cached "from:*" text means ToString and WriteTo print the star instead of the numeric
    /// maximum.
    /// </summary>
    public static SequenceSet CreateUnbounded(uint from)
    {
        return new SequenceSet()
        {
            sequences = new List<Sequence>() { new Sequence(from, uint.MaxValue) },
            imapSequence = from + ":*",
            ReadOnly = true
        };
    }

    /// <summary>
    /// The text is kept unparsed, and the read-only flag keeps it from being edited.
    /// </summary>
    public static SequenceSet CreateFromESearch(string esearch)
    {
        return new SequenceSet(esearch) { ReadOnly = true };
    }

    /// <inheritdoc />
    public override string ToString()
    {
        // The text is built once and cached until a mutation clears it.
        if (imapSequence == null)
        {
            if (sequences == null || sequences.Count == 0)
            {
                imapSequence = string.Empty;
            }
            else
            {
                // Each element is written with a trailing comma and the last comma is cut off
                // below, e.g. ranges 1:3 and 5 give "1:3,5".
                StringBuilder bdr = StringBuilderCache.Acquire();
                foreach (Sequence sq in sequences)
                {
                    if (sq.RangeStart == sq.RangeEnd)
                    {
                        bdr.Append(sq.RangeStart.ToString(CultureInfo.InvariantCulture) + ',');
                    }
                    else
                    {
                        bdr.Append(
                            sq.RangeStart.ToString(CultureInfo.InvariantCulture),
                            ":",
                            sq.RangeEnd.ToString(CultureInfo.InvariantCulture) + ',');
                    }
                }
                // Copying the text out before the release matters, because the pooled builder may
                // be reused afterwards.
                imapSequence = bdr.ToString(0, bdr.Length - 1);
                StringBuilderCache.Release(bdr);
            }
        }

        return imapSequence;
    }

    /// <summary>
    /// Writes the same text as ToString straight into the pipe, without building an intermediate
    /// string when no text is cached.
    /// </summary>
    internal void WriteTo(PipeWriter writer)
    {
        if (!string.IsNullOrWhiteSpace(imapSequence))
        {
            // ASCII max byte count is one byte per character, which holds for digits, commas,
            // colons and a star, so the span is large enough for the UTF-8 bytes.
            writer.Advance(Encoding.UTF8.GetBytes(imapSequence.AsSpan(), writer.GetSpan(Encoding.ASCII.GetMaxByteCount(imapSequence.Length))));
            return;
        }

        if (sequences == null || sequences.Count == 0)
        {
            return;
        }

        // The comma goes before every element except the first, so no trailing separator needs
        // trimming.
        bool first = true;
        foreach (Sequence sq in sequences)
        {
            if (!first)
            {
                writer.WriteAsciiChar(',');
            }
            first = false;

            if (sq.RangeStart == sq.RangeEnd)
            {
                // Ten bytes fit the largest uint in decimal.
                Span<byte> output = writer.GetSpan(10);
                if (!Utf8Formatter.TryFormat(sq.RangeStart, output, out int written))
                {
                    throw new FormatException();
                }

                writer.Advance(written);
            }
            else
            {
                // 21 bytes fit two ten-digit numbers and one separator byte.
                Span<byte> output = writer.GetSpan(21);
                if (!Utf8Formatter.TryFormat(sq.RangeStart, output, out int written))
                {
                    throw new FormatException();
                }

                // The separator byte is placed right after the start digits, and the end is then
                // formatted into the rest of the span.
                output[written] = 0x3A;
                if (!Utf8Formatter.TryFormat(sq.RangeEnd, output.Slice(written + 1), out int written2))
                {
                    throw new FormatException();
                }
                // The total is the start digits, one separator byte and the end digits.
                written += written2 + 1;

                writer.Advance(written);
            }
        }
    }

    /// <summary>
    /// Hands out consecutive pieces of a set, one call at a time; both implementations here return
    /// null once nothing is left.
    /// </summary>
    public interface ISequenceChunker
    {
        SequenceSet GetNextChunk(uint maxIdCount);
    }

    /// <summary>
    /// Lazily yields sets holding at most maxIdCount ids each, splitting ranges where needed; for
    /// example, maxIdCount 3 over 1:2,5:9 yields {1:2,5}, {6:8} and {9}.
    /// </summary>
    public IEnumerable<SequenceSet> Chunk(uint maxIdCount)
    {
        SequenceSet uidSet = null;
        uint remainingCount = maxIdCount;
        foreach (Sequence sq in Sequences)
        {
            // A new chunk is started only when a range is about to be added, and each chunk copies
            // the source's ordered flag.
            uidSet ??= new SequenceSet() { sequences = new List<Sequence>(), ordered = ordered };

            // A range that fits the remaining budget is copied whole.
            if (sq.Count <= remainingCount)
            {
                uidSet.sequences.Add(new Sequence(sq.RangeStart, sq.RangeEnd));
                remainingCount -= sq.Count;
            }
            else
            {
                // The first piece of an oversized range fills the remaining budget; with 1 id left
                // on 5:9 it is 5:5.
                uint count = remainingCount;
                uint startPos = sq.RangeStart;
                uint endPos = sq.RangeStart + (count - 1);
                uint start = startPos, end = endPos;
                // Later pieces advance the window and cap it at the range end: after 5:5 the next
                // window is 6:8 with a full budget of 3, and then 9:9.
                while (start <= sq.RangeEnd)
                {
                    Sequence take = new Sequence(start, end);
                    remainingCount -= take.Count;
                    (uidSet ??= new SequenceSet() { sequences = new List<Sequence>(), ordered = ordered }).sequences.Add(take);
                    // A full chunk is yielded right away and the budget reset, so one long range
                    // can produce several chunks.
                    if (remainingCount == 0)
                    {
                        yield return uidSet;
                        uidSet = null;
                        remainingCount = maxIdCount;
                    }

                    // The piece that reaches the range end finishes this range, and any leftover
                    // budget carries over to the next range.
                    if (end == sq.RangeEnd)
                    {
                        break;
                    }
                    // startPos moves past the piece just taken, and endPos grows by the refreshed
                    // budget, both capped at the range end.
                    startPos = Math.Min(start + count, sq.RangeEnd);
                    endPos = Math.Min(end + remainingCount, sq.RangeEnd);
                    start = startPos;
                    end = endPos;
                    count = end - start + 1;
                }
            }

            if (remainingCount == 0)
            {
                // A zero budget with no pending chunk ends the enumeration.
                if (uidSet == null)
                {
                    yield break;
                }

                yield return uidSet;
                uidSet = null;
                remainingCount = maxIdCount;
            }
        }

        // A partly filled final chunk is still returned.
        if (uidSet != null)
        {
            yield return uidSet;
        }
    }

    /// <summary>
    /// Takes uids from the end of the sequence and returns two uid sets, where the first one will contain at most limit generated uids.
    /// Returns <value>false</value> if the split could not be performed; then <paramref name="tail"/> is null
    /// and <paramref name="rest"/> is this instance.
    /// </summary>
    public bool TryTakeFromEnd(int limit, [NotNullWhen(true)] out SequenceSet tail, out SequenceSet rest)
    {
        // Empty, zero-only and unbounded sets, and non-positive limits, are left whole; IsZero and
        // IsUnbounded read Sequences, so the field used below is built by this point.
        if (IsEmpty || IsZero || limit <= 0 || IsUnbounded)
        {
            // we cannot split it
            rest = this;
            tail = null;
            return false;
        }

        // When the limit covers everything, the tail is a deep copy and the rest is empty.
        if (limit >= Count)
        {
            // if the uid count is smaller then the limit, simply return tail
            tail = new SequenceSet(this);
            rest = new SequenceSet();
            return true;
        }

        // Ranges are collected from the end backward; e.g. 1:5,8:10 with limit 4 takes 8:10, then
        // splits 1:5 into 1:4 for the rest and 5:5 for the tail.
        List<Sequence> tailUids = new List<Sequence>();
        List<Sequence> restUids = null;
        // Every range put into either result is a new Sequence, so edits to the results do not
        // reach this set.
        for (int i = sequences.Count - 1; i >= 0; i--)
        {
            Sequence sq = new Sequence(sequences[i]);
            uint sqCount = sq.Count;
            // A range smaller than the remaining limit goes wholly to the tail, and the loop moves
            // to the range before it.
            if (limit > sqCount)
            {
                tailUids.Add(sq);
                limit -= (int)sqCount;
                continue;
            }
            else if (limit == sqCount)
            {
                tailUids.Add(sq);
                restUids = new List<Sequence>(i);
                restUids.AddRange(sequences.Take(i).Select(s => new Sequence(s)));
                break;
            }
            else
            {
                // The split leaves exactly limit ids on the right side: the right part starts at
                // RangeEnd - limit + 1, e.g. 1:5 with limit 1 gives 1:4 and 5:5.
                Sequence left = new Sequence(sq.RangeStart, sq.RangeEnd - (uint)limit);
                Sequence right = new Sequence((sq.RangeEnd - (uint)limit) + 1, sq.RangeEnd);
                tailUids.Add(right);
                restUids = new List<Sequence>(i + 1);
                restUids.AddRange(sequences.Take(i).Select(s => new Sequence(s)));
                restUids.Add(left);
                break;
            }
        }

        // Ranges were gathered last-first, so reversing restores ascending order.
        tailUids.Reverse();
        // Both parts inherit the flag and leave count at zero for lazy recomputation.
        rest = new SequenceSet() { sequences = restUids, ordered = ordered };
        tail = new SequenceSet() { sequences = tailUids, ordered = ordered };

        return true;
    }

    /// <summary>
    /// Takes uids from the start of the sequence and returns two uid sets, where the first one will contain at most limit generated uids.
    /// Returns <value>false</value> if the split could not be performed; then <paramref name="head"/> is null
    /// and <paramref name="rest"/> is this instance.
    /// </summary>
    public bool TryTakeFromStart(int limit, [NotNullWhen(true)] out SequenceSet head, out SequenceSet rest)
    {
        // The same guards as TryTakeFromEnd apply, and they also ensure the range list is built.
        if (IsEmpty || IsZero || limit <= 0 || IsUnbounded)
        {
            // we cannot split it
            rest = this;
            head = null;
            return false;
        }

        if (limit >= Count)
        {
            // if the uid count is smaller then the limit, simply return head
            head = this;
            // The head here is this instance itself, not a copy, unlike the tail of
            // TryTakeFromEnd.
            rest = new SequenceSet();
            return true;
        }

        List<Sequence> tailUids = new List<Sequence>();
        List<Sequence> restUids = null;
        for (int i = 0; i < sequences.Count; i++)
        {
            Sequence sq = new Sequence(sequences[i]);
            uint sqCount = sq.Count;
            if (limit > sqCount)
            {
                tailUids.Add(sq);
                limit -= (int)sqCount;
                continue;
            }
            else if (limit == sqCount)
            {
                tailUids.Add(sq);
                // GetRange copies the list but not the Sequence objects, so the rest shares ranges
                // with this set.
                restUids = sequences.GetRange(i + 1, (sequences.Count - i) - 1);
                break;
            }
            else
            {
                // The left part holds exactly limit ids, e.g. 1:5,8:10 with limit 7 takes 1:5
                // whole, then splits 8:10 into head 8:9 and rest 10:10.
                Sequence left = new Sequence(sq.RangeStart, sq.RangeStart + (uint)limit - 1);
                Sequence right = new Sequence(sq.RangeStart + (uint)limit, sq.RangeEnd);
                tailUids.Add(left);
                // The rest keeps later ranges through Skip, which again shares their Sequence
                // objects with this set.
                restUids = new List<Sequence>(sequences.Count - i);
                restUids.Add(right);
                restUids.AddRange(sequences.Skip(i + 1));
                break;
            }
        }

        rest = new SequenceSet() { sequences = restUids, ordered = ordered };
        head = new SequenceSet() { sequences = tailUids, ordered = ordered };

        return true;
    }

    /// <summary>
    /// Adopts the other set's list object without copying, so later in-place edits on either set
    /// affect both; ReadOnly is not changed.
    /// </summary>
    public void Reset(SequenceSet newState)
    {
        imapSequence = newState.imapSequence;
        sequences = newState.sequences;
        count = newState.count;
        ordered = newState.ordered;
    }

    public ISequenceChunker GetChunker(bool reverse)
    {
        // The chunkers rewrite range bounds in their source list as they advance, so they get a
        // deep copy and this set stays untouched.
        return reverse ? new ReverseChunker(new SequenceSet(this)) : new Chunker(new SequenceSet(this));
    }

    /// <summary>
    /// Gets the all <see cref="Sequence"/> elements in this sequence set.
    /// </summary>
    public IReadOnlyList<Sequence> Sequences
    {
        get
        {
            // Text-only sets are parsed here on first access; every range-based member goes
            // through this getter or calls BuildSequences itself.
            if (sequences == null)
            {
                BuildSequences();
            }
            return sequences;
        }
    }

    /// <summary>
    /// Gets the lowest possible number in this sequence set.
    /// </summary>
    public uint Start
    {
        get
        {
            // Throws when the set has no ranges; for an ordered set this is the lowest id.
            return Sequences[0].RangeStart;
        }
    }

    /// <summary>
    /// Gets the highest possible number in this sequence set.
    /// </summary>
    public uint End
    {
        get
        {
            IReadOnlyList<Sequence> seq = Sequences;
            // Reads the last range's end, which is the highest id when the set is ordered.
            return seq[seq.Count - 1].RangeEnd;
        }
    }

    /// <summary>
    /// Clears the contents of this <see cref="SequenceSet"/> instance.
    /// </summary>
    public void Clear()
    {
        if (ReadOnly)
        {
            throw new InvalidOperationException();
        }
        imapSequence = null;
        count = 0;
        // The existing list object is emptied in place, so a set sharing it through Reset sees the
        // change.
        sequences?.Clear();
        ordered = true;
    }

    /// <summary>
    /// Determines whether this <see cref="SequenceSet"/> consists of a single value.
    /// </summary>
    public bool HasSingleValue(out uint id)
    {
        // Only one range whose bounds are equal counts, e.g. 7:7 gives id 7, while 7:8 or 7,9 do
        // not.
        if (Sequences.Count == 1)
        {
            Sequence sq = Sequences[0];
            if (sq != null && sq.RangeStart == sq.RangeEnd)
            {
                id = sq.RangeStart;
                return true;
            }
        }

        id = 0;
        return false;
    }

    /// <summary>
    /// Determines whether this <see cref="SequenceSet"/> is empty.
    /// Note that having zero as a single integer should not be considered as empty set, see <see cref="IsZero"/>.
    /// </summary>
    public bool IsEmpty
    {
        get
        {
            // This check does not parse text, so a set holding only non-blank text counts as
            // non-empty without building ranges.
            return string.IsNullOrWhiteSpace(imapSequence) && (sequences == null || sequences.Count == 0);
        }
    }

    /// <summary>
    /// Determines whether this instance contains only zero as a sequence element.
    /// </summary>
    public bool IsZero
    {
        get
        {
            // One range touching zero at either bound, e.g. 0:0 or 0:5, counts as zero.
            return Sequences.Count == 1 && (Sequences[0].RangeStart == 0 || Sequences[0].RangeEnd == 0);
        }
    }

    /// <summary>
    /// Gets the count of all ids generated by this sequence set.
    /// </summary>
    public uint Count
    {
        get
        {
            // Zero doubles as "unknown", so an empty set rescans its (empty) list on every call.
            if (this.count > 0)
            {
                return this.count;
            }

            uint count = 0;
            foreach (Sequence sq in Sequences)
            {
                count += sq.Count;
            }

            // The sum is stored in the cache and returned in one step.
            return this.count = count;
        }
    }

    /// <summary>
    /// Determines whether this <see cref="SequenceSet"/> contains the specified ID.
    /// </summary>
    /// <returns><value>true</value> if this instance contains the specified id; otherwise, <value>false</value>.</returns>
    public bool Contains(uint id)
    {
        int count;
        if (Sequences != null && (count = Sequences.Count) > 0)
        {
            if (ordered)
            {
                // The search matches starts only, so a miss gives the insertion point; e.g. ranges
                // 1:3,7:9 and id 8 give ~2, and the range before it, 7:9, contains 8.
                int i = sequences.BinarySearch(SearchSequence.Reset(id), startComparer);
                if (i >= 0)
                {
                    // the ids are equal, first element of current item set contains the ID
                    return true;
                }
                else
                {
                    // For id 5 in 1:3,7:9 the insertion point is 1, and 1:3 ends below 5, so the
                    // answer is false.
                    i = ~i;
                    if (i > 0 && sequences[i - 1].RangeEnd >= id)
                    {
                        // id is contained in the self-contained set prior to this one
                        return true;
                    }
                }
            }
            else
            {
                // Unordered sets may have overlapping or unsorted ranges, so each range is
                // checked.
                foreach (Sequence sq in Sequences)
                {
                    if (sq.RangeStart <= id && id <= sq.RangeEnd)
                    {
                        return true;
                    }
                }
            }
        }

        // no match was found
        return false;
    }

    /// <summary>
    /// Tries to the split this instance into two new instances.
    /// </summary>
    public bool TrySplit([NotNullWhen(true)] out SequenceSet uids1, [NotNullWhen(true)] out SequenceSet uids2)
    {
        // With several ranges the split is by range count, not id count, and both halves share
        // Sequence objects with this set.
        if (Sequences.Count > 1)
        {
            int half = Sequences.Count / 2;
            uids1 = new SequenceSet(Sequences.Take(half));
            uids2 = new SequenceSet(Sequences.Skip(half));
            return true;
        }
        else if (Sequences.Count == 1 && Sequences[0].RangeStart != Sequences[0].RangeEnd)
        {
            // A single range is cut at its midpoint, e.g. 1:10 gives 1:5 and 6:10.
            uint half = (Sequences[0].RangeStart + Sequences[0].RangeEnd) / 2;
            uids1 = new SequenceSet(Sequences[0].RangeStart, half);
            uids2 = new SequenceSet(half + 1, Sequences[0].RangeEnd);
            return true;
        }
        else
        {
            // A single id or an empty set cannot be split.
            uids1 = null;
            uids2 = null;
            return false;
        }
    }

    /// <summary>
    /// Each id goes through Add, so it gets the same read-only check and range merging.
    /// </summary>
    public void AddRange(IEnumerable<uint> range)
    {
        foreach (uint id in range)
        {
            Add(id);
        }
    }

    /// <summary>
    /// Adds the ID.
    /// </summary>
    public void Add(uint id)
    {
        // Read-only sets reject the change before anything is built or invalidated.
        if (ReadOnly)
        {
            throw new InvalidOperationException();
        }

        if (sequences == null)
        {
            BuildSequences();
        }
        // Any cached text is stale once a range may change.
        imapSequence = null;

        int pos;
        // Unordered sets only try to extend the last range, and otherwise append, so a duplicate
        // of an earlier range may be added; count is reset to be recomputed.
        if (!ordered)
        {
            count = 0;
            Sequence last = sequences[sequences.Count - 1];
            // The id extends the last range if it lies inside it or right after its end, e.g. last
            // 4:6 and id 7 give 4:7.
            if (last.RangeStart <= id && id <= last.RangeEnd + 1)
            {
                last.RangeEnd = Math.Max(last.RangeEnd, id);
            }
            else
            {
                sequences.Add(new Sequence(id, id));
            }
        }
        else if (sequences.Count == 0)
        {
            // The first id starts an ordered one-element list with a known count of 1.
            sequences.Add(new Sequence(id, id));
            count = 1;
        }
        else
        {
            // The common case of appending past the end is handled without searching: 7:9 plus 10
            // gives 7:10, and 7:9 plus 12 adds 12:12.
            if (sequences[sequences.Count - 1].RangeEnd < id)
            {
                if (sequences[sequences.Count - 1].RangeEnd + 1 == id)
                {
                    sequences[sequences.Count - 1].RangeEnd++;
                }
                else
                {
                    sequences.Add(new Sequence(id, id));
                }
                // An unknown count stays at zero and is recomputed later.
                if (count > 0)
                {
                    count++;
                }
            }
            else if ((pos = sequences.BinarySearch(SearchSequence.Reset(id), startComparer)) < 0)
            {
                // is the item already present?
                count = 0;
                // A search hit means a range starts at id, so id is already present and nothing
                // changes; a miss yields the insertion point, and count is dropped because the
                // branches below may or may not add an id.
                pos = ~pos;
                // An id already inside the previous range leaves the set unchanged.
                if (pos > 0 && sequences[pos - 1].RangeEnd >= id)
                {
                    // item is already present in the set prior to this one
                }
                else if (pos > 0 && sequences[pos - 1].RangeEnd + 1 == id)
                {
                    // The id extends the previous range by one.
                    sequences[pos - 1].RangeEnd++;
                    // The extended range may now touch the next one, e.g. 1:3,5:9 plus 4 gives
                    // 1:4, which then absorbs 5:9 into 1:9.
                    if (pos < sequences.Count && sequences[pos - 1].RangeEnd + 1 == sequences[pos].RangeStart)
                    {
                        sequences[pos - 1].RangeEnd = sequences[pos].RangeEnd;
                        sequences.RemoveAt(pos);
                    }
                }
                else if (pos < sequences.Count && sequences[pos].RangeStart == id + 1)
                {
                    // The id extends the next range downward, e.g. 1:2,5:9 plus 4 gives 4:9.
                    sequences[pos].RangeStart--;
                    // If the lowered range now touches the previous one, the two are fused and the
                    // previous entry removed.
                    if (pos > 0 && sequences[pos].RangeStart == sequences[pos - 1].RangeEnd + 1)
                    {
                        sequences[pos].RangeStart = sequences[pos - 1].RangeStart;
                        sequences.Remove(sequences[pos - 1]);
                    }
                }
                else
                {
                    // An isolated id is inserted at the search position, which keeps the list
                    // sorted by start.
                    sequences.Insert(pos, new Sequence(id, id));
                }
            }
        }
    }

    /// <summary>
    /// Each id is removed separately, so ids not present are ignored.
    /// </summary>
    public void Remove(IEnumerable<uint> ids)
    {
        foreach (uint id in ids)
        {
            Remove(id);
        }
    }

    /// <summary>
    /// Removes the speciefied id from this sequence set.
    /// </summary>
    public bool Remove(uint id)
    {
        // Read-only sets reject the change before anything is built or invalidated.
        if (ReadOnly)
        {
            throw new InvalidOperationException();
        }

        if (sequences == null)
        {
            BuildSequences();
        }
        imapSequence = null;

        int pos;
        // Unordered sets are scanned linearly, and only the first range containing the id is
        // changed.
        if (!ordered)
        {
            // Stopping at the first match is enough when ranges don't overlap; with overlapping
            // ranges the id can remain in another range.
            for (int i = 0; i < sequences.Count; i++)
            {
                Sequence sq = sequences[i];
                if (sq.RangeStart <= id && id <= sq.RangeEnd)
                {
                    count = 0;
                    // The four cases remove a single-id range, shrink it from either end, or split
                    // it around the id.
                    if (sq.RangeStart == id && sq.RangeEnd == id)
                    {
                        // remove range of 1
                        sequences.RemoveAt(i);
                    }
                    else if (sq.RangeStart == id)
                    {
                        // adjust range
                        sq.RangeStart++;
                    }
                    else if (sq.RangeEnd == id)
                    {
                        // adjust range
                        sq.RangeEnd--;
                    }
                    else
                    {
                        // split in 2
                        sequences.Insert(i + 1, new Sequence(id + 1, sq.RangeEnd));
                        // For 1:9 minus 5, the inserted 6:9 follows and this range becomes 1:4.
                        sq.RangeEnd = id - 1;
                    }

                    if (count > 0)
                    {
                        count--;
                    }
                    return true;
                }
            }

            return false;
        }
        else if (sequences.Count == 0)
        {
            return false;
        }

        // Ordered sets check the last range's end first, which resolves ids past the end and
        // removal of the top id without searching.
        uint end = sequences[sequences.Count - 1].RangeEnd;
        if (end < id)
        {
            // we are not contained in here
            return false;
        }
        else if (end == id)
        {
            // Removing the top id drops a single-id last range or shrinks the last range by one.
            int lastIndex = sequences.Count - 1;
            Sequence last = sequences[lastIndex];
            if (last.RangeStart == id)
            {
                sequences.RemoveAt(lastIndex);
            }
            else
            {
                last.RangeEnd--;
            }

            if (count > 0)
            {
                count--;
            }
            return true;
        }
        else if ((pos = sequences.BinarySearch(SearchSequence.Reset(id), startComparer)) >= 0)
        {
            // A search hit means a range starts at id: if it also ends there it is removed,
            // otherwise its start moves up by one.
            if (sequences[pos].RangeEnd == id)
            {
                sequences.RemoveAt(pos);
            }
            else
            {
                sequences[pos].RangeStart++;
            }

            if (count > 0)
            {
                count--;
            }
            return true;
        }
        else
        {
            // A miss gives the insertion point, and only the range before it can contain the id.
            pos = ~pos;
            if (pos > 0)
            {
                Sequence sq = sequences[pos - 1];
                // An id at the end of that range shrinks it by one.
                if (sq.RangeEnd == id)
                {
                    sq.RangeEnd--;
                    if (count > 0)
                    {
                        count--;
                    }
                    return true;
                }
                else if (id < sq.RangeEnd && id > sq.RangeStart)
                {
                    // An id strictly inside the range splits it, e.g. 1:9 minus 5 gives 1:4 and
                    // 6:9, inserted right after it to keep the order.
                    Sequence newSq = new Sequence(id + 1, sq.RangeEnd);
                    sequences.Insert(pos, newSq);
                    sq.RangeEnd = id - 1;
                    if (count > 0)
                    {
                        count--;
                    }
                    return true;
                }
            }
        }

        // Ids in gaps between ranges, or below the first range, fall through as not found.
        return false;
    }

    /// <summary>
    /// Removes the provided ids from this instance.
    /// </summary>
    public SequenceSet Remove(SequenceSet other, out SequenceSet unbounedTail)
    {
        // The ordered form guarantees that Start, End and the last range of other reflect its true
        // bounds.
        other = other.AsOrdered();
        // An unbounded result cannot be enumerated id by id, so the finite part is returned and
        // any open-ended part is reported through unbounedTail.
        if (IsUnbounded)
        {
            if (!other.IsUnbounded)
            {
                // Other lies entirely below this set, so nothing is removed and the whole
                // unbounded range becomes the tail.
                if (other.End < Start)
                {
                    unbounedTail = CreateUnbounded(Start);
                    return new SequenceSet();
                }
                else if (other.Sequences[other.Sequences.Count - 1].RangeStart <= Start)
                {
                    // Other's last range covers Start and everything from there to other.End, so
                    // nothing finite remains and the tail resumes after other.End.
                    unbounedTail = CreateUnbounded(other.End + 1);
                    return new SequenceSet();
                }
                else
                {
                    // For 5:* minus 3,7:8 the tail is 9:*, and 5:8 minus the ids of other leaves
                    // 5:6.
                    unbounedTail = CreateUnbounded(other.End + 1);
                    SequenceSet removeUpTo = new SequenceSet(Start, other.End);
                    // The cast selects the per-id overload, which walks every id of other; ids
                    // below Start are simply not found.
                    removeUpTo.Remove((IEnumerable<uint>)other);
                    return removeUpTo;
                }
            }
            else
            {
                // When both are unbounded, no open tail remains after removal.
                unbounedTail = null;
                if (other.Start <= Start)
                {
                    return new SequenceSet();
                }

                // For 5:* minus 9:* the result is 5:8.
                return new SequenceSet(Start, other.Start - 1);
            }
        }
        else
        {
            // A bounded set never yields an unbounded tail.
            unbounedTail = null;
            // The unbounded other removes everything from its start upward.
            if (other.IsUnbounded)
            {
                if (other.Start <= Start)
                {
                    return new SequenceSet();
                }

                // The copy constructor deep-copies, so removals touch only the copy and this set
                // is unchanged.
                SequenceSet removeUpTo = new SequenceSet(this);
                // Only the part of other up to this set's End is enumerated, which avoids walking
                // ids up to uint.MaxValue.
                removeUpTo.Remove((IEnumerable<uint>)new SequenceSet(other.Start, removeUpTo.End));
                return removeUpTo;
            }
            else
            {
                // Both bounded: the ids of other are removed one at a time from a deep copy.
                SequenceSet removeUpTo = new SequenceSet(this);
                removeUpTo.Remove((IEnumerable<uint>)other);
                return removeUpTo;
            }
        }
    }

    /// <summary>
    /// Determines whether this instance is a subset of the provided superset.
    /// </summary>
    public bool IsWithinRange(SequenceSet superset)
    {
        // The check compares only the id count and the outer bounds of the first and last ranges;
        // gaps inside the superset are not examined.
        if (Count > superset.Count)
        {
            // if we contain more elements, then we cannot be a subset
            return false;
        }
        else if (sequences.Count == 0)
        {
            // we are an empty sequence set, so we are always a subset
            return true;
        }
        else if (sequences[0].RangeStart >= superset.sequences[0].RangeStart && sequences[sequences.Count - 1].RangeEnd <= superset.sequences[superset.sequences.Count - 1].RangeEnd)
        {
            // E.g. 3:4 against 1:2,5:9 returns true, since the count 2 is not larger and 3..4 lies
            // within 1..9.
            return true;
        }
        return false;
    }

    /// <summary>
    /// Expects ascending, distinct ids and merges consecutive runs, e.g. 1,2,3,5 gives 1:3,5 with a
    /// count of 4.
    /// </summary>
    private void BuildSequenceFromList(IEnumerable<uint> idList)
    {
        count = 0;
        Sequence sq = null;
        sequences = new List<Sequence>();
        foreach (uint id in idList)
        {
            // Since the input is sorted and distinct, 0 can only come first, where sq is still
            // null, so id - 1 never wraps.
            if (sq != null)
            {
                // A consecutive id only extends the open range; a gap stores the open range and
                // starts a new one.
                if (sq.RangeEnd == id - 1)
                {
                    sq.RangeEnd++;
                    continue;
                }
                else
                {
                    count += sq.Count;
                    sequences.Add(sq);
                }
            }
            sq = new Sequence(id, id);
        }
        // The last open range is stored after the loop, and the count ends as the total number of
        // ids.
        if (sq != null)
        {
            count += sq.Count;
            sequences.Add(sq);
        }
    }

    /// <summary>
    /// The attribute tells nullable analysis that the list field is set once this returns, so
    /// callers can use the field directly.
    /// </summary>
    [MemberNotNull(nameof(sequences))]
    private void BuildSequences()
    {
        count = 0;
        if (string.IsNullOrWhiteSpace(imapSequence))
        {
            sequences = new List<Sequence>(0);
        }

        // Blank text gives no parts and an empty list; otherwise each comma-separated part is one
        // id or a start:end pair.
        string[] parts = !string.IsNullOrWhiteSpace(imapSequence) ? imapSequence.Split(',') : [];
        sequences = new List<Sequence>(parts.Length);
        foreach (string part in parts)
        {
            // Surrounding whitespace is trimmed, so " 1 : 3" parses; any other non-numeric part
            // makes uint.Parse throw FormatException.
            int pos = part.IndexOf(':');
            uint start;
            uint end;
            if (pos == -1)
            {
                start = end = uint.Parse(part.Trim(), CultureInfo.InvariantCulture);
            }
            else
            {
                start = uint.Parse(part.Substring(0, pos).TrimStart(), CultureInfo.InvariantCulture);
                end = uint.Parse(part.Substring(pos + 1).TrimEnd(), CultureInfo.InvariantCulture);
            }

            Sequence sq = new Sequence(start, end);
            count += sq.Count;
            // Adjacent parts merge and backward or overlapping parts clear the ordered flag; the
            // count is summed per part, so overlapping parts are counted more than once.
            AddSequence(sq);
        }
    }

    #region IEnumerable implementation

    /// <summary>
    /// Yields ids from the last range down to the first, each range from its end to its start.
    /// </summary>
    public IEnumerable<uint> AsReversedEnumerable()
    {
        for (int sequence = Sequences.Count - 1; sequence >= 0; sequence--)
        {
            Sequence uidSequence = Sequences[sequence];
            for (uint uid = uidSequence.RangeEnd; uid >= uidSequence.RangeStart; uid--)
            {
                yield return uid;
            }
        }
    }

    /// <summary>
    /// Yields each id in list order, so an unordered set can yield ids out of order or more than
    /// once.
    /// </summary>
    public IEnumerator<uint> GetEnumerator()
    {
        foreach (Sequence uidSequence in Sequences)
        {
            for (uint uid = uidSequence.RangeStart; uid <= uidSequence.RangeEnd; uid++)
            {
                yield return uid;
            }
        }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    #endregion

    /// <summary>
    /// Ranges are compared pairwise with the default equality of Sequence, so the same ids split
    /// into different ranges, or in another order, do not compare equal.
    /// </summary>
    public bool Equals(SequenceSet other)
    {
        return other != null && (ReferenceEquals(this, other) || this.Sequences.SequenceEqual(other.Sequences));
    }

    /// <summary>
    /// This fast check only handles two ordered single-range sets, e.g. 3:5 within 1:9 is true.
    /// </summary>
    public bool IsSimpleSubset(SequenceSet other)
    {
        return Ordered && other.Ordered && Sequences.Count == 1 && other.Sequences.Count == 1 && Sequences[0].RangeStart >= other.Sequences[0].RangeStart && Sequences[0].RangeEnd <= other.Sequences[0].RangeEnd;
    }

    /// <summary>
    /// True when both are single ordered ranges and this one starts and ends at or above other's
    /// bounds, e.g. 5:12 against 3:10.
    /// </summary>
    public bool IsSimpleLowerBoundIntersection(SequenceSet other)
    {
        return Ordered && other.Ordered && Sequences.Count == 1 && other.Sequences.Count == 1 && Sequences[0].RangeStart >= other.Sequences[0].RangeStart && Sequences[0].RangeEnd >= other.Sequences[0].RangeEnd;
    }

    /// <summary>
    /// Returns a copy trimmed to min..max; the count and text are invalidated because the bounds
    /// change.
    /// </summary>
    public SequenceSet Clamp(uint min, uint max)
    {
        SequenceSet set = new SequenceSet(this);
        set.count = 0;
        set.imapSequence = null;
        // A text-only source has no list to copy, so fresh ranges are built from this set's parsed
        // Sequences.
        if (set.sequences == null)
        {
            set.sequences = new List<Sequence>(Sequences.Select(s => new Sequence(s.RangeStart, s.RangeEnd)));
        }

        // Walking backward lets ranges above max be removed without shifting indexes still to be
        // visited.
        for (int i = set.sequences.Count - 1; i >= 0; i--)
        {
            Sequence sq = set.sequences[i];
            // E.g. 1:3,5:9,12:15 clamped to 4..13 trims 12:15 to 12:13, keeps 5:9, then drops 1:3.
            if (sq.RangeStart > max)
            {
                set.sequences.RemoveAt(i);
            }
            else if (sq.RangeEnd < min)
            {
                // The first range from the end that lies wholly below min is dropped together with
                // every range before it, which relies on ascending order.
                set.sequences.RemoveRange(0, i + 1);
                break;
            }
            else
            {
                // A range crossing either limit is trimmed in place; the copy is deep, so this set
                // is unaffected.
                if (sq.RangeEnd > max)
                {
                    sq.RangeEnd = max;
                }
                if (sq.RangeStart < min)
                {
                    sq.RangeStart = min;
                }
            }
        }

        return set;
    }

    /// <summary>
    /// Like Clamp but with only an upper limit, so no range is dropped for being too low.
    /// </summary>
    public SequenceSet ClampTop(uint max)
    {
        SequenceSet set = new SequenceSet(this);
        set.count = 0;
        set.imapSequence = null;
        if (set.sequences == null)
        {
            set.BuildSequences();
        }

        // Ranges starting above max are removed and a straddling range is capped, e.g. 1:3,5:9
        // with max 6 gives 1:3,5:6.
        for (int i = set.sequences.Count - 1; i >= 0; i--)
        {
            Sequence sq = set.sequences[i];
            if (sq.RangeStart > max)
            {
                set.sequences.RemoveAt(i);
            }
            else if (sq.RangeEnd > max)
            {
                sq.RangeEnd = max;
            }
        }

        return set;
    }

    /// <summary>
    /// Orders ranges by start only, so a probe with start id matches a range beginning at id
    /// whatever their ends.
    /// </summary>
    private class StartComparer : Comparer<Sequence>
    {
        public override int Compare(Sequence x, Sequence y)
        {
            if (ReferenceEquals(x, y))
            {
                return 0;
            }
            else if (x == null)
            {
                return -1;
            }
            else if (y == null)
            {
                return 1;
            }

            // Ends are ignored; Contains, Add and Remove check the neighbouring range's end
            // themselves after a miss.
            return x.RangeStart.CompareTo(y.RangeStart);
        }
    }

    /// <summary>
    /// Hands out forward chunks across repeated calls, resuming inside a range that the previous
    /// call cut.
    /// </summary>
    private class Chunker : ISequenceChunker
    {
        /// <summary>
        /// A new list, but it holds the given set's Sequence objects, whose starts are rewritten
        /// while chunking.
        /// </summary>
        private readonly List<Sequence> source;
        private readonly bool ordered;
        /// <summary>
        /// Index of the range currently being consumed.
        /// </summary>
        private int pos0;
        /// <summary>
        /// Start for resuming a range cut by the previous call; 0 means no cut is pending, which
        /// works because a cut's resume point is endPos + 1.
        /// </summary>
        private uint pos1;

        /// <summary>
        /// Initializes a new instance of the <see cref="Chunker"/> class.
        /// </summary>
        public Chunker(SequenceSet source)
        {
            // Sequences builds the list if needed before it is copied.
            this.source = new List<Sequence>(source.Sequences);
            this.ordered = source.ordered;
        }

        /// <inheritdoc />
        public SequenceSet GetNextChunk(uint maxIdCount)
        {
            // Each chunk inherits the ordered flag; ranges are copied into it.
            SequenceSet chunk = new SequenceSet() { sequences = new List<Sequence>(), ordered = ordered };
            uint count = maxIdCount;
            int sourceCount = source.Count;
            while (pos0 < sourceCount)
            {
                // A zero budget returns the chunk built so far, which is empty when maxIdCount is
                // 0.
                if (count <= 0)
                {
                    return chunk;
                }

                Sequence sq = source[pos0];
                // Resuming a cut range moves its start past the ids already handed out.
                if (pos1 > 0)
                {
                    sq.RangeStart = pos1;
                }

                // E.g. for 1:5 with max 3, the first call cuts 1:3 and sets the resume start to 4;
                // the second returns 4:5; the third returns null.
                if (sq.Count <= count)
                {
                    chunk.sequences.Add(new Sequence(sq.RangeStart, sq.RangeEnd));
                    count -= sq.Count;
                }
                else
                {
                    // The cut takes exactly the remaining budget from the range start, and the
                    // chunk is returned right away with pos0 unchanged.
                    uint startPos = sq.RangeStart;
                    uint endPos = (sq.RangeStart + (count - 1));
                    pos1 = endPos + 1;

                    Sequence cut = new Sequence(startPos, endPos);
                    chunk.sequences.Add(cut);
                    return chunk;
                }

                // The range is used up, so the cursor moves to the next range with no pending cut.
                pos1 = 0;
                pos0++;
            }

            // Returning null tells the caller the source is used up; a partly filled last chunk is
            // still returned.
            if (chunk.IsEmpty)
            {
                return null;
            }
            else
            {
                return chunk;
            }
        }
    }

    /// <summary>
    /// Mirrors Chunker from the top down: ranges are visited last-first and each cut takes the
    /// highest remaining ids.
    /// </summary>
    private class ReverseChunker : ISequenceChunker
    {
        private readonly List<Sequence> source;
        private readonly bool ordered;
        private int pos0;
        private uint pos1;

        /// <summary>
        /// Initializes a new instance of the <see cref="ReverseChunker"/> class.
        /// </summary>
        public ReverseChunker(SequenceSet source)
        {
            // The list is reversed, but the Sequence objects are the given set's, and their ends
            // are rewritten during chunking.
            this.source = new List<Sequence>(source.Sequences.Reverse());
            this.ordered = source.ordered;
        }

        /// <inheritdoc />
        public SequenceSet GetNextChunk(uint maxIdCount)
        {
            SequenceSet chunk = new SequenceSet() { sequences = new List<Sequence>(), ordered = ordered };
            uint count = maxIdCount;
            int sourceCount = source.Count;
            while (pos0 < sourceCount)
            {
                if (count <= 0)
                {
                    return chunk;
                }

                Sequence sq = source[pos0];
                // Resuming a cut range lowers its end below the ids already handed out.
                if (pos1 > 0)
                {
                    sq.RangeEnd = pos1;
                }

                if (sq.Count <= count)
                {
                    // Inserting at the front keeps each chunk ascending even though ranges are
                    // visited from the top.
                    chunk.sequences.Insert(0, new Sequence(sq.RangeStart, sq.RangeEnd));
                    count -= sq.Count;
                }
                else
                {
                    // The cut holds the top count ids, e.g. 1:5 with budget 3 gives 3:5 and
                    // resumes at end 2; the next call returns 1:2.
                    uint startPos = (sq.RangeEnd - (count - 1));
                    uint endPos = sq.RangeEnd;
                    pos1 = startPos - 1;

                    Sequence cut = new Sequence(startPos, endPos);
                    chunk.sequences.Insert(0, cut);
                    return chunk;
                }

                pos1 = 0;
                pos0++;
            }

            if (chunk.IsEmpty)
            {
                return null;
            }
            else
            {
                return chunk;
            }
        }
    }

    /// <summary>
    /// Mutable parse state, passed by ref so the static helpers update the caller's copy.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    private struct ParseState
    {
        public List<Sequence> sequences;

        // whether the sequences can be consdered ordered
        public bool ordered;
        public Sequence lastSequence;
    }
    /// <summary>
    /// The three separators for ParseFrom: space, comma and colon.
    /// </summary>
    private static readonly byte[] DELIMITERS = new[] { (byte)0x20, (byte)',', (byte)':' };
    #region Parsing

    /// <summary>
    /// Stores a finished range after the last stored one, fusing it when they touch and clearing
    /// the ordered flag on overlap or backward order.
    /// </summary>
    private static void AddSequence(Sequence sq, ref ParseState state)
    {
        if (state.sequences.Count == 0)
        {
            state.sequences.Add(sq);
            return;
        }

        Sequence last = (state.sequences)[state.sequences.Count - 1];
        // Only the last stored range is compared, which is enough for input that arrives
        // ascending.
        if (last.RangeEnd + 1 < sq.RangeStart)
        {
            // [1:3] [5] is the case
            state.sequences.Add(sq);
        }
        else if (last.RangeEnd + 1 == sq.RangeStart)
        {
            // [1:2] [3] is the case
            last.RangeEnd = sq.RangeEnd;
        }
        else
        {
            // case [1:3] [2]
            state.ordered = false;
            state.sequences.Add(sq);
        }
    }

    /// <summary>
    /// Folds one parsed number into the pending range, according to the delimiter that came before
    /// it.
    /// </summary>
    private static void AddElement(in ReadOnlySequence<byte> num, in byte delimiter, ref ParseState state)
    {
        // A token that is not read as an unsigned number aborts the parse with the raw token text.
        if (!Extensions.TryReadUnsignedInt(num, out uint id))
        {
            throw new FormatException("Invalid token in sequence set, expected number but received: " + num.GetUtf8String());
        }

        // With no pending range, the number opens one, whatever the delimiter; this covers the
        // first number and the number after a completed colon pair.
        if (state.lastSequence == null)
        {
            state.lastSequence = new Sequence(id, id);
        }
        else if (delimiter == 0x20)
        {
            // Space-joined numbers grow the pending range by one at either end, e.g. "2 1" and "1
            // 2" both give 1:2.
            if (id > 0 && (id + 1) == state.lastSequence.RangeStart)
            {
                // [2] [1] is the case
                state.lastSequence.RangeStart = id;
            }
            else if (id > 1 && (id - 1) == state.lastSequence.RangeEnd)
            {
                // [1] [2] is the case
                state.lastSequence.RangeEnd = id;
            }
            else if (id < state.lastSequence.RangeStart || id > state.lastSequence.RangeEnd)
            {
                // A number outside the pending range stores it and opens a new one, while a number
                // inside it is dropped as a duplicate.
                AddSequence(state.lastSequence, ref state);
                state.lastSequence = new Sequence(id, id);
            }
        }
        else if (delimiter == 0x2C)
        {
            // A comma always closes the pending range, and the new number opens the next one.
            AddSequence(state.lastSequence, ref state);
            state.lastSequence = new Sequence(id, id);
        }
        else if (delimiter == 0x3A)
        {
            // Bounds are normalised, so "5:3" becomes 3:5; the colon pair is then stored at once
            // and nothing is left pending.
            if (state.lastSequence.RangeEnd < id)
            {
                state.lastSequence.RangeEnd = id;
            }
            else
            {
                state.lastSequence.RangeStart = id;
            }
            AddSequence(state.lastSequence, ref state);
            state.lastSequence = null;
        }
    }

    #endregion

    #region Building

    /// <summary>
    /// The instance version of the parse-time merge, used by BuildSequences and acting on this
    /// set's list and flag.
    /// </summary>
    private void AddSequence(Sequence sq)
    {
        if (sequences.Count == 0)
        {
            sequences.Add(sq);
            return;
        }

        Sequence last = sequences[sequences.Count - 1];
        if (last.RangeEnd + 1 < sq.RangeStart)
        {
            // [1:3] [5] is the case
            sequences.Add(sq);
        }
        else if (last.RangeEnd + 1 == sq.RangeStart)
        {
            // [1:2] [3] is the case
            last.RangeEnd = sq.RangeEnd;
        }
        else
        {
            // case [1:3] [2]
            ordered = false;
            sequences.Add(sq);
        }
    }

    #endregion
}
