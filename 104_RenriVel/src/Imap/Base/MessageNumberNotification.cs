namespace RenriVel.Imap.Base
{
    /// <summary>
    /// Used for notifications regarding a specific message, e.g. "Expunge".
    /// </summary>
    public class MessageNumberNotification : Notification
    {
        private readonly uint messageNumber;

        /// <summary>
        /// The 1-based message number of the message.
        /// </summary>
        public uint MessageNumber
        {
            get { return messageNumber; }
        }

        /// <summary>
        /// Stores the number as given, with no range check. The keyword names the kind of
        /// notification.
        /// </summary>
        public MessageNumberNotification(uint messageNumber, string keyword) 
            : base(keyword)
        {
            this.messageNumber = messageNumber;
        }
    }
}
