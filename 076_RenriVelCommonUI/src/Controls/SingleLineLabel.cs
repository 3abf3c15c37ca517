/*
 * Draws a label's text on a single line and reports a size computed from one unwrapped text
 * measurement. OnPaint and GetPreferredSize both build TextRenderer flags, either through
 * CreateTextFormatFlags or through Label's own builder. The measured width is cached in a field
 * that text and font changes reset. The row height follows the font height kept in fontHeight.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;

namespace RenriVel.Common.UI.Controls;

public class SingleLineLabel : Label
{

    /// <summary>
    /// Font.Height captured at construction and after each font change; GetPreferredSize uses it as
    /// the row height.
    /// </summary>
    private int fontHeight;

    /// <summary>
    /// Measured text width, at least MinimumSize.Width and without padding; -1 means it has not
    /// been measured yet.
    /// </summary>
    private int cachedPreferredSize = -1;

    public SingleLineLabel() : base()
    {
        fontHeight = Font.Height;
    }

    /// <summary>
    /// When set, both flag builds in this class add TextFormatFlags.NoPadding, trimming the
    /// renderer's own side margins.
    /// </summary>
    [DefaultValue(false)]
    public bool NoPadding { get; set; }

    protected override void OnPaint(PaintEventArgs e)
    {
        var rect = ClientRectangle;
        rect.Inflate(new Size(-Padding.Left, -Padding.Right));

        // Calls the base Label's non-public flag builder by reflection, so painting starts from
        // the flags Label itself would draw with. Mono's Label has no such builder: there the
        // label's own flags are used, aligned as TextAlign says.
        var labelFlags = typeof(Label).GetMethod("CreateTextFormatFlags", BindingFlags.Instance | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
        var flags = labelFlags != null
            ? (TextFormatFlags)labelFlags.Invoke(this, Array.Empty<object>()).EnsureNotNull()
            : CreateTextFormatFlags(AutoEllipsis, UseMnemonic) | TextFormatFlags.VerticalCenter
              | (TextAlign is ContentAlignment.TopRight or ContentAlignment.MiddleRight or ContentAlignment.BottomRight ? TextFormatFlags.Right
                 : TextAlign is ContentAlignment.TopCenter or ContentAlignment.MiddleCenter or ContentAlignment.BottomCenter ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Left);

        // Remove word wrap and text box control flags
        flags &= ~(TextFormatFlags.WordBreak | TextFormatFlags.TextBoxControl);

        if (NoPadding)
        {
            flags |= TextFormatFlags.NoPadding;
        }

        TextRenderer.DrawText(e.Graphics, Text, Font, rect, ForeColor, flags);
    }

    protected override void OnTextChanged(EventArgs e)
    {
        cachedPreferredSize = -1;
        
        base.OnTextChanged(e);
    }

    protected override void OnFontChanged(EventArgs e)
    {
        cachedPreferredSize = -1;

        base.OnFontChanged(e);

        // Read after the base handler so the new font's height is stored for later size queries.
        fontHeight = Font.Height;
    }

    internal TextFormatFlags CreateTextFormatFlags(bool showEllipsis, bool useMnemonic)
    {
        TextFormatFlags flags = TextFormatFlags.TextBoxControl;

        if (showEllipsis)
        {
            flags |= TextFormatFlags.EndEllipsis;
        }

        if (RightToLeft == RightToLeft.Yes)
        {
            flags |= TextFormatFlags.RightToLeft;
        }

        // NoPrefix draws an ampersand literally; HidePrefix still treats it as a mnemonic but
        // hides the underline when keyboard cues are off.
        if (!useMnemonic)
        {
            flags |= TextFormatFlags.NoPrefix;
        }
        else if (!ShowKeyboardCues)
        {
            flags |= TextFormatFlags.HidePrefix;
        }

        if (NoPadding)
        {
            flags |= TextFormatFlags.NoPadding;
        }

        return flags;
    }

    public override Size GetPreferredSize(Size proposedSize)
    {
        // proposedSize is ignored: the text is measured once against unlimited bounds, so it never
        // wraps. Example: width 40, MinimumSize.Width 60, Padding 2 on each side and Font.Height
        // 15 give 64 by 20.
        if (cachedPreferredSize >= 0)
        {
            return new Size(cachedPreferredSize + Padding.Horizontal, fontHeight + 1 + Padding.Vertical);
        }
        else
        {
            int width = TextRenderer.MeasureText(
                                                Text,
                                                Font,
                                                new Size(int.MaxValue, int.MaxValue),
                                                CreateTextFormatFlags(AutoEllipsis, UseMnemonic)
                    ).Width;

            cachedPreferredSize = Math.Max(MinimumSize.Width, width);


            return new Size(cachedPreferredSize + Padding.Horizontal, fontHeight + 1 + Padding.Vertical);
        }
    }

}
