using System;
namespace RenriVel.Common.UI.Controls.ControlTreeView
{
    /// <summary>
    /// The values are distinct bits, so states can be combined. Default is 1, not 0, so it also
    /// combines with the other flags rather than meaning no state.
    /// </summary>
    [Flags]
    public enum TreeNodeStates
    {
        /// <summary>
        /// Just a normal state without anything special, most TreeNodes uses this default state.
        /// </summary>
        Default = 1,
        /// <summary>
        /// Used by Keyboard to highlight one entry. Has precedence over Hottracking and other states.
        /// The current Focsued TreeNode is available in TreeView.FocusedNode
        /// Every TreeView can have beside the FokusState itself and SelectingNodes also a special Keyboard selection state
        /// This State is for Keyboard node focus only and this one has a higher priority than mouse highlighted nodes etc.
        /// It means if the focus node is set by keyboard the treeview draws this highlighted
        /// </summary>
        Focused = 2,
        /// <summary>
        /// Grayed has no description here; it is only a flag bit.
        /// </summary>
        Grayed = 4,
        /// <summary>
        /// Used to show the hot track effect.
        /// </summary>
        Hot = 8,
        /// <summary>
        /// TreeNodes can have additionally to their state also a selection state. This is not only used for selection while using SHIFT or CTRL Key
        /// It is also active when only the MouseButton is pressed or the TreeNode is selected e.g. via code.
        /// </summary>
        Selected = 16,
        /// <summary>
        /// This one activates the Editor Control for renaming or editing the node.
        /// </summary>
        Edited = 32,
    }

}
