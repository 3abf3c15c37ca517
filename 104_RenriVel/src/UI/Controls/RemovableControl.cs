/*
 * Wraps one control so that a close button appears at its right edge while that control has focus;
 * clicking the button raises NeedsRemove, and removing the wrapper is left to whoever handles that
 * event. The button is built on the embedded control's first Enter, then hidden on Leave and shown
 * again on each later Enter. The wrapper and any embedded UserControl auto-size to grow and
 * shrink, and the wrapper's preferred size comes from the embedded control.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;

namespace RenriVel.UI.Controls
{
	public class RemovableControl : PreferredSizeControl
	{
		private Control embeddedControl;
		public Control EmbeddedControl
		{
			get { return embeddedControl; }
		}

		public event EventHandler NeedsRemove;

		public RemovableControl(Control embeddedControl)
		{
			this.embeddedControl = embeddedControl;
			Controls.Add(embeddedControl);
			embeddedControl.Dock = DockStyle.Fill;
			embeddedControl.Enter += embeddedControl_Enter;
			embeddedControl.Leave += embeddedControl_Leave;
			UserControl userControl = embeddedControl as UserControl;
			if (userControl != null)
			{
				userControl.AutoSize = true;
				userControl.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			}
			AutoSize = true;
			AutoSizeMode = AutoSizeMode.GrowAndShrink;
		}

		protected virtual void OnNeedsRemove(EventArgs e)
        {
        	if (NeedsRemove != null)
				NeedsRemove(this, e);
        }

		private void embeddedControl_Leave(object sender, EventArgs e)
		{
			if (closeButton != null)
			{
				closeButton.BringToFront();
				closeButton.Visible = false;
			}
		}

		private void embeddedControl_Enter(object sender, EventArgs e)
		{
			if (closeButton == null)
			{
				closeButton = new CloseButton();
				closeButton.Dock = DockStyle.Right;
				// The button is sized from the wrapper's Height at the first Enter and is not
				// resized later.
				closeButton.Size = new Size(Height - 1, Height);
				closeButton.BackColor = Color.LightGray;
				Controls.Add(closeButton);
				closeButton.Click += closeButton_Click;
			}
			// WinForms docks controls from the back of the z-order first, so the button takes its
			// right-hand strip before the Fill-docked control takes the rest.
			closeButton.SendToBack();
			closeButton.Visible = true;
		}

		private void closeButton_Click(object sender, EventArgs e)
		{
			// The wrapper does not remove itself; it only raises the event.
			OnNeedsRemove(e);
		}

		private CloseButton closeButton;

		private class CloseButton : Control
		{
            public CloseButton()
			{
				SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
				backBrush = new SolidBrush(Color.FromArgb(240, 240, 240));
			}

            protected override void OnPaint(PaintEventArgs e)
			{
				base.OnPaint(e);
				// The box is shifted one pixel left and widened by one, so its left edge is drawn
				// outside the control.
				if (TextBoxRenderer.IsSupported)
					TextBoxRenderer.DrawTextBox(e.Graphics, new Rectangle(-1, 0, Width + 1, Height), System.Windows.Forms.VisualStyles.TextBoxState.Normal);
				else
					ControlPaint.DrawBorder(e.Graphics, ClientRectangle, SystemColors.InactiveBorder, ButtonBorderStyle.Solid);
				// One pixel is left at the top, bottom and right, so the border drawn above stays
				// visible.
				e.Graphics.FillRectangle(backBrush, new Rectangle(0, 1, Width - 1, Height - 2));
				using (Pen pen = new Pen(mouseOver ? Color.Gray : Color.DarkGray, ScaleUtils.Scale(this, 2)))
				{
					e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
					// Insets the cross from the edges; with Width and Height 21, posBtn is 6 and
					// the strokes run from (6,7) to (13,13) and from (13,7) to (6,13).
					int posBtn = Width * 2 / 7;
					e.Graphics.DrawLine(pen, posBtn, posBtn + 1, Width - posBtn - 2, Height - posBtn - 2);
					e.Graphics.DrawLine(pen, Width - posBtn - 2, posBtn + 1, posBtn, Height - posBtn - 2);
					e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
				}
			}

			private bool mouseOver;

			protected override void OnMouseEnter(EventArgs e)
			{
				base.OnMouseEnter(e);
				mouseOver = true;
				Invalidate();
			}

			protected override void OnMouseLeave(EventArgs e)
			{
				base.OnMouseLeave(e);
				mouseOver = false;
				Invalidate();
			}

			private Brush backBrush;
		}

		protected override Size GetPreferredSizeInternal(Size proposedSize)
		{
			// Padding is added to the proposed size before it is passed to the embedded control.
			return embeddedControl.GetPreferredSize(new Size(proposedSize.Width + Padding.Horizontal, proposedSize.Height + Padding.Vertical));
		}

		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);
		}
	}
}
