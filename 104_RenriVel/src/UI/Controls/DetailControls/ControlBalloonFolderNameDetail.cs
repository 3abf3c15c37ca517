/*
 * Sizes a plain-text balloon detail to fit its text on one line, up to the inherited default
 * width. GetPreferredSize measures the text, divides it by the control's scale factor and stores
 * the capped result, which DefaultWidth then reports.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Common.UI;

namespace RenriVel.UI.Controls.DetailControls
{
    public class ControlBalloonFolderNameDetail : ControlBalloonPlainTextDetail
    {
        private readonly int maxWidth;
        private int preferredWidth;

        protected override int DefaultWidth => preferredWidth;

        public ControlBalloonFolderNameDetail()
        {
            // The inherited default becomes both the fixed cap and the starting width.
            this.maxWidth = preferredWidth = base.DefaultWidth;
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            var factor = ScaleUtils.GetScaleFactor(this);

            var toPix = TextRenderer.MeasureText(Text, this.Font, new Size(int.MaxValue, int.MaxValue),
                GetTextFormatFlags(TextRecordCache.Empty)).Width / factor.Width;

            // For example, text 150 plus padding 10 under a cap of 300 gives 160.
            preferredWidth = (int)Math.Round(Math.Min(toPix + this.Padding.Horizontal, maxWidth));

            return base.GetPreferredSize(proposedSize);
        }
    }
}
