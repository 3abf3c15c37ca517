/*
 * Balloon detail control that shows its value as text, with the left column width left unlimited.
 */
using RenriVel.Common.UI.Controls;

namespace RenriVel.UI.Controls.DetailControls
{
    public class AntiphishingLinkBalloon : ControlBalloonTextDetail
    {
        public AntiphishingLinkBalloon()
        {
            LimitLeftColumnWidth = false;
        }

        public override void SetValue(object value)
        {
            if (Value == value) return;

            base.SetValue(value);

            // A value that is not a string shows as empty text.
            Text = value as string ?? string.Empty;
        }
    }
}
