/*
 * A detail pane that callers give an item or clear, notify when navigation completes, and read a
 * title and toolbar items from; DisplayedItemChanged reports changes.
 */
using System.Collections.Generic;
using Microsoft.Maui.Controls;
using System;

namespace RenriVel.Mobile.UI.Views;

public interface IDetailView
{
    event EventHandler DisplayedItemChanged;

    void SetItem(object item);

    void ClearItem();

    void NavigationComplete();

    string Title { get; }

    IReadOnlyList<ToolbarItem> ToolbarItems { get; }
}
