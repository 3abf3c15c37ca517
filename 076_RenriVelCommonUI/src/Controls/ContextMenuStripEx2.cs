/*
 * Sizes a context menu strip to its items each time it opens, instead of relying on automatic
 * sizing. OnOpening first makes the strip very large, then RecalcSize shrinks it to the summed
 * height and widest item of the currently displayed items.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls
{
    public class ContextMenuStripEx2 : ContextMenuStripEx
    {
        /// <summary>
        /// Kept alongside base.AutoSize so the getter returns exactly what was last assigned, which
        /// the constructors set to false.
        /// </summary>
        bool autoSize;
        [DefaultValue(false)]
        public override bool AutoSize
        {
            get
            {
                return this.autoSize;
            }
            set
            {
                base.AutoSize = autoSize = value;

            }
        }

        protected override void OnOpening(CancelEventArgs e)
        {
            base.OnOpening(e);

            // The strip is enlarged first so the layout can display the items before RecalcSize
            // measures DisplayedItems.
            Height = 10000;
            Width = 10000;

            RecalcSize();
        }

        /// <summary>
        /// Example: items of height 22, 22 and 22 with widths 100 and 120 plus a separator give 66
        /// + 5 = 71 high and 120 + 1 = 121 wide.
        /// </summary>
        public void RecalcSize()
        {
            int height = 0;
            int width = 0;

            { //find height
                foreach (ToolStripItem item in DisplayedItems)
                {
                    // Scroll buttons are matched by type name and excluded from the height sum.
                    if (item.GetType().Name == "ToolStripScrollButton")
                        continue;
                    height += item.Height;

                    // Separators add height but never set the width.
                    if (!(item is ToolStripSeparator))
                        width = Math.Max(width, item.Width);
                }
            }
            this.Height = height + 5;
            this.Width = width + 1;
        }
        public ContextMenuStripEx2()
        {
            this.AutoSize = false;
        }
        public ContextMenuStripEx2(IContainer container)	: base (container)
        {
            this.AutoSize = false;
        }
    }
}
