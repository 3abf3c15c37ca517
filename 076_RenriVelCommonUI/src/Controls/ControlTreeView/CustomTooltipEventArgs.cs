using System;
using System.Drawing;

namespace RenriVel.Common.UI.Controls.ControlTreeView
{
    /// <summary>
    /// Event arguments passed when a CustomTooltip event is raised.
    /// </summary>
    public class CustomTooltipEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the TreeNode for which a CustomTooltip is being drawn.
        /// </summary>
        public TreeNode Node { get; private set; } = null!;

        /// <summary>
        /// Gets the mouse location.
        /// </summary>
        public Point Location { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating the CustomTooltip to be drawn.
        /// </summary>
        public string CustomTooltip { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets a value indicating the location to draw the CustomTooltip at.
        /// </summary>
        public Point CustomTooltipLocation { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to use the default CustomTooltip.
        /// </summary>
        public bool HandleDefault { get; set; } = false;


        /// <summary>
        /// Initializes a new instance of the CustomTooltipEventArgs class with the specified TreeNode and mouse location.
        /// </summary>
        /// <param name="node">The TreeNode for which a CustomTooltip is being drawn.</param>
        /// <param name="location">The mouse location.</param>
        public CustomTooltipEventArgs(TreeNode node, Point location)
        {
            // Node and Location are fixed at construction; handlers change only the tooltip text,
            // its location and HandleDefault.
            Node = node;
            Location = location;
            // The tooltip location starts at the mouse location, so a handler that sets only the
            // text gets the tooltip drawn at the pointer.
            CustomTooltipLocation = location;
        }
    }
}
