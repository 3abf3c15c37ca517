/*
 * Event data pairing one item with a position, which the panel collection fills when a panel is
 * added or removed.
 */
using System;

namespace RenriVel.UI.Controls.WizardControls;

public class CollectionChangedEventArgs<T> : EventArgs
{
    private readonly T boxInfo;
    private readonly int index;

    public T Object => boxInfo;
    public int Index => index;

    public CollectionChangedEventArgs(T box, int index)
    {
        boxInfo = box;
        this.index = index;
    }
}
