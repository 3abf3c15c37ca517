using System;

namespace RenriVel.Common.UI.Controls.ControlTextBox
{
    /// <summary>
    /// Describes a change in a <see cref="ControlTextBox"/>.
    /// </summary>
    public class TextChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Set only in the constructor; the args are read-only after creation.
        /// </summary>
        private TextChangeType type;
        /// <summary>
        /// Returns the type of this text change.
        /// </summary>
        public TextChangeType Type { get { return this.type; } }

        /// <summary>
        /// Zero when the change is not a typed character or the key could not be mapped to one.
        /// </summary>
        private char keyPressChar;
        /// <summary>
        /// In case of <see cref="TextChangeType.Typed"/>, this member returns the typed character. This value can be 0 if the current KeyAction can not be determined to be a normal character typing.
        /// </summary>
        public char KeyPressChar { get { return this.keyPressChar; } }

        /// <summary>
        /// Creates a new TextChangedEventArgs.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="keyPressChar"></param>
        public TextChangedEventArgs(TextChangeType type, char keyPressChar)
        {
            this.type = type;
            this.keyPressChar = keyPressChar;
        }
    }
}
