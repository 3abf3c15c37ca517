/*
 * Draws a thin, custom-painted progress strip. In normal mode it fills in proportion to Value over
 * Maximum; in infinite mode it scrolls a diagonally striped texture. In infinite mode a 25 ms
 * timer only requests repaints, while OnPaint works out the stripe offset from the clock, so
 * scroll speed does not depend on how regularly ticks arrive. StopInfiniteProgress arms a
 * three-tick countdown instead of stopping at once, and a StartInfiniteProgress call before it
 * ends cancels it. The striped brush is rebuilt on theme changes and rescaling, and Dispose
 * releases the brush, the theme subscription and the container that owns the timer.
 */
using System;
using System.Windows.Forms;
using RenriVel.Common.UI.Themes;

namespace RenriVel.UI.Controls
{
    public class ControlProgressBar : Common.UI.Controls.AutomationViewControl
    {
        #region Constants

        /// <summary>
        /// Bar height in unscaled pixels. setSize scales it and reapplies it on construction, on
        /// creation and on rescaling.
        /// </summary>
        private const int COLLAPSED_HEIGHT = 4;

        #endregion
                
        #region Fields

        System.Windows.Forms.Timer timerInfinite;

        bool infiniteOperation;
        /// <summary>
        /// While true, each timer tick counts infiniteStopTicksCount down instead of repainting.
        /// </summary>
        bool infiniteOperationStopPending;
        int infiniteStopTicksCount;

        /// <summary>
        /// Stripe width (the pen width) and the extra background width. Together they make the
        /// texture tile width, which is 30 at the unscaled values of 10 and 20.
        /// </summary>
        int infiniteProgressPart1 = 10;
        int infiniteProgressPart2 = 20;

        System.Drawing.Brush infiniteBrush;
        int infiniteBrushWidth = 1;

        System.Drawing.Bitmap invertedImage;

        #endregion

        #region Properties
        #region Public

        int maximum = 100;
        [System.ComponentModel.DefaultValue(100)]
        public int Maximum
        {
            get
            {
                return maximum;
            }
            set
            {
                if (maximum != value)
                {
                    maximum = value;
                    Invalidate();
                }
            }
        }

        int value;
        [System.ComponentModel.DefaultValue(0)]
        public int Value
        {
            get
            {
                return value;
            }
            set
            {
                if (this.value != value)
                {
                    this.value = value;
                    Invalidate();
                }
            }
        }

        [System.ComponentModel.DefaultValue(true)]      
        public bool UseThemedBackColor { get; set; } = true;

        public bool InfiniteOperationActive
        {
            get
            {
                return infiniteOperation;
            }
        }
        #endregion
        

        /// <summary>
        /// Owns the infinite timer. Dispose sets it to null, and StartInfiniteProgress then treats
        /// the control as unusable.
        /// </summary>
        System.ComponentModel.IContainer components = new System.ComponentModel.Container();
        #region Constants

        private int infiniteBarSpeed = 60;

        #endregion
        #endregion
        public ControlProgressBar()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.Selectable, false);
            
            setSize();

            // Theme lookups are skipped in the designer. Dispose detaches this handler, so the
            // ThemeManager singleton no longer calls into the control once it is disposed.
            if(!UIUtils.DesignMode)
            {
                setColors();

                ThemeManager.Instance.ThemeChanged += ThemeManager_ThemeChanged;
            }
        }

        #region Methods

        #region Override Methods

        protected override int GetUIAutomationControlType()
        {
            // Reports the control to UI Automation as a status bar.
            const int UIA_StatusBarControlTypeId = 50017;
            return UIA_StatusBarControlTypeId;
        }
        #endregion

        private void setColors()
        {
        }
              

        private void ThemeManager_ThemeChanged(object sender, System.EventArgs e)
        {
            setColors();

            if (invertedImage != null)
            {
                invertedImage.Dispose();
                invertedImage = null;
            }

            ApplyThemeToProgressIndicator();
        }

        /// <summary>
        /// base.ScaleControl runs first, then the stripe widths are recomputed from their base
        /// values of 10 and 20. The brush is rebuilt only if one already exists, because
        /// createInfiniteBrush bakes the current Height and widths into its bitmap.
        /// </summary>
        protected override void ScaleControl(System.Drawing.SizeF factor, BoundsSpecified specified)
        {
            base.ScaleControl(factor, specified);

            setSize();

            System.Drawing.SizeF scaleFactor = Common.UI.ScaleUtils.GetScaleFactor(this);
            infiniteProgressPart1 = Common.UI.ScaleUtils.Scale(scaleFactor, 10);
            infiniteProgressPart2 = Common.UI.ScaleUtils.Scale(scaleFactor, 20);

            if (infiniteBrush != null)
            {
                createInfiniteBrush();
            }
        }
        
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                disposeInfiniteBrush();

                ThemeManager.Instance.ThemeChanged -= ThemeManager_ThemeChanged;

                if (invertedImage != null)
                {
                    invertedImage.Dispose();
                    invertedImage = null;
                }

                if (components != null)
                {
                    components.Dispose();
                    components = null;
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The tile bitmap made in createInfiniteBrush is disposed here along with the brush that
        /// uses it.
        /// </summary>
        void disposeInfiniteBrush()
        {
            if (infiniteBrush != null)
            {
                (infiniteBrush as System.Drawing.TextureBrush).Image.Dispose();
                infiniteBrush.Dispose();
                infiniteBrush = null;
            }
        }

        void createInfiniteBrush()
        {
            disposeInfiniteBrush();

            // One tile is as tall as the control, so the texture repeats only horizontally.
            System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(infiniteProgressPart1 + infiniteProgressPart2, Height);

            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp))
            {
                using (System.Drawing.Brush b = new System.Drawing.SolidBrush(ThemeManager.Instance.GetActiveTheme(this).ProgressBarInfiniteProgressBackground))
                {
                    g.FillRectangle(b, new System.Drawing.Rectangle(0, 0, bmp.Width, bmp.Height));
                }
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

                using (System.Drawing.Pen pen = new System.Drawing.Pen(ThemeManager.Instance.GetActiveTheme(this).ProgressBarInfiniteProgress, infiniteProgressPart1))
                {
                    int xmid = bmp.Width / 2;

                    // The line runs from below the tile's bottom-left to above its top-right, past
                    // its edges, so the thick stroke is clipped into a full-height diagonal band.
                    // With Height 4 and widths 10 and 20, xmid is 15 and the line goes from (8, 9)
                    // to (24, -9).
                    g.DrawLine(pen,
                        xmid - infiniteProgressPart1 / 2 - Height / 2, Height + infiniteProgressPart1 / 2,
                        xmid + infiniteProgressPart1 / 2 + Height, -infiniteProgressPart1 / 2 - Height);
                }
            }
            
            infiniteBrush = new System.Drawing.TextureBrush(bmp);
            infiniteBrushWidth = bmp.Width;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (infiniteOperation)
            {
                UpdateProgressIndicator(e);
            }
            else
            {
                // A Maximum of 0 or below draws nothing instead of dividing by zero. For example,
                // Value 30, Maximum 120 and Width 200 give 0.25 × 200 = 50 filled pixels from the
                // left.
                float progress = Maximum > 0 ? (float)Value / (float)Maximum : 0;

                using (System.Drawing.Brush br = new System.Drawing.SolidBrush(ThemeManager.Instance.GetActiveTheme(this).ProgressBarProgress))
                {
                    e.Graphics.FillRectangle(br, new System.Drawing.Rectangle(0, 0, (int)(progress * Width), Height));
                }
            }
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            setSize();
        }

        private void setSize()
        {
            Height = Common.UI.ScaleUtils.Scale(this, COLLAPSED_HEIGHT);
        }
        #region InfiniteProgressBar
        public void StartInfiniteProgress()
        {
            // Calls on a disposed control, or after components was released, are ignored.
            if (IsDisposed || components == null)
            {
                return;
            }

            // Cleared even when the bar is already running, so a Start during a pending stop
            // cancels the countdown and the bar keeps scrolling.
            infiniteOperationStopPending = false;

            if (!infiniteOperation)
            {
                if (infiniteBrush == null)
                {
                    createInfiniteBrush();
                }
                
                if (timerInfinite == null)
                {                    
                    timerInfinite = new System.Windows.Forms.Timer(this.components);
                    timerInfinite.Interval = 25;
                    timerInfinite.Tick += this.timerInfinite_Tick;
                }

                infiniteOperation = true;
                Invalidate();

                ShowProgressIndicator();
            }
        }

        public void StopInfiniteProgress()
        {
            // Only a running bar is stopped, and the stop happens on later timer ticks rather than
            // here.
            if (infiniteOperation)
            {
                ScheduleHidingProgressIndicator();
            }
        }

        private void timerInfinite_Tick(object sender, EventArgs e)
        {
            if (infiniteOperationStopPending)
            {
                // With the countdown of 3, the bar hides on the third tick, about 75 ms later. No
                // repaint is requested in the meantime, so the stripes stand still.
                if (--infiniteStopTicksCount <= 0)
                {
                    HideProgressIndicator();
                }
            }
            else
            {
                Invalidate();
            }
        }

        void FinishHidingProgressIndicator()
        {
            infiniteOperationStopPending = false;
            infiniteOperation = false;
            Invalidate();
        }

        private void ShowProgressIndicator()
        {
            if (timerInfinite != null)
            {
                timerInfinite.Start();
            }
        }

        private void UpdateProgressIndicator(PaintEventArgs e)
        {
            // DateTime ticks are 100 ns units, so 10,000,000 / 60 ticks make one step and the
            // offset grows by 60 pixels a second, wrapping at the tile width. At a width of 30 the
            // pattern repeats every half second.
            int indent = (int)((DateTime.UtcNow.Ticks / (10000000L / infiniteBarSpeed)) % infiniteBrushWidth);

            // Shifting the transform by indent while filling from -indent keeps the painted area
            // at 0..Width but moves the texture origin, and that shift is what makes the stripes
            // scroll.
            e.Graphics.TranslateTransform(indent, 0);
            e.Graphics.FillRectangle(infiniteBrush, new System.Drawing.Rectangle(-indent, 0, Width, Height));
            e.Graphics.ResetTransform();
        }

        private void ScheduleHidingProgressIndicator()
        {
            // A repeated Stop does not restart the countdown.
            if (infiniteOperationStopPending)
            {
                return;
            }

            infiniteOperationStopPending = true;
            infiniteStopTicksCount = 3;  
        }

        private void HideProgressIndicator()
        {
            if (timerInfinite != null)
            {
                timerInfinite.Stop();
            }

            FinishHidingProgressIndicator();
        }

        private void ApplyThemeToProgressIndicator()
        {
            // Rebuilt even when infinite mode is off, so the brush takes the new theme's colors;
            // if no brush existed, this creates one.
            createInfiniteBrush();
        }
        #endregion
        #endregion

    }
}
