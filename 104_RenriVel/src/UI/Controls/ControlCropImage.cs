/*
 * Lets the user drag an image under a fixed display area and cut out the visible part.
 * GetScaledImageSize scales the image so it just covers the display, and Zoom moves that scale
 * toward one source pixel per display pixel. imageOffset holds the pan position in display pixels,
 * clamped by RecalcImageOffset to the scaled image's overflow. OnPaint draws the covered region
 * faded with an avatar over it, and GetCroppedImage maps the same region back to source pixels.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using RenriVel.Common.UI;

namespace RenriVel.UI.Controls;

public class ControlCropImage : Control
{
    private Image? originalImage;
    private Point originalMousePoint;
    /// <summary>
    /// Percentage from 0 to 100 that moves the scale from covering the display toward 1:1.
    /// </summary>
    private int zoom;
    /// <summary>
    /// Pan offset in display pixels, clamped by RecalcImageOffset between zero and minus the scaled
    /// image's overflow.
    /// </summary>
    private Size imageOffset = Size.Empty;

    [DefaultValue(true)]
    public bool ShowBorder { get; set; } = true;

    public ControlCropImage()
    {
        SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        SetStyle(ControlStyles.UserPaint, true);
        SetStyle(ControlStyles.ResizeRedraw, true);
        SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
    }

    [DefaultValue(0)]
    public int Zoom
    {
        get => zoom;
        set
        {
            // A new zoom changes the scaled size, so the offset is re-clamped; dropping from 50 to
            // 0 can pull an offset of -80 back to -33 when the overflow shrinks to 33.
            if (zoom != value)
            {
                zoom = value;
                RecalcImageOffset(Size.Empty);
                Invalidate();
            }
        }
    }

    [SuppressMessage("Style", "IDE0305:Simplify collection initialization", Justification = "<Pending>")]
    public override Rectangle DisplayRectangle
    {
        get
        {
            // With a border the usable area is inset by one pixel per side, leaving room for the
            // frame drawn at the end of OnPaint.
            if (ShowBorder == false) return base.DisplayRectangle;

            Rectangle r = base.DisplayRectangle;
            r.Inflate(-1, -1);
            return r;
        }
    }

    public bool CanZoom
    {
        get
        {
            // Zoom only has an effect when the ratio is above 1, so the image must exceed the
            // display in both dimensions; with no image this reports true.
            if (originalImage == null) return true;
            return originalImage.Width > DisplayRectangle.Width && originalImage.Height > DisplayRectangle.Height;
        }
    }

    public void LoadImage(Image image)
    {
        // The offset returns to the top-left corner; Zoom keeps its value.
        originalImage = image;
        imageOffset = Size.Empty;
        Invalidate();
    }

    [SuppressMessage("Style", "IDE0305:Simplify collection initialization", Justification = "<Pending>")]
    [SuppressMessage("Style", "IDE0302:Simplify collection initialization", Justification = "<Pending>")]
    public Image? GetCroppedImage()
    {
        if (originalImage == null) return null;

        Rectangle displayRect = DisplayRectangle;
        Size imageSize = originalImage.Size;

        Size displaySize = GetScaledImageSize(imageSize, displayRect.Size, out float ratio);
        // With no pan and a scaled size equal to the display, the original instance itself is
        // returned, not a copy.
        if (imageOffset == Size.Empty && displaySize == displayRect.Size) return originalImage;

        // Display coordinates times ratio give source pixels. With ratio 3, offset (-20, 0) and a
        // 100x100 display, the source rectangle is (60, 0, 300, 300) and the bitmap is 300x300.
        Rectangle thumbnailRect = new Rectangle(
            new Point((int)(-imageOffset.Width * ratio), (int)(-imageOffset.Height * ratio)),
            new Size((int)(displayRect.Width * ratio), (int)(displayRect.Height * ratio)));

        Bitmap thumbnail = new Bitmap((int)(displayRect.Width * ratio), (int)(displayRect.Height * ratio));
        using (Graphics gfx = Graphics.FromImage(thumbnail))
        {
            gfx.DrawImage(originalImage, new Rectangle(Point.Empty, thumbnail.Size), thumbnailRect,
                GraphicsUnit.Pixel);
        }

        return thumbnail;
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        if (originalImage == null) return;

        Rectangle displayRect = DisplayRectangle;
        Size imageSize = originalImage.Size;

        GetScaledImageSize(imageSize, displayRect.Size, out float ratio);

        Rectangle thumbnailRect = new Rectangle(
            new Point((int)(-imageOffset.Width * ratio), (int)(-imageOffset.Height * ratio)),
            new Size((int)(displayRect.Width * ratio), (int)(displayRect.Height * ratio)));

        // half-transparent original image on the background
        using ImageAttributes transparentImage = new ImageAttributes();
        ColorMatrix transparentMatrix = new ColorMatrix();
        // Matrix33 scales alpha, so the background copy is drawn at 40 percent opacity.
        transparentMatrix.Matrix33 = 0.4f;
        transparentImage.SetColorMatrix(transparentMatrix);

        e.Graphics.DrawImage(originalImage, new Rectangle(displayRect.Location, displayRect.Size),
            thumbnailRect.X, thumbnailRect.Y,
            thumbnailRect.Width, thumbnailRect.Height,
            GraphicsUnit.Pixel, transparentImage);

        AvatarPaintUtils.DrawAvatar(e.Graphics, originalImage, displayRect, thumbnailRect);

        // The circle is shifted half a pixel and shrunk by 2 so its 2-pixel outline in BackColor
        // stays within the display rectangle.
        RectangleF circleRect = new RectangleF(displayRect.Location, displayRect.Size);
        circleRect.X += 0.5f;
        circleRect.Y += 0.5f;
        circleRect.Width -= 2;
        circleRect.Height -= 2;

        using (Pen ellipsePen = new Pen(BackColor))
        {
            SmoothingMode mode = e.Graphics.SmoothingMode;
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            ellipsePen.Width = 2;
            e.Graphics.DrawEllipse(ellipsePen, circleRect);
            e.Graphics.SmoothingMode = mode;
        }

        if (ShowBorder)
        {
            CommonPaintUtils.DrawControlRectangle(e.Graphics, displayRect, null);
        }
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        base.OnMouseDown(e);
        originalMousePoint = e.Location;
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);

        if (e.Button == MouseButtons.Left && originalImage != null)
        {
            Size mouseDiff = new Size(e.Location.X - originalMousePoint.X, e.Location.Y - originalMousePoint.Y);
            // The anchor moves with each event, so each move adds only the distance since the last
            // one; dragging right raises the offset toward zero and moves the image right.
            originalMousePoint = e.Location;

            RecalcImageOffset(mouseDiff);
        }
    }

    [SuppressMessage("Style", "IDE0059:Unnecessary assignment of a value", Justification = "<Pending>")]
    private void RecalcImageOffset(Size mouseDiff)
    {
        if (originalImage == null) return;

        Size imageSize = originalImage.Size;
        // displaySize here is the overflow, the scaled size minus the display size, and it bounds
        // the offset.
        Size displaySize = GetScaledImageSize(imageSize, DisplayRectangle.Size, out float ratio) - DisplayRectangle.Size;

        Size oldOffset = imageOffset;
        imageOffset = new Size(
            Math.Max(Math.Min(imageOffset.Width + mouseDiff.Width, 0), -displaySize.Width),
            Math.Max(Math.Min(imageOffset.Height + mouseDiff.Height, 0), -displaySize.Height));

        if (oldOffset != imageOffset)
        {
            Invalidate();
        }
    }

    private Size GetScaledImageSize(Size imageSize, Size maxSize, out float ratio)
    {
        // Ratios are source pixels per display pixel, and the smaller one just covers the display.
        // A zero-width or zero-height display gives ratio 0 and Size.Empty.
        float widthRatio = maxSize.Width == 0 ? 0 : (float)imageSize.Width / maxSize.Width;
        float heightRatio = maxSize.Height == 0 ? 0 : (float)imageSize.Height / maxSize.Height;

        ratio = Math.Min(widthRatio, heightRatio);
        if (ratio == 0) return Size.Empty;

        // Ratio shrinks toward 1 by zoom percent of the gap. For 400x300 into 100x100, ratio 3
        // gives 133x100 at zoom 0, and ratio 2 (200x150) at zoom 50. A negative zoom changes
        // nothing.
        if (ratio > 1)
        {
            float delta = (ratio - 1) * zoom / 100;
            ratio = ratio - Math.Max(0, delta);
        }

        int width = (int)Math.Round(imageSize.Width / ratio);
        int height = (int)Math.Round(imageSize.Height / ratio);
        return new Size(width, height);
    }
}
