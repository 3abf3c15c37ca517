/*
 * A header button that draws a centred profile glyph over its parent's own background and opens a
 * profile drop-down when clicked. A rounded, translucent black or white overlay appears while the
 * control is hovered, pressed or its menu is open. ProfilesMenuBuilder rebuilds the menu on each
 * click and again when it opens, while UpdateProfiles rebuilds it only if it has been filled
 * before. The mouseDown flag is shared by the mouse handlers, ShowProfilesMenu and the menu's
 * Closed handler, so every path clears the pressed look.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Themes;
using RenriVel.Resources.UI;
using RenriVel.Utils;
using System.Windows.Forms;

namespace RenriVel.UI.Controls.Profiles;

public class ProfilesHeaderPicker : Control
{
    /// <summary>
    /// Alpha values out of 255 for the overlay; the pressed value is higher, so pressing shows a
    /// stronger tint than hovering.
    /// </summary>
    private const int HoverOverlayAlpha = 14;
    private const int PressedOverlayAlpha = 24;
    private const int CornerRadius = 5;

    private readonly ContextMenuStripEx menuStripProfiles = new();
    private bool mouseDown;
    private int glyphSize = 16;

    public ProfilesHeaderPicker()
    {
        SetStyle(ControlStyles.Selectable, false);
        SetStyle(ControlStyles.UserMouse, true);
        SetStyle(ControlStyles.ResizeRedraw, true);
        SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        SetStyle(ControlStyles.SupportsTransparentBackColor, true);

        AutoSize = true;
        BackColor = Color.Transparent;
        // This runs before Padding is set on the next line, so the initial size uses the padding
        // in effect at this moment, not the 4-pixel padding.
        Size = GetPreferredSize(Size.Empty);
        Padding = new Padding(4);
        AccessibleRole = AccessibleRole.PushButton;
        AccessibleName = global::RenriVel.Resources.UI.Forms.ManageProfiles;

        menuStripProfiles.Opening += MenuStripProfiles_Opening;
        menuStripProfiles.Closed += MenuStripProfiles_Closed;

        // Sets the initial visibility; the menu is still empty, so it is not filled here.
        UpdateProfiles();
    }

    [DefaultValue(16)]
    public int GlyphSize
    {
        get => glyphSize;
        set
        {
            if (glyphSize == value)
            {
                return;
            }

            glyphSize = value;
            Invalidate();
        }
    }

    /// <summary>
    /// The result is the scaled glyph plus the padding on both sides: if Scale turns 16 into 24 and
    /// Padding is 4, the size is 32x32.
    /// </summary>
    public override Size GetPreferredSize(Size proposedSize)
    {
        return ScaleUtils.Scale(this, new Size(GlyphSize, GlyphSize))
               + new Size(Padding.Horizontal, Padding.Vertical);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            menuStripProfiles.Opening -= MenuStripProfiles_Opening;
            menuStripProfiles.Closed -= MenuStripProfiles_Closed;
            menuStripProfiles.Dispose();
        }

        base.Dispose(disposing);
    }

    protected override void OnClick(EventArgs e)
    {
        base.OnClick(e);
        ShowProfilesMenu();
    }

    protected override void OnMouseEnter(EventArgs e)
    {
        base.OnMouseEnter(e);
        Invalidate();
    }

    protected override void OnMouseLeave(EventArgs e)
    {
        base.OnMouseLeave(e);
        mouseDown = false;
        Invalidate();
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        base.OnMouseDown(e);
        if (e.Button == MouseButtons.Left)
        {
            mouseDown = true;
            Invalidate();
        }
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
        base.OnMouseUp(e);
        mouseDown = false;
        Invalidate();
    }

    /// <summary>
    /// Losing capture can skip MouseUp, so the pressed flag is reset here as well.
    /// </summary>
    protected override void OnMouseCaptureChanged(EventArgs e)
    {
        base.OnMouseCaptureChanged(e);
        mouseDown = false;
        Invalidate();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);

        IColorTheme theme = ThemeManager.Instance.GetActiveTheme(this);
        // An open menu counts as pressed, so the overlay stays while the drop-down is shown; hover
        // comes from the live cursor position rather than from stored state.
        bool pressed = menuStripProfiles.Visible || mouseDown;
        bool hover = ClientRectangle.Contains(PointToClient(Cursor.Position));

        if (pressed || hover)
        {
            Color neutralOverlayColor = GetNeutralOverlayColor(pressed, theme);
            // The overlay is inset by one pixel on each side so the rounded edge is not clipped by
            // the control bounds.
            Rectangle overlayRectangle = CommonUIUtils.Inset(ClientRectangle, 1, 1);
            int radius = ScaleUtils.Scale(this, CornerRadius);

            using var brush = new SolidBrush(neutralOverlayColor);
            ExtendedGraphics.FillRoundRectangle(e.Graphics, brush, overlayRectangle, radius);
        }

        Size size = ScaleUtils.Scale(this, new Size(GlyphSize, GlyphSize));
        // Integer centring, for example a client width of 32 and a glyph of 24 gives x = 4.
        var imageRectangle = new Rectangle(
            (ClientSize.Width - size.Width) / 2,
            (ClientSize.Height - size.Height) / 2,
            size.Width,
            size.Height);

        System.Drawing.Image? image = MultiResImageResources.DistributionList.GetSuitableImageForSize(
            e.Graphics,
            size,
            theme.IsDarkTheme);

        if (image != null)
        {
            e.Graphics.DrawImage(image, imageRectangle);
        }
    }

    protected override void OnPaintBackground(PaintEventArgs pevent)
    {
        // Only a transparent control with a parent fakes transparency. The translate maps parent
        // coordinates onto this control, so the parent paints its background and content beneath
        // it; the state is restored in finally so the transform does not leak into OnPaint.
        if (BackColor != Color.Transparent || Parent == null)
        {
            base.OnPaintBackground(pevent);
            return;
        }

        GraphicsState state = pevent.Graphics.Save();
        try
        {
            pevent.Graphics.TranslateTransform(-Left, -Top);
            using var pe = new PaintEventArgs(
                pevent.Graphics,
                new Rectangle(Location, Size));

            InvokePaintBackground(Parent, pe);
            InvokePaint(Parent, pe);
        }
        finally
        {
            pevent.Graphics.Restore(state);
        }
    }

    private Color GetNeutralOverlayColor(bool selected, IColorTheme theme)
    {
        int alpha = selected ? PressedOverlayAlpha : HoverOverlayAlpha;

        // Prefer the parent's actual native background color (header active/inactive).
        // Fall back to theme only if parent color is missing/transparent.
        Color reference = Parent?.BackColor ?? theme.FormHeaderActive;
        if (reference.A == 0)
        {
            reference = theme.FormHeaderActive.A > 0
                ? theme.FormHeaderActive
                : theme.FormBackground; // last-resort fallback
        }

        // Dark references get a white tint and light ones a black tint, so the overlay always
        // shifts the colour toward the opposite end.
        Color neutral = reference.IsDarkColor() ? Color.White : Color.Black;
        return Color.FromArgb(alpha, neutral);
    }

    private void ShowProfilesMenu()
    {
        // The menu takes the mouse and MouseUp may never arrive, so the pressed state and capture
        // are cleared first.
        mouseDown = false;
        Capture = false;

        PopulateProfileMenuItems();
        // Anchored at the bottom-right corner and opening BelowLeft, so the menu's right edge
        // lines up with the control's right edge.
        menuStripProfiles.Show(
            this,
            new Point(Width, Height),
            ToolStripDropDownDirection.BelowLeft);

        Invalidate();
    }

    private void PopulateProfileMenuItems()
    {
        ProfilesMenuBuilder.Populate(menuStripProfiles.Items, this);
    }

    /// <summary>
    /// The menu is filled again on Opening so its entries match the current profiles, whatever way
    /// it was shown.
    /// </summary>
    private void MenuStripProfiles_Opening(object? sender, CancelEventArgs e)
    {
        PopulateProfileMenuItems();
    }

    private void MenuStripProfiles_Closed(object? sender, ToolStripDropDownClosedEventArgs e)
    {
        mouseDown = false;
        Invalidate();
    }

    public void UpdateProfiles()
    {
        UpdateVisibility();
        Invalidate();

        // An empty menu has never been shown, so it is left for the next click to fill.
        if (menuStripProfiles.Items.Count > 0)
        {
            PopulateProfileMenuItems();
        }
    }

    public void UpdateVisibility()
    {
        Visible = ProfileManager.Instance.Profiles.Count > 1;
        // Asks the parent to lay out and repaint so that siblings reflow when this control appears
        // or disappears.
        Parent?.PerformLayout();
        Parent?.Invalidate();
    }
}
