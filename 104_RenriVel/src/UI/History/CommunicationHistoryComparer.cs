/*
 * Orders communication history items by Date for sorting, ascending or reversed according to the
 * SortOrder it holds.
 */
using System;
using System.Collections.Generic;

namespace RenriVel.UI.History
{
    public class CommunicationHistoryComparer : IComparer<CommunicationHistoryItem>
    {
        System.Windows.Forms.SortOrder sortOrder;

        public System.Windows.Forms.SortOrder SortOrder
        {
            get { return sortOrder; }
            set { sortOrder = value; }
        }

        public CommunicationHistoryComparer(System.Windows.Forms.SortOrder sortOrder)
        {
            this.sortOrder = sortOrder;
        }

        #region IComparer<CommunicationHistoryItem> Members

        public int Compare(CommunicationHistoryItem x, CommunicationHistoryItem y)
        {
            // Both items must be non-null, since Date is read from each. Any order other than
            // Ascending, including None, sorts newest first by negating the result.
            if (sortOrder == System.Windows.Forms.SortOrder.Ascending)
            {
                return DateTime.Compare(x.Date, y.Date);
            }
            else
            {
                return -DateTime.Compare(x.Date, y.Date);
            }
        }

        #endregion
    }
}
