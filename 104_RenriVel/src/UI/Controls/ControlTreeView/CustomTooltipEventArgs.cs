using System;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls.ControlTreeView
{
    /// <summary>
    /// Event arguments for a custom tooltip.
    /// </summary>
    public class CustomTooltipEventArgs : EventArgs
    {
        #region Public properties.
        /// <summary>
        /// The node.
        /// </summary>
        public TreeNode Node { get; private set; }

        /// <summary>
        /// The mouse location.
        /// </summary>
        public Point Location { get; private set; }

        /// <summary>
        /// The custom tooltip (the event source should assign this value).
        /// </summary>
        public string CustomTooltip { get; set; }

        /// <summary>
        /// The custom tooltip location (the event source may assign this value).
        /// </summary>
        public Point CustomTooltipLocation { get; set; }
        #endregion

        #region Constructor.
        /// <summary>
        /// Constructor with the tree node and mouse location.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="location">The mouse location.</param>
        public CustomTooltipEventArgs(TreeNode node, Point location)
        {
            // Node and Location are fixed at construction. Only CustomTooltip and
            // CustomTooltipLocation are meant to carry a handler's answer back to the source.
            Node = node;
            Location = location;
            // Defaults to the mouse position, so a handler that sets only CustomTooltip still gets
            // a location. Handlers may overwrite it to move the tooltip.
            CustomTooltipLocation = location;
        }
        #endregion
    }
}
