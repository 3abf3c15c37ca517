/*
 * Colour arithmetic on System.Drawing.Color: blending two colours, shifting brightness in a
 * luma/chroma space or in HSL, and computing a luminance contrast ratio from linearised sRGB
 * channels.
 */
using RenriVel.Common.UI.Colors;

using System;
using System.Drawing;

namespace RenriVel.Common.UI;

public static class ColorMixer
{
    public static Color MixHalf(Color a, Color b)
    {
        int argb1 = a.ToArgb();
        int argb2 = b.ToArgb();
        return Color.FromArgb(((argb1 & -16843010) >> 1) + ((argb2 & -16843010) >> 1) + (argb1 & argb2 & 16843009));
    }

    /// <summary>
    /// ratio weights a and (1 - ratio) weights b. For example, R 200 and 100 at ratio 0.25 gives 50
    /// + 75 = 125.
    /// </summary>
    public static Color Mix(Color a, Color b, float ratio)
    {
        // Ratios within 0.01 of 0.5 use the MixHalf shortcut instead of the weighted formula.
        if (Math.Abs(ratio - 0.5f) < 0.01)
        {
            return MixHalf(a, b);
        }

        // Each channel is truncated to int and then clamped to 0..255, so ratios outside 0..1
        // still yield valid channels.
        return Color.FromArgb(
            Math.Max(Math.Min((int)((a.A * ratio) + (b.A * (1 - ratio))), 255), 0),
            Math.Max(Math.Min((int)((a.R * ratio) + (b.R * (1 - ratio))), 255), 0),
            Math.Max(Math.Min((int)((a.G * ratio) + (b.G * (1 - ratio))), 255), 0),
            Math.Max(Math.Min((int)((a.B * ratio) + (b.B * (1 - ratio))), 255), 0)
        );
    }

    private static int Clamp(int c)
    {
        if (c < 0)
        {
            return 0;
        }

        if (c > 255)
        {
            return 255;
        }

        return c;
    }

    /// <summary>
    /// Shifts luma by add (clamped to 0..1) and converts back, clamping each channel. The
    /// three-argument FromArgb makes the result fully opaque.
    /// </summary>
    public static Color ChangeLuminosity(Color c, float add)
    {
        double red = c.R / 255.0f;
        double green = c.G / 255.0f;
        double blue = c.B / 255.0f;

        double y = (0.299f * red) + (0.587f * green) + (0.114f * blue);
        double u = (blue - y) * 0.565f;
        double v = (red - y) * 0.713f;

        y = Math.Max(Math.Min(y + add, 1F), 0F);

        red = y + (1.403f * v);
        green = y - (0.344f * u) - (0.714f * v);
        blue = y + (1.770f * u);

        return Color.FromArgb(Clamp((int)(red * 255)), Clamp((int)(green * 255)), Clamp((int)(blue * 255)));
    }

    /// <summary>
    /// The operands are not reordered. White on black gives 1.05 / 0.05 = 21, while the swapped
    /// call gives 1/21.
    /// </summary>
    public static double GetLuminosityContrastRatio(Color foreColor, Color backColor)
    {
        // (Relative luminance of the lighter color + 0.05) / (Relative luminance of the darker color + 0.05)
        return (GetRelativeLuminance(foreColor) + 0.05) / (GetRelativeLuminance(backColor) + 0.05);
    }

    private static double GetRelativeLuminance(Color color)
    {
        double R = GetSRGBValue(color.R);
        double G = GetSRGBValue(color.G);
        double B = GetSRGBValue(color.B);

        // For the sRGB colorspace, the relative luminance of a color is
        // defined as L = 0.2126 * R + 0.7152 * G + 0.0722 * B
        return (0.2126 * R) + (0.7152 * G) + (0.0722 * B);
    }

    public static Color ChangeLightnessNonLinear(Color c, float add)
    {
        double s = c.GetBrightness();
        // The scaling shrinks as brightness grows. At brightness 0.65 the factor is 0.5, so add
        // 0.2 becomes 0.1; at brightness 0 the full add is used.
        var val = (float)((1.0 - (s / 1.3)) * add);
        return ChangeLightness(c, val);
    }

    private static double GetSRGBValue(int RGBvalue)
    {
        double V = RGBvalue / 255.0f;

        if (V <= 0.04045)
        {
            return V / 12.92;
        }

        return Math.Pow((V + 0.055) / 1.055, 2.4);
    }

    public static Color HslToRgb(float h, float s, float b)
    {
        return new HslColor(h, s, b).ToRgbColor();
    }

    public static Color ChangeLightness(Color c, float add)
    {
        return HslToRgb(c.GetHue(), c.GetSaturation(), Math.Max(Math.Min(c.GetBrightness() + add, 1F), 0F));
    }
}
