using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using RenriVel.Common.UI;

namespace RenriVel.UI.Controls
{
    /// <summary>
    /// Shows items as "clouds", rounded coloured labels placed left to right. The clouds wrap to
    /// more lines when <see cref="AllowLineBreak"/> is on, up to <see cref="MaxVisibleLines"/>
    /// (0: no limit); clouds that do not fit are counted on a "+n" cloud when
    /// <see cref="ShowMoreItems"/> is on. With <see cref="AllowHide"/> a small cross at the end asks
    /// the host to hide the bar (<see cref="HideNeeded"/>).
    /// </summary>
    /// <typeparam name="TCloud">The item a cloud stands for.</typeparam>
    public class ControlItemClouds<TCloud> : ControlItemCloudsNonGeneric where TCloud : class
    {
        private const int CloudPaddingHorizontal = 6;
        private const int CloudPaddingVertical = 1;
        private const int CloudSpacing = 4;
        private const TextFormatFlags CloudTextFlags = TextFormatFlags.NoPadding | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter;

        private enum CloudKind
        {
            Item,
            More,
            Hide
        }

        private sealed class CloudBox
        {
            public CloudKind Kind;
            public TCloud Cloud;
            public string Text;
            public Rectangle Bounds;
        }

        private readonly List<TCloud> clouds = new List<TCloud>();
        private List<CloudBox> boxes = new List<CloudBox>();
        private bool allowLineBreak = true;
        private int maxVisibleLines;
        private bool showMoreItems;
        private bool allowHide;

        protected ControlItemClouds()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
        }

        /// <summary>
        /// Raised when the user clicks the cross that hides the bar.
        /// </summary>
        public event EventHandler HideNeeded;

        [DefaultValue(true)]
        public bool AllowLineBreak
        {
            get { return allowLineBreak; }
            set { allowLineBreak = value; cloudsChanged(); }
        }

        [DefaultValue(0)]
        public int MaxVisibleLines
        {
            get { return maxVisibleLines; }
            set { maxVisibleLines = value; cloudsChanged(); }
        }

        [DefaultValue(false)]
        public bool ShowMoreItems
        {
            get { return showMoreItems; }
            set { showMoreItems = value; cloudsChanged(); }
        }

        [DefaultValue(false)]
        public bool AllowHide
        {
            get { return allowHide; }
            set { allowHide = value; cloudsChanged(); }
        }

        /// <summary>
        /// The items shown, in order.
        /// </summary>
        protected IReadOnlyList<TCloud> Clouds => clouds;

        protected void SetClouds(IEnumerable<TCloud> items)
        {
            clouds.Clear();
            clouds.AddRange(items);
            cloudsChanged();
        }

        /// <summary>
        /// The text of a cloud; by default the item's own text.
        /// </summary>
        protected virtual string GetCloudText(TCloud cloud)
        {
            return cloud.ToString();
        }

        /// <summary>
        /// The colour of a cloud; by default a neutral grey.
        /// </summary>
        protected virtual Color GetCloudColor(TCloud cloud)
        {
            return SystemColors.ControlDark;
        }

        /// <summary>
        /// A text for a cloud of its own at the end (for example a "+" to add items), or null for none.
        /// </summary>
        protected virtual string GetTrailingCloudText()
        {
            return null;
        }

        /// <summary>
        /// A click on a cloud; <paramref name="cloud"/> is null for the "+n" cloud and the trailing cloud.
        /// </summary>
        protected virtual void OnCloudClick(TCloud cloud, MouseEventArgs e)
        {
        }

        protected virtual void OnHideNeeded(EventArgs e)
        {
            HideNeeded?.Invoke(this, e);
        }

        private void cloudsChanged()
        {
            boxes = computeLayout(Width);
            ResetPreferredSize();
            Invalidate();
        }

        private int cloudHeight => Font.Height + 2 * CloudPaddingVertical;

        private Size measure(string text)
        {
            Size size = TextRenderer.MeasureText(text, Font, Size.Empty, CloudTextFlags);
            return new Size(size.Width + 2 * CloudPaddingHorizontal, cloudHeight);
        }

        /// <summary>
        /// Places the clouds within <paramref name="maxWidth"/> (0 or less: unlimited).
        /// </summary>
        private List<CloudBox> computeLayout(int maxWidth)
        {
            var result = new List<CloudBox>();
            int limit = maxWidth > 0 ? maxWidth - Padding.Horizontal : int.MaxValue;
            int x = 0;
            int line = 0;
            int lineHeight = cloudHeight + CloudSpacing;

            // The cross and the trailing cloud always keep their place at the end of the last line.
            string trailing = GetTrailingCloudText();
            int reserved = (allowHide ? measure("×").Width + CloudSpacing : 0) + (trailing != null ? measure(trailing).Width + CloudSpacing : 0);

            bool placeBox(CloudBox box, int extraReserved)
            {
                int width = measure(box.Text).Width;
                if (x > 0 && x + width + extraReserved > limit)
                {
                    bool mayBreak = allowLineBreak && (maxVisibleLines <= 0 || line + 1 < maxVisibleLines);
                    if (!mayBreak)
                    {
                        return false;
                    }
                    line++;
                    x = 0;
                }
                box.Bounds = new Rectangle(Padding.Left + x, Padding.Top + line * lineHeight, width, cloudHeight);
                x += width + CloudSpacing;
                return true;
            }

            for (int i = 0; i < clouds.Count; i++)
            {
                var box = new CloudBox { Kind = CloudKind.Item, Cloud = clouds[i], Text = GetCloudText(clouds[i]) };
                int remaining = clouds.Count - i - 1;
                string moreText = "+" + (remaining + 1);
                int moreReserved = showMoreItems && remaining > 0 ? measure(moreText).Width + CloudSpacing : 0;
                if (!placeBox(box, reserved + moreReserved))
                {
                    if (showMoreItems)
                    {
                        var more = new CloudBox { Kind = CloudKind.More, Text = moreText };
                        if (placeBox(more, reserved))
                        {
                            result.Add(more);
                        }
                    }
                    break;
                }
                result.Add(box);
            }

            if (trailing != null)
            {
                var box = new CloudBox { Kind = CloudKind.More, Text = trailing };
                if (placeBox(box, allowHide ? measure("×").Width + CloudSpacing : 0))
                {
                    result.Add(box);
                }
            }
            if (allowHide)
            {
                var box = new CloudBox { Kind = CloudKind.Hide, Text = "×" };
                if (placeBox(box, 0))
                {
                    result.Add(box);
                }
            }
            return result;
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            List<CloudBox> layout = computeLayout(proposedSize.Width);
            if (layout.Count == 0)
            {
                return new Size(Padding.Horizontal, Padding.Vertical);
            }
            int right = 0;
            int bottom = 0;
            foreach (CloudBox box in layout)
            {
                right = Math.Max(right, box.Bounds.Right);
                bottom = Math.Max(bottom, box.Bounds.Bottom);
            }
            return new Size(right + Padding.Right, bottom + Padding.Bottom);
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            boxes = computeLayout(Width);
            Invalidate();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            cloudsChanged();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            foreach (CloudBox box in boxes)
            {
                Color back = box.Kind == CloudKind.Item ? GetCloudColor(box.Cloud) : SystemColors.ControlLight;
                // Dark clouds get white text, light ones black, so the name stays readable.
                Color fore = box.Kind == CloudKind.Item && back.GetBrightness() < 0.55f ? Color.White : Color.Black;
                using (GraphicsPath path = ExtendedGraphics.GetRoundedRect(new RectangleF(box.Bounds.X, box.Bounds.Y, box.Bounds.Width - 1, box.Bounds.Height - 1), box.Bounds.Height / 2f))
                using (Brush brush = new SolidBrush(back))
                {
                    e.Graphics.FillPath(brush, path);
                }
                TextRenderer.DrawText(e.Graphics, box.Text, Font, box.Bounds, fore, CloudTextFlags);
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            foreach (CloudBox box in boxes)
            {
                if (box.Bounds.Contains(e.Location))
                {
                    if (box.Kind == CloudKind.Hide)
                    {
                        OnHideNeeded(EventArgs.Empty);
                    }
                    else
                    {
                        OnCloudClick(box.Cloud, e);
                    }
                    return;
                }
            }
        }
    }
}
