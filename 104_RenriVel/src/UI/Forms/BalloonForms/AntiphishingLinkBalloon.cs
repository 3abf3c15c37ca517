/*
 * Balloon that shows the string passed to SetValue as its text, with its client size scaled for
 * the current display settings.
 */
using RenriVel.Common.UI;
using RenriVel.UI.BalloonDetail;
using System.Windows.Forms;

namespace RenriVel.UI.Forms.BalloonForms
{
    public class AntiphishingLinkBalloon : FormBalloonTextDetail
    {
        public AntiphishingLinkBalloon()
        {
            LimitLeftColumnWidth = false;
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = DisplaySettingsManager.Instance.ScaleSize(ClientSize);
        }

        public override bool SetValue(object value)
        {
            if (Value == value)
                return true;
                            
            base.SetValue(value);

            // Non-string values, null included, give empty text.
            Text = value as string ?? string.Empty;
            
            return true;
        }
    }
}
