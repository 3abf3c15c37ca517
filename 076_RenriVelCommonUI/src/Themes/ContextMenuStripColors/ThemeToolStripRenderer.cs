/*
 * Paints themed context-menu and drop-down items from a MenuColors set, overriding the
 * professional renderer's separator, arrow, text, check, image, item-background and image-margin
 * painting. The public constructor converts the colors into a ProfessionalColorTable for the base
 * renderer and keeps the MenuColors in a field that the overrides read for colors and invert
 * flags. Item state picks the colors: disabled first, then pressed and selected, then selected,
 * then the normal value. Images come from ImageResources at a size scaled for the menu's source
 * control, and are tinted or inverted when the flags and the item allow it.
 */
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Drawing2D;
using RenriVel.Common.UI.Controls;

namespace RenriVel.Common.UI.Themes.ContextMenuStripColors;

public class ThemeToolStripRenderer : ToolStripProfessionalRenderer
{
    #region Render overrides

    /// <summary>
    /// Horizontal separators, when colors are set, get a one-pixel line at a third of the item
    /// height, inset 5 pixels from each side; items 10 pixels wide or less draw nothing. Vertical
    /// separators, or a renderer without colors, use the base painting.
    /// </summary>
    protected override void OnRenderSeparator(ToolStripSeparatorRenderEventArgs ev)
    {
        if (!ev.Vertical && this.colors != null)
        {
            if (ev.Item.Bounds.Width > 10)
            {
                using (Pen pen = new(this.colors.SeparatorColor))
                {
                    int y = ev.Item.Bounds.Height / 3;
                    ev.Graphics.DrawLine(pen, 5, y, ev.Item.Width - 5, y);
                }
            }
        }
        else
        {
            base.OnRenderSeparator(ev);
        }
    }

    protected override void OnRenderArrow(ToolStripArrowRenderEventArgs ev)
    {
        // Only right-pointing arrows, the submenu expand arrows, are drawn here; every other
        // direction is left to the base renderer.
        if (ev.Direction != ArrowDirection.Right)
        {
            base.OnRenderArrow(ev);
            return;
        }
        // Walks up OwnerItem links to the top-level item, so its parent strip is the root menu
        // whose SourceControl gives the scale for the arrow.
        ToolStripItem mainItem = ev.Item.EnsureNotNull();
        while (mainItem.OwnerItem != null)
        {
            mainItem = mainItem.OwnerItem;
        }
        ToolStrip? parentToolStrip = mainItem.GetCurrentParent().EnsureNotNull();
        Control? sourceControl = null;
        if (parentToolStrip is ContextMenuStripEx contextMenuStripEx)
        {
            sourceControl = contextMenuStripEx.SourceControl;
        }
        else if (parentToolStrip is ContextMenuStrip contextMenuStrip)
        {
            sourceControl = contextMenuStrip.SourceControl;
        }
        // The 16x16 arrow is scaled for the source control; a null control is still passed when
        // the root strip is not a context menu.
        Size arrowSize = ScaleUtils.Scale(sourceControl, new Size(16, 16));
        Image arrowImage;
        // A null item counts as disabled. Pressed-and-selected is tested before selected, so a
        // pressed item uses the pressed invert flag.
        if (ev.Item?.Enabled ?? false)
        {
            bool invert = false;
            if (ev.Item.Pressed && ev.Item.Selected)
            {
                invert = this.colors.MenuItemPressedInvertExpandArrow;
            }
            else if (ev.Item.Selected)
            {
                invert = this.colors.MenuItemSelectedInvertExpandArrow;
            }
            else
            {
                invert = this.colors.MenuItemInvertExpandArrow;
            }
            arrowImage = invert
                ? ImageResources.ArrowRightWhite.GetSuitableImageForSizeWithScale(ev.Graphics, arrowSize, false)
                : ImageResources.ArrowRight.GetSuitableImageForSizeWithScale(ev.Graphics, arrowSize, false);
        }
        else
        {
            // Disabled arrows use a tinted copy of the normal arrow when expand arrows are
            // inverted; otherwise they use the gray arrow image.
            arrowImage = this.colors.MenuItemInvertExpandArrow
                ? CommonPaintUtils.MakeTintedImage(ImageResources.ArrowRight.GetSuitableImageForSizeWithScale(ev.Graphics, arrowSize, false).EnsureNotNull(), Color.FromArgb(180, 180, 180))
                : ImageResources.ArrowRightGray.GetSuitableImageForSizeWithScale(ev.Graphics, arrowSize, false);
        }
        Rectangle arrowRect = ev.ArrowRectangle;
        // Centers the scaled arrow in the arrow rectangle. For example, height 20 with a 16-pixel
        // arrow moves Y down by 2, and width 10 with a 16-pixel arrow moves X left by 3.
        arrowRect.Y = arrowRect.Top + (arrowRect.Height - arrowSize.Height) / 2;
        arrowRect.X = arrowRect.X - (arrowSize.Width - ev.ArrowRectangle.Width) / 2;
        // Drop-down buttons shift the arrow 4 pixels left and other items shift it 2.
        if (ev.Item is ToolStripDropDownButton)
        {
            arrowRect.X -= 4;
        }
        else
        {
            arrowRect.X -= 2;
        }
        arrowRect.Size = arrowSize;
        ev.Graphics.DrawImage(arrowImage, arrowRect);
        // Writes the final rectangle back into the event args, so it matches the area the arrow
        // was drawn in.
        ev.ArrowRectangle = arrowRect;
    }

    protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs ev)
    {
        Rectangle textRect = ev.TextRectangle;
        // Centers the text vertically in the item, whatever Y the base layout gave.
        textRect.Y = (ev.Item.Height - ev.TextRectangle.Height) / 2;
        Color textColor = this.getTextColor(ev.Item);
        // Only vertical text with a non-empty rectangle goes to the base renderer. Horizontal
        // text, or an empty rectangle, is drawn here in the state color.
        if (ev.TextDirection != ToolStripTextDirection.Horizontal && textRect.Width > 0 && textRect.Height > 0)
        {
            base.OnRenderItemText(ev);
            return;
        }
        TextRendererEx.DrawText(ev.Graphics, ev.Text, ev.TextFont, textRect, textColor, ev.TextFormat);
    }

    protected override void OnRenderItemCheck(ToolStripItemImageRenderEventArgs ev)
    {
        // Extended items that have an image or an image list get no check mark; OnRenderItemImage
        // marks their checked state through the image invert and the optional checked background.
        if (ev.Item is ToolStripMenuItemEx itemEx && (itemEx.HasImageList || itemEx.Image != null))
        {
            return;
        }
        Rectangle checkImageRect = ev.ImageRectangle;
        if (ev.Image != null)
        {
            if (ev.ImageRectangle.Size != ev.Image.Size)
            {
                // Grows the check area toward the image size, limited by the item height. For
                // example, a 20x20 image in a 16x16 rectangle on a 22-pixel item gives min(4, 4) =
                // 4, so the rectangle grows by 4 and moves up and left by 2.
                int additionalSize = Math.Min(ev.Image.Width - ev.ImageRectangle.Width, Math.Min(ev.Image.Height, ev.Item.Height) - ev.ImageRectangle.Height);
                checkImageRect = new Rectangle(checkImageRect.X - (additionalSize / 2), checkImageRect.Y - (additionalSize / 2),
                    ev.ImageRectangle.Width + additionalSize, ev.ImageRectangle.Height + additionalSize);
            }
        }
        // The glyph fills two thirds of the check area, for example 16x16 inside 24x24, and is
        // centered in it.
        Size checkAreaSize = new(checkImageRect.Width * 2 / 3, checkImageRect.Height * 2 / 3);
        bool invert = false;
        // Disabled items always use the normal expand-arrow invert flag, whatever their pressed or
        // selected state.
        if (ev.Item.Pressed && ev.Item.Selected && ev.Item.Enabled)
        {
            invert = this.colors.MenuItemPressedInvertExpandArrow;
        }
        else if (ev.Item.Selected && ev.Item.Enabled)
        {
            invert = this.colors.MenuItemSelectedInvertExpandArrow;
        }
        else
        {
            invert = this.colors.MenuItemInvertExpandArrow;
        }
        Rectangle checkRect = new(
            checkImageRect.Left + ((checkImageRect.Width - checkAreaSize.Width) / 2),
            checkImageRect.Top + ((checkImageRect.Height - checkAreaSize.Height) / 2),
            checkAreaSize.Width, checkAreaSize.Height);
        if (ev.Item is ToolStripMenuItem { CheckState: CheckState.Indeterminate })
        {
            Image indetImage = ImageResources.Indeterminate.GetSuitableImageForSize(ev.Graphics, checkAreaSize, invert);
            // An empty rectangle draws nothing for both the indeterminate glyph and the tick.
            if (checkRect == Rectangle.Empty)
            {
                return;
            }
            ev.Graphics.DrawImage(indetImage, checkRect);
        }
        else
        {
            Image checkMarkImage = ImageResources.Tick.GetSuitableImageForSize(ev.Graphics, checkAreaSize, invert);
            if (checkRect != Rectangle.Empty)
            {
                ev.Graphics.DrawImage(checkMarkImage, checkRect);
            }
        }
    }

    protected override void OnRenderItemImage(ToolStripItemImageRenderEventArgs ev)
    {
        if (ev.Item is ToolStripMenuItemEx item)
        {
            Image? img = ev.Image;
            if (item.HasImageList)
            {
                // For items with an image list, a variant that fits the image rectangle replaces
                // the event's image; when none is found, nothing is drawn.
                img = item.ImageList?.GetSuitableImageForSize(ev.Graphics, ev.ImageRectangle.Size, false);
            }
            if (img != null)
            {
                bool invert = false;
                if (ev.Item.Enabled)
                {
                    if (ev.Item.Pressed && ev.Item.Selected)
                    {
                        invert = this.colors.MenuItemPressedInvertImage;
                    }
                    else if (ev.Item.Selected)
                    {
                        invert = this.colors.MenuItemSelectedInvertImage;
                    }
                    else
                    {
                        invert = this.colors.MenuItemInvertImage;
                    }
                }
                else
                {
                    invert = this.colors.MenuItemInvertImage;
                }
                if (item.Checked)
                {
                    // A checked item takes the checked invert flag, overriding the state-based
                    // choice above.
                    invert = this.colors.MenuItemCheckedInvertImage;
                    if (item.ShowBackgroundForCheckedItem)
                    {
                        Rectangle imageRect = ev.ImageRectangle;
                        // Grows the image rectangle on every side by half the gap to the item
                        // height, rounded up. For example, a 16-pixel image on a 24-pixel item
                        // grows by 4, so the checked background spans the full item height.
                        imageRect.Inflate((int)Math.Ceiling((ev.Item.Height - imageRect.Height) / 2f), (int)Math.Ceiling((ev.Item.Height - imageRect.Height) / 2f));
                        using (SolidBrush checkedBackgroundBrush = new (this.colors.MenuItemCheckedBackColor))
                        {
                            ev.Graphics.FillRectangle(checkedBackgroundBrush, imageRect);
                        }
                        // The border is drawn only for a selected item whose border color differs
                        // from its selected fill. It has top and bottom edges, plus a left edge
                        // only when the image starts at X 0.
                        if (ev.Item.Selected && this.ColorTable.MenuItemBorder != this.ColorTable.MenuItemSelected)
                        {
                            if (HasRoundedCorners(ev.ToolStrip, out _))
                            {
                                imageRect.Y += this.dropDownMenuItemPaintPaddingRounded.Top;
                                imageRect.Height -= this.dropDownMenuItemPaintPaddingRounded.Top + this.dropDownMenuItemPaintPaddingRounded.Bottom;
                            }
                            using Pen borderPen = new(this.ColorTable.MenuItemBorder);
                            ev.Graphics.DrawLine(borderPen, imageRect.Right, imageRect.Top, imageRect.Left, imageRect.Top);
                            ev.Graphics.DrawLine(borderPen, imageRect.Right, imageRect.Bottom - 1, imageRect.Left, imageRect.Bottom - 1);
                            if (ev.ImageRectangle.X == 0)
                            {
                                ev.Graphics.DrawLine(borderPen, imageRect.Left, imageRect.Top, imageRect.Left, imageRect.Bottom - 1);
                            }
                        }
                    }
                }
                // Disabled items that allow inversion are tinted with the disabled text color.
                // Disabled items that don't allow it skip the invert branch too, since it also
                // needs AllowImageInvert, and are drawn as they are.
                if (item.AllowImageInvert && !ev.Item.Enabled)
                {
                    using Image stippledImage = CommonPaintUtils.MakeTintedImage(img, this.colors.MenuItemDisabledTextColor);
                    ev.Graphics.DrawImage(stippledImage, ev.ImageRectangle);
                }
                else if (invert && item.AllowImageInvert)
                {
                    using Image invertedImage = CommonPaintUtils.MakeInvertedImage(img);
                    ev.Graphics.DrawImage(invertedImage, ev.ImageRectangle);
                }
                else
                {
                    ev.Graphics.DrawImage(img, ev.ImageRectangle);
                }
            }
        }
        else
        {
            base.OnRenderItemImage(ev);
        }
    }

    protected override void OnRenderMenuItemBackground(ToolStripItemRenderEventArgs ev)
    {
        // Without an owning strip, nothing is painted, not even the base background.
        if (ev.ToolStrip == null)
        {
            return;
        }
        // Starts from the item's size at (0,0), in the item's own coordinates, then removes the
        // paint padding.
        RectangleF menuItemItemRect = new(Point.Empty, ev.Item.Size);
        if (HasRoundedCorners(ev.ToolStrip, out bool small))
        {
            Padding padding = this.dropDownMenuItemPaintPaddingRounded;
            menuItemItemRect = deflateRect(menuItemItemRect, padding);
            int borderRadius = ScaleUtils.Scale(ev.ToolStrip, small ? 3 : 6);
            // Saves the smoothing mode so anti-aliasing is switched off again for later painting
            // on the same Graphics.
            SmoothingMode smoothingMode = ev.Graphics.SmoothingMode;
            ev.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            RectangleF menuItemItemRect2 = menuItemItemRect;
            // Offsets the fill by half a pixel, while the outline below keeps the unshifted
            // rectangle.
            menuItemItemRect2.Y -= 0.5f;
            menuItemItemRect2.X -= 0.5f;
            using (SolidBrush itemBackgroundBrush = new(this.getItemBackground(ev.Item)))
            {
                ExtendedGraphics.FillRoundRectangle(ev.Graphics, itemBackgroundBrush, menuItemItemRect2, borderRadius);
            }
            if (ev.Item.Selected)
            {
                using Pen itemHighlightPen = new(this.colors.MenuItemBorder);
                ExtendedGraphics.DrawRoundRectangle(ev.Graphics, itemHighlightPen, menuItemItemRect.X, menuItemItemRect.Y, menuItemItemRect.Width - 1, menuItemItemRect.Height - 1, borderRadius);
            }
            ev.Graphics.SmoothingMode = smoothingMode;
            return;
        }
        // With padding (2,0,1,0), a 200-pixel-wide item is filled from X 2 with width 197.
        menuItemItemRect = deflateRect(menuItemItemRect, this.dropDownMenuItemPaintPadding);
        using (SolidBrush itemBackgroundBrush = new (this.getItemBackground(ev.Item)))
        {
            ev.Graphics.FillRectangle(itemBackgroundBrush, menuItemItemRect);
        }
        if (ev.Item.Selected)
        {
            using Pen itemHighlightPen = new(this.colors.MenuItemBorder);
            // Subtracts 1 from width and height because DrawRectangle's outline covers one pixel
            // past each of them.
            ev.Graphics.DrawRectangle(itemHighlightPen, menuItemItemRect.X, menuItemItemRect.Y, menuItemItemRect.Width - 1, menuItemItemRect.Height - 1);
        }
    }

    /// <summary>
    /// Reports no rounded corners and sets small to false for every strip, so callers take their
    /// square-corner paths.
    /// </summary>
    private static bool HasRoundedCorners([NotNullWhen(true)] ToolStrip? toolStrip, out bool small)
    {
        small = default;
        return false;
    }

    protected override void OnRenderImageMargin(ToolStripRenderEventArgs ev)
    {
        // Each search text box on the strip gets a search icon drawn in the image margin, to the
        // left of the box. The base margin painting then runs after all the icons.
        foreach (ToolStripSearchTextBox searchToolStripItem in from ToolStripItem item in ev.ToolStrip.Items
            where item is ToolStripSearchTextBox
            select (ToolStripSearchTextBox)item)
        {
            ToolStrip? toolStrip = searchToolStripItem.GetCurrentParent();
            Control? sourceControl = null;
            // Climbs from nested drop-down menus through OwnerItem.Owner until a context menu
            // gives a source control. It stops at any other strip type, leaving the control null.
            while (sourceControl == null && toolStrip != null)
            {
                if (toolStrip is ContextMenuStripEx contextMenuStripEx)
                {
                    sourceControl = contextMenuStripEx.SourceControl;
                    break;
                }
                if (toolStrip is ContextMenuStrip contextMenuStrip)
                {
                    sourceControl = contextMenuStrip.SourceControl;
                    break;
                }
                if (toolStrip is ToolStripDropDownMenu toolStripDropDownMenu)
                {
                    toolStrip = toolStripDropDownMenu.OwnerItem?.Owner;
                }
                else
                {
                    break;
                }
            }

            Size contRect = searchToolStripItem.ContentRectangle.Size;
            int scaledBaseIconSize = ScaleUtils.Scale(sourceControl, 16);
            contRect = new(Math.Min(contRect.Width, contRect.Height), Math.Min(contRect.Height, contRect.Height));
            // Rounds the icon size down to a multiple of the scaled base size, with the base as
            // the minimum. For example, base 16 and width 40 give floor(2.5) * 16 = 32, while
            // width 10 gives 16.
            int size = Math.Max(scaledBaseIconSize, (int)(Math.Floor(contRect.Width / (float)scaledBaseIconSize) * scaledBaseIconSize));
            // Recolors the icon's black to gray (179,179,179).
            Image searchIcon = ImageResources.SearchSmall.GetSuitableImageForSizeRecolored(null,
                new Size(size, size), Color.Black, Color.FromArgb(179, 179, 179));
            Size imageSize = searchIcon.Size;
            // Centers the icon horizontally between the strip's left edge and the text box, and
            // vertically on the box. For example, Bounds.X 30 and a 16-pixel icon give X 7.
            Rectangle rect = new((searchToolStripItem.Bounds.X - imageSize.Width) / 2,
                searchToolStripItem.Bounds.Top + ((searchToolStripItem.Bounds.Height - imageSize.Height) / 2),
                imageSize.Width, imageSize.Height);
            if (sourceControl != null)
            {
                rect.X += ScaleUtils.Scale(sourceControl, 2);
            }
            ev.Graphics.DrawImage(searchIcon, rect);
        }
        base.OnRenderImageMargin(ev);
    }

    #endregion Render overrides

    /// <summary>
    /// Insets for item backgrounds on square and rounded menus: left, top, right, bottom.
    /// </summary>
    private readonly Padding dropDownMenuItemPaintPadding = new(2, 0, 1, 0);
    private readonly Padding dropDownMenuItemPaintPaddingRounded = new(2, 0, 2, 0);

    #region constructors

    /// <summary>
    /// Both private constructors turn off the base renderer's rounded edges; only the public
    /// MenuColors constructor can be called from outside.
    /// </summary>
    private ThemeToolStripRenderer()
    {
        base.RoundedEdges = false;
    }

    private ThemeToolStripRenderer(ProfessionalColorTable table) : base(table)
    {
        base.RoundedEdges = false;
    }

    private readonly MenuColors? colors;

    /// <summary>
    /// Builds the base color table first through constructor chaining, then stores the colors that
    /// the overrides read.
    /// </summary>
    public ThemeToolStripRenderer(MenuColors colors) : this(ConvertMenuColorsToProfessionalColorTable(colors))
    {
        this.colors = colors;
    }

    /// <summary>
    /// Copies only the colors the base renderer still uses: borders, pressed and selected fills,
    /// drop-down background and separator.
    /// </summary>
    private static ProfessionalColorTable ConvertMenuColorsToProfessionalColorTable(MenuColors colors)
    {
        // Adding rest of the properties to ChangeableColorTable can be helpful, but just copying all values wouldn't help, because the behavior is
        // different than professional renderer
        ChangeableColorTable table = new()
        {
            MenuBorder = colors.MenuBorder,
            MenuItemBorder = colors.MenuItemBorder
        };
        // All three gradient stops get one color, so the base renderer fills pressed items with a
        // flat color; selected items do the same below.
        table.MenuItemPressedGradientBegin = table.MenuItemPressedGradientEnd = table.MenuItemPressedGradientMiddle = colors.MenuItemPressedBackColor;
        table.MenuItemSelectedGradientBegin = table.MenuItemSelectedGradientEnd = table.MenuItemSelected = colors.MenuItemSelectedBackColor;
        table.ToolStripDropDownBackground = colors.MenuBackColor;
        table.SeparatorDark = colors.SeparatorColor;
        return table;
    }

    #endregion constructors

    #region private methods

    /// <summary>
    /// Disabled items always get the menu background. Enabled items get the pressed color only when
    /// they are also selected, then the selected color, otherwise the menu background.
    /// </summary>
    private Color getItemBackground(ToolStripItem item)
    {
        Color itemBackColor = this.colors.MenuBackColor;
        if (item.Enabled)
        {
            if (item.Pressed && item.Selected)
            {
                itemBackColor = this.colors.MenuItemPressedBackColor;
            }
            else if (item.Selected)
            {
                itemBackColor = this.colors.MenuItemSelectedBackColor;
            }
        }
        return itemBackColor;
    }

    /// <summary>
    /// Disabled text color takes precedence over every other state; enabled items follow the same
    /// pressed, selected, normal order as the background.
    /// </summary>
    private Color getTextColor(ToolStripItem item)
    {
        Color itemTextColor;
        if (item.Enabled)
        {
            itemTextColor = this.colors.MenuItemTextColor;
            if (item.Pressed && item.Selected)
            {
                itemTextColor = this.colors.MenuItemPressedTextColor;
            }
            else if (item.Selected)
            {
                itemTextColor = this.colors.MenuItemSelectedTextColor;
            }
        }
        else
        {
            itemTextColor = this.colors.MenuItemDisabledTextColor;
        }
        return itemTextColor;
    }

    /// <summary>
    /// Horizontal and Vertical are the summed left+right and top+bottom paddings, so the rectangle
    /// shrinks from both sides.
    /// </summary>
    private static RectangleF deflateRect(RectangleF rect, Padding padding)
    {
        rect.X += padding.Left;
        rect.Y += padding.Top;
        rect.Width -= padding.Horizontal;
        rect.Height -= padding.Vertical;
        return rect;
    }

    #endregion private methods
}
