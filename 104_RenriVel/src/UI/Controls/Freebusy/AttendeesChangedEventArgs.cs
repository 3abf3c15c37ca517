using System;

namespace RenriVel.UI.Controls.Freebusy
{
    /// <summary>
    /// Event data for an attendee list change; the fields are readonly, so the values are fixed
    /// once the constructor sets them.
    /// </summary>
    public class AttendeesChangedEventArgs : EventArgs
    {
        #region Public variables

        /// <summary>
        /// Type of change.
        /// </summary>
        public readonly AttendeesChangeType Type;

        /// <summary>
        /// The start index of the change.
        /// </summary>
        public readonly int StartIndex;

        /// <summary>
        /// The end index of the change.
        /// </summary>
        public readonly int EndIndex;

        #endregion


        #region Public methods

        /// <summary>
        /// Stores the values as given, without checking that startIndex is not above endIndex.
        /// </summary>
        public AttendeesChangedEventArgs(AttendeesChangeType type, int startIndex, int endIndex)
        {
            Type = type;
            StartIndex = startIndex;
            EndIndex = endIndex;
        }

        #endregion
    }
}
