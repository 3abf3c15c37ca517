using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using RenriVel.Common.UI.Themes;

namespace RenriVel.UI.Themes
{
    /// <summary>
    /// Immutable set of display colours derived once from a base colour, with a grey dashed variant
    /// for invitations.
    /// </summary>
    public class ColorPreset
    {
        private Color baseColor;
        private Color borderColor;
        private Color borderColorExtreme;
        private Color header;
        private Color backgroundLeft;
        private Color backgroundRight;
        private Color activeBackgroundLeft;
        private Color activeBackgroundRight;
        private Color headerText;
        private Color contentText;
        private Color activeEventBorder;
        private Color nonactiveEventBorder;
        private DashStyle borderDashStyle;
        private bool invitation;

        public bool Invitation
        {
            get{ return this.invitation; }
        }

        public ColorPreset(Color color)
            : this(color, false)
        {
             
        }

        /// <summary>
        /// For invitations the base colour is still stored and used for header text and border
        /// colours, but the header, backgrounds and event borders are fixed greys and whites.
        /// </summary>
        public ColorPreset(Color color, bool invitation)
        {
            this.invitation = invitation;
            this.baseColor = color;
            if (invitation)
            {
                this.header = Color.FromArgb(200, Color.Gray);
                this.activeEventBorder = Color.Gray;
                this.nonactiveEventBorder = Color.Gray;
                this.backgroundLeft = Color.FromArgb(200, Color.White);
                this.backgroundRight = Color.FromArgb(200, Color.White);
                this.activeBackgroundLeft = Color.White;
                this.activeBackgroundRight = Color.White;
                this.borderDashStyle = DashStyle.Dash;
            }
            else
            {
                // Near-white bases are darkened by 0.15 so the header and borders stay visible
                // against the light backgrounds.
                if (color.GetBrightness() > 0.85f)
                {
                    this.header = this.activeEventBorder = this.nonactiveEventBorder = ColorMixer.ChangeLightness(color, -0.15f);
                }
                else
                {
                    this.header = color;
                    this.activeEventBorder = color;
                    this.nonactiveEventBorder = color;
                }
                // The right side is lighter than the left; the inactive backgrounds use alpha 200,
                // while the active ones stay opaque.
                Color backLeft = ColorMixer.ChangeLightness(color, 0.3f);
                this.backgroundLeft = Color.FromArgb(200, color);
                this.backgroundRight = Color.FromArgb(200, backLeft);
                this.activeBackgroundLeft = ColorMixer.ChangeLightness(color, 0.1f);
                this.activeBackgroundRight = backLeft;
                this.borderDashStyle = DashStyle.Solid;
            }
            this.headerText = GetYiqContrast(color) >= 128 ? Color.Black : Color.White;
            float brightness = color.GetBrightness();
            // Bright bases (above 0.75) darken by 80% of their brightness, others lighten by 80%
            // of their darkness; brightness 0.9 gives -0.72 and 0.4 gives +0.48.
            var borderColorChange = brightness > 0.75 ? -brightness * 0.8f : (1f - brightness) * 0.8f;
            this.borderColor = ColorMixer.ChangeLightness(color, borderColorChange);
            this.borderColorExtreme = brightness > 0.75 ? Color.Black : Color.White;
            // Text colour follows the active left background, so invitations, whose background is
            // white, always get black text.
            this.contentText = GetYiqContrast(this.activeBackgroundLeft) >= 128 ? Color.Black : Color.White;
        }

        public static ColorPreset Default
        {
            get
            {
                return new ColorPreset(DefaultColors[0]);
            }
        }

        public static ColorPreset RandomDefault
        {
            get
            {
                Random rnd = new Random();
                int index = rnd.Next(defaultColors.Length);
                return new ColorPreset(defaultColors[index]);
            }
        }

        public static ColorPreset GetPseudoRandomDefault(string name)
        {
            // A null name throws. A given name maps to the same palette entry only while string
            // hash codes stay the same, which is not guaranteed across runtimes or processes.
            return new ColorPreset(defaultColors[Math.Abs(name.GetHashCode()) % defaultColors.Length]);
        }

        /// <returns>YIQ equation value of the color c</returns>
        public static int GetYiqContrast(Color c)
        {
            // Weights add up to 1000, so the result stays within 0..255; pure red (255,0,0) gives
            // 76.
            return ((c.R * 299) + (c.G * 587) + (c.B * 114)) / 1000;
        }

        /// <returns>YIQ equation value of the color c on background</returns>
        public static int GetYiqContrast(Color c, Color background)
        {
            // Per-channel distance with the same weights, so 0 means identical channels and 255
            // means black against white.
            return (Math.Abs(c.R - background.R) * 299 + Math.Abs(c.G - background.G) * 587 + Math.Abs(c.B - background.B) * 114) / 1000;
        }


        private static Color[] defaultColors = new Color[] {
            Color.FromArgb(unchecked((int)(0xff3eb7ee))),
            Color.FromArgb(unchecked((int)(0xffbe4532))),
            Color.FromArgb(unchecked((int)(0xff40875b))),
            Color.FromArgb(unchecked((int)(0xfff09e31))),
            Color.FromArgb(unchecked((int)(0xffe42089))),
            Color.FromArgb(unchecked((int)(0xff303135))),
            Color.FromArgb(unchecked((int)(0xff80cff4))),
            Color.FromArgb(unchecked((int)(0xffe63900))),
            Color.FromArgb(unchecked((int)(0xff7fb210))),
            Color.FromArgb(unchecked((int)(0xf1e69918))),
            Color.FromArgb(unchecked((int)(0xffa986f4)))
        };

        /// <summary>
        /// Returns the shared array itself, so changing an element also changes what Default and
        /// the random picks return.
        /// </summary>
        public static Color[] DefaultColors
        {
            get
            {
                return ColorPreset.defaultColors;
            }
        }

        public Color BaseColor
        {
            get
            {
                return this.baseColor;
            }
        }

        public Color BorderColor
        {
            get
            {
                return this.borderColor;
            }
        }

        public Color BorderColorExtreme
        {
            get
            {
                return this.borderColorExtreme;
            }
        }

        public Color Header
        {
            get
            {
                return this.header;
            }
        }

        public Color BackgroundLeft
        {
            get
            {
                return this.backgroundLeft;
            }
        }

        public Color BackgroundRight
        {
            get
            {
                return this.backgroundRight;
            }
        }

        public Color ActiveBackgroundLeft
        {
            get
            {
                return this.activeBackgroundLeft;
            }
        }

        public Color ActiveBackgroundRight
        {
            get
            {
                return this.activeBackgroundRight;
            }
        }

        public Color HeaderText
        {
            get
            {
                return this.headerText;
            }
        }

        public Color ContentText
        {
            get
            {
                return this.contentText;
            }
        }

        public Color ActiveEventBorder
        {
            get
            {
                return this.activeEventBorder;
            }
        }

        public Color NonactiveEventBorder
        {
            get
            {
                return this.nonactiveEventBorder;
            }
        }

        public DashStyle BorderDashStyle
        {
            get
            {
                return this.borderDashStyle;
            }
        }

        /// <summary>
        /// Creates an Image for the preview of the color preset without any border around it.
        /// Good for previewing rounded corners
        /// </summary>
        /// <param name="size">Size of the preview without margins</param>
        /// <param name="margin">Margin size</param>
        /// <returns>Image of the RGB color with no border</returns>
        public Image CreatePreview(Size size, int margin)
        {
            return CreatePreview(size, margin, 0);
        }

        /// <summary>
        /// Creates an Image for the preview of the color preset.
        /// </summary>
        /// <param name="size">Size of the preview without margins</param>
        /// <param name="margin">Margin size</param>
        /// <param name="border">Border size</param>
        /// <returns>Image of the RGB color with no border</returns>
        public Image CreatePreview(Size size, int margin, int border)
        {
            return CreatePreview(size, margin, border, Color.Transparent);
        }

        /// <summary>
        /// Creates an Image for the preview of the color preset.
        /// </summary>
        /// <param name="size">Size of the preview without margins</param>
        /// <param name="margin">Margin size</param>
        /// <param name="border">Border size</param>
        /// <param name="neighbourhood">Neighbourhood of the preview - if set to white, white border is randered around white backgrounds</param>
        /// <returns>Image of the RGB color with no border</returns>
        public Image CreatePreview(Size size, int margin, int border, Color neighbourhood) 
        {
            if (size.Height + 2 * margin < 4 || size.Width + 2 * margin < 4)
                throw new ArgumentOutOfRangeException("Size including margins cannot be smaller than 4");
            Bitmap res = new Bitmap(size.Width, size.Height);
            using (Graphics g = Graphics.FromImage(res))
            {
                // The painted area is inset by margin on each side, and PaintPreview throws if it
                // ends up narrower or shorter than 2 pixels.
                Rectangle rect = new Rectangle(margin, margin, res.Width - 2 * margin, res.Height - 2 * margin);
                PaintPreview(g, rect, neighbourhood);
            }
            return res;
        }

        /// <summary>
        /// Paints the color preview into g using rect as the size of the painting without border around the preview.
        /// Good for applying rounded corners or other call before DrawRectangle()
        /// </summary>
        public void PaintPreview(Graphics g, Rectangle rect)
        {
            PaintPreview(g, rect, Color.Transparent);
        }

        /// <summary>
        /// Paints the color preview into g using rect as the size of the painting including border around the preview.
        /// If the neighbourhood color is similar to the base color of the ColorPreset, the color of the preview is bordered.
        /// </summary>
        public void PaintPreview(Graphics g, Rectangle rect, Color neighbourhood)
        {
            if (rect.Height < 2 || rect.Width < 2)
                throw new ArgumentOutOfRangeException("Size of the rectangle is too small.");
            // fill
            using (SolidBrush foreground = new SolidBrush(BaseColor))
                g.FillRectangle(foreground, rect);
            // border
            if (neighbourhood != Color.Transparent && GetYiqContrast(BaseColor, neighbourhood) <= 46)
            {
                // Reached only when a neighbourhood is given and the base colour differs from it
                // by 46 or less, so the fill would otherwise disappear into its surroundings.
                Color frame = ThemeManager.Instance.ActiveTheme.UnfocusedInputControlBorder;
                // If the theme border also blends into the neighbourhood, the extreme colour is
                // used: black for bright bases, white otherwise.
                if (GetYiqContrast(frame, neighbourhood) <= 32) 
                    frame = borderColorExtreme;
                // A 1-pixel pen outline covers Width+1 by Height+1 pixels, so shrinking by one
                // keeps the frame inside rect.
                rect.Height -= 1;
                rect.Width -= 1;
                using (Pen border = new Pen(frame, 1f))
                    g.DrawRectangle(border, rect);
            }
        }

        public override int GetHashCode()
        {
            return this.baseColor.GetHashCode();
        }

        /// <summary>
        /// Equal presets share a base colour, so hashing on the base colour alone stays consistent
        /// with this. Color.Equals also compares how the colour was created, so a named colour and
        /// its FromArgb twin are not equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            ColorPreset copy = obj as ColorPreset;
            if (copy != null)
                return this.BaseColor.Equals(copy.BaseColor) && this.invitation == copy.invitation;
            return false;
        }

    }
}
