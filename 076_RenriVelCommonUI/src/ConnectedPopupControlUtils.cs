using System;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlTreeView;
using RenriVel.Common.UI.Themes;

namespace RenriVel.Common.UI
{
    /// <summary>
    /// Geometry of a popup joined to the control it opens from (the popup's edge facing the control
    /// continues the control's outline).
    /// </summary>
    public static class ConnectedPopupControlUtils
    {
        /// <summary>
        /// The rounded corners of a popup of <paramref name="popupSize"/> joined to a source control at
        /// <paramref name="sourceBounds"/> (popup coordinates): the corners away from the source are
        /// rounded; a corner on the edge facing the source is rounded only where it stands out past the
        /// source by more than <paramref name="cornerRadius"/>.
        /// </summary>
        public static RoundedCornerSides GetConnectedPopupRoundedCornerSides(Size popupSize, Rectangle sourceBounds, bool popupAbove, int cornerRadius)
        {
            RoundedCornerSides facingLeft = popupAbove ? RoundedCornerSides.BottomLeft : RoundedCornerSides.TopLeft;
            RoundedCornerSides facingRight = popupAbove ? RoundedCornerSides.BottomRight : RoundedCornerSides.TopRight;
            RoundedCornerSides sides = popupAbove ? RoundedCornerSides.Top : RoundedCornerSides.Bottom;
            if (sourceBounds.Left > cornerRadius)
            {
                sides |= facingLeft;
            }
            if (sourceBounds.Right < popupSize.Width - cornerRadius)
            {
                sides |= facingRight;
            }
            return sides;
        }

        /// <summary>
        /// The border color of a popup joined to <paramref name="source"/>: the source's focused or
        /// unfocused border color as it asks, or the theme's popup border for other controls.
        /// </summary>
        public static Color GetConnectedPopupBorderColor(Control source)
        {
            if (source is IControlWithConnectedPopup connected)
            {
                return connected.UseFocusedPopupBorderColor ? connected.FocusedBorderColor : connected.UnfocusedBorderColor;
            }
            return ThemeManager.Instance.GetActiveTheme(source).PopupFormBorder;
        }

        /// <summary>
        /// The color of the line between a joined popup and its source control.
        /// </summary>
        public static Color GetConnectedPopupSeparatorColor(Control source)
        {
            return ThemeManager.Instance.GetActiveTheme(source).DarkLine;
        }

        /// <summary>
        /// The client area of <paramref name="source"/> in the coordinates of a popup at
        /// <paramref name="popupScreenBounds"/>.
        /// </summary>
        public static Rectangle GetConnectedSourceBounds(Control source, Rectangle popupScreenBounds)
        {
            Rectangle sourceScreenBounds = source.RectangleToScreen(source.ClientRectangle);
            return new Rectangle(
                sourceScreenBounds.Left - popupScreenBounds.Left,
                sourceScreenBounds.Top - popupScreenBounds.Top,
                sourceScreenBounds.Width,
                sourceScreenBounds.Height);
        }

        /// <summary>
        /// Cuts the source bounds (popup coordinates) to the popup's width; empty when the source
        /// does not overlap the popup horizontally.
        /// </summary>
        public static Rectangle NormalizeConnectedSourceBounds(Rectangle sourceBounds, Size popupSize)
        {
            if (sourceBounds.IsEmpty)
            {
                return Rectangle.Empty;
            }
            int left = Math.Max(0, sourceBounds.Left);
            int right = Math.Min(popupSize.Width, sourceBounds.Right);
            return right > left ? new Rectangle(left, sourceBounds.Top, right - left, sourceBounds.Height) : Rectangle.Empty;
        }

        /// <summary>
        /// Gives a tree view in a popup joined to <paramref name="source"/> the joined border and separator.
        /// </summary>
        public static void ConfigureConnectedTreeView(ConnectedPopupTreeView treeView, Control source, bool popupAbove, Rectangle sourceBounds)
        {
            treeView.ConfigureConnectedPopup(
                GetConnectedPopupBorderColor(source),
                GetConnectedPopupSeparatorColor(source),
                popupAbove,
                NormalizeConnectedSourceBounds(sourceBounds, treeView.ClientSize));
        }

        /// <summary>
        /// Draws a joined popup's border and, on the edge facing the source, the line that spans the source's width
        /// (the whole width when its bounds are unknown), inset one pixel from each end. A transparent colour draws nothing.
        /// </summary>
        public static void DrawConnectedPopupFrame(Graphics graphics, Rectangle client, Color borderColor, Color separatorColor, bool popupAbove, Rectangle sourceBounds)
        {
            if (borderColor.A == 0)
            {
                return;
            }

            using (Pen pen = new Pen(borderColor))
            {
                graphics.DrawRectangle(pen, client.Left, client.Top, client.Width - 1, client.Height - 1);
            }

            if (separatorColor.A == 0)
            {
                return;
            }

            Rectangle line = sourceBounds.IsEmpty ? client : sourceBounds;
            int y = popupAbove ? client.Bottom - 1 : client.Top;
            using (Pen pen = new Pen(separatorColor))
            {
                graphics.DrawLine(pen, line.Left + 1, y, line.Right - 2, y);
            }
        }

        /// <summary>
        /// Gives a popup tree view its default look again (no joined border).
        /// </summary>
        public static void ConfigureDefaultTreeView(ControlTreeView treeView)
        {
            if (treeView is ConnectedPopupTreeView connectedTreeView)
            {
                connectedTreeView.ConfigureDefaultPopup();
            }
        }

        /// <summary>
        /// Gives a data grid in a popup joined to <paramref name="source"/> the joined border and separator.
        /// </summary>
        public static void ConfigureConnectedDataGrid(ConnectedPopupDataGrid dataGrid, Control source, bool popupAbove, Rectangle sourceBounds)
        {
            dataGrid.ConfigureConnectedPopup(
                GetConnectedPopupBorderColor(source),
                GetConnectedPopupSeparatorColor(source),
                popupAbove,
                NormalizeConnectedSourceBounds(sourceBounds, dataGrid.ClientSize));
        }

        /// <summary>
        /// Gives a popup data grid its default look again (no joined border).
        /// </summary>
        public static void ConfigureDefaultDataGrid(Controls.ControlDataGrid.ControlDataGrid dataGrid)
        {
            if (dataGrid is ConnectedPopupDataGrid connectedDataGrid)
            {
                connectedDataGrid.ConfigureDefaultPopup();
            }
        }

        /// <summary>
        /// Draws the line on the edge of <paramref name="source"/> that faces its joined popup.
        /// </summary>
        public static void DrawConnectedPopupSeparator(Graphics graphics, Control source, bool popupAbove)
        {
            Rectangle client = source.ClientRectangle;
            int y = popupAbove ? client.Top : client.Bottom - 1;
            using (Pen pen = new Pen(GetConnectedPopupSeparatorColor(source)))
            {
                graphics.DrawLine(pen, client.Left + 1, y, client.Right - 2, y);
            }
        }

        /// <summary>
        /// Draws the border of <paramref name="source"/> when it asks for it
        /// (<see cref="IControlWithConnectedPopup.DrawConnectedPopupSourceBorder"/>), in its focused or
        /// unfocused border color.
        /// </summary>
        public static void DrawConnectedPopupSourceBorder(Graphics graphics, Control source)
        {
            if (source is not IControlWithConnectedPopup connected || !connected.DrawConnectedPopupSourceBorder)
            {
                return;
            }
            Color color = source.ContainsFocus ? connected.FocusedBorderColor : connected.UnfocusedBorderColor;
            if (color.A == 0)
            {
                return;
            }
            Rectangle client = source.ClientRectangle;
            using (Pen pen = new Pen(color))
            {
                graphics.DrawRectangle(pen, client.Left, client.Top, client.Width - 1, client.Height - 1);
            }
        }
    }
}
