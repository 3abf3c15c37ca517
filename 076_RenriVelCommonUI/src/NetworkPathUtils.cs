/*
 * Builds file URIs from UNC, slash-rooted or drive-letter paths by percent-escaping each segment,
 * using IsUncPath to pick the form; GetUniversalPath returns its input unchanged.
 */
using System;
using System.Linq;

namespace RenriVel.Common.UI;

public static class NetworkPathUtils
{
  public static string GetUniversalPath(string path)
  {
    return path;
  }

  public static bool IsUncPath(string path)
  {
    return path.StartsWith(@"\\", StringComparison.Ordinal);
  }

  public static string GetFileUri(string path)
  {
    static string EscapeSegments(string[] segments)
      => string.Join('/', segments.Select(Uri.EscapeDataString));

    if (IsUncPath(path))
    {
      var segments = path[2..].Split('\\');
      return "file://" + segments[0] + "/" + EscapeSegments(segments.Skip(1).ToArray());
    }
    else if (path.StartsWith('/'))
    {
      // Path already has 3 slashes
      return "file://" + EscapeSegments(path.Split('/'));
    }
    else
    {
      // Add root to avoid parsing drive letter as host
      var segments = path.Split('\\');
      return "file:///" + segments[0] + "/" + EscapeSegments(segments.Skip(1).ToArray());
    }
  }
}
