// Replaces the .NET Core type System.Buffers.SequenceReader<T>, which net48's System.Memory
// package does not have: a reader over a ReadOnlySequence<T>, with the members this project calls.
#nullable enable
using System.Runtime.CompilerServices;

namespace System.Buffers;

/// <summary>
/// Has only some of .NET's members. TryReadExact, the TryReadTo overloads that take an escape item,
/// and the TryReadTo that returns a span up to a multi-item delimiter are absent, so calls to them
/// do not compile here.
/// </summary>
public ref struct SequenceReader<T> where T : unmanaged, IEquatable<T>
{
    private SequencePosition currentPosition;
    private SequencePosition nextPosition;
    private bool moreData;
    private readonly long length;

    public SequenceReader(ReadOnlySequence<T> sequence)
    {
        CurrentSpanIndex = 0;
        Consumed = 0;
        Sequence = sequence;
        currentPosition = sequence.Start;
        length = -1;

        ReadOnlySpan<T> first = sequence.First.Span;
        nextPosition = sequence.GetPosition(first.Length);
        CurrentSpan = first;
        moreData = first.Length > 0;

        if (!moreData && !sequence.IsSingleSegment)
        {
            moreData = true;
            GetNextSpan();
        }

        // Length is taken from the sequence once, in the constructor. .NET's reader leaves it at
        // -1 and reads Sequence.Length only when Length is first asked for. Either way a caller
        // gets the same value.
        length = sequence.Length;
    }

    public readonly bool End => !moreData;

    public ReadOnlySequence<T> Sequence { get; }

    public readonly SequencePosition Position => Sequence.GetPosition(CurrentSpanIndex, currentPosition);

    public ReadOnlySpan<T> CurrentSpan { get; private set; }

    public int CurrentSpanIndex { get; private set; }

    public readonly ReadOnlySpan<T> UnreadSpan => CurrentSpan.Slice(CurrentSpanIndex);

    public readonly ReadOnlySequence<T> UnreadSequence => Sequence.Slice(Position);

    public long Consumed { get; private set; }

    public readonly long Remaining => Length - Consumed;

    public readonly long Length => length;

    public readonly bool TryPeek(out T value)
    {
        if (moreData)
        {
            value = CurrentSpan[CurrentSpanIndex];
            return true;
        }

        value = default;
        return false;
    }

    public readonly bool TryPeek(long offset, out T value)
    {
        if (offset < 0)
            throw new ArgumentOutOfRangeException(nameof(offset));
        if (!moreData || Remaining <= offset)
        {
            value = default;
            return false;
        }

        if (CurrentSpanIndex + offset <= CurrentSpan.Length - 1)
        {
            value = CurrentSpan[CurrentSpanIndex + (int)offset];
            return true;
        }

        var rest = Sequence.Slice(Position).Slice(offset, 1);
        value = rest.First.Span[0];
        return true;
    }

    public bool TryRead(out T value)
    {
        if (End)
        {
            value = default;
            return false;
        }

        value = CurrentSpan[CurrentSpanIndex];
        CurrentSpanIndex++;
        Consumed++;

        if (CurrentSpanIndex >= CurrentSpan.Length)
            GetNextSpan();

        return true;
    }

    public void Rewind(long count)
    {
        if ((ulong)count > (ulong)Consumed)
            throw new ArgumentOutOfRangeException(nameof(count));

        if (count == 0)
            return;

        Consumed -= count;

        if (CurrentSpanIndex >= count)
        {
            CurrentSpanIndex -= (int)count;
            moreData = true;
        }
        else
        {
            // Goes back to the start and forward again, as the segments only link forwards.
            long target = Consumed;
            ResetReader();
            Advance(target);
        }
    }

    private void ResetReader()
    {
        CurrentSpanIndex = 0;
        Consumed = 0;
        currentPosition = Sequence.Start;

        ReadOnlySpan<T> first = Sequence.First.Span;
        nextPosition = Sequence.GetPosition(first.Length);
        CurrentSpan = first;
        moreData = first.Length > 0;

        if (!moreData && !Sequence.IsSingleSegment)
        {
            moreData = true;
            GetNextSpan();
        }
    }

    private void GetNextSpan()
    {
        if (!Sequence.IsSingleSegment)
        {
            SequencePosition previousNextPosition = nextPosition;
            while (Sequence.TryGet(ref nextPosition, out ReadOnlyMemory<T> memory, advance: true))
            {
                currentPosition = previousNextPosition;
                if (memory.Length > 0)
                {
                    CurrentSpan = memory.Span;
                    CurrentSpanIndex = 0;
                    return;
                }

                CurrentSpan = default;
                CurrentSpanIndex = 0;
                previousNextPosition = nextPosition;
            }
        }

        moreData = false;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Advance(long count)
    {
        const long TooBigOrNegative = unchecked((long)0xFFFFFFFF80000000);
        if ((count & TooBigOrNegative) == 0 && CurrentSpan.Length - CurrentSpanIndex > (int)count)
        {
            CurrentSpanIndex += (int)count;
            Consumed += count;
        }
        else
        {
            AdvanceToNextSpan(count);
        }
    }

    private void AdvanceToNextSpan(long count)
    {
        if (count < 0)
            throw new ArgumentOutOfRangeException(nameof(count));

        Consumed += count;
        while (moreData)
        {
            int remaining = CurrentSpan.Length - CurrentSpanIndex;

            if (remaining > count)
            {
                CurrentSpanIndex += (int)count;
                count = 0;
                break;
            }

            CurrentSpanIndex += remaining;
            count -= remaining;

            GetNextSpan();

            if (count == 0)
                break;
        }

        if (count != 0)
        {
            Consumed -= count;
            throw new ArgumentOutOfRangeException(nameof(count));
        }
    }

    public void AdvanceToEnd()
    {
        if (moreData)
        {
            Consumed = Length;
            CurrentSpan = default;
            CurrentSpanIndex = 0;
            currentPosition = Sequence.End;
            nextPosition = default;
            moreData = false;
        }
    }

    public bool TryCopyTo(Span<T> destination)
    {
        ReadOnlySpan<T> firstSpan = UnreadSpan;
        if (firstSpan.Length >= destination.Length)
        {
            firstSpan.Slice(0, destination.Length).CopyTo(destination);
            return true;
        }

        if (Remaining < destination.Length)
            return false;

        Sequence.Slice(Position, destination.Length).CopyTo(destination);
        return true;
    }

    public bool TryReadTo(out ReadOnlySpan<T> span, T delimiter, bool advancePastDelimiter = true)
    {
        ReadOnlySpan<T> remaining = UnreadSpan;
        int index = remaining.IndexOf(delimiter);

        if (index != -1)
        {
            span = index == 0 ? default : remaining.Slice(0, index);
            AdvanceCurrentSpan(index + (advancePastDelimiter ? 1 : 0));
            return true;
        }

        if (TryReadTo(out ReadOnlySequence<T> sequence, delimiter, advancePastDelimiter))
        {
            span = sequence.IsSingleSegment ? sequence.First.Span : sequence.ToArray();
            return true;
        }

        span = default;
        return false;
    }

    public bool TryReadTo(out ReadOnlySequence<T> sequence, T delimiter, bool advancePastDelimiter = true)
    {
        SequenceReader<T> copy = this;
        SequencePosition start = Position;

        while (!End)
        {
            ReadOnlySpan<T> remaining = UnreadSpan;
            int index = remaining.IndexOf(delimiter);
            if (index != -1)
            {
                AdvanceCurrentSpan(index);
                sequence = Sequence.Slice(start, Position);
                if (advancePastDelimiter)
                    Advance(1);
                return true;
            }

            AdvanceCurrentSpan(remaining.Length);
        }

        this = copy;
        sequence = default;
        return false;
    }

    public bool TryReadToAny(out ReadOnlySequence<T> sequence, ReadOnlySpan<T> delimiters, bool advancePastDelimiter = true)
    {
        SequenceReader<T> copy = this;
        SequencePosition start = Position;

        while (!End)
        {
            ReadOnlySpan<T> remaining = UnreadSpan;
            int index = remaining.IndexOfAny(delimiters);
            if (index != -1)
            {
                AdvanceCurrentSpan(index);
                sequence = Sequence.Slice(start, Position);
                if (advancePastDelimiter)
                    Advance(1);
                return true;
            }

            AdvanceCurrentSpan(remaining.Length);
        }

        this = copy;
        sequence = default;
        return false;
    }

    public bool TryReadToAny(out ReadOnlySpan<T> span, ReadOnlySpan<T> delimiters, bool advancePastDelimiter = true)
    {
        if (TryReadToAny(out ReadOnlySequence<T> sequence, delimiters, advancePastDelimiter))
        {
            span = sequence.IsSingleSegment ? sequence.First.Span : sequence.ToArray();
            return true;
        }

        span = default;
        return false;
    }

    /// <summary>
    /// Reads up to a delimiter made of several items.
    /// </summary>
    public bool TryReadTo(out ReadOnlySequence<T> sequence, ReadOnlySpan<T> delimiter, bool advancePastDelimiter = true)
    {
        if (delimiter.Length == 0)
        {
            sequence = default;
            return true;
        }

        SequenceReader<T> copy = this;
        SequencePosition start = Position;

        while (!End)
        {
            if (!TryReadTo(out ReadOnlySequence<T> _, delimiter[0], advancePastDelimiter: false))
                break;

            if (IsNext(delimiter))
            {
                sequence = Sequence.Slice(start, Position);
                if (advancePastDelimiter)
                    Advance(delimiter.Length);
                return true;
            }

            Advance(1);
        }

        this = copy;
        sequence = default;
        return false;
    }

    public bool TryAdvanceTo(T delimiter, bool advancePastDelimiter = true)
    {
        ReadOnlySpan<T> remaining = UnreadSpan;
        int index = remaining.IndexOf(delimiter);
        if (index != -1)
        {
            Advance(advancePastDelimiter ? index + 1 : index);
            return true;
        }

        return TryReadTo(out ReadOnlySequence<T> _, delimiter, advancePastDelimiter);
    }

    public bool TryAdvanceToAny(ReadOnlySpan<T> delimiters, bool advancePastDelimiter = true)
    {
        ReadOnlySpan<T> remaining = UnreadSpan;
        int index = remaining.IndexOfAny(delimiters);
        if (index != -1)
        {
            AdvanceCurrentSpan(index + (advancePastDelimiter ? 1 : 0));
            return true;
        }

        return TryReadToAny(out ReadOnlySequence<T> _, delimiters, advancePastDelimiter);
    }

    public long AdvancePast(T value)
    {
        long start = Consumed;

        do
        {
            int i;
            for (i = CurrentSpanIndex; i < CurrentSpan.Length && CurrentSpan[i].Equals(value); i++)
            {
            }

            int advanced = i - CurrentSpanIndex;
            if (advanced == 0)
                break;

            AdvanceCurrentSpan(advanced);
        }
        while (CurrentSpanIndex == 0 && !End);

        return Consumed - start;
    }

    public long AdvancePastAny(ReadOnlySpan<T> values)
    {
        long start = Consumed;

        do
        {
            int i;
            for (i = CurrentSpanIndex; i < CurrentSpan.Length && values.IndexOf(CurrentSpan[i]) != -1; i++)
            {
            }

            int advanced = i - CurrentSpanIndex;
            if (advanced == 0)
                break;

            AdvanceCurrentSpan(advanced);
        }
        while (CurrentSpanIndex == 0 && !End);

        return Consumed - start;
    }

    /// <summary>
    /// Builds a new two-item array on each call and goes through the span overload. .NET's reader
    /// runs its own loop over the two values instead. The count it returns is the same.
    /// </summary>
    public long AdvancePastAny(T value0, T value1) => AdvancePastAny(new[] { value0, value1 });

    public bool IsNext(T next, bool advancePast = false)
    {
        if (End)
            return false;

        if (CurrentSpan[CurrentSpanIndex].Equals(next))
        {
            if (advancePast)
                AdvanceCurrentSpan(1);
            return true;
        }

        return false;
    }

    public bool IsNext(ReadOnlySpan<T> next, bool advancePast = false)
    {
        ReadOnlySpan<T> unread = UnreadSpan;
        if (unread.StartsWith(next))
        {
            if (advancePast)
                AdvanceCurrentSpan(next.Length);
            return true;
        }

        if (unread.Length < next.Length && Remaining >= next.Length)
        {
            // Copies the upcoming items into a newly allocated array on each call that reaches
            // this path. .NET's reader compares them segment by segment in place. The answer is
            // the same.
            Span<T> buffer = new T[next.Length];
            if (TryCopyTo(buffer) && buffer.SequenceEqual(next))
            {
                if (advancePast)
                    Advance(next.Length);
                return true;
            }
        }

        return false;
    }

    private void AdvanceCurrentSpan(long count)
    {
        Consumed += count;
        CurrentSpanIndex += (int)count;
        if (CurrentSpanIndex >= CurrentSpan.Length)
            GetNextSpan();
    }
}
