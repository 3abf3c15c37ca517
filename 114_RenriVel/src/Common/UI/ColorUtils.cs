/*
 * Colour helpers that give folders a stable palette colour chosen by hashing a name, and map a
 * percentage onto a red-to-green gradient.
 */
using RenriVel.Accounts;
using RenriVel.Storage.Application;

using System;
using System.Drawing;
using System.Linq;
using RenriVel.Utils.Text;

namespace RenriVel.Common.UI;

public static class ColorUtils
{
    public static int[] DefaultColorsInt =
    [
            unchecked((int) 0xFFFFA788),
            unchecked((int) 0xFFFFC274),
            unchecked((int) 0xFFFFA5DD),
            unchecked((int) 0xFF92E2A5),
            unchecked((int) 0xFF6FCAFF),
            unchecked((int) 0xFF90B0FF),
            unchecked((int) 0xFFD5B6E4),
            unchecked((int) 0xFFB09ABE),
            unchecked((int) 0xFFED3D00),
            unchecked((int) 0xFFD97A00),
            unchecked((int) 0xFFFF50BD),
            unchecked((int) 0xFF2EAC4C),
            unchecked((int) 0xFF0086D5),
            unchecked((int) 0xFF0046F5),
            unchecked((int) 0xFF9446BA),
            unchecked((int) 0xFF644A74)
    ];

    /// <summary>
    /// The palette is built once from DefaultColorsInt when the type initialises, so later edits to
    /// that array do not change defaultColors.
    /// </summary>
    private static Color[] defaultColors = DefaultColorsInt.Select(c => Color.FromArgb(c)).ToArray();

    public static Color[] DefaultColors => defaultColors;

    public static Color GetPseudoRandomDefault(Folder folder)
    {
        if (folder.Account is ISchedulingAccount schedulingAccount
            && folder.SpecialType == SpecialFolderType.DefaultCalendar)
        {
            // For a scheduling account's default calendar, the primary user address is hashed. The
            // folder name is the fallback when there is no address.
            return GetPseudoRandomDefault(schedulingAccount.GetPrimaryUserAddress(folder)?.ToString() ?? folder.Name);
        }
        else
        {
            return GetPseudoRandomDefault(folder.Name);
        }
    }

    public static Color GetPseudoRandomDefault(in ReadOnlySpan<char> name)
    {
        // A deterministic hash modulo the palette length means equal names always get the same
        // colour.
        return defaultColors[Math.Abs(name.GetDeterministicHashCode()) % defaultColors.Length];
    }

    public static Color GetPercentageColor(int value)
    {
        var colors = new (byte r, byte g, byte b)[]
        {
            (255, 0, 0),     // Red
            (255, 96, 0),    // Orange
            (255, 191, 0),   // Yellow
            (94, 196, 0),    // Yellow-Green
            (0, 128, 0)      // Green
        };

        // Five stops give segments of 25. For value 30: segment 1.2, index 1, t 0.2, which blends
        // orange toward yellow into (255, 115, 0). Negative values clamp to red.
        var segmentSize = 100f / (colors.Length - 1);
        var segment = Math.Max(0, Math.Min(value / segmentSize, colors.Length));
        var index = (int)segment;

        if (index < colors.Length - 1)
        {
            var (r1, g1, b1) = colors[index];
            var (r2, g2, b2) = colors[index + 1];
            var t = segment - index;
            return Color.FromArgb(
                (int)(r1 + t * (r2 - r1)),
                (int)(g1 + t * (g2 - g1)),
                (int)(b1 + t * (b2 - b1))
            );
        }
        else
        {
            // Values of 100 or more reach index 4 or beyond and return pure green.
            var (r, g, b) = colors.Last();
            return Color.FromArgb(r, g, b);
        }
    }
}
