/*
 * Multiplies numbers, sizes and points by a scale factor. Plain numbers use only the factor's
 * Width, while SizeF, Size and Point scale their first part by Width and their second by Height.
 */
using System.Drawing;

namespace RenriVel.Utils {
    public static class CommonScaleUtils {
        public static float Scale(SizeF scaleFactor, float value) {
            // Scaling up
            return value * scaleFactor.Width;
        }

        public static double Scale(SizeF scaleFactor, double value) {
            // Scaling up
            return value * scaleFactor.Width;
        }

        /// <summary>
        /// Rounds with Math.Round's default midpoint-to-even rule, so 3 at a factor of 1.5 gives
        /// 4.5, which becomes 4, not 5.
        /// </summary>
        public static int Scale(SizeF scaleFactor, int value) {
            // Scaling up
            return (int) System.Math.Round(value * scaleFactor.Width);
        }

        public static SizeF Scale(SizeF scaleFactor, SizeF value) {
            // Scaling up
            return new SizeF(value.Width * scaleFactor.Width, value.Height * scaleFactor.Height);
        }

        /// <summary>
        /// Each dimension is rounded on its own, as in the int overload.
        /// </summary>
        public static Size Scale(SizeF scaleFactor, Size value) {
            // Scaling up
            return new Size((int) System.Math.Round(value.Width * scaleFactor.Width), (int) System.Math.Round(value.Height * scaleFactor.Height));
        }

        public static Point Scale(SizeF scaleFactor, Point value) {
            // Scaling up
            return new Point((int) System.Math.Round(value.X * scaleFactor.Width), (int) System.Math.Round(value.Y * scaleFactor.Height));
        }
    }
}
