using System.Collections.Generic;

namespace RenriVel.Mobile.UI.Views.Buttons;

/// <summary>
/// Button with menu.
/// </summary>
public class MenuButton : Button
{
    private Func<IEnumerable<ToolbarItem>>? getToolbarMenu;

    /// <summary>
    /// Gets or sets the <see cref="ToolbarItem"/> list function.
    /// </summary>
    public Func<IEnumerable<ToolbarItem>>? GetToolbarMenu
    {
        get { return getToolbarMenu; }
        set
        {
            // Delegates compare by target and method, so assigning an equal delegate raises no
            // change notification.
            if (getToolbarMenu != value)
            {
                getToolbarMenu = value;
                OnPropertyChanged();
            }
        }
    }
}
