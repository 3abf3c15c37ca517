using System.Drawing;
using RenriVel.Common.UI.Controls;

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
    }
}
