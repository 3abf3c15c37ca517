/*
 * Hosts a control under a clickable header that expands or collapses it inside a CustomToolStrip.
 * The strip splits its free height among expanded items, and GetPreferredSize takes that share, or
 * just the header height when collapsed. Clicking toggles the item, and a shift-click expands only
 * this one. Moving into the header sets a hover state that a 100 ms timer rechecks until the
 * cursor leaves, and hover adds an arrow to the header. Colours follow the active theme and are
 * reapplied when it changes.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing;

using RenriVel.UI.Themes;
using RenriVel.Common.UI.Themes;
using Timer = System.Windows.Forms.Timer;

namespace RenriVel.UI.Controls.ToolStripControls
{
    [System.ComponentModel.DesignerCategory("code")]
    [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.ToolStrip | ToolStripItemDesignerAvailability.StatusStrip)]
    public class ToolStripExpandableButton : ToolStripControlHost
    {
        /// <summary>
        /// Header strip height in pixels: font height plus 10, set by SetHeaderStyle.
        /// </summary>
        int headerHeight;

        Font headerFont;
        Color headerColor;
        TextFormatFlags headerFormat;
        CustomToolStrip customParent;
        bool mouseOver;
        Timer mouseOverTimer;
        Image image;
        bool expanded = true;
        /// <summary>
        /// Non-zero while OnBoundsChanged is moving the hosted control, so OnHostedControlResize
        /// ignores the resize this causes.
        /// </summary>
        int suspended;

        public ToolStripExpandableButton(Control control)
            : base(control)
        {
            // Runs first so headerHeight and the font exist before any layout or paint.
            SetHeaderStyle(true);

            InitializeComponent();

            mouseOverTimer = new Timer();
            mouseOverTimer.Interval = 100;
            mouseOverTimer.Tick += new EventHandler(mouseOverTimer_Tick);

            // The theme subscription and colouring are skipped in design mode.
            if (!UIUtils.DesignMode)
            {
                ThemeManager.Instance.ThemeChanged += new EventHandler(ThemeManager_ThemeChanged);

                setBackColor(control);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // A new delegate for the same target and method compares equal, so this removes the
            // handler added in the constructor. If none was added, it does nothing.
            ThemeManager.Instance.ThemeChanged -= new EventHandler(ThemeManager_ThemeChanged);

            base.Dispose(disposing);
        }

        void ThemeManager_ThemeChanged(object sender, EventArgs e)
        {
            setBackColor(this.Control);
        }
        protected void InitializeComponent()
        {
        }

        /// <summary>
        /// A SplitContainer gets the form background and every other control gets the spine
        /// background. The recursion applies this to all nested children too.
        /// </summary>
        private void setBackColor(Control control)
        {
            if (control is SplitContainer)
            {
                control.BackColor = ThemeManager.Instance.ActiveTheme.FormBackground;
            }
            else
            {
                control.BackColor = ThemeManager.Instance.ActiveTheme.LeftSpineBackground;
            }

            foreach (Control childControl in control.Controls)
            {
                setBackColor(childControl);
            }
        }

        /// <summary>
        /// Empty on purpose: base.OnSubscribeControlEvents is not called, so the hosted control's
        /// events are not hooked into this item. The same applies to unsubscribing below.
        /// </summary>
        protected override void OnSubscribeControlEvents(Control control)
        {
        }

        public Image ButtonImage
        {
            get
            {
                return image;
            }
            set
            {
                image = value;
            }
        }

        protected override void OnUnsubscribeControlEvents(Control control)
        {
        }

        protected override void OnClick(EventArgs e)
        {
            // A collapsed control is enabled and focused before the toggle expands it.
            if (!this.Expanded)
            {
                this.Control.Enabled = true;
                if (this.Control.CanFocus)
                {
                    this.Control.Focus();
                }
            }

            if ((Control.ModifierKeys & Keys.Shift) != 0)
            {
                customParent.SuspendLayout();

                // Every item in the parent strip must be a ToolStripExpandableButton, because this
                // loop casts each one. Suspending layout batches the PerformLayout call that each
                // Expanded setter makes.
                foreach (ToolStripExpandableButton item in customParent.Items)
                {
                    item.Expanded = (item == this);
                }

                customParent.ResumeLayout();
            }
            else
            {
                this.Expanded = !Expanded;
            }
            // After the toggle, this clears hover if the cursor is no longer over this header.
            CheckMouseOver();

            base.OnClick(e);
        }

        protected override void OnMouseMove(MouseEventArgs mea)
        {
            // Hover starts only inside the header strip. Other items' hover is cleared first, so
            // at most one header shows the arrow.
            if (mea.Y < headerHeight && !mouseOver)
            {
                foreach (ToolStripExpandableButton item in customParent.Items)
                {
                    item.EndMouseOver();
                }

                mouseOver = true;
                Invalidate();
                mouseOverTimer.Start();
            }

            base.OnMouseMove(mea);
        }

        private void CheckMouseOver()
        {

            if (mouseOver)
            {
                if (Parent != null)
                {
                    // Converts the cursor to parent coordinates, then to item-relative ones.
                    // Example: bounds top 100 and header 24, with the cursor at parent Y 110,
                    // gives relative Y 10, so hover stays. At Y 130 it ends. A null Parent also
                    // ends hover.
                    Point point = Parent.PointToClient(Cursor.Position);

                    Rectangle bounds = this.Bounds;
                    if (bounds.Contains(point))
                    {
                        point.X -= Bounds.Left;
                        point.Y -= Bounds.Top;

                        if (point.Y < headerHeight)
                        {
                            return;
                        }
                    }
                }

                EndMouseOver();
            }
        }

        private void EndMouseOver()
        {
            mouseOver = false;
            Invalidate();
            mouseOverTimer.Stop();
        }

        void mouseOverTimer_Tick(object sender, EventArgs e)
        {
            CheckMouseOver();
        }

        public override Size GetPreferredSize(Size constrainingSize)
        {
            Size computedSize = base.GetPreferredSize(constrainingSize);

            // Expanded items take the strip's computed share, and collapsed ones show only the
            // header. Width always matches the strip when there is one.
            if (customParent != null && this.Expanded)
            {
                computedSize.Height = customParent.OptimalExpandedSize;
            }
            else
            {
                computedSize.Height = this.CollapsedHeight;
            }


            if (customParent != null)
            {
                computedSize.Width = customParent.Width;
            }

            return computedSize;
        }

        protected override void OnParentChanged(ToolStrip oldParent, ToolStrip newParent)
        {
            // Removing the item (null parent) is allowed. Any parent other than a CustomToolStrip
            // throws.
            customParent = this.Parent as CustomToolStrip;

            if (customParent == null && this.Parent != null)
            {
                throw new InvalidOperationException("The ToolStripHostButton or a class derived from it cannot be added only to CustomToolStrip.");
            }

            base.OnParentChanged(oldParent, newParent);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            this.Owner.Renderer.DrawItemBackground(new ToolStripItemRenderEventArgs(
                e.Graphics,
                this));

            Rectangle rectangle;
            if (this.ButtonImage != null)
            {
                // The image sits at x=7, vertically centred in the header: header 24 and image 16
                // give y=4.
                e.Graphics.DrawImage(ButtonImage, new Rectangle(7, (headerHeight - ButtonImage.Height) / 2, ButtonImage.Width, ButtonImage.Height), new Rectangle(0, 0, ButtonImage.Width, ButtonImage.Height), GraphicsUnit.Pixel);
                // The text starts after the image at x=27. Its width shrinks by 16, or by 32 while
                // hovering, to leave room for the arrow. Example: width 200 with hover gives
                // 200-20-32=148.
                rectangle = new Rectangle(
                new Point(27, 0),
                new Size(this.Size.Width - 20 - (this.mouseOver ? 32 : 16), headerHeight));
            }
            else
            {
                rectangle = new Rectangle(
                new Point(7, 0),
                new Size(this.Size.Width - (mouseOver ? 32 : 16), headerHeight));
            }

            this.Owner.Renderer.DrawItemText(new ToolStripItemTextRenderEventArgs(
                e.Graphics,
                this,
                Text,
                rectangle,
                headerColor,
                headerFont,
                headerFormat));


            if (mouseOver)
            {
                using (Pen pen = new Pen(ThemeManager.Instance.ActiveTheme.ToolStripColors.ToolStripGradientBegin))
                {
                    // Expanded draws an upward triangle with its base underlined. Collapsed draws
                    // a downward triangle with a line along its right edge.
                    if (Expanded)
                    {
                        using (Brush brush = new SolidBrush(ThemeManager.Instance.ActiveTheme.LeftSpineActiveHeaderFontColor))
                        {
                            e.Graphics.FillPolygon(brush,
                                new Point[] {
                                new Point(Size.Width - 23, headerHeight/2 + 4),
                                new Point(Size.Width - 9, headerHeight/2 + 4),
                                new Point(Size.Width - 16, headerHeight/2 - 3)
                            });
                        }

                        e.Graphics.DrawLine(pen,
                            new Point(Size.Width - 22, headerHeight / 2 + 4),
                            new Point(Size.Width - 10, headerHeight / 2 + 4));
                    }
                    else
                    {
                        using (Brush brush = new SolidBrush(ThemeManager.Instance.ActiveTheme.LeftSpineInactiveHeaderFontColor))
                        {
                            e.Graphics.FillPolygon(brush,
                                new Point[] {
                                new Point(Size.Width - 22, headerHeight/2 - 3),
                                new Point(Size.Width - 10, headerHeight/2 - 3),
                                new Point(Size.Width - 16, headerHeight/2 + 3)
                            });
                        }

                        e.Graphics.DrawLine(pen,
                            new Point(Size.Width - 10, headerHeight / 2 - 3),
                            new Point(Size.Width - 16, headerHeight / 2 + 3));
                    }
                }
            }
        }

        protected override void OnBoundsChanged()
        {
            if (this.Control != null)
            {
                suspended++;
                // Places the control below the header, inset by the border width at each side and
                // the border height at the bottom. This replaces the base placement. Example:
                // bounds (0,0,200,300), border 1 and header 24 give (1,24,198,275).
                this.Control.Bounds = new Rectangle(
                    this.Bounds.Left + SystemInformation.BorderSize.Width,
                    this.Bounds.Top + headerHeight,
                    this.Bounds.Width - 2 * SystemInformation.BorderSize.Width,
                    this.Bounds.Height - SystemInformation.BorderSize.Height - headerHeight);
                suspended--;
            }
        }

        protected override void OnHostedControlResize(EventArgs e)
        {
            // Skips the base resize handling only while OnBoundsChanged is setting the control's
            // bounds.
            if (suspended == 0)
            {
                base.OnHostedControlResize(e);
            }
        }

        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
                // Repaints so the header shows the new text.
                Invalidate();
            }
        }

        private void SetHeaderStyle(bool expanded)
        {
            // A new Font is built on every call, at the menu font size plus one point.
            headerFont = new Font(
                "Tahoma",
                SystemFonts.MenuFont.SizeInPoints + 1,
                FontStyle.Bold);

            headerFormat = TextFormatFlags.EndEllipsis |
                TextFormatFlags.VerticalCenter;

            if (expanded)
            {
                headerColor = ThemeManager.Instance.ActiveTheme.LeftSpineActiveHeaderFontColor;
            }
            else
            {
                headerColor = ThemeManager.Instance.ActiveTheme.LeftSpineInactiveHeaderFontColor;
            }

            // Example: a font height of 14 gives a 24-pixel header.
            headerHeight = headerFont.Height + 10;

            Invalidate();
        }

        /// <summary>
        /// A collapsed item shows only its header.
        /// </summary>
        public int CollapsedHeight
        {
            get { return HeaderHeight; }
        }

        public int HeaderHeight
        {
            get { return headerHeight; }
        }

        /// <summary>
        /// Always reports true and ignores the setter, so the header stays clickable. Enabling is
        /// applied to the hosted control by Expanded instead.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                return true;
            }
            set
            {
                // Do nothing.
            }
        }

        [System.ComponentModel.Browsable(true)]
        public bool Expanded
        {
            get { return expanded; }
            set
            {
                // Order matters: the header style comes first, then the parent relayout recomputes
                // OptimalExpandedSize and resizes the items, and finally the hosted control is
                // enabled only while expanded.
                expanded = value;
                SetHeaderStyle(value);

                if (customParent != null)
                {
                    customParent.PerformLayout();
                }

                this.Control.Enabled = value;
            }
        }
    }
}
