/*
 * Static color arithmetic. Two colors can be blended by a weight, with an exact integer path at
 * the midpoint. One color's brightness can be shifted through a luma/chroma form or through hue,
 * saturation and lightness.
 */
using System;
using System.Linq;
using System.Drawing;

namespace RenriVel.UI
{
	public static class ColorMixer
	{
		/// <summary>
		/// Masking with 0xfefefefe clears each byte's low bit, so the shift cannot push a bit into
		/// the neighbouring channel. The last term adds 1 where both low bits were set. Example:
		/// channels 3 and 5 give 1 + 2 + 1 = 4.
		/// </summary>
		public static Color MixHalf(Color a, Color b)
		{
			int aint = a.ToArgb();
			int bint = b.ToArgb();

			return Color.FromArgb(
					((aint & unchecked((int)0xfefefefe)) >> 1) +
					((bint & unchecked((int)0xfefefefe)) >> 1) +
							(aint & bint & 0x01010101)
               );
		}
		/// <summary>
		/// The ratio weights a, so 1 gives a and 0 gives b. Example: R values 200 and 100 at 0.25
		/// give 50 + 75 = 125. Results are truncated and clamped to 0..255.
		/// </summary>
		public static Color Mix(Color a, Color b, float ratio)
		{
			if (ratio == 0.5f)
				return MixHalf(a,b);

			return Color.FromArgb(
				Math.Max(Math.Min((int)(a.A * ratio + (b.A * (1 - ratio))), 255), 0),
				Math.Max(Math.Min((int)(a.R * ratio + (b.R * (1 - ratio))), 255), 0),
				Math.Max(Math.Min((int)(a.G * ratio + (b.G * (1 - ratio))), 255), 0),
				Math.Max(Math.Min((int)(a.B * ratio + (b.B * (1 - ratio))), 255), 0)
			);
		}

		/// <summary>
		/// Color.FromArgb throws for a channel outside 0..255, so converted values pass through
		/// here.
		/// </summary>
		private static int Clamp(int c)
		{
			if (c < 0)
				return 0;
			else if (c > 255)
				return 255;

			return c;
		}

		/// <summary>
		/// Changes the color luminosity.
		/// </summary>
		/// <param name="add">Range from 0.0 to 1.0</param>
		public static Color ChangeLuminosity(Color c, float add)
		{
			double R = (double)(c.R / 255f);
			double G = (double)(c.G / 255f);
			double B = (double)(c.B / 255f);

			/* Convert the RGB color into YCbCr color */
			double Y  =  (0.299f  * R) + (0.587f  * G) + (0.114f  * B);
			double Pb = ((B-Y)    * 0.565f);
			double Pr = ((R-Y)    * 0.713f);

			/* Apply the luminosity change to Y */
			Y = Math.Max(Math.Min(Y + add, 1), 0);

			/* Convert the YCbCr color back into the RGB color */
			R = (Y + 1.403f  * Pr);
			G = (Y - 0.344f  * Pb - 0.714f * Pr);
			B = (Y + 1.770f  * Pb);

			// With Y clamped, the inverse transform can still leave RGB outside 0..1, hence Clamp.
			// Alpha is dropped, so the result is opaque.
			return Color.FromArgb(Clamp((int)(R * 255.0)), Clamp((int)(G * 255.0)), Clamp((int)(B * 255.0)));
			
		}

		public static Color ChangeLightness(Color c, float add)
		{
			double[] rgb = new double[3];
			double h = c.GetHue() / 360f;
			double s = c.GetSaturation();
			double b = Math.Max(Math.Min(c.GetBrightness() + add, 1.0f), 0.0f);

			// Zero saturation is grey: every channel equals the lightness.
			if (s.Equals(0d))
			{
				rgb[0] = rgb[1] = rgb[2] = b;
			}
			else
			{
				double q = b < 0.5 ? b * (1d + s) : b + s - (b * s);
				double p = (2d * b) - q;
				// The channel hues sit a third of the circle apart. The loop wraps each into 0..1
				// and maps it to p, q or a ramp between them.
				rgb[0] = h + 0.3333333333333333d;
				rgb[1] = h;
				rgb[2] = h - 0.3333333333333333d;
				byte i;
				for (i = 0; i < 3; i++)
				{
					rgb[i] = rgb[i] < 0d ? rgb[i] + 1d : rgb[i] > 1d ? rgb[i] - 1d : rgb[i];
					if ((rgb[i] * 6d) < 1d)
					{
						rgb[i] = p + ((q - p) * 6d) * rgb[i];
					}
					else if ((rgb[i] * 2d) < 1d)
					{
						rgb[i] = q;
					}
					else if ((rgb[i] * 3d) < 2d)
					{
						rgb[i] = p + ((q - p) * 6d) * (0.6666666666666666d - rgb[i]);
					}
					else
					{
						rgb[i] = p;
					}
				}
			}

			return Color.FromArgb((int)(rgb[0] * 255.0), (int)(rgb[1] * 255.0), (int)(rgb[2] * 255.0));
		}
	}
}
