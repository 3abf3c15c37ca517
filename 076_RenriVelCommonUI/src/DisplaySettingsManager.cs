/*
 * Holds process-wide display scaling state: a DPI scale factor relative to 96 DPI, a second factor
 * read from device caps, and a touch mode flag with helpers that enlarge sizes while touch is on.
 * Initialize creates the single instance, which reads the factors when it is built and again
 * whenever Windows reports a display settings change. Instance throws until then, except in design
 * mode, where it initializes itself. ToolStrip and MenuStrip scaling caches each strip's original
 * item sizes under a path of control names, so repeated calls scale from the originals. It also
 * stores the last touch and touch start positions for other code to read.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using WinApi;

using Microsoft.Win32;

namespace RenriVel.Common.UI
{
    public class DisplaySettingsManager
    {
        /// <summary>
        /// Created only by Initialize; the private constructor keeps other code from making more
        /// instances.
        /// </summary>
        private static DisplaySettingsManager instance;

        private static bool initialized = false;
        /// <summary>
        /// Ratio of screen DPI to 96, so 96 DPI gives 1.0 and 144 DPI gives 1.5;
        /// UpdateCurrentScaleFactors recomputes it.
        /// </summary>
        private float scaleFactor = 1.0f;
        private float osWideScaleFactor = 1.0f;

        /// <summary>
        /// These caches map a path from getControlPath to a strip's first measured item height or
        /// padding, so later scaling starts from the unscaled values.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, int> defaultToolStripItemsHeight = new System.Collections.Generic.Dictionary<string, int>();
        private System.Collections.Generic.Dictionary<string, int> defaultToolStripItemsPadding = new System.Collections.Generic.Dictionary<string, int>();
        private System.Collections.Generic.Dictionary<string, int> defaultMenuStripItemsHeight = new System.Collections.Generic.Dictionary<string, int>();

        public float ScaleFactor
        {
            get
            {
                return this.scaleFactor;
            }
        }

        public float OSWideScaleFactor
        {
            get
            {
                return osWideScaleFactor;
            }
        }

        public static DisplaySettingsManager Instance
        {
            get
            {
                // Nothing calls Initialize in the designer, so it is called here; Initialize
                // returns at once if it has already run.
                if (CommonUIUtils.DesignMode)
                {
                    Initialize();
                }

                if (!initialized)
                    throw new InvalidOperationException("DisplaySettings hasn't been initialized.");

                return instance;
            }
        }

        public int Scale(int number)
        {
            // Math.Round rounds halves to even, so at factor 1.25 an input of 10 gives 12.5, which
            // rounds to 12, while 14 gives 17.5, which rounds to 18.
            return (int)Math.Round(number * this.scaleFactor);
        }

        public float Scale(float number)
        {
            return (float)Math.Round(number * this.scaleFactor);
        }

        public double Scale(double number)
        {
            return Math.Round(number * (double)this.scaleFactor);
        }

        public Size ScaleSize(Size size)
        {
            return new Size(this.Scale(size.Width), this.Scale(size.Height));
        }

        public Point ScalePoint(Point point)
        {
            return new Point(this.Scale(point.X), this.Scale(point.Y));
        }

        private DisplaySettingsManager()
        {
            // The handler keeps the factors current after display changes; Dispose can remove it
            // with a new delegate because delegates compare by target and method.
            SystemEvents.DisplaySettingsChanged += new EventHandler(SystemEvents_DisplaySettingsChanged);
            this.UpdateCurrentScaleFactors();
        }

        private void UpdateCurrentScaleFactors()
        {
            using (var g = Graphics.FromHwnd(IntPtr.Zero))
            {
                var desktop = g.GetHdc();
                // The logical horizontal DPI and the desktop vertical resolution are read from the
                // screen device context, and osWideScaleFactor is the resolution divided by the
                // DPI.
                var dpi = Win32.GetDeviceCaps(desktop, (int)DeviceCap.LOGPIXELSX);
                var dpiPhysical = Win32.GetDeviceCaps(desktop, (int)DeviceCap.DESKTOPVERTRES);
                this.osWideScaleFactor = (float)dpiPhysical / dpi;
                // Each GetHdc must be paired with ReleaseHdc before the Graphics is disposed.
                g.ReleaseHdc(desktop);
            }

            // On Mac and Unix getDPI reports 96, so scaleFactor stays 1.0 there.
            this.scaleFactor = (float)(getDPI().Width / 96.0f);
        }

        /// <summary>
        /// Event handler for DisplaySettingsChagned
        /// </summary>
        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            UpdateCurrentScaleFactors();
           
        }

        /// <summary>
        /// Initializes the DispalySettings function
        /// </summary>
        public static void Initialize()
        {
            // The lock lets concurrent first calls create only one instance; a later caller sees
            // initialized and returns.
            lock (typeof(DisplaySettingsManager))
            {
                if (initialized)
                    return;

                instance = new DisplaySettingsManager();
                initialized = true;
            }
        }

        /// <summary>
        /// uninitialize the DisplaySettings function
        /// </summary>
        public static void Uninitialize()
        {
            lock (typeof(DisplaySettingsManager))
            {
                if (!initialized)
                    return;

                if (instance != null)
                {
                    instance.Dispose();
                }
            }
        }

        public void Dispose()
        {
            SystemEvents.DisplaySettingsChanged -= new EventHandler(SystemEvents_DisplaySettingsChanged);
        }
   
        private Size getDPI()
        {
            if (Environment.OSVersion.Platform == PlatformID.MacOSX || Environment.OSVersion.Platform == PlatformID.Unix)
                return new Size(96, 96);

            using (Graphics screen = Graphics.FromHwnd(IntPtr.Zero))
            {
                return new Size((int)screen.DpiX, (int)screen.DpiY);
            }
        }


        /*
         * Touch input support
         */
        private bool touchInputEnabled = false;
        public bool TouchInputEnabled
        {
            get { return touchInputEnabled; }
            set
            {
                // Events fire only on an actual change: Changing fires before the new value is
                // stored, so its handlers still read the old one, and Changed fires after.
                if (touchInputEnabled != value)
                {
                    if(this.TouchInputEnabledChanging != null)
                    {
                        this.TouchInputEnabledChanging(this, EventArgs.Empty);
                    }
                    touchInputEnabled = value;
                    if(this.TouchInputEnabledChanged != null)
                    {
                        this.TouchInputEnabledChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        public int TouchScale(int value)
        {
            // The cast truncates: with the factor 2, 13 becomes 26, and in TouchScaleSmall 13
            // times 1.6 is 20.8, which gives 20.
            if (touchInputEnabled)
                return (int)(value * TouchInputScaleFactor);
            else
                return value;
        }

        public int TouchScaleSmall(int value)
        {
            if (touchInputEnabled)
                return (int)(value * TouchInputScaleFactorSmall);
            else
                return value;
        }

        public System.Drawing.Size TouchScale(System.Drawing.Size size)
        {
            if (touchInputEnabled)
                return new System.Drawing.Size((int)(size.Width * TouchInputScaleFactor), (int)(size.Height * TouchInputScaleFactor));
            else
                return size;
        }

        public float TouchInputScaleFactor
        {
            get { return 2; }
        }

        public float TouchInputScaleFactorSmall
        {
            get { return 1.6f; }
        }

        /// <summary>
        /// Raised when the touch input mode is turned on or off (i.e. the TouchInputEnabled property changes)
        /// </summary>

        public event EventHandler TouchInputEnabledChanged;

        public event EventHandler TouchInputEnabledChanging;
        
        public bool TouchInputSupport
        {
            get
            {
                try
                {
                    // SM_MAXIMUMTOUCHES reports how many touch points the digitizers support; more
                    // than one counts as touch support, and an exception from the call counts as
                    // none.
                    int numberOfDigitizers = Win32.GetSystemMetrics(SystemMetric.SM_MAXIMUMTOUCHES);
                    if (numberOfDigitizers > 1)
                        return true;
                    else
                        return false;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        public int MaximumTouches
        {
            get
            {
                try
                {
                    return Win32.GetSystemMetrics(SystemMetric.SM_MAXIMUMTOUCHES);
                }
                catch (Exception)
                {
                    // -1 signals that the metric could not be read.
                    return -1;
                }
            }
        }

        /// <summary>
        /// Touch-friendly scaling for a ToolStrip control (including ContextMenuStrip and MenuStrip)
        /// </summary>
        /// <param name="toolStrip">The ToolStrip control to be scaled</param>
        public void ScaleItemsInToolStrip(ToolStrip toolStrip)
        {
            int originalItemHeight = 0;
            int originalItemPadding = 0;
            toolStrip.SuspendLayout();

            // The path keys the caches, not the control reference, so a strip rebuilt with the
            // same names reuses the stored originals.
            string path = getControlPath(toolStrip);

            // The original height comes from the first item of any kind; an empty strip stores
            // nothing and leaves originalItemHeight at 0, which skips the scaling below.
            if (!defaultToolStripItemsHeight.TryGetValue(path, out originalItemHeight))
            {
                foreach (ToolStripItem item in toolStrip.Items)
                {
                    originalItemHeight = item.Height;
                    defaultToolStripItemsHeight.Add(path, originalItemHeight);
                    break;
                }
            }

            if (!defaultToolStripItemsPadding.TryGetValue(path, out originalItemPadding))
            {
                // Separators are skipped, so the padding comes from the left padding of the first
                // non-separator item.
                foreach (ToolStripItem item in toolStrip.Items)
                {
                    if (item is ToolStripSeparator)
                        continue;

                    originalItemPadding = item.Padding.Left;
                    defaultToolStripItemsPadding.Add(path, originalItemPadding);
                    break;
                }
            }

            if (originalItemHeight > 0)
            {
                foreach (ToolStripItem item in toolStrip.Items)
                {
                    if (item is ToolStripSeparator)
                    {
                        item.AutoSize = false;
                        // Turning AutoSize off lets the separator keep the assigned height; with
                        // touch off, TouchScaleSmall returns the original height, restoring it.
                        item.Height = TouchScaleSmall(originalItemHeight);
                    }
                    else
                    {
                        var padding = TouchScaleSmall(originalItemPadding);
                        // An original padding of 0 still scales to 0, so touch mode uses 2 pixels
                        // on each side instead.
                        if (TouchInputEnabled && padding == 0)
                        {
                            padding = 2;
                        }
                        item.Padding = new Padding(padding, item.Padding.Top, padding, item.Padding.Bottom);
                    }

                }
            }

            toolStrip.ResumeLayout();
        }

        /// <summary>
        /// Touch-friendly scaling for a MenuStrip control
        /// </summary>
        /// <param name="menuStrip">The MenuStrip control to be scaled</param>
        public void ScaleItemsInMenuStrip(MenuStrip menuStrip)
        {
            int originalItemHeight = 0;
            menuStrip.SuspendLayout();

            string path = getControlPath(menuStrip);

            if (!defaultMenuStripItemsHeight.TryGetValue(path, out originalItemHeight))
            {
                foreach (ToolStripItem item in menuStrip.Items)
                {
                    originalItemHeight = item.Height;
                    defaultMenuStripItemsHeight.Add(path, originalItemHeight);
                    break;
                }
            }

            if (originalItemHeight > 0)
            {
                foreach (ToolStripItem item in menuStrip.Items)
                {
                    // toCenter is the gap between the scaled original and the item's current
                    // height, split evenly between top and bottom: with an original and current
                    // height of 22, TouchScaleSmall gives 35 (35.2 truncated), so 13 is added as 6
                    // above and 6 below by integer division.
                    int toCenter = DisplaySettingsManager.Instance.TouchScaleSmall(originalItemHeight) - item.Height;
                    item.Padding = new Padding(item.Padding.Left, item.Padding.Top + toCenter / 2, item.Padding.Right, item.Padding.Bottom + toCenter / 2);
                }
            }

            menuStrip.ResumeLayout();
        }

        private string getControlPath(Control control)
        {
            // Builds a dotted path of names up the parent chain, such as
            // MainForm.panel1.toolStrip1, which serves as the cache key above.
            if (control.Parent != null)
            {
                return string.Format("{0}.{1}", getControlPath(control.Parent), control.Name);
            }

            return control.Name;
        }

        Point lastTouchPosition;
        Point lastTouchStartPosition;
        public void SaveLastTouchPosition(Point p)
        {
            lastTouchPosition = p;
        }

        public void ResetLastTouchPosition()
        {
            // int.MinValue in both coordinates marks that no position is stored; before any save
            // or reset the value is the default (0, 0).
            lastTouchPosition = new Point(int.MinValue, int.MinValue);
        }

        public Point LastTouchPosition
        {
            get { return lastTouchPosition; }
        }


        public void SaveLastTouchStartPosition(Point p)
        {
            lastTouchStartPosition = p;
        }

        public void ResetLastTouchStartPosition()
        {
            lastTouchStartPosition = new Point(int.MinValue, int.MinValue);
        }

        public Point LastTouchStartPosition
        {
            get { return lastTouchStartPosition; }
        }
    }
}
