using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.Common.UI
{
    /// <summary>
    /// Remembers the sizes <see cref="TextRenderer.MeasureText(IDeviceContext, string, Font, Size, TextFormatFlags)"/>
    /// gives for texts in a font, so a list that draws the same names on many rows measures each
    /// once. Measuring always uses the proposed size and flags given at construction. When more
    /// than the capacity are held, the cache starts again empty.
    /// </summary>
    public class MeasureTextCache
    {
        private readonly Size proposedSize;
        private readonly TextFormatFlags flags;
        private readonly int capacity;
        private readonly Dictionary<(Font Font, string Text), Size> sizes = new Dictionary<(Font Font, string Text), Size>();

        public MeasureTextCache(Size proposedSize, TextFormatFlags flags, int capacity)
        {
            this.proposedSize = proposedSize;
            this.flags = flags;
            this.capacity = capacity;
        }

        /// <summary>
        /// The size of <paramref name="text"/> drawn in <paramref name="font"/> on <paramref name="g"/>.
        /// </summary>
        public Size GetSize(IDeviceContext g, Font font, string text)
        {
            var key = (font, text ?? string.Empty);
            if (!sizes.TryGetValue(key, out Size size))
            {
                if (sizes.Count >= capacity)
                {
                    sizes.Clear();
                }
                size = TextRenderer.MeasureText(g, key.Item2, font, proposedSize, flags);
                sizes[key] = size;
            }
            return size;
        }
    }
}
