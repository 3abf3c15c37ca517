/*
 * Animates a busy indicator: a UI timer advances a frame counter that wraps every twelve ticks and
 * repaints the control on each tick. The timer runs only while the control is visible outside the
 * designer. OnPaint chooses one of three drawings from the style: a bar sliding across, a faint
 * ring with a quarter arc, or twelve dots faded by how far they trail the current step. The static
 * helper draws the ring-and-arc frame into any rectangle of another control's graphics.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls
{
	/// <summary>
	/// The "please wait" indicator: an animation (a turning circle of dots, a gradient circle or a
	/// running line) that moves while the control is visible.
	/// </summary>
	public class ControlWaiting : AutomationViewControl
	{
		public enum ImageAlignmentType
		{
			Center,
			Left,
			Right,
			TopLeft,
		}

		public enum WaitingStyle
		{
			Dots,
			CircleGradient,
			Circleline,
			Line,
		}

		private const int Steps = 12;
		/// <summary>
		/// 80 ms per tick makes one full turn of 12 steps about 960 ms.
		/// </summary>
		private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 80 };
		private int step;
		private ImageAlignmentType imageAlignment = ImageAlignmentType.Center;
		private WaitingStyle style = WaitingStyle.Dots;

		public ControlWaiting()
		{
			// Double buffering with all painting in WM_PAINT keeps the frequent repaints from
			// flickering, and transparent back colour support is required before the BackColor
			// below can be Transparent.
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
			BackColor = Color.Transparent;
			TabStop = false;
			timer.Tick += (sender, e) =>
			{
				// Keeps step in 0..11 so angles and the bar position repeat every cycle.
				step = (step + 1) % Steps;
				Invalidate();
			};
		}

		[DefaultValue(ImageAlignmentType.Center)]
		public ImageAlignmentType ImageAlignment
		{
			get => imageAlignment;
			set { imageAlignment = value; Invalidate(); }
		}

		[DefaultValue(WaitingStyle.Dots)]
		public WaitingStyle Style
		{
			get => style;
			set { style = value; Invalidate(); }
		}

		/// <summary>
		/// When true, a form applying its theme leaves the control's colours as they are set.
		/// </summary>
		[DefaultValue(false)]
		public bool IgnoreTheme { get; set; }

		protected override Size DefaultSize => new Size(32, 32);

		/// <summary>
		/// Draws one frame of the <see cref="WaitingStyle.Circleline"/> animation into
		/// <paramref name="bounds"/> of <paramref name="owner"/> (for a control that paints the
		/// circle itself, as a tree row); <paramref name="progress"/> counts the frames drawn.
		/// </summary>
		public static void DrawWaitingCircle(Control owner, Graphics g, Rectangle bounds, ImageAlignmentType alignment, Color color, int progress)
		{
			int size = Math.Min(bounds.Width, bounds.Height);
			int left = alignment switch
			{
				ImageAlignmentType.Left or ImageAlignmentType.TopLeft => bounds.Left,
				ImageAlignmentType.Right => bounds.Right - size,
				_ => bounds.Left + (bounds.Width - size) / 2,
			};
			var square = new RectangleF(left, alignment == ImageAlignmentType.TopLeft ? bounds.Top : bounds.Top + (bounds.Height - size) / 2f, size, size);
			// Double modulo keeps the step in 0..11 even for negative progress; for example -1
			// gives (-1 + 12) % 12 = 11.
			int step = (progress % Steps + Steps) % Steps;
			// The stroke is a tenth of the square, at least 1 pixel; the ring is shrunk by half a
			// stroke so the line stays inside the square, e.g. size 32 gives pen 3.2.
			float pen = Math.Max(1f, size / 10f);
			var ring = RectangleF.Inflate(square, -pen / 2, -pen / 2);
			// The graphics belong to the owner's paint, so its smoothing mode is restored
			// afterwards.
			var oldMode = g.SmoothingMode;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			using (var faint = new Pen(Color.FromArgb(60, color), pen))
			using (var strong = new Pen(color, pen))
			{
				g.DrawEllipse(faint, ring);
				// GDI+ angles run clockwise from the positive x axis, so -90 puts step 0 at the
				// top and step 3 at 0 degrees, on the right.
				g.DrawArc(strong, ring, 360f * step / Steps - 90f, 90f);
			}
			g.SmoothingMode = oldMode;
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			// Kept off in design mode so the designer surface is not repainted every tick.
			timer.Enabled = Visible && !DesignMode;
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			timer.Enabled = Visible && !DesignMode;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics g = e.Graphics;
			g.SmoothingMode = SmoothingMode.AntiAlias;

			if (style == WaitingStyle.Line)
			{
				int width = Math.Max(1, ClientSize.Width / 4);
				// The bar starts fully off the left edge and moves one twelfth of width plus bar
				// per step; with width 100 the bar is 25, step 0 gives x = -25 and step 6 gives
				// 125*6/12 - 25 = 37.
				int x = (ClientSize.Width + width) * step / Steps - width;
				int height = Math.Max(2, ClientSize.Height / 8);
				using var lineBrush = new SolidBrush(ForeColor);
				g.FillRectangle(lineBrush, x, (ClientSize.Height - height) / 2, width, height);
				return;
			}

			int size = Math.Min(ClientSize.Width, ClientSize.Height);
			int left = imageAlignment switch
			{
				ImageAlignmentType.Left or ImageAlignmentType.TopLeft => 0,
				ImageAlignmentType.Right => ClientSize.Width - size,
				_ => (ClientSize.Width - size) / 2,
			};
			var square = new RectangleF(left, imageAlignment == ImageAlignmentType.TopLeft ? 0 : (ClientSize.Height - size) / 2f, size, size);
			if (style == WaitingStyle.Circleline)
			{
				// A quarter arc running round a faint circle.
				float pen = Math.Max(1f, size / 10f);
				var ring = RectangleF.Inflate(square, -pen / 2, -pen / 2);
				using var faint = new Pen(Color.FromArgb(60, ForeColor), pen);
				using var strong = new Pen(ForeColor, pen);
				g.DrawEllipse(faint, ring);
				g.DrawArc(strong, ring, 360f * step / Steps - 90f, 90f);
				return;
			}

			float dot = size / 6f;
			// Subtracting half a dot keeps every dot inside the square.
			float radius = size / 2f - dot / 2f;
			PointF center = new PointF(square.X + size / 2f, square.Y + size / 2f);

			for (int i = 0; i < Steps; i++)
			{
				// The dot at the current step is the darkest; the ones behind it fade out.
				int age = (step - i + Steps) % Steps;
				// CircleGradient fades linearly, age 6 giving 255 - 128 = 127; Dots fades the four
				// newest by 40 each (age 3 gives 135) and leaves the rest at 60.
				int alpha = style == WaitingStyle.CircleGradient ? 255 - age * 255 / Steps : (age < Steps / 3 ? 255 - age * 160 / (Steps / 3) : 60);
				double angle = 2 * Math.PI * i / Steps - Math.PI / 2;
				float x = center.X + (float)(radius * Math.Cos(angle)) - dot / 2f;
				float y = center.Y + (float)(radius * Math.Sin(angle)) - dot / 2f;
				using var brush = new SolidBrush(Color.FromArgb(Math.Max(0, Math.Min(255, alpha)), ForeColor));
				g.FillEllipse(brush, x, y, dot, dot);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The timer is owned by the control and released with it.
				timer.Dispose();
			}

			base.Dispose(disposing);
		}
	}
}
