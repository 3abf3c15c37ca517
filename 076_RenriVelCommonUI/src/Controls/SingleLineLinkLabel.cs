using System;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls;

/// <summary>
/// A <see cref="LinkLabelEx"/> that keeps its text on one line: its preferred size is the text's
/// width on a single line and one line's height.
/// </summary>
public class SingleLineLinkLabel : LinkLabelEx
{
    public override Size GetPreferredSize(Size proposedSize)
    {
        TextFormatFlags flags = TextFormatFlags.SingleLine;
        if (!UseMnemonic)
        {
            flags |= TextFormatFlags.NoPrefix;
        }

        Size text = TextRenderer.MeasureText(Text, Font, new Size(int.MaxValue, int.MaxValue), flags);
        return new Size(
            Math.Max(MinimumSize.Width, text.Width + Padding.Horizontal),
            Math.Max(MinimumSize.Height, Font.Height + 1 + Padding.Vertical));
    }
}
