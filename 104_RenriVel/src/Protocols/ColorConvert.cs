using System.Globalization;

namespace RenriVel.Protocols
{
    /// <summary>
    /// Reads the hex colors servers and other programs store ("#RRGGBB", "#AARRGGBB", with or without the "#")
    /// into the ARGB value folders and categories keep.
    /// </summary>
    public static class ColorConvert
    {
        public static bool TryParseColor(string? text, out int argb)
        {
            argb = 0;
            if (string.IsNullOrWhiteSpace(text))
                return false;
            string hex = text!.Trim().TrimStart('#');
            if ((hex.Length != 6 && hex.Length != 8) || !uint.TryParse(hex, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out uint value))
                return false;
            // Six digits carry no alpha: the color is opaque.
            if (hex.Length == 6)
                value |= 0xFF000000;
            argb = unchecked((int)value);
            return true;
        }
    }
}
