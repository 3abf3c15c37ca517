/*
 * Event data holding the shortcuts that changed; the sequence passed in is stored as given.
 */
using System;
using System.Collections.Generic;

namespace RenriVel.UI.Shortcuts;

public class ShortcutsChangedEventArgs : EventArgs
{
    private IEnumerable<Shortcut> shortcutsChanged;

    public IEnumerable<Shortcut> ShortcutsChanged
    {
        get { return shortcutsChanged; }
    }

    public ShortcutsChangedEventArgs(IEnumerable<Shortcut> shortcutsChanged)
    {
        this.shortcutsChanged = shortcutsChanged;
    }
}
