/*
 * Base class for toolstrip buttons whose drop-down holds a single control supplied by a subclass.
 * That control is created on first access to ContainedControl and then cached. CreateDropDown
 * wraps it in a DropDownPanel, hooks a border painter, and hands the panel to the popup helper,
 * which is itself returned as the drop-down. The helper is built in InitializeComponent, with a
 * drop shadow and flow layout, from the components container that Dispose releases.
 */
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Common.UI.Themes;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.UI.Controls.ToolStripControls
{
    public abstract class ControlToolStripButtonDropDownBase : ControlToolStripButton
    {
        private IContainer components;
        private RenriVel.Common.UI.PopupWindowHelper popupWindowHelper;
        private Control containedControl;

        protected abstract Control CreateDropDownControl();

        protected Control ContainedControl
        {
            get
            {
                // The factory runs only while the field is null, so every later drop-down reuses
                // the same control instance.
                if (containedControl == null)
                {
                    containedControl = CreateDropDownControl();
                }
                return containedControl;
            }
        }

        protected RenriVel.Common.UI.PopupWindowHelper popupHelper
        {
            get { return popupWindowHelper; }
        }

        public override bool DropDownCreatingPostponed
        {
            get
            {
                return true;
            }
        }

        public ControlToolStripButtonDropDownBase()
            : base()
        {
            this.InitializeComponent();
        }

        protected override ToolStripDropDown CreateDropDown()
        {
            var panel = new DropDownPanel(ContainedControl);
            panel.Paint += new PaintEventHandler(panel_Paint);
            popupWindowHelper.AssignControl(panel);
            return popupWindowHelper;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void panel_Paint(object sender, PaintEventArgs e)
        {
            // The left, bottom and right edges follow the clip rectangle. The top line runs only
            // from the clip's right edge to the button's own Width, because Width here belongs to
            // the button, not the panel.
            using (var border = new Pen(getDropDownBorderColor()))
            {
                e.Graphics.DrawLine(border, 0, 0, 0, e.ClipRectangle.Height);
                e.Graphics.DrawLine(border, 0, e.ClipRectangle.Height - 1, e.ClipRectangle.Width - 1, e.ClipRectangle.Height - 1);
                e.Graphics.DrawLine(border, e.ClipRectangle.Width - 1, e.ClipRectangle.Height - 1, e.ClipRectangle.Width - 1, 0);
                e.Graphics.DrawLine(border, e.ClipRectangle.Width - 1, 0, Width - 1, 0);
            }
        }

        protected override Color getDropDownBorderColor()
        {
            return ThemeManager.Instance.ActiveTheme.MenuColors.MenuBorder;
        }

        protected override bool isSomeDropDownItemAvailable()
        {
            // Returns true whatever the content, because the drop-down is built from
            // ContainedControl rather than from items.
            return true;
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.popupWindowHelper = new RenriVel.Common.UI.PopupWindowHelper(this.components);
            this.popupWindowHelper.DropShadowEnabled = true;
            this.popupWindowHelper.LayoutStyle = ToolStripLayoutStyle.Flow;
        }
    }
}
