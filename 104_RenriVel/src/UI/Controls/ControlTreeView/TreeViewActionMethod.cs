/*
 * Names whether a tree view action came from the keyboard or the mouse, with Unknown otherwise.
 */
namespace RenriVel.Common.UI.Controls.ControlTreeView
{
    public enum TreeViewActionMethod
    {
        Unknown,
        ByKeyboard,
        ByMouse,
    }
}
