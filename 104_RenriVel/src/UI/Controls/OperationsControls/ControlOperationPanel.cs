/*
 * Paints one running operation as a status icon, a bold caption, a detail line and a child
 * progress bar beneath them. The icon is chosen from the status type. When an account is given,
 * the account avatar and the status icon are composed into a bitmap. That bitmap is cached until
 * the status type changes, the control is rescaled or it is disposed. RecomputeLayout places the
 * icon, the two text rectangles and the bar, and OnPaint only reads them. Setting the progress or
 * its maximum takes the bar out of infinite mode, and an infinite flag passed to the constructor
 * only starts the bar in OnLoad.
 */
using RenriVel.Accounts;
using RenriVel.Common;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Themes;
using RenriVel.Commands;
using RenriVel.Utils;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.UI.Controls.OperationsControls
{
    public class ControlOperationPanel : UserControl
    {
        private string detail;
        private string caption;
        private readonly IAccount account;
        private Font boldFont;
        /// <summary>
        /// NoPrefix makes an '&amp;' in the caption or detail show literally instead of underlining
        /// the next character, and EndEllipsis cuts text that is too long for its rectangle.
        /// </summary>
        private readonly TextFormatFlags flags = TextFormatFlags.NoPadding | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix;
        private Rectangle captionRectangle;
        private Rectangle detailRectangle;
        private Rectangle imageRect;
        /// <summary>
        /// Composite of avatar and status icon, owned by this control; only filled when an account
        /// is present, and cleared through DisposeCachedImage.
        /// </summary>
        private Image cachedImage;
        private IContainer components;
        private ControlProgressBar controlProgressBar;
        private WorkerStatus.WorkerStatusType statusType;
        /// <summary>
        /// Holds the requested mode, which can be true before the bar animates, because the
        /// constructor stores it and only OnLoad starts the animation.
        /// </summary>
        private bool infiniteProgress;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Caption
        {
            get
            {
                return caption;
            }
            set
            {
                if (caption != value)
                {
                    caption = value;
                    Invalidate();
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Detail
        {
            get
            {
                return detail;
            }
            set
            {
                if (detail != value)
                {
                    detail = value;
                    Invalidate();
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int MaxProgress
        {
            get
            {
                return controlProgressBar.Maximum;
            }
            set
            {
                if (controlProgressBar.Maximum != value)
                {
                    // Setting a determinate maximum ends any infinite animation, so the bar shows
                    // counted progress from then on.
                    if (controlProgressBar.InfiniteOperationActive == true)
                    {
                        controlProgressBar.StopInfiniteProgress();
                    }
                    infiniteProgress = false;
                    controlProgressBar.Maximum = value;
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int Progress
        {
            get
            {
                return controlProgressBar.Value;
            }
            set
            {
                // Like MaxProgress, a new value ends infinite mode before it is applied.
                if (controlProgressBar.Value != value)
                {
                    if (controlProgressBar.InfiniteOperationActive == true)
                    {
                        controlProgressBar.StopInfiniteProgress();
                    }
                    infiniteProgress = false;
                    controlProgressBar.Value = value;
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool InifiniteProgress
        {
            get
            {
                return infiniteProgress;
            }
            set
            {
                if (infiniteProgress != value)
                {
                    infiniteProgress = value;
                    // True starts the animation and returns at once; false stops it only if the
                    // bar reports it as running.
                    if (value == true)
                    {
                        controlProgressBar.StartInfiniteProgress();
                        return;
                    }
                    else if (controlProgressBar.InfiniteOperationActive == true)
                    {
                        controlProgressBar.StopInfiniteProgress();
                    }
                    infiniteProgress = false;
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public WorkerStatus.WorkerStatusType StatusType
        {
            get
            {
                return statusType;
            }
            set
            {
                if (statusType != value)
                {
                    statusType = value;
                    // The icon depends on the status type, so the composite is dropped and rebuilt
                    // on the next paint.
                    DisposeCachedImage();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Icon edge length before ScaleUtils.Scale adjusts it for the control's scaling.
        /// </summary>
        private const int IMAGE_SIZE = 48;

        public ControlOperationPanel(IAccount account, string caption, string text, WorkerStatus.WorkerStatusType statusType, bool infiniteProgress) : base()
        {
            // Double buffering and painting everything in WM_PAINT keep the custom drawing from
            // flickering, and ResizeRedraw repaints on resize because the text widths follow the
            // control width.
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.UserPaint, true);
            InitializeComponent();
            SuspendLayout();
            this.caption = caption;
            this.detail = text;
            this.account = account;
            this.statusType = statusType;
            this.infiniteProgress = infiniteProgress;
            // Semibold copy of Font for the caption; OnFontChanged replaces it when Font changes.
            boldFont = FontCache.TryCreateSemiboldFont(Font);
            ResumeLayout();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing == true)
            {
                DisposeCachedImage();
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Without an account the icon is looked up on every paint and never cached; with an
            // account the composite is built once and reused.
            Image iconImage = cachedImage;
            if (iconImage == null)
            {
                RenriVel.Common.UI.ImageList.ImageList defaultIcon;
                PointF overlayIconOffset = PointF.Empty;
                switch (statusType)
                {
                    case WorkerStatus.WorkerStatusType.Delete:
                        defaultIcon = MultiResImageResources.TrashSmall;
                        break;
                    case WorkerStatus.WorkerStatusType.Send:
                        defaultIcon = MultiResImageResources.Send;
                        break;
                    case WorkerStatus.WorkerStatusType.Import:
                        defaultIcon = MultiResImageResources.Down;
                        // Import and Move pass a small horizontal offset for the overlay icon,
                        // which the other types leave at zero.
                        overlayIconOffset = new PointF(.0625f, 0f);
                        break;
                    case WorkerStatus.WorkerStatusType.Export:
                        defaultIcon = MultiResImageResources.Up;
                        break;
                    case WorkerStatus.WorkerStatusType.Move:
                        defaultIcon = MultiResImageResources.Move;
                        overlayIconOffset = new PointF(.0625f, 0f);
                        break;
                    default:
                        defaultIcon = MultiResImageResources.Refresh;
                        break;
                }
                if (account != null)
                {
                    Size extendedImageSize = imageRect.Size;
                    // The bitmap is a fifth wider than the avatar square to leave room for the
                    // overlay drawn at the 0.2 horizontal offset below; a 48 px icon gives 57 px
                    // (57.6 truncated).
                    extendedImageSize.Width = (int)((float)extendedImageSize.Width * 1.2f);
                    cachedImage = new Bitmap(extendedImageSize.Width, extendedImageSize.Height);
                    Image accountImage = AccountAvatarCache.GetAccountImage(account, imageRect.Size);
                    // The overlay uses a 16 by 16 icon, scaled for this control.
                    Image defaultIconImage = defaultIcon.GetSuitableImageForSize(ScaleUtils.Scale(this, new Size(16, 16)), true);
                    using (Graphics gg = Graphics.FromImage(cachedImage))
                    {
                        AvatarPaintUtils.DrawRoundedImageWithCircle(gg, accountImage, defaultIconImage,
                            new Rectangle(Point.Empty, imageRect.Size), BackColor, ThemeManager.Instance.GetActiveTheme(this).ProgressBarProgress,
                            new PointF(.2f, 0f), overlayIconOffset);
                    }
                    iconImage = cachedImage;
                }
                else
                {
                    // The second argument picks the icon variant meant for a dark background.
                    iconImage = defaultIcon.GetSuitableImageForSize(imageRect.Size, BackColor.IsDarkColor());
                }
            }
            // The wider composite extends right of imageRect; at 48 px its 9 extra pixels stay
            // inside the 16 px gap before the caption.
            e.Graphics.DrawImage(iconImage, imageRect.Location);
            TextRendererEx.DrawText(e.Graphics, caption, boldFont, captionRectangle, ForeColor, flags);
            TextRendererEx.DrawText(e.Graphics, detail, Font, detailRectangle, ForeColor, flags);
            base.OnPaint(e);
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            // Passing false keeps the layout pass from setting Height, which would raise another
            // layout.
            RecomputeLayout(false);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Height is fixed here and after scaling, and the infinite animation is started here
            // because the constructor only stores the flag.
            RecomputeLayout(true);
            if (infiniteProgress == true)
            {
                controlProgressBar.StartInfiniteProgress();
            }
        }

        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            base.ScaleControl(factor, specified);
            // Scaling changes the icon size, so the old composite is discarded before the layout
            // is recomputed.
            DisposeCachedImage();
            RecomputeLayout(true);
        }

        private void DisposeCachedImage()
        {
            if (cachedImage != null)
            {
                cachedImage.Dispose();
                cachedImage = null;
            }
        }

        private void RecomputeLayout(bool setHeight)
        {
            // Layout
            int imageSize = ScaleUtils.Scale(this, IMAGE_SIZE);
            imageRect = new Rectangle(Padding.Left, Padding.Top, imageSize, imageSize);
            int dividerHeight = ScaleUtils.Scale(this, 16);
            // Height of the text block is the bold line, the detail line, the bar, half the
            // divider and a 2 px gap; with 15 px fonts, a 4 px bar and a 16 px divider that is
            // 15+15+4+8+2 = 44.
            int textHeight = boldFont.Height + Font.Height + controlProgressBar.Height + dividerHeight / 2 + 2;
            int captionLeft = imageRect.Right + dividerHeight;
            // Centers the text block against the icon: with top padding 16 and a 44 px block, 16 +
            // (48-44)/2 = 18; a block taller than the icon starts above it.
            int captionTop = imageRect.Top + (imageRect.Height - textHeight) / 2;
            // With the default width of 250 and padding of 3, captionLeft is 3+48+16 = 67 and the
            // text width is 250-67-3 = 180.
            int totalWidth = Width - captionLeft - Padding.Right;
            captionRectangle = new Rectangle(captionLeft, captionTop, totalWidth, boldFont.Height);
            detailRectangle = new Rectangle(captionLeft, captionRectangle.Bottom + 2, totalWidth, Font.Height);
            // The bar is placed below the detail line with half a divider of space, and its height
            // is kept.
            controlProgressBar.Bounds = new Rectangle(captionLeft, detailRectangle.Bottom + dividerHeight / 2, totalWidth, controlProgressBar.Height);
            if (setHeight == true)
            {
                // Height is the icon plus vertical padding, 48+16+16 = 80 at unit scale, so the
                // text block must fit within the icon's height to stay inside the control.
                Height = ScaleUtils.Scale(this, IMAGE_SIZE) + Padding.Vertical;
            }
        }

        protected override void OnFontChanged(EventArgs e)
        {
            // The bold font is rebuilt before the base call, so FontChanged handlers already see
            // the new caption font.
            boldFont = FontCache.TryCreateSemiboldFont(Font);
            base.OnFontChanged(e);
        }

        /// <summary>
        /// Designer defaults; RecomputeLayout later overwrites the bar's location and width, while
        /// its 4 px height feeds the text block height.
        /// </summary>
        private void InitializeComponent()
        {
            controlProgressBar = new ControlProgressBar();
            SuspendLayout();
            // 
            // controlProgressBar
            // 
            controlProgressBar.Location = new Point(44, 47);
            controlProgressBar.Name = "controlProgressBar";
            controlProgressBar.Size = new Size(150, 4);
            controlProgressBar.TabIndex = 5;
            // 
            // ControlOperationPanel
            // 
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Controls.Add(controlProgressBar);
            Name = "ControlOperationPanel";
            Padding = new Padding(3, 16, 3, 16);
            Size = new Size(250, 82);
            ResumeLayout(false);
        }
    }
}
