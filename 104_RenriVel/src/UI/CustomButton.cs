using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using RenriVel.Common.UI;

namespace RenriVel.UI;

/// <summary>
/// Not a control itself: the host forwards mouse input, paints it on request, and repaints or
/// relayouts in response to Invalidated and SizeChanged.
/// </summary>
public class CustomButton
{
	private int cornerRadius = 3;
	private Color background = Color.Gray;
	private ButtonStyle style = ButtonStyle.Image;
	private bool toggled;
	private bool mouseDown;
	private bool autoSize;
	private string text = string.Empty;
	private Image image;
	private Image invertedImage;
	/// <summary>
	/// Width and Height start at zero, so nothing is painted until a size is assigned or AutoSize
	/// computes one.
	/// </summary>
	private int width;
	private int height;
	private int minWidth;

	/// <summary>
	/// True if this button can toggle itself, else false. Default is false.
	/// </summary>	
	[DefaultValue(false)]
	public bool CanToggle { get; set; }

	/// <summary>
	/// True if the button can untoggle itself, else false. Default is false.
	/// </summary>
	[DefaultValue(false)]
	public bool CanUntoggle { get; set; }

	/// <summary>
	/// True if this <see cref="CustomButton"/> shall grow itself to show be able to show
	/// its text or image without clipping, else false.
	/// </summary>
	public bool AutoSize
	{
		get => autoSize;
		set
		{
			if (autoSize != value)
			{
				autoSize = value;
				// Only horizontal size is recomputed; Height stays under the caller's control.
				setSize();
			}
		}
	}

	/// <summary>
	/// True if this button are enabled for clicking, else false. Default is true.
	/// </summary>
	[DefaultValue(true)]
	public bool Enabled { get; set; }

	/// <summary>
	/// Image to show if <see cref="Style"/> is set to <see cref="ButtonStyle.Image"/>.
	/// </summary>
	public Image Image
	{
		get => image;
		set
		{
			image = value;
			// Drops the cached inverted copy so the next inverted paint rebuilds it from the new
			// image instead of showing the old one.
			invertedImage = null;
			if (AutoSize)
			{
				setSize();
			}
		}
	}

	/// <summary>
	/// Get/set the size of <see cref="Image"/> to show.
	/// </summary>
	public Size ImageSize { get; set; }

	/// <summary>
	/// True if <see cref="Image"/> shall be inverted, else false.
	/// </summary>
	public bool InvertImage { get; set; }

	/// <summary>
	/// Color to show in the background when this button are invalidated (is pushed or highlighted).
	/// Default is <see cref="Color.Gray"/>.
	/// </summary>
	[DefaultValue(typeof(Color), "Color.Gray")]
	public Color BackgroundColor
	{
		get => background;
		set
		{
			background = value;
			Invalidated?.Invoke(this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// How this button shall appear. Default is <see cref="ButtonStyle.Image"/>.
	/// </summary>
	public ButtonStyle Style
	{
		get => style;
		// Unlike Toggled, changing the style raises no event, so the host must repaint and, with
		// AutoSize on, relayout itself.
		set => style = value;
	}

	/// <summary>
	/// The corner radius to use. Default is 3.
	/// </summary>
	[DefaultValue(3)]
	public int CornerRadius
	{
		get => cornerRadius;
		set => cornerRadius = value;
	}

	/// <summary>
	/// True if this button are in a toggled (pushed) state, else false.
	/// </summary>
	public bool Toggled
	{
		get => toggled;
		set
		{
			if (toggled != value)
			{
				toggled = value;
				// Repaint is requested before listeners hear of the change, so a ToggleChanged
				// handler sees the new state already queued for painting.
				OnInvalidated();
				OnToggleChanged(EventArgs.Empty);
			}
		}
	}

	/// <summary>
	/// Raised when this buttons size changes.
	/// </summary>
	public event EventHandler SizeChanged;

	/// <summary>
	/// Raises the <see cref="SizeChanged"/> event.
	/// </summary>
	protected virtual void OnSizeChanged()
	{
		SizeChanged?.Invoke(this, EventArgs.Empty);
	}

	/// <summary>
	/// Raised when this button is invalidated and needs to be repainted.
	/// </summary>
	public event EventHandler Invalidated;

	/// <summary>
	/// Raises the <see cref="Invalidated"/> event.
	/// </summary>
	protected virtual void OnInvalidated()
	{
		Invalidated?.Invoke(this, EventArgs.Empty);
	}

	/// <summary>
	/// Raised when the <see cref="Toggled"/> state has changed.
	/// </summary>
	public event EventHandler ToggleChanged;

	/// <summary>
	/// Raises the <see cref="ToggleChanged"/> event.
	/// </summary>
	/// <param name="e"></param>
	protected virtual void OnToggleChanged(EventArgs e)
	{
		ToggleChanged?.Invoke(this, e);
	}

	/// <summary>
	/// Buttons state.
	/// </summary>
	public enum ButtonState
	{
		/// <summary>
		/// Normal (neither pushed/toggled or highlighted) state.
		/// </summary>
		Normal,
		/// <summary>
		/// Highlighted (mouse over) state.
		/// </summary>
		Highlighted,
		/// <summary>
		/// Pushed/toggled state.
		/// </summary>
		Pushed
	}

	/// <summary>
	/// The style of a button.
	/// </summary>
	public enum ButtonStyle
	{
		/// <summary>
		/// The button should show a text.
		/// </summary>
		Text,
		/// <summary>
		/// The button should show an image.
		/// </summary>
		Image
	}

	/// <summary>
	/// Create a new instance of the <see cref="CustomButton"/> class.
	/// </summary>
	public CustomButton()
	{
	}

	/// <summary>
	/// Get/set the width of this button.
	/// </summary>
	public int Width
	{
		get => width;
		set
		{
			if (width != value)
			{
				width = value;
				OnSizeChanged();
			}
		}
	}

	/// <summary>
	/// Get/set the height of this button.
	/// </summary>
	public int Height
	{
		get => height;
		set
		{
			if (height != value)
			{
				height = value;
				OnSizeChanged();
			}
		}
	}

	/// <summary>
	/// Get/set the minimum width of this button.
	/// </summary>
	public int MinWidth
	{
		get => minWidth;
		set
		{
			minWidth = value;
			// Raising the minimum also widens the current width, but lowering it never shrinks the
			// button.
			Width = Math.Max(minWidth, Width);
		}
	}

	/// <summary>
	/// Get/set the <see cref="Rectangle"/> aka clientangle where to paint this button.
	/// </summary>
	public Rectangle ClientRectangle { get; set; }

	/// <summary>
	/// Get/set the type of anchoring this button has.
	/// </summary>
	public AnchorStyles Anchor { get; set; }

	/// <summary>
	/// Text to show (if <see cref="Style"/> is set to <see cref="ButtonStyle.Text"/>.
	/// </summary>
	public string Text
	{
		get => text;
		set
		{
			text = value;
			if (AutoSize)
			{
				setSize();
			}
		}
	}

	/// <summary>
	/// Get/set the font to use when printing text.
	/// </summary>
	public Font Font { get; set; }

	/// <summary>
	/// Paint this <see cref="CustomButton"/> using the specified
	/// <see cref="Graphics"/> object.
	/// </summary>
	/// <param name="g">Graphics to use.</param>
	public void Paint(Graphics g)
	{
		// Highlighted is never chosen here; only callers of the two-argument overload can paint
		// the mouse-over look.
		Paint(g, toggled || mouseDown ? ButtonState.Pushed : ButtonState.Normal);
	}

	/// <summary>
	/// Paint this <see cref="CustomButton"/> using the specified
	/// <see cref="Graphics"/> object, in the specified <see cref="ButtonState"/>.
	/// </summary>
	/// <param name="g">Graphics to use.</param>
	/// <param name="state">Button state to paint this button in.</param>
	public void Paint(Graphics g, ButtonState state)
	{
		// A zero size would build an empty gradient rectangle, so painting stops before any brush
		// is created.
		if (Width == 0 || Height == 0)
		{
			return;
		}

		var rect = new Rectangle(ClientRectangle.Location, new Size(Width, Height));
		var invertImage = InvertImage;

		if (state == ButtonState.Pushed)
		{
			// Both gradient ends are the same color, so this fills with a flat color while still
			// using the shared brush path.
			using (Brush brush = new LinearGradientBrush(ClientRectangle, BackgroundColor, BackgroundColor, LinearGradientMode.Vertical))
			{
				g.FillRoundRectangle(brush, rect.Left, rect.Top, rect.Width, rect.Height, cornerRadius);
			}

			// A 13-pixel strip fading from the background color to transparent darkens the left
			// edge, giving the pushed look of depth.
			var gradientRect = rect;
			gradientRect.Width = 13;
			using (Brush brush = new LinearGradientBrush(gradientRect, BackgroundColor, Color.Transparent, LinearGradientMode.Horizontal))
			{
				g.FillRoundRectangle(brush, gradientRect.Left, gradientRect.Top, gradientRect.Width, gradientRect.Height, cornerRadius);
			}
		}
		else
		{
			var c1 = BackgroundColor;
			var c2 = BackgroundColor;
			if (state == ButtonState.Highlighted)
			{
				// Both ends are mixed toward the system highlight with factor 0.3, so the
				// highlight stays a flat tint of the background.
				c1 = ColorMixer.Mix(c1, SystemColors.ButtonHighlight, 0.3f);
				c2 = ColorMixer.Mix(c2, SystemColors.ButtonHighlight, 0.3f);
			}

			using (var brush = new LinearGradientBrush(ClientRectangle, c1, c2, LinearGradientMode.Vertical))
			{
				g.FillRoundRectangle(brush, rect.Left, rect.Top, rect.Width, rect.Height, cornerRadius);
			}
		}

		// The image wins over the text whenever one is set, whatever Style says; Style only
		// affects AutoSize.
		if (image != null)
		{
			var printImage = image;
			if (invertImage)
			{
				// The inverted copy is built once and reused until Image is replaced.
				invertedImage ??= CommonPaintUtils.MakeInvertedImage(image);
				printImage = invertedImage;
			}
			// Centers the image using ImageSize, not the bitmap's own size; e.g. width 40 and
			// ImageSize 16 places it 12 pixels from the left.
			g.DrawImage(printImage, ClientRectangle.X + (Width - ImageSize.Width) / 2, ClientRectangle.Y + (Height - ImageSize.Height) / 2, ImageSize.Width, ImageSize.Height);
		}
		else
		{
			var foreColor = state == ButtonState.Pushed ? Color.Black : Color.DarkGray;
			TextRendererEx.DrawText(g, Text, Font, rect, foreColor, TextFormatFlags.EndEllipsis | TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
		}

		// The outline is drawn last so it sits on top of the fill and the image or text.
		using (var pen = new Pen(BackgroundColor))
		{
			g.DrawRoundRectangle(pen, rect.Left, rect.Top, rect.Width, rect.Height, cornerRadius);
		}
	}

	/// <summary>
	/// Mouse down event handling.
	/// </summary>
	/// <param name="e">Event arguments.</param>
	public void MouseDown(MouseEventArgs e)
	{
		if (Enabled)
		{
			mouseDown = true;

			// A press turns the toggle on when allowed, otherwise turns it off when allowed; only
			// one change happens per press.
			if (CanToggle && !Toggled)
			{
				Toggled = !Toggled;
			}
			else if (CanUntoggle && Toggled)
			{
				Toggled = !Toggled;
			}
			else
			{
				// probably not painted if toggled by Can(Un)Toggle:
				OnInvalidated();
			}
		}
	}

	/// <summary>
	/// Mouse up event handling.
	/// </summary>
	/// <param name="e">Event arguments.</param>
	public void MouseUp(MouseEventArgs e)
	{
		// Not gated on Enabled, so a press that started before the button was disabled is still
		// released.
		mouseDown = false;
		OnInvalidated();
	}

	/// <summary>
	/// Sizes from the bitmap's own width, not ImageSize, and from text width plus 6 pixels of
	/// padding; e.g. text 50 wide with MinWidth 60 gives 60.
	/// </summary>
	private void setSize()
	{
		if (style == ButtonStyle.Image && image != null)
		{
			Width = Math.Max(image.Width, MinWidth);
		}
		else
		{
			Width = Math.Max(TextRenderer.MeasureText(Text, Font).Width + 6, MinWidth);
		}
	}
}
