/*
 * Derives a full set of drawing colours for one item from a single base colour: left and right
 * backgrounds, text, ticks and borders. The constructor computes every value once, and the getters
 * only return the stored results, so a preset does not change after it is built. In invitation
 * mode the palette is fixed grey, white and black with a dashed border. Otherwise the text colour
 * is found by stepping lightness up, then down, until a contrast ratio of 7 is reached. Static
 * helpers build presets from default or fixed named colours, and equality rests on the base colour
 * and the invitation flag.
 */
using System;
using System.Drawing;
using System.Linq;
using RenriVel.Utils;

namespace RenriVel.Common.UI
{
    public class ColorPreset
    {
        /// <summary>
        /// Invitation presets get Dash and all others get Solid; no other member is assigned here.
        /// </summary>
        public enum DashStyle
        {
            Solid = 0,
            Dash = 1,
            Dot = 2,
            DashDot = 3,
            DashDotDot = 4,
            Custom = 5
        }

        public static readonly Size NarrowColorPresetSize = new Size(9, 14);

        public static readonly Size ColorPresetSize = new Size(14, 14);

        private const float minimumContrast = 7f;

        private Color baseColor;

        private Color tickColor;

        private Color tickColorExtreme;

        private Color header;

        private Color backgroundLeft;

        private Color backgroundRight;

        private Color activeBackgroundLeft;

        private Color activeBackgroundRight;

        private Color contentText;

        private Color contentTextExtreme;

        private Color activeLinearGradientContextColor;

        private Color activeContextColor;

        private Color activeEventBorder;

        private Color nonactiveEventBorder;

        private DashStyle borderDashStyle;

        /// <summary>
        /// Switches the constructor to the neutral palette and takes part in Equals.
        /// </summary>
        private bool invitation;

        public bool Invitation
        {
            get
            {
                return invitation;
            }
        }

        public ColorPreset(Color color)
            : this(color, invitation: false)
        {
        }

        /// <summary>
        /// useRightBackground has an effect only outside invitation mode and only when lightening
        /// already reached ratio 7 against the base colour. In that case the text must also reach 7
        /// against the lighter right background.
        /// </summary>
        public ColorPreset(Color color, bool invitation, bool useRightBackground = false)
        {
            this.invitation = invitation;
            baseColor = color;
            // Read from the untouched base colour so that tickColorExtreme at the end is the same
            // rule in both modes.
            float brightness = color.GetBrightness();
            if (invitation)
            {
                header = Color.FromArgb(200, Color.Gray);
                activeEventBorder = Color.Gray;
                nonactiveEventBorder = Color.Gray;
                backgroundLeft = Color.FromArgb(200, Color.White);
                backgroundRight = Color.FromArgb(200, Color.White);
                activeBackgroundLeft = Color.White;
                activeBackgroundRight = Color.White;
                borderDashStyle = DashStyle.Dash;
                contentText = Color.Black;
                contentTextExtreme = Color.Black;
                activeLinearGradientContextColor = Color.Black;
                activeContextColor = Color.Black;
                tickColor = color;
            }
            else
            {
                // The flag sets the direction for contentTextExtreme and activeEventBorder: true
                // lightens them and false darkens them.
                bool flag = color.GetYiqContrast() < 160;
                backgroundLeft = color;
                backgroundRight = ColorMixer.ChangeLightnessNonLinear(color, 0.3f);
                activeBackgroundLeft = color;
                activeBackgroundRight = ColorMixer.ChangeLightnessNonLinear(color, 0.3f);
                Color color2 = color;
                Color result = ColorMixer.ChangeLightnessNonLinear(color, 0.55f);
                float num = 0.3f;
                double luminosityContrastRatio = 0.0;
                // Tries lightness offsets 0.3, 0.35 and so on up to about 0.95, and stops at the
                // first one whose contrast with the base colour is at least 7. The loop always
                // runs at least once, so the value set just above is always replaced.
                while (luminosityContrastRatio < 7.0 && num < 1f)
                {
                    result = ColorMixer.ChangeLightness(color, num);
                    luminosityContrastRatio = ColorMixer.GetLuminosityContrastRatio(result, color2);
                    num += 0.05f;
                    // Once the colour is pure white, further steps cannot raise the contrast.
                    if (result.ARGBEquals(Color.White))
                    {
                        break;
                    }
                }

                // Keeps the best lighter candidate and its ratio against the base colour, so it
                // can later be weighed against a darker one.
                double num2 = luminosityContrastRatio;
                Color color3 = result;
                // Continues from the offset where the first loop stopped, so both loops together
                // stay below 1.
                if (luminosityContrastRatio >= 7.0 && useRightBackground)
                {
                    double num3 = 0.0;
                    while (num3 < 7.0 && num < 1f)
                    {
                        result = ColorMixer.ChangeLightness(color, num);
                        num3 = ColorMixer.GetLuminosityContrastRatio(result, backgroundRight);
                        num += 0.05f;
                        if (result.ARGBEquals(Color.White))
                        {
                            break;
                        }
                    }

                    // Measured against the base colour again, not the right background, so the
                    // final choice compares both candidates against the same colour.
                    num2 = ColorMixer.GetLuminosityContrastRatio(result, color2);
                    color3 = result;
                }

                // This loop reuses the same ratio variable, so it only runs when lightening never
                // reached 7. It then tries offsets from -0.3 down to about -0.95.
                for (num = -0.3f; luminosityContrastRatio < 7.0 && num > -1f; num -= 0.05f)
                {
                    result = ColorMixer.ChangeLightness(color, num);
                    luminosityContrastRatio = ColorMixer.GetLuminosityContrastRatio(color2, result);
                    if (result.ARGBEquals(Color.Black))
                    {
                        break;
                    }
                }

                // Falls back to the lighter colour when darkening did worse. For example, if
                // lightening reached 5.2 and darkening only 4.1, the lighter colour is kept.
                if (luminosityContrastRatio < num2)
                {
                    result = color3;
                }

                float hue = color.GetHue();
                float saturation = color.GetSaturation();
                // Shifts brightness by 0.65, clamped to 0.05..0.95, while keeping hue and
                // saturation. For example, brightness 0.2 with the flag set gives 0.85, and
                // brightness 0.9 without it gives 0.25.
                float num4 = ((!flag) ? Math.Max(color.GetBrightness() - 0.65f, 0.05f) : Math.Min(color.GetBrightness() + 0.65f, 0.95f));
                contentTextExtreme = ColorMixer.HslToRgb(hue, saturation, num4);
                borderDashStyle = DashStyle.Solid;
                contentText = result;
                activeLinearGradientContextColor = result;
                activeContextColor = result;
                tickColor = result;
                nonactiveEventBorder = result;
                // Moves the border in the same direction as contentTextExtreme, by 0.4.
                activeEventBorder = ((!flag) ? ColorMixer.ChangeLightnessNonLinear(color, -0.4f) : ColorMixer.ChangeLightnessNonLinear(color, 0.4f));
            }

            tickColorExtreme = tickColor;
            // This depends only on the base brightness. Brightness 0.8 gives black, and 0.75 or
            // below gives white.
            tickColorExtreme = ((!((double)brightness > 0.75)) ? Color.White : Color.Black);
        }

        /// <summary>
        /// Builds a new instance on every access.
        /// </summary>
        public static ColorPreset Default => new ColorPreset(ColorUtils.DefaultColors[0]);

        /// <summary>
        /// The colour chosen for the name comes from ColorUtils, and the span is passed by readonly
        /// reference.
        /// </summary>
        public static ColorPreset GetPseudoRandomDefault(in ReadOnlySpan<char> name)
        {
            return new ColorPreset(ColorUtils.GetPseudoRandomDefault(in name));
        }

        /// <summary>
        /// The preset of a special category whose colour is fixed by its name; null for other names.
        /// </summary>
        public static ColorPreset? GetFixedDefault(string name)
        {
            // The OR sets the top byte to 0xFF, so the colour is always fully opaque. For example,
            // 0x3366CC becomes 0xFF3366CC.
            return RenriVel.Categories.CategoryManager.GetFixedColor(name) is { } color ? new ColorPreset(Color.FromArgb(color | unchecked((int)0xFF000000))) : null;
        }

        public Color BaseColor
        {
            get
            {
                return baseColor;
            }
        }

        public Color TickColor
        {
            get
            {
                return tickColor;
            }
        }

        public Color TickColorExtreme
        {
            get
            {
                return tickColorExtreme;
            }
        }

        public Color Header
        {
            get
            {
                return header;
            }
        }

        public Color BackgroundLeft
        {
            get
            {
                return backgroundLeft;
            }
        }

        public Color BackgroundRight
        {
            get
            {
                return backgroundRight;
            }
        }

        public Color ActiveBackgroundLeft
        {
            get
            {
                return activeBackgroundLeft;
            }
        }

        public Color ActiveBackgroundRight
        {
            get
            {
                return activeBackgroundRight;
            }
        }

        public Color ActiveContextColor
        {
            get
            {
                return activeContextColor;
            }
        }

        public Color ActiveLinearGradientContextColor
        {
            get
            {
                return activeLinearGradientContextColor;
            }
        }

        public Color ContentText
        {
            get
            {
                return contentText;
            }
        }

        public Color ContentTextExtreme
        {
            get
            {
                return contentTextExtreme;
            }
        }

        public Color ActiveEventBorder
        {
            get
            {
                return activeEventBorder;
            }
        }

        public Color NonactiveEventBorder
        {
            get
            {
                return nonactiveEventBorder;
            }
        }

        public DashStyle BorderDashStyle
        {
            get
            {
                return borderDashStyle;
            }
        }

        /// <summary>
        /// Uses only the base colour, which stays consistent with Equals because equal presets
        /// share it. Invitation and normal presets of one colour get the same hash.
        /// </summary>
        public override int GetHashCode()
        {
            return BaseColor.GetHashCode();
        }

        /// <summary>
        /// useRightBackground is not compared, so two presets that differ only in that argument
        /// compare equal even though their text colours may differ.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is ColorPreset colorPreset)
            {
                return BaseColor.Equals(colorPreset.BaseColor) && invitation == colorPreset.invitation;
            }

            return false;
        }
    }
}
