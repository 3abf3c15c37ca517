using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Themes;
using RenriVel.ErrorReporter;
using RenriVel.UI.BalloonDetail;
using RenriVel.UI.Controls.DetailControls;
using RenriVel.Utils;
using RenriVel.UI.Controls;
using RenriVel.UI.Controls.Calendar;
using RenriVel.Accounts;
#if WIN
using RenriVel.WinApi;
#endif

namespace RenriVel.UI.Forms
{
    /// <summary>
    /// A form that shows a balloon form that can contain contents. Customize by passing a detail control to the constructor.
    /// </summary>
    /// <remarks>The balloon is fixed to an anchor. You can use this form on toolbuttons, tabs, etc or any control which
    /// have a fixed location (window). You can even use it on other components, you just have to set the <see cref="FormAlignment"/> and specify the anchor yourself by using 
    /// the <see cref="PixelAnchorPosition"/> property.</remarks>
    public class FormBalloonDetail : FormPopup
    {
        private static Size defaultAnchorSize = new Size(20, 10);
        private Size anchorSize = defaultAnchorSize;
        private int cornerRadius = 5;
        private BalloonAlignment? formAlignment = BalloonAlignment.Right;
        private readonly ControlBalloonDetail detailControl;
        
        /// <summary>
        /// Gets the detail control shown in the form
        /// </summary>
        /// <remarks>Access this control to add headers and other fields shown in the control. 
        /// The form is automatically updated when changes in the control happens</remarks>
        public ControlBalloonDetail DetailControl
        {
            get { return detailControl; }
        }

        /// <summary>
        /// Gets or sets where the anchor is located. The anchor specifies which side of the form the anchor is displayed on, and where.
        /// If <c>null</c>, the balloon is displayed without an anchor.
        /// </summary>
        [DefaultValue(BalloonAlignment.Right)]
        public virtual BalloonAlignment? FormAlignment
        {
            get
            {
                return formAlignment;
            }
            set
            {
                if (formAlignment == value) return;

                formAlignment = value;
                setPadding();
                UpdateSize(); //Padding is calculated in the end, no by the base class, therefore we need this call
                setRegion();
                OnFormAlignmentChanged();
                updateLayeredBackground(true);
            }
        }

        /// <summary>
        /// Gets the content rectangle in client coordinates (ie. inside the padding)
        /// </summary>
        public Rectangle ContentRectangle
        {
            get
            {
                //At least in MacOs, we need to adjust the position a little bit due to window rendering
                int adjust = OperatingSystem.IsMacOS() ? 1 : 0;
                return new Rectangle(
                    ClientRectangle.X + Padding.Left - adjust,
                    ClientRectangle.Y + Padding.Top - adjust,
                    ClientRectangle.Width - Padding.Horizontal + adjust * 2,
                    ClientRectangle.Height - Padding.Vertical + adjust * 2); ;
            }
        }

        /// <summary>
        /// Gets the size of the anchor
        /// </summary>
        public Size AnchorSize
        {
            get { return anchorSize; }
        }

        /// <summary>
        /// Gets or sets the data of the form. The data is displayed in the detail control.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object Value
        {
            get { return detailControl?.Value; }
            set { SetValue(value); }
        }

        /// <summary>
        /// Gets or sets the font of the form.
        /// </summary>
        public override Font Font
        {
            get { return base.Font; }
            [param: AllowNull]
            set
            {
                base.Font = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the space between the balloon's edge and the content that derived balloons
        /// draw or lay out themselves.
        /// </summary>
        public Padding ClientPadding { get; set; }

        private Font? captionFont;

        /// <summary>
        /// The font of the caption that derived balloons draw: the form's font in bold.
        /// </summary>
        protected Font CaptionFont
        {
            get
            {
                if (captionFont == null || captionFont.FontFamily.Name != Font.FontFamily.Name || captionFont.Size != Font.Size)
                {
                    captionFont?.Dispose();
                    captionFont = new Font(Font, FontStyle.Bold);
                }
                return captionFont;
            }
        }

        /// <summary>
        /// Gets or sets the caption to use, if needed by the <see cref="DetailControl"/>.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Caption
        {
            get { return detailControl?.Caption ?? string.Empty; }
            set
            {
                detailControl.Caption = value;
                PerformLayout();
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets pixel position of the center of the anchor in the anchor. The position is specified in pixels starting at 0.
        /// </summary>
        /// <remarks>This property is only used when a <see cref="FormAlignment"/> has been set (ie. not <c>null</c>)</remarks>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int PixelAnchorPosition
        {
            get { return pixelAnchorPosition; }
            set
            {
                if (pixelAnchorPosition != value)
                {
                    pixelAnchorPosition = value;
                    setRegion();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets additional information supplied from the detail control
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual object AdditionalInfo
        {
            get { return detailControl?.AdditionalInfo; }
            set { detailControl.AdditionalInfo = value; }
        }

        /// <summary>
        /// Gets or sets whether the form should get compatible theme background or use fixed themed colors
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IgnoreThemeBackground { get; set; }


        protected Color borderColor;
        protected Color backColor1;
        protected Color backColor2;
        private int pixelAnchorPosition;
        protected GraphicsPath borderPath;

        protected Color BorderColor
        {
            get { return borderColor; }
            set { borderColor = value; }
        }

        /// <summary>
        /// We have to do this because the size of our window must include client size, padding and the anchor size. There is no other nice way to do it currently.
        /// </summary>
        private void setPadding()
        {
            if (UIUtils.DesignMode)
            {
                return;
            }

            bool isMacOS = OperatingSystem.IsMacOS();
            int leftOffset = isMacOS ? 1 : 0;
            int topOffset = isMacOS ? 1 : 0;
            int rightOffset = isMacOS ? 1 : 0;
            int bottomOffset = isMacOS ? 1 : 0;

            if (formAlignment.HasValue)
            {
                switch (formAlignment.Value)
                {
                    case BalloonAlignment.Bottom:
                        topOffset += AnchorSize.Height;
                        break;
                    case BalloonAlignment.Top:
                        bottomOffset += AnchorSize.Height;
                        break;
                    case BalloonAlignment.Left:
                        rightOffset += AnchorSize.Height;
                        break;
                    case BalloonAlignment.Right:
                        leftOffset += AnchorSize.Height;
                        break;
                }
            }

            Padding = new Padding(leftOffset, topOffset, rightOffset, bottomOffset);
        }

        /// <summary>
        /// Creates the form.
        /// </summary>
        protected FormBalloonDetail()
        {
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        }

        /// <summary>
        /// Creates the form.
        /// </summary>
        /// <param name="detailControl">The detail control to display in this form</param>
        public FormBalloonDetail(ControlBalloonDetail detailControl) : this()
        {
            this.detailControl = detailControl;
            Controls.Add(detailControl);
            ShadowSize = 5;
            formAlignment = BalloonAlignment.Right;
            pixelAnchorPosition = Width / 4;

            detailControl.PaintBackground += DetailControl_PaintBackground;
        }

        /// <summary>
        /// Initializes the form.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            anchorSize = ScaleUtils.Scale(this, defaultAnchorSize);
            setPadding();
        }

        /// <summary>
        /// Sets the region and the colors when the form is loaded.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            loaded = true;
            setRegion();
            UpdateColors();
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            if (levent.AffectedProperty == nameof(PreferredSize))
            {
                // Readjust size, run when contents in form changed
                detailControl.Size = detailControl.GetPreferredSize(Size.Empty);
                UpdateSize();
            }

            // Set location of control every time in order to keep position
            detailControl.Location = new Point(Padding.Left, Padding.Top);
            base.OnLayout(levent);
        }

        /// <summary>
        /// Creates the parameters of a form.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                    cp.ClassStyle |= 0x20000; // CS_DROPSHADOW

                if (detailControl?.NoActivate == true)
                {
                    // Do not activate window on click
                    cp.ExStyle |= (int)global::WinApi.Win32.WindowExStyles.WS_EX_NOACTIVATE;
                }

                return cp;
            }
        }

        public virtual bool SetValue(object value)
        {
            detailControl.SetValue(value);

            // Adjust size
            detailControl.Size = detailControl.GetPreferredSize(Size.Empty);
            UpdateSize();
            return true;
        }

        public virtual bool IsValueSupported(object value)
        {
            return detailControl.IsValueSupported(value);
        }

        /// <summary>
        /// Occurs when <paramref name="theme"/> is changed
        /// </summary>
        /// <param name="theme">New theme</param>
        protected override void setTheme(IColorTheme theme)
        {
            base.setTheme(theme);

            UpdateColors();
        }

        protected Control? FindDialogsOwner()
        {
            // Popup forms in the owner chain are skipped, so dialogs are owned by the first form
            // that is not a popup; the result may be null.
            var owner = Owner;
            while (owner is not null && owner is FormPopup)
                owner = owner.Owner;

            return owner;
        }

        public void UpdateColors()
        {
            IColorTheme theme = ThemeManager.Instance.GetActiveTheme(this);

            backBrush?.Dispose();
            backBrush = null;

            backColor1 = theme.PopupFormBackgroundStart;
            backColor2 = theme.PopupFormBackgroundEnd;
            borderColor = theme.PopupFormBorder;
            
            ForeColor = theme.PopupFormForeground;
        }

        private void setRegion()
        {
            if (borderPath != null)
            {
                borderPath.Dispose();
            }

            if (formAlignment == null)
            {
                //No anchor is shown, just update the region of the window
                borderPath = new GraphicsPath();
                borderPath.AddRectangle(ContentRectangle);
                SetWindowRegion(borderPath);
                return;
            }

            borderPath = new GraphicsPath();
            
            //Client rectangle
            Rectangle clientRect = ContentRectangle;

            //Anchor points
            Point[] points = getAnchorPoints(clientRect);

            //The corners
            int cornerRadius = Math.Max(0, this.cornerRadius - 1); 
            Rectangle cornerRect = new Rectangle(clientRect.Left, clientRect.Top, cornerRadius*2, cornerRadius*2);

            //The primary rectangle and the anchor
            switch (FormAlignment)
            {
                case BalloonAlignment.Bottom:
                    borderPath.AddLines(new Point[] { new Point(clientRect.Left + cornerRadius, clientRect.Top), points[0], points[1], points[2], new Point(clientRect.Right-cornerRadius, clientRect.Top) });
                    break;
                default:
                    borderPath.AddLine(new Point(clientRect.Left + cornerRadius, clientRect.Top), new Point(clientRect.Right - cornerRadius, clientRect.Top));
                    break;
            }

            //Top right corner
            if (cornerRadius != 0)
            {
                cornerRect.X = clientRect.Right - cornerRect.Width;
                borderPath.AddArc(cornerRect, 270, 90);
            }            

            //The primary rectangle and the anchor
            switch (FormAlignment)
            {
                case BalloonAlignment.Left:
                    borderPath.AddLines(new Point[] { new Point(clientRect.Right, clientRect.Top+cornerRadius), points[0], points[1], points[2], new Point(clientRect.Right, clientRect.Bottom - cornerRadius) });
                    break;
                default:
                    borderPath.AddLine(new Point(clientRect.Right, clientRect.Top + cornerRadius), new Point(clientRect.Right, clientRect.Bottom - cornerRadius));
                    break;
            }

            //Bottom right corner
            if (cornerRadius != 0)
            {
                cornerRect.Y = clientRect.Bottom - cornerRect.Height;
                borderPath.AddArc(cornerRect, 0, 90);
            }

            //The primary rectangle and the anchor
            switch (FormAlignment)
            {
                case BalloonAlignment.Top:
                    borderPath.AddLines(new Point[] { new Point(clientRect.Right - cornerRadius, clientRect.Bottom), points[0], points[1], points[2], new Point(clientRect.Left + cornerRadius, clientRect.Bottom) });
                    break;
                default:
                    borderPath.AddLine(new Point(clientRect.Right - cornerRadius, clientRect.Bottom), new Point(clientRect.Left + cornerRadius, clientRect.Bottom));
                    break;
            }
            
            //Bottom left corner
            if (cornerRadius != 0)
            {
                cornerRect.X = ContentRectangle.Left;
                borderPath.AddArc(cornerRect, 90, 90);
            }

            //The primary rectangle and the anchor
            switch (FormAlignment)
            {
                case BalloonAlignment.Right:
                    borderPath.AddLines(new Point[] { new Point(clientRect.Left, clientRect.Bottom-cornerRadius), points[0], points[1], points[2], new Point(clientRect.Left, clientRect.Top + cornerRadius) });
                    break;
                default:
                    borderPath.AddLine(new Point(clientRect.Left, clientRect.Bottom - cornerRadius), new Point(clientRect.Left, clientRect.Top + cornerRadius));
                    break;
            }
            
            //Top left corner
            if (cornerRadius != 0)
            {
                cornerRect.Y = ContentRectangle.Top;
                borderPath.AddArc(cornerRect, 180, 90);
            }

            // Set clip region
            if (!UIUtils.DesignMode)
            {
                SetWindowRegion(borderPath);
            }
        }

        private void SetWindowRegion(GraphicsPath path)
        {
            Region newRegion = new Region(path);
            Region oldRegion = Region;
            Region = newRegion;
            oldRegion?.Dispose();
        }

        /// <summary>
        /// Sets the size of the form to the size of the detail control plus the padding
        /// </summary>
        private void UpdateSize()
        {
            Size = detailControl.Size + Padding.Size;
        }

        /// <summary>
        /// Updates the background bitmap
        /// </summary>
        protected override void updateBackgroundBitmap()
        {
            //We do no longer have shadow on Mac OS X since we cannot handle noclip draws of shadow bitmaps.
            //To support shadow again, we must find another rendering way.

            if (backgroundBitmap != null)
            {
                backgroundBitmap.Dispose();
                backgroundBitmap = null;
            }

            if (Width == 0 || Height == 0 || !IsHandleCreated || ShadowSize == 0)
            {
                return;
            }

            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
            {
                //We do not support shadowbitmap for other systems currently
                //--> used for macosx currently
                return;
            }

            try
            {
                Size contentSize = ContentRectangle.Size;
                Size bitmapSize = new Size(Width + 2 * ShadowSize, Height + 2 * ShadowSize);
                backgroundBitmap = CommonPaintUtils.CreateShadowBitmap(bitmapSize,
                    new Rectangle(ContentRectangle.Left + ShadowSize, ContentRectangle.Top + ShadowSize,
                        contentSize.Width, contentSize.Height), ShadowSize, cornerRadius, RoundedCornerSides.All, 34);
            }
            catch (ArgumentException ex)
            {
                ex.Data["IsDisposed"] = IsDisposed;
                Program.ErrorReporterFactory.Create().ReportException(ex, ReporterMode.Silent);
            }
        }

        protected virtual void OnFormAlignmentChanged()
        {
            // Set location of control every start in order to draw it correctly
            detailControl.Location = new Point(Padding.Left, Padding.Top);
        }

        private bool loaded;

        /// <summary>
        /// Occurs when the size of the form changes
        /// </summary>
        /// <param name="e">Event arguments</param>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            if (loaded)
            {
                setRegion();
            }

            backBrush?.Dispose();
            backBrush = null;
        }

        /// <summary>
        /// Scales all zoomable elements
        /// </summary>
        /// <param name="factor">Zoom factor</param>
        /// <param name="specified">Specified zoom bounds</param>
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            base.ScaleControl(factor, specified);

            anchorSize = ScaleUtils.Scale(this, defaultAnchorSize);
            setPadding();
        }

        private void DetailControl_PaintBackground(object sender, PaintEventArgs e)
        {
            if (!IgnoreThemeBackground)
            {
                e.Graphics.FillRectangle(GetBackBrush(), 
                    new Rectangle(-detailControl.Left, -detailControl.Top, detailControl.Width + detailControl.Left + 1, detailControl.Height + detailControl.Top + 1));
            }

            // Skip drawing border on macOS
            if (!OperatingSystem.IsMacOS())
            {
                // Draw a border around
                using (Pen borderPen = new Pen(borderColor, 1))
                {
                    drawDetailControlBorder(e.Graphics, borderPen);
                }
            }
        }

        /// <summary>
        /// Occurs when the background color should be painted
        /// </summary>
        /// <param name="e">Event arguments</param>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);

            if (borderPath != null)
            {
                //Set clip
                e.Graphics.SetClip(borderPath);

                if (!IgnoreThemeBackground)
                {
                    //Create client rectangle
                    Rectangle rect = new Rectangle(0, 0, Width, Height);

                    e.Graphics.FillRectangle(GetBackBrush(), rect);
                }

                if (!OperatingSystem.IsMacOS())
                {
                    //Draw border
                    using (Pen borderPen = new Pen(borderColor, 2))
                    {
                        borderPen.Alignment = PenAlignment.Center;
                        drawAnchorBorder(e.Graphics, borderPen);
                    }
                }
                
                e.Graphics.ResetClip();


            }
        }

        private Brush? backBrush;

        private Brush GetBackBrush()
        {
            //Create client rectangle
            Rectangle rect = new Rectangle(0, 0, Width, Height);

            return backBrush ?? (backBrush = CommonPaintUtils.CreateLinearGradientBrush(rect, backColor1, backColor2,
                LinearGradientMode.BackwardDiagonal));
        }

        private void drawAnchorBorder(Graphics graphics, Pen borderPen)
        {
            if (formAlignment == null)
            {
                return;
            }

            SmoothingMode oldMode = graphics.SmoothingMode;
            PixelOffsetMode oldPixelOffsetMode = graphics.PixelOffsetMode;

            graphics.SmoothingMode = SmoothingMode.AntiAlias;

            if (FormAlignment == BalloonAlignment.Bottom || FormAlignment == BalloonAlignment.Top)
            {
                graphics.PixelOffsetMode = PixelOffsetMode.Half;
            }
            
            graphics.DrawLines(borderPen, getAnchorPoints(ContentRectangle));

            graphics.SmoothingMode = oldMode;
            graphics.PixelOffsetMode = oldPixelOffsetMode;
        }

        private Point[] getAnchorPoints(Rectangle client)
        {
            //Half anchor position
            int anchorHalfPos = anchorSize.Width/2;
            int anchorStartPos = pixelAnchorPosition - anchorHalfPos;

            //Platform offset from Win32, GTK etc.
            int platformOffset = -BalloonManager.PlatformOffset;

            switch (FormAlignment)
            {
                case BalloonAlignment.Bottom:
                    return new Point[] { new Point(client.Left + anchorStartPos + platformOffset, client.Top), new Point(client.Left + anchorStartPos + anchorHalfPos, platformOffset), new Point(client.Left + anchorStartPos + 2 * anchorHalfPos - platformOffset, client.Top) };
                case BalloonAlignment.Left:
                    return new Point[] { new Point(client.Right, client.Top + anchorStartPos + platformOffset), new Point(Width - platformOffset, client.Top + anchorStartPos + anchorHalfPos), new Point(client.Right, client.Top + anchorStartPos + 2 * anchorHalfPos - platformOffset) };
                case BalloonAlignment.Top:
                    return new Point[] { new Point(client.Left + anchorStartPos + 2 * anchorHalfPos - platformOffset, client.Bottom), new Point(client.Left + anchorStartPos + anchorHalfPos, Height - platformOffset), new Point(client.Left + anchorStartPos + platformOffset, client.Bottom) };
                case BalloonAlignment.Right:
                    return new Point[] { new Point(client.Left, client.Top + anchorStartPos + 2 * anchorHalfPos - platformOffset), new Point(platformOffset, client.Top + anchorStartPos + anchorHalfPos), new Point(client.Left, client.Top + anchorStartPos + platformOffset) };
            }

            return Array.Empty<Point>();
        }
        
        /// <summary>
        /// Draws a border around the detail control
        /// </summary>
        private void drawDetailControlBorder(Graphics graphics, Pen borderPen)
        {
            using (GraphicsPath path = new GraphicsPath())
            {
                void AddCorner(Rectangle cornerRect, float startAngle, float sweepAngle)
                {
                    if (this.cornerRadius > 0)
                    {
                        path.AddArc(cornerRect, startAngle, sweepAngle);
                    }
                    else
                    {
                        // Escape exception for zero cornerRadius
                        path.AddLine(path.GetLastPoint(), cornerRect.Location);
                    }
                }

                Rectangle clientRect = new Rectangle(0, 0, detailControl.Width - 1, detailControl.Height - 1);
                int corners = this.cornerRadius * 2;
                Rectangle cornerRect = new Rectangle(clientRect.Left, clientRect.Top, corners, corners);
                Rectangle upperRightCornerRect = new Rectangle(clientRect.Right - corners, clientRect.Top, corners, corners);
                Rectangle lowerRightCornerRect = new Rectangle(clientRect.Right - corners, clientRect.Bottom - corners, corners, corners);
                Rectangle lowerLeftCornerRect = new Rectangle(clientRect.Left, clientRect.Bottom - corners, corners, corners);

                // Calculate locations of arrows pointing to the anchor (in the form)
                Point[] arrowPoints = null;
                if (formAlignment != null)
                {
                    // Alter locations to adjust for the padding of the form
                    arrowPoints = getAnchorPoints(ContentRectangle);
                    for (int i = 0; i < arrowPoints.Length; i++)
                    {
                        arrowPoints[i] = new Point(arrowPoints[i].X - Padding.Left, arrowPoints[i].Y - Padding.Top);
                    }
                }

                //The primary rectangle and the anchor
                switch (FormAlignment)
                {
                    case BalloonAlignment.Bottom:
                        path.AddLine(arrowPoints[2].X-1, clientRect.Top, clientRect.Right - this.cornerRadius, clientRect.Top);

                        //Top right corner
                        AddCorner(upperRightCornerRect, 270, 90);

                        //Bottom right corner
                        AddCorner(lowerRightCornerRect, 0, 90);

                        //Bottom left corner
                        AddCorner(lowerLeftCornerRect, 90, 90);

                        //Top left corner
                        AddCorner(cornerRect, 180, 90);

                        path.AddLine(clientRect.Left + this.cornerRadius, clientRect.Top, arrowPoints[0].X + 1, clientRect.Top);
                        break;
                    default:
                        //The primary rectangle and the anchor
                        switch (FormAlignment)
                        {
                            case BalloonAlignment.Left:
                                path.AddLine(clientRect.Right, arrowPoints[2].Y-1, clientRect.Right, clientRect.Bottom - this.cornerRadius);

                                //Bottom right corner
                                AddCorner(lowerRightCornerRect, 0, 90);

                                //Bottom left corner
                                AddCorner(lowerLeftCornerRect, 90, 90);

                                //Top left corner
                                AddCorner(cornerRect, 180, 90);

                                //Top right corner
                                AddCorner(upperRightCornerRect, 270, 90);

                                path.AddLine(clientRect.Right, clientRect.Top + this.cornerRadius, clientRect.Right, arrowPoints[0].Y + 1);
                                break;
                            default:
                                //The primary rectangle and the anchor
                                switch (FormAlignment)
                                {
                                    case BalloonAlignment.Top:
                                        path.AddLine(arrowPoints[2].X+1, clientRect.Bottom, clientRect.Left + this.cornerRadius, clientRect.Bottom);

                                        //Bottom left corner
                                        AddCorner(lowerLeftCornerRect, 90, 90);

                                        //Top left corner
                                        AddCorner(cornerRect, 180, 90);

                                        //Top right corner
                                        AddCorner(upperRightCornerRect, 270, 90);

                                        //Bottom right corner
                                        AddCorner(lowerRightCornerRect, 0, 90);

                                        path.AddLine(clientRect.Right - this.cornerRadius, clientRect.Bottom, arrowPoints[0].X - 1, clientRect.Bottom);
                                        break;
                                    default:
                                        //The primary rectangle and the anchor
                                        switch (FormAlignment)
                                        {
                                            case BalloonAlignment.Right:
                                                path.AddLine(clientRect.Left, arrowPoints[2].Y+1, clientRect.Left, clientRect.Top + this.cornerRadius);

                                                //Top left corner
                                                AddCorner(cornerRect, 180, 90);

                                                //Top right corner
                                                AddCorner(upperRightCornerRect, 270, 90);

                                                //Bottom right corner
                                                AddCorner(lowerRightCornerRect, 0, 90);

                                                //Bottom left corner
                                                AddCorner(lowerLeftCornerRect, 90, 90);

                                                path.AddLine(clientRect.Left, clientRect.Bottom - this.cornerRadius, clientRect.Left, arrowPoints[0].Y - 1);
                                                break;
                                            default:
                                                AddCorner(cornerRect, 180, 90);

                                                AddCorner(upperRightCornerRect, 270, 90);

                                                AddCorner(lowerRightCornerRect, 0, 90);

                                                AddCorner(lowerLeftCornerRect, 90, 90);

                                                path.CloseFigure();
                                                break;
                                        }
                                        break;
                                }
                                break;
                        }
                        break;
                }

                SmoothingMode origMode = graphics.SmoothingMode;
                graphics.SmoothingMode = SmoothingMode.AntiAlias;

                graphics.DrawPath(borderPen, path);
                graphics.SmoothingMode = origMode;
            }
        }

        protected override void OnFormShowing(EventArgs e)
        {
            base.OnFormShowing(e);

            // Register message filter
            if (mouseMoveFilter == null)
            {
                mouseMoveFilter = new MouseMoveMessageFilter(this);
                mouseMoveFilter.MouseLeave += mouseMoveFilter_MouseLeave;
                Application.AddMessageFilter(mouseMoveFilter);
            }
        }

        /// <summary>
        /// Occurs when the balloon is hiding
        /// </summary>
        public virtual void BalloonHiding()
        {
            // Notify detail control
            detailControl?.FormHiding();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Closing detail control
            detailControl?.FormClosing(this, e);

            base.CloseReason = e.CloseReason;
            base.OnFormClosing(e);
        }

        private MouseMoveMessageFilter? mouseMoveFilter;

        /// <summary>
        /// Disposes the form. This will also dispose the <see cref="DetailControl">detail control</see>.
        /// </summary>
        /// <param name="disposing">Disposing</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                //Dispose drawn items
                borderPath?.Dispose();
                borderPath = null;
                Region oldRegion = Region;
                Region = null;
                oldRegion?.Dispose();

                if (mouseMoveFilter != null)
                {
                    Application.RemoveMessageFilter(mouseMoveFilter);
                    mouseMoveFilter.MouseLeave -= mouseMoveFilter_MouseLeave;
                    mouseMoveFilter = null;
                }
            }

            base.Dispose(disposing);
        }

        private void mouseMoveFilter_MouseLeave(object? sender, EventArgs e)
        {
            OnMouseLeave(e);
        }

        private class MouseMoveMessageFilter : IMessageFilter
        {
            private readonly FormBalloonDetail form;

            private bool mouseOver;

            public event EventHandler MouseLeave;

            protected virtual void OnMouseLeave(EventArgs e)
            {
                MouseLeave?.Invoke(this, e);
            }

            public bool PreFilterMessage(ref Message m)
            {
                // Skip if no form
                if (form == null || form.IsDisposed) return false;

                const int WM_MOUSEMOVE = 0x0200;

                if (m.Msg == WM_MOUSEMOVE)
                {
                    if (CommonUIUtils.IsInContextMenu(Control.MousePosition))
                    {
                        // Ignore moves over a context menu
                        return false;
                    }

                    // When inside form
                    if (form.Bounds.Contains(Control.MousePosition))
                    {
                        mouseOver = true;

                        if (form.Region?.IsVisible(form.PointToClient(Control.MousePosition)) == false)
                        {
                            // When outside visible region, capture mouse
                            form.Capture = true;

                            // Use the cursor of the form
                            if (Cursor.Current == null || !Cursor.Current.Equals(form.Cursor))
                            {
                                Cursor.Current = form.Cursor;
                            }
                        }
                        else
                        {
                            // Inside visible region, release mouse
                            form.Capture = false;
                        }
                    }
                    else
                    {
                        // Mouse has left form, invoke MouseLeave when it was captured and release
                        if (mouseOver && form.Capture)
                        {
                            OnMouseLeave(EventArgs.Empty);
                        }

                        mouseOver = false;
                        form.Capture = false;
                    }
                }

                return false;
            }

            public MouseMoveMessageFilter(FormBalloonDetail form)
            {
                this.form = form;
            }
        }


    }
}
