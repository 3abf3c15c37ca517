using System.Globalization;
using System.Text;

namespace RenriVel.Utils;

public static class BaseUtils
{
    /// <summary>
    /// Whether a file extension (with its leading dot, in any case) names one of the image formats
    /// that the mail image handlers show inline.
    /// </summary>
    public static bool IsImage(string? extension)
    {
        return extension?.ToLowerInvariant() switch
        {
            ".jpg" or ".jpeg" or ".gif" or ".bmp" or ".png" or ".svg" or ".webp" => true,
            _ => false,
        };
    }

    /// <summary>
    /// Reads a list written by <see cref="SerializePathList"/>: an entry a line, a path (or a
    /// virtual path), optionally followed by a tab and a display text and a tab and an ARGB colour.
    /// A plain list of paths, one a line, reads as entries without text and colour.
    /// </summary>
    public static List<(string pathOrVirtualPath, string? text, int? color)> DeserializePathList(string? data)
    {
        var result = new List<(string pathOrVirtualPath, string? text, int? color)>();
        foreach (var line in (data ?? string.Empty).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
        {
            var parts = line.Split('\t');
            string? text = parts.Length > 1 && parts[1].Length > 0 ? parts[1] : null;
            int? color = parts.Length > 2 && int.TryParse(parts[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out int argb) ? argb : null;
            result.Add((parts[0], text, color));
        }

        return result;
    }

    /// <summary>
    /// Writes the entries for <see cref="DeserializePathList"/>; an entry without text and colour
    /// is its path alone.
    /// </summary>
    public static string SerializePathList(IEnumerable<(string pathOrVirtualPath, string? text, int? color)> entries)
    {
        var builder = new StringBuilder();
        foreach (var (pathOrVirtualPath, text, color) in entries)
        {
            builder.Append(pathOrVirtualPath);
            if (text != null || color != null)
            {
                builder.Append('\t').Append(text).Append('\t').Append(color?.ToString(CultureInfo.InvariantCulture));
            }

            builder.Append('\n');
        }

        return builder.ToString();
    }
}
