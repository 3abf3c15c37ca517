/*
 * Paints an error entry as a custom-drawn control: an icon, a semibold caption cut with an
 * ellipsis, a time string near the right edge, word-wrapped detail text, and a row of auto-sized
 * buttons below. RecomputeLayout works out every rectangle from the current width and scaling,
 * places the buttons and sets the control height. OnPaint only draws from those stored rectangles
 * and a cached bitmap. A button click is raised as OperationButtonClick, with the button's integer
 * Tag as the id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Resources;
using RenriVel.UI.Operations;
using RenriVel.UI.Themes;

namespace RenriVel.UI.Controls.OperationsControls;

public partial class ControlErrorPanel : UserControl
{
  /// <summary>
  /// Unscaled side of the square icon area; it is passed through ScaleUtils.Scale before use.
  /// </summary>
  private const int IMAGE_SIZE = 48;

  private readonly IAccount account;

  private readonly TextFormatFlags flags = TextFormatFlags.NoPrefix | TextFormatFlags.NoPadding;

  /// <summary>
  /// The rectangles and timeWidth below are filled by RecomputeLayout and then read by OnPaint.
  /// </summary>
  private string caption;
  private string detail;
  private string time;
  private int timeWidth;
  private Font boldFont;
  private Rectangle captionRectangle;
  private Rectangle detailRectangle;
  private Rectangle imageRect;
  /// <summary>
  /// Owned bitmap; it is disposed and rebuilt on scaling and disposed with the control.
  /// </summary>
  private Image cachedImage;

  [DefaultValue("")]
  public string Caption
  {
    get => caption;
    set
    {
      // Only a repaint is requested here, so the caption is still clipped to the rectangle
      // measured at the last layout.
      if (caption != value)
      {
        caption = value;
        Invalidate();
      }
    }
  }

  [DefaultValue("")]
  public string Detail
  {
    get => detail;
    set
    {
      if (detail != value)
      {
        detail = value;
        // The wrapped detail height can change, so layout and control height are recomputed.
        RecomputeLayout(true);
        Invalidate();
      }
    }
  }

  [DefaultValue("")]
  public string Time
  {
    get => time;
    set
    {
      // timeWidth is not remeasured here; a new width takes effect on the next RecomputeLayout.
      time = value;
      Invalidate();
    }
  }

  [Browsable(false)]
  [EditorBrowsable(EditorBrowsableState.Never)]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public IReadOnlyList<OperationButton> Buttons
  {
    get
    {
      //read them from buttons
      List<OperationButton> buttons = [];
      // The list is rebuilt on each read, in Controls order, from ControlButtons whose Tag is an
      // int.
      foreach (Control? control in Controls)
      {
        if (control is ControlButton btn && btn.Tag is int tag)
        {
          buttons.Add(new OperationButton(tag, btn.Text));
        }
      }
      return buttons;
    }
    set
    {
      // Old buttons are removed and disposed first; ResumeLayout(true) then runs the layout that
      // positions the new ones.
      SuspendLayout();
      CommonUIUtils.RemoveAndDisposeWhere(Controls,
        control => control is ControlButton);
      foreach (OperationButton btn in value)
      {
        ControlButton button = new ControlButton
        {
          Text = btn.ButtonText,
          Tag = btn.ButtonId,
          AutoSize = true,
        };
        button.Click += Btn_Clicked;
        ThemeSetter.SetThemeForControl(button);
        Controls.Add(button);
      }
      ResumeLayout(true);
    }
  }

  public event EventHandler<OperationClickEventArgs>? OperationButtonClick;

  public ControlErrorPanel(IAccount account, string caption, string text, string time,
    OperationButton[] buttons)
  {
    // Everything is painted in OnPaint; ResizeRedraw matters because text positions depend on
    // Width.
    SetStyle(ControlStyles.DoubleBuffer, true);
    SetStyle(ControlStyles.ResizeRedraw, true);
    SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
    SetStyle(ControlStyles.UserPaint, true);
    InitializeComponent();
    SuspendLayout();
    this.caption = caption;
    this.detail = text;
    this.time = time;
    this.account = account;
    for (int i = 0; i < buttons.Length; ++i)
    {
      ControlButton button = new ControlButton
      {
        Text = buttons[i].ButtonText,
        Tag = buttons[i].ButtonId,
        AutoSize = true,
      };
      button.Click += Btn_Clicked;
      Controls.Add(button);
    }
    boldFont = FontCache.TryCreateSemiboldFont(this.Font);
    ResumeLayout(true);
  }

  protected override void Dispose(bool disposing)
  {
    if (disposing)
    {
      DisposeCachedImage();
      if (components != null)
      {
        components.Dispose();
      }
    }
    base.Dispose(disposing);
  }

  private void Btn_Clicked(object? sender, EventArgs e)
  {
    // The cast expects sender to be one of this panel's buttons, with an int Tag.
    if (OperationButtonClick != null)
      OperationButtonClick(this,
        new OperationClickEventArgs((int)((Control)sender.EnsureNotNull()).Tag.EnsureNotNull()));
  }

  protected override void OnPaint(PaintEventArgs e)
  {
    Rectangle outputImageRect = imageRect;
    if (account != null)
    {
      // With an avatar the drawn area is 1.2 times wider than tall, leaving room for the badge: a
      // 48 px square becomes 57 x 48.
      outputImageRect = new Rectangle(imageRect.Location,
        new Size((int)(1.2 * imageRect.Width), imageRect.Width));
    }

    // force cached image to regenerate on mac
    // otherwise it is drawn with a scale of 2 all times
    // even if it is draw with different scale (1 or 1.5)
    if (cachedImage == null || OperatingSystem.IsMacOS())
    {
      if (account != null)
      {
        // The bitmap is 1.2 times the avatar width, and the avatar fills the left square of it.
        Size imageSize = CommonUIUtils.GetSuitableImageSize(e.Graphics, imageRect.Size);
        Image? original = AccountAvatarCache.GetAccountImage(account, imageSize);
        Image overlay = MultiResImageResources.ErrorRed.GetSuitableImageForSize(e.Graphics,
          ScaleUtils.Scale(this, new Size(16, 16)));
        Size targetSize = new Size((int)(1.2 * imageSize.Width), imageSize.Height);

        cachedImage = new Bitmap(targetSize.Width, targetSize.Height);
        using Graphics g = Graphics.FromImage(cachedImage);
        AvatarPaintUtils.DrawRoundedImageWithCircle(g, original, overlay,
          new Rectangle(Point.Empty, imageSize), BackColor, Color.LightGray,
          new PointF(0.2f, 0f), new PointF(0f, -0.0625f));
      }
      else
      {
        Image resized =
          MultiResImageResources.ErrorRed.GetSuitableImageForSize(e.Graphics, imageRect.Size);
        // Cloned so the cache owns a bitmap it can dispose apart from the shared resource image.
        cachedImage = (Bitmap)resized.Clone();
      }
    }
    e.Graphics.DrawImage(cachedImage, outputImageRect);
    // For example, Width 400, timeWidth 40 and Padding.Right 3 draw the time at x = 354.
    TextRendererEx.DrawText(e.Graphics, time, Font,
      new Point(Width - timeWidth - 2 * Padding.Right, Padding.Top), ForeColor, flags);
    TextRendererEx.DrawText(e.Graphics, caption, boldFont, captionRectangle, ForeColor,
      flags | TextFormatFlags.EndEllipsis);
    TextRendererEx.DrawText(e.Graphics, detail, Font, detailRectangle, ForeColor,
      flags | TextFormatFlags.WordBreak);
    base.OnPaint(e);
  }

  protected override void OnLayout(LayoutEventArgs e)
  {
    base.OnLayout(e);
    RecomputeLayout(true);
  }

  protected override void OnLoad(EventArgs e)
  {
    base.OnLoad(e);
    RecomputeLayout(true);
  }

  protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
  {
    base.ScaleControl(factor, specified);
    // Forces the icon to be rebuilt at the new scale on the next paint.
    DisposeCachedImage();
    RecomputeLayout(true);
  }

  private void DisposeCachedImage()
  {
    if (cachedImage != null)
    {
      cachedImage.Dispose();
      cachedImage = null;
    }
  }

  /// <summary>
  /// At 100% scale with Padding (3,16,3,16) and Width 400: imageRect is (3,16,48,48), startX = 51 +
  /// 16 = 67, textWidth = 400 - 67 - 12 = 321, and with timeWidth 40 the caption may use 321 - 40 -
  /// 16 = 265 px.
  /// </summary>
  private void RecomputeLayout(bool setHeight)
  {
    int imageSize = ScaleUtils.Scale(this, IMAGE_SIZE);
    imageRect = new Rectangle(Padding.Left, Padding.Top, imageSize, imageSize);
    int dist = ScaleUtils.Scale(this, 16);
    int startX = imageRect.Right + dist;
    int textWidth = Width - startX - 4 * Padding.Right;
    timeWidth = TextRenderer.MeasureText(time, Font).Width;
    int captionMaxWidth = textWidth;
    int captionWidth = captionMaxWidth - timeWidth - dist;
    Size captionSize = TextRenderer.MeasureText(caption, boldFont,
      new Size(captionWidth, int.MaxValue), flags | TextFormatFlags.EndEllipsis);
    Size detailSize = TextRenderer.MeasureText(detail, Font,
      new Size(captionMaxWidth, int.MaxValue), flags | TextFormatFlags.WordBreak);
    int detailWidth = detailSize.Width;
    // Keeps the detail rectangle inside the text column even if the measured width is larger.
    if (detailWidth > textWidth)
    {
      detailWidth = textWidth;
    }
    int textHeight = captionSize.Height + detailSize.Height + dist / 2 + 2;
    // Centres the text block beside the icon when it is shorter: textHeight 30 with a 48 px icon
    // gives y = 16 + 9 = 25. A taller block starts at the icon top.
    int yPos = imageRect.Top + Math.Max(0, (imageRect.Height - textHeight) / 2);
    captionRectangle = new Rectangle(startX, yPos, captionSize.Width, captionSize.Height);
    detailRectangle = new Rectangle(startX, captionRectangle.Bottom + 2, detailWidth,
      detailSize.Height);
    if (Controls.Count > 0)
    {
      int x = startX;
      int y = detailRectangle.Bottom + dist;
      int max = 0;
      // The width of UI_base.Authorize is the lower limit for the common button width.
      int maxWidth = TextRenderer
        .MeasureText(UI_base.Authorize, null).Width;
      // Buttons go left to right on a single row, with a gap of dist and no wrapping.
      foreach (Control? control in Controls)
      {
        if (control is ControlButton)
        {
          control.Top = y;
          control.Left = x;
          x += control.Width + dist;
          Size s = TextRenderer.MeasureText(control.Text, control.Font);
          if (s.Width > maxWidth)
            maxWidth = s.Width;
          max = Math.Max(control.Height, max);
        }
      }

      int padding = ScaleUtils.Scale(this, 12);
      // Every button gets the same minimum width, the widest text plus 12 scaled px on each side.
      foreach (Control? control in Controls)
      {
        if (control is ControlButton)
          control.MinimumSize = new Size(maxWidth + padding * 2, control.MinimumSize.Height);
      }

      if (setHeight)
        Height = y + max + Padding.Bottom;
    }
    else if (setHeight)
    {
      // Without child controls the height follows whichever is lower, the icon or the detail text.
      Height = Math.Max(imageRect.Bottom, detailRectangle.Bottom) + Padding.Bottom;
    }
  }

  protected override void OnFontChanged(EventArgs e)
  {
    // Recreated before the base call, so any layout or repaint it triggers uses the new font.
    boldFont = FontCache.TryCreateSemiboldFont(this.Font);
    base.OnFontChanged(e);
  }
}
