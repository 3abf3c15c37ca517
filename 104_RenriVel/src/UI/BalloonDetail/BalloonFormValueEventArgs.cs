/*
 * Carries an old value to a handler, which may cancel, supply a new value or attach extra data.
 */
using System;

namespace RenriVel.UI.BalloonDetail
{
    public class BalloonFormValueEventArgs : EventArgs
    {
        bool cancel;
        bool newValueSet;
        object? newValue;
        object? value;

        object? additionalInfo;

        public bool Cancel
        {
            get { return cancel; }
            set { cancel = value; }
        }

        public object? Value
        {
            get { return value; }
        }

        /// <summary>
        /// Setting marks NewValueSet, so an explicit null differs from no answer.
        /// </summary>
        public object? NewValue
        {
            get { return newValue; }
            set
            {
                newValue = value;
                newValueSet = true;
            }
        }

        public object? AdditionalInfo
        {
            get
            {
                return additionalInfo;
            }
            set
            {
                additionalInfo = value;
            }
        }

        /// <summary>
        /// Stays false until NewValue is assigned, even if assigned null.
        /// </summary>
        public bool NewValueSet
        {
            get { return newValueSet; }
        }

        public BalloonFormValueEventArgs(object? oldValue)
        {
            value = oldValue;
        }
    }
}
