using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls.ControlTextBox
{
    /// <summary>
    /// A text box that holds a control of its own (typically an image button) at its right edge,
    /// inside the border; the text keeps clear of it. Its frame may have rounded corners, drawn in
    /// the focused or unfocused border colour.
    /// </summary>
    public class ControlTextBoxWithControl : ControlTextBox, IRoundedCornersControl
    {
        private Control containedControl;
        private int roundedCornerRadius;
        private Padding ownTextPadding;

        public ControlTextBoxWithControl()
        {
            ownTextPadding = base.TextPadding;
        }

        /// <summary>
        /// The control placed at the right edge. The caller adds it to <see cref="Control.Controls"/>;
        /// setting it here lays it out and takes its width off the text area.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Control ContainedControl
        {
            get
            {
                return containedControl;
            }
            set
            {
                if (containedControl != null)
                {
                    containedControl.VisibleChanged -= containedControl_LayoutChanged;
                    containedControl.SizeChanged -= containedControl_LayoutChanged;
                }
                containedControl = value;
                if (containedControl != null)
                {
                    containedControl.VisibleChanged += containedControl_LayoutChanged;
                    containedControl.SizeChanged += containedControl_LayoutChanged;
                }
                updateTextPadding();
                PerformLayout();
            }
        }

        /// <summary>
        /// The text padding set for the box; the contained control's width is added on the right.
        /// </summary>
        public override Padding TextPadding
        {
            get
            {
                return base.TextPadding;
            }
            set
            {
                ownTextPadding = value;
                updateTextPadding();
            }
        }

        [DefaultValue(false)]
        public bool AllowRoundedCorners { get; set; }

        [DefaultValue(0)]
        public int RoundedCornerRadius
        {
            get
            {
                return roundedCornerRadius;
            }
            set
            {
                roundedCornerRadius = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Frame colour while the box has the focus.
        /// </summary>
        public Color FocusedBorderColor { get; set; } = SystemColors.Highlight;

        /// <summary>
        /// Frame colour while the box does not have the focus.
        /// </summary>
        public Color UnfocusedBorderColor { get; set; } = SystemColors.ControlDark;

        /// <summary>
        /// Whether the top corners are drawn rounded; a box with a drop-down opened above it keeps
        /// them square so the two join.
        /// </summary>
        protected virtual bool RoundTopCorners => AllowRoundedCorners && RoundedCornerRadius > 0;

        /// <summary>
        /// Whether the bottom corners are drawn rounded; a box with a drop-down opened below it
        /// keeps them square so the two join.
        /// </summary>
        protected virtual bool RoundBottomCorners => AllowRoundedCorners && RoundedCornerRadius > 0;

        private void containedControl_LayoutChanged(object sender, System.EventArgs e)
        {
            updateTextPadding();
            PerformLayout();
        }

        private int containedControlWidth()
        {
            return containedControl != null && containedControl.Visible ? containedControl.Width : 0;
        }

        private void updateTextPadding()
        {
            base.TextPadding = new Padding(ownTextPadding.Left, ownTextPadding.Top, ownTextPadding.Right + containedControlWidth(), ownTextPadding.Bottom);
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            if (containedControl != null && containedControl.Visible)
            {
                // The control keeps its preferred size, right-aligned and vertically centred inside
                // the border.
                int border = BorderStyle == BorderStyle.None || !DrawBorder ? 0 : 1;
                Size size = containedControl.GetPreferredSize(Size.Empty);
                size.Height = System.Math.Min(size.Height, ClientSize.Height - 2 * border);
                containedControl.Bounds = new Rectangle(ClientSize.Width - border - size.Width, (ClientSize.Height - size.Height) / 2, size.Width, size.Height);
            }
        }

        protected override void OnGotFocus(System.EventArgs e)
        {
            base.OnGotFocus(e);
            Invalidate();
        }

        protected override void OnLostFocus(System.EventArgs e)
        {
            base.OnLostFocus(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            bool roundTop = RoundTopCorners;
            bool roundBottom = RoundBottomCorners;
            if (!DrawBorder || BorderStyle == BorderStyle.None || (!roundTop && !roundBottom))
            {
                return;
            }

            // The square frame drawn by the text box is covered: outside the rounded outline with
            // the parent's background, the outline itself in the border colour.
            Rectangle rectangle = ClientRectangle;
            rectangle.Width--;
            rectangle.Height--;
            SmoothingMode oldMode = e.Graphics.SmoothingMode;
            using (GraphicsPath path = ExtendedGraphics.GetRoundedRect(rectangle, RoundedCornerRadius, roundTop, roundBottom))
            using (Region outside = new Region(ClientRectangle))
            using (Brush background = new SolidBrush(Parent?.BackColor ?? BackColor))
            using (Pen pen = new Pen(Focused ? FocusedBorderColor : UnfocusedBorderColor))
            {
                outside.Exclude(path);
                e.Graphics.FillRegion(background, outside);
                e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                e.Graphics.DrawPath(pen, path);
            }
            e.Graphics.SmoothingMode = oldMode;
        }
    }
}
