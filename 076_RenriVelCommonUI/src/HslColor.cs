/*
 * Turns a hue, saturation and lightness triple into an opaque RGB colour; ToRgbColor feeds the hue
 * through HueToChannel three times, shifted by a third each for red, green and blue, and ToByte
 * clamps and scales each channel.
 */
using System;
using System.Drawing;

namespace RenriVel.Common.UI
{
    /// <summary>
    /// A colour given by hue (degrees, 0 to 360), saturation and lightness (0 to 1), the values
    /// Color.GetHue, GetSaturation and GetBrightness return; converts back to an opaque RGB colour.
    /// </summary>
    public readonly struct HslColor
    {
        public HslColor(float hue, float saturation, float lightness)
        {
            Hue = hue;
            Saturation = saturation;
            Lightness = lightness;
        }

        public float Hue { get; }

        public float Saturation { get; }

        public float Lightness { get; }

        public Color ToRgbColor()
        {
            // With no saturation every channel equals the lightness, so the result is gray.
            if (Saturation <= 0)
            {
                int gray = ToByte(Lightness);
                return Color.FromArgb(gray, gray, gray);
            }

            float q = Lightness < 0.5f ? Lightness * (1 + Saturation) : Lightness + Saturation - Lightness * Saturation;
            float p = 2 * Lightness - q;
            // Wraps any hue, negatives included, into 0 to 1: -90 gives 270, then 0.75.
            float h = (Hue % 360f + 360f) % 360f / 360f;

            return Color.FromArgb(
                ToByte(HueToChannel(p, q, h + 1f / 3f)),
                ToByte(HueToChannel(p, q, h)),
                ToByte(HueToChannel(p, q, h - 1f / 3f)));
        }

        private static float HueToChannel(float p, float q, float t)
        {
            // Shifted hues outside 0 to 1 wrap back first.
            if (t < 0) t += 1;
            if (t > 1) t -= 1;
            if (t < 1f / 6f) return p + (q - p) * 6 * t;
            if (t < 1f / 2f) return q;
            if (t < 2f / 3f) return p + (q - p) * (2f / 3f - t) * 6;
            return p;
        }

        private static int ToByte(float value)
        {
            // Clamps to 0 to 1 before scaling, so 0.5 gives 127.5, rounded to 128.
            return (int)Math.Round(Math.Max(0, Math.Min(1, value)) * 255);
        }
    }
}
