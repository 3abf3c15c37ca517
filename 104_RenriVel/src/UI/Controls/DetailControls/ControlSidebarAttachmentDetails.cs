/*
 * Shows an attachment's details in a sidebar: a bold name line, a size line, a preview area and a
 * column of action buttons, all taken from the attachment detail balloon it extends. SetValue
 * reads the name and size and triggers layout. OnLayout stacks the text rows, preview rectangle
 * and button panel from top to bottom, and OnPaint draws the text rows. GetPreferredSize adds up
 * the same pieces, so the sidebar can size the control to match the layout.
 */
using System.Diagnostics.CodeAnalysis;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Resources.UI;
using RenriVel.Utils;

namespace RenriVel.UI.Controls.DetailControls;

public class ControlSidebarAttachmentDetails : ControlBalloonAttachmentDetail
{
    /// <summary>
    /// Unscaled sizes; only the preview width is scaled, in GetPreferredSize.
    /// </summary>
    public override Size NormalFormSize { get => new(185, 255); }
    public override Size MaxPreviewSize { get => new(165, 160); }

    private Font boldFont;
    private List<string> textToDraw = new List<string>();
    private TextFormatFlags format = TextFormatFlags.NoPadding | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.VerticalCenter;
    private Rectangle textRect;
    /// <summary>
    /// The size line is painted whenever this is not negative.
    /// </summary>
    private long fileSize;

    public ControlSidebarAttachmentDetails()
    {
        createFont();
    }

    protected override void OnFontChanged(EventArgs e)
    {
        base.OnFontChanged(e);
        createFont();
    }

    [MemberNotNull(nameof(boldFont))]
    private void createFont()
    {
        // A semibold font at 1.1 times the system menu font size, scaled for DPI; it is rebuilt
        // when Font changes.
        boldFont = ScaleUtils.ScaleFont(this, FontCache.TryCreateSemiboldFont(Font.Name, (SystemFonts.MenuFont.SizeInPoints * 1.1f)));
    }

    public override void SetValue(object value)
    {
        base.SetValue(value);

        textToDraw.Clear();
        if (mailAttachment != null)
        {
            // The display name comes first, then the file name, and an empty string if both are
            // missing, so the row is always present.
            textToDraw.Add(!string.IsNullOrEmpty(mailAttachment.DisplayName) ? mailAttachment.DisplayName : (mailAttachment.FileName ?? string.Empty));
            fileSize = mailAttachment.Size;
        }

        PerformLayout();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);

        var rect = textRect;
        bool first = true;
        // The first row uses the bold font; each later row moves down by one row height.
        foreach (var text in textToDraw)
        {
            Font font = (first ? boldFont : Font);
            first = false;
            e.Graphics.DrawText(text, font, rect, ForeColor, format);
            rect.Y += rect.Height;
        }

        if (fileSize >= 0)
        {
            var str = string.Format(RenriVel.Resources.UI.Forms.AttachmentHistoryAttachmentSize, BaseTextHelpers.SizeToString(fileSize));
            e.Graphics.DrawText(str, Font, rect, ForeColor, format);
        }
    }

    protected override void OnLayout(LayoutEventArgs levent)
    {
        base.OnLayout(levent);

        // Each text row is 1.2 times the bold font height and spans the padded width.
        if (boldFont is not null)
        {
            textRect = new Rectangle(
                new Point(
                    Padding.Left,
                    Padding.Top
                ),
                new Size(
                    Width - Padding.Left - Padding.Right,
                    (int)(1.2 * boldFont.Height)
                )
            );
        }

        if (mailAttachment is not null)
        {
            // The preview begins one full row below textRect's bottom, which leaves room for the
            // size line, and is square at the padded width.
            imageRect = new Rectangle(
                new Point(
                    Padding.Left,
                    textRect.Bottom + textRect.Height + 5
                ),
                new Size(
                    Width - Padding.Horizontal,
                    Width - Padding.Horizontal
                )
            );
        }
        else
        {
            // Without an attachment, a 1×1 spot 38 scaled pixels below the top padding holds the
            // waiting indicator.
            imageRect = new Rectangle(
                Padding.Left,
                Padding.Top + ScaleUtils.Scale(this, 38),
                1,
                1
            );
        }
        controlWaiting.Bounds = imageRect;

        if (flowLayoutPanelButtons is not null)
        {
            // Open always counts; copy cloud link and quick look add one each when shown. The
            // panel height is that count times one button's height plus its margins.
            var visibleButtonCount = 1;
            if (toolStripLookButtonCopyCloudLink.Visibility == ToolStripItemVisibility.Show)
            {
                visibleButtonCount++;
            }
            if (toolStripButtonQuickLook.Visibility == ToolStripItemVisibility.Show)
            {
                visibleButtonCount++;
            }

            flowLayoutPanelButtons.Size = new Size(
                Width - Padding.Left - Padding.Right,
                (toolStripLookButtonOpen.Height + toolStripLookButtonOpen.Margin.Vertical) * visibleButtonCount
            );

            flowLayoutPanelButtons.Location = new Point(
                Padding.Left,
                imageRect.Bottom + flowLayoutPanelButtons.Margin.Top
            );
        }
    }

    public override Size GetPreferredSize(Size proposedSize)
    {
        var height = 0;
        var width = ScaleUtils.Scale(this, MaxPreviewSize.Width);

        if (boldFont is not null)
        {
            // Two text rows, for the name and the size.
            height += 2 * (int)(1.2 * boldFont.Height);
        }

        // Attachment preview size
        if (mailAttachment is not null)
        {
            // A square preview plus the 5 px gap, matching OnLayout.
            height += 5 + width;
        }

        // Buttons
        if (flowLayoutPanelButtons is not null)
        {
            var visibleButtonCount = 1;
            if (toolStripLookButtonCopyCloudLink.Visibility == ToolStripItemVisibility.Show)
            {
                visibleButtonCount++;
            }
            if (toolStripButtonQuickLook.Visibility == ToolStripItemVisibility.Show)
            {
                visibleButtonCount++;
            }

            height +=
                flowLayoutPanelButtons.Margin.Top +
                (toolStripLookButtonOpen.Height + toolStripLookButtonOpen.Margin.Vertical) * visibleButtonCount;
        }

        // Padding is added on both axes, around the scaled preview width.
        return new Size(
            width + Padding.Horizontal,
            height + Padding.Vertical
        );
    }
}
