/*
 * Event data that carries a setting's old value typed as DataType, a Cancel flag and an untyped
 * replacement value.
 */
using System;

namespace RenriVel.UI.Controls.ControlSidebar
{
    public class SettingDetailsFormValueEventArgs<DataType> : EventArgs
    {
        bool cancel;
        bool newValueSet;
        object newValue;
        DataType value;

        public bool Cancel
        {
            get { return cancel; }
            set { cancel = value; }
        }

        public DataType Value
        {
            get { return value; }
            set { this.value = value; }
        }

        public object NewValue
        {
            get { return newValue; }
            // Setting NewValue latches NewValueSet to true, so a handler that sets null can be
            // told apart from one that sets nothing. Nothing resets the flag.
            set
            {
                newValue = value;
                newValueSet = true;
            }
        }

        public bool NewValueSet
        {
            get { return newValueSet; }
        }

        public SettingDetailsFormValueEventArgs(DataType oldValue)
        {
            value = oldValue;
        }
    }
}
