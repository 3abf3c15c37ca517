/*
 * An abstract button-like control that places a glyph beside word-wrapped text, sizes itself from
 * that text and paints both. Changes to text, font, handle or scale set a dirty flag and clear the
 * cached glyph size. The next preferred-size query then drops its measurement cache, and each
 * layout rebuilds the text rectangle from the glyph rectangle. Painting, the focus rectangle and
 * glyph invalidation all read that rectangle. Subclasses supply the glyph through
 * GetGlyphSizeInternal and DrawGlyph, and the Space key or a matching mnemonic raises Click.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls.ControlButtons;

public abstract class ControlButtonBase : PreferredSizeControl
{
    /// <summary>
    /// Indicates whether the 'text' portion of the button has to be redrawn
    /// </summary>
    private bool isDirty;
    /// <summary>
    /// Single-line text size measured with no width limit, reused whenever the proposed width is 0
    /// or 1; Size.Empty means it has not been measured since the last dirty reset.
    /// </summary>
    private Size cachedSizeEmptyOfOneLineOfText = Size.Empty;
    /// <summary>
    /// Cached result of GetGlyphSizeInternal; Size.Empty means it is requested again on the next
    /// GetGlyphSize call.
    /// </summary>
    private Size glyphSize;
    /// <summary>
    /// Text bounds computed by refreshRects; drawing, the focus rectangle and the glyph's vertical
    /// position are all derived from it.
    /// </summary>
    private Rectangle textRect;
    /// <summary>
    /// Maps each proposed size to its measured text size, so repeated layout queries skip
    /// TextRenderer; cleared whenever isDirty is set.
    /// </summary>
    private readonly Dictionary<Size, Size> preferredSizeHash = new(3);
    private LeftRightAlignment glyphAlignment;


    public ControlButtonBase()
        : base()
    {
        AutoSize = true;

        SetStyle(ControlStyles.Selectable, true);
        SetStyle(ControlStyles.UserMouse, true);
        // Text is centered in the client area, so any resize must repaint everything.
        SetStyle(ControlStyles.ResizeRedraw, true);
        SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
    }


    [Browsable(true)]
    [DefaultValue(false)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    public bool AutoEllipsis
    {
        get;
        set;
    }

    [DefaultValue(false)]
    public bool DrawSystemGlyph
    {
        get;
        set;
    }

    [DefaultValue(true)]
    public override bool AutoSize
    {
        get
        {
            return base.AutoSize;
        }
        set
        {
            base.AutoSize = value;

            // Only turning AutoSize on clears AutoEllipsis; turning it off leaves AutoEllipsis as
            // it was.
            if (value)
            {
                AutoEllipsis = false;
            }
        }
    }

    protected override Size DefaultSize
    {
        get
        {
            return new Size(75, 23);
        }
    }

    [DefaultValue(false)]
    public virtual bool Checked
    {
        get;
        set;
    }

    protected bool IsMouseOver
    {
        get;
        private set;
    }

    public event EventHandler CheckedChanged;

    protected virtual void OnCheckedChanged(EventArgs e)
    {
        CheckedChanged?.Invoke(this, e);
    }

    protected override Padding DefaultMargin { get => CommonUIConstants.DefaultControlMargin; }

    protected override Padding DefaultPadding { get => new Padding(1 * 1); }

    [DefaultValue(LeftRightAlignment.Left)]
    public LeftRightAlignment GlyphAlignment
    {
        get { return glyphAlignment; }
        set
        {
            if (this.glyphAlignment != value)
            {
                this.glyphAlignment = value;

                // Moving the glyph to the other side moves textRect, so layout must run before the
                // repaint.
                PerformLayout();
                Invalidate();
            }
        }
    }

    protected override void OnTextChanged(EventArgs e)
    {
        isDirty = true;
        glyphSize = Size.Empty;
        base.OnTextChanged(e);
        // Relayout so textRect matches the new text; the font handler only marks caches dirty.
        PerformLayout();
    }

    protected override void OnFontChanged(EventArgs e)
    {
        isDirty = true;
        glyphSize = Size.Empty;
        base.OnFontChanged(e);
    }

    protected override void OnHandleCreated(EventArgs e)
    {
        glyphSize = Size.Empty;
        base.OnHandleCreated(e);
        isDirty = true;
        PerformLayout();

        // At a DPI other than 96, the base preferred size is reset so it is measured again at the
        // actual scale.
        if (this.GetDeviceDpi() != 96)
        {
            ResetPreferredSize();
        }
    }

    protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
    {
        isDirty = true;
        glyphSize = Size.Empty;

        base.ScaleControl(factor, specified);

        // Bounds have changed during base scaling, so the text and glyph rectangles are rebuilt
        // afterwards.
        refreshRects();
    }

    protected override Size GetPreferredSizeInternal(Size proposedSize)
    {
        // With ellipsis on, the control accepts whatever size it is offered and trims the text
        // when painting.
        if (AutoEllipsis)
        {
            return proposedSize;
        }

        Size glyphSize = GetGlyphSize();

        // reset our stuff if we need to
        Size sizeOfText = Size.Empty;

        if (isDirty)
        {
            cachedSizeEmptyOfOneLineOfText = Size.Empty;
            preferredSizeHash.Clear();
            isDirty = false;
        }

        if (preferredSizeHash.ContainsKey(proposedSize))
        {
            sizeOfText = preferredSizeHash[proposedSize];
        }
        else
        {
            // A width of 0 or 1 is treated as no width limit, so the text is measured as one
            // unwrapped line.
            if (proposedSize.Width == 1 || proposedSize.Width == 0)
            {
                // Get constant size for one line of text.
                if (cachedSizeEmptyOfOneLineOfText.IsEmpty)
                {
                    cachedSizeEmptyOfOneLineOfText =
                        TextRenderer.MeasureText(Text, Font, Size.Empty, TextFormatFlags.Default);
                }

                sizeOfText = cachedSizeEmptyOfOneLineOfText;
            }
            else
            {
                // Width left for wrapped text; e.g. proposed width 200, padding 1 on each side and
                // a 13-wide glyph give 200 - (2 + 13) = 185.
                Size constrainingSize = proposedSize -
                    new Size(Padding.Horizontal + glyphSize.Width, 0);

                // get the size of the string
                sizeOfText =
                    TextRenderer.MeasureText(Text, Font, constrainingSize, TextFormatFlags.WordBreak);
            }

            preferredSizeHash[proposedSize] = sizeOfText;
        }

        // E.g. text 60x15, glyph 13x13 and padding 1 give (2 + 60 + 13, 2 + max(13, 15)) = (75,
        // 17).
        return new Size(
            Padding.Horizontal + sizeOfText.Width + glyphSize.Width,
            Padding.Vertical + Math.Max(glyphSize.Height, sizeOfText.Height));
    }

    protected override void OnGotFocus(EventArgs e)
    {
        base.OnGotFocus(e);

        Invalidate();
    }

    protected override void OnLostFocus(EventArgs e)
    {
        base.OnLostFocus(e);

        Invalidate();
    }

    protected override void OnMouseEnter(EventArgs e)
    {
        base.OnMouseEnter(e);

        IsMouseOver = true;

        // Only the glyph area is repainted on hover, so subclasses can draw a hover state there
        // without redrawing the text.
        InvalidateGlyph();
    }

    protected override void OnMouseLeave(EventArgs e)
    {
        base.OnMouseLeave(e);

        IsMouseOver = false;

        InvalidateGlyph();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);

        DrawDefault(e);
    }

    protected virtual void DrawDefault(PaintEventArgs e)
    {
        TextFormatFlags MyTextFormatFlags = TextFormatFlags.WordBreak |
                                            TextFormatFlags.VerticalCenter;

        if (!ShowKeyboardCues)
        {
            MyTextFormatFlags |= TextFormatFlags.HidePrefix;
        }

        // Ellipsis only applies at a fixed size; an auto-sized control is always large enough for
        // its text.
        if (!AutoSize && AutoEllipsis)
        {
            MyTextFormatFlags |= TextFormatFlags.EndEllipsis;
        }

        // should we render our text?
        if (e.ClipRectangle.IntersectsWith(textRect))
        {
            TextRenderer.DrawText(e.Graphics,
                Text,
                Font,
                textRect,
                Enabled ? ForeColor : SystemColors.GrayText,
                MyTextFormatFlags);
        }

        DrawGlyph(e);

        if (Focused && ShowFocusCues)
        {
            // With no text, the focus rectangle surrounds the whole client area instead of an
            // empty text rectangle.
            if (Text.IsNullOrEmpty())
            {
                CommonPaintUtils.DrawThemedFocusRectangle(e.Graphics,
                    this,
                    ClientRectangle);
            }
            else
            {
                CommonPaintUtils.DrawThemedFocusRectangle(e.Graphics,
                    this,
                    textRect);
            }
        }
    }

    protected virtual Size GetGlyphSizeInternal()
    {
        return Size.Empty;
    }

    protected Size GetGlyphSize()
    {
        // Nothing is cached before the handle exists; a subclass returning Size.Empty causes a new
        // request on every call.
        if (glyphSize == Size.Empty && IsHandleCreated)
        {
            glyphSize = GetGlyphSizeInternal();
        }

        return glyphSize;
    }

    protected virtual void InvalidateGlyph()
    {
        Invalidate(GetGlyphRect());
    }

    protected virtual Rectangle GetGlyphRect()
    {
        Size mySize = GetGlyphSize();

        // The glyph is centered on the first text line: e.g. Font.Height 15 and glyph height 13
        // put it (15 - 13) / 2 = 1 pixel below textRect.Top.
        if (glyphAlignment == LeftRightAlignment.Left)
        {
            return new Rectangle(
                Padding.Left,
                (Font.Height - mySize.Height) / 2 + this.textRect.Top,
                mySize.Width,
                mySize.Height);
        }

        // A right-aligned glyph sits flush against the right padding.
        return new Rectangle(
            Width - Padding.Right - mySize.Width,
            (Font.Height - mySize.Height) / 2 + this.textRect.Top,
            mySize.Width,
            mySize.Height);
    }

    protected override void OnLayout(LayoutEventArgs levent)
    {
        base.OnLayout(levent);

        refreshRects();
    }

    private void refreshRects()
    {
        // Only the glyph's width and right edge are used here, and neither depends on textRect, so
        // reading it before textRect is rebuilt works.
        Rectangle glyphRect = GetGlyphRect();
        Rectangle layoutRect = new(
           Padding.Left,
           Padding.Top,
           Width - Padding.Horizontal,
           Height - Padding.Vertical);

        Size constSize = layoutRect.Size;
        constSize.Width -= glyphRect.Width;

        // Empty text still reserves one font-height line, so textRect.Top, and the glyph position
        // derived from it, stay meaningful.
        Size textSize = Text.IsNullOrEmpty()
            ? new(0, Font.Height)
            : TextRenderer.MeasureText(
                Text,
                Font,
                constSize,
                TextFormatFlags.WordBreak);

        // build up our text rect
        if (glyphAlignment == LeftRightAlignment.Left)
        {
            // Text starts at the glyph's right edge and is centered vertically: e.g. layout height
            // 21 and text height 15 give Top = 1 + (21 - 15) / 2 = 4.
            textRect = new Rectangle(
                glyphRect.Right,
                Padding.Top + (layoutRect.Height - textSize.Height) / 2,
                textSize.Width,
                textSize.Height);
        }
        else
        {
            textRect = new Rectangle(
                Padding.Left,
                Padding.Top + (layoutRect.Height - textSize.Height) / 2,
                textSize.Width,
                textSize.Height);
        }
    }

    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
        // do we need to 'press' the button?
        if (keyData == Keys.Space)
        {
            // Space raises Click and still goes on to base processing, whose result is returned.
            OnClick(EventArgs.Empty);
        }

        return base.ProcessCmdKey(ref msg, keyData);
    }

    protected override bool ProcessMnemonic(char charCode)
    {
        // A matching mnemonic focuses the control, clicks it and returns true, so no other control
        // handles the key.
        if (CanSelect && IsMnemonic(charCode, Text))
        {
            Focus();
            OnClick(EventArgs.Empty);
            return true;
        }

        return base.ProcessMnemonic(charCode);
    }

    /// <summary>
    /// Called by DrawDefault after the text; the base draws nothing, and subclasses paint the glyph
    /// here.
    /// </summary>
    protected virtual void DrawGlyph(PaintEventArgs e)
    {
    }
}
