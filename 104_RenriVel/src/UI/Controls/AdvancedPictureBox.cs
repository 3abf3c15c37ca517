/*
 * Draws one image inside the control's padded area, scaled to the size
 * PaintUtils.GetScaledImageSize returns and placed by ImageAlign, and can resize the control to
 * fit that image. Property setters call PerformLayout, whose OnLayout override computes imageRect
 * from paddingRect, and OnPaint then draws into imageRect. paddingRect is refreshed on every
 * resize and padding change, so layout always reads the current client area. When auto-sizing,
 * setSize changes Width and Height, which raises OnResize again, and settingSize stops that from
 * re-entering setSize.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.UI.Controls;

/// <summary>
/// Represents a picture box that can be sized automatically by its image.
/// </summary>
public class AdvancedPictureBox : Control {
	private ContentAlignment imageAlign = ContentAlignment.TopLeft;
	private bool autoSize;
	private Image? image;
	private Rectangle imageRect;
	private Rectangle paddingRect;
	/// <summary>
	/// True only while OnResize is running setSize, so the resize events that setSize's own Width
	/// and Height assignments raise do not call it again.
	/// </summary>
	private bool settingSize;

	/// <summary>
	/// Constructs a new advanced picture box instance.
	/// </summary>
	public AdvancedPictureBox() {
		SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
		// Repaints the whole control on resize, since a new size can move the aligned image.
		SetStyle(ControlStyles.ResizeRedraw, true);
		SetStyle(ControlStyles.UserPaint, true);
	}

	/// <summary>
	/// Gets or sets a value indicating whether the box will automatically resize
	/// itself to the image contained within it.
	/// </summary>
	public bool AutoSizing {
		get { return autoSize; }
		set {
			autoSize = value;
			// Layout runs before resizing; the resize itself then lays out again with the
			// refreshed padding rectangle.
			PerformLayout();
			setSize();
		}
	}

	/// <summary>
	/// Gets or sets the image that is displayed by this control.
	/// </summary>
	public Image? Image {
		get { return image; }
		set {
			image = value;
			PerformLayout();
			setSize();
			Invalidate();
		}
	}

	/// <summary>
	/// Gets or sets the image alignment.
	/// </summary>
	public ContentAlignment ImageAlign {
		get { return imageAlign; }
		set {
			imageAlign = value;
			PerformLayout();
			Invalidate();
		}
	}

	/// <inheritdoc/>
	protected override void OnPaint(PaintEventArgs e) {
		base.OnPaint(e);
		// imageRect stays empty when there is no image, so nothing is drawn.
		if (image == null || imageRect == Rectangle.Empty) {
			return;
		}

		e.Graphics.DrawImage(image, imageRect);
	}

	/// <inheritdoc/>
	protected override void OnResize(EventArgs e) {
		// paddingRect must be refreshed before base.OnResize, because the layout that follows a
		// resize reads it.
		getPaddingRect();
		if (autoSize && !settingSize) {
			settingSize = true;
			setSize();
			settingSize = false;
		}

		base.OnResize(e);
	}

	/// <inheritdoc/>
	protected override void OnPaddingChanged(EventArgs e) {
		getPaddingRect();
		base.OnPaddingChanged(e);
	}

	/// <inheritdoc/>
	protected override void OnLayout(LayoutEventArgs levent) {
		base.OnLayout(levent);
		if (image == null) {
			imageRect = Rectangle.Empty;
			return;
		}
		Size scaled = PaintUtils.GetScaledImageSize(image.Size, paddingRect.Size);
		// An auto-sized control is shrunk to the image, so alignment is ignored and the image sits
		// at the padding origin.
		if (autoSize) {
			imageRect = new Rectangle(
				paddingRect.Location,
				scaled
			);
			return;
		}
		Point location = Point.Empty;
#pragma warning disable IDE0072 // "Add missing cases" - no, for the love of mankind, these are not flags.
		// Centered axes split the leftover space with integer division, e.g. MiddleCenter with
		// paddingRect (5,5,100,50) and an 80x40 image gives location (15,10).
		switch (imageAlign) {
			case ContentAlignment.BottomCenter:
				location = new Point(
					paddingRect.Left + ((paddingRect.Width - scaled.Width) / 2),
					paddingRect.Bottom - scaled.Height
				);
				break;
			case ContentAlignment.BottomLeft:
				location = new Point(
					paddingRect.Left,
					paddingRect.Bottom - scaled.Height
				);
				break;
			case ContentAlignment.BottomRight:
				location = new Point(
					paddingRect.Right - scaled.Width,
					paddingRect.Bottom - scaled.Height
				);
				break;
			case ContentAlignment.MiddleCenter:
				location = new Point(
					paddingRect.Left + ((paddingRect.Width - scaled.Width) / 2),
					paddingRect.Top + (paddingRect.Height - scaled.Height) / 2
				);
				break;
			case ContentAlignment.MiddleLeft:
				location = new Point(
					paddingRect.Left,
					paddingRect.Top + (paddingRect.Height - scaled.Height) / 2
				);
				break;
			case ContentAlignment.MiddleRight:
				location = new Point(
					paddingRect.Right - scaled.Width,
					paddingRect.Top + (paddingRect.Height - scaled.Height) / 2
				);
				break;
			case ContentAlignment.TopCenter:
				location = new Point(
					paddingRect.Left + (paddingRect.Width - scaled.Width) / 2,
					paddingRect.Top
				);
				break;
			case ContentAlignment.TopLeft:
				location = paddingRect.Location;
				break;
			case ContentAlignment.TopRight:
				location = new Point(
					paddingRect.Right - scaled.Width,
					paddingRect.Top
				);
				break;
		}
#pragma warning restore IDE0072
		imageRect = new Rectangle(
			location,
			scaled
		);
	}

	private void getPaddingRect() {
		// Client size minus padding, e.g. 120x60 with padding 10 on every side gives
		// (10,10,100,40).
		paddingRect = new Rectangle(
			Padding.Left,
			Padding.Top,
			Width - Padding.Left - Padding.Right,
			Height - Padding.Top - Padding.Bottom
		);
	}

	private void setSize() {
		if (image == null) {
			return;
		}
		// A MaximumSize dimension of 0 means no limit on that axis, so the current size is used as
		// the bound there.
		Size imgSize = PaintUtils.GetScaledImageSize(
			image.Size,
			new Size(
				MaximumSize.Width == 0 ? Width : MaximumSize.Width,
				MaximumSize.Height == 0 ? Height : MaximumSize.Height
			)
		);
		// The control becomes the scaled image plus padding on each axis.
		Width = Padding.Left + Padding.Right + imgSize.Width;
		Height = Padding.Top + Padding.Bottom + imgSize.Height;
	}
}
