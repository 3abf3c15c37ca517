using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls
{
    /// <summary>
    /// The kit's menu item: a <see cref="ToolStripMenuItem"/> that can take its icon from a
    /// multi-size <see cref="ImageList.ImageList"/>, which the theme renderer
    /// (ThemeToolStripRenderer) draws at the size the menu needs.
    /// </summary>
    public class ToolStripMenuItemEx : ToolStripMenuItem
    {
        private RenriVel.Common.UI.ImageList.ImageList imageList;

        public ToolStripMenuItemEx()
        {
        }

        public ToolStripMenuItemEx(string text)
            : base(text)
        {
        }

        public ToolStripMenuItemEx(string text, Image image)
            : base(text, image)
        {
        }

        public ToolStripMenuItemEx(string text, Image image, EventHandler onClick)
            : base(text, image, onClick)
        {
        }

        public ToolStripMenuItemEx(string text, Image image, params ToolStripItem[] dropDownItems)
            : base(text, image, dropDownItems)
        {
        }

        public ToolStripMenuItemEx(string text, Image image, EventHandler onClick, Keys shortcutKeys)
            : base(text, image, onClick, shortcutKeys)
        {
        }

        public ToolStripMenuItemEx(string text, Image image, EventHandler onClick, string name)
            : base(text, image, onClick, name)
        {
        }

        /// <summary>
        /// The icon in several sizes. Setting it also gives the item a 16x16 <see cref="ToolStripItem.Image"/>
        /// so the menu reserves room for it; the renderer then draws the list's image of the real size.
        /// Designer code fills it in place (ImageList.AddImage), so an item without one gets an empty list.
        /// </summary>
        [DefaultValue(null)]
        public RenriVel.Common.UI.ImageList.ImageList ImageList
        {
            get
            {
                return imageList ??= new RenriVel.Common.UI.ImageList.ImageList();
            }
            set
            {
                imageList = value;
                Image = value?.GetSuitableImageForSize(new Size(16, 16), false);
                Invalidate();
            }
        }

        [Browsable(false)]
        public bool HasImageList
        {
            get
            {
                return imageList != null;
            }
        }

        /// <summary>
        /// Whether the renderer may invert or tint the image (on dark or disabled items); off for
        /// coloured images such as avatars or category swatches.
        /// </summary>
        [DefaultValue(true)]
        public bool AllowImageInvert { get; set; } = true;

        /// <summary>
        /// Whether the image may be used as a template (recoloured to the text colour).
        /// </summary>
        [DefaultValue(true)]
        public bool CanUseImageAsTemplate { get; set; } = true;

        /// <summary>
        /// Whether a checked item with an image shows a highlighted background behind the image
        /// instead of a check mark.
        /// </summary>
        [Browsable(false)]
        public virtual bool ShowBackgroundForCheckedItem
        {
            get
            {
                return true;
            }
        }
    }
}
