/*
 * Holds a decimal number and draws it right-aligned, beside a pair of arrow triangles. A click on
 * the arrow strip, the mouse wheel and the up and down keys each add or subtract Increment through
 * the Value setter. That setter clamps the result into the range and raises ValueChanged only when
 * the stored number really changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls.ControlToolStrip
{
	/// <summary>
	/// A number on a tool strip with a pair of arrows to step it between <see cref="Minimum"/> and
	/// <see cref="Maximum"/>; the up and down keys and the mouse wheel step it too.
	/// </summary>
	public class ControlToolStripUpDown : ToolStripItem
	{
		/// <summary>
		/// Backing store of Value, which painting reads directly. It is written only by the Value
		/// setter.
		/// </summary>
		private decimal value;

		public ControlToolStripUpDown()
		{
			AutoSize = true;
			Focusable = true;
		}

		public event EventHandler? ValueChanged;

		[DefaultValue(typeof(decimal), "0")]
		public decimal Minimum { get; set; }

		[DefaultValue(typeof(decimal), "100")]
		public decimal Maximum { get; set; } = 100;

		[DefaultValue(typeof(decimal), "1")]
		public decimal Increment { get; set; } = 1;

		[DefaultValue(typeof(decimal), "0")]
		public decimal Value
		{
			get => value;
			set
			{
				// The value is clamped before the comparison. With Minimum 0 and Maximum 100,
				// setting 105 stores 100, and a further step up clamps to 100 again, so no event
				// is raised.
				decimal clamped = Math.Max(Minimum, Math.Min(Maximum, value));
				if (this.value != clamped)
				{
					this.value = clamped;
					Invalidate();
					ValueChanged?.Invoke(this, EventArgs.Empty);
				}
			}
		}

		private int ArrowWidth => ScaleUtils.Scale(this, 12);

		protected override Size GetPreferredSizeInternal(Size proposedSize)
		{
			// The width is measured from the text of Maximum, plus the arrow strip and padding, so
			// numbers near the top of the range fit.
			Size text = TextRenderer.MeasureText(Maximum.ToString(), Font);
			return new Size(text.Width + ArrowWidth + Padding.Horizontal, text.Height + Padding.Vertical);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			// Only the rightmost ArrowWidth pixels act as arrows. A left click in their upper half
			// steps up and in their lower half steps down.
			if (e.Button == MouseButtons.Left && e.X >= ClientSize.Width - ArrowWidth)
			{
				Value += e.Y < ClientSize.Height / 2 ? Increment : -Increment;
			}
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			// A positive wheel delta steps up once, however large it is, and any other delta steps
			// down once.
			Value += e.Delta > 0 ? Increment : -Increment;
		}

		protected override bool IsInputKey(Keys keyData)
		{
			// Up and Down are marked as input keys so that they reach OnKeyDown instead of moving
			// the focus.
			return keyData == Keys.Up || keyData == Keys.Down || base.IsInputKey(keyData);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.KeyCode == Keys.Up)
			{
				Value += Increment;
			}
			else if (e.KeyCode == Keys.Down)
			{
				Value -= Increment;
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Color fore = Enabled ? ForeColor : SystemColors.GrayText;
			var textRect = new Rectangle(0, 0, ClientSize.Width - ArrowWidth, ClientSize.Height);
			TextRenderer.DrawText(e.Graphics, value.ToString(), Font, textRect, fore, TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter | TextFormatFlags.Right);

			// The arrows are centred in the arrow strip. The up triangle rises from 2 pixels above
			// the vertical middle, and the down triangle falls from 2 pixels below it.
			int cx = ClientSize.Width - ArrowWidth / 2, cy = ClientSize.Height / 2, half = ScaleUtils.Scale(this, 3);
			using var brush = new SolidBrush(fore);
			e.Graphics.FillPolygon(brush, new[] { new Point(cx - half, cy - 2), new Point(cx + half + 1, cy - 2), new Point(cx, cy - 2 - half) });
			e.Graphics.FillPolygon(brush, new[] { new Point(cx - half, cy + 2), new Point(cx + half + 1, cy + 2), new Point(cx, cy + 2 + half) });
			base.OnPaint(e);
		}

		protected override AccessibleObject CreateAccessibilityInstance()
		{
			return new Accessibility.ControlToolStripUpDownAccessibleObject(this);
		}
	}
}
