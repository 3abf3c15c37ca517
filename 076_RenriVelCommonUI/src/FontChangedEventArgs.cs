/*
 * Event data holding the font before and after a change, both set once at construction.
 */
using System;
using System.Drawing;

namespace RenriVel.Common.UI;

public class FontChangedEventArgs : EventArgs
{
    public Font NewFont { get; private set; }

    public Font OldFont { get; private set; }

    public FontChangedEventArgs(Font newFont, Font oldFont)
    {
        NewFont = newFont;
        OldFont = oldFont;
    }
}
