/*
 * Resolves the logging directory from the data store location and a settings override, then builds
 * a timestamped log file name per account and protocol that does not yet exist there.
 * Authentication logs are suppressed unless a setting enables them.
 */
using Microsoft.Win32.SafeHandles;
using System;
using System.Diagnostics.Tracing;
using System.IO;
using System.IO.Compression;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Threading;

namespace RenriVel.Utils
{
  internal class DesktopTracing
  {
    /// <summary>
    /// Held only around the existence check of each candidate path.
    /// </summary>
    private static Lock protocolFilenameLock = new Lock();

    public static string DefaultLogPath
    {
      get
      {
        return Path.Combine(Program.DataStore.Location, "Logs");
      }
    }

    public static string LogPath
    {
      get
      {
        return Program.Settings.GetLoggingDirectory(DefaultLogPath);
      }
    }

    public static string GetProtocolFilename(string accountName, string protocolName)
    {
      var logDirectory = GetLogDirectory();

      return GetProtocolFilename(accountName, protocolName, logDirectory, false);
    }

    public static string GetLogDirectory()
    {
      // With no data store there is no base location, so callers get null instead of a directory.
      if (Program.DataStore is null)
      {
        return null;
      }

      var logDirectory = Path.Combine(Program.DataStore.Location, "Logs");
      logDirectory = Program.Settings.GetLoggingDirectory(logDirectory);

      return logDirectory;
    }

    public static string GetProtocolFilename(string accountName, string protocolName, string logDirectory, bool createDirectory)
    {
      // Auth logging is opt-in: "Auth" in any casing yields null unless the LogAuth setting is
      // true.
      if (protocolName.Equals("Auth", StringComparison.OrdinalIgnoreCase) &&
        !Program.Settings.GetDynamicKeyBoolValue("LogAuth", false))
      {
        return null;
      }

      // GetDirectoryName is null for a root path, so creation is skipped for roots and whenever
      // the caller did not ask for it.
      if (Path.GetDirectoryName(logDirectory) != null &&
        createDirectory)
      {
        Directory.CreateDirectory(logDirectory);
      }

      var filename = string.Empty;
      var i = 1;
      string path;
      do
      {
        // filename starts empty, so the first candidate is "<timestamp> acct Smtp.log"; after a
        // clash it becomes "<timestamp> acct(2) Smtp.log", then (3), and the timestamp is re-read
        // on each pass.
        filename = $"{DateTime.Now:yyyy-MM-dd_HH-mm-ss} {accountName}{filename} {protocolName}.log";
        // Collapses double spaces, such as the one an empty account name leaves.
        filename = PathUtils.CreateValidFilename(filename).Replace("  ", " ");

        path = Path.Combine(logDirectory, filename);
        using (protocolFilenameLock.EnterScope())
        {
          if (!File.Exists(path))
          {
            break;
          }
        }

        i++;
        filename = $"({i})";
      } while (true);

      // The path did not exist when checked; the file itself is not created here.
      return path;
    }
  }
}
