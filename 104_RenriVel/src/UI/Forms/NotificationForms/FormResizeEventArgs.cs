using System;
using System.Drawing;

namespace RenriVel.UI.Forms.NotificationForms;

/// <summary>A notification window's size before and after it changed.</summary>
public class FormResizeEventArgs : EventArgs
{
    public FormResizeEventArgs(Size oldSize, Size newSize)
    {
        OldSize = oldSize;
        NewSize = newSize;
    }

    public Size OldSize { get; }

    public Size NewSize { get; }
}
