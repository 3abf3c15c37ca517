/*
 * Captures one Skype call as a fixed history entry. The constructor copies the timestamp, numeric
 * id, duration and partner name from the call once, and the provider passes in the direction.
 * Summary is the same resource string for every call. CompareTo orders entries by time, then by
 * id.
 */
using System;
using RenriVel.Resources;
using RenriVel.SkypeInterop;
using NSkype;
using RenriVel.Storage.Views;
using RenriVel.Storage.Application;
using RenriVel.UI.History.Provider;

namespace RenriVel.UI.History.Provider.Modules
{
    public class SkypeCallItem : ICommunicationItem, IComparable
    {
        private DateTime timestamp;
        private int id;
        private bool isIncoming;
        //--------For Call
        private int duration;
        private String partnerDisplayName;

        public SkypeCallItem(Call call, bool isIncoming)
        {
            timestamp = call.Timestamp;
            // The call id must be a decimal integer string, because int.Parse throws for anything
            // else. The number is used only as the CompareTo tie-breaker.
            id = int.Parse(call.Id);
            this.isIncoming = isIncoming;
            duration = call.Duration;
            partnerDisplayName = call.PartnerDisplayName;
        }

        //-------------------------------Begin implement communication item
        public string Summary
        {
            get { return RenriVel.Resources.SkypeInterop.SkypeCall; }
        }

        public DateTime Date
        {
            get { return timestamp; }
        }

        public bool IsIncoming
        {
            get { return isIncoming; }
        }

        public int Duration
        {
            get { return duration; }
        }

        //-------For Call
        public String PartnerDisplayName
        {
            get { return partnerDisplayName; }
        }

        //-------------Begin implement Icomparable to order by date
        public int CompareTo(object obj)
        {
            SkypeCallItem a = obj as SkypeCallItem;
            if (a == null)
            {
                // Null, or any object that is not a SkypeCallItem, compares as greater than this
                // call.
                return -1;
            }

            int dateCompare = this.timestamp.CompareTo(a.timestamp);
            if (dateCompare != 0)
            {
                return dateCompare;
            }

            // Equal timestamps fall back to id order: ids 12 and 7 give 5, so call 12 sorts after
            // call 7.
            return this.id - a.id;
        }
   
    }

}
