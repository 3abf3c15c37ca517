/*
 * Stacks ControlDisplayContact children top to bottom and sets its own height to cover the first
 * MaxItems rows, unless docked Fill; rows past that are reached by scrolling. Dragging the bottom
 * edge changes MaxItems one row at a time. Mouse events from each child are converted into
 * container coordinates and replayed through the container's own handlers, so the drag keeps
 * working while the pointer is over a chip.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;

namespace RenriVel.UI.Controls
{
	/// <summary>
	/// A container displaying <see cref="ControlDisplayContact" />
	/// </summary>
	public class ControlDisplayContactContainer : ScrollPanel
	{
		/// <summary>
		/// Once MaxItems equals this, an upward drag stops shrinking the list.
		/// </summary>
		private const int MinLines = 2;
		
		private int maxItems = 8;
		/// <summary>
		/// Max items the container can display vertically before scrollbar is activated
		/// </summary>
		[DefaultValue(8)]
		public int MaxItems
		{
			get { return maxItems; }
			set { maxItems = value; }
		}

		private Point? moveStart = null;

		public ControlDisplayContactContainer()
		{
		}

		/// <summary>
		/// Adds a new control to the container
		/// </summary>
		public void Add(ControlDisplayContact control)
		{
			// Top docking is set, but OnLayout places the children explicitly.
			control.Dock = DockStyle.Top;
			this.Controls.Add(control);
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			this.PerformLayout();
			if (e.Control != null)
			{
				// The child hooks are removed again in OnControlRemoved.
				e.Control.MouseMove += this.ControlMouseMove;
				e.Control.MouseDown += this.ControlMouseDown;
				e.Control.MouseUp += this.ControlMouseUp;
				base.OnControlAdded(e);
			}
		}

		protected void ControlMouseDown(object sender, MouseEventArgs e)
		{
			MouseEventArgs recalculatedArgs = this.RecalculateMouseEventArgsFromChild(sender, e);

			if (recalculatedArgs != null)
			{
				this.OnMouseDown(recalculatedArgs);
			}
		}

		protected void ControlMouseUp(object sender, MouseEventArgs e)
		{
			MouseEventArgs recalculatedArgs = this.RecalculateMouseEventArgsFromChild(sender, e);

			if (recalculatedArgs != null)
			{
				this.OnMouseUp(recalculatedArgs);
			}
		}

		private void ControlMouseMove(object sender, MouseEventArgs e)
		{
			MouseEventArgs recalculatedArgs = this.RecalculateMouseEventArgsFromChild(sender, e);

			if (recalculatedArgs != null)
			{
				this.OnMouseMove(recalculatedArgs);
			}
		}

		private MouseEventArgs RecalculateMouseEventArgsFromChild(object sender, MouseEventArgs e)
		{
			// Only direct children are translated; the point goes through screen coordinates into
			// this control's client space.
			if (sender is Control control && this.Controls.Contains(control))
			{
				var globalMousePosition = control.PointToScreen(e.Location);
				var parentMousePosition = this.PointToClient(globalMousePosition);

				return new MouseEventArgs(e.Button, e.Clicks, parentMousePosition.X, parentMousePosition.Y, e.Delta);
			}

			return null;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);

			if (e.Button == MouseButtons.Left)
			{
				// A drag only starts when the cursor is already the resize cursor, meaning the
				// pointer is within 5 scaled pixels of the bottom.
				if (this.Cursor == Cursors.SizeNS)
				{
					this.moveStart = e.Location;
				}
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			
			if (this.moveStart != null)
			{
				this.moveStart = null;
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			if (this.moveStart != null)
			{
				// The height of the first child is used as the row height for every row.
				int rowHeight = this.Controls[0].Height;
				// Integer division truncates toward zero; start Y 100, current Y 70 and rows 25
				// high give 1, which shrinks the list by one row.
				int rows = (this.moveStart.Value.Y - e.Location.Y) / rowHeight;

				if (rows > 0 && this.MaxItems == MinLines)
				{
					return;
				}

				if (Math.Abs(rows) > 0)
				{
					this.MaxItems -= rows;

					// Growing stops at the number of children.
					if (this.MaxItems > this.Controls.Count)
					{
						this.MaxItems = this.Controls.Count;
					}

					// The start point moves by the rows consumed, so any leftover distance carries
					// into the next move.
					this.moveStart = new Point(this.moveStart.Value.X, this.moveStart.Value.Y - (rows * rowHeight));
					this.PerformLayout();
					this.Invalidate();
				}
			}

			if ((this.moveStart != null || (this.Controls.Count > 0 && e.Y >= this.Height - ScaleUtils.Scale(this, 5))))
			{
				this.Cursor = Cursors.SizeNS;
			}
			else
			{
				this.Cursor = Cursors.Default;
			}
		}

		protected override void OnControlRemoved(ControlEventArgs e)
		{
			this.PerformLayout();
			if (e.Control != null)
			{
				e.Control.MouseMove -= this.ControlMouseMove;
				e.Control.MouseDown -= this.ControlMouseDown;
				e.Control.MouseUp -= this.ControlMouseUp;
				base.OnControlRemoved(e);
			}
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			int offset = 0;
			int calculatedHeight = 0;
			// Height only grows for the first maxItems children; 10 rows of 29 with maxItems 8
			// give 232.
			int numberOfItems = 0;
			foreach (Control control in this.Controls)
			{
				if (control is ControlDisplayContact)
				{
					numberOfItems++;
					control.Top = offset;
					control.Left = 0;
					offset += control.Height;

					if (numberOfItems <= this.maxItems)
					{
						calculatedHeight = offset;
					}
				}
			}

			if (this.Dock != DockStyle.Fill)
			{
				this.Height = calculatedHeight;
			}

			base.OnLayout(levent);

			foreach (Control control in this.Controls)
			{
				// Recalculate the correct width
				if (control is ControlDisplayContact)
				{
					// Widths are set after the base layout so they use InnerWidth as that pass
					// left it.
					control.Width = this.InnerWidth;
				}
			}
		}
	}
}
