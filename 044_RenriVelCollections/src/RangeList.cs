using System;
using System.Collections.Generic;

namespace RenriVel.Collections
{
    /// <summary>
    /// A set of whole numbers kept as sorted, disjoint ranges, so that long runs (e.g. the selected
    /// rows of a large list) take little room. Adjacent and overlapping ranges are merged.
    /// </summary>
    public class RangeList
    {
        /// <summary>
        /// A run of <see cref="Count"/> numbers starting at <see cref="Start"/>.
        /// </summary>
        public struct Range
        {
            public Range(int start, int count)
            {
                Start = start;
                Count = count;
            }

            public int Start { get; }

            public int Count { get; }

            /// <summary>
            /// The first number after the range.
            /// </summary>
            public int End => Start + Count;
        }

        private readonly List<Range> ranges = new List<Range>();
        private int valueCount;

        public int ValueCount => valueCount;

        public bool IsEmpty => ranges.Count == 0;

        public int FirstValue
        {
            get
            {
                if (ranges.Count == 0)
                    throw new InvalidOperationException("The range list is empty.");
                return ranges[0].Start;
            }
        }

        public int LastValue
        {
            get
            {
                if (ranges.Count == 0)
                    throw new InvalidOperationException("The range list is empty.");
                return ranges[ranges.Count - 1].End - 1;
            }
        }

        public void Clear()
        {
            ranges.Clear();
            valueCount = 0;
        }

        public void Add(Range range)
        {
            if (range.Count <= 0)
                return;

            int start = range.Start;
            int end = range.End;
            // The first range that ends at or after the new start may touch or overlap it.
            int index = firstEndingAtOrAfter(start);
            int removeFrom = index;
            while (index < ranges.Count && ranges[index].Start <= end)
            {
                start = Math.Min(start, ranges[index].Start);
                end = Math.Max(end, ranges[index].End);
                valueCount -= ranges[index].Count;
                index++;
            }
            ranges.RemoveRange(removeFrom, index - removeFrom);
            ranges.Insert(removeFrom, new Range(start, end - start));
            valueCount += end - start;
        }

        public void Remove(Range range)
        {
            if (range.Count <= 0)
                return;

            int start = range.Start;
            int end = range.End;
            int index = firstEndingAfter(start);
            while (index < ranges.Count && ranges[index].Start < end)
            {
                Range current = ranges[index];
                ranges.RemoveAt(index);
                valueCount -= current.Count;

                // What is left of the range on either side of the removed part stays.
                if (current.Start < start)
                {
                    ranges.Insert(index, new Range(current.Start, start - current.Start));
                    valueCount += start - current.Start;
                    index++;
                }
                if (current.End > end)
                {
                    ranges.Insert(index, new Range(end, current.End - end));
                    valueCount += current.End - end;
                    index++;
                }
            }
        }

        public bool HasIntersection(Range range)
        {
            if (range.Count <= 0)
                return false;
            int index = firstEndingAfter(range.Start);
            return index < ranges.Count && ranges[index].Start < range.End;
        }

        public bool ContainsValue(int value)
        {
            int index = firstEndingAfter(value);
            return index < ranges.Count && ranges[index].Start <= value;
        }

        public void AddValue(int value)
        {
            Add(new Range(value, 1));
        }

        public void AddValues(IEnumerable<int> values)
        {
            foreach (int value in values)
                AddValue(value);
        }

        public void SetValues(IEnumerable<int> values)
        {
            Clear();
            AddValues(values);
        }

        public bool RemoveValue(int value)
        {
            if (!ContainsValue(value))
                return false;
            Remove(new Range(value, 1));
            return true;
        }

        public IEnumerator<int> GetValueEnumerator()
        {
            foreach (Range range in ranges.ToArray())
            {
                for (int value = range.Start; value < range.End; value++)
                    yield return value;
            }
        }

        /// <summary>
        /// Moves every number at or above <paramref name="start"/> by <paramref name="shift"/>, as
        /// when rows are inserted (positive) or removed (negative) just before <paramref name="start"/>;
        /// the numbers of removed rows, those the shift moves over, are dropped.
        /// </summary>
        public void ShiftValues(int start, int shift)
        {
            if (shift == 0 || ranges.Count == 0)
                return;
            if (shift < 0)
                Remove(new Range(start + shift, -shift));

            var kept = new List<Range>();
            var moved = new List<Range>();
            foreach (Range range in ranges)
            {
                if (range.End <= start)
                {
                    kept.Add(range);
                }
                else if (range.Start >= start)
                {
                    moved.Add(new Range(range.Start + shift, range.Count));
                }
                else
                {
                    kept.Add(new Range(range.Start, start - range.Start));
                    moved.Add(new Range(start + shift, range.End - start));
                }
            }

            Clear();
            foreach (Range range in kept)
                Add(range);
            foreach (Range range in moved)
                Add(range);
        }

        /// <summary>
        /// Index of the first range whose end is greater than <paramref name="value"/>, i.e. the
        /// first range that holds the value or lies after it.
        /// </summary>
        private int firstEndingAfter(int value)
        {
            int low = 0, high = ranges.Count;
            while (low < high)
            {
                int middle = (low + high) / 2;
                if (ranges[middle].End <= value)
                    low = middle + 1;
                else
                    high = middle;
            }
            return low;
        }

        /// <summary>
        /// Index of the first range whose end is at or after <paramref name="value"/>: the first range
        /// a new range starting at the value would touch or follow.
        /// </summary>
        private int firstEndingAtOrAfter(int value)
        {
            int low = 0, high = ranges.Count;
            while (low < high)
            {
                int middle = (low + high) / 2;
                if (ranges[middle].End < value)
                    low = middle + 1;
                else
                    high = middle;
            }
            return low;
        }
    }
}
