using System.ComponentModel;
using System.Windows.Forms;
using RenriVel.Common.UI.Automation;

namespace RenriVel.Common.UI.Controls.ControlPanelSwitcher
{
    /// <summary>
    /// One page of a panel switcher: a panel whose <see cref="Control.Text"/> and icon
    /// (<see cref="ImageList"/>) label its tab, announced to accessibility tools as a page tab.
    /// </summary>
    public class SwitchPanel : Panel, IUiaViewControl
    {
        private RenriVel.Common.UI.ImageList.ImageList imageList;

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
                Parent?.Invalidate();
            }
        }

        /// <summary>
        /// The tab's icon in several sizes.
        /// </summary>
        [DefaultValue(null)]
        public RenriVel.Common.UI.ImageList.ImageList ImageList
        {
            get
            {
                return imageList;
            }
            set
            {
                imageList = value;
                Parent?.Invalidate();
            }
        }

        private System.Drawing.Image image;

        /// <summary>
        /// A single icon for the tab, used when <see cref="ImageList"/> holds none.
        /// </summary>
        [DefaultValue(null)]
        public System.Drawing.Image Image
        {
            get
            {
                return image;
            }
            set
            {
                image = value;
                Parent?.Invalidate();
            }
        }

        /// <summary>
        /// Whether the tab's icon may be inverted on dark backgrounds.
        /// </summary>
        [DefaultValue(true)]
        public bool AllowImageInvert { get; set; } = true;

        [DefaultValue(true)]
        public bool AllowTouch { get; set; } = true;

        [DefaultValue(true)]
        public bool ShowInAutomationControlView { get; set; } = true;

        [DefaultValue(true)]
        public bool ShowInAutomationContentView { get; set; } = true;

        protected override AccessibleObject CreateAccessibilityInstance()
        {
            return new SwitchPanelAccessibleObject(this);
        }
    }
}
