using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using Timer = System.Windows.Forms.Timer;

namespace RenriVel.UI.Controls
{
    /// <summary>
    /// The "Summarize" button of the mail detail. While a summary is generated a bar runs along its
    /// bottom edge; once the summary is shown the button stays pressed.
    /// </summary>
    public class ControlButtonSummarize : ControlButtonTransparent
    {
        public enum SummarizeStateType
        {
            Ready,
            Generating,
            Done
        }

        private const int ProgressSteps = 20;
        private readonly Timer progressTimer;
        private SummarizeStateType summarizeState;
        private int progressStep;

        /// <summary>
        /// The button and its timer are added to <paramref name="container"/>, so they are disposed
        /// with it.
        /// </summary>
        public ControlButtonSummarize(IContainer container)
        {
            container?.Add(this);
            progressTimer = container != null ? new Timer(container) : new Timer();
            progressTimer.Interval = 60;
            progressTimer.Tick += progressTimer_Tick;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SummarizeStateType SummarizeState
        {
            get
            {
                return summarizeState;
            }
            set
            {
                summarizeState = value;
                progressStep = 0;
                progressTimer.Enabled = value == SummarizeStateType.Generating;
                Checked = value == SummarizeStateType.Done;
                Invalidate();
            }
        }

        private void progressTimer_Tick(object sender, EventArgs e)
        {
            progressStep = (progressStep + 1) % ProgressSteps;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (summarizeState != SummarizeStateType.Generating)
            {
                return;
            }

            // A bar a third of the width long runs from left to right along the bottom edge and
            // starts again.
            int barWidth = Math.Max(1, Width / 3);
            int x = (Width + barWidth) * progressStep / ProgressSteps - barWidth;
            int height = Math.Max(2, Height / 12);
            using (Brush brush = new SolidBrush(ForeColor))
            {
                e.Graphics.FillRectangle(brush, new Rectangle(x, Height - height, barWidth, height));
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                progressTimer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
