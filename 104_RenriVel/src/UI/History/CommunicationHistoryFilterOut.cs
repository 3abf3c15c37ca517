using System;

namespace RenriVel.UI.History
{
    /// <summary>
    /// Direction bits and kind bits are independent flags that can be combined; Nothing filters out
    /// no entries.
    /// </summary>
    [Flags]
    [Serializable]
    /// <summary>
    /// Describes those options which are filtered out in a communication history.
    /// </summary>
    public enum CommunicationHistoryFilterOut
    {
        /// <summary>
        /// Nothing.
        /// </summary>
        Nothing=0,
        /// <summary>
        /// Incoming contacts.
        /// </summary>
        Incoming=1<<0,
        /// <summary>
        /// Outgoing contacts.
        /// </summary>
        Outgoing=1<<1,
        /// <summary>
        /// Email history.
        /// </summary>
        Email=1<<2,
        /// <summary>
        /// IM History.
        /// </summary>
        IM=1<<3,
        /// <summary>
        /// Call History.
        /// </summary>
        Call=1<<4,
        IncludeOtherPeopleConversations=1<<5,
        IncludeWholeDomain=1<<6,
    }
}
