using System.Drawing;
using System.Windows.Forms;

using RenriVel.Common.UI.Controls.ControlToolStrip.Colors;

namespace RenriVel.Common.UI.Controls.ControlToolStrip
{
	/// <summary>
	/// A tool strip button that marks its state with a line under it (as a tab does): the line shows
	/// while the button is checked, hovered or pressed, in the colours of <see cref="IButtonUnderlinedColors"/>.
	/// </summary>
	public class ControlToolStripUnderlinedButton : ControlToolStripButton
	{
		private IButtonUnderlinedColors? underlinedColors;

		public ControlToolStripUnderlinedButton()
		{
			AllowRoundedCorners = false;
		}

		/// <summary>
		/// The room between the button's edge and its focus ring; the underline is drawn at the ring's bottom.
		/// </summary>
		public Padding FocusRingPadding { get; set; } = Padding.Empty;

		/// <summary>
		/// Whether the line is drawn under the content (Bottom) or above it (Top).
		/// </summary>
		public System.Windows.Forms.VisualStyles.VerticalAlignment LineVerticalAlignment { get; set; } = System.Windows.Forms.VisualStyles.VerticalAlignment.Bottom;

		public void ApplyColors(IButtonUnderlinedColors colors)
		{
			underlinedColors = colors;
			base.ApplyColors((IButtonBaseColors)colors);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			bool over = (State & ButtonState.MouseOver) != 0;
			bool down = (State & ButtonState.MouseDown) != 0;
			Color line = down ? underlinedColors?.ButtonPressedUnderline ?? SystemColors.Highlight
				: Checked ? underlinedColors?.ButtonCheckedUnderline ?? SystemColors.Highlight
				: over ? underlinedColors?.ButtonHoverUnderline ?? SystemColors.ControlDark
				: underlinedColors?.ButtonUnderline ?? Color.Empty;

			if (line.IsEmpty || line.A == 0 || !Enabled)
			{
				return;
			}

			int thickness = ScaleUtils.Scale(this, 2);
			int top = LineVerticalAlignment == System.Windows.Forms.VisualStyles.VerticalAlignment.Top
				? FocusRingPadding.Top : ClientSize.Height - FocusRingPadding.Bottom - thickness;
			var rect = new Rectangle(FocusRingPadding.Left, top, ClientSize.Width - FocusRingPadding.Horizontal, thickness);
			using var brush = new SolidBrush(line);
			e.Graphics.FillRectangle(brush, rect);
		}
	}
}
