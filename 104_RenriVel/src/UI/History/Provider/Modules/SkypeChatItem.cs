/*
 * Captures one Skype chat message as a fixed history entry whose Summary is the message body; the
 * provider passes in the direction. CompareTo orders messages by timestamp and breaks ties by the
 * numeric message id.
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
    public class SkypeChatItem : ICommunicationItem, IComparable
    {
        private DateTime timestamp;
        private int id;
        private string body;
        private bool isIncoming;

        public SkypeChatItem(ChatMessage message, bool isIncoming)
        {
            timestamp = message.Timestamp;
            // int.Parse throws unless the message id is a decimal integer string.
            id = int.Parse(message.Id);
            body = message.Body;
            this.isIncoming = isIncoming;
        }

        //-------------------------------Begin implement communication item
        public string Summary
        {
            get { return body; }
        }

        public DateTime Date
        {
            get { return timestamp; }
        }

        public bool IsIncoming
        {
            get { return isIncoming; }
        }
        //-------------Begin implement Icomparable to order by date
        public int CompareTo(object obj)
        {
            SkypeChatItem a = obj as SkypeChatItem;
            if (a == null)
            {
                // Null, or any object that is not a SkypeChatItem, compares as greater than this
                // message.
                return -1;
            }

            int dateCompare = this.timestamp.CompareTo(a.timestamp);
            if (dateCompare != 0)
            {
                return dateCompare;
            }

            // With the same timestamp, ids 40 and 41 give -1, so message 40 sorts first.
            return this.id - a.id;
        }
    }
}
