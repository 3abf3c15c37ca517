/*
 * Orders attachment items by one chosen key (date, direction, file name or file extension) and
 * negates the result for descending order. The Sorted flag is kept for the caller: changing
 * SortOrder or SortType to a different value clears it, and AttachmentHistoryBase sets it after
 * sorting and reads it to decide whether another sort pass is needed.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace RenriVel.UI.History
{
    public class AttachmentHistoryComparer : IComparer<AttachmentHistoryItem>
    {
        private HistorySortOrder sortOrder;
        private AttachmentHistorySortType sortType;

        private bool sorted;

        public AttachmentHistoryComparer(HistorySortOrder sortOrder, AttachmentHistorySortType sortType)
        {
            this.sortOrder = sortOrder;
            this.sortType = sortType;
        }

        #region IComparer<AttachmentHistoryItem> Members

        /// <summary>
        /// Null items compare as the minimum date or as Incoming; for names, String.Compare ranks
        /// null before any string and ignores case.
        /// </summary>
        public int Compare(AttachmentHistoryItem x, AttachmentHistoryItem y)
        {
            int result;
            switch (sortType)
            {
                case AttachmentHistorySortType.Date:
                    result = DateTime.Compare(x?.Date ?? DateTime.MinValue, y?.Date ?? DateTime.MinValue);
                    break;
                case AttachmentHistorySortType.Direction:
                    // Subtracts the enum's integer values, so only the sign of the difference is
                    // meaningful.
                    result = ((int)(x?.Direction ?? HistoryItemDirection.Incoming)) - ((int)(y?.Direction ?? HistoryItemDirection.Incoming));
                    break;
                case AttachmentHistorySortType.FileName:
                    result = String.Compare(x?.Filename, y?.Filename, true);
                    break;
                case AttachmentHistorySortType.Icon:
                    // Groups by extension only: "a.PDF" and "b.pdf" compare equal since case is
                    // ignored, and their relative order after List.Sort is not fixed.
                    result = String.Compare(Path.GetExtension(x?.Filename), Path.GetExtension(y?.Filename), true);
                    break;
                default:
                    // Any sort type without a case throws, with the current SortType in the
                    // message.
                    throw new NotImplementedException(String.Format("AttachmentHistoryComparer not implemented AttachmentHistorySortType ({0})",SortType));
            }

            if (sortOrder == HistorySortOrder.Ascending)
            {
                return result;
            }

            // Descending order negates the result, so the same key ordering is reversed.
            return -result;
        }

        #endregion

        public HistorySortOrder SortOrder
        {
            get
            {
                return sortOrder;
            }
            set
            {
                if (sortOrder != value)
                {
                    sortOrder = value;
                    sorted = false;
                }
            }
        }

        public AttachmentHistorySortType SortType
        {
            get
            {
                return sortType;
            }
            set
            {
                if (sortType != value)
                {
                    sortType = value;
                    sorted = false;
                }
            }
        }

        /// <summary>
        /// The comparer only clears this; setting it true is left to the caller.
        /// </summary>
        public bool Sorted
        {
            get
            {
                return sorted;
            }
            set
            {
                sorted = value;
            }
        }
    }
}
