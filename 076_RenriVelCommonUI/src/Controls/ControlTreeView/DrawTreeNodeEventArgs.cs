using System;
using System.Drawing;
using System.Windows.Forms.VisualStyles;


namespace RenriVel.Common.UI.Controls.ControlTreeView
{

    /// <summary>
    /// Event arguments passed when a DrawCustomNode event is raised.
    /// </summary>
    public class DrawTreeNodeEventArgs : EventArgs
    {
        /// <summary>
        /// Only TextBounds, DrawDefault and DrawTextWithEllipsis can be changed after construction;
        /// every other value is fixed for this draw call.
        /// </summary>
        System.Drawing.Rectangle rowBounds;
        System.Drawing.Rectangle textBounds;
        bool drawDefault;
        System.Drawing.Graphics graphics = null!;
        TreeNode node = null!;
        TreeNodeStates state;
        /// <summary>
        /// Overwritten by the constructor, so this initial value never reaches a handler.
        /// </summary>
        CheckBoxState checkBoxState = CheckBoxState.UncheckedNormal;
        bool mouseOverExpandArrow;
        Rectangle clipRectangle;
        bool drawTextWithEllipsis;

        /// <summary>
        /// Lets a handler show hover feedback for the additional-options area, as
        /// MouseOverExpandArrow does for the expand arrow.
        /// </summary>
        public bool MouseOverAdditionalOptions { get; private set; }
        /// <summary>
        /// When the vertical scroll bar overlays the rows, part of RowBounds may sit under the
        /// scroll bar.
        /// </summary>
        public bool VScrollBarIsInOverlayMode { get; private set; }

        /// <summary>
        /// Initializes a new instance of the DrawTreeNodeEventArgs class with the specified Graphics, Node, Bounds, and State.
        /// </summary>
        /// <param name="graphics">The Graphics with which to draw.</param>
        /// <param name="node">The TreeNode to be drawn.</param>
        /// <param name="rowBounds">The bounding rectangle of the row.</param>
        /// <param name="textBounds">The bounding rectangle of the label.</param>
        /// <param name="state">States for TreeNodes.</param>        
        public DrawTreeNodeEventArgs(Graphics graphics, Rectangle clipRect, TreeNode node, Rectangle rowBounds, Rectangle textBounds, TreeNodeStates state, CheckBoxState checkBoxState, bool mouseOverExpandArrow, bool drawTextWithEllipsis, bool mouseOverAdditionalOptions, bool vScrollBarIsInOverlayMode)
        {
            this.graphics = graphics;
            this.node = node;
            this.rowBounds = rowBounds;
            this.textBounds = textBounds;
            this.state = state;
            // Default drawing is on unless a handler sets DrawDefault to false, so a handler that
            // only reads these values leaves the row drawn as usual.
            drawDefault = true;
            this.checkBoxState = checkBoxState;
            this.mouseOverExpandArrow = mouseOverExpandArrow;
            // The clip rectangle arrives as the second constructor argument but is stored after
            // the row values; argument order and field order differ.
            this.clipRectangle = clipRect;
            this.drawTextWithEllipsis = drawTextWithEllipsis;
            this.MouseOverAdditionalOptions = mouseOverAdditionalOptions;
            this.VScrollBarIsInOverlayMode = vScrollBarIsInOverlayMode;
        }

        /// <summary>
        /// Gets the bounds of the current TreeNode row.
        /// </summary>
        public System.Drawing.Rectangle RowBounds
        {
            get { return rowBounds; }
        }

        /// <summary>
        /// Gets or sets the bounds of the current TreeNode label.
        /// </summary>
        public System.Drawing.Rectangle TextBounds
        {
            get { return textBounds; }
            set { textBounds = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to draw the TreeNode using default drawing logic.
        /// </summary>
        public bool DrawDefault
        {
            get { return drawDefault; }
            set { drawDefault = value; }
        }

        /// <summary>
        /// Gets the area to be drawn by the control within the graphics context.
        /// </summary>
        public Rectangle ClipRectangle
        {
            get { return clipRectangle; }
        }

        /// <summary>
        /// Gets the drawing surface.
        /// </summary>
        public Graphics Graphics
        {
            get { return graphics; }
        }

        /// <summary>
        /// Gets the TreeNode to be drawn.
        /// </summary>
        public TreeNode Node
        {
            get { return node; }
        }

        /// <summary>
        /// Gets the TreeNode's current state.
        /// </summary>
        public TreeNodeStates State
        {
            get { return state; }
        }

        /// <summary>
        /// Gets the TreeNode's CheckBoxState.
        /// </summary>
        public CheckBoxState CheckBoxState
        {
            get { return checkBoxState; }
        }

        /// <summary>
        /// Gets whether the mouse is over the TreeNode's expand/collapse arrow
        /// </summary>
        public bool MouseOverExpandArrow
        {
            get { return mouseOverExpandArrow; }
        }

        /// <summary>
        /// Gets or sets whether the TreeNode's text should be drawn with an Ellipsis if it does not fit inside the bounds
        /// </summary>
        public bool DrawTextWithEllipsis
        {
            get { return drawTextWithEllipsis; }
            set { drawTextWithEllipsis = value; }
        }
    }

}
