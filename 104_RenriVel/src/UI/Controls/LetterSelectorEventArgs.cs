/*
 * Event data holding one character, set by the constructor and settable afterwards.
 */
using System;

namespace RenriVel.UI.Controls
{
    public class LetterSelectorEventArgs : EventArgs
    {
        public char Letter
        {
            get;
            set;
        }

        public LetterSelectorEventArgs(char letter)
        {
            Letter = letter;
        }
    }
}
