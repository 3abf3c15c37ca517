using System;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Drawing;

namespace RenriVel.Common.UI.Controls.ControlTreeView
{
	/// <summary>
	/// Event arguments for custom tree node drawing
	/// </summary>
	public class DrawTreeNodeEventArgs : EventArgs
	{
		private Rectangle rowBounds;
		private Rectangle textBounds;
		private bool drawDefault;
		private Graphics graphics;
		private TreeNode node;
		private TreeNodeStates state;
		private bool mouseOverExpandArrow;
		private Rectangle clipRectangle;
		private bool drawTextWithEllipsis;

		/// <summary>
		/// Used only if the constructor is never reached; the constructor always overwrites it.
		/// </summary>
		private CheckBoxState checkBoxState = CheckBoxState.UncheckedNormal;

		/// <summary>
		/// DrawTreeNodeEventArgs constructor
		/// </summary>
		/// <param name="graphics">Graphics context for drawing</param>
		/// <param name="node">Node being drawn</param>
		/// <param name="rowBounds">Bounding rectangle of the node</param>
		/// <param name="state">Node states</param>
		public DrawTreeNodeEventArgs(
			Graphics graphics, Rectangle clipRect, TreeNode node, Rectangle rowBounds, Rectangle textBounds, TreeNodeStates state,
			CheckBoxState checkBoxState, bool mouseOverExpandArrow, bool drawTextWithEllipsis)
		{
			this.graphics = graphics;
			this.node = node;
			this.rowBounds = rowBounds;
			this.textBounds = textBounds;
			this.state = state;
			// Starts true, so the control draws the node itself unless a handler clears
			// DrawDefault.
			this.drawDefault = true;
			this.checkBoxState = checkBoxState;
			this.mouseOverExpandArrow = mouseOverExpandArrow;
			this.clipRectangle = clipRect;
			this.drawTextWithEllipsis = drawTextWithEllipsis;
		}

		/// <summary>
		/// Gets the bounding rectangle of the node row
		/// </summary>
		public Rectangle RowBounds
		{
			get { return rowBounds; }
		}

		/// <summary>
		/// Gets or sets the bounding rectangle of the node text
		/// </summary>
		public Rectangle TextBounds
		{
			// Settable so a handler can move or shrink the text area before default drawing uses
			// it.
			get { return textBounds; }
			set { textBounds = value; }
		}

		/// <summary>
		/// Gets or sets whether the default drawing should be performed
		/// </summary>
		public bool DrawDefault
		{
			get { return drawDefault; }
			set { drawDefault = value; }
		}

		public Rectangle ClipRectangle
		{
			get { return clipRectangle; }
		}

		/// <summary>
		/// Gets the drawing graphics context
		/// </summary>
		public Graphics Graphics
		{
			get { return graphics; }
		}

		/// <summary>
		/// Gets the TreeNode that is being drawn
		/// </summary>
		public TreeNode Node
		{
			get { return node; }
		}

		/// <summary>
		/// Gets the states of the node
		/// </summary>
		public TreeNodeStates State
		{
			get { return state; }
		}

		public CheckBoxState CheckBoxState
		{
			get { return checkBoxState; }
		}

		public bool MouseOverExpandArrow
		{
			get { return mouseOverExpandArrow; }
		}

		/// <summary>
		/// A handler may turn ellipsis trimming on or off before the text is drawn.
		/// </summary>
		public bool DrawTextWithEllipsis
		{
			get { return drawTextWithEllipsis; }
			set { drawTextWithEllipsis = value; }
		}
	}
}
