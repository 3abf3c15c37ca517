/*
 * Decides whether a database path may be used, asking the user to confirm when the path is a
 * network path or lies under a cloud sync root. AllowDatabasePathUsage runs the network check
 * first, then the cloud check, and returns false as soon as the user answers No to either prompt.
 * The cloud check skips blank paths and Windows builds below 10.0.19041; otherwise it compares the
 * path against each sync root that the storage provider manager reports. Both the path and each
 * root are normalized before a case-insensitive prefix match that also requires a separator
 * boundary.
 */
using System;
using System.IO;
using System.Runtime.Versioning;
using System.Windows.Forms;
using WinApi;
using Windows.Storage.Provider;
using MessageBox = RenriVel.Common.UI.MessageBox;

namespace RenriVel.Utils
{
    public static class CloudPathDetector
    {
        public static bool AllowDatabasePathUsage(IWin32Window owner, string databasePath)
        {
            if (Win32.PathIsNetworkPath(databasePath))
            {
                // Button2 makes No the default, so pressing Enter declines the network path.
                if (MessageBox.Show(owner, RenriVel.Resources.UI.Forms.NetworkDriveSelectedLong, RenriVel.Resources.UI.Forms.NetworkDriveSelected, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.No)
                {
                    return false;
                }
            }

            if (IsInCloud(databasePath))
            {
                if (MessageBox.Show(owner, string.Format(RenriVel.Resources.UI.Forms.DatabaseLocationCloudFileProviderWarning, databasePath), RenriVel.Resources.UI.Forms.DatabaseLocationCloudFileProviderWarningTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                {
                    return false;
                }
            }

            return true;
        }

        private static bool IsInCloud(string databasePath)
        {
            if (string.IsNullOrWhiteSpace(databasePath))
            {
                return false;
            }

            return PlatformIsInCloud(databasePath);
        }

        private static string NormalizePath(string path)
        {
            return PathUtils.TrimPath(PathUtils.GetFullPath(path));
        }

        private static bool IsDirectorySeparator(char character)
        {
            return character == Path.DirectorySeparatorChar || character == Path.AltDirectorySeparatorChar;
        }

        private static bool PlatformIsInCloud(string path)
        {
            // This guard keeps the call to the SupportedOSPlatform-marked method below valid, and
            // older builds count as not in the cloud.
            if (!OperatingSystem.IsWindowsVersionAtLeast(10, 0, 19041))
            {
                return false;
            }

            return IsPathInCloud(path);
        }

        [SupportedOSPlatform("windows10.0.19041.0")]
        private static bool IsPathInCloud(string path)
        {
            foreach (StorageProviderSyncRootInfo info in StorageProviderSyncRootManager.GetCurrentSyncRoots())
            {
                string rootPath = info.Path?.Path;
                if (!string.IsNullOrWhiteSpace(rootPath) && IsPathPartOf(path, rootPath))
                {
                    return true;
                }
            }

            return false;
        }

        private static bool IsPathPartOf(string path, string rootPath)
        {
            string normalizedPath = NormalizePath(path);
            string normalizedRootPath = NormalizePath(rootPath);
            if (!normalizedPath.StartsWith(normalizedRootPath, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            // With normalized root C:\Sync, C:\Sync\db passes because the character at index 7 is
            // a separator, while C:\SyncOther fails on 'O'.
            return normalizedPath.Length == normalizedRootPath.Length || IsDirectorySeparator(normalizedPath[normalizedRootPath.Length]);
        }
    }
}
