/*
 * Keeps an ordered list of expandable panels and raises Added or Removed, passing the panel and
 * its position, whenever Add, Insert or Remove changes the list.
 */
using System;
using System.Collections;

namespace RenriVel.UI.Controls.WizardControls;

public class ExpandablePanelCollection : CollectionBase
{
    public event EventHandler<CollectionChangedEventArgs<ControlExpandablePanel>> Added;
    public event EventHandler<CollectionChangedEventArgs<ControlExpandablePanel>> Removed;

    public void Add(ControlExpandablePanel panel)
    {
        InnerList.Add(panel);
        // Count - 1 is the slot just filled, e.g. 0 for the first panel added.
        Added?.Invoke(this, new CollectionChangedEventArgs<ControlExpandablePanel>(panel, InnerList.Count - 1));
    }

    public void Remove(ControlExpandablePanel panel)
    {
        // The index is read before removing, so it is the old position; a panel not in the list
        // gives -1 and Removed still fires.
        int index = InnerList.IndexOf(panel);
        InnerList.Remove(panel);
        Removed?.Invoke(this, new CollectionChangedEventArgs<ControlExpandablePanel>(panel, index));
    }

    public ControlExpandablePanel this[int i]
    {
        get => (ControlExpandablePanel)InnerList[i];
        // Replacing an entry raises neither event.
        set => InnerList[i] = value;
    }

    public void Insert(int index, ControlExpandablePanel panel)
    {
        InnerList.Insert(index, panel);
        Added?.Invoke(this, new CollectionChangedEventArgs<ControlExpandablePanel>(panel, index));
    }

    public int IndexOf(ControlExpandablePanel panel)
    {
        return InnerList.IndexOf(panel);
    }
}
