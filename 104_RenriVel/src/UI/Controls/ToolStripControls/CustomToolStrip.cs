/*
 * Fills its container with a fixed, non-overflowing strip that always draws with its own renderer.
 * On every layout it works out how tall each expanded ToolStripExpandableButton should be, and
 * those buttons read that value back when sizing themselves.
 */
using System;
using System.Windows.Forms;

namespace RenriVel.UI.Controls.ToolStripControls
{
    public class CustomToolStrip : ToolStrip
    {

        /// <summary>
        /// The renderer created in the constructor, kept so OnRendererChanged can put it back.
        /// </summary>
        CustomRenderer renderer;

        /// <summary>
        /// Height each expanded button should take, refreshed by ComputeSizeValues. It keeps its
        /// old value while the strip has no items.
        /// </summary>
        private int optimalExpandedSize;

        public int OptimalExpandedSize
        {
            get { return optimalExpandedSize; }
        }

        public CustomToolStrip()
        {
            // AutoSize is off and overflow is disabled, so items must share the docked height
            // rather than grow the strip or spill into an overflow menu.
            Dock = DockStyle.Fill;
          GripStyle = ToolStripGripStyle.Hidden;
          Margin = new Padding(0);
          CanOverflow = false;
          AutoSize = false;

            Renderer = renderer = new CustomRenderer();
        }
        protected override CreateParams CreateParams
        {
            get
            {
                // Adds an extended window style only on Windows NT 5.2 or later. Major 6
                // qualifies, and 5.2 qualifies through the minor check. 5.1 gets base parameters
                // only.
                CreateParams cp = base.CreateParams;
                if (Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major >= 5)
                {
                    if (Environment.OSVersion.Version.Major > 5 || Environment.OSVersion.Version.Minor > 1)
                        cp.ExStyle |= 0x02000000;
                }
                return cp;
            }
        }

        protected override void OnRendererChanged(EventArgs e)
        {
            // Any renderer that is not a CustomRenderer is swapped back for the one made in the
            // constructor.
            if (!(this.Renderer is CustomRenderer))
            {
                this.Renderer = renderer;
            }
            base.OnRendererChanged(e);
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            // Runs before base layout so that items calling GetPreferredSize during layout see an
            // up-to-date OptimalExpandedSize.
            ComputeSizeValues();

            base.OnLayout(e);
        }

        public void ComputeSizeValues()
        {

            if (Items.Count > 0)
            {
            int availableHeight = DisplayRectangle.Height;
            int numOfExpandedButtons = 0;
            ToolStripExpandableButton button;
            // Items that are not ToolStripExpandableButton take no space from the total.
            foreach (ToolStripItem item in Items)
            {
                if ((button = item as ToolStripExpandableButton) != null)
                {
                    if (!button.Expanded)
                    {
                        availableHeight -= (button.CollapsedHeight + button.Margin.Vertical);
                    }
                    else
                    {
                        numOfExpandedButtons++;
                        availableHeight -= button.Margin.Vertical;
                    }
                }
            }

            // Example: height 300, two collapsed buttons of 24 with vertical margin 2 use 52, and
            // one expanded button with margin 2 leaves 246 for it. With no expanded buttons the
            // divisor becomes 1 instead of 0.
            optimalExpandedSize = availableHeight / Math.Max(numOfExpandedButtons, 1);
            }
        }
    }
}
