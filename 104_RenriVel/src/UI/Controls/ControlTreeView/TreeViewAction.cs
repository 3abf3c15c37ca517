using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls.ControlTreeView
{
    /// <summary>
    /// The action descriptor for node editing.
    /// </summary>
    public class TreeViewAction
    {
        /// <summary>
        /// The method that initiated label editing.
        /// </summary>
        public TreeViewActionMethod Method { get; private set; }

        /// <summary>
        /// The mouse args, if the action was initiated by a MouseUp event.
        /// </summary>
        public MouseEventArgs MouseArgs { get; private set; }

        /// <summary>
        /// Constructor for a custom action
        /// </summary>
        /// <param name="method">The action that initiated node editing.</param>
        public TreeViewAction(TreeViewActionMethod method)
        {
            // MouseArgs stays null here even if method is ByMouse. Consumers must check MouseArgs
            // for null rather than rely on Method alone.
            Method = method;
        }

        /// <summary>
        /// Constructor for a ByMouse action.
        /// </summary>
        /// <param name="mouseArgs">The mouse args.</param>
        public TreeViewAction(MouseEventArgs mouseArgs)
        {
            // The method is forced to ByMouse, so this constructor cannot pair mouse data with
            // another method. mouseArgs itself is not checked for null.
            Method = TreeViewActionMethod.ByMouse;
            MouseArgs = mouseArgs;
        }
    }
}
