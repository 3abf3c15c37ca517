/*
 * Provides a custom-drawn button item for a tool strip that shows an image, text or both, can stay
 * checked, and can open a drop-down menu. Property setters either only repaint or also reset the
 * preferred size, so layout follows content changes. Mouse handlers keep the MouseOver and
 * MouseDown flags in the shared state field and decide at press time whether the coming click
 * opens the drop-down. OnClick then either shows the menu or toggles the check, raises Click and
 * passes DialogResult to the form. OnPaint picks colours from the applied colour set by state,
 * then draws background, border, arrow, image and text in that order, each narrowing the space
 * left for the next.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using RenriVel.Common.UI.Controls.ControlToolStrip.Colors;

namespace RenriVel.Common.UI.Controls.ControlToolStrip
{
	/// <summary>
	/// Event arguments of <see cref="ControlToolStripButton.NeedInvertedImageTint"/>: the handler may set
	/// the tint of the inverted image for the button's current state.
	/// </summary>
	public class NeedInvertedImageTintEventArgs : EventArgs
	{
		public NeedInvertedImageTintEventArgs(Color invertedImageTint)
		{
			InvertedImageTint = invertedImageTint;
		}

		/// <summary>
		/// Raised from OnPaint with the colour picked for the button's text in its current state.
		/// </summary>
		public Color InvertedImageTint { get; set; }
	}

	/// <summary>
	/// The custom-drawn button of a <see cref="ControlToolStrip"/>: image and/or text, an optional
	/// check state, and an optional drop-down menu (<see cref="DropDownItems"/>) opened by a click or,
	/// with <see cref="DropDownSplit"/>, by a click on the arrow part only.
	/// </summary>
	[Designer(typeof(ControlToolStripButtonDesigner))]
	public class ControlToolStripButton : ToolStripItem, IButtonControl, RenriVel.Common.UI.Controls.Animation.IAnimationControl
	{
		private ButtonDisplayStyle style = ButtonDisplayStyle.ImageAndText;
		private RenriVel.Common.UI.ImageList.ImageList? imageList;
		private RenriVel.Common.UI.ImageList.ImageList? mouseOverImageList;
		private Image? image;
		private Size imageSize = new Size(16, 16);
		private bool isChecked;
		private bool dropDownArrowVisible = true;
		private bool dropDownSplit;
		private bool isHighlighted;
		private bool toolStripStyle = true;
		private bool useSystemAppearance;
		private int roundedCornerRadius = 3;
		private Padding inset = Padding.Empty;
		/// <summary>
		/// Flags combined with | and cleared with &amp;~; the mouse handlers keep MouseOver and
		/// MouseDown here, and painting reads both on every paint.
		/// </summary>
		private ButtonState state = ButtonState.Default;
		private ToolStripDropDown? dropDown;
		/// <summary>
		/// Null until ApplyColors is called; painting then falls back to system colours or to no
		/// fill at all.
		/// </summary>
		private IButtonBaseColors? colors;
		/// <summary>
		/// Set on a left-button press and read and cleared by OnClick, so it decides what the click
		/// after that press does.
		/// </summary>
		private bool mouseDownOnArrow;
		/// <summary>The image rectangle of the last paint (empty when no image was drawn).</summary>
		protected Rectangle lastPaintImageRect;
		/// <summary>The image's turn while animated, as a fraction of a revolution.</summary>
		private float rotation;

		public ControlToolStripButton()
		{
			AutoSize = true;
			Focusable = false;
		}

		#region Events

		public event EventHandler? CheckedChanged;

		/// <summary>
		/// Raised before the drop-down opens; a handler can fill <see cref="DropDownItems"/> or cancel.
		/// </summary>
		public event CancelEventHandler? DropDownOpening;

		public event ToolStripItemClickedEventHandler? DropDownItemClicked;

		public event EventHandler<NeedInvertedImageTintEventArgs>? NeedInvertedImageTint;

		#endregion

		#region Appearance

		[DefaultValue(ButtonDisplayStyle.ImageAndText)]
		public virtual ButtonDisplayStyle Style
		{
			get => style;
			set { style = value; OnAppearanceChanged(); }
		}

		/// <summary>
		/// The button's images; the designer code adds images to it without making one, so it is made when first asked for.
		/// </summary>
		[DefaultValue(null)]
		public RenriVel.Common.UI.ImageList.ImageList? ImageList
		{
			// Reading this property creates a list, so the field is no longer null afterwards and
			// ShowsImage counts the button as showing an image even while the list is empty.
			get => imageList ??= new RenriVel.Common.UI.ImageList.ImageList();
			set { imageList = value; OnAppearanceChanged(); }
		}

		/// <summary>
		/// The images shown while the mouse is over the button; when null, <see cref="ImageList"/>.
		/// </summary>
		[DefaultValue(null)]
		public RenriVel.Common.UI.ImageList.ImageList? MouseOverImageList
		{
			get => mouseOverImageList;
			// Only repaints: mouse-over images are drawn at ImageSize like the normal ones, so the
			// preferred size does not change.
			set { mouseOverImageList = value; Invalidate(); }
		}

		[DefaultValue(null)]
		public Image? Image
		{
			get => image;
			set { image = value; OnAppearanceChanged(); }
		}

		public virtual Size ImageSize
		{
			get => imageSize;
			set { imageSize = value; OnAppearanceChanged(); }
		}

		[DefaultValue(HorizontalAlignment.Center)]
		public HorizontalAlignment TextAlignment { get; set; } = HorizontalAlignment.Center;

		[DefaultValue(true)]
		public bool AllowImageInvert { get; set; } = true;

		[DefaultValue(true)]
		public bool AllowRoundedCorners { get; set; } = true;

		[DefaultValue(true)]
		public bool CanUseImageAsTemplate { get; set; } = true;

		public ImageInvertAlgorithm ImageInvertAlgorithm { get; set; }

		public ImageInvertBehavior ImageInvertBehavior { get; set; } = ImageInvertBehavior.Always;

		public ColorStyle ColorStyle { get; set; }

		public Color ImageMiddleColor { get; set; }

		public Color HoverForeColor { get; set; }

		public Color HoverBackColor { get; set; }

		public Color PressedForeColor { get; set; }

		public Color CheckedForeColor { get; set; }

		public Color DisabledForeColor { get; set; }

		public Color CheckedBackColor { get; set; }

		public Color BorderColor { get; set; }

		[DefaultValue(false)]
		public bool IgnoreFontHeightForPreferredSize { get; set; }

		[DefaultValue(true)]
		public bool UseMnemonic { get; set; } = true;

		[DefaultValue("")]
		public string ToolTipText { get; set; } = "";

		[DefaultValue(Keys.None)]
		public Keys ShortcutKeys { get; set; }

		[DefaultValue(true)]
		public virtual bool ToolStripStyle
		{
			get => toolStripStyle;
			// These settings change only how the button is drawn, not its preferred size, so a
			// repaint is enough.
			set { toolStripStyle = value; Invalidate(); }
		}

		[DefaultValue(false)]
		public virtual bool UseSystemAppearance
		{
			get => useSystemAppearance;
			set { useSystemAppearance = value; Invalidate(); }
		}

		public virtual int RoundedCornerRadius
		{
			get => roundedCornerRadius;
			set { roundedCornerRadius = value; Invalidate(); }
		}

		public virtual Padding Inset
		{
			get => inset;
			set { inset = value; OnAppearanceChanged(); }
		}

		public virtual LeftRightAlignment LineHorizontalAlignment { get; set; } = LeftRightAlignment.Left;

		/// <summary>
		/// Draws the button as the default (accented) button of its form or strip.
		/// </summary>
		[DefaultValue(false)]
		public bool IsHighlighted
		{
			get => isHighlighted;
			set { isHighlighted = value; Invalidate(); }
		}

		[Browsable(false)]
		public ButtonState State => state;

		/// <summary>
		/// Adds flags without touching the others, so MouseOver and MouseDown can be held at the
		/// same time.
		/// </summary>
		protected void addState(ButtonState value)
		{
			state |= value;
		}

		protected void removeState(ButtonState value)
		{
			state &= ~value;
		}

		/// <summary>
		/// The set is kept and read on every paint; derived buttons see it through OnColorsApplied
		/// before the repaint is queued.
		/// </summary>
		public void ApplyColors(IButtonBaseColors colors)
		{
			this.colors = colors;
			OnColorsApplied();
			Invalidate();
		}

		/// <summary>
		/// Runs after new colours were applied, for derived buttons that take more from them.
		/// </summary>
		protected virtual void OnColorsApplied()
		{
		}

		public void ApplyColors(IToolStripColors colors)
		{
			// The set is chosen once, here; setting IsHighlighted later keeps this choice until
			// colours are applied again.
			ApplyColors(isHighlighted ? colors.HighlightedButtonColors : colors.ButtonColors);
		}

		#endregion

		#region Check state

		[DefaultValue(false)]
		public bool Checked
		{
			get => isChecked;
			set
			{
				// Only a real change repaints and raises CheckedChanged, so setting the same value
				// twice fires nothing.
				if (isChecked != value)
				{
					isChecked = value;
					Invalidate();
					CheckedChanged?.Invoke(this, EventArgs.Empty);
				}
			}
		}

		[DefaultValue(false)]
		public bool CheckOnClick { get; set; }

		#endregion

		#region Drop-down

		[DefaultValue(true)]
		public bool DropDownArrowVisible
		{
			get => dropDownArrowVisible;
			set { dropDownArrowVisible = value; OnAppearanceChanged(); }
		}

		/// <summary>
		/// When set, only the arrow part opens the drop-down and the rest of the button clicks.
		/// </summary>
		[DefaultValue(false)]
		public virtual bool DropDownSplit
		{
			get => dropDownSplit;
			set { dropDownSplit = value; OnAppearanceChanged(); }
		}

		/// <summary>
		/// When set, the drop-down is created when it first opens rather than when first asked for.
		/// </summary>
		public virtual bool DropDownCreatingPostponed { get => false; set { } }

		/// <summary>
		/// Rebuilds the drop-down's items each time it opens (through <see cref="DropDownOpening"/>).
		/// </summary>
		[DefaultValue(false)]
		public bool RefreshToolstripItemsAfterOpening { get; set; }

		[DefaultValue(ToolStripDropDownDirection.Default)]
		public ToolStripDropDownDirection DropDownDirection { get; set; } = ToolStripDropDownDirection.Default;

		[Browsable(false)]
		public ToolStripDropDown DropDown
		{
			get
			{
				// Made once and kept; the item-click handler is attached only at creation, so it
				// runs once per click.
				if (dropDown == null)
				{
					dropDown = CreateDropDown();
					dropDown.ItemClicked += (sender, e) => OnDropDownItemClicked(e);
				}

				return dropDown;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public System.Windows.Forms.ToolStripItemCollection DropDownItems => DropDown.Items;

		[Browsable(false)]
		public bool HasDropDownItems => (dropDown != null || !DropDownCreatingPostponed) && isSomeDropDownItemAvailable();

		/// <summary>
		/// Asks for the image of the drop-down arrow; without one the arrow is drawn as a triangle.
		/// </summary>
		public event EventHandler<GetImageEventArgs>? GetDropDownImage;

		public bool IsDropDownArrowVisible()
		{
			// A DropDownOpening handler alone is enough for the arrow, because that handler can
			// fill the items just before the menu opens.
			return dropDownArrowVisible && (HasDropDownItems || DropDownOpening != null);
		}

		protected virtual ToolStripDropDown CreateDropDown()
		{
			return new ContextMenuStrip();
		}

		/// <summary>
		/// The menu item that stands for this button under the strip's "More" button.
		/// </summary>
		protected virtual System.Windows.Forms.ToolStripItem CreateDropDownMenuItem()
		{
			// Made anew on each call from the current Text, Enabled and Checked; its click goes
			// through PerformClick, so a disabled button does nothing.
			var item = new ToolStripMenuItem(Text, GetMenuImage());
			item.Enabled = Enabled;
			item.Checked = Checked;
			item.Click += (sender, e) => PerformClick();
			return item;
		}

		internal System.Windows.Forms.ToolStripItem GetDropDownMenuItem()
		{
			return CreateDropDownMenuItem();
		}

		protected virtual bool isSomeDropDownItemAvailable()
		{
			// Reads the field, not DropDown, so asking never creates a drop-down.
			return dropDown != null && dropDown.Items.Count > 0;
		}

		protected virtual Color getDropDownBorderColor()
		{
			return colors?.ButtonBorderColor ?? SystemColors.ControlDark;
		}

		/// <summary>
		/// The image of the button as a menu shows it (16×16).
		/// </summary>
		public Image? GetMenuImage()
		{
			// Prefers the list's image for 16×16 and uses Image when there is no list or the list
			// gives none.
			return imageList?.GetSuitableImageForSize(new Size(16, 16), false) ?? image;
		}

		protected virtual void OnDropDownOpening(CancelEventArgs e)
		{
			DropDownOpening?.Invoke(this, e);
		}

		protected virtual void OnDropDownItemClicked(ToolStripItemClickedEventArgs e)
		{
			DropDownItemClicked?.Invoke(this, e);
		}

		public void ShowDropDown()
		{
			// The opening handlers run before the items are checked, so they can fill an empty
			// menu or cancel it; with no items afterwards nothing opens.
			var e = new CancelEventArgs();
			OnDropDownOpening(e);
			if (e.Cancel || !isSomeDropDownItemAvailable())
			{
				return;
			}

			// Opens at the button's bottom-left corner; Default direction is shown as BelowRight.
			DropDown.Show(this, new Point(0, Height), DropDownDirection == ToolStripDropDownDirection.Default ? ToolStripDropDownDirection.BelowRight : DropDownDirection);
		}

		#endregion

		#region IButtonControl

		[DefaultValue(DialogResult.None)]
		public DialogResult DialogResult { get; set; }

		public void NotifyDefault(bool value)
		{
			IsHighlighted = value;
		}

		public void SetAnimationStep(RenriVel.Common.UI.Controls.Animation.AnimationKind kind, float value)
		{
			// Other animation kinds are ignored; value is a fraction of a turn, so 0.25 draws the
			// image rotated 90°.
			if (kind == RenriVel.Common.UI.Controls.Animation.AnimationKind.Rotation)
			{
				rotation = value;
				Invalidate();
			}
		}

		public void PerformClick()
		{
			// Goes through OnClick, so check toggling, Click and DialogResult work as for a mouse
			// click.
			if (Enabled)
			{
				OnClick(EventArgs.Empty);
			}
		}

		#endregion

		#region Layout

		private Rectangle ArrowRectangle
		{
			get
			{
				// A strip 12 px wide at scale one, at the right inside the padding: with width 60
				// and right padding 4 it starts at x 44.
				int arrowWidth = ScaleUtils.Scale(this, 12);
				return new Rectangle(ClientSize.Width - Padding.Right - arrowWidth, 0, arrowWidth, ClientSize.Height);
			}
		}

		protected virtual Size GetImageSizeForPreferredHeight()
		{
			return ScaleUtils.Scale(this, ImageSize);
		}

		/// <summary>
		/// Reads the field, not the ImageList property, so checking does not create a list.
		/// </summary>
		private bool ShowsImage => style != ButtonDisplayStyle.Text && (imageList != null || image != null);

		/// <summary>
		/// Text is hidden when the strip forces icons only and an image is shown; a text-only
		/// button keeps its text.
		/// </summary>
		private bool ShowsText => style != ButtonDisplayStyle.Image && !string.IsNullOrEmpty(Text) && !(ShowsImage && ToolStrip?.ForcedIconsOnly == true);

		/// <summary>
		/// At scale one with padding 4, image 16×16, gap 4, text 40×15 and an arrow, the width is
		/// 8+16+4+40+12 = 80 and the height 8+max(16,15) = 24.
		/// </summary>
		protected override Size GetPreferredSizeInternal(Size proposedSize)
		{
			Size imageSz = ShowsImage ? GetImageSizeForPreferredHeight() : Size.Empty;
			// Also stores the measured size in cachedTextSize as a side effect of each layout
			// pass.
			Size textSz = cachedTextSize = ShowsText ? TextRenderer.MeasureText(Text, Font, Size.Empty, TextFormatFlags.SingleLine | (UseMnemonic ? 0 : TextFormatFlags.NoPrefix)) : Size.Empty;
			int gap = ShowsImage && ShowsText ? ScaleUtils.Scale(this, 4) : 0;
			int arrow = IsDropDownArrowVisible() ? ArrowRectangle.Width : 0;
			// With the flag set, height comes from the image alone while the text width still
			// counts.
			int textHeight = IgnoreFontHeightForPreferredSize ? 0 : textSz.Height;

			if (style == ButtonDisplayStyle.Vertical)
				return new Size(
					Padding.Horizontal + inset.Horizontal + Math.Max(imageSz.Width, textSz.Width) + arrow,
					Padding.Vertical + inset.Vertical + imageSz.Height + gap + textHeight);

			return new Size(
				Padding.Horizontal + inset.Horizontal + imageSz.Width + gap + textSz.Width + arrow,
				Padding.Vertical + inset.Vertical + Math.Max(imageSz.Height, textHeight));
		}

		/// <summary>The size of the text measured for the last preferred size.</summary>
		protected Size cachedTextSize;

		protected override Padding DefaultPadding => new Padding(4);

		private void OnAppearanceChanged()
		{
			// Content-related setters call this so the next layout measures again; the repaint
			// alone would keep the old size.
			ResetPreferredSize();
			Invalidate();
		}

		#endregion

		#region Mouse

		protected override void OnMouseEnter(EventArgs e)
		{
			state |= ButtonState.MouseOver;
			Invalidate();
			base.OnMouseEnter(e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			// MouseDown is cleared too, so the pressed look does not stay when the mouse leaves
			// while the button is held.
			state &= ~(ButtonState.MouseOver | ButtonState.MouseDown);
			Invalidate();
			base.OnMouseLeave(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				state |= ButtonState.MouseDown;
				// A button with a drop-down opens it on a click also when its arrow is hidden (the menu and
				// "More" buttons); only a split button keeps its body for its own click.
				mouseDownOnArrow = (HasDropDownItems || DropDownOpening != null) && (!dropDownSplit || ArrowRectangle.Contains(e.Location));
				Invalidate();
			}

			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			// Clears MouseDown for any mouse button, although only the left button sets it.
			state &= ~ButtonState.MouseDown;
			Invalidate();
			base.OnMouseUp(e);
		}

		protected override void OnClick(EventArgs e)
		{
			// A press that opened the drop-down skips check toggling, Click and DialogResult; the
			// flag is cleared first so the next click starts fresh.
			if (mouseDownOnArrow)
			{
				mouseDownOnArrow = false;
				ShowDropDown();
				return;
			}

			// Toggled before base.OnClick, so Click handlers already see the new value.
			if (CheckOnClick)
			{
				Checked = !Checked;
			}

			base.OnClick(e);

			// Only a value other than None is passed to the containing form, after the Click
			// handlers have run.
			if (DialogResult != DialogResult.None && FindForm() is Form form)
			{
				form.DialogResult = DialogResult;
			}
		}

		protected override bool ProcessMnemonic(char charCode)
		{
			// A matching mnemonic character clicks the button and reports the key as handled;
			// otherwise the base decides.
			if (UseMnemonic && Enabled && Visible && IsMnemonic(charCode, Text))
			{
				PerformClick();
				return true;
			}

			return base.ProcessMnemonic(charCode);
		}

		#endregion

		#region Painting

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			Rectangle bounds = new Rectangle(Point.Empty, ClientSize);
			bool over = (state & ButtonState.MouseOver) != 0;
			bool down = (state & ButtonState.MouseDown) != 0;

			// Priority runs disabled, pressed, checked, hover, highlighted, normal; a checked
			// button under the mouse uses the checked colour. The button's own checked and hover
			// colours win over the colour set when not empty.
			Color back = !Enabled ? colors?.ButtonDisabledBackColor ?? Color.Empty
				: down ? colors?.ButtonPressedBackColor ?? SystemColors.ControlDark
				: isChecked ? (CheckedBackColor.IsEmpty ? colors?.ButtonCheckedBackColor ?? SystemColors.ControlLight : CheckedBackColor)
				: over ? (HoverBackColor.IsEmpty ? colors?.ButtonHoverBackColor ?? SystemColors.ControlLight : HoverBackColor)
				: isHighlighted ? SystemColors.Highlight
				: colors?.ButtonBackColor ?? Color.Empty;
			// Same priority as the background, with each state's own fore colour property
			// overriding the colour set when it is not empty.
			Color fore = !Enabled ? (DisabledForeColor.IsEmpty ? colors?.ButtonDisabledTextColor ?? SystemColors.GrayText : DisabledForeColor)
				: down ? (PressedForeColor.IsEmpty ? colors?.ButtonPressedTextColor ?? ForeColor : PressedForeColor)
				: isChecked ? (CheckedForeColor.IsEmpty ? colors?.ButtonCheckedTextColor ?? ForeColor : CheckedForeColor)
				: over ? (HoverForeColor.IsEmpty ? colors?.ButtonHoverTextColor ?? ForeColor : HoverForeColor)
				: isHighlighted ? SystemColors.HighlightText
				: colors?.ButtonTextColor ?? ForeColor;
			Color border = !BorderColor.IsEmpty ? BorderColor : colors?.ButtonBorderColor ?? Color.Empty;

			// An empty or fully transparent colour leaves the area unfilled, so whatever is behind
			// the button shows.
			if (!back.IsEmpty && back.A > 0)
			{
				using var brush = new SolidBrush(back);
				if (AllowRoundedCorners && roundedCornerRadius > 0)
				{
					using var path = RoundedRectangle(bounds, ScaleUtils.Scale(this, roundedCornerRadius));
					g.SmoothingMode = SmoothingMode.AntiAlias;
					g.FillPath(brush, path);
				}
				else
				{
					g.FillRectangle(brush, bounds);
				}
			}

			// The border is drawn only when the button is not in tool-strip style.
			if (!toolStripStyle && !border.IsEmpty && border.A > 0)
			{
				using var pen = new Pen(border);
				// One pixel is taken off width and height because a rectangle outline covers one
				// pixel beyond its width and height.
				g.DrawRectangle(pen, new Rectangle(0, 0, bounds.Width - 1, bounds.Height - 1));
			}

			// The area left for image and text, inside both Padding and Inset.
			Rectangle content = Rectangle.FromLTRB(Padding.Left + inset.Left, Padding.Top + inset.Top,
				bounds.Width - Padding.Right - inset.Right, bounds.Height - Padding.Bottom - inset.Bottom);

			if (IsDropDownArrowVisible())
			{
				Rectangle arrow = ArrowRectangle;
				// The arrow's width is taken off the right of the content so image and text never
				// overlap it.
				content.Width -= arrow.Width;
				int cx = arrow.Left + arrow.Width / 2, cy = arrow.Top + arrow.Height / 2;
				// Handlers are asked for a square image as wide as the arrow strip, drawn centred
				// in it.
				var arrowImage = new GetImageEventArgs(new Size(arrow.Width, arrow.Width));
				GetDropDownImage?.Invoke(this, arrowImage);
				if (arrowImage.Image != null)
				{
					g.DrawImage(arrowImage.Image, new Rectangle(cx - arrow.Width / 2, cy - arrow.Width / 2, arrow.Width, arrow.Width));
				}
				else
				{
					// At scale one half is 3 and half/2 is 1, so the triangle runs from (cx-3,
					// cy-1) to (cx+4, cy-1) to (cx, cy+2).
					int half = ScaleUtils.Scale(this, 3);
					using var arrowBrush = new SolidBrush(fore);
					g.FillPolygon(arrowBrush, new[] { new Point(cx - half, cy - half / 2), new Point(cx + half + 1, cy - half / 2), new Point(cx, cy + half / 2 + 1) });
				}
			}

			// Stays empty when no image is drawn on this paint.
			lastPaintImageRect = default;
			if (ShowsImage)
			{
				Size size = ScaleUtils.Scale(this, ImageSize);
				// The mouse-over list is used only while the mouse is over the button and such a
				// list is set.
				var list = over && mouseOverImageList != null ? mouseOverImageList : imageList;
				// Whether to invert follows the same state priority as the colours and is always
				// false while no colour set has been applied.
				bool invert = AllowImageInvert && colors != null && (!Enabled ? colors.ButtonDisabledInvertImage
					: down ? colors.ButtonPressedInvertImage : isChecked ? colors.ButtonCheckedInvertImage
					: over ? colors.ButtonHoverInvertImage : colors.ButtonInvertImage);
				if (invert && NeedInvertedImageTint != null)
				{
					NeedInvertedImageTint(this, new NeedInvertedImageTintEventArgs(fore));
				}

				// When a list exists, Image is not drawn here even if the list gives no image.
				Image? img = list != null ? list.GetSuitableImageForSize(g, size, invert) : image;
				if (img != null)
				{
					bool vertical = style == ButtonDisplayStyle.Vertical && ShowsText;
					// Beside text the image sits at the left edge; alone it is centred, and in
					// vertical style it sits at the top.
					int x = ShowsText && !vertical ? content.Left : content.Left + (content.Width - size.Width) / 2;
					var imageRect = new Rectangle(x, vertical ? content.Top : content.Top + (content.Height - size.Height) / 2, size.Width, size.Height);
					lastPaintImageRect = imageRect;
					// Rotates about the image centre; Save and Restore keep the transform from
					// reaching the text drawn later.
					if (Enabled && rotation != 0f)
					{
						var saved = g.Save();
						g.TranslateTransform(imageRect.X + imageRect.Width / 2f, imageRect.Y + imageRect.Height / 2f);
						g.RotateTransform(rotation * 360f);
						g.DrawImage(img, -imageRect.Width / 2f, -imageRect.Height / 2f, imageRect.Width, imageRect.Height);
						g.Restore(saved);
					}
					else if (Enabled || ImageInvertBehavior.HasFlag(ImageInvertBehavior.NoDisabledImage))
					{
						g.DrawImage(img, imageRect);
					}
					else
					{
						// Greys the image against the fill colour, or against BackColor when
						// nothing was filled.
						ControlPaint.DrawImageDisabled(g, img, imageRect.X, imageRect.Y, back.IsEmpty ? BackColor : back);
					}

					// Text then gets the space below the image, or to its right, with a 4 px gap
					// at scale one.
					content = vertical
						? Rectangle.FromLTRB(content.Left, imageRect.Bottom + ScaleUtils.Scale(this, 4), content.Right, content.Bottom)
						: Rectangle.FromLTRB(imageRect.Right + (ShowsText ? ScaleUtils.Scale(this, 4) : 0), content.Top, content.Right, content.Bottom);
				}
			}

			if (ShowsText)
			{
				TextFormatFlags flags = TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis
					| (UseMnemonic ? 0 : TextFormatFlags.NoPrefix)
					| (TextAlignment == HorizontalAlignment.Left ? TextFormatFlags.Left : TextAlignment == HorizontalAlignment.Right ? TextFormatFlags.Right : TextFormatFlags.HorizontalCenter);
				// The content rectangle and its width are passed so derived buttons can change how
				// text fits.
				DrawText(Text, e, fore, ref content, flags, content.Width);
			}

			if (Focused && ShowFocusCues)
			{
				// The focus rectangle is drawn 2 px inside the button's edges.
				ControlPaint.DrawFocusRectangle(g, Rectangle.Inflate(bounds, -2, -2));
			}

			base.OnPaint(e);
		}

		/// <summary>Draws the button's text into its rectangle; derived buttons may change the flags.</summary>
		protected virtual void DrawText(string text, PaintEventArgs e, Color foreColor, ref Rectangle textRect, TextFormatFlags flagsToUse, int textWidth)
		{
			TextRenderer.DrawText(e.Graphics, text, Font, textRect, foreColor, flagsToUse);
		}

		private static GraphicsPath RoundedRectangle(Rectangle r, int radius)
		{
			// The corner diameter is twice the radius, kept within the shorter side and at least
			// 1: radius 3 gives 6, radius 8 on a 10 px high button gives 10.
			int d = Math.Max(1, Math.Min(radius * 2, Math.Min(r.Width, r.Height)));
			var path = new GraphicsPath();
			path.AddArc(r.Left, r.Top, d, d, 180, 90);
			// The -1 keeps the right and bottom arcs inside the last pixel row and column.
			path.AddArc(r.Right - d - 1, r.Top, d, d, 270, 90);
			path.AddArc(r.Right - d - 1, r.Bottom - d - 1, d, d, 0, 90);
			path.AddArc(r.Left, r.Bottom - d - 1, d, d, 90, 90);
			path.CloseFigure();
			return path;
		}

		#endregion

		protected override AccessibleObject CreateAccessibilityInstance()
		{
			return new Accessibility.ControlToolStripButtonAccessibleObject(this);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The drop-down belongs to this button, so it is disposed here and the field
				// cleared.
				dropDown?.Dispose();
				dropDown = null;
			}

			base.Dispose(disposing);
		}
	}

	/// <summary>
	/// Asks for an image of the given size; the handler sets Image.
	/// </summary>
	public class GetImageEventArgs : EventArgs
	{
		public GetImageEventArgs(Size size)
		{
			Size = size;
		}

		public Size Size { get; }

		public Image? Image { get; set; }
	}
}
