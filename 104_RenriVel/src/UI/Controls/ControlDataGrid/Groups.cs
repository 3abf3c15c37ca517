/*
 * Models the row groups of a ControlDataGrid and the interval tables used to sort rows into
 * groups. A DataGridGroupInterval is one band whose lower bound is the previous band's
 * UpperBoundary. The static factories on DataGridGroup build ascending band lists for dates around
 * today and for sizes, each ending in a band with a null boundary. A DataGridGroup of Normal type
 * owns its rows in a BindableList. A group of any other type reads a contiguous slice of the owner
 * grid's DataSource through a DataGridVirtualGroupList that reaches the grid via the group.
 */
namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Threading;

    using RenriVel.Collections;
    using Resources = RenriVel.Resources;

    /// <summary>
    /// An interval used to group the rows.
    /// </summary>
    public class DataGridGroupInterval
    {
        /// <summary>
        /// The upper boundary of the interval.
        /// The lower boundary will be the upperboundary of the previous interval.
        /// </summary>
        public readonly IComparable UpperBoundary;

        /// <summary>
        /// The text of the interval.
        /// </summary>
        public readonly string Text;

        /// <summary>
        /// Stores both values as given. The factories below pass a null upperBoundary for the
        /// open-ended last band.
        /// </summary>
        public DataGridGroupInterval(IComparable upperBoundary, string text)
        {
            UpperBoundary = upperBoundary;
            Text = text;
        }
    }

    /// <summary>
    /// Especifies the group.
    /// </summary>
    public class DataGridGroup
    {
        /// <summary>
        /// Set by DataGridGroupCollection when the group is added or inserted. The Label and
        /// IsExpanded setters and the virtual list's indexer all go through it.
        /// </summary>
        internal ControlDataGrid ownerDataGrid;
        private DataGridGroupType type;
        private bool isExpanded;
        /// <summary>
        /// Chosen once in the constructor: a BindableList for Normal groups and a
        /// DataGridVirtualGroupList for every other type.
        /// </summary>
        private IList dataSource;
        private string label;
        private object membershipValue;
        /// <summary>
        /// Position within the owning DataGridGroupCollection, which that collection updates on
        /// add, insert, remove and sort.
        /// </summary>
        internal int DisplayIndexInternal;
        private int groupIntervalIndex;

        //
        // properties
        //
        /// <summary>
        /// The grid that owns the group.
        /// </summary>
        public ControlDataGrid OwnerDataGrid
        {
            get
            {
                return ownerDataGrid;
            }
        }

        /// <summary>
        /// Description for Type.
        /// </summary>
        public DataGridGroupType Type
        {
            get
            {
                return type;
            }
        }

        /// <summary>
        /// Description for RowCount.
        /// </summary>
        public int RowCount
        {
            get
            {
                // Normal groups count their own rows, and other types report the length of their
                // slice of the grid's data source.
                if (type == DataGridGroupType.Normal)
                {
                    return this.dataSource.Count;
                }

                return this.VirtualListLength;
            }
        }

        /// <summary>
        /// Description for IsExpanded.
        /// </summary>
        public bool IsExpanded
        {
            get { return this.isExpanded; }
            // Repaints the owner grid, so the group needs an owner before this is set.
            internal set
            {
                this.isExpanded = value;
                this.ownerDataGrid.Invalidate();
            }
        }

        /// <summary>
        /// Description for DataSource.
        /// </summary>
        public IList DataSource
        {
            get { return this.dataSource; }
        }

        /// <summary>
        /// The group's row at the index.
        /// </summary>
        public object this[int index]
        {
            // For a virtual group the index is relative to the slice, so index 0 reads the grid's
            // DataSource at VirtualListStartIndex.
            get { return this.dataSource[index]; }
        }

        /// <summary>
        /// Description for Label.
        /// </summary>
        public string Label
        {
            get { return this.label; }
            set
            {
                // Repaints the owner grid, so an owner must be set first.
                this.label = value;
                this.ownerDataGrid.Invalidate();
            }
        }

        /// <summary>
        /// Description for MembershipValue.
        /// </summary>
        public object MembershipValue
        {
            get { return this.membershipValue; }
        }

        /// <summary>
        /// Description for DisplayIndex.
        /// </summary>
        public int DisplayIndex
        {
            get { return this.DisplayIndexInternal; }
        }

        /// <summary>
        /// Description for GroupIntervalIndex.
        /// </summary>
        public int GroupIntervalIndex
        {
            get { return this.groupIntervalIndex; }
        }

        public override bool Equals(object obj)
        {
            // Groups are equal when their types match and their membership values pass == on
            // object, which compares references. Because obj is cast directly, it must be a
            // DataGridGroup.
            if (this.membershipValue == ((DataGridGroup)obj).MembershipValue &&
                type == ((DataGridGroup)obj).Type)
            {
                return true;
            }

            return false;
        }

        public override int GetHashCode()
        {
            // Hashes the type only, so groups that are equal, and therefore share a type, always
            // hash alike.
            return Type.GetHashCode();
        }

        //
        // constructor
        //
        /// <summary>
        /// Initializes a new instance of the <see
        /// cref="DataGridGroup"/> class.
        /// </summary>
        public DataGridGroup(string label, DataGridGroupType type, object membershipValue, int groupIntervalIndex)
        {
            this.type = type;
            this.label = label;
            this.membershipValue = membershipValue;
            this.groupIntervalIndex = groupIntervalIndex;

            // New groups start expanded.
            this.isExpanded = true;

            // Normal groups hold their own rows, and every other type gets a view over the owner
            // grid's data.
            if (type == DataGridGroupType.Normal)
            {
                this.dataSource = new BindableList<object>();
            }
            else
            {
                this.dataSource = new DataGridVirtualGroupList(this);
            }
        }

        /// <summary>
        /// Valid only for groups that are not Normal. For a Normal group, the cast to
        /// DataGridVirtualGroupList throws InvalidCastException.
        /// </summary>
        public int VirtualListStartIndex
        {
            get { return ((DataGridVirtualGroupList)this.dataSource).startIndex; }
            set { ((DataGridVirtualGroupList)this.dataSource).startIndex = value; }
        }

        /// <summary>
        /// Slice length, which is also RowCount and the virtual list's Count.
        /// </summary>
        public int VirtualListLength
        {
            get { return ((DataGridVirtualGroupList)this.dataSource).length; }
            set { ((DataGridVirtualGroupList)this.dataSource).length = value; }
        }

        /// <summary>
        /// Gets the intervals used for grouping by date (grouped by day of the week).
        /// It uses the UniversalTime.
        /// </summary>
        /// <returns>A list of intervals.</returns>
        public static IList<DataGridGroupInterval> GetGroupIntervalsForUniversalDate()
        {
            // Bands are built newest first and reversed at the end, so the returned list ascends
            // by boundary.
            List<DataGridGroupInterval> intervals = new List<DataGridGroupInterval>();

            // Local midnight converted to UTC, so each boundary is a UTC instant at the start of a
            // local day. todayLocal is kept for weekday tests and labels.
            DateTime today = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day).ToUniversalTime();
            DateTime todayLocal = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);

            // Open-ended band for anything from tomorrow on, which becomes last after the reverse.
            intervals.Add(new DataGridGroupInterval(null, Resources.UI.Controls_base.Future));
            // Today covers from today's start up to tomorrow's start, and Yesterday ends where
            // today starts.
            intervals.Add(new DataGridGroupInterval(today + new TimeSpan(1, 0, 0, 0), Resources.UI.Controls_base.Today));
            intervals.Add(new DataGridGroupInterval(today, Resources.UI.Controls_base.Yesterday));

            DayOfWeek firstDayOfWeek = Thread.CurrentThread.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
            int index = 1;

            // Adds one band per earlier day of the current week until it reaches the culture's
            // first day; band today-index covers the day before it and is named for that day.
            // Example for a Thursday with Monday first: index 1 adds an upper bound of today-1
            // labelled Tuesday, index 2 adds today-2 labelled Monday, and index 3 stops because it
            // lands on Monday.
            while ((todayLocal - new TimeSpan(index, 0, 0, 0)).DayOfWeek != firstDayOfWeek)
            {
                intervals.Add(
                    new DataGridGroupInterval(
                        today - new TimeSpan(index, 0, 0, 0),
                        GetDayOfWeek(todayLocal - new TimeSpan(index + 1, 0, 0, 0))));
                index++;
            }

            // When today is the first day, the loop has already listed the whole previous week day
            // by day, so TwoWeeksAgo comes next. Otherwise a seven-day LastWeek band comes first.
            // In the Thursday example index is 3: LastWeek spans today-10 to today-3, TwoWeeksAgo
            // spans today-17 to today-10, and Older holds everything earlier.
            if (todayLocal.DayOfWeek == firstDayOfWeek)
            {
                intervals.Add(new DataGridGroupInterval(today - new TimeSpan(index, 0, 0, 0), Resources.UI.Controls_base.TwoWeeksAgo));
                intervals.Add(new DataGridGroupInterval(today - new TimeSpan(index + 7, 0, 0, 0), Resources.UI.Controls_base.Older));
            }
            else
            {
                intervals.Add(new DataGridGroupInterval(today - new TimeSpan(index, 0, 0, 0), Resources.UI.Controls_base.LastWeek));
                intervals.Add(new DataGridGroupInterval(today - new TimeSpan(index + 7, 0, 0, 0), Resources.UI.Controls_base.TwoWeeksAgo));
                intervals.Add(new DataGridGroupInterval(today - new TimeSpan(index + 14, 0, 0, 0), Resources.UI.Controls_base.Older));
            }

            // Flips the list to ascending order, with Older first and Future last.
            intervals.Reverse();

            return intervals;
        }

        /// <summary>
        /// Built in ascending order, so no reverse is needed.
        /// </summary>
        public static IList<DataGridGroupInterval> GetGroupIntervalsForFutureUniversalDate()
        {
            List<DataGridGroupInterval> intervals = new List<DataGridGroupInterval>();

            DateTime today = DateTime.Now.Date.ToUniversalTime();
            DateTime todayLocal = DateTime.Now.Date;

            // The upper bound is one day past DateTime.MinValue marked UTC, so dates on the
            // minimum day fall into NoDate.
            intervals.Add(new DataGridGroupInterval(DateTime.SpecifyKind(DateTime.MinValue, DateTimeKind.Utc) + new TimeSpan(1, 0, 0, 0), Resources.UI.Controls_base.NoDate));
            // InThePast ends one day before today's start, so Yesterday spans today-1 to today,
            // Today spans today to today+1, and Tomorrow spans today+1 to today+2.
            intervals.Add(new DataGridGroupInterval(today - new TimeSpan(1, 0, 0, 0), Resources.UI.Controls_base.InThePast));
            intervals.Add(new DataGridGroupInterval(today, Resources.UI.Controls_base.Yesterday));
            intervals.Add(new DataGridGroupInterval(today + new TimeSpan(1, 0, 0, 0), Resources.UI.Controls_base.Today));
            intervals.Add(new DataGridGroupInterval(today + new TimeSpan(2, 0, 0, 0), Resources.UI.Controls_base.Tomorrow));

            DayOfWeek firstDayOfWeek = Thread.CurrentThread.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
            int index = 3;

            // Each band with upper bound today+index covers the day before it and is named after
            // that day. Example for a Thursday with Monday first: index 3 adds today+3 labelled
            // Saturday, index 4 adds today+4 labelled Sunday, and index 5 stops because today+4 is
            // Monday.
            while ((todayLocal + new TimeSpan(index - 1, 0, 0, 0)).DayOfWeek != firstDayOfWeek)
            {
                intervals.Add(
                    new DataGridGroupInterval(
                        today + new TimeSpan(index, 0, 0, 0),
                        GetDayOfWeek(todayLocal + new TimeSpan(index - 1, 0, 0, 0))));
                index++;
            }

            // If tomorrow starts a week, the loop has listed that whole week day by day, so
            // InTwoWeeks comes next. In the Thursday example index is 5, so NextWeek ends at
            // today+11 and InTwoWeeks at today+18, and Later has no bound.
            if ((todayLocal + new TimeSpan(1, 0, 0, 0)).DayOfWeek == firstDayOfWeek)
            {
                intervals.Add(new DataGridGroupInterval(today + new TimeSpan(index + 6, 0, 0, 0), Resources.UI.Controls_base.InTwoWeeks));
                intervals.Add(new DataGridGroupInterval(null, Resources.UI.Controls_base.Later));
            }
            else
            {
                intervals.Add(new DataGridGroupInterval(today + new TimeSpan(index + 6, 0, 0, 0), Resources.UI.Controls_base.NextWeek));
                intervals.Add(new DataGridGroupInterval(today + new TimeSpan(index + 13, 0, 0, 0), Resources.UI.Controls_base.InTwoWeeks));
                intervals.Add(new DataGridGroupInterval(null, Resources.UI.Controls_base.Later));
            }

            return intervals;
        }

        /// <summary>
        /// Builds past-date bands on DateTime.Today with local boundaries, newest first, and
        /// reverses them at the end.
        /// </summary>
        public static IList<DataGridGroupInterval> GetGroupIntervalsForLocalDate()
        {
            List<DataGridGroupInterval> intervals = new List<DataGridGroupInterval>();
            DateTime today = DateTime.Today;

            intervals.Add(new DataGridGroupInterval(null, Resources.UI.Controls_base.Future));
            intervals.Add(new DataGridGroupInterval(today + new TimeSpan(1, 0, 0, 0), Resources.UI.Controls_base.Today));
            intervals.Add(new DataGridGroupInterval(today, Resources.UI.Controls_base.Yesterday));

            DayOfWeek firstDayOfWeek = Thread.CurrentThread.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
            int index = 1;

            // Skipped when yesterday is the first day of the week. In that case index stays 1 and
            // LastWeek ends at today-2.
            if ((today - new TimeSpan(1, 0, 0, 0)).DayOfWeek != firstDayOfWeek)
            {
                // Example for a Thursday with Monday first: index 1 sees that today-2 is Tuesday
                // and adds an upper bound of today-1 labelled Tuesday, then index 2 stops because
                // today-3 is Monday.
                while ((today - new TimeSpan(index + 1, 0, 0, 0)).DayOfWeek != firstDayOfWeek)
                {
                    intervals.Add(
                            new DataGridGroupInterval(
                                today - new TimeSpan(index, 0, 0, 0),
                                GetDayOfWeek(today - new TimeSpan(index + 1, 0, 0, 0))));
                    index++;
                }

                // Adds the band for the first day itself. In the Thursday example this is an upper
                // bound of today-2 labelled Monday, and index stays 2.
                intervals.Add(
                        new DataGridGroupInterval(
                            today - new TimeSpan(index, 0, 0, 0),
                            GetDayOfWeek(today - new TimeSpan(index + 1, 0, 0, 0))));
            }

            // If today starts the week, index has reached 6, so TwoWeeksAgo ends at today-7, right
            // before the Monday band. In the Thursday example LastWeek ends at today-3,
            // TwoWeeksAgo at today-10 and Older at today-17.
            if (today.DayOfWeek == firstDayOfWeek)
            {
                intervals.Add(new DataGridGroupInterval(today - new TimeSpan(index + 1, 0, 0, 0), Resources.UI.Controls_base.TwoWeeksAgo));
                intervals.Add(new DataGridGroupInterval(today - new TimeSpan(index + 8, 0, 0, 0), Resources.UI.Controls_base.Older));
            }
            else
            {
                intervals.Add(new DataGridGroupInterval(today - new TimeSpan(index + 1, 0, 0, 0), Resources.UI.Controls_base.LastWeek));
                intervals.Add(new DataGridGroupInterval(today - new TimeSpan(index + 8, 0, 0, 0), Resources.UI.Controls_base.TwoWeeksAgo));
                intervals.Add(new DataGridGroupInterval(today - new TimeSpan(index + 15, 0, 0, 0), Resources.UI.Controls_base.Older));
            }

            // Flips the list to ascending order, with Older first and Future last.
            intervals.Reverse();

            return intervals;
        }

        /// <summary>
        /// Same steps as the UTC future variant but on DateTime.Today. A Thursday with Monday first
        /// gives Saturday and Sunday bands, with NextWeek ending at today+11 and InTwoWeeks at
        /// today+18.
        /// </summary>
        public static IList<DataGridGroupInterval> GetGroupIntervalsForFutureLocalDate()
        {
            List<DataGridGroupInterval> intervals = new List<DataGridGroupInterval>();
            DateTime today = DateTime.Today;

            // The upper bound is one day past DateTime.MinValue marked Local, so dates on the
            // minimum day fall into NoDate.
            intervals.Add(new DataGridGroupInterval(DateTime.SpecifyKind(DateTime.MinValue, DateTimeKind.Local) + new TimeSpan(1, 0, 0, 0), Resources.UI.Controls_base.NoDate));
            intervals.Add(new DataGridGroupInterval(today - new TimeSpan(1, 0, 0, 0), Resources.UI.Controls_base.InThePast));
            intervals.Add(new DataGridGroupInterval(today, Resources.UI.Controls_base.Yesterday));
            intervals.Add(new DataGridGroupInterval(today + new TimeSpan(1, 0, 0, 0), Resources.UI.Controls_base.Today));
            intervals.Add(new DataGridGroupInterval(today + new TimeSpan(2, 0, 0, 0), Resources.UI.Controls_base.Tomorrow));

            DayOfWeek firstDayOfWeek = Thread.CurrentThread.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
            int index = 3;

            while ((today + new TimeSpan(index - 1, 0, 0, 0)).DayOfWeek != firstDayOfWeek)
            {
                intervals.Add(
                        new DataGridGroupInterval(
                            today + new TimeSpan(index, 0, 0, 0),
                            GetDayOfWeek(today + new TimeSpan(index - 1, 0, 0, 0))));
                index++;
            }

            if ((today + new TimeSpan(1, 0, 0, 0)).DayOfWeek == firstDayOfWeek)
            {
                intervals.Add(new DataGridGroupInterval(today + new TimeSpan(index + 6, 0, 0, 0), Resources.UI.Controls_base.InTwoWeeks));
                intervals.Add(new DataGridGroupInterval(null, Resources.UI.Controls_base.Later));
            }
            else
            {
                intervals.Add(new DataGridGroupInterval(today + new TimeSpan(index + 6, 0, 0, 0), Resources.UI.Controls_base.NextWeek));
                intervals.Add(new DataGridGroupInterval(today + new TimeSpan(index + 13, 0, 0, 0), Resources.UI.Controls_base.InTwoWeeks));
                intervals.Add(new DataGridGroupInterval(null, Resources.UI.Controls_base.Later));
            }

            return intervals;
        }

        /// <summary>
        /// Gets the day of week.
        /// </summary>
        /// <param name="date">The date.</param>
        /// <returns>A string value.</returns>
        public static string GetDayOfWeek(DateTime date)
        {
            // Maps the weekday to its name from the grid's resources.
            switch (date.DayOfWeek)
            {
                case DayOfWeek.Sunday:
                    return Resources.UI.Controls_base.Sunday;
                case DayOfWeek.Monday:
                    return Resources.UI.Controls_base.Monday;
                case DayOfWeek.Tuesday:
                    return Resources.UI.Controls_base.Tuesday;
                case DayOfWeek.Wednesday:
                    return Resources.UI.Controls_base.Wednesday;
                case DayOfWeek.Thursday:
                    return Resources.UI.Controls_base.Thursday;
                case DayOfWeek.Friday:
                    return Resources.UI.Controls_base.Friday;
                // Covers Saturday and any value outside the named cases.
                default:
                    return Resources.UI.Controls_base.Saturday;
            }
        }

        /// <summary>
        /// Gets the group intervals for size.
        /// </summary>
        /// <returns>List of group intervals.</returns>
        public static IList<DataGridGroupInterval> GetGroupIntervalsForSize()
        {
            // Ascending thresholds of 10240, 25600, 102400, 512000, 1048576 and 10485760, all
            // multiples of 1024, followed by an open-ended last band.
            return new List<DataGridGroupInterval>
                       {
                           new DataGridGroupInterval(10 * 1024L, Resources.UI.Controls_base.Tiny),
                           new DataGridGroupInterval(25 * 1024L, Resources.UI.Controls_base.Small),
                           new DataGridGroupInterval(100 * 1024L, Resources.UI.Controls_base.Medium),
                           new DataGridGroupInterval(500 * 1024L, Resources.UI.Controls_base.Large),
                           new DataGridGroupInterval(1 * 1024 * 1024L, Resources.UI.Controls_base.VeryLarge),
                           new DataGridGroupInterval(10 * 1024 * 1024L, Resources.UI.Controls_base.Huge),
                           new DataGridGroupInterval(null, Resources.UI.Controls_base.Enormous)
                       };
        }
    }

    /// <summary>
    /// Read-only IList over length items of the owner grid's DataSource, starting at startIndex,
    /// for groups whose rows form a contiguous run there. Add, Clear, Contains, IndexOf, Insert,
    /// Remove, RemoveAt, CopyTo and the indexer setter all throw NotSupportedException.
    /// </summary>
    public class DataGridVirtualGroupList : IList
    {
        DataGridGroup group;
        /// <summary>
        /// Set through DataGridGroup.VirtualListStartIndex and VirtualListLength. Both start at 0,
        /// so a new virtual group is empty.
        /// </summary>
        internal int startIndex;
        internal int length;

        public DataGridVirtualGroupList(DataGridGroup group)
        {
            this.group = group;
        }

        #region IList Members

        public int Add(object value)
        {
            throw new NotSupportedException();
        }

        public void Clear()
        {
            throw new NotSupportedException();
        }

        public bool Contains(object value)
        {
            throw new NotSupportedException();
        }

        public int IndexOf(object value)
        {
            throw new NotSupportedException();
        }

        public void Insert(int index, object value)
        {
            throw new NotSupportedException();
        }

        public bool IsFixedSize
        {
            get { return true; }
        }

        public bool IsReadOnly
        {
            get { return true; }
        }

        public void Remove(object value)
        {
            throw new NotSupportedException();
        }

        public void RemoveAt(int index)
        {
            throw new NotSupportedException();
        }

        public object this[int index]
        {
            get
            {
                // The index is checked against the slice length only. Example: with startIndex 20
                // and length 5, index 3 reads DataSource[23] and index 5 throws.
                if (index < 0 || index >= this.length)
                {
                    throw new ArgumentOutOfRangeException("index", index, string.Empty);
                }

                return this.group.OwnerDataGrid.DataSource[this.startIndex + index];
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        #endregion

        #region ICollection Members

        public void CopyTo(Array array, int index)
        {
            throw new NotSupportedException();
        }

        public int Count
        {
            get { return this.length; }
        }

        public bool IsSynchronized
        {
            get { return false; }
        }

        /// <summary>
        /// The owning group serves as the sync object.
        /// </summary>
        public object SyncRoot
        {
            get { return this.group; }
        }

        #endregion

        #region IEnumerable Members
        public System.Collections.IEnumerator GetEnumerator()
        {
            // Reads through the indexer lazily, so each item comes from the grid's DataSource at
            // the moment the enumeration reaches it.
            for (int currentIndex = 0; currentIndex < this.length; currentIndex++)
            {
                yield return this[currentIndex];
            }
        }
        #endregion
    }
}
