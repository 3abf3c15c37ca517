/*
 * Hosts a ControlSidebarBox in its own borderless window and makes that window snap to the edges
 * of the screen's working area. The constructor docks the box to fill the form, mirrors its Text,
 * and subscribes to the box's TextChanged and the global culture change event; Dispose removes
 * both handlers. The box arrives already scaled for its old host, so child scaling is held off
 * until OnLoad, which rescales the box by the ratio of the two scale factors. WndProc records the
 * mouse position and edge state on message 0xA1 and passes each WINDOWPOS from message 0x0046 to
 * SnapToDesktopBorder, which rewrites it before base processing.
 */
using RenriVel.Common.UI;
using RenriVel.Common.UI.Themes;
using RenriVel.RestoreState;
using RenriVel.UI.Controls.ControlSidebar;
using RenriVel.Utils;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace RenriVel.UI.Forms
{
    /// <summary>
    /// Represents a form container for a <see cref="RenriVel.UI.Controls.ControlSidebar.ControlSidebarBox"/>.
    /// </summary>
    public class FormSidebarDetachedBox : BorderlessBaseForm
    {
        /// <summary>
        /// Pixel distance used twice: as the band around each working-area edge inside which the
        /// form is pulled onto that edge, and as the drag distance below which a snapped form stays
        /// held.
        /// </summary>
        private const int SNAP_OFFSET = 15;

        /// <summary>
        /// Scale factor of the box taken before it joined this form, so OnLoad can compute how much
        /// further it must be scaled.
        /// </summary>
        private readonly SizeF originalBoxScaleFactor;

        private readonly RenriVel.UI.Controls.ControlSidebar.ControlSidebarBox detachedBox;
        /// <summary>
        /// Mouse position at the start of a drag, or at the moment the form last became snapped;
        /// drag distance in SnapToDesktopBorder is measured from here.
        /// </summary>
        private Point originalMousePosition;
        /// <summary>
        /// True when the form already touches the left or right edge of the working area, so a drag
        /// of SNAP_OFFSET or more can pull it free instead of snapping back.
        /// </summary>
        private bool originallySnappedX;
        private bool originallySnappedY;
        private IContainer components;
        private RealPosition realPosition;

        protected override bool ScaleChildren
        {
            // Starts true, is turned off by the public constructor while the box is added, and is
            // turned on again in OnLoad.
            get { return scaleChildren; }
        }

        /// <summary>
        /// Gets the detached <see cref="RenriVel.UI.Controls.ControlSidebar.ControlSidebarBox"/>.
        /// </summary>
        /// <value>
        /// The detached <see cref="RenriVel.UI.Controls.ControlSidebar.ControlSidebarBox"/>.
        /// </value>
        public RenriVel.UI.Controls.ControlSidebar.ControlSidebarBox DetachedBox
        {
            get { return detachedBox; }
        }

        private bool scaleChildren = true;

        /// <summary>
        /// Only runs InitializeComponent, so detachedBox stays null and Dispose and the culture
        /// handler skip the box.
        /// </summary>
        private FormSidebarDetachedBox()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Initializes a new <see cref="FormSidebarDetachedBox"/> instance.
        /// </summary>
        /// <param name="box">The <see cref="ControlSidebarBox"/> to be associated with the <see cref="FormSidebarDetachedBox"/> instance.</param>
        public FormSidebarDetachedBox(RenriVel.UI.Controls.ControlSidebar.ControlSidebarBox box) : base()
        {
            this.InitializeComponent();

            originalBoxScaleFactor = ScaleUtils.GetScaleFactor(box);

            // Keeps the form's own scaling from also scaling the already-scaled box; OnLoad
            // applies the exact correction instead.
            this.scaleChildren = false;

            // In design mode the box is never attached and detachedBox stays null.
            if (!UIUtils.DesignMode)
            {
                this.Icon = BrandingUtils.ApplicationIcon;
                this.AllowIconInvert = false;

                CultureChanger.Instance.CultureChanged += this.CultureChanger_CultureChanged;

                this.SuspendLayout();

                this.detachedBox = box;
                this.Size = detachedBox.Size;
                this.detachedBox.Dock = DockStyle.Fill;
                this.Controls.Add(detachedBox);

                this.Text = box.Text;
                box.TextChanged += this.box_TextChanged;

                this.ResumeLayout();

                // Called after the box is in Controls and after the form's Text is set;
                // CultureChanger_CultureChanged calls it again for each culture change.
                box.DefineDetachedForm(this);
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Child scaling is restored for later changes; the box is corrected once here by the
            // ratio. For example, an original factor of 1.25 and a new one of 1.5 give Scale(1.2,
            // 1.2).
            this.scaleChildren = true;

            SizeF newScaleFactor = ScaleUtils.GetScaleFactor(this);

            if (newScaleFactor != this.originalBoxScaleFactor)
            {
                this.DetachedBox.Scale(new SizeF(newScaleFactor.Width / this.originalBoxScaleFactor.Width, newScaleFactor.Height / this.originalBoxScaleFactor.Height));
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The TextChanged handler is removed whether or not disposing is true, because the box
            // can outlive this form.
            if (this.detachedBox != null)
            {
                this.detachedBox.TextChanged -= this.box_TextChanged;
            }

            if (disposing)
            {
                // The singleton's event holds a reference to this form until the handler is
                // removed.
                CultureChanger.Instance.CultureChanged -= this.CultureChanger_CultureChanged;

                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case 0x0046:
                    // The WINDOWPOS in LParam is changed in place before base.WndProc runs, so the
                    // snapped position is the one that takes effect.
                    this.SnapToDesktopBorder(this, m.LParam);
                    break;
                case 0xA1:
                    // Takes a new drag origin and records whether each side already lies exactly
                    // on a working-area edge, which sets how SnapToDesktopBorder treats this drag.
                    this.originalMousePosition = Control.MousePosition;

                    Rectangle originalScreenBounds = Screen.FromControl(this).WorkingArea;
                    Rectangle originalBounds = this.Bounds;

                    this.originallySnappedX = originalBounds.Left == originalScreenBounds.X || originalBounds.Right == originalScreenBounds.Right;
                    this.originallySnappedY = originalBounds.Top == originalScreenBounds.Y || originalBounds.Bottom == originalScreenBounds.Bottom;

                    break;
                case 0xA2:

                    break;
            }

            base.WndProc(ref m);
        }

        protected override void setTouchForControl(Control control)
        {
            // We leave this empty because touch is handled in multiple stages.
        }

        /// <summary>
        /// Empty override, so this form applies no theme to individual child controls.
        /// </summary>
        protected override void setThemeForControl(Control control, IColorTheme theme)
        {
        }

        /// <summary>
        /// This is an event handler for all snappable forms, that will handle the shifting of the window, when dragging is performed.
        /// </summary>
        /// <param name="clientForm">The original form that calls this method.</param>
        /// <param name="LParam">The LParam field that the Microsoft's WndProc function outputted.</param>
        /// <exception cref="ArgumentNullException">Thrown when clientForm is null.</exception>
        public void SnapToDesktopBorder(System.Windows.Forms.Form clientForm, nint LParam)
        {
            if (clientForm == null)
            {
                throw new ArgumentNullException();
            }

            try
            {
                WinApi.WINDOWPOS window = (WinApi.WINDOWPOS)Marshal.PtrToStructure(LParam, typeof(WinApi.WINDOWPOS));

                // In case couldn't get the real drag position.
                if (window.y == 0 || window.x == 0)
                    return;

                // Uses the monitor under the proposed top-left corner, so snapping follows the
                // screen the form is moving onto.
                Rectangle workingArea = Screen.FromPoint(new Point(window.x, window.y)).WorkingArea;

                var totalDragChange = System.Drawing.Size.Empty;

                // Drag distance is counted only while the left button is down; otherwise it stays
                // zero and counts as a slight change.
                if (Control.MouseButtons == MouseButtons.Left)
                {
                    totalDragChange = new Size(Control.MousePosition.X - originalMousePosition.X, Control.MousePosition.Y - originalMousePosition.Y);
                }

                bool slightXChange = Math.Abs(totalDragChange.Width) < SNAP_OFFSET;
                bool slightYChange = Math.Abs(totalDragChange.Height) < SNAP_OFFSET;

                bool snappedX = false;
                bool snappedY = false;

                // Each flag tests whether a form edge lies within SNAP_OFFSET of a working-area
                // edge. With workingArea.X of 0, window.x from -15 to 15 sets xSnappedLeft and 16
                // does not.
                bool xSnappedLeft = window.x >= (workingArea.X - SNAP_OFFSET) && !(window.x > (workingArea.X + SNAP_OFFSET));
                bool ySnappedTop = window.y >= (workingArea.Y - SNAP_OFFSET) && !(window.y > (workingArea.Y + SNAP_OFFSET));
                bool xSnappedRight = (window.x + clientForm.Width) <= (workingArea.Right + SNAP_OFFSET) && !((window.x + clientForm.Width) < (workingArea.Right - SNAP_OFFSET));
                bool ySnappedBottom = (window.y + clientForm.Height) <= (workingArea.Bottom + SNAP_OFFSET) && !((window.y + clientForm.Height) < (workingArea.Bottom - SNAP_OFFSET));

                if (xSnappedLeft)
                {
                    // A form that was already snapped stays held until the drag reaches
                    // SNAP_OFFSET; after that it moves freely.
                    if (slightXChange || !this.originallySnappedX)
                    {
                        window.x = workingArea.X;

                        snappedX = true;
                    }
                }

                if (ySnappedTop)
                {
                    if (slightYChange || !this.originallySnappedY)
                    {
                        window.y = workingArea.Y;

                        snappedY = true;
                    }
                }

                // Checked after the left edge, so when both edges qualify, as with a form nearly
                // as wide as the working area, the right edge wins.
                if (xSnappedRight)
                {
                    if (slightXChange || !this.originallySnappedX)
                    {
                        window.x = (workingArea.Right - clientForm.Width);

                        snappedX = true;
                    }
                }

                if (ySnappedBottom)
                {
                    if (slightYChange || !this.originallySnappedY)
                    {
                        window.y = (workingArea.Bottom - clientForm.Height);

                        snappedY = true;
                    }
                }

                // A new snap moves the drag origin to the current mouse position, so leaving that
                // edge again takes a fresh SNAP_OFFSET drag. Because the branches are chained with
                // else, at most one axis's flag is cleared per message.
                if (snappedX && !originallySnappedX || snappedY && !originallySnappedY)
                {
                    this.originalMousePosition = Control.MousePosition;

                    this.originallySnappedX = snappedX;
                    this.originallySnappedY = snappedY;
                }
                else if (snappedX != this.originallySnappedX && !(xSnappedLeft || xSnappedRight))
                {
                    this.originallySnappedX = false;
                }
                else if (snappedY != this.originallySnappedY && !(ySnappedTop || ySnappedBottom))
                {
                    this.originallySnappedY = false;
                }

                // Writes the adjusted struct back into the message memory that base.WndProc reads.
                Marshal.StructureToPtr(window, LParam, true);
            }
            catch (ArgumentException)
            {

            }
        }

        /// <summary>
        /// The box is handed this form again whenever the culture changes.
        /// </summary>
        private void CultureChanger_CultureChanged(object sender, EventArgs e)
        {
            if (this.detachedBox != null)
            {
                this.detachedBox.DefineDetachedForm(this);
            }
        }

        private void box_TextChanged(object sender, EventArgs e)
        {
            // Keeps the window caption equal to the box's text.
            this.Text = this.DetachedBox.Text;
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSidebarDetachedBox));
            this.realPosition = new RenriVel.RestoreState.RealPosition(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.realPosition)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // realPosition
            // 
            this.realPosition.Parent = this;
            // 
            // FormSidebarDetachedBox
            // 
            resources.ApplyResources(this, "$this");
            this.MaximizeBox = false;
            this.Name = "FormSidebarDetachedBox";
            this.realPosition.SetRestoreLocation(this, true);
            this.ShowIcon = false;
            this.TextAlignment = HorizontalAlignment.Left;
            ((System.ComponentModel.ISupportInitialize)(this.realPosition)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
