/*
 * Base for the tabs of ControlEmoticonTabs: keeps the owning control, offers empty hooks for view
 * setup, deactivation and search, and lets subclasses raise ItemSelected through OnItemSelected.
 */
namespace RenriVel.UI.Controls.Emoticons;

public abstract class EmoticonTab
{
    protected readonly ControlEmoticonTabs parentControl;
    public virtual void SetupView()
    { }

    public virtual void Deactivate()
    { }

    public virtual void SetSearch(string searchedText)
    { }

    public event EventHandler<ItemSelectedEventArgs>? ItemSelected;

    protected EmoticonTab(ControlEmoticonTabs parent)
    {
        parentControl = parent;
    }

    protected virtual void OnItemSelected(ItemSelectedEventArgs e)
    {
        ItemSelected?.Invoke(this, e);
    }
}
