/*
 * A popup whose border path has a triangular anchor pointing out of its right edge. The anchor's
 * width is reserved in three places: setPadding adds it to the right padding, ClientRectangle
 * subtracts it, and ClientSize adds it back to the window size. setRegion rebuilds the border path
 * and the window Region whenever anchor visibility, size or offset, or the form size changes.
 * OnPaint fills a gradient and strokes that path. While the form is shown with the anchor visible,
 * an application-wide message filter tracks mouse moves. It captures the mouse while the pointer
 * is over the anchor strip and raises the form's MouseLeave when the pointer leaves from there.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

using RenriVel.UI.Themes;
using RenriVel.Common.UI.Themes;

#endregion

namespace RenriVel.UI.Forms.SidebarForms
{
    /// <summary>
    /// Form to conform to the YouSendIt form design.
    /// </summary>
    public class FormSidebarDetails : FormPopup
    {
        #region Private member variables

        /// <summary>
        /// Negated in setRegion, so -20 places the anchor's top 20 pixels below
        /// ClientRectangle.Top.
        /// </summary>
        private int verticalOffset = -20;
        /// <summary>
        /// The width is reserved on the right; the tip sits at half the height.
        /// </summary>
        private Size anchorSize = new Size(10,20);
        private Padding clientPadding = new Padding(5);
        private GraphicsPath borderPath;
        private Pen borderPen;
        private object value;
        private bool anchorVisible;
        /// <summary>
        /// Non-null only between showing and hiding while the anchor is visible.
        /// </summary>
        private MouseMoveMessageFilter mouseMoveFilter;
        #endregion

        #region Protected member variables

        /// <summary>
        /// Font to use bold text with.
        /// </summary>
        protected Font boldFont;

        #endregion

        #region Public properties

        /// <summary>
        /// Gets or set the value.
        /// </summary>
        public virtual object Value
        {
            get { return value; }
            set { this.value = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the anchor should be drawn.
        /// </summary>
        public bool AnchorVisible
        {
            get { return anchorVisible; }
            set
            {
                // Skipping equal values avoids rebuilding the region.
                if (anchorVisible != value)
                {
                    anchorVisible = value;
                    setPadding();
                    setRegion();
                }
            }
        }

        /// <summary>
        /// Gets or sets the anchor's vertical offset.
        /// </summary>
        public int VerticalOffset
        {
            get { return verticalOffset; }
            set
            {
                if (verticalOffset != value)
                {
                    verticalOffset = value;
                    setRegion();
                }
            }
        }

        /// <summary>
        /// Gets or sets the size of the anchor.
        /// </summary>
        public Size AnchorSize
        {
            get { return anchorSize; }
            set
            {
                // The setter recomputes even when the value is unchanged.
                anchorSize = value;
                setPadding();
                setRegion();
            }
        }

        /// <summary>
        /// Gets or sets the padding of the client.
        /// </summary>
        public Padding ClientPadding
        {
            get { return clientPadding; }
            set
            {
                clientPadding = value;
                // Client padding affects only Padding, not the border path.
                setPadding();
            }
        }

        /// <summary>
        /// Gets the rectangle that represents the portion of the form that can be used to draw.
        /// </summary>
        public new Rectangle ClientRectangle
        {
            get
            {
                Rectangle rect = base.ClientRectangle;
                // Example: a 294-wide window with a 10-wide anchor gives 284.
                if (anchorVisible)
                    rect.Width -= AnchorSize.Width;

                return rect;
            }
        }

        /// <summary>
        /// Gets or sets the height and width of the client area of a form.
        /// </summary>
        public new Size ClientSize
        {
            get { return ClientRectangle.Size; }
            set
            {
                //Since the size of the window includes the anchor, we need to add its extra width then.
                Size = new Size(value.Width + anchorSize.Width, value.Height);
                setRegion();
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Initialise an instance of the <see cref="FormSidebarDetails"/> class.
        /// </summary>
        public FormSidebarDetails()
        {
            // The ClientSize assignment inside resolves to the new property, so the window becomes
            // 294 wide.
            InitializeComponent();

            boldFont = PaintUtils.CreateFont(Font, FontStyle.Bold);
            // The pen is centred on the path, so its outer half falls outside the Region and is
            // clipped.
            borderPen = new Pen(ThemeManager.Instance.ActiveTheme.SidebarPopupFormBorder, 2f);
            borderPen.Alignment = PenAlignment.Center;
            // The field starts false, so the setter runs setPadding and setRegion; the next two
            // calls repeat them.
            AnchorVisible = true;
            setPadding();
            setRegion();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // FormSidebarDetails
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.Name = "FormSidebarDetails";
            this.ResumeLayout(false);

        }
        #endregion

        #region Overrides

        /// <summary>
        /// Sets the theme on the form.
        /// </summary>
        protected override void setTheme(RenriVel.Common.UI.Themes.IColorTheme theme)
        {
            base.setTheme(theme);
            ForeColor = ThemeManager.Instance.ActiveTheme.SidebarPopupFormForeground;
        }

        /// <summary>
        /// Occurs before the form is shown.
        /// </summary>
        protected override void OnFormShowing(EventArgs e)
        {
            base.OnFormShowing(e);

            // The null check keeps a second showing from registering another filter.
            if (anchorVisible && mouseMoveFilter == null)
            {
                mouseMoveFilter = new MouseMoveMessageFilter(this);
                mouseMoveFilter.MouseLeave += new EventHandler(mouseMoveFilter_MouseLeave);
                Application.AddMessageFilter(mouseMoveFilter);
            }
        }

        /// <summary>
        /// Occurs when the form is hidden.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnFormHidden(EventArgs e)
        {
            base.OnFormHidden(e);

            if (anchorVisible)
            {
                // Unregisters the filter and clears it, so the next showing creates a fresh one.
                Application.RemoveMessageFilter(mouseMoveFilter);
                mouseMoveFilter = null;
            }
        }

        /// <summary>
        /// Occurs when the form is painted.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Fills the whole window, anchor included; the Region clips it to the path.
            Rectangle rect = new Rectangle(
                0,
                0,
                Width,
                Height);

            using (LinearGradientBrush brush = new LinearGradientBrush(rect,
                ThemeManager.Instance.ActiveTheme.SidebarPopupFormBackgroundStart,
                ThemeManager.Instance.ActiveTheme.SidebarPopupFormBackgroundEnd,
                LinearGradientMode.BackwardDiagonal))
            {
                e.Graphics.FillRectangle(brush, rect);
            }

            // The constructor's setRegion ensures borderPath exists before the first paint.
            e.Graphics.DrawPath(borderPen, borderPath);
        }

        /// <summary>
        /// Occurs when the size of the form changes.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            setRegion();
        }

        #endregion

        #region Private methods

        private class MouseMoveMessageFilter : IMessageFilter
        {
            private const int WM_MOUSEMOVE = 0x200;
            private FormSidebarDetails form;
            private bool mouseOver;

            public event EventHandler MouseLeave;
            protected virtual void OnMouseLeave(EventArgs e)
            {
                EventHandler eh = MouseLeave;
                if (eh != null)
                    eh(this, e);
            }

            #region IMessageFilter Members

            /// <summary>
            /// Always returns false, so no message is consumed.
            /// </summary>
            public bool PreFilterMessage(ref Message m)
            {
                if (m.Msg == WM_MOUSEMOVE && form != null && !form.IsDisposed)
                {
                    Rectangle rect = form.Bounds;
                    // Bounds and MousePosition are both in screen coordinates.
                    if (rect.Contains(Control.MousePosition))
                    {
                        mouseOver = true;
                        // The mouse is captured only while the pointer is inside the window but
                        // outside the narrowed client rectangle, that is, over the anchor strip.
                        if (!form.ClientRectangle.Contains(form.PointToClient(Control.MousePosition)))
                            form.Capture = true;
                        else
                            form.Capture = false;
                    }
                    else
                    {
                        // MouseLeave fires only when the pointer left while captured, so a direct
                        // exit from the client area does not raise it here.
                        if (mouseOver && form.Capture)
                            OnMouseLeave(EventArgs.Empty);
                        mouseOver = false;
                        form.Capture = false;
                    }
                }

                return false;
            }
	        #endregion

            public MouseMoveMessageFilter(FormSidebarDetails form)
            {
                this.form = form;
            }
        }

        /// <summary>
        /// Forwards the event to the form's own MouseLeave subscribers.
        /// </summary>
        private void mouseMoveFilter_MouseLeave(object sender, EventArgs e)
        {
            OnMouseLeave(e);
        }

        private void setPadding()
        {
            // Example: right padding 5 plus anchor width 10 gives 15.
            int rightPadding = anchorVisible ? ClientPadding.Right + anchorSize.Width : ClientPadding.Right;
            Padding = new Padding(ClientPadding.Left, ClientPadding.Top, rightPadding, ClientPadding.Bottom);
        }

        private void setRegion()
        {
            borderPath = new GraphicsPath();
            if (anchorVisible)
            {
                // Integer division: a height of 21 gives 10, so the drawn anchor is 20 tall.
                int halfAnchorHeight = anchorSize.Height / 2;
                int vertOffset = -verticalOffset;
                // With ClientRectangle (0,0,284,262), width 294, offset -20 and height 20, the
                // points are (284,0), (284,20), (294,30), (284,40), (284,262), (0,262) and (0,0).
                borderPath.AddLines(new Point[] {
                    new Point(ClientRectangle.Right, ClientRectangle.Top),
                    new Point(ClientRectangle.Right, ClientRectangle.Top + vertOffset),
                    new Point(Width, ClientRectangle.Top + vertOffset + halfAnchorHeight),
                    new Point(ClientRectangle.Right, ClientRectangle.Top + vertOffset + (2 * halfAnchorHeight)),
                    new Point(ClientRectangle.Right, ClientRectangle.Bottom),
                    new Point(ClientRectangle.Left, ClientRectangle.Bottom),
                    new Point(ClientRectangle.Left, ClientRectangle.Top)
                });
                borderPath.CloseAllFigures();
            }
            else
            {
                borderPath.AddRectangle(ClientRectangle);
            }

            // The Region is applied only at run time, so the designer shows the full rectangle.
            if (!UIUtils.DesignMode)
                Region = new Region(borderPath);
        }

        #endregion
    }
}
