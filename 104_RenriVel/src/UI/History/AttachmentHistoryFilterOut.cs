using System;

namespace RenriVel.UI.History
{
    /// <summary>
    /// Flags may be combined; setting both Incoming and Outgoing hides entries in both directions,
    /// and Nothing hides none.
    /// </summary>
    [Flags]
    [Serializable]
    /// <summary>
    /// Describes those options which are filtered out in an attachment history.
    /// </summary>
    public enum AttachmentHistoryFilterOut
    {
        /// <summary>
        /// Nothing.
        /// </summary>
        Nothing=0,
        /// <summary>
        /// Incoming.
        /// </summary>
        Incoming=1<<0,
        /// <summary>
        /// Outgoing.
        /// </summary>
        Outgoing=1<<1
    }
}
