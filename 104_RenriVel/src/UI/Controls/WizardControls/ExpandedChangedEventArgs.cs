/*
 * Event data holding a writable Cancel flag, false until a handler sets it.
 */
namespace RenriVel.UI.Controls.WizardControls;

public class ExpandedChangedEventArgs : System.EventArgs
{
    private bool cancel;

    public bool Cancel
    {
        get => cancel;
        set => cancel = value;
    }

    public ExpandedChangedEventArgs() : base() { }
}
