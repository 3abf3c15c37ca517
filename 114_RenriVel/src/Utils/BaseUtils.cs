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
}
