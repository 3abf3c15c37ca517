/*
 * Event data for a changed item count, carrying an unread count and a total count; the constructor
 * takes unread first, then total, the reverse of the property order.
 */
using System;

namespace RenriVel.UI
{
    public class ItemsCountChangedEventArgs : EventArgs
    {
        private int totalCount;
        private int unreadCount;

        public int TotalCount
        {
            get { return totalCount; }
        }

        public int UnreadCount
        {
            get { return unreadCount; }
        }

        public ItemsCountChangedEventArgs(int unread, int total)
        {
            totalCount = total;
            unreadCount = unread;
        }
    }
}
